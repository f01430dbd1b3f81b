/*
 * Clicking this object's collider loads scene Escena3.
 */
using UnityEngine;
using UnityEngine.SceneManagement;

public class Nivel3 : MonoBehaviour
{
    void OnMouseDown()
    {
        SceneManager.LoadScene("Escena3");
    }
}

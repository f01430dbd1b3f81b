/*
 * Clicking this object's collider loads scene Escena2.
 */
using UnityEngine;
using UnityEngine.SceneManagement;

public class Nivel2 : MonoBehaviour
{
    void OnMouseDown()
    {
        SceneManager.LoadScene("Escena2");
    }
}

/*
 * Clicking this object's collider loads scene Escena1.
 */
using UnityEngine;
using UnityEngine.SceneManagement;

public class Nivel1 : MonoBehaviour
{
    void OnMouseDown()
    {
        SceneManager.LoadScene("Escena1");
    }
}

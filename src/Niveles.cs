/*
 * Clicking this object's collider loads the Niveles scene.
 */
using UnityEngine;
using UnityEngine.SceneManagement;

public class Niveles : MonoBehaviour
{
    void OnMouseDown()
    {
        SceneManager.LoadScene("Niveles");
    }
}

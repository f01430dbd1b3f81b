/*
 * Clicking this object's collider loads the Portada scene.
 */
using UnityEngine;
using UnityEngine.SceneManagement;

public class Inicio : MonoBehaviour
{
    void OnMouseDown()
    {
        SceneManager.LoadScene("Portada");
    }

}

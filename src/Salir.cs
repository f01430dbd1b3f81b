/*
 * Clicking this object's collider quits the running application.
 */
using UnityEngine;
using UnityEngine.SceneManagement;

public class Salir : MonoBehaviour
{
    void OnMouseDown()
    {
        Application.Quit();
    }
}

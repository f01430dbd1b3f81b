using UnityEngine;

public class SeguirPersonaje : MonoBehaviour //Es el script que sigue al personaje.
{
    public Transform personaje;
    public float separacion = 2;

    void Update()
    {
        // Follows only along x, ahead by separacion; height and depth stay fixed.
        transform.position = new Vector3(personaje.position.x + separacion, transform.position.y, transform.position.z);
    }
}

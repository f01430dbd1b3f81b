/*
 * Destroys this object as soon as it touches anything tagged Dragon.
 */
using UnityEngine;

public class DestrEspada : MonoBehaviour
{
    private void OnTriggerEnter2D(Collider2D Col)
    {
        if (Col.gameObject.tag == "Dragon")
        {
            Destroy(gameObject);
        }
    }
}

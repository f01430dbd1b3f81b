/*
 * On contact with a Player-tagged object, plays the pickup clip at the main camera's position and
 * destroys the coin.
 */
using UnityEngine;

public class Coin : MonoBehaviour
{
    public AudioClip MonedaSoundClip;
    public float MonedaSoundnVol = 1f;

    void OnTriggerEnter2D(Collider2D Col)
    {
        if (Col.gameObject.tag == "Player")
        {
            AudioSource.PlayClipAtPoint(MonedaSoundClip, Camera.main.transform.position, MonedaSoundnVol);
            Destroy(gameObject);
        }
    }
}

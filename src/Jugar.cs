/*
 * Clicking plays a sound, then loads Escena1 after a delay.
 */
using UnityEngine;
using UnityEngine.SceneManagement;

public class Jugar : MonoBehaviour
{
    public AudioClip JugarSoundClip;
    void OnMouseDown()
    {
        AudioSource.PlayClipAtPoint(JugarSoundClip, Camera.main.transform.position);
        // The half-second delay lets the clip start before the scene changes.
        Invoke("Empezar", 0.5f);
    }
    private void Empezar()
    {
        SceneManager.LoadScene("Escena1");
    }
    
}

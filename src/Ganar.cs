using UnityEngine;
using UnityEngine.SceneManagement;

/// <summary>
/// Counts elapsed time since the level started and loads the victory scene on touching the
/// princess.
/// </summary>
public class Ganar : MonoBehaviour
{
    public float tiempoMaximo = 10f; // Tiempo máximo en segundos
    private float tiempoInicial;
    private bool juegoGanado = false;
    public TextMesh TiempoText3D;

    void Start()
    {
        tiempoInicial = Time.time; // Guarda el tiempo cuando comienza el nivel
    }

    void Update()
    {
        // The shown time counts up from the start; tiempoMaximo is not applied to it.
        if (juegoGanado == false)
        {
            float tiempoTranscurrido = Time.time - tiempoInicial;
            TiempoText3D.text = "Tiempo: " + tiempoTranscurrido.ToString("F2");
        }
    }

    void OnTriggerEnter2D(Collider2D other)
    {
        // The flag keeps a second overlap in the same frame from loading the scene twice.
        if (other.CompareTag("Princesa") && !juegoGanado)
        {
            juegoGanado = true;
            CargarEscenaVictoria(); // Llama a la función para cargar la escena de victoria
        }
    }

    void CargarEscenaVictoria()
    {
        SceneManager.LoadScene("Victoria");
    }
}

/*
 * Drives the player knight: Update only buffers button presses, and FixedUpdate consumes them to
 * throw swords, set horizontal speed, flip the sprite and jump, then loads GameOver once lives run
 * out. Trigger contacts change lives and coins and refresh their text counters.
 */
using UnityEngine.SceneManagement;
using UnityEngine;

/// <summary>
/// Knight controller: movement, sword throws, single and double jump, lives and pickups. Presses
/// are caught in Update and used in FixedUpdate.
/// </summary>
public class MovimientoCaballero : MonoBehaviour
{
    private Rigidbody2D rigi;
    private Animator anim;

    public float Vel = 15;
    private bool Derecha = true;
    private int Vidas = 3;

    public float VelEspada = 5;
    private Vector2 DireccionEspada = new Vector2(3, 1);
    private Vector2 DireccionEspada2 = new Vector2(-3, 1);

    public Vector2 Empuje;
    public Rigidbody2D Espada;
    public Transform LanzaEspada;

    public bool saltando = false;
    private bool enSuelo = true;
    private bool dobleSalto;
    public float yFuerzaSalto = 10;
    private Vector2 FuerzaSalto;
    private float comprobadorRadio = 0.08f;

    public Transform comprobadorSuelo;
    public LayerMask mascaraSuelo;


    public TextMesh ContadorVidas;
    public TextMesh ContadorMonedas;
    private int Monedas;
    private bool lanzar, soltar, saltar;

    void Update()
    {
        // OR-ing keeps a press from a frame with no physics step until FixedUpdate clears it.
        lanzar |= Input.GetButtonDown("Fire1");
        soltar |= Input.GetButtonUp("Fire1");
        saltar |= Input.GetButtonDown("Jump");
    }

    void Start()
    {
        rigi = GetComponent<Rigidbody2D>();
        anim = GetComponent<Animator>();
    }

    void FixedUpdate()
    {
        // Ground means a mascaraSuelo collider within 0.08 units of comprobadorSuelo; landing
        // re-arms the air jump.
        enSuelo = Physics2D.OverlapCircle(comprobadorSuelo.position, comprobadorRadio, mascaraSuelo);
        if (enSuelo)
        {
            dobleSalto = false;
        }

        if (lanzar == true)
        {
            lanzar = false;
            anim.SetBool("Atk", true);
            // The clone's velocity is (3,1) or (-3,1) times VelEspada; with the default 5, a
            // right-facing throw leaves at (15,5).
            Rigidbody2D newBullet = Instantiate(Espada, LanzaEspada.position, LanzaEspada.rotation);
            if (Derecha == true)
            {
                newBullet.velocity = DireccionEspada * VelEspada;
            }
            else
            {
                newBullet.velocity = DireccionEspada2 * VelEspada;
            }
        }

        else if (soltar == true) 
        {
            // Runs only when no throw happened this step, so a release in the same step as a press
            // waits for the next one.
            soltar = false;
            anim.SetBool("Atk", false);
        }

        float MoverP = Input.GetAxis("Horizontal");
        // Only horizontal speed is replaced; e.g. axis -0.5 times Vel 15 gives -7.5, while
        // vertical speed stays.
        Vector2 movement = new Vector2(0, rigi.velocity.y);
        MoverP *= Vel;
        movement.x = MoverP;
        rigi.velocity = movement;

        // The ±1 threshold ignores axis values under 1/15 with the default Vel; a step that flips
        // does not fire the Moverse trigger.
        if (Derecha == true && MoverP < -1)
        {
            Derecha = false;
            flip();
        }
        else if(Derecha == false && MoverP > 1)
        {
            Derecha = true;
            flip();
        }
        else if(MoverP >= 1 || MoverP <= -1)
        {
            anim.SetTrigger("Moverse");
        }


        // Jumping is allowed on the ground or while dobleSalto is false; an airborne jump with
        // saltando already true sets dobleSalto, blocking more jumps until the ground check
        // passes.
        if (enSuelo || !dobleSalto)
        {
            if (saltar)
            {
                rigi.velocity = new Vector2(rigi.velocity.x, yFuerzaSalto);
                GetComponent<AudioSource>().Play();
                if (!saltando)
                {
                    saltando = true;
                    FuerzaSalto.x = 0;
                    FuerzaSalto.y = yFuerzaSalto;
                }
                else
				{
					if (!dobleSalto && !enSuelo)
					{
						dobleSalto = true;
                    }
                }
            }
        }
        // Cleared whether or not a jump happened, so a press while jumping is blocked is dropped.
        saltar = false;

        // Starting from 3 lives, three dragon hits or one lava contact reach zero.
        if(Vidas <= 0)
        {
            SceneManager.LoadScene("GameOver"); 
        }
    }
       private void flip()
    {
        Vector3 escala = transform.localScale;
        escala.x = escala.x * -1;
        transform.localScale = escala;
    }

    /// <summary>
    /// Each contact matches one tag; coins also apply the Empuje push.
    /// </summary>
    private void OnTriggerEnter2D(Collider2D Col)
    {
        if (Col.gameObject.tag == "Dragon")
        {
            rigi.AddForce(Empuje);
            Vidas = Vidas - 1;
            ContadorVidas.text = "VIDAS: " + Vidas;
        }

        if (Col.gameObject.tag == "Monedas")
        {
            rigi.AddForce(Empuje);
            Monedas = Monedas + 1;
            ContadorMonedas.text = "MONEDAS: " + Monedas;
        }
        if (Col.gameObject.tag == "Lava")
        {
            Vidas = Vidas - 3;
            ContadorVidas.text = "VIDAS: " + Vidas;
        }
    }

}

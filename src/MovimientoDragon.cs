/*
 * Moves a dragon right at VelDragon by setting its velocity every frame, and removes it in the
 * first Update after three sword hits.
 */
using UnityEngine;

public class MovimientoDragon : MonoBehaviour
{
    private Rigidbody2D rigi;
    private Animator anim;
    public float VelDragon = 5;
    public Vector2 EmpujeDragon;
    private int VidaDragon = 3;

    void Start()
    {
        rigi = GetComponent<Rigidbody2D>();
        anim = GetComponent<Animator>();
    }

    void Update()
    {
        rigi.velocity = new Vector2(VelDragon, 0);
        anim.SetBool("Moverse", true);
        if(VidaDragon <= 0)
        {
            Destroy(this.gameObject);
        }
    }

    /// <summary>
    /// Player contact starts the AtkDragon animation; Espada contact pushes the dragon and costs
    /// one of its three lives.
    /// </summary>
    private void OnTriggerEnter2D(Collider2D Col)
    {
        if (Col.gameObject.tag == "Player")
        {
            anim.SetBool("AtkDragon", true);
            rigi.AddForce(EmpujeDragon);
        }
        else if (Col.gameObject.tag == "Espada")
        {
            rigi.AddForce(EmpujeDragon);
            VidaDragon = VidaDragon - 1;
            Debug.Log("VidaDragon " + VidaDragon);
        }
    }
}

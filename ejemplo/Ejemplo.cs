/*
 * Runs the game's scripts without Unity. Correr reads one command per line, turns it into held
 * inputs or a mouse click, advances Engine frames, and writes a line with the scene name, the time
 * and each live object's text or position. Construir is set as the scene-load callback, so a
 * SceneManager.LoadScene made by a script ends, at the close of that frame, in a fresh call that
 * rebuilds either the menu objects or the level objects. Objeto, Hijo and Texto build every
 * object, and each object joins GameObject.inPlay when created; frames, physics and the output all
 * walk that list.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using UnityEngine;
using UnityEngine.SceneManagement;

/// <summary>Does Unity's part: builds each scene's objects in code, feeds input and runs frames.</summary>
public static class Ejemplo
{
    /// <summary>
    /// Name of the scene last built, printed at the head of each state line.
    /// </summary>
    public static string Escena;

    public static void Main()
    {
        Correr(Console.In, Console.Out);
    }

    /// <summary>Plays the lines of the README from Portada, printing the state after each.</summary>
    public static void Correr(TextReader entrada, TextWriter salida)
    {
        // Sound names and Debug.Log output then land in the same writer, between state lines,
        // which the tests rely on.
        Console.SetOut(salida);
        bool fin = false;
        // A quit stops both the frame loop and the reading of further lines, so "clic Salir"
        // yields one state line and nothing after it.
        Application.quitting = () => fin = true;
        SceneManager.sceneLoaded = Construir;
        // The list is static, so objects from an earlier run would otherwise stay alive.
        GameObject.inPlay.Clear();
        Construir("Portada");
        string linea;
        while (!fin && (linea = entrada.ReadLine()) != null)
        {
            var partes = linea.Split(' ', StringSplitOptions.RemoveEmptyEntries);
            var teclas = new Dictionary<string, float>();
            if (linea.StartsWith("clic "))
            {
                // The text after "clic " must equal an object's name exactly; with no match
                // nothing happens. The line still runs one frame with no keys held, because "clic"
                // is not a number.
                GameObject.inPlay.Find(g => g.name == linea[5..])?.SendMessage("OnMouseDown");
            }
            else
            {
                // Appending "=1" gives bare names a value of 1: "Jump" becomes "Jump=1", giving
                // Jump 1. "Horizontal=-1" becomes "Horizontal=-1=1", split into Horizontal, -1 and
                // 1, and only the -1 is read.
                foreach (var p in partes.Where(p => !int.TryParse(p, out _)))
                {
                    var valor = (p + "=1").Split('=');
                    teclas[valor[0]] = float.Parse(valor[1]);
                }
            }
            // A leading integer is the frame count, else 1: "10 Horizontal=1" holds Horizontal for
            // 10 frames, and an empty line runs one frame with nothing held, releasing every key.
            int n = int.TryParse(partes.FirstOrDefault(), out var k) ? k : 1;
            for (int i = 0; i < n && !fin; i++)
            {
                // The same dictionary is passed on each frame of a line, so from the second frame
                // on, the previous and current inputs are one object and GetButtonDown is false; a
                // press counts once per line.
                Input.Hold(teclas);
                Engine.Frame();
            }
            // Objects with a TextMesh show their text, all others their world x and y to two
            // decimals.
            salida.WriteLine(Escena + " t=" + Time.time.ToString("F2") + string.Concat(GameObject.inPlay.Select(g =>
                " | " + g.name + " " + (g.GetComponent<TextMesh>()?.text ?? $"({g.transform.position.x:F2}, {g.transform.position.y:F2})"))));
        }
    }

    static void Construir(string escena)
    {
        Escena = escena;
        var camara = Objeto("Camara");
        camara.AddComponent<Camera>().transform.position = new Vector3(0, 0, -10);
        // Only scene names starting with "Escena" get the level; any other name gets the menu
        // buttons.
        if (!escena.StartsWith("Escena"))
        {
            Objeto("Inicio").AddComponent<Inicio>();
            Objeto("Jugar").AddComponent<Jugar>().JugarSoundClip = new AudioClip { name = "jugar" };
            Objeto("Niveles").AddComponent<Niveles>();
            Objeto("Nivel1").AddComponent<Nivel1>();
            Objeto("Nivel2").AddComponent<Nivel2>();
            Objeto("Nivel3").AddComponent<Nivel3>();
            Objeto("Salir").AddComponent<Salir>();
            return;
        }
        // Layer 8 is the one bit set in mascaraSuelo below. The ground is 2 high and centred at
        // y=-1, so its top is y=0.
        Objeto("Suelo", 0, -1, 200, 2, false).layer = 8;
        // A solid 1 by 2 box centred at y=1 has its bottom at y=0, resting on the ground from the
        // first frame.
        var caballero = Objeto("Caballero", 0, 1, 1, 2, false, "Player");
        caballero.AddComponent<Rigidbody2D>();
        caballero.AddComponent<Animator>();
        caballero.AddComponent<AudioSource>().clip = new AudioClip { name = "salto" };
        var movimiento = caballero.AddComponent<MovimientoCaballero>();
        movimiento.comprobadorSuelo = Hijo("comprobadorSuelo", caballero, 0, -1.05f);
        movimiento.LanzaEspada = Hijo("LanzaEspada", caballero, 1, 0);
        movimiento.mascaraSuelo = 1 << 8;
        movimiento.Empuje = new Vector2(-100, 100);
        var espada = Objeto("Espada", 0, 0, 0.5f, 0.5f, true, "Espada");
        espada.AddComponent<DestrEspada>();
        movimiento.Espada = espada.AddComponent<Rigidbody2D>();
        // Taken out of inPlay, this template is neither simulated, collided with nor printed, yet
        // it can still be copied by Instantiate.
        GameObject.inPlay.Remove(espada);
        movimiento.ContadorVidas = Texto("Vidas", "VIDAS: 3");
        movimiento.ContadorMonedas = Texto("Monedas", "MONEDAS: 0");
        caballero.AddComponent<Ganar>().TiempoText3D = Texto("Tiempo", "Tiempo: 0.00");
        camara.AddComponent<SeguirPersonaje>().personaje = caballero.transform;
        Objeto("Moneda", 5, 1, 1, 1, true, "Monedas").AddComponent<Coin>().MonedaSoundClip = new AudioClip { name = "moneda" };
        var dragon = Objeto("Dragon", 12, 1, 2, 2, true, "Dragon");
        // With zero gravity the dragon keeps its height instead of falling.
        dragon.AddComponent<Rigidbody2D>().gravityScale = 0;
        dragon.AddComponent<Animator>();
        var movimientoDragon = dragon.AddComponent<MovimientoDragon>();
        movimientoDragon.VelDragon = -2;
        movimientoDragon.EmpujeDragon = new Vector2(100, 0);
        Objeto("Lava", -6, 0.5f, 2, 1, true, "Lava");
        Objeto("Princesa", 30, 1, 1, 2, true, "Princesa");
    }

    /// <summary>An object at (x, y), with a box when it has a size.</summary>
    static GameObject Objeto(string nombre, float x = 0, float y = 0, float ancho = 0, float alto = 0, bool trigger = true, string tag = "Untagged")
    {
        var objeto = new GameObject(nombre) { tag = tag };
        objeto.transform.position = new Vector3(x, y, 0);
        // A zero width creates no collider, as for the camera, texts and child markers.
        if (ancho > 0)
        {
            var caja = objeto.AddComponent<Collider2D>();
            caja.size = new Vector2(ancho, alto);
            caja.isTrigger = trigger;
        }
        return objeto;
    }

    static Transform Hijo(string nombre, GameObject padre, float x, float y)
    {
        // Position is set before the parent, so it is stored as a local offset. For example
        // comprobadorSuelo at (0, -1.05) under the knight at (0, 1) then reads as world (0,
        // -0.05), just under the feet.
        var hijo = Objeto(nombre, x, y).transform;
        hijo.parent = padre.transform;
        return hijo;
    }

    static TextMesh Texto(string nombre, string texto)
    {
        var mesh = Objeto(nombre).AddComponent<TextMesh>();
        mesh.text = texto;
        return mesh;
    }
}

/*
 * Checks the game end to end by feeding command lines to Ejemplo.Correr and reading its output
 * lines, which mix state lines with printed sounds and logs. After a run GameObject.inPlay still
 * holds the last scene's objects, so Objeto can reach them and assert on positions and components
 * directly. Every run starts from Portada, so most tests first open a level with "clic Nivel1".
 */
using System;
using System.IO;
using System.Linq;
using UnityEngine;
using Xunit;

public class Trabajos
{
    /// <summary>
    /// Each argument becomes one input line. Empty output lines are dropped, so indexes count only
    /// lines that were written.
    /// </summary>
    static string[] Correr(params string[] lineas)
    {
        var salida = new StringWriter();
        Ejemplo.Correr(new StringReader(string.Join("\n", lineas)), salida);
        return salida.ToString().Split(Environment.NewLine, StringSplitOptions.RemoveEmptyEntries);
    }

    /// <summary>
    /// The last match wins, so a clone created later, such as a thrown Espada, is found before
    /// earlier objects; null once the object is destroyed.
    /// </summary>
    static GameObject Objeto(string nombre) => GameObject.inPlay.LastOrDefault(g => g.name == nombre);

    [Theory]
    [InlineData("Niveles", "Inicio", "Portada")]
    [InlineData("Inicio", "Niveles", "Niveles")]
    [InlineData("Inicio", "Nivel1", "Escena1")]
    [InlineData("Inicio", "Nivel2", "Escena2")]
    [InlineData("Inicio", "Nivel3", "Escena3")]
    public void BotonCargaSuEscena(string antes, string boton, string escena)
    {
        // The last line is the state printed after the second click's frame.
        Assert.StartsWith(escena + " ", Correr("clic " + antes, "clic " + boton)[^1]);
    }

    [Fact]
    public void JugarSuenaYEmpiezaTrasMedioSegundo()
    {
        var lineas = Correr("clic Jugar", "24", "1");
        Assert.Equal("sound jugar", lineas[0]);
        Assert.StartsWith("Portada ", lineas[2]);
        Assert.StartsWith("Escena1 ", lineas[3]);
    }

    [Fact]
    public void SalirTerminaElPrograma()
    {
        // The quit happens during the click line, so no frame runs, one state line is printed, and
        // the second line is never read.
        Assert.Single(Correr("clic Salir", "clic Nivel1"));
    }

    [Fact]
    public void CaminarYGirar()
    {
        Correr("clic Nivel1", "10 Horizontal=1", "Horizontal=-1");
        var caballero = Objeto("Caballero").transform;
        // A localScale.x of -1 turns the child's offset of 1 to the left: 2.7 + 1 × -1 = 1.7,
        // through the Transform.position getter.
        Assert.Equal(2.7, caballero.position.x, 3);
        Assert.Equal(-1, caballero.localScale.x);
        Assert.Equal(1.7, Objeto("LanzaEspada").transform.position.x, 3);
    }

    [Fact]
    public void CamaraSigueAlCaballero()
    {
        Correr("clic Nivel1", "10 Horizontal=1");
        var camara = Objeto("Camara").transform.position;
        Assert.Equal((5f, 0f, -10f), (camara.x, camara.y, camara.z));
    }

    [Fact]
    public void SaltoYDobleSalto()
    {
        var lineas = Correr("clic Nivel1", "", "3 Jump", "", "Jump", "", "Jump", "150", "Jump", "1");
        // Each state line maps to '.' and each "sound salto" to 'S'. Empty lines release Jump so
        // the next Jump is a new press.
        Assert.Equal("..S...S....S.", string.Concat(lineas.Select(l => l == "sound salto" ? 'S' : '.')));
        Assert.True(Objeto("Caballero").transform.position.y > 1);
    }

    [Theory]
    [InlineData(15, "Fire1")]
    [InlineData(-15, "Horizontal=-1", "Fire1")]
    public void LanzarEspada(float x, params string[] lineas)
    {
        Correr(new[] { "clic Nivel1" }.Concat(lineas).Append("1").ToArray());
        var velocidad = Objeto("Espada").GetComponent<Rigidbody2D>().velocity;
        Assert.Equal(x, velocidad.x);
        // One frame of gravity after the throw: 5 - 9.81 × 0.02 = 4.8038.
        Assert.Equal(5 - 9.81f * Time.fixedDeltaTime, velocidad.y, 4);
    }

    [Theory]
    [InlineData(2)]
    [InlineData(3)]
    public void DragonCaeAlTercerEspadazo(int espadazos)
    {
        // Each blow is a Fire1 line followed by an empty one, so Fire1 is released and the next
        // blow counts as a new press. The trailing "60" is the frame count of the last line.
        var lineas = Correr("clic Nivel1", string.Concat(Enumerable.Repeat("Fire1\n\n", espadazos)) + "60");
        Assert.Equal(espadazos, lineas.Count(l => l.StartsWith("VidaDragon")));
        Assert.Null(Objeto("Espada"));
        Assert.Equal(espadazos < 3, Objeto("Dragon") != null);
    }

    [Fact]
    public void VidasYFinDelJuego()
    {
        var lineas = Correr("clic Nivel1", "300", "20 Horizontal=-1");
        // The line before last still shows a lost life, and the last one is printed in the
        // GameOver scene.
        Assert.Contains("VIDAS: 2", lineas[^2]);
        Assert.StartsWith("GameOver ", lineas[^1]);
    }

    [Fact]
    public void MonedaSumaAlContador()
    {
        var lineas = Correr("clic Nivel1", "20 Horizontal=1");
        Assert.Equal("sound moneda", lineas[1]);
        Assert.Null(Objeto("Moneda"));
        // Monedas prints its name and then its text, right after the Vidas object in inPlay order.
        Assert.Contains("VIDAS: 3 | Monedas MONEDAS: 1", lineas[2]);
    }

    [Fact]
    public void TiempoYVictoria()
    {
        var lineas = Correr("clic Nivel1", "50", "100 Horizontal=1");
        Assert.Contains("Tiempo: 0.98", lineas[1]);
        Assert.StartsWith("Victoria ", lineas[^1]);
    }
}

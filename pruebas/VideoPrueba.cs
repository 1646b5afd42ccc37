/*
 * Acceptance tests for choosing a video's quality and loading it. Each test drives a fresh Consola
 * with typed commands and reads the screen back as text. It then checks the quality options, the
 * load button's state and the player's URL and status.
 */
using System.Linq;
using System.Text.RegularExpressions;
using UnityEngine.UI;
using Xunit;

public class VideoPrueba
{
    const string Carnaval = "tocar Carnaval de Barranquilla 360";

    /// <summary>
    /// Turns each quality item on the screen into its check mark and label, in screen order; an
    /// item showing [x] with texto "Alta: 51 MB" gives "[x] Alta: 51 MB".
    /// </summary>
    static string[] Opciones(string pantalla) =>
        Regex.Matches(pantalla, @"itemCalidadH?\(Clone\): (\[.\])\n\s*texto: ""(.*)""").Select(m => m.Groups[1].Value + " " + m.Groups[2].Value).ToArray();

    [Fact]
    public void EligeLaCalidadCargaYReproduce()
    {
        var consola = new Consola();
        consola.Ordenes("tocar Galería", Carnaval, "tocar Media: 30 MB");
        // Presses the load button through its onClick listeners directly rather than with a typed
        // command, then reads the screen.
        consola.escena["BtnCargar"].GetComponent<Button>().onClick.Invoke();
        var carga = consola.Pantalla();
        Assert.Contains("subtitulo: \"Cargando Video...\"", carga);
        Assert.Contains("Cargador: imagen", carga);
        Assert.Contains("video http://videoserver.example/p/102/sp/10200/serveFlavor/entryId/0_carnaval/format/url/flavorId/0_720p/video.mp4 (preparado)", carga);
        // At the click the player is only prepared; the next console step is expected to switch it
        // to playing.
        var escena = consola.Ejecutar("esperar 0");
        Assert.Contains("/flavorId/0_720p/video.mp4 (reproduciendo)", escena);
        Ayuda.EnPantalla(escena);
    }

    [Fact]
    public void HastaTresCalidadesDeMayorAMenorSinOriginalNiAudio_LaPrimeraElegida()
    {
        var consola = new Consola();
        var pantalla = consola.Ordenes("tocar Galería", Carnaval);
        Assert.Equal(new[] { "[x] Alta: 51 MB", "[ ] Media: 30 MB", "[ ] Baja: 15 MB" }, Opciones(pantalla));
        Assert.Contains("BtnCargar: botón\n", pantalla);
        // A video offered without qualities must leave no options and grey the load button.
        pantalla = consola.Ordenes("atras", "tocar Himno del Atlántico");
        Assert.Empty(Opciones(pantalla));
        Assert.Contains("BtnCargar: botón (gris)", pantalla);
    }

    [Fact]
    public void OtroVideoReemplazaLasOpcionesYCargaLaSuya()
    {
        var consola = new Consola();
        var pantalla = consola.Ordenes("girar", "tocar Galería", Carnaval, "tocar Media: 30 MB", "atras", "tocar Río Magdalena (v1.0)");
        Assert.Equal(new[] { "[x] Alta: 20 MB" }, Opciones(pantalla));
        Assert.Contains("entryId/0_rio/format/url/flavorId/0_rio720p/video.mp4 (reproduciendo)", consola.Ejecutar("tocar Cargar video"));
    }

    [Fact]
    public void EnCardboardOcultaVolverApagaElGiroscopioYCargaElVisor()
    {
        var consola = new Consola();
        var pantalla = consola.Ordenes("tocar Cardboard", "tocar Galería", Carnaval, "tocar Cargar video", "esperar 0.1");
        Assert.Contains("(reproduciendo)", pantalla);
        Ayuda.EnCardboard(consola, pantalla);
        Assert.False(consola.escena.control.video.IsPlaying);
    }
}

using System;
using System.IO;
using System.Linq;
using System.Text.RegularExpressions;
using Xunit;

// The scene and the devices are the engine's: one test at a time.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

static class Ayuda
{
    /// <summary>Runs the start's commands in turn; the screen after the last.</summary>
    public static string Ordenes(this Consola consola, params string[] ordenes) => ordenes.Aggregate("", (_, orden) => consola.Ejecutar(orden));

    /// <summary>The names listed in the gallery, in order.</summary>
    public static string[] Listados(string pantalla) => Regex.Matches(pantalla, "texto: \"(.*)\"").Select(m => m.Groups[1].Value).ToArray();

    /// <summary>The scene on screen: menus hidden, the back button shown, the camera facing forward.</summary>
    public static void EnPantalla(string pantalla)
    {
        Assert.DoesNotContain("subtitulo", pantalla);
        Assert.Contains("btnVolverCanvas: botón", pantalla);
        Assert.Contains("cámara: (0, 0, 0)", pantalla);
    }

    /// <summary>
    /// The scene in the headset: no back button, VRfullscreen off, "Cardboard" loaded; the back key
    /// loads "None" and returns to the gallery.
    /// </summary>
    public static void EnCardboard(Consola consola, string pantalla)
    {
        Assert.Contains("XR: Cardboard (activo)", pantalla);
        Assert.DoesNotContain("btnVolverCanvas", pantalla);
        Assert.False(consola.escena["VideoCamara"].GetComponent<VRfullscreen>().enabled);
        pantalla = consola.Ordenes("atras", "esperar 0.1");
        Assert.Contains("XR: None", pantalla);
        Assert.Contains("\"Galería de Experiencias\"", pantalla);
    }

    /// <summary>A picture of the QR code for that text, for the rear camera.</summary>
    public static string QR(string texto)
    {
        var codigo = new ZXing.BarcodeWriterPixelData { Format = ZXing.BarcodeFormat.QR_CODE, Options = new ZXing.Common.EncodingOptions { Width = 200, Height = 200 } }.Write(texto);
        var archivo = Path.Combine(Path.GetTempPath(), "qr-" + Guid.NewGuid() + ".png");
        using var salida = File.Create(archivo);
        new StbImageWriteSharp.ImageWriter().WritePng(codigo.Pixels, codigo.Width, codigo.Height, StbImageWriteSharp.ColorComponents.RedGreenBlueAlpha, salida);
        return archivo;
    }
}

/*
 * Checks how the camera turns from drags and the gyroscope while a panorama is open.
 */
using System.Text.RegularExpressions;
using Xunit;

public class MirarPrueba
{
    [Fact]
    public void ArrastrarGiraLibreEnHorizontalYLimitaLaInclinacion()
    {
        var consola = new Consola();
        consola.Ordenes("tocar Galería", "tocar Plaza de la Paz");
        // A drag of 2 gives a yaw of 30.
        Assert.Contains("cámara: (0, 30, 0)", consola.Ejecutar("arrastrar 2 0"));
        // A drag of 10 up pitches to -60, its limit.
        Assert.Contains("cámara: (-60, 30, 0)", consola.Ejecutar("arrastrar 0 10"));
        // Dragging 20 the other way stops at +60.
        Assert.Contains("cámara: (60, 30, 0)", consola.Ejecutar("arrastrar 0 -20"));
        // Twelve more adds 180 to the yaw of 30: 210 prints as -150.
        Assert.Contains("cámara: (60, -150, 0)", consola.Ejecutar("arrastrar 12 0"));
    }

    [Fact]
    public void ElGiroscopioMueveLaCamaraSoloEnPantalla()
    {
        var consola = new Consola();
        consola.Ordenes("tocar Galería", "tocar Plaza de la Paz");
        Assert.Contains("cámara: (0, -30, 0)", consola.Ejecutar("inclinar 0 30 0"));
        var cardboard = consola.Ordenes("atras", "atras", "tocar Cardboard", "tocar Galería", "tocar Plaza de la Paz", "esperar 0.1");
        Assert.Contains("XR: Cardboard", cardboard);
        // In Cardboard mode the gyroscope input leaves the printed angles unchanged.
        Assert.Contains(Regex.Match(cardboard, @"cámara: \(.*?\)").Value, consola.Ejecutar("inclinar 0 60 0"));
    }
}

/*
 * Reads QR pictures through the rear camera: a video code, an image code, permission, foreign
 * codes and a return from landscape.
 */
using Xunit;

public class QRPrueba
{
    [Fact]
    public void UnCodigoDeVideoLlevaASuPantallaDeCalidad()
    {
        var consola = new Consola();
        var pantalla = consola.Ejecutar("tocar Lector QR");
        Assert.Contains("subtitulo: \"Lector Código QR\"", pantalla);
        // The rear camera is on only while the reader is.
        Assert.Contains("cámara trasera encendida", pantalla);
        // Back turns the rear camera off, and opening the reader turns it on again.
        Assert.DoesNotContain("cámara trasera encendida", consola.Ejecutar("atras"));
        Assert.Contains("cámara trasera encendida", consola.Ejecutar("tocar Lector QR"));
        pantalla = consola.Ejecutar("camara " + Ayuda.QR("baq360:video:0_carnaval"));
        Assert.DoesNotContain("cámara trasera encendida", pantalla);
        Assert.Contains("subtitulo: \"Seleccione calidad del video\"", pantalla);
        Assert.Contains("titulo: \"Carnaval de Barranquilla 360\"", pantalla);
        Assert.Contains("miniatura: imagen 64x36", pantalla);
    }

    [Fact]
    public void UnCodigoDeImagenLaAbre()
    {
        var pantalla = new Consola().Ordenes("tocar Lector QR", "camara " + Ayuda.QR("baq360:img:102"));
        Assert.Contains("ImagenEsfera: textura 256x128", pantalla);
    }

    [Fact]
    public void SinPermisoNoAbre_CodigosAjenosMuestranSuErrorYSuspendenLaLectura()
    {
        var consola = new Consola();
        // With permission denied, the reader does not open and the main menu stays.
        Assert.Contains("\"Menu Principal\"", consola.Ordenes("permiso no", "tocar Lector QR"));
        consola.Ordenes("permiso si", "tocar Lector QR");
        // Each foreign code is paired with text its error message must contain; the last expects
        // an exception message.
        var casos = new[] { ("hola", "(dos puntos)"), ("otra:video:1", "(baq360)"), ("baq360:audio:1", "(malformado)"), ("baq360:video", "Index was outside") };
        foreach (var (codigo, error) in casos)
        {
            Assert.Contains(error, consola.Ejecutar("camara " + Ayuda.QR(codigo)));
            // A valid image code read while the error shows is ignored, because reading is
            // suspended.
            consola.Ejecutar("camara " + Ayuda.QR("baq360:img:102"));
            Assert.Contains(error, consola.Ejecutar("esperar 3.8"));
            // A camera command with no file clears the image, so the reader sees nothing by the
            // time the message hides.
            consola.Ejecutar("camara");
            Assert.DoesNotContain("QRMensajeText", consola.Ejecutar("esperar 0.2"));
        }
        // A well-formed code for an unknown video still reaches the loading screen.
        Assert.Contains("subtitulo: \"Cargando datos...\"", consola.Ejecutar("camara " + Ayuda.QR("baq360:video:no_existe")));
    }

    [Fact]
    public void EnHorizontalTrasAbrirUnaImagenElLectorVuelveALeer()
    {
        var consola = new Consola();
        // The reader reads again in landscape after a panorama was opened and closed.
        consola.Ordenes("tocar Galería", "tocar Plaza de la Paz", "atras", "atras", "girar", "tocar Lector QR");
        Assert.Contains("ImagenEsfera: textura 256x128", consola.Ejecutar("camara " + Ayuda.QR("baq360:img:102")));
    }
}

/*
 * Opens panoramas from the gallery: on screen, a failing one, and in Cardboard mode.
 */
using Xunit;

public class ImagenPrueba
{
    [Fact]
    public void AbreLaPanoramicaEnPantalla()
    {
        var consola = new Consola();
        var pantalla = consola.Ordenes("tocar Galería", "tocar Plaza de la Paz");
        Assert.Contains("ImagenEsfera: textura 512x256", pantalla);
        Assert.DoesNotContain("VideoEsfera", pantalla);
        Ayuda.EnPantalla(pantalla);
        // The next panorama's texture takes the place of this one, which is destroyed.
        var material = consola.escena["ImagenEsfera"].GetComponent<UnityEngine.Renderer>().material;
        var primera = material.mainTexture;
        Assert.Contains("ImagenEsfera: textura 256x128", consola.Ordenes("atras", "tocar Malecón del Río"));
        // A destroyed UnityEngine.Object converts to false, so this checks that the first texture
        // was destroyed.
        Assert.False(primera);
    }

    [Fact]
    public void UnaPanoramicaQueFallaDejaLaPantallaDeCarga()
    {
        var pantalla = new Consola().Ordenes("tocar Galería", "tocar Castillo de Salgar");
        Assert.Contains("subtitulo: \"Cargando Imagen...\"", pantalla);
        // A failed panorama leaves the loading screen and its loader image showing.
        Assert.Contains("Cargador: imagen", pantalla);
    }

    [Fact]
    public void EnCardboardOcultaVolverYCargaElVisor()
    {
        var consola = new Consola();
        var pantalla = consola.Ordenes("tocar Cardboard", "tocar Galería", "tocar Malecón del Río", "esperar 0.1");
        Assert.Contains("ImagenEsfera: textura 256x128", pantalla);
        Ayuda.EnCardboard(consola, pantalla);
    }
}

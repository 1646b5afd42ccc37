/*
 * Checks where back and Volver lead from each screen, the rotation panel's timing, and the mode
 * selector in both orientations.
 */
using Xunit;

public class NavegacionPrueba
{
    const string Menu = "subtitulo: \"Menu Principal\"", Galeria = "subtitulo: \"Galería de Experiencias\"";

    [Fact]
    public void AtrasYVolverDesdeLaGaleriaLlevanAlMenuPrincipal()
    {
        var consola = new Consola();
        consola.Ejecutar("tocar Galería");
        Assert.Contains(Menu, consola.Ejecutar("atras"));
        consola.Ejecutar("tocar Galería");
        Assert.Contains(Menu, consola.Ejecutar("tocar BtnVolver"));
    }

    [Fact]
    public void CadaPantallaVuelveASuDestino()
    {
        var consola = new Consola();
        // Back on the main menu stays on the main menu.
        Assert.Contains(Menu, consola.Ejecutar("atras"));
        consola.Ordenes("tocar Galería", "tocar Carnaval de Barranquilla 360");
        Assert.Contains(Galeria, consola.Ejecutar("tocar BtnVolver"));
        consola.Ordenes("tocar Carnaval de Barranquilla 360");
        Assert.Contains(Galeria, consola.Ejecutar("atras"));
        consola.Ordenes("tocar Carnaval de Barranquilla 360", "tocar Cargar video");
        Assert.Contains(Galeria, consola.Ejecutar("tocar btnVolverCanvas"));
        // Leaving through btnVolverCanvas stops the video.
        Assert.False(consola.escena.control.video.IsPlaying);
        consola.Ordenes("tocar Carnaval de Barranquilla 360", "tocar Cargar video");
        Assert.Contains(Galeria, consola.Ejecutar("atras"));
        consola.Ordenes("atras", "tocar Lector QR");
        Assert.Contains(Menu, consola.Ejecutar("tocar BtnVolver"));
        consola.Ejecutar("tocar Lector QR");
        Assert.Contains(Menu, consola.Ejecutar("atras"));
        // Even after reading a code for an unknown video, back leads to the menu.
        consola.Ordenes("tocar Lector QR", "camara " + Ayuda.QR("baq360:video:no_existe"));
        Assert.Contains(Menu, consola.Ejecutar("atras"));
    }

    [Fact]
    public void AlGirarRedibujaConElPanelDeGiro_08SegundosY4EnElLector_NoEnLaEscena()
    {
        var consola = new Consola();
        consola.Ejecutar("esperar 1");
        var pantalla = consola.Ejecutar("girar");
        Assert.Contains("BtnGaleriaH", pantalla);
        // The panel is still shown at 0.7 seconds and gone by 0.9, so it lasts about 0.8 seconds
        // after a turn.
        Assert.Contains("panelRotacion", consola.Ejecutar("esperar 0.7"));
        Assert.DoesNotContain("panelRotacion", consola.Ejecutar("esperar 0.2"));
        consola.Ordenes("tocar Lector QR", "girar");
        // In the reader the panel lasts about 4 seconds.
        Assert.Contains("panelRotacion", consola.Ejecutar("esperar 3.8"));
        Assert.DoesNotContain("panelRotacion", consola.Ejecutar("esperar 0.3"));
        pantalla = consola.Ordenes("atras", "tocar Galería", "tocar Plaza de la Paz", "girar");
        // With a panorama open, turning shows no panel.
        Assert.DoesNotContain("panelRotacion", pantalla);
        Assert.Contains("ImagenEsfera: textura 512x256", pantalla);
    }

    [Fact]
    public void ElSelectorFijaElModo_ElOtroGiroMuestraLoMismo()
    {
        var consola = new Consola();
        consola.Ejecutar("tocar Cardboard");
        Assert.True(consola.escena.control.esCardboard);
        consola.Ejecutar("tocar En pantalla");
        Assert.False(consola.escena.control.esCardboard);
        consola.Ejecutar("tocar Cardboard");
        var pantalla = consola.Ejecutar("girar");
        // The landscape twins show the same selection as the portrait ones.
        Assert.Contains("CardboardH: [x]", pantalla);
        Assert.Contains("EnPantallaH: [ ]", pantalla);
    }
}

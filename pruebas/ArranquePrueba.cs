/*
 * Checks the main menu right after loading, and the network notice disappearing about four seconds
 * in.
 */
using Xunit;

public class ArranquePrueba
{
    [Fact]
    public void MenuPrincipalConElAvisoDeRedQueSeOcultaALos4Segundos()
    {
        var consola = new Consola();
        var pantalla = consola.Pantalla();
        Assert.Contains("subtitulo: \"Menu Principal\"", pantalla);
        Assert.Contains("BtnGaleria: botón", pantalla);
        Assert.Contains("BtnLectorQR: botón", pantalla);
        Assert.Contains("EnPantalla: [x]", pantalla);
        Assert.Contains("pantalla siempre encendida", pantalla);
        // The notice is still shown after 3.8 seconds and gone 0.3 seconds later.
        Assert.Contains("UsoRedmensaje", consola.Ejecutar("esperar 3.8"));
        Assert.DoesNotContain("UsoRedmensaje", consola.Ejecutar("esperar 0.3"));
    }
}

/*
 * Drives the gallery through the console: the listing, the case-insensitive search, the empty
 * result, the landscape list, and an unreachable catalogue.
 */
using System;
using System.Linq;
using System.Text.RegularExpressions;
using UnityEngine.UI;
using Xunit;

public class GaleriaPrueba
{
    /// <summary>
    /// These are the six names in the order the gallery lists them.
    /// </summary>
    static readonly string[] nombres = { "Carnaval de Barranquilla 360", "Río Magdalena (v1.0)", "Himno del Atlántico", "Plaza de la Paz", "Malecón del Río", "Castillo de Salgar" };

    [Fact]
    public void ListaLosVideosYLuegoLasImagenesConMiniaturaEIcono()
    {
        var pantalla = new Consola().Ejecutar("tocar Galería");
        Assert.Contains("subtitulo: \"Galería de Experiencias\"", pantalla);
        Assert.Contains("BtnVolver: botón", pantalla);
        Assert.Contains("BusqCampo: campo \"\"", pantalla);
        Assert.Equal(nombres, Ayuda.Listados(pantalla));
        // Two sets of three items differ in thumbnail and icon sizes: 64x36 with 16x16, and 48x36
        // with 16x12.
        Assert.Equal(3, Regex.Matches(pantalla, @"itemVideo\(Clone\): imagen 64x36, botón\n\s*icono: imagen 16x16").Count);
        Assert.Equal(3, Regex.Matches(pantalla, @"itemVideo\(Clone\): imagen 48x36, botón\n\s*icono: imagen 16x12").Count);
    }

    [Fact]
    public void LaBusquedaIgnoraMayusculasYTomaLosCaracteresTalCual()
    {
        var consola = new Consola();
        consola.Ordenes("tocar Galería", "escribir BusqCampo RÍO");
        // "RÍO" finds both names containing "Río" whatever the case, and "." finds only the name
        // with "v1.0", so the dot is matched literally.
        Assert.Equal(new[] { nombres[1], nombres[4] }, Ayuda.Listados(consola.Ejecutar("tocar Buscar")));
        consola.Ejecutar("escribir BusqCampo .");
        Assert.Equal(new[] { nombres[1] }, Ayuda.Listados(consola.Ejecutar("tocar Buscar")));
    }

    [Fact]
    public void SinResultadosMuestraElMensajeYEnfocaElCampo_ElBotonSeAgrisaMientrasCarga()
    {
        var consola = new Consola();
        consola.Ordenes("tocar Galería", "escribir BusqCampo zzz");
        var boton = consola.escena["BtnBuscar"].GetComponent<Button>();
        // Invoking the click directly skips Ejecutar's frames, so the greyed button can be checked
        // before any frame runs.
        boton.onClick.Invoke();
        Assert.False(boton.interactable);
        // "esperar 0" runs no loop frames, but Avanzar still runs until the request ends.
        var pantalla = consola.Ejecutar("esperar 0");
        Assert.True(boton.interactable);
        Assert.Empty(Ayuda.Listados(pantalla));
        Assert.Contains("BusqMensaje: \"No se encontraron resultados\"", pantalla);
        Assert.Contains("BusqCampo: campo \"zzz\" (con foco)", pantalla);
    }

    [Fact]
    public void AlGirarLaListaHorizontalMuestraLoMismoConSuPlantilla()
    {
        var consola = new Consola();
        consola.Ejecutar("tocar Galería");
        var pantalla = consola.Ejecutar("girar");
        Assert.Equal(nombres, Ayuda.Listados(pantalla));
        // The landscape list holds six clones of the landscape template.
        Assert.Equal(6, Regex.Matches(pantalla, @"itemVideoH\(Clone\)").Count);
    }

    [Fact]
    public void SinElCatalogoLaGaleriaQuedaVaciaYElProgramaSigue()
    {
        // The real address is saved before the override, so the list can be pointed back at it.
        var catalogo = Escena.Catalogo;
        // The feeds point at a different address, where the gallery comes up empty.
        Environment.SetEnvironmentVariable("CATALOGO", "http://127.0.0.1:9/");
        try
        {
            var consola = new Consola();
            Assert.Empty(Ayuda.Listados(consola.Ejecutar("tocar Galería")));
            // Once the catalogue answers again, a search loads it.
            var lista = consola.escena["ListaVideos"].GetComponent<listaVideos>();
            lista.jsonVideosURL = catalogo + "videos.json";
            lista.jsonImagenesURL = catalogo + "imagenes.json";
            // Only the list's address fields are reset; the search then lists all six names.
            Assert.Equal(nombres, Ayuda.Listados(consola.Ejecutar("tocar Buscar")));
            Assert.Contains("\"Menu Principal\"", consola.Ejecutar("atras"));
        }
        finally
        {
            // Clearing the variable makes Catalogo fall back to its default for later tests.
            Environment.SetEnvironmentVariable("CATALOGO", null);
        }
    }
}

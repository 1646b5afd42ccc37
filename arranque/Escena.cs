/*
 * Builds in one constructor the object graph that the scripts expect. It creates the menu under
 * MenuCanvas, making portrait and landscape twins in loops over "" and "H", keeps templates under
 * an inactive root, and adds the camera rig and the two spheres. Script fields are wired by
 * looking names up in objetos, so each object must be created before anything that reads it.
 * Motor.Cargar is called only after all wiring is done. The indexer lets tests reach any object by
 * name.
 */
using System;
using System.Collections.Generic;
using TMPro;
using UMP;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;

/// <summary>
/// The scene that the scripts expect, built in code as Unity would load it: every object, component,
/// name, tag, template and button wiring that their fields and calls need. Objects are named as the
/// fields that point at them; …H is the landscape twin of each portrait object.
/// </summary>
public class Escena
{
    /// <summary>The catalogue feeds' address: the setting CATALOGO, by default the stand-in on this machine.</summary>
    public static string Catalogo => Environment.GetEnvironmentVariable("CATALOGO") ?? "http://127.0.0.1:8360/";

    /// <summary>
    /// Nuevo registers every object here by name and overwrites an earlier entry with the same
    /// name, so repeated names such as "Etiqueta", "texto" or "icono" keep only the last object.
    /// </summary>
    readonly Dictionary<string, GameObject> objetos = new Dictionary<string, GameObject>();
    public readonly GameObject MenuCanvas;
    public readonly controlEscenas control;
    /// <summary>The scene's roots that show something, in the order they are printed.</summary>
    public readonly List<GameObject> raices = new List<GameObject>();

    /// <summary>
    /// An unknown name throws KeyNotFoundException, as the Dictionary indexer does.
    /// </summary>
    public GameObject this[string nombre] => objetos[nombre];

    public Escena()
    {
        Motor.Reiniciar();
        MenuCanvas = Nuevo("MenuCanvas", null);
        control = MenuCanvas.AddComponent<controlEscenas>();
        // Plantillas is inactive and not among the printed roots, so the templates never print and
        // tocar never matches them; their clones appear under the lists as "(Clone)".
        var plantillas = Nuevo("Plantillas", null, false);

        var marco = Nuevo("MenuMarco", MenuCanvas);
        Texto("subtitulo", marco, "");
        // The gallery starts hidden.
        var menuVideos = Nuevo("MenuVideos", marco, false);
        foreach (var s in new[] { "", "H" })
        {
            // Only the portrait scroll view starts active; its landscape twin starts hidden.
            var scroll = Nuevo(s == "" ? "ScrollViewV" : "ScrollViewH", menuVideos, s == "");
            Nuevo("ListaVideos" + s, scroll);
            Texto("BusqMensaje" + s, scroll, "No se encontraron resultados", false);
            // The reader hangs off marco, not off the gallery, even though this loop creates it.
            var lector = Nuevo("LectorQR" + s, marco, false);
            var area = Nuevo("areaRenderQR" + s, lector);
            area.AddComponent<RawImage>();
            area.AddComponent<AspectRatioFitter>();
            // The message text sits inside QRMensaje, which starts hidden, so it only prints once
            // QRMensaje is shown.
            Texto("QRMensajeText" + s, Nuevo("QRMensaje" + s, lector, false), "");
        }
        foreach (var s in new[] { "", "H" })
        {
            var cuadro = Nuevo(s == "" ? "MarcoCanvasV" : "MarcoCanvasH", marco, s == "");
            var menu = Nuevo("MenuPpal" + s, cuadro);
            // control already exists, so its methods can be attached as click listeners here.
            Boton("BtnGaleria" + s, menu, "Galería", control.irAMenuVideos);
            Boton("BtnLectorQR" + s, menu, "Lector QR", control.irALectorQR);
            var selector = Nuevo("SelecTipoExp" + s, menu);
            selector.AddComponent<ToggleGroup>();
            Modo("Cardboard" + s, selector, "Cardboard", 0);
            Modo("EnPantalla" + s, selector, "En pantalla", 1);
            Texto("UsoRedmensaje" + s, menu, "Esta aplicación descarga videos: use una red WiFi", false);
            Boton("BtnVolver" + s, cuadro, "Volver", control.btnVolverClick).SetActive(false);
            var campo = Nuevo("BusqCampo" + s, cuadro, false);
            campo.AddComponent<InputField>();
            var busqueda = campo.AddComponent<Busqueda>();
            // BtnBuscar is a child of the search field, so it is hidden whenever the field is.
            busqueda.BtnBuscar = Boton("BtnBuscar" + s, campo, "Buscar", busqueda.buscar);
            // ListaVideos and ListaVideosH come from the first loop, which must finish before this
            // one runs.
            busqueda.ListaVideos = objetos["ListaVideos" + s];
            var calidad = Nuevo("VideoCalidad" + s, cuadro, false);
            Texto("titulo" + s, calidad, "");
            Nuevo("miniatura" + s, calidad).AddComponent<Image>();
            Nuevo("SelecCalidad" + s, calidad).AddComponent<ToggleGroup>();
            Boton("BtnCargar" + s, calidad, "Cargar video", control.irAVideoCarga);
            Nuevo("Cargador" + s, Nuevo("VideoCarga" + s, cuadro, false)).AddComponent<Image>();
        }
        // This back button has no landscape twin; both spheres and VideoEscena share it.
        Boton("btnVolverCanvas", MenuCanvas, "Volver", control.btnVolverClick).SetActive(false);
        Nuevo("panelRotacion", MenuCanvas, false).AddComponent<Image>();

        // Dragging turns the mount; the gyroscope turns the camera on it.
        var soporte = Nuevo("Soporte", null);
        soporte.AddComponent<MouseLook>();
        var camara = Nuevo("VideoCamara", soporte);
        camara.AddComponent<VRfullscreen>();
        // Both spheres are roots that start inactive and stay hidden until something opens them.
        var esferaVideo = Nuevo("VideoEsfera", null, false);
        control.video = esferaVideo.AddComponent<UniversalMediaPlayer>();
        var esferaImagen = Nuevo("ImagenEsfera", null, false);
        esferaImagen.AddComponent<Renderer>();
        // VideoEscena is not among the printed roots, so its object never prints.
        var escena = Nuevo("VideoEscena", null).AddComponent<VideoEscena>();

        // Index 0 holds the portrait template and index 1 the landscape one, following the loop
        // order "" then "H".
        var items = new List<itemVideo>();
        var opciones = new List<itemCalidad>();
        foreach (var s in new[] { "", "H" })
        {
            var item = Nuevo("itemVideo" + s, plantillas);
            item.AddComponent<Image>();
            item.AddComponent<Button>();
            var iv = item.AddComponent<itemVideo>();
            iv.imagen = Nuevo("icono", item).AddComponent<Image>();
            iv.texto = Nuevo("texto", item).AddComponent<TextMeshProUGUI>();
            items.Add(iv);
            var opcion = Nuevo("itemCalidad" + s, plantillas);
            opcion.tag = "chuloCalidad";
            opcion.AddComponent<Toggle>();
            var ic = opcion.AddComponent<itemCalidad>();
            // This "texto" entry replaces the itemVideo's "texto" in objetos, so the name no
            // longer finds the item's label.
            ic.texto = Texto("texto", opcion, "").GetComponent<Text>();
            ic.este = opcion;
            ic.SelecCalidad = objetos["SelecCalidad" + s];
            ic.controlEscena = MenuCanvas;
            opciones.Add(ic);
        }

        foreach (var s in new[] { "", "H" })
        {
            // Each list gets both templates and both loading screens, but its own search message
            // and field.
            var lista = objetos["ListaVideos" + s].AddComponent<listaVideos>();
            lista.jsonVideosURL = Catalogo + "videos.json";
            lista.jsonImagenesURL = Catalogo + "imagenes.json";
            lista.controlEscenas = MenuCanvas;
            lista.itemVideo = items[0];
            lista.itemVideoH = items[1];
            lista.VideoCarga = objetos["VideoCarga"];
            lista.VideoCargaH = objetos["VideoCargaH"];
            lista.BusqMensaje = objetos["BusqMensaje" + s];
            lista.BusqCampo = objetos["BusqCampo" + s];
            lista.pagMaxItems = 10;
            var lector = objetos["LectorQR" + s].AddComponent<lectorQRCode>();
            lector.controlEscenas = MenuCanvas;
            // Both readers get the portrait ListaVideos, not their own twin.
            lector.menuVideos = objetos["ListaVideos"];
            lector.VideoCarga = objetos["VideoCarga" + s];
            lector.QRMensaje = objetos["QRMensaje" + s];
            lector.QRMensajeText = objetos["QRMensajeText" + s];
            lector.areaAjuste = objetos["areaRenderQR" + s].GetComponent<AspectRatioFitter>();
            lector.areaRender = objetos["areaRenderQR" + s].GetComponent<RawImage>();
            var carga = objetos["VideoCarga" + s].AddComponent<VideoCarga>();
            carga.VideoEsfera = esferaVideo;
            carga.MenuCanvas = MenuCanvas;
            carga.Cargador = objetos["Cargador" + s];
        }
        // VideoEscena gets both twins of the quality selector, the quality template, the title and
        // the thumbnail, but only the portrait BtnCargar.
        escena.video = control.video;
        escena.videoEsfera = esferaVideo;
        escena.controlEscenas = MenuCanvas;
        escena.selectCalidad = objetos["SelecCalidad"];
        escena.selectCalidadH = objetos["SelecCalidadH"];
        escena.itemCal = opciones[0];
        escena.itemCalH = opciones[1];
        escena.titulo = objetos["titulo"];
        escena.tituloH = objetos["tituloH"];
        escena.miniatura = objetos["miniatura"].GetComponent<Image>();
        escena.miniaturaH = objetos["miniaturaH"].GetComponent<Image>();
        escena.BtnCargar = objetos["BtnCargar"].GetComponent<Button>();
        escena.btnVolverCanvas = objetos["btnVolverCanvas"];

        var esfera = esferaVideo.AddComponent<VideoEsfera>();
        esfera.MenuCanvas = MenuCanvas;
        esfera.Camara = camara;
        esfera.BtnVolverCanvas = objetos["btnVolverCanvas"];
        esfera.video = control.video;
        var imagen = esferaImagen.AddComponent<ImagenEsfera>();
        imagen.controlEscenas = MenuCanvas;
        imagen.BtnVolverCanvas = objetos["btnVolverCanvas"];
        imagen.Camara = camara;

        // GetFields returns the public fields, and every public GameObject field of controlEscenas
        // is filled from the object with exactly that name. A field with no object of that name
        // throws KeyNotFoundException here, so such a field needs a matching object.
        foreach (var campo in typeof(controlEscenas).GetFields())
            if (campo.FieldType == typeof(GameObject))
                campo.SetValue(control, objetos[campo.Name]);
        // This order is the print order: menu first, then the video sphere, then the image sphere.
        raices.AddRange(new[] { MenuCanvas, esferaVideo, esferaImagen });
        // Cargar comes last, after every field and listener has been set.
        Motor.Cargar();
    }

    GameObject Nuevo(string nombre, GameObject padre, bool activo = true)
    {
        // Every object gets a RectTransform, 3D ones included.
        var go = new GameObject(nombre, typeof(RectTransform));
        if (padre != null) go.transform.parent = padre.transform;
        go.SetActive(activo);
        // A repeated name overwrites the earlier entry.
        objetos[nombre] = go;
        return go;
    }

    GameObject Texto(string nombre, GameObject padre, string texto, bool activo = true)
    {
        var go = Nuevo(nombre, padre, activo);
        go.AddComponent<Text>().text = texto;
        return go;
    }

    GameObject Boton(string nombre, GameObject padre, string etiqueta, UnityAction accion)
    {
        var go = Nuevo(nombre, padre);
        go.AddComponent<Button>().onClick.AddListener(accion);
        // tocar finds the button through this label's text, as in "tocar Galería".
        Texto("Etiqueta", go, etiqueta);
        return go;
    }

    /// <summary>A toggle of the experience selector: indice 0 cardboard, indice 1 on screen.</summary>
    void Modo(string nombre, GameObject grupo, string etiqueta, int indice)
    {
        var go = Nuevo(nombre, grupo);
        // The toggle takes its group from the parent's ToggleGroup, so the two modes are
        // exclusive; the parent must have its ToggleGroup before Modo is called.
        go.AddComponent<Toggle>().group = grupo.GetComponent<ToggleGroup>();
        var modo = go.AddComponent<SelTipoExp>();
        modo.controlEsc = MenuCanvas;
        // Index 0 is the cardboard toggle and index 1 the on-screen one.
        modo.esCardboard = indice == 0;
        modo.indice = indice;
        Texto("Etiqueta", go, etiqueta);
    }
}

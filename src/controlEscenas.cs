/*
 * Drives the app's screen flow. Each irA method stores the screen name in pantallaActual, shows
 * the portrait or landscape variant of that screen's objects according to esOrientacionH, hides
 * the rest, and sets the title and the back target destinoVolver. Update watches the device
 * orientation and, on a change, calls recargarPantalla to rebuild the current screen in the other
 * layout; it also maps the Android back key to a screen. The chosen video or image is kept in
 * videoDatos, imgDatos, videoFlavorID and videoSprite for later screens. The QR path fetches a
 * JSON list, picks the scanned id and continues to the quality or image loading screen.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Networking;
using System.Runtime.Serialization.Json;
using UMP;
using TMPro;


public class controlEscenas : MonoBehaviour
{
    //vistas y dependientes
    public GameObject MenuVideos;
    public GameObject MenuMarco;
    public GameObject MenuPpal;
    public GameObject LectorQR;
    public GameObject BtnVolver;
    public GameObject subtitulo;
    public GameObject VideoEsfera;
    public GameObject VideoCalidad;
    public GameObject VideoEscena;
    public UniversalMediaPlayer video;
    public GameObject SelecTipoExp;
    public GameObject SelecCalidad;
    public GameObject VideoCarga;
    public GameObject VideoCamara;
    public GameObject ImagenEsfera;
    public GameObject BtnBuscar;
    public GameObject BusqCampo;
    public GameObject areaRenderQR;


    //variables para manejo de rotación
    public bool esOrientacionH;
    /// <summary>
    /// Holds the orientation that the current layout was built for, so that Update can detect a
    /// change.
    /// </summary>
    private bool esOrientacionH_old;
    /// <summary>
    /// Holds the screen key that the switches in Update and recargarPantalla compare against, such
    /// as "menuPpal", "lectorQR" or "videoEscena".
    /// </summary>
    public string pantallaActual;
    public GameObject panelRotacion;

    //dependientes del flag de orientación
    public GameObject MarcoCanvasH;
    public GameObject MarcoCanvasV;
    public GameObject ScrollViewH;
    public GameObject ScrollViewV;
    public GameObject MenuPpalH;
    public GameObject BtnVolverH;
    public GameObject BtnBuscarH;
    public GameObject BusqCampoH;
    public GameObject LectorQRH;
    public GameObject VideoCalidadH;
    public GameObject VideoCargaH;
    public GameObject btnVolverCanvas;
    public GameObject areaRenderQRH;
    public GameObject SelecTipoExpH;
    public GameObject UsoRedmensaje;
    public GameObject UsoRedmensajeH;
    //fin variables para manejo de rotación

    public GameObject ListaVideos;
    public GameObject ListaVideosH;
    /// <summary>
    /// Holds the screen key that btnVolverClick opens; an empty or unknown value leads to the main
    /// menu.
    /// </summary>
    public string destinoVolver;

    //Datos de la miniatura pulsada que se cargaran en la pantalla de carga
    public Video videoDatos;
    public ImagenesWP imgDatos;
    /// <summary>
    /// Set by the quality toggles in itemCalidad and passed to VideoEscena.cargar when the video
    /// loading screen opens.
    /// </summary>
    public string videoFlavorID;
    public Sprite videoSprite;

    private string jsonURL;

    //variables para manejo de QRs
    public bool esVideo;

    /// <summary>
    /// Starts true and is cleared on the first irAMenuPPal, so the network-use message appears only
    /// once per run.
    /// </summary>
    private bool esArranqueApp;

    public bool esCardboard;
    public bool esCardboard_old;

    /// <summary>
    /// esOrientacionH_old starts opposite to esOrientacionH. The first Update that reads a
    /// portrait, flat or unknown orientation therefore sees a change and calls recargarPantalla,
    /// and with pantallaActual still null that falls through to irAMenuPPal.
    /// </summary>
    private void Start()
    {
        esOrientacionH = false;
        esOrientacionH_old = true;
        Screen.sleepTimeout = SleepTimeout.NeverSleep;
        esArranqueApp = true;
        esCardboard = false;
        esCardboard_old = false;
        actualizarSelTipoExp();
    }
    void Update()
    {
        // Landscape sets the flag and portrait clears it. FaceUp and FaceDown leave it as it was,
        // so laying the phone flat keeps the current layout, and any other reading, such as
        // Unknown, counts as portrait.
        switch (Input.deviceOrientation)
        {
            case DeviceOrientation.LandscapeLeft:
            case DeviceOrientation.LandscapeRight:
                esOrientacionH = true;
                break;
            case DeviceOrientation.Portrait:
            case DeviceOrientation.PortraitUpsideDown:
                esOrientacionH = false;
                break;
            case DeviceOrientation.FaceUp:
                break;
            case DeviceOrientation.FaceDown:
                break;
            default:
                esOrientacionH = false;
                break;
        }
        // On a change, the rotation panel covers the screen for 0.8 seconds, or 4 seconds over the
        // QR reader, except in the video scene. The current screen is then rebuilt for the new
        // layout.
        if (esOrientacionH != esOrientacionH_old)
        {
            esOrientacionH_old = esOrientacionH;
            if (pantallaActual != "videoEscena")
            {
                panelRotacion.SetActive(true);
                if (pantallaActual != "lectorQR")
                {
                    StartCoroutine(pausaGiro(0.8f));
                }
                else
                {
                    StartCoroutine(pausaGiro(4));
                }
            }
            recargarPantalla();
        }

        if (Input.GetKeyDown(KeyCode.Escape))
        {
            Debug.Log("Botón back de Android presionado");
            // Each screen goes back one level. The video list and the QR and image loading screens
            // return to the main menu, and the quality and video loading screens return to the
            // video menu. On the main menu, or in the scene with Cardboard on, nothing is done
            // here.
            switch (pantallaActual)
            {
                case "menuPpal":
                    //se deja al sistema manejar el cierre de la app
                    break;
                case "videoEscena":
                    if (esCardboard)
                    {
                        break;
                    }
                    irAMenuVideos();
                    break;
                case "menuVideos":
                case "lectorQR":
                case "QRCarga":
                case "imagenCarga":
                    irAMenuPPal();
                    break;
                case "videoCalidad":
                case "videoCarga":
                    irAMenuVideos();
                    break;
                default:
                    irAMenuPPal();
                    break;
            }
        }
    }

    /// <summary>
    /// Copies esCardboard into the experience-type toggles of the active layout. The first child
    /// toggle is the Cardboard option and the second is the other option, so at least two toggles
    /// are needed. SetIsOnWithoutNotify keeps their listeners from firing during the sync.
    /// </summary>
    public void actualizarSelTipoExp()
    {
        ToggleGroup tg;
        if (!esOrientacionH)
        {
            tg = SelecTipoExp.GetComponent<ToggleGroup>();
        }
        else
        {
            tg = SelecTipoExpH.GetComponent<ToggleGroup>();
        }
        Toggle[] Btns = tg.GetComponentsInChildren<Toggle>();
        Btns[0].SetIsOnWithoutNotify(esCardboard);
        Btns[1].SetIsOnWithoutNotify(!esCardboard);
    }

    public void irAMenuPPal()
    {
        pantallaActual = "menuPpal";
        // The message is shown in the layout that is active at this moment. A coroutine hides that
        // same object after 4 seconds, even if the orientation changes in the meantime.
        if (esArranqueApp)
        {
            if (!esOrientacionH)
            {
                UsoRedmensaje.SetActive(true);
            }
            else
            {
                UsoRedmensajeH.SetActive(true);
            }
            StartCoroutine(pausaMensajeRed(4, esOrientacionH ? UsoRedmensajeH : UsoRedmensaje));
            esArranqueApp = false;
        }
        MenuMarco.SetActive(true);
        if (!esOrientacionH)
        {
            MenuPpal.SetActive(true);
            MenuPpalH.SetActive(false);
            MarcoCanvasV.SetActive(true);
            MarcoCanvasH.SetActive(false);
        }
        else
        {
            MenuPpalH.SetActive(true);
            MenuPpal.SetActive(false);
            MarcoCanvasH.SetActive(true);
            MarcoCanvasV.SetActive(false);
        }
        actualizarSelTipoExp();
        // Both back buttons and both search fields are hidden in either layout, because the main
        // menu uses none of them.
        BtnVolver.SetActive(false);
        BtnVolverH.SetActive(false);
        BusqCampo.SetActive(false);
        BusqCampoH.SetActive(false);
        subtitulo.GetComponent<Text>().text = "Menu Principal";
        destinoVolver = "";
        LectorQR.SetActive(false);
        LectorQRH.SetActive(false);
        MenuVideos.SetActive(false);
        VideoCalidad.SetActive(false);
        VideoCalidadH.SetActive(false);
        VideoCarga.SetActive(false);
        VideoCargaH.SetActive(false);
    }
    public void irAMenuVideos()
    {
        // Both lists leave search mode and the player is stopped, so coming back here from the
        // video scene or the quality screen ends playback.
        ListaVideos.GetComponent<listaVideos>().estaBuscando = false;
        ListaVideosH.GetComponent<listaVideos>().estaBuscando = false;
        pantallaActual = "menuVideos";
        video.Stop();
        MenuMarco.SetActive(true);
        MenuVideos.SetActive(true);
        if (!esOrientacionH)
        {
            MenuPpal.SetActive(false);
            MarcoCanvasV.SetActive(true);
            MarcoCanvasH.SetActive(false);
            BtnVolver.SetActive(true);
            ScrollViewV.SetActive(true);
            ScrollViewH.SetActive(false);
            BusqCampo.SetActive(true);
            BusqCampoH.SetActive(false);
        }
        else
        {
            MenuPpalH.SetActive(false);
            MarcoCanvasH.SetActive(true);
            MarcoCanvasV.SetActive(false);
            BtnVolverH.SetActive(true);
            ScrollViewH.SetActive(true);
            ScrollViewV.SetActive(false);
            BusqCampoH.SetActive(true);
            BusqCampo.SetActive(false);
        }
        subtitulo.GetComponent<Text>().text = "Galería de Experiencias";
        destinoVolver = "menuPpal";
        BusqCampo.GetComponent<InputField>().text = "";
        BusqCampoH.GetComponent<InputField>().text = "";
        // Both spheres and the in-scene back button are hidden, which closes any panorama or video
        // view.
        VideoEsfera.SetActive(false);
        ImagenEsfera.SetActive(false);
        btnVolverCanvas.SetActive(false);
        VideoCalidad.SetActive(false);
        VideoCalidadH.SetActive(false);
    }
    /// <summary>
    /// Reached from a video tile click or after a scanned video's thumbnail loads; both paths set
    /// videoDatos and videoSprite beforehand. The video sphere is activated before
    /// VideoEscena.extraerVideoCalidad is called.
    /// </summary>
    public void irAVideoCalidad()
    {
        pantallaActual = "videoCalidad";
        video.Stop();
        if (!esOrientacionH)
        {
            MarcoCanvasV.SetActive(true);
            MarcoCanvasH.SetActive(false);
            VideoCalidad.SetActive(true);
            VideoCalidadH.SetActive(false);
        }
        else
        {
            MarcoCanvasH.SetActive(true);
            MarcoCanvasV.SetActive(false);
            VideoCalidadH.SetActive(true);
            VideoCalidad.SetActive(false);
        }
        MenuVideos.SetActive(false);
        LectorQR.SetActive(false);
        LectorQRH.SetActive(false);
        VideoEsfera.SetActive(true);
        VideoEscena.GetComponent<VideoEscena>().extraerVideoCalidad();
        BusqCampo.SetActive(false);
        BusqCampoH.SetActive(false);
        subtitulo.GetComponent<Text>().text = "Seleccione calidad del video";
    }

    /// <summary>
    /// The image sphere is turned off and the chosen flavor is handed to VideoEscena.cargar, then
    /// the video sphere is activated. The back button then leads to the video menu.
    /// </summary>
    public void irAVideoCarga()
    {
        pantallaActual = "videoCarga";
        VideoCalidad.SetActive(false);
        VideoCalidadH.SetActive(false);
        if (!esOrientacionH)
        {
            MarcoCanvasV.SetActive(true);
            MarcoCanvasH.SetActive(false);
            VideoCarga.SetActive(true);
            VideoCargaH.SetActive(false);
        }
        else
        {
            MarcoCanvasH.SetActive(true);
            MarcoCanvasV.SetActive(false);
            VideoCargaH.SetActive(true);
            VideoCarga.SetActive(false);
        }
        subtitulo.GetComponent<Text>().text = "Cargando Video...";
        destinoVolver = "menuVideos";
        ImagenEsfera.SetActive(false);
        VideoEscena.GetComponent<VideoEscena>().cargar(videoFlavorID);
        VideoEsfera.SetActive(true);
    }

    /// <summary>
    /// Shared by gallery image clicks and scanned image codes, both of which set imgDatos first.
    /// The video loading panel is reused with an image title. The reader components are disabled
    /// before their objects are hidden. ImagenEsfera.setup then downloads imgDatos.path and, on
    /// success, calls irAVideoEscena(false).
    /// </summary>
    public void irAImagenCarga()
    {
        pantallaActual = "imagenCarga";
        if (!esOrientacionH)
        {
            MarcoCanvasV.SetActive(true);
            MarcoCanvasH.SetActive(false);
            VideoCarga.SetActive(true);
            VideoCargaH.SetActive(false);
        }
        else
        {
            MarcoCanvasH.SetActive(true);
            MarcoCanvasV.SetActive(false);
            VideoCargaH.SetActive(true);
            VideoCarga.SetActive(false);
        }
        MenuVideos.SetActive(false);
        VideoCalidad.SetActive(false);
        VideoCalidadH.SetActive(false);
        subtitulo.GetComponent<Text>().text = "Cargando Imagen...";
        destinoVolver = "menuVideos";
        BusqCampo.SetActive(false);
        BusqCampoH.SetActive(false);
        LectorQR.GetComponent<lectorQRCode>().enabled = false;
        LectorQRH.GetComponent<lectorQRCode>().enabled = false;
        LectorQR.SetActive(false);
        LectorQRH.SetActive(false);
        VideoEsfera.SetActive(false);
        ImagenEsfera.SetActive(true);
        ImagenEsfera.GetComponent<ImagenEsfera>().setup(imgDatos.path);
    }

    /// <summary>
    /// Hides every menu and the frame, and shows exactly one sphere: the video sphere when esVideoX
    /// is true, the image sphere otherwise. The loading panels are hidden only here, so they stay
    /// up for the whole download. With pantallaActual set to "videoEscena", rotation shows no panel
    /// and recargarPantalla does nothing.
    /// </summary>
    public void irAVideoEscena(bool esVideoX)
    {
        esVideo = esVideoX;
        pantallaActual = "videoEscena";
        MenuPpal.SetActive(false);
        MenuVideos.SetActive(false);
        MenuMarco.SetActive(false);
        destinoVolver = "menuVideos";
        VideoEsfera.SetActive(esVideo);
        ImagenEsfera.SetActive(!esVideo);
        VideoCarga.SetActive(false);
        VideoCargaH.SetActive(false);
    }
    /// <summary>
    /// Camera permission is requested on every entry, including the re-entry that recargarPantalla
    /// makes after a rotation. Any result other than Granted is only logged, and the screen that
    /// was showing stays as it was.
    /// </summary>
    public void irALectorQR()
    {
        pantallaActual = "lectorQR";
        UsoRedmensajeH.SetActive(false);
        //verificar permiso para usar la cámara
        AndroidRuntimePermissions.Permission permiso = AndroidRuntimePermissions.RequestPermission("android.permission.CAMERA");
        if (permiso == AndroidRuntimePermissions.Permission.Granted)
        {
            Debug.Log("Permiso de acceso a la cámara concedido");
            //cerrar menus
            MenuPpal.SetActive(false);
            MenuPpalH.SetActive(false);
            MenuVideos.SetActive(false);
            if (!esOrientacionH)
            {
                MarcoCanvasV.SetActive(true);
                MarcoCanvasH.SetActive(false);
                LectorQR.SetActive(true);
                LectorQRH.SetActive(false);
                LectorQR.GetComponent<lectorQRCode>().enabled = true;
                BtnVolver.SetActive(true);
                BtnVolverH.SetActive(false);
                areaRenderQR.SetActive(true);
                // Portrait sets the reader's size and position offsets to zero. Landscape reuses
                // the same LectorQR object, 435 units narrower, 260 units taller and moved down by
                // 65.
                LectorQR.GetComponent<RectTransform>().sizeDelta = new Vector2(0.0f, 0.0f);
                LectorQR.GetComponent<RectTransform>().anchoredPosition = new Vector2(0.0f, 0.0f);
            }
            else
            {
                MarcoCanvasH.SetActive(true);
                MarcoCanvasV.SetActive(false);
                LectorQR.SetActive(true);
                LectorQR.GetComponent<lectorQRCode>().enabled = true;
                BtnVolverH.SetActive(true);
                BtnVolver.SetActive(false);
                areaRenderQR.SetActive(true);
                LectorQR.GetComponent<RectTransform>().sizeDelta = new Vector2(-435, 260);
                LectorQR.GetComponent<RectTransform>().anchoredPosition = new Vector2(0.0f, -65);
            }
            subtitulo.GetComponent<Text>().text = "Lector Código QR";
            destinoVolver = "menuPpal";
        }
        else
        {
            Debug.Log("Permission state: " + permiso);
        }
    }
    /// <summary>
    /// The reader calls this right after it starts cargarDatosQR, so the loading panel shows while
    /// the JSON downloads. Scanning is switched off on both readers and their messages and render
    /// areas are hidden. With the components disabled, no further code can start another load.
    /// </summary>
    public void irAQRcarga(bool esVideoX)
    {
        esVideo = esVideoX;
        pantallaActual = "QRCarga";
        if (!esOrientacionH)
        {
            MarcoCanvasV.SetActive(true);
            MarcoCanvasH.SetActive(false);
            VideoCarga.SetActive(true);
            VideoCargaH.SetActive(false);
        }
        else
        {
            MarcoCanvasH.SetActive(true);
            MarcoCanvasV.SetActive(false);
            VideoCargaH.SetActive(true);
            VideoCarga.SetActive(false);
        }

        LectorQR.GetComponent<lectorQRCode>().enabled = false;
        LectorQR.GetComponent<lectorQRCode>().QRMensaje.SetActive(false);
        LectorQRH.GetComponent<lectorQRCode>().enabled = false;
        LectorQRH.GetComponent<lectorQRCode>().QRMensaje.SetActive(false);
        areaRenderQR.SetActive(false);
        areaRenderQRH.SetActive(false);
        subtitulo.GetComponent<Text>().text = "Cargando datos...";
        destinoVolver = "menuPpal";
    }

    public void btnVolverClick()
    {
        switch (destinoVolver)
        {
            case "menuPpal":
                irAMenuPPal();
                break;
            case "menuVideos":
                irAMenuVideos();
                break;
            default:
                irAMenuPPal();
                break;
        }
    }

    /// <summary>
    /// Re-enters the current screen so that its method builds the variant for the new orientation.
    /// An unset or unknown name falls back to the main menu, and QRCarga keeps its esVideo.
    /// Re-entering repeats each method's side effects: the video loading screen calls cargar again,
    /// and the image loading screen starts another download.
    /// </summary>
    public void recargarPantalla()
    {
        switch (pantallaActual)
        {
            case "menuPpal":
                irAMenuPPal();
                break;
            case "menuVideos":
                irAMenuVideos();
                break;
            case "lectorQR":
                irALectorQR();
                break;
            case "videoCalidad":
                irAVideoCalidad();
                break;
            case "QRCarga":
                irAQRcarga(esVideo);
                break;
            case "imagenCarga":
                irAImagenCarga();
                break;
            case "videoCarga":
                irAVideoCarga();
                break;
            case "videoEscena":
                break;
            default:
                irAMenuPPal();
                break;
        }
    }

    /// <summary>
    /// Hides the rotation panel once the given delay has passed.
    /// </summary>
    IEnumerator pausaGiro(float segundos)
    {
        yield return new WaitForSeconds(segundos);
        panelRotacion.SetActive(false);
    }
    /// <summary>
    /// Hides the given message object once the given delay has passed.
    /// </summary>
    IEnumerator pausaMensajeRed(float segundos, GameObject mensaje)
    {
        yield return new WaitForSeconds(segundos);
        mensaje.SetActive(false);
    }

    /// <summary>
    /// The QR reader runs this as a coroutine. The jsonURL parameter hides the field of the same
    /// name. A failed request is only logged, so the loading screen set by irAQRcarga stays up. The
    /// request is disposed of in both cases.
    /// </summary>
    public IEnumerator cargarDatosQR(bool esVideoX, string QRcodeID, string jsonURL)
    {
        esVideo = esVideoX;
        UnityWebRequest www = UnityWebRequest.Get(jsonURL);
        yield return www.SendWebRequest();
        if (www.isNetworkError || www.isHttpError)
        {
            Debug.Log(www.error);
        }
        else
        {
            if (esVideo)
            {
                procesarVideos(www.downloadHandler.text, QRcodeID);
            }
            else
            {
                procesarImagenes(www.downloadHandler.text, QRcodeID);
            }
        }
        www.Dispose();
    }

    /// <summary>
    /// Only the first matching id is used; with no match nothing happens.
    /// </summary>
    private void procesarVideos(string _json,  string QRcodeID)
    {
        // JsonUtility fills jsonDatos from the videolist array, and each entry's id is compared
        // with the id read from the code as an exact string.
        jsonDatos jdatos = JsonUtility.FromJson<jsonDatos>(_json);
        foreach (Video i in jdatos.videolist)
        {
            if (i.id == QRcodeID)
            {
                Debug.Log("i.id =" + i.id);
                videoDatos = i;
                // The video screens need a sprite, so the thumbnail is fetched before moving on.
                StartCoroutine(cargarImagenQR(i.thumbnail));
                break;
            }
        }
    }
    /// <summary>
    /// Runs the same first-match search over listimages. A match goes straight to image loading,
    /// with no thumbnail step, and no match does nothing.
    /// </summary>
    private void procesarImagenes(string _json, string QRcodeID)
    {
        jsonImagenes jdatos = JsonUtility.FromJson<jsonImagenes>(_json);
        foreach (ImagenesWP i in jdatos.listimages)
        {
            if (i.id == QRcodeID)
            {
                Debug.Log("i.id =" + i.id);
                imgDatos = i;
                irAImagenCarga();
                break;
            }
        }
    }
    /// <summary>
    /// Turns the thumbnail into videoSprite with its pivot at the bottom-left corner, hides both
    /// loading panels and opens the quality screen. On error only a log line is written and the
    /// screen does not change.
    /// </summary>
    private IEnumerator cargarImagenQR(string imgURL)
    {
        Debug.Log("cargando miniatura..." + imgURL);
        WWW _www = new WWW(imgURL);
        yield return _www;
        if (_www.error == null)
        {
            Texture2D miniatura = _www.texture;
            videoSprite = Sprite.Create(miniatura, new Rect(0, 0, miniatura.width, miniatura.height), new Vector2(0, 0));
            VideoCarga.SetActive(false);
            VideoCargaH.SetActive(false);
            irAVideoCalidad();
        }
        else
        {
            Debug.Log("error leyendo imagen" + imgURL);
        }
        _www.Dispose();
    }
}

/*
 * Scans QR codes from the device camera. Start opens a WebCamTexture at screen size and copies the
 * two list URLs from listaVideos. OnGUI draws each camera frame into areaRender and tries to
 * decode it with ZXing. A code of the form baq360:video:id or baq360:img:id starts
 * controlEscenas.cargarDatosQR and the QR loading screen. Any other code, or an exception, shows a
 * message and ignores results for 3.9 seconds.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using ZXing;

public class lectorQRCode : MonoBehaviour
{
    public GameObject controlEscenas;
    public GameObject menuVideos;
    public GameObject VideoCarga;
    public GameObject QRMensaje;
    public GameObject QRMensajeText;

    private WebCamTexture camAtras;
    private Rect screenRect;
    private bool camDisponible;
    public AspectRatioFitter areaAjuste;
    public RawImage areaRender;

    private bool esVideo;
    private String QRcodeID;
    private String jsonURL;
    private String jsonImagenesURL;
    private String jsonVideosURL;

    private controlEscenas control;

    private float conteo;
    private bool suspenderLectura;

    void Start()
    {
        control = controlEscenas.GetComponent<controlEscenas>();
        jsonImagenesURL = menuVideos.GetComponent<listaVideos>().jsonImagenesURL;
        jsonVideosURL = menuVideos.GetComponent<listaVideos>().jsonVideosURL;
        QRMensaje.SetActive(false);
        Debug.Log("Screen.width, Screen.height = " + Screen.width + "," + Screen.height);
        screenRect = new Rect(0, 0, Screen.width, Screen.height);

        camAtras = new WebCamTexture();
        camAtras.requestedHeight = Screen.height;
        camAtras.requestedWidth = Screen.width;
        // Without a camera device the texture is never played and the message object is shown
        // instead.
        if (WebCamTexture.devices.Length > 0)
        {
            camAtras.Play();
        }
        else
        {
            Debug.Log("No se detectó una cámara");
            QRMensaje.SetActive(true);
        }
    }
    /// <summary>
    /// Each re-enable clears any pending error so scanning resumes at once, and turns the camera
    /// back on; leaving the reader turns it off.
    /// </summary>
    private void OnEnable()
    {
        QRMensaje.SetActive(false);
        suspenderLectura = false;
        // OnEnable runs before Start on the first activation, while camAtras is still null.
        if (camAtras != null)
            camAtras.Play();
    }

    private void OnDisable()
    {
        if (camAtras != null)
            camAtras.Stop();
    }

    void OnGUI()
    {
        // The fitter takes the camera's width-to-height ratio, a vertically mirrored feed is
        // flipped on Y, and the image is rotated against videoRotationAngle so the preview appears
        // upright.
        float valorH = (float)camAtras.width / camAtras.height;
        areaAjuste.aspectRatio = valorH;
        float valorV = camAtras.videoVerticallyMirrored ? -1f : 1f;
        areaRender.rectTransform.localScale = new Vector3(1f, valorV, 1f);
        int orient = -camAtras.videoRotationAngle;
        areaRender.rectTransform.localEulerAngles = new Vector3(0, 0, orient);
        areaRender.texture = camAtras;
        try
        {
            // Decoding runs on every OnGUI call; suspenderLectura only stops a result from being
            // acted on, not the decoding itself.
            IBarcodeReader barcodeReader = new BarcodeReader();
            // decode the current frame
            var result = barcodeReader.Decode(camAtras.GetPixels32(), camAtras.width, camAtras.height);
            if (result != null && !suspenderLectura)
            {
                // The colon must come after the first character. For baq360:img:42 the parts are
                // baq360, img and 42, so the image list URL is used and 42 is the id looked up.
                if (result.Text.IndexOf(':') > 0) //continuar solo si la cadena contiene el caracter :, de lo contrario se trata de otro QR
                {
                    string[] cadenaPartida = result.Text.Split(new char[] { ':' });
                    if (cadenaPartida[0] == "baq360")
                    {
                        Debug.Log("cadenaPartida[1]=" + cadenaPartida[1]);
                        switch (cadenaPartida[1])
                        {
                            case "video":
                                jsonURL = jsonVideosURL;
                                esVideo = true;
                                break;
                            case "img":
                                jsonURL = jsonImagenesURL;
                                esVideo = false;
                                break;
                            default:
                                lanzarErrorQR("El código QR no corresponde a esta aplicación (malformado)");
                                return;
                        }
                        QRcodeID = cadenaPartida[2];
                        Debug.Log("QRcodeID=" + QRcodeID);
                        // The load starts first, and then irAQRcarga disables both reader
                        // components, so no later frame is decoded.
                        StartCoroutine(control.cargarDatosQR(esVideo, QRcodeID, jsonURL));
                        control.irAQRcarga(esVideo);
                    }
                    else
                    {
                        lanzarErrorQR("El código QR no corresponde a esta aplicación (baq360)");
                    }
                }
                else
                {
                    lanzarErrorQR("El código QR no corresponde a esta aplicación (dos puntos)");
                }
            }
        }
        catch (Exception ex)
        {
            // Any exception while decoding or splitting the text, for example from a code with
            // only two parts, goes through the same message and pause.
            Debug.LogWarning(ex.Message);
            //se lanza el mensaje de error QR
            lanzarErrorQR(ex.Message);
        }
    }
    private void lanzarErrorQR(string errorTexto)
    {
        //se lanza el mensaje de error QR
        Debug.Log(errorTexto);
        // While the message is up, decoded codes are ignored.
        suspenderLectura = true;
        QRMensaje.SetActive(true);
        QRMensajeText.GetComponent<Text>().text = errorTexto;
        StartCoroutine(iniciarConteo());
    }
    /// <summary>
    /// Several errors in a row start several countdowns; the first one to finish hides the message
    /// and resumes reading.
    /// </summary>
    IEnumerator iniciarConteo()
    {
        yield return new WaitForSeconds(3.9f);
        QRMensaje.SetActive(false);
        suspenderLectura = false;
    }
}

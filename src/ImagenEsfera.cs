/*
 * Shows a downloaded 360° image on this object's material. setup levels the camera and starts
 * traerTextura, which on success swaps in the new texture and sets up Cardboard or fullscreen
 * viewing according to controlEscenas.esCardboard. It then enters the image scene through
 * irAVideoEscena(false). The escape key unloads the VR device and returns to the video menu.
 */
using UnityEngine;
using UnityEngine.Networking;
using UnityEngine.XR;

public class ImagenEsfera : MonoBehaviour
{
    public GameObject controlEscenas;
    private Texture imagenTextura;
    private controlEscenas control;
    public GameObject BtnVolverCanvas;
    public GameObject Camara;

    public void setup(string texturaURL)
    {
        // The camera is reset to no rotation so each panorama opens facing the same way.
        Camara.transform.rotation = Quaternion.Euler(0,0,0);
        StartCoroutine(traerTextura(texturaURL));
    }

    private System.Collections.IEnumerator traerTextura(string texturaURL)
    {
        UnityWebRequest www = UnityWebRequestTexture.GetTexture(texturaURL);
        yield return www.SendWebRequest();
        // A failed download is only logged, so the loading screen stays up and the old texture is
        // kept.
        if (www.isNetworkError || www.isHttpError)
        {
            Debug.Log(www.error);
        }
        else
        {
            // The previous panorama's texture is let go so textures don't pile up.
            if (imagenTextura != null)
                Destroy(imagenTextura);
            imagenTextura = ((DownloadHandlerTexture)www.downloadHandler).texture;
            GetComponent<Renderer>().material.mainTexture = imagenTextura;
            //cardboard
            if(controlEscenas.GetComponent<controlEscenas>().esCardboard)
            {
                BtnVolverCanvas.SetActive(false);
                controlEscenas.GetComponent<controlEscenas>().VideoCamara.GetComponent<VRfullscreen>().enabled = false;
                StartCoroutine(cargarVR("Cardboard"));
            }
            else
            {
                BtnVolverCanvas.SetActive(true);
                controlEscenas.GetComponent<controlEscenas>().VideoCamara.GetComponent<VRfullscreen>().enabled = true;
            }
            controlEscenas.GetComponent<controlEscenas>().irAVideoEscena(false);
        }
        www.Dispose();
    }
    private System.Collections.IEnumerator cargarVR(string dispositivo)
    {
        // LoadDeviceByName takes effect on the next frame, so XR is enabled only after a one-frame
        // yield; Update uses the same coroutine with "None" to unload the device.
        XRSettings.LoadDeviceByName(dispositivo);
        yield return null;
        XRSettings.enabled = true;
    }

    private void Update()
    {
        if (Input.GetKeyDown(KeyCode.Escape))
        {
            StartCoroutine(cargarVR("None"));
            controlEscenas.GetComponent<controlEscenas>().irAMenuVideos();
        }
    }
}

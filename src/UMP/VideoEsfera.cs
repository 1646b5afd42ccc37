using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.XR;

namespace UMP
{
    /// <summary>
    /// Starts playback once per prepared source and switches between headset and fullscreen
    /// viewing.
    /// </summary>
    public class VideoEsfera : MonoBehaviour
    {
        public GameObject MenuCanvas;
        public GameObject Camara;
        public GameObject BtnVolverCanvas;

        public UniversalMediaPlayer video;

        public bool estaCargado;

        public int cantidadCarga;

        // Start is called before the first frame update
        void Start()
        {
            cantidadCarga = 0; //Para verificar que no se reproduzca el video varias veces
            estaCargado = false;
        }

        // Update is called once per frame
        void Update()
        {
            // Polled every frame. Setting estaCargado afterwards means Reproducir runs once per
            // Prepare, until VideoEscena clears the flag again.
            if (video.AbleToPlay && video.IsReady && !estaCargado)
            {
                Reproducir();
                estaCargado = true;
            }

            // On Android the Back key arrives as Escape. In headset mode it unloads the XR device
            // and returns to the video menu.
            if (MenuCanvas.GetComponent<controlEscenas>().esCardboard && Input.GetKeyDown(KeyCode.Escape))
            {
                StartCoroutine(cargarVR("None"));
                MenuCanvas.GetComponent<controlEscenas>().irAMenuVideos();
            }
        }

        //Carga la URL del video
        public void URLlista()
        {
            Debug.Log("URL lista");
        }

        //Carga el porcentaje del video
        public void Cargando(float porcentaje)
        {
            cantidadCarga++;
            Debug.Log("Cargando..." + porcentaje);
        }

        //Se cargó completamente el video
        public void CargaTermina()
        {
            Debug.Log("Termina carga");
        }

        //Error al cargar el video
        public void CargaError()
        {
            Debug.Log("Carga error");
        }

        private void Reproducir()
        {
            //Para que no se gire el video al cambiar del menú al reproductor de video (cuando no usas gyro)
            Camara.transform.rotation = Quaternion.Euler(0, 0, 0);

            // Headset mode hides the on-screen back button, turns off VRfullscreen and loads the
            // Cardboard device.
            if (MenuCanvas.GetComponent<controlEscenas>().esCardboard)
            {
                BtnVolverCanvas.SetActive(false);
                MenuCanvas.GetComponent<controlEscenas>().VideoCamara.GetComponent<VRfullscreen>().enabled = false;

                StartCoroutine(cargarVR("Cardboard"));
            }
            else
            {
                BtnVolverCanvas.SetActive(true);
                MenuCanvas.GetComponent<controlEscenas>().VideoCamara.GetComponent<VRfullscreen>().enabled = true;
            }

            video.Play();
            MenuCanvas.GetComponent<controlEscenas>().irAVideoEscena(true);
        }

        //Función que cambia el modo del visor según el botón pulsado
        IEnumerator cargarVR(string dispositivo)
        {
            XRSettings.LoadDeviceByName(dispositivo);
            // LoadDeviceByName takes effect on the next frame, so enabling XR before then would
            // apply to the previous device.
            yield return null;
            XRSettings.enabled = true;
        }
    }
}

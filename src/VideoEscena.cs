using System;
using System.Collections.Generic;
using System.Linq;
using UMP;
using UnityEngine;
using UnityEngine.Networking;
using UnityEngine.UI;

public class VideoEscena : MonoBehaviour
{
    public int calidadID;
    public UniversalMediaPlayer video;
    public GameObject videoEsfera;
    public GameObject selectCalidad;
    public GameObject selectCalidadH;
    public GameObject controlEscenas;

    List<Flavor> flavorsOrd;

    public itemCalidad itemCal;
    public itemCalidad itemCalH;
    public Image miniatura;
    public Image miniaturaH;
    public GameObject titulo;
    public GameObject tituloH;
    public Button BtnCargar;

    controlEscenas control;
    public GameObject btnVolverCanvas;

    //Se encarga de extraer la imagen del video y ordenar las calidades de mayor a menor
    public void extraerVideoCalidad()
    {
        // Stays disabled until at least one playable quality has been listed.
        BtnCargar.interactable = false;

        control = controlEscenas.GetComponent<controlEscenas>();

        video.Stop();
        listaCalidadesLimpiar(); //Borra la lista anterior de calidades

        flavorsOrd = control.videoDatos.flavors; //Guarda los datos de los videos en la lista

        //Ordena la lista de videos por tamaño de mayor a menor
        flavorsOrd = flavorsOrd.OrderByDescending(x => x.size).ToList();

        int i = 0; //Es la cantidad de opciones de calidad que tiene el video (como máximo pueden ser 3: alta, media y baja)
        string nombreCalidad = "";
        bool azul = false; //azul = resultado actualpara el botón de resoluciones

        List<string> calidades = new List<string>() { "Alta", "Media", "Baja" };

        foreach (var item in flavorsOrd)
        {
            //Solo guarda el flavor si no es original
            if (!item.isOriginal && item.width != 0 && i <= 2) //Cuando width == 0, es que se trata de un mp3
            {
                //Pone la primera opción en azul (su fuente)
                if(i == 0)
                    azul = true;
                else
                    azul = false;

                // Dividing by 1024 treats size as kilobytes. For example, 52224 becomes "51 MB".
                nombreCalidad = calidades[i] + ": " + Math.Round(item.size / 1024f) + " MB";

                // The same option goes into both orientation lists, so a choice is available
                // whichever layout is showing.
                Instantiate(itemCal, selectCalidad.transform).setup(nombreCalidad, item.flavorId, azul);
                Instantiate(itemCalH, selectCalidadH.transform).setup(nombreCalidad, item.flavorId, azul);
                i++;
            }

            if(i > 0)
            {
                BtnCargar.interactable = true;
            }
        }

        //Actualizar el título y miniatura para el botón de volver al menú de opciones
        titulo.GetComponent<Text>().text = control.videoDatos.name;
        miniatura.sprite = control.videoSprite;
        tituloH.GetComponent<Text>().text = control.videoDatos.name;
        miniaturaH.sprite = control.videoSprite;
    }

    //Se limpia la lista de calidades de cada video, para que no se acumulen entre video y video
    public void listaCalidadesLimpiar()
    {
        // Destroys everything tagged "chuloCalidad", so quality items must carry that tag and
        // nothing else should.
        foreach (GameObject item in GameObject.FindGameObjectsWithTag("chuloCalidad"))
        {
            Destroy(item);
        }
    }

    //Arma la url y se la pasa a reproductor de video para que cargue el vídeo
    public void cargar(string flavorID)
    {
        string URI = "http://videoserver.example";
        string PID = "102";
        string fileFormat = "url";

        // Requires control, which is set in extraerVideoCalidad, so that must run first. With PID
        // 102 the path reads /p/102/sp/10200/serveFlavor/entryId/<id>.
        string kalturaURL = URI + "/p/" + PID + "/sp/" + PID + "00/serveFlavor/entryId/" + control.videoDatos.id;
        kalturaURL += "/format/" + fileFormat + "/flavorId/" + flavorID + "/video.mp4";

        Debug.Log("kalturaURL=" + kalturaURL);

        video.Path = kalturaURL;
        video.Prepare();
        // Clearing the flag lets VideoEsfera start playback once Prepare reports ready.
        videoEsfera.GetComponent<VideoEsfera>().estaCargado = false;
    }

    public void cargarImg(string imgURL)
    {
        // Panoramic images go through the same player and follow the same ready-then-play path.
        video.Path = imgURL;
        video.Prepare();
        videoEsfera.GetComponent<VideoEsfera>().estaCargado = false;
    }

    public void videoError()
    {
        Debug.Log("*******ERROR*******");
    }
}

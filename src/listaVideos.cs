using System.Collections;
using System.Collections.Generic;
using System.Text.RegularExpressions;
using UnityEngine;
using UnityEngine.Networking;
using UnityEngine.UI;

/// <summary>
/// Fills its own transform with one item per catalogue entry whose name matches the search term.
/// Videos are listed first, then images.
/// </summary>
public class listaVideos : MonoBehaviour
{
    public string jsonVideosURL; //video json url
    public string jsonImagenesURL; //imagen json url
    public GameObject controlEscenas;
    
    // varibles para el cambio de orientacion
    bool esOrientH;
    public itemVideo itemVideo;
    public itemVideo itemVideoH;
    itemVideo nuevoItemVideo;

    public GameObject VideoCarga;
    public GameObject VideoCargaH;
    public GameObject BusqMensaje;
    public GameObject BusqCampo;
    public GameObject Paginado;
    public GameObject BtnPag;

    string CadenaBusqueda;
    public string CadenaBusquedaAnterior;
    /// <summary>
    /// Counts the items added by both the video pass and the image pass. It is reset at the start
    /// of every search.
    /// </summary>
    int listaNumItems = 0;
    /// <summary>
    /// Set before the video request and cleared at the end of procesarImagenes or when a request
    /// fails, so only one load chain runs at a time.
    /// </summary>
    public bool estaBuscando = false;
    public short pagMaxItems;

    void Start()
    {
        iniciarBusqueda("");
        cargador();
    }

    void OnEnable()
    {
        iniciarBusqueda("");
        cargador();
    }

    //activa o desactiva los cargadores dependiendo de la orientacion del televisor
    void cargador()
    {
        esOrientH = controlEscenas.GetComponent<controlEscenas>().esOrientacionH;

        if (!esOrientH)
        {
            VideoCarga.SetActive(true);
            VideoCargaH.SetActive(false);
        }
        else
        {
            VideoCargaH.SetActive(true);
            VideoCarga.SetActive(false);
        }
    }

    // =============================================================================//
    // FUNCIÓN PARA INICIAR BÚSQUEDA
    // =============================================================================//

    public void iniciarBusqueda(string Busq)
    {
        listaNumItems = 0;
        BusqMensaje.SetActive(false);
        // Escaping makes characters such as "." or "(" match literally, so the term works as a
        // plain substring. An empty term matches every name.
        CadenaBusqueda = Busq != null ? Regex.Escape(Busq) : Busq;

        // Old items are removed here. New ones are only added after the web request has yielded,
        // so results from two searches never mix.
        foreach (Transform item in this.transform)
        {
            Destroy(item.gameObject);
        }

        cargador();

        // If a load is already running, no new one starts. That load reads CadenaBusqueda only
        // when its response arrives, so it filters with this newer term.
        if (!estaBuscando)
        {
            estaBuscando = true;
            StartCoroutine(cargarDatos(true, jsonVideosURL));
        }
    }

    //=========================================================================
    //                              CARGA DATOS
    //=========================================================================
    //Función que hace la lectura del json
    public IEnumerator cargarDatos(bool esVideo, string jsonURL)
    {
        UnityWebRequest www = UnityWebRequest.Get(jsonURL);
        yield return www.SendWebRequest();

        // On error the chain ends and the search button is usable again. The image request is
        // chained from procesarVideos, so a failed video request also skips the images.
        if (www.isNetworkError || www.isHttpError)
        {
            // Error
            Debug.Log(www.error);
            estaBuscando = false;
            BusqCampo.GetComponent<Busqueda>().BtnBuscar.GetComponent<Button>().interactable = true;
        }
        else
        {
            if (esVideo)
                procesarVideos(www.downloadHandler.text);
            else
                procesarImagenes(www.downloadHandler.text);
        }
        www.Dispose();
    }

    //=========================================================================
    //                         Procesa Videos Kaltura
    //=========================================================================
    private void procesarVideos(string _json)
    {
        // JsonUtility only fills serializable fields whose names match the JSON keys.
        jsonDatos datos = JsonUtility.FromJson<jsonDatos>(_json);
        // Records the term these results were actually filtered with.
        CadenaBusquedaAnterior = CadenaBusqueda;

        // Desactiva el icono de carga
        VideoCarga.SetActive(false);
        VideoCargaH.SetActive(false);

        //-----------------------------------------------------------------
        //              PROCESA VIDEOS
        //-----------------------------------------------------------------
        foreach (Video item in datos.videolist)
        {
            // Both sides are lowercased, so matching ignores case.
            if (Regex.Matches(item.name.ToLower(), CadenaBusqueda.ToLower()).Count > 0)
            {
                if (!esOrientH)
                    nuevoItemVideo = Instantiate(itemVideo, this.transform);
                else
                    nuevoItemVideo = Instantiate(itemVideoH, this.transform);

                nuevoItemVideo.setup(item.thumbnail, item.name, item);
                listaNumItems++;
            }
        }

        //-----------------------------------------------------------------
        //              PROCESA IMÁGENES WP
        //-----------------------------------------------------------------
        StartCoroutine(cargarDatos(false, jsonImagenesURL));
    }

    //=========================================================================
    //                        Procesa Imagenes WP
    //=========================================================================
    private void procesarImagenes(string _json)
    {
        jsonImagenes imagenesWP = JsonUtility.FromJson<jsonImagenes>(_json);

        foreach (ImagenesWP item in imagenesWP.listimages)
        {
            if (Regex.Matches(item.name.ToLower(), CadenaBusqueda.ToLower()).Count > 0)
            {
                if (!esOrientH)
                    nuevoItemVideo = Instantiate(itemVideo, this.transform);
                else
                    nuevoItemVideo = Instantiate(itemVideoH, this.transform);

                nuevoItemVideo.setupImgWP(item.thumbnail, item.name, item);
                listaNumItems++;
            }
        }
        // The count covers videos and images together, so "no results" shows only when neither
        // list matched. Focus then returns to the search field.
        if(listaNumItems <= 0)
        {
            BusqMensaje.SetActive(true);
            BusqCampo.GetComponent<InputField>().Select();
            BusqCampo.GetComponent<InputField>().ActivateInputField();
        }
        
        estaBuscando = false;

        // The search button becomes usable again here, after both lists have loaded, or in
        // cargarDatos when a request fails.
        BusqCampo.GetComponent<Busqueda>().BtnBuscar.GetComponent<Button>().interactable = true;
    }

    //=========================================================================
    //                            Paginador
    //=========================================================================
    private void paginar()
    {
        // Rounds up. For example, 25 items at 10 per page gives 2 full pages, plus 1 for the
        // remainder, making 3. pagMaxItems must be above zero.
        int totalPags = listaNumItems / pagMaxItems;
        if(listaNumItems % pagMaxItems != 0)
            totalPags++;

        // No pager is built when everything fits on one page.
        if(totalPags > 1)
        {
            GameObject cajaPag = Instantiate(Paginado, this.transform);
            for (int i = 0; i < totalPags; i++)
            {
                Instantiate(BtnPag, cajaPag.transform).GetComponent<BtnPag>().setup((i + 1).ToString());
            }
        }
    }
}

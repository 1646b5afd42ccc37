using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Search field. The search button greys BtnBuscar and starts its own list's search with the
/// field's text; listaVideos makes the button usable again once both feeds have loaded or one fails.
/// </summary>
public class Busqueda : MonoBehaviour
{
    public GameObject BtnBuscar;
    public GameObject ListaVideos;

    public void buscar()
    {
        BtnBuscar.GetComponent<Button>().interactable = false;
        ListaVideos.GetComponent<listaVideos>().iniciarBusqueda(GetComponent<InputField>().text);
    }
}

using UnityEngine;
using UnityEngine.UI;

public class SelTipoExp : MonoBehaviour
{
    public GameObject controlEsc;
    public bool esCardboard; //Verifica que el botón es el de cardboard
    public int indice; //Discrimunar entre los elementos de la lista

    Toggle selecc;
    
    void Start()
    {
        selecc = GetComponent<Toggle>();

        // The toggle's new value is ignored. Every change, on or off, rewrites the mode.
        selecc.onValueChanged.AddListener((bool a) =>
        {
            selecTipoExp(esCardboard); //Actualiza el modo de visualización seleccionado
        });
    }

    private void selecTipoExp(bool esCardboard)
    {
        // Headset mode is set only for the cardboard button at index 0. Any other toggle clears
        // it.
        controlEsc.GetComponent<controlEscenas>().esCardboard = (indice == 0) && esCardboard;
    }
}

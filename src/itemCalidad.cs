using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// One quality option in the toggle group; selecting it stores its flavor in controlEscenas.
/// </summary>
public class itemCalidad : MonoBehaviour
{
    public Text texto;
    public string videoFlavorID;
    public GameObject SelecCalidad;
    public GameObject este;
    public GameObject controlEscena;

    public void setup(string txtResolucion, string flavorID, bool estaSeleccionado)
    {
        controlEscenas control = controlEscena.GetComponent<controlEscenas>();
        texto.text = txtResolucion;
        videoFlavorID = flavorID;
        GetComponent<Toggle>().group = SelecCalidad.GetComponent<ToggleGroup>();
        este.SetActive(true);
        GetComponent<Toggle>().isOn = estaSeleccionado;
        if (estaSeleccionado)
        {
            // The preselected option writes its flavor directly, because the listener is attached
            // after isOn is set, and after turning it on has made the previous video's option, not
            // yet destroyed, report its own flavor as it turned off.
            control.videoFlavorID = videoFlavorID;
        }
        // Listener fires on both select and deselect and stores the flavor either way. Since the
        // deselected toggle reports first, the selected one's write is the last.
        GetComponent<Toggle>().onValueChanged.AddListener(delegate
        {
            selecFlavor(videoFlavorID);
        }
        );
    }

    private void selecFlavor(string videoFlavorID)
    {
        controlEscenas control = controlEscena.GetComponent<controlEscenas>();
        Debug.Log("videoFlavorID=" + videoFlavorID);
        control.videoFlavorID = videoFlavorID;
    }
}

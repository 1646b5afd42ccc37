using UnityEngine;
using UnityEngine.Networking;
using UMP;

public class VideoCarga : MonoBehaviour
{
    public GameObject VideoEsfera; //Esfera del video
    public GameObject MenuCanvas; //Menú
    public GameObject Cargador;
    private RectTransform cargadorTransform;

    // Start is called before the first frame update
    void Start()
    {
        cargadorTransform = Cargador.GetComponent<RectTransform>();
    }

    void Update()
    {
        // Spins the loader clockwise at 120 degrees per second, whatever the frame rate.
        cargadorTransform.Rotate(new Vector3(0, 0, Time.deltaTime * -120));
    }
}

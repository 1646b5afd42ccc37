using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Pager button built by listaVideos.paginar; it shows its page number.
/// </summary>
public class BtnPag : MonoBehaviour
{
    public Text texto;

    public void setup(string numero)
    {
        texto.text = numero;
    }
}

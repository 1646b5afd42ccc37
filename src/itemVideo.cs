/*
 * Fills one gallery tile. setup and setupImgWP set the caption, register a click handler that
 * captures the item's data, and start loading the thumbnail. A click finds the controlEscenas on
 * the object named MenuCanvas and stores the item there. It then opens the quality screen for a
 * video or the image loading screen for an image.
 */
using UnityEngine;
using UMP;
using TMPro;
using UnityEngine.UI;

public class itemVideo : MonoBehaviour
{
    public UnityEngine.UI.Image imagen;
    public TextMeshProUGUI texto;
    private controlEscenas controlEsc;

    public void setup(string URL, string _texto, Video videoDatos)
    {
        texto.text = _texto;
        // Every call adds one more listener, and each listener captures the data passed to that
        // call.
        GetComponent<Button>().onClick.AddListener(() =>
        {
            recibeClick(videoDatos);
        }
        );
        StartCoroutine(cargarImagenes(URL, true));
    }

    public void setupImgWP(string URL, string _texto, ImagenesWP datosImgWP)
    {
        texto.text = _texto;
        GetComponent<Button>().onClick.AddListener(() =>
        {
            recibeClickImg(datosImgWP);
        }
        );
        StartCoroutine(cargarImagenes(URL, false));
    }

    private System.Collections.IEnumerator cargarImagenes(string imgURL, bool esVideo)
    {
        WWW _www = new WWW(imgURL);
        yield return _www;
        if (_www.error == null)
        {
            // The downloaded thumbnail becomes the button background, and the child icon shows
            // whether the item is a video or an image.
            // Each read of _www.texture makes a new texture, so it is read once.
            Texture2D miniatura = _www.texture;
            GetComponent<Image>().sprite = Sprite.Create(miniatura, new Rect(0, 0, miniatura.width, miniatura.height), new Vector2(0, 0));
            if (esVideo)
            {
                imagen.sprite = Resources.Load<Sprite>("iconoVideo");
            }
            else
            {
                imagen.sprite = Resources.Load<Sprite>("iconoImagen");
            }
        }
        else
        {
            Debug.Log("error leyendo imagen" + imgURL);
        }
        _www.Dispose();
    }

    public void recibeClick(Video videoDatos)
    {
        controlEscenas control = GameObject.Find("MenuCanvas").GetComponent<controlEscenas>();
        control.videoDatos = videoDatos;
        // The tile's current sprite, which is the thumbnail once it has loaded, is passed on for
        // the later video screens.
        control.videoSprite = GetComponent<Image>().sprite;
        control.destinoVolver = "menuVideos";
        control.irAVideoCalidad();
    }

    public void recibeClickImg(ImagenesWP datosImgWP)
    {
        controlEscenas control = GameObject.Find("MenuCanvas").GetComponent<controlEscenas>();
        control.imgDatos = datosImgWP;
        control.irAImagenCarga();
    }
}

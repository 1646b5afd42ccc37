// Stand-in for the Unity engine's web, image and data side (UnityEngine, UnityEngine.Networking):
// real HTTP requests, images really decoded by StbImageSharp, JSON read by System.Text.Json.
using System;
using System.IO;
using System.Net.Http;
using System.Text;
using System.Text.Json;
using System.Threading.Tasks;
using StbImageSharp;
using UnityEngine.Networking;

namespace UnityEngine
{
    public class Texture2D : Texture
    {
        internal Color32[] pixeles;
        int ancho, alto;
        public override int width => ancho;
        public override int height => alto;

        /// <summary>The decoded picture, bottom row first as Unity keeps it; null when it is no picture.</summary>
        internal static Texture2D Decodificar(byte[] datos)
        {
            ImageResult imagen;
            try { imagen = ImageResult.FromMemory(datos, ColorComponents.RedGreenBlueAlpha); }
            catch (Exception) { return null; }
            var t = new Texture2D { ancho = imagen.Width, alto = imagen.Height, pixeles = new Color32[imagen.Width * imagen.Height] };
            for (int fila = 0; fila < t.alto; fila++)
                for (int col = 0; col < t.ancho; col++)
                {
                    int i = 4 * ((t.alto - 1 - fila) * t.ancho + col);
                    t.pixeles[fila * t.ancho + col] = new Color32(imagen.Data[i], imagen.Data[i + 1], imagen.Data[i + 2], imagen.Data[i + 3]);
                }
            return t;
        }
    }

    public class Sprite : Object
    {
        public Texture2D texture { get; private set; }
        public Rect rect { get; private set; }

        /// <summary>
        /// The pivot argument is ignored and the sprite keeps none, while Unity's Sprite keeps its
        /// pivot.
        /// </summary>
        public static Sprite Create(Texture2D texture, Rect rect, Vector2 pivot) => new Sprite { texture = texture, rect = rect };
    }

    /// <summary>Reads a picture from the app's Resources folder; null where it is missing.</summary>
    public static class Resources
    {
        public static T Load<T>(string path) where T : Object
        {
            var archivo = Path.Combine(AppContext.BaseDirectory, "Resources", path + ".png");
            if (!File.Exists(archivo)) return null;
            var t = Texture2D.Decodificar(File.ReadAllBytes(archivo));
            // Every hit comes back as a Sprite, so Load<Texture2D> gives null here where Unity
            // would load the texture; only .png files are looked for.
            return Sprite.Create(t, new Rect(0, 0, t.width, t.height), new Vector2(0, 0)) as T;
        }
    }

    /// <summary>Public fields by name, as JsonUtility maps them.</summary>
    public static class JsonUtility
    {
        static readonly JsonSerializerOptions opciones = new JsonSerializerOptions { IncludeFields = true };
        public static T FromJson<T>(string json) => JsonSerializer.Deserialize<T>(json, opciones);
    }

    /// <summary>Downloads a picture; yieldable until done.</summary>
    public class WWW : YieldInstruction, IDisposable
    {
        readonly UnityWebRequest peticion;
        readonly AsyncOperation operacion;

        public WWW(string url)
        {
            peticion = UnityWebRequest.Get(url);
            operacion = peticion.SendWebRequest();
        }

        public bool isDone => operacion.isDone;
        public string error => peticion.error;
        /// <summary>As in Unity, each read makes a new texture.</summary>
        public Texture2D texture => Texture2D.Decodificar(peticion.downloadHandler.datos);
        internal override bool listo => isDone;
        public void Dispose() => peticion.Dispose();
    }
}

namespace UnityEngine.Networking
{
    public class UnityWebRequest : IDisposable
    {
        static readonly HttpClient cliente = new HttpClient();
        public string url { get; private set; }
        public DownloadHandler downloadHandler { get; private set; } = new DownloadHandler();
        public string error { get; private set; }
        /// <summary>No connection.</summary>
        public bool isNetworkError { get; private set; }
        /// <summary>Status 400 and up.</summary>
        public bool isHttpError { get; private set; }

        public static UnityWebRequest Get(string uri) => new UnityWebRequest { url = uri };

        internal static UnityWebRequest Get(string uri, DownloadHandler handler) => new UnityWebRequest { url = uri, downloadHandler = handler };

        /// <summary>Lets go of the downloaded bytes; a texture already taken from them stays.</summary>
        public void Dispose() => downloadHandler.datos = null;

        public UnityWebRequestAsyncOperation SendWebRequest() => new UnityWebRequestAsyncOperation { tarea = Motor.Pedir(Enviar()) };

        async Task Enviar()
        {
            try
            {
                using var respuesta = await cliente.GetAsync(url);
                downloadHandler.datos = await respuesta.Content.ReadAsByteArrayAsync();
                isHttpError = (int)respuesta.StatusCode >= 400;
                if (isHttpError) error = "HTTP/1.1 " + (int)respuesta.StatusCode + " " + respuesta.ReasonPhrase;
                else downloadHandler.Recibido();
            }
            catch (Exception e)
            {
                isNetworkError = true;
                error = e.Message;
            }
        }
    }

    public class UnityWebRequestAsyncOperation : AsyncOperation { }

    public class DownloadHandler
    {
        internal byte[] datos;
        public string text => datos == null ? null : Encoding.UTF8.GetString(datos);
        internal virtual void Recibido() { }
    }

    public class DownloadHandlerTexture : DownloadHandler
    {
        public Texture2D texture { get; private set; }
        internal override void Recibido() => texture = Texture2D.Decodificar(datos);
    }

    public static class UnityWebRequestTexture
    {
        public static UnityWebRequest GetTexture(string uri) => UnityWebRequest.Get(uri, new DownloadHandlerTexture());
    }
}

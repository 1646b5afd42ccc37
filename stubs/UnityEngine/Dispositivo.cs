// Stand-in for the Unity engine's device side (UnityEngine, UnityEngine.XR): the phone's input,
// screen, rear camera and headset, driven by the start's typed commands.
using System.IO;

namespace UnityEngine
{
    public enum DeviceOrientation { Unknown, Portrait, PortraitUpsideDown, LandscapeLeft, LandscapeRight, FaceUp, FaceDown }

    public enum KeyCode { Escape = 27 }

    public class Gyroscope
    {
        public bool enabled;
        public Quaternion attitude = Quaternion.identity;
    }

    public static class Input
    {
        public static DeviceOrientation deviceOrientation { get; set; }
        public static Gyroscope gyro { get; private set; }
        /// <summary>The key that goes down in the next frame, and that frame's drag.</summary>
        public static KeyCode? teclaPulsada { get; set; }
        public static Vector2 arrastre { get; set; }

        public static bool GetKeyDown(KeyCode key) => teclaPulsada == key;
        public static float GetAxis(string axisName) => axisName == "Mouse X" ? arrastre.x : axisName == "Mouse Y" ? arrastre.y : 0;

        internal static void FinDeMarco()
        {
            teclaPulsada = null;
            arrastre = new Vector2(0, 0);
        }

        internal static void Reiniciar()
        {
            FinDeMarco();
            deviceOrientation = DeviceOrientation.Portrait;
            gyro = new Gyroscope();
            Screen.width = 1080;
            Screen.height = 1920;
        }
    }

    public static class SleepTimeout
    {
        public const int NeverSleep = -1;
        public const int SystemSetting = -2;
    }

    public static class Screen
    {
        public static int width { get; set; }
        public static int height { get; set; }
        public static int sleepTimeout { get; set; }
    }

    public class Texture : Object
    {
        public virtual int width { get; }
        public virtual int height { get; }
    }

    /// <summary>The phone's one camera, the rear one.</summary>
    public struct WebCamDevice { }

    /// <summary>
    /// The rear camera: it sees the picture file that the start's command names, or a blank frame.
    /// Not mirrored, not rotated.
    /// </summary>
    public class WebCamTexture : Texture
    {
        public static string imagen { get; set; }
        static string vista;
        static Texture2D cuadro;

        public int requestedWidth, requestedHeight;
        public bool isPlaying { get; private set; }
        public bool videoVerticallyMirrored => false;
        public int videoRotationAngle => 0;

        public static WebCamDevice[] devices => new WebCamDevice[1];

        public void Play() => isPlaying = true;
        public void Stop() => isPlaying = false;

        static Texture2D Cuadro()
        {
            if (vista != imagen)
            {
                vista = imagen;
                cuadro = imagen == null ? null : Texture2D.Decodificar(File.ReadAllBytes(imagen));
            }
            return cuadro;
        }

        public override int width => Cuadro()?.width ?? 640;
        public override int height => Cuadro()?.height ?? 480;

        /// <summary>Bottom row first, as Unity.</summary>
        public Color32[] GetPixels32() => Cuadro()?.pixeles ?? new Color32[width * height];
    }
}

namespace UnityEngine.XR
{
    /// <summary>The headset: the device named in LoadDeviceByName is loaded on the next frame.</summary>
    public static class XRSettings
    {
        static string pedido;
        public static bool enabled { get; set; }
        public static string loadedDeviceName { get; private set; }

        public static void LoadDeviceByName(string deviceName) => pedido = deviceName;

        internal static void Aplicar()
        {
            if (pedido == null) return;
            loadedDeviceName = pedido;
            pedido = null;
        }

        internal static void Reiniciar()
        {
            pedido = null;
            enabled = false;
            loadedDeviceName = "";
        }
    }
}

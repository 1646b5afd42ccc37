/*
 * Runs the scene from typed commands: Ejecutar splits a line into a verb, the rest of the line,
 * and that rest read as numbers. It then changes the simulated input, camera or UI that the verb
 * names, runs frames through Avanzar, and returns Pantalla's text dump. Buscar finds targets among
 * the printed roots by object name or by shown text, and both tocar and escribir use it. Pantalla
 * walks each root depth first through Escribir, then adds one status line covering XR, camera
 * angles, rear camera, orientation and sleep timeout. The constructor runs frames too, so the
 * first screen already shows what loading did.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Text;
using TMPro;
using UMP;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.XR;

/// <summary>
/// The start's typed commands, one a line, and the screen that it prints after each.
/// </summary>
public class Consola
{
    /// <summary>
    /// Field initializers run before the constructor body, so the scene is complete before
    /// Avanzar's first frame.
    /// </summary>
    public readonly Escena escena = new Escena();

    public Consola() => Avanzar();

    /// <summary>Carries out one command, then prints the screen once no web request is in flight.</summary>
    public string Ejecutar(string linea)
    {
        // The split keeps at most two parts, so "tocar Plaza de la Paz" gives the verb "tocar" and
        // the rest "Plaza de la Paz". A blank line gives the verb "", which falls to the help
        // text.
        var partes = linea.Trim().Split(' ', 2);
        var resto = partes.Length > 1 ? partes[1].Trim() : "";
        // A token that fails to parse becomes 0 instead of being dropped, so "arrastrar 2 x" still
        // has two numbers and passes its guard as a drag of (2, 0). The invariant culture reads
        // "3.8" with a dot on any machine.
        var numeros = resto.Split(' ', StringSplitOptions.RemoveEmptyEntries).Select(n => float.TryParse(n, NumberStyles.Float, CultureInfo.InvariantCulture, out var v) ? v : 0).ToArray();
        switch (partes[0])
        {
            case "tocar":
                Tocar(resto);
                break;
            case "escribir":
                // The first word names the field by name or shown text; everything after it,
                // spaces included, becomes the text, and a missing text clears the field.
                var campo = resto.Split(' ', 2);
                var entrada = Buscar(campo[0], g => g.GetComponent<InputField>() != null)?.GetComponent<InputField>();
                // This returns before any frame runs and before the screen is printed.
                if (entrada == null) return "No hay campo " + campo[0];
                entrada.text = campo.Length > 1 ? campo[1] : "";
                break;
            case "girar":
                // Only LandscapeLeft counts as horizontal, so from any other orientation the first
                // girar goes to LandscapeLeft. The width and height swap keeps the screen size
                // matching the new orientation.
                bool horizontal = Input.deviceOrientation == DeviceOrientation.LandscapeLeft;
                Input.deviceOrientation = horizontal ? DeviceOrientation.Portrait : DeviceOrientation.LandscapeLeft;
                (Screen.width, Screen.height) = (Screen.height, Screen.width);
                break;
            case "atras":
                Input.teclaPulsada = KeyCode.Escape;
                break;
            // With the wrong count of numbers a guarded case does not match and control reaches
            // default, which prints the help and changes nothing.
            case "arrastrar" when numeros.Length == 2:
                Input.arrastre = new Vector2(numeros[0], numeros[1]);
                break;
            case "inclinar" when numeros.Length == 3:
                Input.gyro.attitude = Quaternion.Euler(numeros[0], numeros[1], numeros[2]);
                break;
            case "camara":
                // An empty rest clears the camera image; otherwise the rest is passed on as a file
                // path, and the tests pass a PNG path.
                WebCamTexture.imagen = resto == "" ? null : resto;
                break;
            case "permiso" when resto == "si" || resto == "no":
                AndroidRuntimePermissions.respuesta = resto == "si" ? AndroidRuntimePermissions.Permission.Granted : AndroidRuntimePermissions.Permission.Denied;
                break;
            case "esperar" when numeros.Length == 1:
                // These frames run without Avanzar's wait, as many as the seconds divided by the
                // frame time. If Time.deltaTime were 0.033, "esperar 1" would run Math.Round(30.3)
                // = 30 frames, and "esperar 0" runs none.
                for (int i = 0; i < Math.Round(numeros[0] / Time.deltaTime); i++) Motor.Marco();
                break;
            default:
                // An unknown verb, an empty line or a failed guard lands here and returns without
                // advancing frames.
                return "Órdenes: tocar X, escribir X texto, girar, atras, arrastrar dx dy, inclinar x y z, camara [archivo], permiso si|no, esperar s, salir";
        }
        // Frames run after every accepted command, so the returned screen includes the command's
        // effect and any download it started.
        Avanzar();
        return Pantalla();
    }

    /// <summary>One frame, then more until no web request is in flight.</summary>
    void Avanzar()
    {
        // The do-while runs at least one frame even when nothing is pending, so every command is
        // processed once.
        do
        {
            Motor.Esperar(33);
            Motor.Marco();
        } while (Motor.Ocupado);
    }

    /// <summary>Taps the active button or toggle named X or showing the text X; a greyed one does nothing.</summary>
    void Tocar(string x)
    {
        // Only buttons and toggles match. The first match in root order, then depth-first order,
        // wins, which matters when a portrait and a landscape twin are both active.
        var objeto = Buscar(x, g => g.GetComponent<Button>() != null || g.GetComponent<Toggle>() != null);
        if (objeto == null)
        {
            // Ejecutar still runs frames and returns the screen after this message.
            Console.WriteLine("No hay botón ni casilla «" + x + "» en la pantalla");
            return;
        }
        // Every input field loses focus before the tap, as a tap elsewhere would. A field that
        // regains focus afterwards shows "(con foco)" on screen.
        foreach (var campo in escena.raices.SelectMany(r => r.GetComponentsInChildren<InputField>())) campo.DeactivateInputField();
        var boton = objeto.GetComponent<Button>();
        var toggle = objeto.GetComponent<Toggle>();
        // An object carrying both components gets both actions.
        if (boton != null && boton.interactable) Motor.Proteger(boton.onClick.Invoke);
        // A toggle that is on inside a group stays on, like a radio choice: tapping the already
        // selected "Cardboard" again changes nothing. Off toggles, and toggles with no group,
        // flip.
        if (toggle != null && toggle.interactable && !(toggle.group != null && toggle.isOn)) Motor.Proteger(() => toggle.isOn = !toggle.isOn);
    }

    /// <summary>
    /// An object matches on its exact name or on any exact text in it or its children, so a button
    /// matches "Galería" through the text of its Etiqueta child.
    /// </summary>
    GameObject Buscar(string x, Func<GameObject, bool> condicion) =>
        escena.raices.SelectMany(r => r.GetComponentsInChildren<Transform>()).Select(t => t.gameObject)
            .FirstOrDefault(g => g.activeInHierarchy && condicion(g) && (g.name == x || Textos(g).Contains(x)));

    /// <summary>
    /// This collects the texts of the object and all its descendants, both plain Text and
    /// TextMeshPro.
    /// </summary>
    static string[] Textos(GameObject g) =>
        g.GetComponentsInChildren<Text>().Select(t => t.text).Concat(g.GetComponentsInChildren<TextMeshProUGUI>().Select(t => t.text)).ToArray();

    /// <summary>
    /// Each active object that shows something, the sphere in view, the XR device, the camera's
    /// rotation and whether the rear camera is on.
    /// </summary>
    public string Pantalla()
    {
        var texto = new StringBuilder();
        foreach (var raiz in escena.raices) Escribir(raiz, 0, texto);
        var giro = escena["VideoCamara"].transform.rotation.eulerAngles;
        // Euler angles in 0..360 become -180..180: 330 prints as -30, 180 stays 180, and 210
        // prints as -150.
        static int Grados(float a) => (int)Math.Round(a > 180 ? a - 360 : a);
        texto.Append($"[XR: {(XRSettings.loadedDeviceName == "" ? "ninguno" : XRSettings.loadedDeviceName)}{(XRSettings.enabled ? " (activo)" : "")}");
        texto.Append($" | cámara: ({Grados(giro.x)}, {Grados(giro.y)}, {Grados(giro.z)})");
        // The rear camera counts as on if either the portrait or the landscape reader area shows a
        // playing WebCamTexture.
        if (new[] { "areaRenderQR", "areaRenderQRH" }.Any(n => escena[n].GetComponent<RawImage>().texture is WebCamTexture c && c.isPlaying)) texto.Append(" | cámara trasera encendida");
        texto.Append($" | {(Input.deviceOrientation == DeviceOrientation.LandscapeLeft ? "horizontal" : "vertical")}");
        texto.AppendLine(Screen.sleepTimeout == SleepTimeout.NeverSleep ? " | pantalla siempre encendida]" : "]");
        return texto.ToString();
    }

    /// <summary>
    /// An inactive object is skipped together with its whole subtree. An object with nothing to
    /// show is not printed and passes its level on, so its children get no extra indent. For
    /// example, MenuCanvas and MenuMarco show nothing, so subtitulo prints at level 0.
    /// </summary>
    static void Escribir(GameObject g, int nivel, StringBuilder texto)
    {
        if (!g.activeSelf) return;
        var partes = new List<string>();
        if (g.GetComponent<Text>() is Text t) partes.Add($"\"{t.text}\"");
        if (g.GetComponent<TextMeshProUGUI>() is TextMeshProUGUI tmp) partes.Add($"\"{tmp.text}\"");
        if (g.GetComponent<InputField>() is InputField campo) partes.Add($"campo \"{campo.text}\"{(campo.isFocused ? " (con foco)" : "")}");
        if (g.GetComponent<Image>() is Image imagen) partes.Add("imagen" + Tamaño(imagen.sprite?.texture));
        if (g.GetComponent<RawImage>() is RawImage cuadro) partes.Add("imagen" + Tamaño(cuadro.texture));
        if (g.GetComponent<Button>() is Button boton) partes.Add(boton.interactable ? "botón" : "botón (gris)");
        if (g.GetComponent<Toggle>() is Toggle toggle) partes.Add(toggle.isOn ? "[x]" : "[ ]");
        // The texture is read from the renderer's material and printed as "textura".
        if (g.GetComponent<Renderer>() is Renderer esfera) partes.Add("textura" + Tamaño(esfera.material.mainTexture));
        if (g.GetComponent<UniversalMediaPlayer>() is UniversalMediaPlayer video)
            partes.Add($"video {video.Path ?? "(ninguno)"} ({(video.IsPlaying ? "reproduciendo" : video.IsReady ? "preparado" : "detenido")})");
        // Each level indents by two spaces.
        if (partes.Count > 0) texto.AppendLine(new string(' ', 2 * nivel) + g.name + ": " + string.Join(", ", partes));
        foreach (Transform hijo in g.transform) Escribir(hijo.gameObject, partes.Count > 0 ? nivel + 1 : nivel, texto);
    }

    /// <summary>
    /// A missing texture prints " (vacía)"; otherwise the size prints, as in " 512x256".
    /// </summary>
    static string Tamaño(Texture t) => t == null ? " (vacía)" : $" {t.width}x{t.height}";
}

// Stand-in for the Unity engine (UnityEngine): the host's loop, messages, coroutines, simulated time
// and the log, written from what src/ and the start call.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Threading.Tasks;

namespace UnityEngine
{
    /// <summary>
    /// What Unity does around the scripts: loads the scene that the start built, then runs frames.
    /// </summary>
    public static class Motor
    {
        internal static readonly List<Transform> raices = new List<Transform>();
        internal static readonly List<Object> porDestruir = new List<Object>();
        static readonly List<Coroutine> corrutinas = new List<Coroutine>();
        static readonly List<Task> peticiones = new List<Task>();
        static readonly Dictionary<(Type, string), MethodInfo> metodos = new Dictionary<(Type, string), MethodInfo>();
        static bool cargado;
        public static int marco { get; private set; }

        /// <summary>Empties the scene and puts time and the devices back as at power-on.</summary>
        public static void Reiniciar()
        {
            raices.Clear(); porDestruir.Clear(); corrutinas.Clear(); peticiones.Clear();
            cargado = false;
            marco = 0;
            Input.Reiniciar();
            Screen.sleepTimeout = SleepTimeout.SystemSetting;
            XR.XRSettings.Reiniciar();
            WebCamTexture.imagen = null;
            AndroidRuntimePermissions.respuesta = AndroidRuntimePermissions.Permission.Granted;
        }

        /// <summary>Loads the scene: Awake and OnEnable run for each active script.</summary>
        public static void Cargar()
        {
            cargado = true;
            foreach (var r in raices.ToList()) Sincronizar(r.gameObject);
        }

        /// <summary>Whether a web request is in flight, or ended since the frame that resumes its coroutine began.</summary>
        public static bool Ocupado => peticiones.Count > 0;

        /// <summary>Waits, at most that many milliseconds, for a web request in flight to end.</summary>
        public static void Esperar(int milisegundos)
        {
            if (peticiones.Count > 0 && peticiones.All(t => !t.IsCompleted)) Task.WaitAny(peticiones.ToArray(), milisegundos);
        }

        /// <summary>
        /// One frame: Start where due, Update, resumed coroutines, OnGUI, then that frame's Destroy
        /// calls take effect (a destroyed texture then counts as null).
        /// </summary>
        public static void Marco()
        {
            marco++;
            peticiones.RemoveAll(t => t.IsCompleted);
            XR.XRSettings.Aplicar();
            var scripts = Escena().SelectMany(g => g.componentes.OfType<MonoBehaviour>()).ToList();
            foreach (var mb in scripts.Where(mb => mb.isActiveAndEnabled && !mb.iniciado))
            {
                mb.iniciado = true;
                Mensaje(mb, "Start");
            }
            foreach (var mb in scripts)
                if (mb.isActiveAndEnabled && mb.iniciado) Mensaje(mb, "Update");
            foreach (var c in corrutinas.ToList())
                if (!c.dueño.gameObject.activeInHierarchy) Terminar(c);
                else if (corrutinas.Contains(c) && c.Lista()) c.Avanzar();
            foreach (var mb in Escena().SelectMany(g => g.componentes.OfType<MonoBehaviour>()).ToList())
                if (mb.isActiveAndEnabled && mb.iniciado) Mensaje(mb, "OnGUI");
            foreach (var g in porDestruir.OfType<GameObject>().ToList())
            {
                foreach (var d in g.Arbol(false)) d.destruido = true;
                Sincronizar(g);
                foreach (var mb in g.GetComponentsInChildren<MonoBehaviour>().Where(mb => mb.despierto)) Mensaje(mb, "OnDestroy");
                g.transform.parent = null;
                raices.Remove(g.transform);
            }
            foreach (var o in porDestruir) o.destruido = true;
            porDestruir.Clear();
            Input.FinDeMarco();
        }

        /// <summary>The active objects of the scene, in order.</summary>
        internal static IEnumerable<GameObject> Escena() =>
            raices.ToList().Where(r => r.gameObject.activeSelf).SelectMany(r => r.gameObject.Arbol(true)).ToList();

        /// <summary>Sends Awake, OnEnable and OnDisable to the scripts whose state changed; deactivation stops coroutines.</summary>
        internal static void Sincronizar(GameObject go)
        {
            if (!cargado) return;
            foreach (var g in go.Arbol(false).ToList())
                foreach (var mb in g.componentes.OfType<MonoBehaviour>().ToList())
                {
                    bool enJerarquia = g.activeInHierarchy;
                    if (enJerarquia && !mb.despierto)
                    {
                        mb.despierto = true;
                        Mensaje(mb, "Awake");
                    }
                    bool activo = enJerarquia && mb.enabled;
                    if (activo != mb.avisado)
                    {
                        mb.avisado = activo;
                        Mensaje(mb, activo ? "OnEnable" : "OnDisable");
                    }
                    if (!enJerarquia) corrutinas.RemoveAll(c => c.dueño == mb);
                }
        }

        static void Mensaje(MonoBehaviour mb, string nombre)
        {
            var clave = (mb.GetType(), nombre);
            if (!metodos.TryGetValue(clave, out var m))
            {
                for (var t = mb.GetType(); m == null && t != null; t = t.BaseType)
                    m = t.GetMethod(nombre, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly, null, Type.EmptyTypes, null);
                metodos[clave] = m;
            }
            if (m != null) Proteger(() => m.Invoke(mb, null));
        }

        /// <summary>An exception in a script is logged and the frame goes on.</summary>
        public static void Proteger(Action accion)
        {
            try { accion(); }
            catch (Exception e)
            {
                Debug.LogWarning(e is TargetInvocationException t ? t.InnerException : e);
            }
        }

        internal static Coroutine Iniciar(MonoBehaviour dueño, IEnumerator rutina)
        {
            var c = new Coroutine { dueño = dueño, rutina = rutina };
            corrutinas.Add(c);
            c.Avanzar();
            return c;
        }

        internal static Task Pedir(Task peticion)
        {
            peticiones.Add(peticion);
            return peticion;
        }

        internal static void Terminar(Coroutine c) => corrutinas.Remove(c);
    }

    public class YieldInstruction
    {
        internal virtual bool listo => true;
    }

    public sealed class Coroutine : YieldInstruction
    {
        internal MonoBehaviour dueño;
        internal IEnumerator rutina;
        object espera;
        int desde;

        internal void Avanzar()
        {
            bool sigue = false;
            Motor.Proteger(() => sigue = rutina.MoveNext());
            if (!sigue)
            {
                Motor.Terminar(this);
                return;
            }
            espera = rutina.Current;
            desde = Motor.marco;
        }

        /// <summary>null waits a frame; WaitForSeconds, a web request and WWW wait until done.</summary>
        internal bool Lista() => Motor.marco > desde && (!(espera is YieldInstruction y) || y.listo);
    }

    public sealed class WaitForSeconds : YieldInstruction
    {
        readonly float hasta;
        public WaitForSeconds(float seconds) => hasta = Time.time + seconds;
        internal override bool listo => Time.time >= hasta - 1e-4f;
    }

    public class AsyncOperation : YieldInstruction
    {
        internal Task tarea;
        public bool isDone => tarea.IsCompleted;
        internal override bool listo => isDone;
    }

    /// <summary>Simulated: each frame advances the time by a fixed step.</summary>
    public static class Time
    {
        public static float deltaTime => 1f / 30;
        public static float time => Motor.marco * deltaTime;
    }

    /// <summary>Writes to standard error.</summary>
    public static class Debug
    {
        public static void Log(object message) => Console.Error.WriteLine(message);
        public static void LogWarning(object message) => Console.Error.WriteLine("Aviso: " + message);
    }
}

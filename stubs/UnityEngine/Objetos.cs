// Stand-in for the Unity engine (UnityEngine): objects, components and the transform tree, written
// from what src/ and the start call. No rendering, physics or audio.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
    public class Object
    {
        public string name;
        internal bool destruido;

        /// <summary>
        /// Only this bool conversion treats a destroyed object as missing; unlike Unity, which also
        /// overloads ==, comparing a destroyed object with null here gives false.
        /// </summary>
        public static implicit operator bool(Object o) => o != null && !o.destruido;

        /// <summary>
        /// Copies the object with its children and components; a field that points into the original
        /// points into the copy, other references stay.
        /// </summary>
        public static T Instantiate<T>(T original, Transform parent) where T : Object
        {
            var raiz = original as GameObject ?? ((Component)(Object)original).gameObject;
            var mapa = new Dictionary<Object, Object>();
            var copia = raiz.Copiar(mapa);
            copia.name = raiz.name + "(Clone)";
            foreach (var par in mapa)
                if (par.Key is Component)
                    CopiarCampos(par.Key, par.Value, mapa);
            copia.transform.parent = parent;
            Motor.Sincronizar(copia);
            return (T)mapa[original];
        }

        static void CopiarCampos(Object original, Object copia, Dictionary<Object, Object> mapa)
        {
            for (var t = original.GetType(); t != typeof(MonoBehaviour) && t != typeof(Behaviour) && t != typeof(Component); t = t.BaseType)
                foreach (var f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                    if (!f.IsInitOnly && !f.IsDefined(typeof(NonSerializedAttribute)))
                    {
                        var valor = f.GetValue(original);
                        if (valor is Object o && mapa.TryGetValue(o, out var enCopia)) valor = enCopia;
                        else if (valor is Events.UnityEventBase evento) valor = evento.Clonar();
                        f.SetValue(copia, valor);
                    }
            if (original is Behaviour b) ((Behaviour)copia).habilitado = b.habilitado;
        }

        /// <summary>Destroy is deferred: it takes effect at the end of the frame.</summary>
        public static void Destroy(Object obj) => Motor.porDestruir.Add(obj);
    }

    public sealed class GameObject : Object
    {
        public string tag = "Untagged";
        public Transform transform { get; }
        internal readonly List<Component> componentes = new List<Component>();
        bool activo = true;

        public GameObject(string name, params Type[] components)
        {
            this.name = name;
            transform = components.Contains(typeof(RectTransform)) ? new RectTransform() : new Transform();
            Unir(transform);
            Motor.raices.Add(transform);
        }

        public bool activeSelf => activo;
        public bool activeInHierarchy => activo && !destruido && (transform.parent == null || transform.parent.gameObject.activeInHierarchy);

        /// <summary>Calls OnEnable and OnDisable at once on each script whose state changes, children included.</summary>
        public void SetActive(bool value)
        {
            if (activo == value) return;
            activo = value;
            Motor.Sincronizar(this);
        }

        public T GetComponent<T>() => componentes.OfType<T>().FirstOrDefault();

        public T AddComponent<T>() where T : Component, new()
        {
            var c = new T();
            Unir(c);
            Motor.Sincronizar(this);
            return c;
        }

        /// <summary>Itself and its active children, in order.</summary>
        public T[] GetComponentsInChildren<T>() => Arbol(true).SelectMany(g => g.componentes.OfType<T>()).ToArray();

        /// <summary>Active scene objects only.</summary>
        public static GameObject Find(string name) => Motor.Escena().FirstOrDefault(g => g.name == name);
        public static GameObject[] FindGameObjectsWithTag(string tag) => Motor.Escena().Where(g => g.tag == tag).ToArray();

        internal void Unir(Component c)
        {
            c.gameObject = this;
            componentes.Add(c);
        }

        internal IEnumerable<GameObject> Arbol(bool soloActivos)
        {
            yield return this;
            foreach (var hijo in transform.hijos.ToList())
                if (!soloActivos || hijo.gameObject.activo)
                    foreach (var g in hijo.gameObject.Arbol(soloActivos))
                        yield return g;
        }

        internal GameObject Copiar(Dictionary<Object, Object> mapa)
        {
            var copia = new GameObject(name, transform is RectTransform ? new[] { typeof(RectTransform) } : Type.EmptyTypes) { tag = tag, activo = activo };
            mapa[this] = copia;
            mapa[transform] = copia.transform;
            foreach (var c in componentes.Where(c => c != transform))
            {
                var nuevo = (Component)Activator.CreateInstance(c.GetType(), true);
                copia.Unir(nuevo);
                mapa[c] = nuevo;
            }
            foreach (var hijo in transform.hijos)
                hijo.gameObject.Copiar(mapa).transform.parent = copia.transform;
            return copia;
        }
    }

    public class Component : Object
    {
        public GameObject gameObject { get; internal set; }
        public Transform transform => gameObject.transform;
        public T GetComponent<T>() => gameObject.GetComponent<T>();
        public T[] GetComponentsInChildren<T>() => gameObject.GetComponentsInChildren<T>();
    }

    public class Behaviour : Component
    {
        internal bool habilitado = true;

        public bool enabled
        {
            get => habilitado;
            set
            {
                if (habilitado == value) return;
                habilitado = value;
                Motor.Sincronizar(gameObject);
            }
        }

        public bool isActiveAndEnabled => habilitado && gameObject.activeInHierarchy;
    }

    /// <summary>Its messages (Awake, OnEnable, Start, Update, OnGUI, OnDisable, OnDestroy) are called by name.</summary>
    public class MonoBehaviour : Behaviour
    {
        internal bool despierto, iniciado, avisado;

        /// <summary>Runs the body at once up to its first yield.</summary>
        public Coroutine StartCoroutine(IEnumerator routine) => Motor.Iniciar(this, routine);
    }

    /// <summary>
    /// This Transform keeps no position, only local rotation and scale, unlike Unity's.
    /// </summary>
    public class Transform : Component, IEnumerable
    {
        [NonSerialized] Transform padre;
        [NonSerialized] internal readonly List<Transform> hijos = new List<Transform>();
        public Quaternion localRotation = Quaternion.identity;
        public Vector3 localScale = new Vector3(1, 1, 1);

        public Transform parent
        {
            get => padre;
            set
            {
                (padre?.hijos ?? Motor.raices).Remove(this);
                padre = value;
                (padre?.hijos ?? Motor.raices).Add(this);
            }
        }

        public Quaternion rotation
        {
            get => padre == null ? localRotation : padre.rotation * localRotation;
            set => localRotation = padre == null ? value : Quaternion.Inverse(padre.rotation) * value;
        }

        public Vector3 localEulerAngles
        {
            get => localRotation.eulerAngles;
            set => localRotation = Quaternion.Euler(value);
        }

        public void Rotate(Vector3 eulers) => localRotation = localRotation * Quaternion.Euler(eulers);
        public void Rotate(float x, float y, float z) => Rotate(new Vector3(x, y, z));

        public IEnumerator GetEnumerator() => hijos.ToList().GetEnumerator();
    }

    public class RectTransform : Transform
    {
        public Vector2 sizeDelta;
        public Vector2 anchoredPosition;
    }

    public class Material : Object
    {
        public Texture mainTexture;
    }

    public class Renderer : Component
    {
        public Material material = new Material();
    }

    public class Rigidbody : Component
    {
        public bool freezeRotation;
    }
}

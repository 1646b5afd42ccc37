// Stand-in for Unity's UI (UnityEngine.UI, UnityEngine.Events) and TextMeshPro (TMPro): the state
// and events that src/ and the start call; nothing is drawn.
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine.Events;

namespace UnityEngine.Events
{
    /// <summary>
    /// Delegate lists stand in for Unity's events; the controls only keep state, and toggles of one
    /// group turn each other off.
    /// </summary>
    public delegate void UnityAction();
    public delegate void UnityAction<T0>(T0 arg0);

    public abstract class UnityEventBase
    {
        protected List<Delegate> oyentes = new List<Delegate>();

        internal UnityEventBase Clonar()
        {
            var copia = (UnityEventBase)MemberwiseClone();
            copia.oyentes = new List<Delegate>(oyentes);
            return copia;
        }
    }

    public class UnityEvent : UnityEventBase
    {
        public void AddListener(UnityAction call) => oyentes.Add(call);
        public void Invoke() { foreach (UnityAction a in oyentes.ToList()) a(); }
    }

    public class UnityEvent<T0> : UnityEventBase
    {
        public void AddListener(UnityAction<T0> call) => oyentes.Add(call);
        public void Invoke(T0 arg0) { foreach (UnityAction<T0> a in oyentes.ToList()) a(arg0); }
    }
}

namespace UnityEngine.UI
{
    public class Selectable : MonoBehaviour
    {
        /// <summary>A greyed control does nothing when tapped.</summary>
        public bool interactable = true;
    }

    public class Button : Selectable
    {
        public UnityEvent onClick = new UnityEvent();
    }

    public class ToggleGroup : MonoBehaviour { }

    public class Toggle : Selectable
    {
        public ToggleGroup group;
        public UnityEvent<bool> onValueChanged = new UnityEvent<bool>();
        bool encendido;

        /// <summary>
        /// Fires onValueChanged only on a change. Turning on a toggle of a group turns the others off
        /// first, so their onValueChanged fires before its own.
        /// </summary>
        public bool isOn
        {
            get => encendido;
            set => Fijar(value, true);
        }

        public void SetIsOnWithoutNotify(bool value) => Fijar(value, false);

        void Fijar(bool valor, bool avisar)
        {
            // Any toggle turns off here, even a group's last one on, unlike Unity, whose
            // ToggleGroup keeps one on unless allowSwitchOff is set.
            if (valor == encendido) return;
            if (valor && group != null && gameObject.activeInHierarchy)
                foreach (var otro in Motor.Escena().Select(g => g.GetComponent<Toggle>()))
                    if (otro != null && otro != this && otro.group == group && otro.isOn) otro.Fijar(false, avisar);
            encendido = valor;
            if (avisar) onValueChanged.Invoke(valor);
        }
    }

    public class Text : MonoBehaviour
    {
        public string text = "";
    }

    public class InputField : Selectable
    {
        public string text = "";
        public bool isFocused { get; internal set; }

        public void Select() => isFocused = true;
        public void ActivateInputField() => isFocused = true;
        /// <summary>A tap elsewhere takes the focus away.</summary>
        public void DeactivateInputField() => isFocused = false;
    }

    public class Image : MonoBehaviour
    {
        public Sprite sprite;
    }

    public class RawImage : MonoBehaviour
    {
        public Texture texture;
        public RectTransform rectTransform => (RectTransform)transform;
    }

    public class AspectRatioFitter : MonoBehaviour
    {
        public float aspectRatio;
    }
}

namespace TMPro
{
    public class TextMeshProUGUI : UnityEngine.MonoBehaviour
    {
        public string text = "";
    }
}

// Stand-in for Unity (no engine here): the UI controls (Image, Text, Button, Toggle, InputField,
// Dropdown), UnityEvent with runtime and persistent listeners, and the EventSystem's selection.
using System;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine.Events
{
    public delegate void UnityAction();

    public abstract class UnityEventBase
    {
        private readonly List<(Object destino, string metodo, object arg)> persistentes = new List<(Object, string, object)>();

        /// <summary>A call set in the scene (the editor's wiring): copied with the object, pointing at the copy.</summary>
        public void AddPersistentListener(Object target, string methodName, object argument = null) =>
            persistentes.Add((target, methodName, argument));

        protected void InvocarPersistentes()
        {
            foreach (var p in persistentes.ToArray())
            {
                if (p.destino == null)
                    continue;
                MethodInfo m = p.destino.GetType().GetMethod(p.metodo, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic);
                m.Invoke(p.destino, m.GetParameters().Length == 0 ? null : new[] { p.arg });
            }
        }

        internal UnityEventBase Copiar(Dictionary<Object, Object> mapa)
        {
            var copia = (UnityEventBase)Activator.CreateInstance(GetType());
            foreach (var p in persistentes)
                copia.persistentes.Add((p.destino != null && mapa.TryGetValue(p.destino, out Object o) ? o : p.destino, p.metodo, p.arg));
            return copia;
        }
    }

    public class UnityEvent : UnityEventBase
    {
        private readonly List<UnityAction> oyentes = new List<UnityAction>();

        public void AddListener(UnityAction call) => oyentes.Add(call);
        public void RemoveAllListeners() => oyentes.Clear();

        public void Invoke()
        {
            InvocarPersistentes();
            foreach (UnityAction a in oyentes.ToArray())
                a();
        }
    }
}

namespace UnityEngine.EventSystems
{
    public class EventSystem
    {
        private static EventSystem actual;

        /// <summary>
        /// Reading current creates an EventSystem when none is set, so it is never null here; in
        /// Unity it is null when the scene has none.
        /// </summary>
        public static EventSystem current { get => actual ??= new EventSystem(); set => actual = value; }

        public GameObject currentSelectedGameObject { get; private set; }

        public void SetSelectedGameObject(GameObject selected) => currentSelectedGameObject = selected;
    }
}

namespace UnityEngine.UI
{
    public class Graphic : Behaviour
    {
        public Color color = Color.white;
    }

    public class Image : Graphic
    {
        public Sprite sprite;
        public float fillAmount = 1;
    }

    public class Text : Graphic
    {
        private string texto = "";

        public string text { get => texto; set => texto = value ?? ""; }
        public Font font;
        public int fontSize = 14;
    }

    public class Selectable : Behaviour
    {
    }

    public class Button : Selectable
    {
        public class ButtonClickedEvent : Events.UnityEvent
        {
        }

        public ButtonClickedEvent onClick = new ButtonClickedEvent();
    }

    public class Toggle : Selectable
    {
        /// <summary>
        /// Setting isOn here fires nothing, and there is no onValueChanged; in Unity, setting
        /// Toggle.isOn invokes the toggle's onValueChanged.
        /// </summary>
        public bool isOn;
    }

    public class InputField : Selectable
    {
        private string texto = "";

        public string text { get => texto; set => texto = value ?? ""; }
    }

    public class Dropdown : Selectable
    {
        public int value;
    }
}

// Stand-in for Unity (no engine here): GameObject with name, tag, active state, components,
// lookups over the active scene objects, and SendMessage/BroadcastMessage through reflection.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
    public sealed class GameObject : Object
    {
        internal readonly List<Component> componentes = new List<Component>();
        internal bool activo = true;
        internal bool conservar;
        internal bool pendienteDestruir;
        private readonly Transform trans;

        public GameObject() : this("New Game Object") { }

        public GameObject(string name) : this(name, true) { }

        internal GameObject(string name, bool raiz)
        {
            this.name = name;
            // Every object gets a RectTransform here, unlike Unity, where a plain GameObject has a
            // Transform.
            trans = new RectTransform();
            Agregar(trans);
            if (raiz)
                EngineLoop.AgregarRaiz(this);
        }

        /// <summary>
        /// Any string is accepted as a tag here, unlike Unity, which throws for a tag not defined
        /// in the project.
        /// </summary>
        public string tag { get; set; } = "Untagged";
        public Transform transform => trans;
        public GameObject gameObject => this;
        public bool activeSelf => activo;

        /// <summary>Active with all its parents, and part of the loaded scenes (a prefab never is).</summary>
        public bool activeInHierarchy
        {
            get
            {
                for (Transform t = trans; t != null; t = t.parent)
                {
                    if (!t.gameObject.activo)
                        return false;
                    if (t.parent == null)
                        return EngineLoop.EsRaiz(t.gameObject);
                }
                return false;
            }
        }

        public void SetActive(bool value)
        {
            if (activo == value)
                return;
            activo = value;
            // No OnEnable follows activation here, unlike Unity.
            if (value)
                EngineLoop.Despertar(this);
        }

        internal void Agregar(Component c)
        {
            c.go = this;
            componentes.Add(c);
        }

        public T AddComponent<T>() where T : Component => (T)AddComponent(typeof(T));

        public Component AddComponent(Type tipo)
        {
            Component c = (Component)Activator.CreateInstance(tipo, true);
            Agregar(c);
            if (activeInHierarchy)
                EngineLoop.Despertar(this);
            return c;
        }

        public T GetComponent<T>() => (T)(object)componentes.FirstOrDefault(c => c is T && !c.destruido);

        public T GetComponentInChildren<T>(bool includeInactive = false) => GetComponentsInChildren<T>(includeInactive).FirstOrDefault();

        public T[] GetComponentsInChildren<T>(bool includeInactive = false)
        {
            var lista = new List<T>();
            Recorrer(this, includeInactive, go => lista.AddRange(go.componentes.Where(c => !c.destruido).OfType<T>()));
            return lista.ToArray();
        }

        internal static void Recorrer(GameObject go, bool inactivos, Action<GameObject> accion)
        {
            if (go.destruido || (!inactivos && !go.activo))
                return;
            accion(go);
            foreach (Transform hijo in go.transform.hijos.ToArray())
                Recorrer(hijo.gameObject, inactivos, accion);
        }

        public void SendMessage(string methodName, object value = null) => Enviar(this, methodName, value);

        public void BroadcastMessage(string methodName, object value = null) =>
            Recorrer(this, false, go => Enviar(go, methodName, value));

        private static void Enviar(GameObject go, string metodo, object valor)
        {
            foreach (MonoBehaviour mb in go.componentes.OfType<MonoBehaviour>().ToArray())
            {
                MethodInfo m = EngineLoop.Metodo(mb.GetType(), metodo);
                // A message with no receiver is silently ignored, unlike Unity, whose default logs
                // an error for it.
                if (m == null)
                    continue;
                m.Invoke(mb, m.GetParameters().Length == 0 ? null : new[] { valor });
            }
        }

        /// <summary>First active object in the scene with this name.</summary>
        public static GameObject Find(string name) => Activos().FirstOrDefault(go => go.name == name);

        /// <summary>
        /// An undefined tag gives null here, unlike Unity, which throws.
        /// </summary>
        public static GameObject FindGameObjectWithTag(string tag) => Activos().FirstOrDefault(go => go.tag == tag);

        public static GameObject[] FindGameObjectsWithTag(string tag) => Activos().Where(go => go.tag == tag).ToArray();

        internal static List<GameObject> Activos()
        {
            var lista = new List<GameObject>();
            foreach (GameObject raiz in EngineLoop.Raices())
                Recorrer(raiz, false, lista.Add);
            return lista;
        }
    }

    public class Component : Object
    {
        [NonSerialized]
        internal GameObject go;

        public GameObject gameObject => go;
        public Transform transform => go.transform;
        public string tag { get => go.tag; set => go.tag = value; }
        public override string name { get => go.name; set => go.name = value; }

        public T GetComponent<T>() => go.GetComponent<T>();
        public T GetComponentInChildren<T>(bool includeInactive = false) => go.GetComponentInChildren<T>(includeInactive);
        public T[] GetComponentsInChildren<T>(bool includeInactive = false) => go.GetComponentsInChildren<T>(includeInactive);
        public void SendMessage(string methodName, object value = null) => go.SendMessage(methodName, value);
        public void BroadcastMessage(string methodName, object value = null) => go.BroadcastMessage(methodName, value);
    }

    public class Behaviour : Component
    {
        /// <summary>
        /// A plain field here, so switching it calls no OnEnable or OnDisable, unlike Unity's
        /// enabled property.
        /// </summary>
        public bool enabled = true;

        public bool isActiveAndEnabled => enabled && gameObject.activeInHierarchy;
    }
}

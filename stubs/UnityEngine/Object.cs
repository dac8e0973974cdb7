// Stand-in for Unity (no engine here): UnityEngine.Object with Unity's null rule for destroyed
// objects, Instantiate (copies a whole hierarchy, pointing references inside it at the copy),
// Destroy at the end of the frame and DontDestroyOnLoad.
using System;
using System.Collections.Generic;
using System.Reflection;
using UnityEngine.Events;

namespace UnityEngine
{
    public class Object
    {
        private string nombre = "";
        internal bool destruido;

        public virtual string name { get => nombre; set => nombre = value; }

        public static bool operator ==(Object a, Object b)
        {
            bool aNulo = a is null || a.destruido;
            bool bNulo = b is null || b.destruido;
            if (aNulo || bNulo)
                return aNulo && bNulo;
            return ReferenceEquals(a, b);
        }

        public static bool operator !=(Object a, Object b) => !(a == b);
        public static implicit operator bool(Object o) => o != null;
        public override bool Equals(object o) => o is Object u ? this == u : (o is null && destruido);
        public override int GetHashCode() => base.GetHashCode();
        public override string ToString() => name;

        public static void Destroy(Object obj)
        {
            if (obj != null)
                EngineLoop.DestruirAlFinal(obj);
        }

        public static void DontDestroyOnLoad(Object target)
        {
            GameObject go = target as GameObject ?? (target as Component)?.gameObject;
            if (go != null)
                go.transform.root.gameObject.conservar = true;
        }

        public static T Instantiate<T>(T original, Transform parent) where T : Object => (T)Copiar(original, parent, null, null);
        public static T Instantiate<T>(T original, Vector3 position, Quaternion rotation) where T : Object => (T)Copiar(original, null, position, rotation);

        private static Object Copiar(Object original, Transform parent, Vector3? position, Quaternion? rotation)
        {
            GameObject fuente = original as GameObject ?? (original as Component)?.gameObject;
            if (fuente == null)
                throw new ArgumentException("The Object you want to instantiate is null.");
            var mapa = new Dictionary<Object, Object>();
            EngineLoop.Diferir(() =>
            {
                GameObject copia = CopiarArbol(fuente, mapa);
                copia.name = fuente.name + "(Clone)";
                foreach (var par in mapa)
                {
                    if (par.Key is Component c && !(c is Transform))
                        CopiarCampos(c, (Component)par.Value, mapa);
                }
                if (parent != null)
                    copia.transform.SetParent(parent, false);
                else
                    EngineLoop.AgregarRaiz(copia);
                if (position.HasValue)
                    copia.transform.position = position.Value;
                if (rotation.HasValue)
                    copia.transform.rotation = rotation.Value;
            });
            return mapa[original];
        }

        private static GameObject CopiarArbol(GameObject fuente, Dictionary<Object, Object> mapa)
        {
            var copia = new GameObject(fuente.name, false);
            copia.tag = fuente.tag;
            copia.activo = fuente.activo;
            Transform t = copia.transform;
            t.localPosition = fuente.transform.localPosition;
            t.localRotation = fuente.transform.localRotation;
            t.localScale = fuente.transform.localScale;
            mapa[fuente] = copia;
            mapa[fuente.transform] = t;
            foreach (Component c in fuente.componentes)
            {
                if (c is Transform)
                    continue;
                Component nuevo = (Component)Activator.CreateInstance(c.GetType(), true);
                copia.Agregar(nuevo);
                mapa[c] = nuevo;
            }
            foreach (Transform hijo in fuente.transform.hijos)
            {
                GameObject h = CopiarArbol(hijo.gameObject, mapa);
                h.transform.SetParent(t, false);
            }
            return copia;
        }

        private static void CopiarCampos(Component de, Component a, Dictionary<Object, Object> mapa)
        {
            for (Type tipo = de.GetType(); tipo != typeof(Component) && tipo != null; tipo = tipo.BaseType)
            {
                foreach (FieldInfo f in tipo.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                {
                    // Every instance field without [NonSerialized] that is not readonly is copied,
                    // private ones included; Unity's Instantiate copies only serialized fields, so
                    // a private field lacking [SerializeField] keeps its default in Unity but not
                    // here.
                    if (f.IsDefined(typeof(NonSerializedAttribute)) || f.IsInitOnly)
                        continue;
                    f.SetValue(a, CopiarValor(f.GetValue(de), mapa));
                }
            }
        }

        private static object CopiarValor(object valor, Dictionary<Object, Object> mapa)
        {
            if (valor is Object u)
                return mapa.TryGetValue(u, out Object otro) ? otro : u;
            if (valor is UnityEventBase evento)
                return evento.Copiar(mapa);
            if (valor is Array arr && typeof(Object).IsAssignableFrom(arr.GetType().GetElementType()))
            {
                Array nuevo = Array.CreateInstance(arr.GetType().GetElementType(), arr.Length);
                for (int i = 0; i < arr.Length; i++)
                    nuevo.SetValue(CopiarValor(arr.GetValue(i), mapa), i);
                return nuevo;
            }
            // Any other value, a List or a class instance included, is handed over as the same
            // reference, so original and copy share it; Unity gives the copy its own serialized
            // lists and serializable objects.
            return valor;
        }
    }

    [AttributeUsage(AttributeTargets.Field)]
    public class SerializeField : Attribute { }

    [AttributeUsage(AttributeTargets.Field)]
    public class HeaderAttribute : Attribute
    {
        public HeaderAttribute(string header) { }
    }
}

// Stand-in for Unity (no engine here): Transform and RectTransform: parent and children, Find,
// local and world position (the parent's position plus the local one), rotation and scale.
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine
{
    public class Transform : Component, IEnumerable
    {
        internal readonly List<Transform> hijos = new List<Transform>();
        private Transform padre;

        public Vector3 localPosition { get; set; }
        public Quaternion localRotation { get; set; } = Quaternion.identity;
        public Vector3 localScale { get; set; } = Vector3.one;

        public Transform parent { get => padre; set => SetParent(value); }
        public Transform root => padre == null ? this : padre.root;
        public int childCount => hijos.Count;

        public Vector3 position
        {
            // World position here is only the sum of local positions; Unity also applies each
            // parent's rotation and scale, so results differ under a rotated or scaled parent.
            get => padre == null ? localPosition : padre.position + localPosition;
            set => localPosition = padre == null ? value : value - padre.position;
        }

        public Quaternion rotation
        {
            get => padre == null ? localRotation : padre.rotation * localRotation;
            set => localRotation = padre == null ? value : Quaternion.Inverse(padre.rotation) * value;
        }

        public void Rotate(Vector3 eulers) => localRotation = localRotation * Quaternion.Euler(eulers);

        public void SetParent(Transform p) => SetParent(p, true);

        public void SetParent(Transform p, bool worldPositionStays)
        {
            Vector3 mundo = position;
            Quaternion giro = rotation;
            bool eraRaiz = padre == null;
            padre?.hijos.Remove(this);
            padre = p;
            if (p != null)
            {
                p.hijos.Add(this);
                if (eraRaiz)
                    EngineLoop.QuitarRaiz(gameObject);
            }
            else
                EngineLoop.AgregarRaiz(gameObject);
            if (worldPositionStays)
            {
                position = mundo;
                rotation = giro;
            }
            if (gameObject.activeInHierarchy)
                EngineLoop.Despertar(gameObject);
        }

        /// <summary>A child by name, active or not; a path "a/b" goes down several levels.</summary>
        public Transform Find(string n)
        {
            Transform actual = this;
            foreach (string parte in n.Split('/'))
            {
                actual = actual.hijos.Find(h => h.name == parte && !h.destruido);
                if (actual == null)
                    return null;
            }
            return actual;
        }

        public IEnumerator GetEnumerator() => hijos.ToArray().GetEnumerator();
    }

    public class RectTransform : Transform
    {
    }
}

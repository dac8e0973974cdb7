// Stand-in for Unity (no engine here): the player loop that the host (the example, the tests) drives.
// It keeps the scene's root objects, wakes MonoBehaviours (Awake when first active, every Start
// before the first Update), runs Update, 2D collisions, Invoke, coroutines, and at the end of the
// frame Destroy and a pending scene load. Exceptions thrown by scripts are logged, as Unity does.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using UnityEngine.SceneManagement;

namespace UnityEngine
{
    public static class EngineLoop
    {
        /// <summary>The fixed time of one frame, in seconds.</summary>
        public const float FrameTime = 1f / 30f;

        private static readonly List<GameObject> raices = new List<GameObject>();
        private static readonly List<GameObject> porDespertar = new List<GameObject>();
        private static readonly List<Object> porDestruir = new List<Object>();
        private static readonly List<(MonoBehaviour mb, string metodo, float hora)> invocaciones = new List<(MonoBehaviour, string, float)>();
        internal static readonly List<Rutina> rutinas = new List<Rutina>();
        private static readonly HashSet<(Collider2D, Collider2D)> contactos = new HashSet<(Collider2D, Collider2D)>();
        private static readonly List<Action> alSiguienteCuadro = new List<Action>();
        private static int diferido;
        internal static Touch[] toques = new Touch[0];

        public static int FrameCount { get; private set; }

        internal static void AgregarRaiz(GameObject go)
        {
            if (!raices.Contains(go))
                raices.Add(go);
        }

        internal static void QuitarRaiz(GameObject go) => raices.Remove(go);
        internal static bool EsRaiz(GameObject go) => raices.Contains(go);
        internal static List<GameObject> Raices() => raices.ToList();

        /// <summary>The loaded scenes' root objects, active or not.</summary>
        public static GameObject[] Roots() => raices.ToArray();

        /// <summary>An object outside the scenes (a prefab asset): never found, woken or updated; Instantiate copies it in.</summary>
        public static GameObject CreatePrefab(string name) => new GameObject(name, false);

        /// <summary>Runs the action with Awake held back until it ends (a scene load, an Instantiate).</summary>
        public static void Diferir(Action accion)
        {
            diferido++;
            try
            {
                accion();
            }
            finally
            {
                diferido--;
            }
            if (diferido == 0)
            {
                List<GameObject> lista = porDespertar.ToList();
                porDespertar.Clear();
                foreach (GameObject go in lista)
                    Despertar(go);
            }
        }

        internal static void Despertar(GameObject go)
        {
            if (diferido > 0)
            {
                porDespertar.Add(go);
                return;
            }
            if (!go.activeInHierarchy)
                return;
            GameObject.Recorrer(go, false, o =>
            {
                foreach (MonoBehaviour mb in o.componentes.OfType<MonoBehaviour>().ToArray())
                {
                    if (mb.despierto || mb.destruido)
                        continue;
                    mb.despierto = true;
                    // Only Awake is called here, not the OnEnable that Unity calls right after it.
                    Llamar(mb, "Awake");
                }
            });
        }

        internal static MethodInfo Metodo(Type tipo, string nombre)
        {
            for (Type t = tipo; t != null && t != typeof(MonoBehaviour); t = t.BaseType)
            {
                MethodInfo m = t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly)
                    .FirstOrDefault(x => x.Name == nombre && x.GetParameters().Length <= 1);
                if (m != null)
                    return m;
            }
            return null;
        }

        internal static void Llamar(MonoBehaviour mb, string nombre, object arg = null)
        {
            MethodInfo m = Metodo(mb.GetType(), nombre);
            if (m == null)
                return;
            Proteger(() =>
            {
                object r = m.Invoke(mb, m.GetParameters().Length == 0 ? null : new[] { arg });
                if (r is IEnumerator e)
                    mb.StartCoroutine(e);
            });
        }

        /// <summary>Runs host or script code; an exception is logged and the frame goes on.</summary>
        public static void Proteger(Action accion)
        {
            try
            {
                accion();
            }
            catch (TargetInvocationException e)
            {
                Debug.LogException(e.InnerException ?? e);
            }
            catch (Exception e)
            {
                Debug.LogException(e);
            }
        }

        internal static bool Vive(MonoBehaviour mb)
        {
            if (mb.destruido)
                return false;
            for (Transform t = mb.transform; t != null; t = t.parent)
            {
                if (t.gameObject.pendienteDestruir || t.gameObject.destruido)
                    return false;
            }
            return true;
        }

        private static List<MonoBehaviour> Activos() =>
            GameObject.Activos().SelectMany(go => go.componentes.OfType<MonoBehaviour>()).Where(mb => mb.enabled && Vive(mb)).ToList();

        internal static void AlSiguienteCuadro(Action accion) => alSiguienteCuadro.Add(accion);

        /// <summary>One frame, with these touches for its duration.</summary>
        public static void Frame(params Touch[] touches)
        {
            toques = touches ?? new Touch[0];
            List<Action> pendientes = alSiguienteCuadro.ToList();
            alSiguienteCuadro.Clear();
            foreach (Action a in pendientes)
                Proteger(a);

            while (true)
            {
                List<MonoBehaviour> nuevos = Activos().Where(mb => mb.despierto && !mb.iniciado).ToList();
                if (nuevos.Count == 0)
                    break;
                foreach (MonoBehaviour mb in nuevos)
                {
                    if (mb.iniciado || !Vive(mb))
                        continue;
                    mb.iniciado = true;
                    Llamar(mb, "Start");
                }
            }

            foreach (MonoBehaviour mb in Activos().Where(m => m.iniciado))
            {
                if (Vive(mb) && mb.isActiveAndEnabled)
                    Llamar(mb, "Update");
            }

            // Collision messages come after Update here, unlike Unity, which sends them in the
            // physics step before Update.
            Colisiones();
            Reanudar(r => r.espera == null && r.cuadro < FrameCount);
            // Game time grows by the fixed FrameTime each frame, unlike Unity, where it follows
            // the real time each frame took.
            Time.time += FrameTime;
            foreach (var inv in invocaciones.Where(i => i.hora <= Time.time).ToList())
            {
                invocaciones.Remove(inv);
                if (Vive(inv.mb))
                    Llamar(inv.mb, inv.metodo);
            }
            Reanudar(r => r.espera is WaitForSeconds w && w.hora <= Time.time);
            Reanudar(r => r.espera is WaitForEndOfFrame);
            // Objects are destroyed after the end-of-frame coroutines here, unlike Unity, which
            // destroys them after the Update loop and before rendering, so ahead of
            // WaitForEndOfFrame.
            Destruir();
            SceneManager.CargarPendiente();
            toques = new Touch[0];
            FrameCount++;
        }

        /// <summary>Runs frames for that many seconds of game time.</summary>
        public static void Wait(float seconds)
        {
            float fin = Time.time + seconds - FrameTime / 2;
            do
            {
                Frame();
            }
            while (Time.time < fin);
        }

        internal static void Invocar(MonoBehaviour mb, string metodo, float segundos) =>
            invocaciones.Add((mb, metodo, Time.time + segundos));

        private static void Reanudar(Func<Rutina, bool> lista)
        {
            foreach (Rutina r in rutinas.Where(lista).ToList())
            {
                if (!Vive(r.dueño) || !r.dueño.gameObject.activeInHierarchy)
                {
                    rutinas.Remove(r);
                    continue;
                }
                r.Avanzar();
            }
        }

        private static void Colisiones()
        {
            List<Collider2D> cols = GameObject.Activos().SelectMany(go => go.componentes.OfType<Collider2D>()).Where(c => !c.destruido).ToList();
            var ahora = new HashSet<(Collider2D, Collider2D)>();
            for (int i = 0; i < cols.Count; i++)
            {
                for (int j = i + 1; j < cols.Count; j++)
                {
                    Bounds a = cols[i].bounds, b = cols[j].bounds;
                    // Any two overlapping colliders get OnCollisionEnter2D here, touching edges
                    // included, disabled ones too and with no Rigidbody2D, unlike Unity, which
                    // needs enabled non-trigger colliders with a Rigidbody2D on at least one of
                    // them.
                    if (a.min.x <= b.max.x && b.min.x <= a.max.x && a.min.y <= b.max.y && b.min.y <= a.max.y)
                        ahora.Add((cols[i], cols[j]));
                }
            }
            foreach (var par in ahora.Where(p => !contactos.Contains(p)).ToList())
            {
                Proteger(() => par.Item1.gameObject.SendMessage("OnCollisionEnter2D", new Collision2D(par.Item2)));
                Proteger(() => par.Item2.gameObject.SendMessage("OnCollisionEnter2D", new Collision2D(par.Item1)));
            }
            contactos.Clear();
            contactos.UnionWith(ahora);
        }

        internal static void DestruirAlFinal(Object obj)
        {
            if (obj is GameObject go)
                go.pendienteDestruir = true;
            porDestruir.Add(obj);
        }

        private static void Destruir()
        {
            List<Object> lista = porDestruir.ToList();
            porDestruir.Clear();
            foreach (Object obj in lista)
                DestruirYa(obj);
        }

        internal static void DestruirYa(Object obj)
        {
            if (obj.destruido)
                return;
            if (obj is GameObject go)
            {
                if (go.transform.parent != null)
                    go.transform.parent.hijos.Remove(go.transform);
                raices.Remove(go);
                GameObject.Recorrer(go, true, o =>
                {
                    o.destruido = true;
                    foreach (Component c in o.componentes)
                        c.destruido = true;
                });
            }
            else if (obj is Component c && !(c is Transform))
            {
                c.gameObject.componentes.Remove(c);
                c.destruido = true;
            }
            else
                obj.destruido = true;
        }

        /// <summary>Destroys every object, even those kept across loads, and forgets pending work.</summary>
        public static void Reset()
        {
            foreach (GameObject go in raices.ToList())
                DestruirYa(go);
            raices.Clear();
            porDespertar.Clear();
            porDestruir.Clear();
            invocaciones.Clear();
            rutinas.Clear();
            contactos.Clear();
            alSiguienteCuadro.Clear();
            SceneManager.Olvidar();
            Android.Permission.Olvidar();
            Advertisements.Advertisement.Olvidar();
            Purchasing.StoreStandIn.PaidPurchases.Clear();
            Purchasing.StoreStandIn.Receipts.Clear();
            EventSystems.EventSystem.current = null;
            toques = new Touch[0];
        }

        /// <summary>Builds a scene: its roots are created with Awake held back, then woken.</summary>
        internal static void CargarEscena(Action construir)
        {
            foreach (GameObject go in raices.Where(r => !r.conservar).ToList())
                DestruirYa(go);
            invocaciones.RemoveAll(i => !Vive(i.mb));
            rutinas.RemoveAll(r => !Vive(r.dueño));
            Diferir(construir);
        }
    }

    public static class Time
    {
        public static float time { get; internal set; }
    }
}

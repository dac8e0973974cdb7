// Stand-in for Unity (no engine here): MonoBehaviour with Invoke and coroutines
// (yield return null, WaitForEndOfFrame, WaitForSeconds).
using System;
using System.Collections;

namespace UnityEngine
{
    public class MonoBehaviour : Behaviour
    {
        [NonSerialized]
        internal bool despierto;
        [NonSerialized]
        internal bool iniciado;

        public void Invoke(string methodName, float time) => EngineLoop.Invocar(this, methodName, time);

        public Coroutine StartCoroutine(IEnumerator routine)
        {
            var r = new Rutina(this, routine);
            EngineLoop.rutinas.Add(r);
            r.Avanzar();
            return new Coroutine();
        }
    }

    public sealed class Coroutine
    {
    }

    public class YieldInstruction
    {
    }

    public sealed class WaitForEndOfFrame : YieldInstruction
    {
    }

    public sealed class WaitForSeconds : YieldInstruction
    {
        internal readonly float hora;

        /// <summary>
        /// The deadline is fixed when this object is built, unlike Unity, where the wait starts
        /// when it is yielded, so a reused WaitForSeconds here does not wait again.
        /// </summary>
        public WaitForSeconds(float seconds) { hora = Time.time + seconds; }
    }

    internal sealed class Rutina
    {
        internal readonly MonoBehaviour dueño;
        private readonly IEnumerator pasos;
        internal object espera;
        internal int cuadro;

        internal Rutina(MonoBehaviour dueño, IEnumerator pasos)
        {
            this.dueño = dueño;
            this.pasos = pasos;
        }

        internal void Avanzar()
        {
            bool sigue = false;
            cuadro = EngineLoop.FrameCount;
            EngineLoop.Proteger(() => sigue = pasos.MoveNext());
            if (sigue)
                espera = pasos.Current;
            else
                EngineLoop.rutinas.Remove(this);
        }
    }
}

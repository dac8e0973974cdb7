using UnityEngine;

/* Clase para acceder a objetos del lado de unity inactivos(no en uso) */
public static class EncontrarObjetoInactivo
{
    /// <summary>
    /// Passing true includes disabled descendants that GameObject.Find skips. The parent itself is
    /// checked too. The first match in hierarchy order wins, and null is returned when nothing
    /// matches.
    /// </summary>
    public static GameObject EncontrarObjeto(this GameObject parent, string name)
    {
        Transform[] trs = parent.GetComponentsInChildren<Transform>(true);
        foreach (Transform t in trs)
        {
            if (t.name == name)
            {
                return t.gameObject;
            }
        }
        return null;
    }
}

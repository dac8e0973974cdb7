using UnityEngine;

/* Clase para abrir el panel de opciones de una categoria en galeria.unity */
public class BotonPanelPartes : MonoBehaviour
{
    static BotonPanelPartes instance;
    public static BotonPanelPartes Instance { get => instance; set => instance = value; }

    void Awake()
    {
        instance = this;
    }

    //Muestra las opciones de la categoria
    public void MostrarPanel(string categoria)
    {
        GameObject.Find("ControlJuego").GetComponent<ControlJuego>().ConstruirPanelCategoria(categoria);
    }
}

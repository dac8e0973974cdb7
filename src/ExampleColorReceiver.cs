using UnityEngine;

using UnityEngine.UI;

/* Clase para modificar el color de un botón(drag&drop) de galeria.unity  */
public class ExampleColorReceiver : MonoBehaviour
{
    private Color color;

    /* Metodo para cambiar el color del elemento en galeria.unity */
    private void OnColorChange(HSBColor color)
    {
        this.color = color.ToColor();
        // Coge el nombre del elemento que no es null
        string elementoAColorir = GameObject.FindGameObjectWithTag("panel").name.Substring(5);
        if(elementoAColorir.Equals(null))
        {
            Debug.Log(string.Empty);
        }
        // Busca el elemento y le cambia el color
        GameObject.Find(elementoAColorir).GetComponent<Image>().color = color.ToColor();
    }

    /* Metodo para aplica el color elegido para el ultimo elemento dragged en galeria.unity*/
    public void AplicarColor()
    {
        string elementoAColorir = GameObject.FindGameObjectWithTag("panel").name.Substring(5);
        // Before any OnColorChange, color is still all zeros, so this would make the element
        // transparent.
        GameObject.Find(elementoAColorir).GetComponent<Image>().color = color;
    }
}

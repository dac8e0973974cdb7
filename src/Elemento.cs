using UnityEngine;
/* Clase Item del lado de unity */
/* Cada objeto de esta clase tiene la informacion del item que ha sido dragged a la interfaz de galeria.unity */
public class Elemento
{
    private string nombre;
    private Color color;
    private string categoria;
    private bool rotado;

    public Elemento()
    {

    }

    /// <summary>
    /// Fields not passed keep their defaults: categoria null, rotado false, and Color all zeros,
    /// which is transparent black.
    /// </summary>
    public Elemento(string nombre, Color color)
    {
        Nombre = nombre;
        Color = color;
    }

    public Elemento(string nombre, Color color, string categoria, bool rotado)
    {
        Nombre = nombre;
        Color = color;
        this.categoria = categoria;
        Rotado = rotado;
    }

    public Elemento(string nombre, string categoria, bool rotado)
    {
        Nombre = nombre;
        this.categoria = categoria;
        Rotado = rotado;
    }

    public Elemento(string nombre)
    {
        Nombre = nombre;
    }

    public string Nombre { get => nombre; set => nombre = value; }
    public Color Color { get => color; set => color = value; }
    public string Categoria { get => categoria; set => categoria = value; }
    public bool Rotado { get => rotado; set => rotado = value; }
}

/*
 * Holds one item's index, name, category, price and availability, with identity set by nombre
 * alone. Two items with the same name but a different price or index are equal and share a hash,
 * so a HashSet or dictionary keeps only one of them.
 */
using System.Collections.Generic;

/* Clase ItemIndividual deserializada, del lado de unity */
public class ItemIndividual
{
    private int indice;
    private string nombre;
    private string categoria;
    private int precio;
    private bool disponible;

    public ItemIndividual(string nombre)
    {
        Nombre = nombre;
    }

    public ItemIndividual()
    {

    }

    public ItemIndividual(int indice, string nombre, string categoria, int precio, bool disponible)
    {
        Indice = indice;
        Nombre = nombre;
        Categoria = categoria;
        Precio = precio;
        Disponible = disponible;
    }

    public int Indice { get => indice; set => indice = value; }
    public string Nombre { get => nombre; set => nombre = value; }
    public string Categoria { get => categoria; set => categoria = value; }
    public int Precio { get => precio; set => precio = value; }
    public bool Disponible { get => disponible; set => disponible = value; }

    public override bool Equals(object obj)
    {
        var item = obj as ItemIndividual;
        return item != null && nombre == item.nombre;
    }

    public override int GetHashCode()
    {
        // A null nombre hashes to the constant itself, which matches Equals, where two null names
        // compare equal.
        return -1597784800 + EqualityComparer<string>.Default.GetHashCode(nombre);
    }
}

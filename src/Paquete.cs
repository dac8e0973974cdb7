/* Clase Paquete deserializada, del lado de unity */
public class Paquete
{
    private string idCompraGooglePlay;
    private string nombre;
    private bool comprado;
    private double precio;
    /// <summary>
    /// Item entries kept as plain strings, not ItemIndividual objects.
    /// </summary>
    private string[] listaItemsIndividuales;
    private int indice;

    /// <summary>
    /// XmlSerializer needs a parameterless constructor such as this one to create instances.
    /// </summary>
    public Paquete()
    {

    }

    /// <summary>
    /// Sets Nombre through its property and the rest through fields, with the same effect because
    /// the setters only store the value.
    /// </summary>
    public Paquete(string idCompraGooglePlay, bool comprado, double precio, string[] listaItemsIndividuales, int indice, string nombre)
    {
        this.idCompraGooglePlay = idCompraGooglePlay;
        this.comprado = comprado;
        this.precio = precio;
        this.listaItemsIndividuales = listaItemsIndividuales;
        this.indice = indice;
        Nombre = nombre;
    }

    public string IdCompraGooglePlay { get => idCompraGooglePlay; set => idCompraGooglePlay = value; }
    public bool Comprado { get => comprado; set => comprado = value; }
    public double Precio { get => precio; set => precio = value; }
    public string[] ListaItemsIndividuales { get => listaItemsIndividuales; set => listaItemsIndividuales = value; }
    public int Indice { get => indice; set => indice = value; }
    public string Nombre { get => nombre; set => nombre = value; }

    /// <summary>
    /// Leaves nombre and listaItemsIndividuales null and indice at 0, so callers reading the list
    /// must check for null.
    /// </summary>
    public Paquete(string idCompraGooglePlay, bool comprado, double precio)
    {
        this.idCompraGooglePlay = idCompraGooglePlay;
        this.comprado = comprado;
        this.precio = precio;
    }
}

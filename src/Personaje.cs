using System.Collections.Generic;

/* Clase Personaje, el personaje guardado en galeria.unity */
/* Se guarda como XML con Helper.Serialize y se lee con Helper.Deserialize */
public class Personaje
{
    private string name;
    private string edad;
    private string gustos;
    private string disgustos;
    private string resumen;
    private List<Elemento> elementos;
    private List<ObjetoDragable> objetosD;

    /// <summary>
    /// XmlSerializer needs this parameterless constructor to rebuild the character.
    /// </summary>
    public Personaje()
    {

    }

    public string Name { get => name; set => name = value; }
    public string Edad { get => edad; set => edad = value; }
    public string Gustos { get => gustos; set => gustos = value; }
    public string Disgustos { get => disgustos; set => disgustos = value; }
    public string Resumen { get => resumen; set => resumen = value; }
    public List<Elemento> Elementos { get => elementos; set => elementos = value; }
    public List<ObjetoDragable> ObjetosD { get => objetosD; set => objetosD = value; }
}

/*
 * Plain data objects that describe a draggable item by position and name, with a subclass that
 * adds font, text and size for a letter. Each type exposes its private fields through public
 * get/set properties and has a parameterless constructor, which XmlSerializer needs to rebuild
 * instances; the XmlInclude attribute lets a letter stored where the base type is expected
 * round-trip as its own type.
 */
using UnityEngine;
using System.Xml.Serialization;

[XmlInclude(typeof(ObjetoDragableLetra))]
public class ObjetoDragable
{
    private float x;
    private float y;
    private string name;

    public ObjetoDragable() { }
    public ObjetoDragable(float x, float y, string name)
    {
        this.x = x;
        this.y = y;
        this.name = name;
    }

    public float X { get => x; set => x = value; }
    public float Y { get => y; set => y = value; }
    public string Name { get => name; set => name = value; }
}

//Clase para el prefabricado de la letra
public class ObjetoDragableLetra : ObjetoDragable
{
    //Propias de esta clase
    private string tipoLetra;
    private string texto;
    private int tamano;
    private Color color;
    public ObjetoDragableLetra() { }
    /// <summary>
    /// Passes no position to the base, so X and Y stay 0 and Name stays null.
    /// </summary>
    public ObjetoDragableLetra(string tipoLetra, string texto, int tamano)
    {
        this.tipoLetra = tipoLetra;
        this.texto = texto;
        this.tamano = tamano;
    }

    public ObjetoDragableLetra(float x, float y, string name, string tipoLetra, string texto, 
	    int tamano): base(x, y, name)
    {
        this.tipoLetra = tipoLetra;
        this.texto = texto;
        this.tamano = tamano;
    }

    public string TipoLetra { get => tipoLetra; set => tipoLetra = value; }
    public string Texto { get => texto; set => texto = value; }
    public int Tamano { get => tamano; set => tamano = value; }
}

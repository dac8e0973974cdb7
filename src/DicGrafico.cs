/*
 * Holds the game's sprite sets as arrays filled in the inspector and hands out one set per string
 * key. Awake stores the component in the static instance, so other scripts can call obtenerSprites
 * through DicGrafico.instance once Awake has run; before that the field is null. The Compra arrays
 * and the plain arrays are separate sets, and each is chosen by a key spelled exactly like its
 * field.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class DicGrafico : MonoBehaviour
{
    /// <summary>
    /// Static so any script can reach the scene's copy; the last DicGrafico to run Awake overwrites
    /// it.
    /// </summary>
    public static DicGrafico instance;

    /// <summary>
    /// Arrays under this header answer the keys ending in Compra in obtenerSprites; cabelloAtras,
    /// lentes and the fields after them have no Compra counterpart.
    /// </summary>
    [Header("Items comprables")]
    public Sprite[] cabelloFrenteCompra;
    public Sprite[] colitasCompra;
    public Sprite[] camisetaCompra;
    public Sprite[] pantalonesCompra;
    public Sprite[] collarCompra;
    public Sprite[] extraCompra;
    public Sprite[] gorroCompra;
    public Sprite[] guantesCompra;
    public Sprite[] pielCompra;
    public Sprite[] sueterCompra;
    public Sprite[] vestidoCompra;
    public Sprite[] ojosCompra;
    public Sprite[] zapatosCompra;
    public Sprite[] calcetinesCompra;
    public Sprite[] orejasCompra;
    [Header("Items en orden")]
    public Sprite[] cabelloFrente;
    public Sprite[] cabelloAtras;
    public Sprite[] colitas;
    public Sprite[] camiseta;
    public Sprite[] pantalones;
    public Sprite[] collar;
    public Sprite[] extra;
    public Sprite[] gorro;
    public Sprite[] guantes;
    public Sprite[] calcetines;    
    public Sprite[] piel;
    public Sprite[] sueter;
    public Sprite[] vestido;
    public Sprite[] ojos;
    public Sprite[] zapatos;
    public Sprite[] orejas;
    public Sprite[] lentes;
    public Sprite[] sostener;
    public Sprite[] animal;
    public Sprite[] cachetes;
    public Sprite[] boca;
    public Sprite[] nariz;
    public Sprite[] fondo;
    public Sprite[] cejas;
    public Sprite[] alas;
    public Sprite[] cola;
    public Sprite[] cuernos;
    public Sprite[] paquete;
    /// <summary>
    /// A single sprite rather than an array, and obtenerSprites has no key for it, so callers read
    /// it directly.
    /// </summary>
    public Sprite moneda;

    // Index para cada sprite
    private static Dictionary<string, int> bs;
    /// <summary>
    /// For objects active at scene load, Awake runs before every Start, so scripts that read
    /// instance in their own Start find it set.
    /// </summary>
    private void Awake()
    {
        instance = this;
    }

    /// <summary>
    /// An instance property over the static field, so reading it needs a DicGrafico reference
    /// already; setting it replaces instance for every caller.
    /// </summary>
    public DicGrafico Instance
    {
        get { return instance; }
        set { instance = value; }
    }

    // Start is called before the first frame update
    void Start()
    {
    }

    /// <summary>
    /// Maps a key to its array by exact, case-sensitive match: "gorro" gives gorro and
    /// "gorroCompra" gives gorroCompra, while "Gorro", an unknown key or null falls to default and
    /// yields null. The returned array is the field itself, so changing its elements changes the
    /// stored set.
    /// </summary>
    public Sprite[] obtenerSprites(string tema)
    {
        // Stays null unless a case assigns it, so callers must check for null.
        Sprite[] imagenes = null;
        switch (tema)
        {
            case "sueterCompra":
                imagenes = sueterCompra;
                break;
            case "camisetaCompra":
                imagenes = camisetaCompra;
                break;
            case "pantalonesCompra":
                imagenes = pantalonesCompra;
                break;
            case "gorroCompra":
                imagenes = gorroCompra;
                break;
            case "guantesCompra":
                imagenes = guantesCompra;
                break;
            case "cabelloFrenteCompra":
                imagenes = cabelloFrenteCompra;
                break;
            case "pielCompra":
                imagenes = pielCompra;
                break;
            case "zapatosCompra":
                imagenes = zapatosCompra;
                break;
            case "vestidoCompra":
                imagenes = vestidoCompra;
                break;
            case "ojosCompra":
                imagenes = ojosCompra;
                break;
            case "extraCompra":
                imagenes = extraCompra;
                break;
            case "orejasCompra":
                imagenes = orejasCompra;
                break;
            case "calcetinesCompra":
                imagenes = calcetinesCompra;
                break;
            case "collarCompra":
                imagenes = collarCompra;
                break;
            case "colitasCompra":
                imagenes = colitasCompra;
                break;
            case "paquete":
                imagenes = paquete;
                break;
            case "sueter":
                imagenes = sueter;
                break;
            case "camiseta":
                imagenes = camiseta;
                break;
            case "pantalones":
                imagenes = pantalones;
                break;
            case "gorro":
                imagenes = gorro;
                break;
            case "guantes":
                imagenes = guantes;
                break;
            case "cabelloFrente":
                imagenes = cabelloFrente;
                break;
            case "piel":
                imagenes = piel;
                break;
            case "zapatos":
                imagenes = zapatos;
                break;
            case "vestido":
                imagenes = vestido;
                break;
            case "ojos":
                imagenes = ojos;
                break;
            case "extra":
                imagenes = extra;
                break;
            case "orejas":
                imagenes = orejas;
                break;
            case "calcetines":
                imagenes = calcetines;
                break;
            case "collar":
                imagenes = collar;
                break;
            case "colitas":
                imagenes = colitas;
                break;
            // cabelloAtras, like every key after it, has no Compra version.
            case "cabelloAtras":
                imagenes = cabelloAtras;
                break;
            case "boca":
                imagenes = boca;
                break;
            case "nariz":
                imagenes = nariz;
                break;
            case "cachetes":
                imagenes = cachetes;
                break;
            case "fondo":
                imagenes = fondo;
                break;
            case "animal":
                imagenes = animal;
                break;
            case "sostener":
                imagenes = sostener;
                break;
            case "lentes":
                imagenes = lentes;
                break;
            case "cola":
                imagenes = cola;
                break;
            case "cejas":
                imagenes = cejas;
                break;
            case "alas":
                imagenes = alas;
                break;
            case "cuernos":
                imagenes = cuernos;
                break;
            // Unknown keys leave imagenes null; no error is raised.
            default:
                break;
        }
        // May be empty for a known key whose array has no elements.
        return imagenes;
    }
}

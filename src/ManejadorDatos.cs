/*
 * Persists the game's save data in Unity PlayerPrefs: coin balance, the catalog of buyable items,
 * the store bundles, two time strings, an ad counter, saved characters with their name index, and
 * a photo index. Each getter seeds a default under its key the first time it finds the key
 * missing, so later reads return whatever was stored. The item catalog ("itemsCompra") and the
 * bundle list ("oPaquetes") are each saved as one serialized list. They are read in full and
 * written back whole on every change. Changing a bundle's bought state goes through
 * actualizarPaqueteComprado, which in turn updates each of its items through actualizarItemCompra.
 */
using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// Has no instance fields; all state lives in PlayerPrefs, so any instance, including one made with
/// the public constructor, reads and writes the same data as Instance.
/// </summary>
public class ManejadorDatos{


    /// <summary>
    /// Backing field for Instance; it stays null until Instance is first read.
    /// </summary>
    public static ManejadorDatos instance = null;


    public ManejadorDatos()
    {

    }

    /// <summary>
    /// Creates the shared object lazily on first access and returns that same object on every later
    /// access.
    /// </summary>
    public static ManejadorDatos Instance
    {


        get
        {

            if(instance == null)
            {
                instance = new ManejadorDatos();
            }
            return instance;
            
        }

    }

    /// <summary>
    /// The amount is stored only when "Monedas" already exists. When it doesn't, the balance is set
    /// to 0 and cantidad is dropped. Call obtenerMonedas first so the key exists.
    /// </summary>
    public void actualizarMonedas(int cantidad)
    {
        if (PlayerPrefs.HasKey("Monedas"))
        {           
            PlayerPrefs.DeleteKey("Monedas");
            PlayerPrefs.SetInt("Monedas", cantidad);
        }
        else
        {
            PlayerPrefs.SetInt("Monedas",0);
        }
    }

    /// <summary>
    /// On the first call with no "Monedas" key, this seeds and returns 100. After that it returns
    /// the stored value, including 0.
    /// </summary>
    public int obtenerMonedas()
    {
        if (PlayerPrefs.HasKey("Monedas"))
        {
            return PlayerPrefs.GetInt("Monedas");
        }
        else
        {
            PlayerPrefs.SetInt("Monedas", 100);
            return 100;
        }
    }


    /// <summary>
    /// Returns the whole purchasable-item catalog. It is built from sprites only when "itemsCompra"
    /// is missing, then stored, so later calls never consult sprites again.
    /// </summary>
    public List<ItemIndividual> obtenerItemsCompra()
    {

        string key = "itemsCompra";

        // Once the key exists, the stored list is returned as is, so editing the groups or prices
        // below only affects saves that have no catalog yet.
        if (PlayerPrefs.HasKey(key))
        {
            return Helper.Deserialize<List<ItemIndividual>>(PlayerPrefs.GetString(key));
        }
        else
        {
            List<ItemIndividual> array = new List<ItemIndividual>();

            // The order of these group names fixes the order of the catalog: all items of one
            // group are added together before the next group starts.
            List<string> grupos = new List<string>();
            grupos.Add("piel");
            grupos.Add("boca");
            grupos.Add("ojos");
            grupos.Add("cejas");
            grupos.Add("cachetes");
            grupos.Add("nariz");
            grupos.Add("orejas");
            grupos.Add("cuernos");
            grupos.Add("cabelloFrente");
            grupos.Add("cabelloAtras");
            grupos.Add("colitas");
            grupos.Add("camiseta");
            grupos.Add("pantalones");
            grupos.Add("sueter");
            grupos.Add("vestido");
            grupos.Add("gorro");
            grupos.Add("lentes");
            grupos.Add("collar");
            grupos.Add("zapatos");
            grupos.Add("calcetines");
            grupos.Add("cola");
            grupos.Add("sostener");
            grupos.Add("alas");
            grupos.Add("animal");
            grupos.Add("fondo");
            grupos.Add("guantes");
            grupos.Add("extra");
            grupos.Add("letras");

            
            foreach (string g in grupos)
            {
                

                // Sprites are looked up by group name plus "Compra", for example "pielCompra". A
                // group for which this returns null contributes no items, and an empty array also
                // adds none.
                Sprite[] sprites = DicGrafico.instance.obtenerSprites(g + "Compra");

                if (sprites != null)
                {
                    // Each sprite index becomes one item named group + "Compra_" + index. For
                    // example, index 7 of "camiseta" gives "camisetaCompra_7", the same form used
                    // by the bundle id arrays in obtenerPaquetes.
                    for (int i = 0; i < sprites.Length; i++)
                    {
                        // The price depends only on the group: 300 for "cabelloFrente" and
                        // "cabelloAtras", and 100 for every other group.
                        int precio = 0;
                        if (g.Equals("cabelloFrente") || g.Equals("cabelloAtras"))
                        {
                            //aumentamos un poco mas el precio de estos 2 items
                            precio = 300;      
                        }
                        else
                        {
                            precio = 100;
                        }
                        array.Add(new ItemIndividual(i, g + "Compra_" + i, g, precio, false));
                    }
                }

            }


            // The generated catalog is saved before being returned, so this branch runs at most
            // once per save as long as the key is not deleted.
            PlayerPrefs.SetString(key, Helper.Serialize<List<ItemIndividual>>(array));

            return array;


        }
        
    }

    /// <summary>
    /// Sets the Disponible flag of the catalog item whose Nombre equals id, then writes the whole
    /// catalog back. Each call deserializes and reserializes the full list.
    /// </summary>
    public void actualizarItemCompra(string id, bool comprar)
    {
        List<ItemIndividual> list;
        string key = "itemsCompra";

        if (PlayerPrefs.HasKey(key))
        {
           list = Helper.Deserialize<List<ItemIndividual>>(PlayerPrefs.GetString(key));
        }
        else
        {
            // Goes through obtenerItemsCompra so a missing catalog is generated and stored before
            // being changed.
            list = obtenerItemsCompra();
        }

        // id must match an existing item's Nombre. List.Find returns null when nothing matches,
        // and the next line then throws before anything is saved.
        ItemIndividual item = list.Find(obj => obj.Nombre.Equals(id));
        item.Disponible = comprar;
            

        // Saves the entire list, because the catalog is stored under a single key rather than per
        // item.
        PlayerPrefs.SetString(key, Helper.Serialize<List<ItemIndividual>>(list));
    }


    //********************* paquetes de la tienda ****************************

    public List<Paquete> obtenerPaquetes()
    {

        // Returns the store bundles. They are built from the hard-coded id arrays below only when
        // "oPaquetes" is missing, then stored, so later calls return the saved list, bought flags
        // included.
        string key = "oPaquetes";

        // With the key present, the hard-coded arrays are ignored, so edits to them reach only
        // saves without a stored bundle list.
        if (PlayerPrefs.HasKey(key))
        {
            return Helper.Deserialize<List<Paquete>>(PlayerPrefs.GetString(key));
        }
        else
        {
            //******************************generacion de los items de la tienda ****************************************************//
            /******************** items grupo 1 *******************************/
            string[] gr0 = {"zapatosCompra_10","zapatosCompra_11",
                            "vestidoCompra_15","vestidoCompra_16","vestidoCompra_17",
                            "sueterCompra_1","sueterCompra_2",
                            "camisetaCompra_7","camisetaCompra_8","camisetaCompra_9","camisetaCompra_10",
                            "gorroCompra_9","gorroCompra_10",
                            "collarCompra_3","collarCompra_4",
                            "pantalonesCompra_3","pantalonesCompra_4",
                            };

            /******************** items grupo 2 *******************************/
            string[] gr1 = {"zapatosCompra_12","vestidoCompra_45","vestidoCompra_46",
                            "sueterCompra_11","sueterCompra_12",
                            "camisetaCompra_18","camisetaCompra_19","camisetaCompra_20",
                            "gorroCompra_0",
                            "calcetinesCompra_0",
                            "guantesCompra_0",
                            "collarCompra_9","collarCompra_10",
                            "pantalonesCompra_9","pantalonesCompra_10",
            };

            /******************** items grupo 3 *******************************/
            string[] gr2 = {"zapatosCompra_0","zapatosCompra_1",
                            "sueterCompra_13","sueterCompra_14","sueterCompra_15",
                            "camisetaCompra_15","camisetaCompra_16","camisetaCompra_17",
                            "gorroCompra_39","gorroCompra_40",
                            "guantesCompra_1",
                            "collarCompra_11","collarCompra_12",
                            "pantalonesCompra_33","pantalonesCompra_34",
                           };

            /******************** items grupo 4 *******************************/
            string[] gr3 = {"vestidoCompra_18","vestidoCompra_19",
                            "sueterCompra_16","sueterCompra_17","sueterCompra_18","sueterCompra_19","sueterCompra_20",
                            "camisetaCompra_21","camisetaCompra_22","camisetaCompra_23",
                            
                            "pantalonesCompra_35","pantalonesCompra_36","pantalonesCompra_37","pantalonesCompra_38","pantalonesCompra_39",
                            
                            };
            /******************** items grupo 5 *******************************/
            string[] gr4 = {"vestidoCompra_22","vestidoCompra_23",
                            "sueterCompra_24","sueterCompra_44","sueterCompra_25",
                            "camisetaCompra_27","camisetaCompra_28","camisetaCompra_29",
                            "gorroCompra_12","gorroCompra_13",
                            "collarCompra_13","collarCompra_14",
                            "pantalonesCompra_43","pantalonesCompra_44","pantalonesCompra_45"
                };

            /******************** items grupo 6 *******************************/
            string[] gr5 = {"zapatosCompra_13",
                            "vestidoCompra_20","vestidoCompra_21",
                            "sueterCompra_21","sueterCompra_22","sueterCompra_23",
                            "camisetaCompra_24","camisetaCompra_25","camisetaCompra_26",
                            "gorroCompra_11",
                            "calcetinesCompra_0",
                            "guantesCompra_2",
                            "pantalonesCompra_40","pantalonesCompra_41","pantalonesCompra_42"
            };

            /******************** items grupo 7 *******************************/
            string[] gr6 = {"zapatosCompra_14",
                            "vestidoCompra_24","vestidoCompra_25",
                            "sueterCompra_26",
                            "camisetaCompra_30","camisetaCompra_31","camisetaCompra_32",
                            "gorroCompra_14","gorroCompra_15",
                            "guantesCompra_3",
                            "collarCompra_15","collarCompra_16",
                            "extraCompra_1","extraCompra_6","extraCompra_7","extraCompra_8",
                            "pantalonesCompra_46"
            };

            /******************** items grupo 8 *******************************/
            string[] gr7 = {"zapatosCompra_8","zapatosCompra_9",
                            "vestidoCompra_9","vestidoCompra_10","vestidoCompra_11",
                            "sueterCompra_3",
                            "camisetaCompra_1","camisetaCompra_2",
                            "gorroCompra_7","gorroCompra_8",
                            "collarCompra_7","collarCompra_8",
                            "pantalonesCompra_5","pantalonesCompra_6"
            };

            /******************** items grupo 9 *******************************/
            string[] gr8 = {"zapatosCompra_15","zapatosCompra_16",
                            "vestidoCompra_27","vestidoCompra_26",
                            "sueterCompra_27","sueterCompra_28","sueterCompra_29",
                            "camisetaCompra_33",
                            "gorroCompra_16","gorroCompra_17","gorroCompra_18","gorroCompra_19",
                            "guantesCompra_4",
                            "extraCompra_2","extraCompra_3","extraCompra_9"
            };

            /******************** items grupo 10 *******************************/
            string[] gr9 = {
                            "zapatosCompra_17",
                            "vestidoCompra_28","vestidoCompra_29",
                            "sueterCompra_30",
                            "camisetaCompra_34","camisetaCompra_35","camisetaCompra_59",
                            "gorroCompra_20",
                            "gorroCompra_21",
                            "calcetinesCompra_2",
                            "guantesCompra_5",
                            "collarCompra_17","collarCompra_18",
                            "pantalonesCompra_11",
                            "pantalonesCompra_12"
            };

            /******************** items grupo 11 *******************************/
            string[] gr10 = {
                            "zapatosCompra_6","zapatosCompra_7",
                            "vestidoCompra_12","vestidoCompra_13","vestidoCompra_14",
                            "sueterCompra_5","sueterCompra_6","sueterCompra_7",
                            "camisetaCompra_5","camisetaCompra_6",
                            "gorroCompra_3","gorroCompra_4",
                            "collarCompra_5","collarCompra_6",
                            "pantalonesCompra_7","pantalonesCompra_8",
            };

            /******************** items grupo 12 *******************************/
            string[] gr11 = { "zapatosCompra_18",
                             "sueterCompra_31","sueterCompra_32","sueterCompra_33",
                            "camisetaCompra_36","camisetaCompra_37",
                            "gorroCompra_22","gorroCompra_23",
                            "calcetinesCompra_3","calcetinesCompra_4",
                            "guantesCompra_6",
                            "collarCompra_19",
                            "ojosCompra_0",
                            "pantalonesCompra_13","pantalonesCompra_14"
            };

            /******************** items grupo 13 *******************************/
            string[] gr12 = {"zapatosCompra_4","zapatosCompra_5",
                            "vestidoCompra_6","vestidoCompra_7","vestidoCompra_8", "vestidoCompra_3",
                            "sueterCompra_4",
                            "camisetaCompra_3","camisetaCompra_4",
                            "gorroCompra_5","gorroCompra_6",
                            "collarCompra_1","collarCompra_2",
                            };

            /******************** items grupo 14 *******************************/
            string[] gr13 = { "vestidoCompra_30","vestidoCompra_31",
                            "sueterCompra_34","sueterCompra_35",
                            "camisetaCompra_38","camisetaCompra_39","camisetaCompra_40",
                            "gorroCompra_24","gorroCompra_25",
                            "calcetinesCompra_5","calcetinesCompra_6",
                            "collarCompra_20","collarCompra_21",
                            "pantalonesCompra_15","pantalonesCompra_16"
            };

            /******************** items grupo 15 *******************************/
            string[] gr14 = { "camisetaCompra_41","camisetaCompra_42",
                            "gorroCompra_26","gorroCompra_27",
                            "collarCompra_22","collarCompra_23","collarCompra_24",
                            "orejasCompra_0",
                            "pielCompra_0","pielCompra_1",
                            "extraCompra_0","extraCompra_4",
                            "pantalonesCompra_18",
                            "pantalonesCompra_17",
                            "camisetaCompra_60"
            };

            /******************** items grupo 16 *******************************/
            string[] gr15 = { "zapatosCompra_19",
                            "vestidoCompra_32","vestidoCompra_33","vestidoCompra_34","vestidoCompra_47",
                            "sueterCompra_36",
                            "camisetaCompra_43","camisetaCompra_44","camisetaCompra_45",
                            "gorroCompra_28","gorroCompra_29","gorroCompra_30",
                            "ojosCompra_2",
                            "pantalonesCompra_19","pantalonesCompra_20",
            };

            /******************** items grupo 17 *******************************/
            string[] gr16 = { "cabelloFrenteCompra_0","cabelloFrenteCompra_1",
                            "colitasCompra_0","colitasCompra_1","colitasCompra_2","colitasCompra_3","colitasCompra_4","colitasCompra_5"
            };

            /******************** items grupo 18 *******************************/
            string[] gr17 = {"zapatosCompra_20","zapatosCompra_21",
                            "vestidoCompra_35","vestidoCompra_36",
                            "sueterCompra_37","sueterCompra_38",
                            "camisetaCompra_46","camisetaCompra_47","camisetaCompra_48","camisetaCompra_49","camisetaCompra_50",
                            "gorroCompra_31","gorroCompra_32",
                            "pantalonesCompra_21","pantalonesCompra_22",
                            "pantalonesCompra_23",
            };

            /******************** items grupo 19 *******************************/
            string[] gr18 = { "vestidoCompra_37","vestidoCompra_38",
                            "sueterCompra_39",
                            "camisetaCompra_51","camisetaCompra_52","camisetaCompra_53","camisetaCompra_54",
                            "gorroCompra_33","gorroCompra_34",
                            "collarCompra_25","collarCompra_26",
                            "pantalonesCompra_24",
                            "pantalonesCompra_25",
                            "pantalonesCompra_26"
            };

            /******************** items grupo 20 *******************************/
            string[] gr19 = {
                            "vestidoCompra_39","vestidoCompra_40","vestidoCompra_41","vestidoCompra_42",
                            "sueterCompra_40","sueterCompra_41","sueterCompra_42",
                            "camisetaCompra_55",
                            "gorroCompra_35","gorroCompra_36",
                            "calcetinesCompra_7",
                            "pantalonesCompra_27",
                            "pantalonesCompra_28",
                            "pantalonesCompra_29",
                            "pantalonesCompra_30"
            };

            /******************** items grupo 21 *******************************/
            string[] gr20 = { "vestidoCompra_43","vestidoCompra_44",
                            "sueterCompra_43",
                            "camisetaCompra_56","camisetaCompra_57","camisetaCompra_58",
                            "gorroCompra_37","gorroCompra_38",
                            "calcetinesCompra_8",
                            "guantesCompra_7",
                            "ojosCompra_1",
                            "extraCompra_5",
                            "pantalonesCompra_31",
                            "pantalonesCompra_32"
            };

            /******************** items grupo 22 *******************************/
            string[] gr21 = {"zapatosCompra_2","zapatosCompra_3","zapatosCompra_22",
                            "vestidoCompra_0","vestidoCompra_1","vestidoCompra_2","vestidoCompra_3","vestidoCompra_4","vestidoCompra_5",
                            "sueterCompra_0","sueterCompra_8","sueterCompra_9","sueterCompra_10",
                            "camisetaCompra_0",
                            "camisetaCompra_11","camisetaCompra_12","camisetaCompra_13","camisetaCompra_14",
                            "gorroCompra_1","gorroCompra_2",
                            "collarCompra_0",
                            "pantalonesCompra_0"};


            //**********generamos los paquetes de la tienda **/
            List<Paquete> array = new List<Paquete>();

            //creamos los paquetes de accesorios del juego 

            array.Add(new Paquete("paquete_bendas", false, 2.5, gr0, 0, "Bandages"));
            // "calcetinesCompra_0" is in both this bundle and "paquete_fairykey".
            // actualizarPaqueteComprado copies the bundle's state onto every item, except that a
            // shared item stays owned while the other bundle is still bought.
            array.Add(new Paquete("paquete_cartas", false, 2.5, gr1, 1, "Cards"));
            // In every bundle the fifth argument equals its position in this list, from 0 to 21.
            // The item ids in each array must be names that obtenerItemsCompra generates, because
            // actualizarPaqueteComprado passes each one to actualizarItemCompra, which needs a
            // match.
            array.Add(new Paquete("paquete_cyberpunk", false, 2.5, gr2, 2, "Cyberpunk"));
            array.Add(new Paquete("paquete_escolar", false, 2.5, gr3, 3, "Scholar"));
            array.Add(new Paquete("paquete_gotico", false, 2.5, gr4, 4, "Gothic"));
            array.Add(new Paquete("paquete_fairykey", false, 2.5, gr5, 5, "Fairy key"));
            array.Add(new Paquete("paquete_granja", false, 2.5, gr6, 6, "Farm"));
            array.Add(new Paquete("paquete_halloween", false, 2.5, gr7, 7, "Halloween"));
            array.Add(new Paquete("paquete_invierno", false, 2.5, gr8, 8, "Winter"));
            array.Add(new Paquete("paquete_japones", false, 2.5, gr9, 9, "japanese"));
            array.Add(new Paquete("paquete_pastel", false, 2.5, gr10, 10, "Pastel"));
            array.Add(new Paquete("paquete_punk", false, 2.5, gr11, 11, "Punk"));
            // "vestidoCompra_3" is in both this bundle and "paquete_mistery". Taking either bundle
            // back leaves the shared item owned while the other is still bought.
            array.Add(new Paquete("paquete_rojo", false, 2.5, gr12, 12, "Red"));
            array.Add(new Paquete("paquete_sailor", false, 2.5, gr13, 13, "Sailor"));
            array.Add(new Paquete("paquete_sirena", false, 2.5, gr14, 14, "Mermaid"));
            array.Add(new Paquete("paquete_sleepy", false, 2.5, gr15, 15, "Sleepy"));
            // This bundle is the only one created with 3 instead of 2.5 as its third argument.
            array.Add(new Paquete("paquete_trenzas", false, 3d, gr16, 16, "Braids"));
            array.Add(new Paquete("paquete_victoriano", false, 2.5, gr17, 17, "Victorian"));
            array.Add(new Paquete("paquete_victoriano2", false, 2.5, gr18, 18, "Victorian 2"));
            array.Add(new Paquete("paquete_vintage", false, 2.5, gr19, 19, "vintage"));
            array.Add(new Paquete("paquete_zombie", false, 2.5, gr20, 20, "Zombie"));
            // Last of the 22 bundles, ids "paquete_bendas" through "paquete_mistery". Its array
            // gr21 is the longest, at 22 ids.
            array.Add(new Paquete("paquete_mistery", false, 2.5, gr21, 21, "Mistery"));


            List<string> paquetes = IAPController.PAQUETES;

            foreach (string id in paquetes)
            {
            }


            // The list is saved before being returned, so generation happens at most once while
            // the key exists.
            PlayerPrefs.SetString(key, Helper.Serialize<List<Paquete>>(array));

            return array;

        }

    }

    /// <summary>
    /// Looks up one stored bundle by IdCompraGooglePlay. Unlike actualizarPaqueteComprado, it never
    /// generates the list.
    /// </summary>
    public Paquete obtenerPaquete(string id)
    {
        string key = "oPaquetes";

        if (PlayerPrefs.HasKey(key))
        {

            List<Paquete> lista = Helper.Deserialize<List<Paquete>>(PlayerPrefs.GetString(key));

            // Returns null when no bundle has this id. Nothing here writes the returned object
            // back, so changing its fields does not persist; that goes through
            // actualizarPaqueteComprado.
            Paquete paquete = lista.Find(obj => obj.IdCompraGooglePlay.Equals(id));

            return paquete;
        }
        else
        {
            // Also null when the bundle list was never generated, for example before
            // obtenerPaquetes has first run.
            return null;
        }


    }

    /// <summary>
    /// Sets a bundle's Comprado flag, gives each of its items the same Disponible value through
    /// actualizarItemCompra, then saves the bundle list. Items shared with another bought bundle
    /// are kept when revoking.
    /// </summary>
    public void actualizarPaqueteComprado(string id, bool comprar)
    {
        List<Paquete> list;
        string key = "oPaquetes";

        if (PlayerPrefs.HasKey(key))
        {
            list = Helper.Deserialize<List<Paquete>>(PlayerPrefs.GetString(key));
        }
        else
        {
            // Generates and stores the default bundles when none are saved, so a purchase can be
            // recorded before the store has ever been opened.
            list = obtenerPaquetes();
        }

        // id must equal a stored IdCompraGooglePlay. Otherwise Find returns null and the next line
        // throws, with neither list changed.
        Paquete item = list.Find(obj => obj.IdCompraGooglePlay.Equals(id));
        // This must happen before the loop. When revoking, this bundle's Comprado is already
        // false, so the Exists check below sees only other bundles. If the flag were set after the
        // loop, the bundle would match itself and no item would be revoked. Example: revoking
        // "paquete_cartas" while "paquete_fairykey" is bought leaves "calcetinesCompra_0" owned
        // and sets the other 14 items to false.
        item.Comprado = comprar;

        //actualizamos a todos los items que forman el paquete con el mismo estado que el paquete 

        for (int i = 0; i < item.ListaItemsIndividuales.Length; i++)
        {
            // An item that another bought bundle also holds stays owned when this one is taken back.
            if (!comprar && list.Exists(otro => otro.Comprado && System.Array.IndexOf(otro.ListaItemsIndividuales, item.ListaItemsIndividuales[i]) >= 0))
                continue;

            // Each call loads and saves the whole item catalog on its own, so a bundle of 15 ids
            // does 15 full read-write cycles of "itemsCompra". The item changes are stored before
            // the bundle list is.
            actualizarItemCompra(item.ListaItemsIndividuales[i], comprar);

        }



        // The bundle list is written only after all item updates. If one of them throws, the items
        // already changed stay saved while the bundle flag does not.
        PlayerPrefs.SetString(key, Helper.Serialize<List<Paquete>>(list));
    }

    /// <summary>
    /// Stores tm as given under "Chest_Controller"; both branches leave the key holding tm. The
    /// string's format is up to the callers.
    /// </summary>
    public void actualizarCofre(string tm)
    {
        string key = "Chest_Controller";

        if (PlayerPrefs.HasKey(key))
        {
            PlayerPrefs.DeleteKey(key);
            PlayerPrefs.SetString(key, tm);
        }
        else
        {
            PlayerPrefs.SetString("Chest_Controller", tm);
        }
    }

    /// <summary>
    /// Returns the stored "Chest_Controller" string. On first use it stores and returns "0".
    /// </summary>
    public string obtenerCofre()
    {

        string key = "Chest_Controller";

        if (PlayerPrefs.HasKey(key))
        {
            return PlayerPrefs.GetString(key);
        }
        else
        {
            PlayerPrefs.SetString("Chest_Controller", "0");
            return "0";
        }

    }

    /// <summary>
    /// Stores tm as given under "Tiempo_Espera", replacing any earlier value.
    /// </summary>
    public void actualizarTiempoEspera(string tm)
    {
        string key = "Tiempo_Espera";

        if (PlayerPrefs.HasKey(key))
        {
            PlayerPrefs.DeleteKey(key);
            PlayerPrefs.SetString(key, tm);
        }
        else
        {
            PlayerPrefs.SetString(key, tm);
        }
    }

    /// <summary>
    /// Returns the stored "Tiempo_Espera" string. On first use it seeds and returns "0".
    /// </summary>
    public string obtenerTiempoEspera()
    {

        string key = "Tiempo_Espera";

        if (PlayerPrefs.HasKey(key))
        {
            return PlayerPrefs.GetString(key);            
        }
        else
        {
            PlayerPrefs.SetString(key, "0");
            return "0";
        }

    }

    /// <summary>
    /// Adds one to the "anuncios__disponibles" counter. A missing key counts as 0, so the first
    /// call stores 1, the next 2, and so on.
    /// </summary>
    public void actualizarAnuncios()
    {
        string key = "anuncios__disponibles";

        if (PlayerPrefs.HasKey(key))
        {
           int anuncios = PlayerPrefs.GetInt(key);

            anuncios += 1;

            PlayerPrefs.DeleteKey(key);
            PlayerPrefs.SetInt(key, anuncios);
        }
        else
        {
            PlayerPrefs.SetInt(key, 1);
        }
    }

    /// <summary>
    /// Sets the ad counter to 0 whether or not it existed.
    /// </summary>
    public void resetearAnuncios()
    {
        string key = "anuncios__disponibles";

        if (PlayerPrefs.HasKey(key))
        {


            PlayerPrefs.DeleteKey(key);
            PlayerPrefs.SetInt(key,0);
        }
        else
        {
            PlayerPrefs.SetInt(key, 0);
        }
    }

    /// <summary>
    /// Returns the ad counter. If it was never written, this stores 0 and returns 0.
    /// </summary>
    public int obtenerAnuncios()
    {

        string key = "anuncios__disponibles";

        if (PlayerPrefs.HasKey(key))
        {
            return PlayerPrefs.GetInt(key);
        }
        else
        {
            PlayerPrefs.SetInt(key, 0);
            return 0;
        }

    }


    /// <summary>
    /// Serializes the character and stores it under nombre itself as the PlayerPrefs key. This is
    /// the same key space as the fixed keys in this class. An existing save with that name is
    /// overwritten.
    /// </summary>
    public void guardar(Personaje p,string nombre)
    {
        if (PlayerPrefs.HasKey(nombre))
        {
            PlayerPrefs.DeleteKey(nombre);
            PlayerPrefs.SetString(nombre,Helper.Serialize<Personaje>(p));
        }
        else
        {
            PlayerPrefs.SetString(nombre, Helper.Serialize<Personaje>(p));
        }

        // Registers the name in the "personajes" index so ObtenerPersonajes lists it; the index
        // ignores duplicates, so saving again under the same name keeps one entry.
        agregarpersonajes(nombre);

    }

    /// <summary>
    /// Deletes the character data and its name from the index. Either step is skipped if its key is
    /// absent, and removing a name not in the index leaves the index unchanged.
    /// </summary>
    public void borrar(string nombre)
    {
        List<string> lista= new List<string>();

        if (PlayerPrefs.HasKey(nombre))
        {
            PlayerPrefs.DeleteKey(nombre);
        }
        
        if (PlayerPrefs.HasKey("personajes"))
        {
            lista = Helper.Deserialize<List<string>>(PlayerPrefs.GetString("personajes"));
            // List.Remove drops only the first match, which is enough because agregarpersonajes
            // never adds a name twice.
            lista.Remove(nombre);
            PlayerPrefs.SetString("personajes", Helper.Serialize<List<string>>(lista));
        }
    }

    /// <summary>
    /// Returns the deserialized character stored under nombre, or null if no key by that name
    /// exists.
    /// </summary>
    public Personaje Cargar(string nombre)
    {

        if (PlayerPrefs.HasKey(nombre))
        {
            return Helper.Deserialize<Personaje>(PlayerPrefs.GetString(nombre));
        }

        
        return null;

    }


    /// <summary>
    /// Adds nombre to the "personajes" name list if it is not already there, keeping names in
    /// insertion order, then saves the list.
    /// </summary>
    public void agregarpersonajes(string nombre)
    {

        List<string> lista = new List<string>();

        if (PlayerPrefs.HasKey("personajes"))
        {
            lista = Helper.Deserialize<List<string>>(PlayerPrefs.GetString("personajes"));
            // Duplicate check: a name already present is not appended again, though the list is
            // still rewritten below.
            if (!lista.Contains(nombre))
            {
                lista.Add(nombre);
            }
        }
        else
        {
            lista.Add(nombre);
        }

        PlayerPrefs.SetString("personajes", Helper.Serialize<List<string>>(lista));
    }

    /// <summary>
    /// Returns the saved character names. The first time, it stores an empty list and returns it.
    /// </summary>
    public List<string> ObtenerPersonajes()
    {

        List<string> lista = new List<string>();

        if (PlayerPrefs.HasKey("personajes"))
        {
            lista = Helper.Deserialize<List<string>>(PlayerPrefs.GetString("personajes"));
        }else
        {
            PlayerPrefs.SetString("personajes", Helper.Serialize<List<string>>(lista));
        }
        return lista;

    }

    public List<string> personajes()
    {
        return null;
    }


    /// <summary>
    /// Reads the photo index, stored as a serialized int string under "fotosPersonajes". If the key
    /// is missing, it seeds 0 and returns 0.
    /// </summary>
    public int ObtenerIndiceFotos()
    {
        int a = 0;

        if (PlayerPrefs.HasKey("fotosPersonajes"))
        {
            a = Helper.Deserialize<int>(PlayerPrefs.GetString("fotosPersonajes"));
            
        }
        else
        {
            PlayerPrefs.SetString("fotosPersonajes", Helper.Serialize<int>(a));
        }
        return a;
    }

    /// <summary>
    /// Stores nuevo as given instead of adding to the stored index. To move the index forward by
    /// one, pass ObtenerIndiceFotos() + 1.
    /// </summary>
    public void aumentarIndiceFotos(int nuevo)
    {
        PlayerPrefs.SetString("fotosPersonajes", Helper.Serialize<int>(nuevo));
    }








}

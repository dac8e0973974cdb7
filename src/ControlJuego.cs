/*
 * Drives a dress-up character editor: it builds one category button per body or clothing part,
 * fills a scrollable option panel for the chosen category, and swaps sprites on scene images that
 * carry the category names. It also runs a coin shop and a paid chest, both of which move items
 * from itemNoComprados to itemsCompra. It also lists in-app packs, and saves and loads characters
 * through ManejadorDatos. Names carry data across methods: option buttons are named category, an
 * optional "Compra" and an underscore index, and CambiarItem, CrearDragables, ponerItem and
 * colocarObjetoDragrable parse that index back out. Many UI objects are reached with
 * GameObject.Find by name, which only sees active objects, so several methods switch a panel on
 * before reading it. Pop-ups share one confirm button, whose listeners are cleared and rebound
 * each time a pop-up opens.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;

/// <summary>
/// A MonoBehaviour that holds the editor state (current character, owned and unowned shop items,
/// packs, store page) and handles all menu, shop and panel buttons.
/// </summary>
public class ControlJuego : MonoBehaviour {

    public ControlJuego cj;

    private static Dictionary<string, Sprite[]> diccionarioGrafico;
    /// <summary>
    /// Panels opened and closed by the menu, shop and close methods; cerrar also finds several of
    /// them again by their scene names.
    /// </summary>
    public GameObject infoBio, tienda, infoColor, PanelInfo, bio, panelMenu, panelConfirmar, panelConfirmacion, panelCofre;
    public GameObject inputNombre;
    public PNGUploader uploader;
    public GameObject infoGuardar, campoPersonaje, panelPrincipal, botones, ObjetosDrag, panelLetras, tutorial, DragablePrefab, prefabPersonajePanel, prefabElementoPanel, PrefabPanel, PrefabBtnElemento, TextoDrag;
    public GameObject itemCompra, pacCompra;
    public AudioSource buttonClick;

    /// <summary>
    /// The character being edited. cargarPersonaje replaces it as a whole, while construirPersonaje
    /// and agregarObjetoDragrable refill its parts and draggables from the scene just before a
    /// save.
    /// </summary>
    private Personaje personaje;
    public Personaje Personaje
    {
        get { return personaje; }
        set { personaje = value; }
    }

    /// <summary>
    /// Category names in a fixed order. The order decides each category button's sprite index, and
    /// it is also the order in which construirPersonaje saves parts and generadorRandom fills them.
    /// </summary>
    private List<string> categorias;
    /// <summary>
    /// Shop items split by their Disponible flag at start: itemsCompra holds the owned ones and
    /// itemNoComprados the rest. Purchases, chest prizes and packs move an item from the second
    /// list to the first, and devolverPaquete moves it back.
    /// </summary>
    private List<ItemIndividual> itemsCompra, itemNoComprados;
    private List<Paquete> paquetes;
    ManejadorDatos manager;
    string itemsColor;

    /// <summary>
    /// Upper bound on store pages: MoverIzquierdaDerecha never moves past page index max - 1, so
    /// with 15 the last reachable page is 14.
    /// </summary>
    private int max = 15;
    /// <summary>
    /// Zero-based index of the store page shown, 25 items per page; it is kept so a purchase can
    /// redraw the same page.
    /// </summary>
    private int pestañaActiva;

    private static Dictionary<string, int> seleccionItems;

    private static Dictionary<string, int> seleccionColores;

    /// <summary>
    /// Gives the character empty part and draggable lists, so a save or a draggable snapshot made
    /// before any load has lists to fill.
    /// </summary>
    void Awake()
    {
        personaje = new Personaje();
        personaje.ObjetosD = new List<ObjetoDragable> ();
        personaje.Elementos = new List<Elemento> ();
    }

    /// <summary>
    /// Builds the category bar and splits the stored shop items, then fills the store. The split
    /// must come first, because cargarElementosIndividualesTienda reads itemNoComprados.
    /// </summary>
    public void Start()
    {
        manager = ManejadorDatos.Instance;

        categorias = new List<string>();
        categorias.Add("piel");
        categorias.Add("boca");
        categorias.Add("ojos");
        categorias.Add("cejas");
        categorias.Add("cachetes");
        categorias.Add("nariz");
        categorias.Add("orejas");
        categorias.Add("cuernos");
        categorias.Add("cabelloFrente");
        categorias.Add("cabelloAtras");
        categorias.Add("colitas");
        categorias.Add("camiseta");
        categorias.Add("pantalones");
        categorias.Add("sueter");
        categorias.Add("vestido");
        categorias.Add("gorro");
        categorias.Add("lentes");
        categorias.Add("collar");
        categorias.Add("zapatos");
        categorias.Add("calcetines");
        categorias.Add("cola");
        categorias.Add("sostener");
        categorias.Add("alas");
        categorias.Add("animal");
        categorias.Add("fondo");
        categorias.Add("guantes");
        categorias.Add("extra");
        categorias.Add("letras");

        // One button per category, in this order; the index picks its sprite in the button sheet.
        for (int i = 0; i < categorias.Count; i++)
            ConstruirBtnCategoria(categorias[i], i);

        // Categories whose colour is saved and restored along with the sprite. Callers test it
        // with string Contains, a substring match, and among the current categories that match
        // hits exactly the eight names written here.
        itemsColor = "cabelloFrente_cabelloAtras_colitas_cola_piel_orejas_ojos_cejas";

        // Items whose Disponible flag is true are treated as owned; all others are offered in the
        // store and in the chest draw.
        List<ItemIndividual> items = manager.obtenerItemsCompra();
        itemsCompra = new List<ItemIndividual>();
        itemNoComprados = new List<ItemIndividual>();

        foreach (ItemIndividual item in items)
        {
            if (item.Disponible)
                itemsCompra.Add(item);
            else
                itemNoComprados.Add(item);
        }

        // Fills the individual-item grid first and then the pack list; each call also hides its
        // store section afterwards.
        cargarElementosIndividualesTienda("Items");
        cargarElementosIndividualesTienda("Packs");
    }

    /// <summary>
    /// Shows the options panel for one category. At most one panel is kept open: it is reused if it
    /// already belongs to this category and destroyed otherwise, while "letras" uses the fixed
    /// panelLetras instead of a built panel.
    /// </summary>
    public void ConstruirPanelCategoria(string categoria)
    {
        bool existe = false;
        // FindGameObjectWithTag returns a single active object, so this relies on only one options
        // panel being open at a time.
        GameObject aux = GameObject.FindGameObjectWithTag("pnlElemento");

        if (aux != null)
        {
            // The letters panel is only hidden, never destroyed, because it is a fixed scene panel
            // and not an instance of PrefabPanel.
            if (aux.name.Contains("letras"))
                panelLetras.SetActive(false);
            else if (aux.name.Contains(categoria))
                existe = true;
            else
                Destroy(aux);
        }

        // For "letras" nothing is built; for a category whose panel is already open nothing is
        // rebuilt either.
        if (categoria.Equals("letras"))
            panelLetras.SetActive(true);
        else if (!existe && !categoria.Equals("letras"))
        {
            Transform transform = (GameObject.Find("PanelOpciones")).GetComponent<Transform>();
            GameObject panel = Instantiate(PrefabPanel, transform);
            panel.name = "ScrollRectOpciones" + categoria;

            // The prefab's content child starts out named "PANEL". Renaming it at once lets
            // cargarElementosTema and ponerElementoTema find it as "PANEL"+categoria, and keeps a
            // later Find("PANEL") from hitting this older panel.
            GameObject objetoPanel = GameObject.Find("PANEL");
            objetoPanel.name = "PANEL" + categoria;

            cargarElementosTema(categoria);
        }
    }

    /// <summary>
    /// Plays the chest opening animation and resolves the draw one second later, so the result
    /// appears after the animation. Invoke calls by method name, so renaming
    /// activarPanelConfirmacion would silently break this.
    /// </summary>
    public void activarCofre()
    {
        sonidoClick();
        Animator cofreAnimator = GameObject.Find("cofre1").GetComponent<Animator>();
        cofreAnimator.SetTrigger("isPressed");
        Invoke("activarPanelConfirmacion", 1);
    }

    /// <summary>
    /// Charges the chest price and, on success, draws a prize: coins, or an unowned item while any
    /// remain. When the coins cannot be removed, it shows a notice and closes the chest instead.
    /// </summary>
    public void activarPanelConfirmacion()
    {
        int costo = ChestScript.Instance.precioReal;
        // RemoveCurrency reports whether the balance covered the cost; a price of 0 passes and
        // counts as the free chest.
        bool pudeComprar = CurrencyController.Instance.RemoveCurrency(costo);

        if (pudeComprar)
        {
            // A free chest calls ChestScript.clickButton and shows the ad button; a paid chest
            // hides it. The ad text is cleared in both cases.
            if (costo == 0)
            {
                ChestScript.Instance.clickButton();
                ChestScript.Instance.adButton.SetActive(true);
                ChestScript.Instance.textoAdd.text = "";
            }
            else
            {
                ChestScript.Instance.adButton.SetActive(false);
                ChestScript.Instance.textoAdd.text = "";
            }

            panelCofre.SetActive(true);
            System.Random rnd = new System.Random();

            // Next(1, 100) returns 1 to 99, so values 1 to 90 (90 of 99) give coins and 91 to 99
            // give an item.
            int prob = rnd.Next(1, 100);
            string tipo = prob <= 90 ? "coins" : "item";
            int random = 0;
            string msg = "";

            if (tipo.Equals("coins"))
            {
                random = rnd.Next(1, 100);
                // Coin table for 1 to 99: 1-50 gives 10, 51-70 gives 30, 71-95 gives 40, and 96-99
                // gives 60. For example, a roll of 72 pays 40 coins.
                int coins = random <= 50 ? 10 : random <= 70 ? 30 : random <= 95 ? 40 : random <= 100 ? 60 : 0;
                msg = "你赢得 " + coins + " 金币!";
                GameObject.Find("ImageChest").GetComponent<Image>().sprite = DicGrafico.instance.moneda;
                CurrencyController.Instance.AddCurrency(coins);
            }

            else if (tipo.Equals("item"))
            {
                ItemIndividual item = new ItemIndividual();

                // Picks a random unowned item with Next(0, Count), an index from 0 to Count - 1.
                // It stores the item as owned, moves it between the lists, and shows its "Compra"
                // sprite. When every item is owned, it falls back to a smaller coin table.
                if (itemNoComprados.Count != 0)
                {
                    random = rnd.Next(0, itemNoComprados.Count);
                    item = itemNoComprados[random];
                    msg = "你得到新物品了!";
                    manager.actualizarItemCompra(item.Nombre, true);
                    itemNoComprados.Remove(item);
                    itemsCompra.Add(item);
                    GameObject.Find("ImageChest").GetComponent<Image>().sprite = obtenerSprite(item.Categoria + "Compra", item.Indice);
                }
                else
                {
                    random = rnd.Next(1, 100);
                    // Fallback coin table: 1-50 gives 10, 51-70 gives 15, 71-95 gives 30, and
                    // 96-99 gives 40.
                    int coins = random <= 50 ? 10 : random <= 70 ? 15 : random <= 95 ? 30 : random <= 100 ? 40 : 0;
                    msg = "你赢得 " + coins + " 金币!";
                    GameObject.Find("ImageChest").GetComponent<Image>().sprite = DicGrafico.instance.moneda;
                    CurrencyController.Instance.AddCurrency(coins);
                }
            }

            // texto1 and texto2 are shared text objects found by name; the same pair is rewritten
            // by every pop-up that uses them.
            GameObject.Find("texto1").GetComponent<Text>().text = "恭喜你!";
            GameObject.Find("texto2").GetComponent<Text>().text = msg;

            if (ChestScript.Instance.Freechest)
                Debug.Log("Watch add!");
            else
                Debug.Log("dont Watch add!");
        }
        else
        {
            // The confirmation panel is switched on before its texts are set, because
            // GameObject.Find would not see them while it is inactive.
            panelConfirmacion.SetActive(true);
            GameObject.Find("texto1").GetComponent<Text>().text = "提示!";
            GameObject.Find("texto2").GetComponent<Text>().text = "你没有足够的金币!";
            Debug.Log("you dont have enough");
            Animator cofreAnimator = GameObject.Find("cofre1").GetComponent<Animator>();
            cofreAnimator.SetTrigger("isClose");
        }
    }
    
    /// <summary>
    /// Adds one category button under PanelPartes. Its icon is taken from the shared button sprite
    /// sheet at the category's position, and a click opens that category's options panel.
    /// </summary>
    public void ConstruirBtnCategoria(string categoria, int indice)
    {
        Transform transform = (GameObject.Find("PanelPartes")).GetComponent<Transform>();
        GameObject btn = Instantiate(PrefabBtnElemento, transform);
        btn.name = "Btn" + categoria;

        Image image = (btn.transform.Find("Image")).GetComponent<Image>();
        // The whole sheet is loaded again on each call, and indice must be below the number of
        // sprites in it, or indexing throws.
        Sprite[] sprites = Resources.LoadAll<Sprite>("Sprites/botones/botones");
        image.sprite = sprites[indice];

        // The lambda captures this call's categoria parameter, so each button opens its own
        // category.
        UnityEngine.Events.UnityAction action = () =>
        {
            ConstruirPanelCategoria(categoria);
        };

        btn.GetComponent<Button>().onClick.AddListener(action);
        btn.SetActive(true);
    }

    /// <summary>
    /// Fills the store once at start. "Items" writes prices, sprites and buy actions into the first
    /// 25 fixed item slots, and any other value builds one panel per pack. Each section is hidden
    /// after it is filled.
    /// </summary>
    public void cargarElementosIndividualesTienda(string tipo)
    {
        if (tipo.Equals("Items"))
        {
            Transform transform = (StoreControl.Instance.items.transform.Find("PanelItems")).transform;

            foreach (ItemIndividual obj in itemNoComprados)
            {
                // The slot is picked by position in itemNoComprados; positions above 24 have no
                // slot on the first page, so the loop stops there.
                int indice = itemNoComprados.IndexOf(obj);

                if (indice > 24)
                    break;

                GameObject panelItem = (transform.transform.Find("panelItem" + indice)).gameObject;
                (panelItem.transform.Find("btnComprar")).GetComponent<Text>().text = obj.Precio + "";
                // The slot panel itself is the buy button, while its child named btnComprar only
                // holds the price text.
                Button btnComprar = panelItem.GetComponent<Button>();

                Image btnItem = (panelItem.transform.Find("imgItem")).GetComponent<Image>();
                btnItem.sprite = obtenerSprite(obj.Categoria + "Compra", obj.Indice);

                // foreach variables are fresh per iteration in C#, so each slot's lambda buys its
                // own item name.
                UnityEngine.Events.UnityAction action = () =>
                {
                    comprar(obj.Nombre);
                };

                btnComprar.GetComponent<Button>().onClick.AddListener(action);
            }

            StoreControl.Instance.items.SetActive(false);
            StoreControl.Instance.btnsItems.SetActive(false);
        }
        else
        {
            // Packs come straight from the manager, and this list is kept for comprar and
            // devolverPaquete to search by store id.
            paquetes = manager.obtenerPaquetes();

            if (paquetes != null)
            {
                foreach (Paquete paq in paquetes)
                    ponerElementoTienda(paq, paq.Indice);
            }

            StoreControl.Instance.pack.SetActive(false);
        }
    }

    /// <summary>
    /// Moves the store one page right or left and redraws it. Right stops at page max - 1, and left
    /// stops at page 0.
    /// </summary>
    public void MoverIzquierdaDerecha(string direccion)
    {
        // With max 15, a move right from page 13 goes to 14, while a move right from page 14 does
        // nothing.
        if (direccion.Equals("derecha") && max != pestañaActiva + 1)
        {
            pestañaActiva++;
            cargarPagina(pestañaActiva);
        }
        else if (direccion.Equals("izquierda") && pestañaActiva != 0)
        {
            pestañaActiva--;
            cargarPagina(pestañaActiva);
        }
    }

    /// <summary>
    /// Redraws one store page from itemNoComprados: page p shows items 25*p to 25*p+24 in slots 0
    /// to 24. For example, page 2 shows items 50 to 74, and item 53 lands in slot 3.
    /// </summary>
    private void cargarPagina(int pagina)
    {
        Transform transform = (StoreControl.Instance.items.transform.Find("PanelItems")).transform;

        // All 25 slots are hidden first, so slots past the last item on a short page stay hidden.
        for (int i = 0; i < 25; i++)
        {
            StoreControl.Instance.itemsPaneles[i].SetActive(false);
        }

        bool eliminarPestaña = true;
        int limite = (25 * pagina);

        for (int i = limite; i < (limite + 25); i++)
        {
            if (itemNoComprados.Count > i)
            {
                eliminarPestaña = false;
                ItemIndividual obj = itemNoComprados[i];

                // The slot index is the item's position minus the page start, which is always 0 to
                // 24 inside this loop.
                StoreControl.Instance.itemsPaneles[(i - limite)].SetActive(true);

                GameObject panelItem = (transform.transform.Find("panelItem" + (i - limite))).gameObject;
                (panelItem.transform.Find("btnComprar")).GetComponent<Text>().text = obj.Precio + "";
                Button btnComprar = panelItem.GetComponent<Button>();

                Image btnItem = (panelItem.transform.Find("imgItem")).GetComponent<Image>();
                btnItem.sprite = obtenerSprite(obj.Categoria + "Compra", obj.Indice);

                UnityEngine.Events.UnityAction action = () =>
                {
                    comprar(obj.Nombre);
                };

                // Listeners are cleared before rebinding, since the same slot is reused for
                // different items as pages change.
                btnComprar.GetComponent<Button>().onClick.RemoveAllListeners();
                btnComprar.GetComponent<Button>().onClick.AddListener(action);
            }
        }

        // A page left with no items, for example after its last item is bought, makes the store
        // step back one page. On page 0 that step does nothing, and the empty page stays.
        if (eliminarPestaña)
            MoverIzquierdaDerecha("izquierda");
    }

    /// <summary>
    /// Maps a theme name plus an index to a sprite from DicGrafico. Names ending in "Compra" select
    /// the shop artwork for bought items, "paquete" selects pack artwork, and the plain category
    /// names select the free artwork.
    /// </summary>
    private Sprite obtenerSprite(string tema, int indice)
    {
        Sprite sprite = null;

        switch (tema)
        {
            case "sueterCompra":
                sprite = DicGrafico.instance.sueterCompra[indice]; break;
            case "camisetaCompra":
                sprite = DicGrafico.instance.camisetaCompra[indice]; break;
            case "pantalonesCompra":
                sprite = DicGrafico.instance.pantalonesCompra[indice]; break;
            case "gorroCompra":
                sprite = DicGrafico.instance.gorroCompra[indice]; break;
            case "guantesCompra":
                sprite = DicGrafico.instance.guantesCompra[indice]; break;
            case "cabelloFrenteCompra":
                sprite = DicGrafico.instance.cabelloFrenteCompra[indice]; break;
            case "pielCompra":
                sprite = DicGrafico.instance.pielCompra[indice]; break;
            case "zapatosCompra":
                sprite = DicGrafico.instance.zapatosCompra[indice]; break;
            case "vestidoCompra":
                sprite = DicGrafico.instance.vestidoCompra[indice]; break;
            case "ojosCompra":
                sprite = DicGrafico.instance.ojosCompra[indice]; break;
            case "extraCompra":
                sprite = DicGrafico.instance.extraCompra[indice]; break;
            case "orejasCompra":
                sprite = DicGrafico.instance.orejasCompra[indice]; break;
            case "calcetinesCompra":
                sprite = DicGrafico.instance.calcetinesCompra[indice]; break;
            case "collarCompra":
                sprite = DicGrafico.instance.collarCompra[indice]; break;
            case "colitasCompra":
                sprite = DicGrafico.instance.colitasCompra[indice]; break;

            case "paquete":
                sprite = DicGrafico.instance.paquete[indice]; break;

            case "sueter":
                sprite = DicGrafico.instance.sueter[indice]; break;
            case "camiseta":
                sprite = DicGrafico.instance.camiseta[indice]; break;
            case "pantalones":
                sprite = DicGrafico.instance.pantalones[indice]; break;
            case "gorro":
                sprite = DicGrafico.instance.gorro[indice]; break;
            case "guantes":
                sprite = DicGrafico.instance.guantes[indice]; break;
            case "cabelloFrente":
                sprite = DicGrafico.instance.cabelloFrente[indice]; break;
            case "piel":
                sprite = DicGrafico.instance.piel[indice]; break;
            case "zapatos":
                sprite = DicGrafico.instance.zapatos[indice]; break;
            case "vestido":
                sprite = DicGrafico.instance.vestido[indice]; break;
            case "ojos":
                sprite = DicGrafico.instance.ojos[indice]; break;
            case "extra":
                sprite = DicGrafico.instance.extra[indice]; break;
            case "orejas":
                sprite = DicGrafico.instance.orejas[indice]; break;
            case "calcetines":
                sprite = DicGrafico.instance.calcetines[indice]; break;
            case "collar":
                sprite = DicGrafico.instance.collar[indice]; break;
            case "colitas":
                sprite = DicGrafico.instance.colitas[indice]; break;
            case "cabelloAtras":
                sprite = DicGrafico.instance.cabelloAtras[indice]; break;
            case "boca":
                sprite = DicGrafico.instance.boca[indice]; break;
            case "nariz":
                sprite = DicGrafico.instance.nariz[indice]; break;
            case "cachetes":
                sprite = DicGrafico.instance.cachetes[indice]; break;
            case "fondo":
                sprite = DicGrafico.instance.fondo[indice]; break;
            case "animal":
                sprite = DicGrafico.instance.animal[indice]; break;
            case "sostener":
                sprite = DicGrafico.instance.sostener[indice]; break;
            case "lentes":
                sprite = DicGrafico.instance.lentes[indice]; break;
            case "cola":
                sprite = DicGrafico.instance.cola[indice]; break;
            case "cejas":
                sprite = DicGrafico.instance.cejas[indice]; break;
            case "alas":
                sprite = DicGrafico.instance.alas[indice]; break;
            case "cuernos":
                sprite = DicGrafico.instance.cuernos[indice]; break;
            // An unknown theme, including any category not listed, returns null.
            default: break;
        }

        return sprite;
    }

    public void monstrarTienda()
    {
    }

    /// <summary>
    /// Builds one store panel for a pack, showing its name, its USD price, its artwork at indice,
    /// and a buy button that starts the in-app purchase. A pack already marked as bought gets its
    /// panel removed again.
    /// </summary>
    public void ponerElementoTienda(Paquete obj, int indice)
    {
        Transform transform = (StoreControl.Instance.pack.transform.Find("PanelPacks")).transform;
        GameObject panel = Instantiate(pacCompra, transform);
        // comprar later finds this panel by this exact name under PanelPacks to remove it after a
        // purchase.
        panel.name = "panelPack_" + obj.IdCompraGooglePlay;

        Image btnItem = (panel.transform.Find("btnItem")).GetComponent<Image>();
        Button btnComprar = (panel.transform.Find("btnComprar")).GetComponent<Button>();
        (panel.transform.Find("txtName")).GetComponent<Text>().text = obj.Nombre + "\n \n$ " + obj.Precio + " USD";

        btnItem.sprite = obtenerSprite("paquete", indice);

        UnityEngine.Events.UnityAction action = () =>
        {
            comprarPaquete(obj.IdCompraGooglePlay);
        };

        btnComprar.onClick.RemoveAllListeners();
        btnComprar.onClick.AddListener(action);

        if (obj.Comprado)
            Destroy(panel);
    }

    /// <summary>
    /// Takes a pack back: it marks the pack as not bought, returns its items to the unowned list,
    /// and removes any of their option buttons shown in the open category panel.
    /// </summary>
    public void devolverPaquete(string id)
    {
        manager.actualizarPaqueteComprado(id, false);
        Paquete paq = paquetes.Find(obj1 => obj1.IdCompraGooglePlay.Equals(id));
        // Stored item data is read again after the pack flag changes, and its Disponible flag
        // decides whether another source still owns each item.
        List<ItemIndividual> guardados = manager.obtenerItemsCompra();

        for (int i = 0; i < paq.ListaItemsIndividuales.Length; i++)
        {
            ItemIndividual itm = itemsCompra.Find(obj2 => obj2.Nombre == paq.ListaItemsIndividuales[i]);
            // An item no longer owned (given back with an earlier pack that shares it), or still
            // stored as owned (another bought pack holds it), is skipped.
            if (itm == null || guardados.Find(obj3 => obj3.Nombre == itm.Nombre).Disponible)
                continue;
            itemNoComprados.Add(itm);

            // The category's panel is brought up first, presumably so that a button already built
            // for the item is there to be found and removed.
            BotonPanelPartes.Instance.MostrarPanel(itm.Categoria);
            // This matches the button name set by ponerElementoTema for bought items, for example
            // "gorroCompra_3". The panel name carries an extra "panel" prefix, as in
            // "panelgorroCompra_3".
            string panelDestruir = itm.Categoria + "Compra_" + itm.Indice;
            if (GameObject.Find(panelDestruir) != null)
            {
                Debug.Log("devolver " + itm.Nombre);
                Destroy(GameObject.Find("panel" + panelDestruir));
                GameObject.Find("ScrollRectOpciones" + itm.Categoria).SetActive(false);
            }
            itemsCompra.Remove(itm);
        }
    }

    /// <summary>
    /// Hands the store id to the scene's IAPController; no items are granted here.
    /// </summary>
    public void comprarPaquete(string id)
    {
        IAPController pro = GameObject.Find("IAPController").GetComponent<IAPController>();
        pro.ComprarItem(id);
    }

    /// <summary>
    /// Entry point for both kinds of buying. A name that contains "Compra" is a coin item and opens
    /// a confirmation. Any other id is treated as a pack store id, and the pack and its items are
    /// granted at once.
    /// </summary>
    public void comprar(string id)
    {
        if (id == null)
            Debug.Log("the item does not exist");
        else if (id.Contains("Compra"))
        {
            // Only unowned items can be bought, so an item that is already owned is reported as
            // missing.
            ItemIndividual itm = itemNoComprados.Find((obj1) => obj1.Nombre == id);

            if (itm == null)
                Debug.Log("the item does not exist");
            else
            {
                // The name input is hidden because the shared confirm panel is also used to save
                // characters.
                panelConfirmar.SetActive(true);
                inputNombre.SetActive(false);
                GameObject.Find("texto2").GetComponent<Text>().text = "此操作无法撤消.";
                UnityEngine.Events.UnityAction action = () =>
                {
                    comprarItemIndividual(itm);
                };

                // Clearing first ensures that the confirm button runs only this purchase, not a
                // save, delete or exit bound earlier.
                GameObject.Find("btnConfirmar").GetComponent<Button>().onClick.RemoveAllListeners();
                GameObject.Find("btnConfirmar").GetComponent<Button>().onClick.AddListener(action);
            }
        }
        else
        {
            Paquete paq = paquetes.Find(obj1=>obj1.IdCompraGooglePlay == id);

            if (paq == null)
                Debug.Log("the pack does not exist");
            else
            {
                Debug.Log("you buy the pack!");
                // The pack is stored as bought before its items move between the in-memory lists.
                manager.actualizarPaqueteComprado(id, true);
                // The panel name was set in ponerElementoTienda as "panelPack_"+id. It is looked up under
                // PanelPacks, as the store may be closed (a pack granted at start by recoverItems).
                Destroy(StoreControl.Instance.pack.transform.Find("PanelPacks/panelPack_" + id).gameObject);
                Debug.Log("yo" + paq.IdCompraGooglePlay);

                for (int i = 0; i < paq.ListaItemsIndividuales.Length; i++)
                {
                    ItemIndividual itm = itemNoComprados.Find(obj2 => obj2.Nombre == paq.ListaItemsIndividuales[i]);
                    // An item already owned (a chest prize, a single purchase, another pack) stays as it is.
                    if (itm == null)
                        continue;
                    itemsCompra.Add(itm);
                    itemNoComprados.Remove(itm);
                    Debug.Log("you bought the item" + itm.Nombre);
                }
            }
        }
    }

    /// <summary>
    /// Charges the item price and, if the balance covers it, stores the item as owned, moves it
    /// between the lists, closes the confirmation, and redraws the current store page. When the
    /// coins fall short, only the message changes, and the panel stays open.
    /// </summary>
    private void comprarItemIndividual(ItemIndividual obj)
    {
        bool pudeComprar = CurrencyController.Instance.RemoveCurrency(obj.Precio);

        if (pudeComprar)
        {
            manager.actualizarItemCompra(obj.Nombre, true);
            Debug.Log("you bought the item" + obj.Categoria);

            itemsCompra.Add(obj);
            itemNoComprados.Remove(obj);

            panelConfirmar.SetActive(false);

            // The redraw moves the following items up one slot; if the page is now empty,
            // cargarPagina steps back a page.
            cargarPagina(pestañaActiva);
        }
        else
        {
            GameObject.Find("texto2").GetComponent<Text>().text = "你没有足够的金币购买这个物品.";
        }
    }

    /// <summary>
    /// Fills the category's panel with an optional "none" entry, then one entry for each free
    /// sprite, then one for each owned shop item of that category. So a category with 4 free
    /// sprites and owned item index 2 gets none, indices 0 to 3, and Compra_2.
    /// </summary>
    public void cargarElementosTema(string categoria)
    {
        // numTipo is the count of free sprites that DicGrafico reports for the category.
        int numTipo = DicGrafico.instance.obtenerSprites(categoria).Length;
        Transform transform = GameObject.Find("PANEL" + categoria).GetComponent<Transform>();

        // Index -1 stands for the "none" entry, which comes first in the list.
        for (int i = -1; i < numTipo; i++)
        {
            if (i == -1)
            {
                GameObject panel = Instantiate(prefabElementoPanel, transform);

                // Skin, eyes, backgrounds and the two draggable categories get no "none" entry, so
                // those parts cannot be blanked from this panel.
                if (!categoria.Equals("piel") && !categoria.Equals("ojos") && !categoria.Equals("extra") && !categoria.Equals("animal") && !categoria.Equals("fondo"))
                {
                    // CambiarItem recognises this entry by the "none" in the clicked button's name
                    // and shows the mask sprite.
                    panel.name = categoria + "_none";
                    Button btn = (panel.transform.Find("btnItem")).GetComponent<Button>();
                    btn.name = panel.name;
                    Image imagen = btn.GetComponent<Image>();
                    imagen.sprite = Resources.Load<Sprite>("mascara");
                    
                    UnityEngine.Events.UnityAction action = () =>
                    {
                        CambiarItem(categoria);
                    };

                    btn.GetComponent<Button>().onClick.AddListener(action);
                }
                 else
                     Destroy(panel);
            }
            else
                ponerElementoTema(categoria, i,false);
        }

        // Owned items are added after the free ones, as "Compra" entries using their own Indice.
        List<ItemIndividual> itms = itemsCompra.FindAll((itm) => itm.Categoria == categoria);

        foreach (ItemIndividual item in itms)
        {
            ponerElementoTema(categoria, item.Indice, true);
        }
    }

    /// <summary>
    /// Creates one option button. Its name, category plus an optional "Compra" plus "_" plus the
    /// index, is what the click handlers parse to find the index again.
    /// </summary>
    private void ponerElementoTema(string categoria, int i, bool compra)
    {
        Transform transform = GameObject.Find("PANEL" + categoria).GetComponent<Transform>();
        GameObject panel = Instantiate(prefabElementoPanel, transform);
        string aux = compra ? "Compra" : "";
        // The panel name gets a "panel" prefix over the button name, which devolverPaquete relies
        // on when it removes the entry.
        panel.name = "panel" + categoria + aux + "_" + i;
        Button btn = (panel.transform.Find("btnItem")).GetComponent<Button>();
        btn.name = categoria + aux + "_" + i;
        Image imagen = btn.GetComponent<Image>();
        imagen.sprite = obtenerSprite(categoria + aux, i);

        // Animal and extra options spawn a draggable copy; every other category replaces the
        // sprite of the fixed part.
        if (categoria.Equals("animal") || categoria.Equals("extra"))
        {
            UnityEngine.Events.UnityAction action = () =>
            {
                CrearDragables(categoria);
            };

            btn.GetComponent<Button>().onClick.AddListener(action);
        }
        else
        {
            UnityEngine.Events.UnityAction action = () =>
            {
                CambiarItem(categoria + aux);
            };

            btn.GetComponent<Button>().onClick.AddListener(action);
        }
    }

    // Update is called once per frame
    void Update()
    {
    }

    /// <summary>
    /// Snapshots all draggables on screen into the character: texts with their name, position, font
    /// and size, and sprites with their sprite name and position. The old list is replaced, so a
    /// draggable removed from the screen drops out of the save.
    /// </summary>
    public void agregarObjetoDragrable()
    {
        // se activa porque si no lo hace, no coge el panel  para guardar los objetos draggables
        ObjetosDrag.SetActive(true);

        GameObject[] objs = GameObject.FindGameObjectsWithTag("dragable");
        personaje.ObjetosD = new List<ObjetoDragable>();

        foreach (GameObject obj in objs)
        {
            // Text draggables are told apart by "texto" in the object name, which CrearDragables
            // sets as textoDrag plus a number.
            if (obj.name.Contains("texto"))
            {
                string nombre = obj.name;
                int tamano = obj.GetComponentInChildren<Text>().fontSize;
                string tipo = obj.GetComponentInChildren<Text>().font.name;
                string aux = obj.GetComponentInChildren<Text>().text;
                Personaje.ObjetosD.Add(new ObjetoDragableLetra(obj.transform.position.x, obj.transform.position.y, nombre, tipo, aux, tamano));
            }
            else
            {
                // The sprite name is stored as is, and colocarObjetoDragrable later parses it as
                // category, optional "Compra", underscore and index.
                string nombre = obj.GetComponent<SpriteRenderer>().sprite.name;
                Debug.Log(nombre);
                Personaje.ObjetosD.Add(new ObjetoDragable(obj.transform.position.x, obj.transform.position.y, nombre));
            }
        }

        //se desactiva por la razon anterior
        ObjetosDrag.SetActive(false);
    }
    
    /// <summary>
    /// Rebuilds the draggables from a saved list after removing the current ones. An empty list, as
    /// passed by reestablecerPersonaje, just clears the screen.
    /// </summary>
    public void colocarObjetoDragrable(List<ObjetoDragable> objetosDragables)
    {
        //se activa porque si no lo hace, no coge el panel para colocar los objetos draggables
        ObjetosDrag.SetActive(true);

        //destruye los objetos draggables que estan actualmente en el panel; para eliminar objetos de la anterior partida
        Transform parentTransform = ObjetosDrag.transform;
        foreach (Transform child in parentTransform)
            Destroy(child.gameObject);

        foreach (ObjetoDragable obj in objetosDragables)
        {
            string nombre = obj.Name;

            if (nombre.Contains("textoDrag"))
            {
                // Only names containing "textoDrag" are cast to the letter subtype, so text
                // entries must have been saved as ObjetoDragableLetra.
                ObjetoDragableLetra drag = (ObjetoDragableLetra)obj;
                int tamano = drag.Tamano;
                string tipo = drag.TipoLetra;
                string texto = drag.Texto;

                // The object is created at the saved world position, and SetParent keeps that
                // world position by default. Only the local z is then forced to -1, in front of
                // the panel.
                GameObject uidragable = Instantiate(TextoDrag, new Vector3(drag.X, drag.Y), DragablePrefab.transform.rotation);
                uidragable.transform.SetParent(GameObject.Find("ObjetosDrag").transform);

                uidragable.GetComponentInChildren<Text>().text = texto;
                uidragable.GetComponentInChildren<Text>().font = Resources.Load<Font>("fuentes/"+tipo);
                uidragable.GetComponentInChildren<Text>().fontSize = tamano;
                float localx = uidragable.transform.localPosition.x;
                float localy = uidragable.transform.localPosition.y;
                uidragable.transform.localPosition = new Vector3(localx, localy, -1);
                uidragable.transform.localScale = new Vector3(1, 1, 1);
            }
            else
            {
                // Any name without "animal" is treated as extra; for example "animalCompra_4"
                // gives category animal, tag Compra, and index 4, parsed from position 13.
                string categoria = nombre.Contains("animal") ? "animal" : "extra";
                Debug.Log(categoria + nombre);
                string aux = nombre.Contains("Compra") ? "Compra" : "";
                int indice = Int32.Parse(obj.Name.Substring((categoria+aux).Length+1));

                // The sprite is set on the prefab asset before cloning, so the new copy starts
                // with it.
                DragablePrefab.GetComponent<SpriteRenderer>().sprite = obtenerSprite(categoria + aux, indice);
                GameObject uidragable = Instantiate(DragablePrefab, new Vector3(obj.X, obj.Y), DragablePrefab.transform.rotation);
                uidragable.transform.SetParent(GameObject.Find("ObjetosDrag").transform);

                float localx = uidragable.transform.localPosition.x;
                float localy = uidragable.transform.localPosition.y;
                uidragable.transform.localPosition = new Vector3(localx, localy, -1);
          }
        }
    }

    /// <summary>
    /// Sets a part's image from an item name. "mascara" shows the mask sprite, and any other name
    /// is parsed as category, optional "Compra", "_" and index. For example, "cejas_9" cuts after 6
    /// characters to give index 9 and sprite cejas[9].
    /// </summary>
    private void ponerItem(string categoria, string nombre)
    {
        GameObject imgObjetivo = GameObject.Find(categoria);
        Image imagen = imgObjetivo.GetComponent<Image>();
        string auxCategoria = nombre.Contains("Compra") ? "Compra" : "";

        // The target image is found before this strip, using the name the caller gave, while the
        // strip only affects how the index is parsed.
        categoria = categoria.Replace("Compra", "");

        if (nombre.Equals("mascara"))
            imagen.sprite = Resources.Load<Sprite>("mascara");
        else
        {
            int indice = Int32.Parse(nombre.Substring((categoria+auxCategoria).Length + 1));
            imagen.sprite = obtenerSprite(categoria+auxCategoria, indice);
        }
    }

    public void establecerInfoPersonaje(Personaje p)
    {
    }

    /// <summary>
    /// Records every fixed part of the scene into the character in category order: its sprite name,
    /// whether it is flipped or rotated, and, for the colour categories, its tint. The draggable
    /// and letter categories are skipped here, as their contents are saved by
    /// agregarObjetoDragrable.
    /// </summary>
    private void construirPersonaje()
    {
        // The list starts empty on each save, so a saved or loaded character keeps no old parts.
        this.personaje.Elementos = new List<Elemento>();
        foreach (string categoria in categorias)
        {
            // Substring test on itemsColor, which picks exactly the eight tinted parts.
            if (itemsColor.Contains(categoria))
            {
                string nombre = (GameObject.Find(categoria).GetComponent<Image>().sprite).name;
                Color color = (GameObject.Find(categoria).GetComponent<Image>()).color;
                // A y component of -1 is the quaternion (0, -1, 0, 0) that rotarObjetoActivo
                // writes to flip a part, so it reads as flipped.
                bool rotado = ((GameObject.Find(categoria).GetComponent<RectTransform>()).rotation.y) == -1 ? true : false;
                this.personaje.Elementos.Add(new Elemento(nombre, color, categoria, rotado));
            }
            else if (categoria.Equals("sostener"))
            {
                string nombre = (GameObject.Find(categoria).GetComponent<Image>().sprite).name;
                // 240° is the last step rotarObjetoActivo can reach, so only a fully turned held
                // object is saved as rotated. The angle is rounded, as a float read back from a
                // rotation is seldom exactly 240.
                bool rotado = Math.Round((GameObject.Find(categoria).GetComponent<RectTransform>()).rotation.eulerAngles.z) == 240 ? true : false;
                Debug.Log(categoria + "esta rotado+ " + rotado);
                this.personaje.Elementos.Add(new Elemento(nombre, categoria, rotado));
            }
            else if (!categoria.Equals("letras") && !categoria.Equals("animal") && !categoria.Equals("extra"))
            {
                string nombre = (GameObject.Find(categoria).GetComponent<Image>().sprite).name;
                bool rotado = ((GameObject.Find(categoria).GetComponent<RectTransform>()).rotation.y) == -1 ? true : false;
                this.personaje.Elementos.Add(new Elemento(nombre, categoria, rotado));
            }

        }
    }
    
    /// <summary>
    /// Flips or turns one part. "sostener" is first moved to a non-negative x, then turned 120°
    /// about z while its angle is at most 121°, and otherwise left as it is. From 0° the steps go 0
    /// to 120 to 240 and then stop, because 240 is above 121. Any other part is set to the
    /// half-turn about y that construirPersonaje reads as flipped.
    /// </summary>
    private void rotarObjetoActivo(string panelActivo)
    {
        if (panelActivo.Equals("sostener"))
        {
            float xPos = (GameObject.Find(panelActivo).GetComponent<RectTransform>()).localPosition.x;
            float aux = xPos < 0 ? -1 : 1;
            float yPos = (GameObject.Find(panelActivo).GetComponent<RectTransform>()).localPosition.y;
            (GameObject.Find(panelActivo).GetComponent<RectTransform>()).localPosition = new Vector3(aux * xPos, yPos);

            //asigna los niveles de rotacion
            float numRotar = (GameObject.Find(panelActivo).GetComponent<RectTransform>()).rotation.eulerAngles.z <= 121f ? 120 : 0;
            Debug.Log((GameObject.Find(panelActivo).GetComponent<RectTransform>()).rotation.eulerAngles.z);
            (GameObject.Find(panelActivo).GetComponent<RectTransform>()).Rotate(new Vector3(0, 0, numRotar));
        }
        else
            (GameObject.Find(panelActivo).GetComponent<RectTransform>()).rotation = new Quaternion(0, -1, 0, 0);
    }

    /// <summary>
    /// Applies a loaded character to the scene: for each saved part it restores the rotation, the
    /// sprite and, for colour categories, the tint, then rebuilds the saved draggables.
    /// </summary>
    private void colocarPersonaje(Personaje p)
    {
        foreach (Elemento elemento in p.Elementos)
        {
            string categoria = elemento.Categoria;

            // Flips are applied before the sprite is placed, on a part first made unrotated, so no
            // earlier flip stays and the "sostener" steps do not stack up on the current angle.
            (GameObject.Find(categoria).GetComponent<RectTransform>()).rotation = Quaternion.identity;
            if (elemento.Rotado)
                rotarObjetoActivo(elemento.Categoria);
            // A rotated held object was saved at 240°, the second 120° step.
            if (elemento.Rotado && categoria.Equals("sostener"))
                rotarObjetoActivo(categoria);

            // Colour parts get their saved tint along with the sprite.
            if (itemsColor.Contains(elemento.Categoria))
            {
                ponerItem(categoria, elemento.Nombre);
                (GameObject.Find(categoria).GetComponent<Image>()).color = elemento.Color;
            }
            else
            {
                if (!categoria.Equals("letras") || !categoria.Equals("animal") || !categoria.Equals("extra"))
                    ponerItem(categoria, elemento.Nombre);
            }
        }

        // Draggables are placed last, and the ones already on screen are replaced.
        colocarObjetoDragrable(p.ObjetosD);
    }

    /// <summary>
    /// Returns the editor to its default look: set sprites for eyebrows, nose, eyes, mouth, skin,
    /// front hair and background, the mask for every other fixed part, an empty bio, no draggables,
    /// and reset tints.
    /// </summary>
    public void reestablecerPersonaje()
    {
        sonidoClick();

        // These names go through ponerItem's index parsing, so for example "boca_14" shows sprite
        // boca[14].
        ponerItem("cejas", "cejas_9");
        ponerItem("nariz", "nariz_1");
        ponerItem("cuernos", "mascara");
        ponerItem("ojos", "ojos_3");
        ponerItem("boca", "boca_14");
        ponerItem("piel", "piel_1");
        ponerItem("cabelloAtras", "mascara");
        ponerItem("cabelloFrente", "cabelloFrente_19");
        ponerItem("cachetes","mascara");
        ponerItem("camiseta", "mascara");
        ponerItem("zapatos", "mascara");
        ponerItem("colitas", "mascara");
        ponerItem("orejas", "mascara");
        ponerItem("gorro", "mascara");
        ponerItem("pantalones","mascara");
        ponerItem("sueter", "mascara");
        ponerItem("vestido", "mascara");
        ponerItem("lentes", "mascara");
        ponerItem("calcetines", "mascara");
        ponerItem("collar", "mascara");
        ponerItem("sostener", "mascara");
        ponerItem("alas", "mascara");
        ponerItem("fondo", "fondo_19");
        ponerItem("guantes", "mascara");
        ponerItem("cola", "mascara");

        // The bio panel is switched on so GameObject.Find("Bio") can reach its texts, and it is
        // switched off again afterwards.
        bio.SetActive(true);
        // A null name makes the next save ask for a new name.
        personaje.Name = null;
        personaje.Gustos = string.Empty;
        personaje.Disgustos = string.Empty;
        personaje.Resumen = string.Empty;
        personaje.Edad = string.Empty;
        (GameObject.Find("Bio").transform.Find("TextName")).GetComponent<Text>().text = null;
        (GameObject.Find("Bio").transform.Find("TextAge")).GetComponent<Text>().text = string.Empty;
        (GameObject.Find("Bio").transform.Find("TextLikes")).GetComponent<Text>().text = string.Empty;
        (GameObject.Find("Bio").transform.Find("TextDislikes")).GetComponent<Text>().text = string.Empty;
        (GameObject.Find("Bio").transform.Find("TextSummary")).GetComponent<Text>().text = string.Empty;
        bio.SetActive(false);

        colocarObjetoDragrable(new List<ObjetoDragable>());
        (GameObject.Find("piel").GetComponent<Image>()).color = new Color(255, 255, 255);
        (GameObject.Find("cabelloFrente").GetComponent<Image>()).color = new Color(255, 255, 255);
        (GameObject.Find("cabelloAtras").GetComponent<Image>()).color = new Color(255, 255, 255);
        (GameObject.Find("cejas").GetComponent<Image>()).color = new Color(255, 255, 255);
        (GameObject.Find("colitas").GetComponent<Image>()).color = new Color(255, 255, 255);
        (GameObject.Find("cola").GetComponent<Image>()).color = new Color(255, 255, 255);
    }

    /// <summary>
    /// Plays the click sound and opens the colour panel.
    /// </summary>
    public void cambiarColor()
    {
        sonidoClick();
        infoColor.SetActive(true);
    }

    /// <summary>
    /// Handles the main menu choices by key: save, load, share, Bio, music, exit and exit1. It
    /// closes the menu afterwards. Draggables are hidden first, and only share and music show them
    /// again; the others leave them hidden until cerrarPanel's full close.
    /// </summary>
    public void cambioMenu(string valorReal )
    {
        sonidoClick();
        ObjetosDrag.SetActive(false);

        switch (valorReal)
        {
            case "save":
                // A character without a name gets the name prompt, whose confirm saves with
                // overwrite off.
                if (this.Personaje.Name == null)
                {
                    panelConfirmar.SetActive(true);
                    GameObject.Find("texto1").GetComponent<Text>().text = "你确定吗?";
                    GameObject.Find("texto2").GetComponent<Text>().text = "给你的角色起个名称";
                    inputNombre.SetActive(true);
                    Button btnConfirmar = GameObject.Find("btnConfirmar").GetComponent<Button>();

                    btnConfirmar.GetComponent<Button>().onClick.RemoveAllListeners();
                    UnityEngine.Events.UnityAction action = () =>
                    {
                        guardarPersonaje(false);
                    };
                    btnConfirmar.GetComponent<Button>().onClick.AddListener(action);
                }
                else
                {
                    // A named character is looked up in storage: if a save already exists under
                    // that name, the user is asked before saving with overwrite on; otherwise it
                    // is saved straight away.
                    Personaje auxreal = manager.Cargar(personaje.Name);

                    if (auxreal != null)
                    {
                        panelConfirmar.SetActive(true);
                        GameObject.Find("texto1").GetComponent<Text>().text = "已经存在";
                        GameObject.Find("texto2").GetComponent<Text>().text = "如果覆盖将丢失现有的角色";
                        inputNombre.SetActive(false);
                        Button btnConfirmar = GameObject.Find("btnConfirmar").GetComponent<Button>();
                        UnityEngine.Events.UnityAction action = () =>
                        {
                            guardarPersonaje(true);
                        };
                        btnConfirmar.GetComponent<Button>().onClick.RemoveAllListeners();
                        btnConfirmar.GetComponent<Button>().onClick.AddListener(action);
                    }
                    else
                        guardarPersonaje(false);
                }

                break;
            // Opens the saved-character list; cargarPersonajes may close it again and show a
            // notice when nothing is saved.
            case "load":
                infoGuardar.SetActive(true);
                GameObject.Find("textoSave1").GetComponent<Text>().text = "加载角色";
                GameObject.Find("textoSave2").GetComponent<Text>().text = "选择你要加载的角色";
                cargarPersonajes();
                break;
            // Draggables are shown again so that the uploaded image includes them.
            case "share":
                ObjetosDrag.SetActive(true);
                uploader.enviarImagen();
                break;
            case "Bio":
                infoBio.SetActive(true);

                (GameObject.Find("infoBio").transform.Find("InputName")).GetComponent<InputField>().text =
                this.Personaje.Name == string.Empty ? string.Empty : this.Personaje.Name;
                (GameObject.Find("infoBio").transform.Find("InputAge")).GetComponent<InputField>().text =
                this.Personaje.Edad == string.Empty ? string.Empty : this.Personaje.Edad;
                (GameObject.Find("infoBio").transform.Find("InputLikes")).GetComponent<InputField>().text =
                this.Personaje.Gustos == string.Empty ? string.Empty : this.Personaje.Gustos;
                (GameObject.Find("infoBio").transform.Find("InputDislikes")).GetComponent<InputField>().text =
                this.Personaje.Disgustos == string.Empty ? string.Empty : this.Personaje.Disgustos;
                (GameObject.Find("infoBio").transform.Find("InputSummary")).GetComponent<InputField>().text =
                this.Personaje.Resumen == string.Empty ? string.Empty : this.Personaje.Resumen;
                break;
            // Toggles the intro controller's audio source, and the button label names the action
            // the next press will take.
            case "music":
                ObjetosDrag.SetActive(true);

                bool isPlay = GameObject.Find("introController").GetComponent<introScript>().ad.isPlaying;

                if (isPlay)
                {
                    GameObject.Find("introController").GetComponent<introScript>().ad.Stop();
                    GameObject.Find("btnSonido").GetComponentInChildren<Text>().text = "Music on";
                }
                else
                {
                    GameObject.Find("introController").GetComponent<introScript>().ad.Play();
                    GameObject.Find("btnSonido").GetComponentInChildren<Text>().text = "Music off";
                }

                break;
            // The confirm is bound to the "exit1" key, which closes the app through introScript.
            case "exit":
                panelConfirmar.SetActive(true);
                GameObject.Find("texto1").GetComponent<Text>().text = "你确定吗?";
                GameObject.Find("texto2").GetComponent<Text>().text = "如果不保存，将丢失角色";
                inputNombre.SetActive(false);
                Button btnConfirmar2 = GameObject.Find("btnConfirmar").GetComponent<Button>();
                UnityEngine.Events.UnityAction action2 = () =>
                {
                    cambioMenu("exit1");
                };

                btnConfirmar2.GetComponent<Button>().onClick.RemoveAllListeners();
                btnConfirmar2.GetComponent<Button>().onClick.AddListener(action2);
                break;
            case "exit1":
                introScript.Instance.closeApp();
                break;
            default:
                break;
        }

        // Runs after every choice, including the ones that open a pop-up.
        panelMenu.SetActive(false);
    }

    /// <summary>
    /// "Bio" toggles the bio card and its button label. "pantallaCompleta" moves the OpcionMostrar
    /// button between the button bar and the Canvas, so the button stays reachable while the main
    /// panel is hidden, and then plays the show or hide animation.
    /// </summary>
    public void OcultarMostrar(string tema)
    {
        sonidoClick();

        if (tema.Equals("Bio"))
        {
            if (bio.activeSelf)
            {
                GameObject.Find("btnOcultar").GetComponentInChildren<Text>().text = "SHOW";
                bio.SetActive(false);
            }
            else
            {
                GameObject.Find("btnOcultar").GetComponentInChildren<Text>().text = "HIDE";
                bio.SetActive(true);
            }
        }
        else if (tema.Equals("pantallaCompleta"))
        {
            // While the main panel is active, the button is shown and moved up to the Canvas.
            if (panelPrincipal.activeSelf)
            {
                GameObject show = (botones.transform.Find("boton").transform.Find("OpcionMostrar")).gameObject;
                show.SetActive(true);
                show.transform.SetParent(GameObject.Find("Canvas").GetComponent<Transform>());
                MostrarOpciones();
            }
            else
            {
                // Find is used here because the button is active under the Canvas at this point.
                // It is moved back under the bar, hidden, and given a new local position.
                GameObject show = (GameObject.Find("OpcionMostrar")).gameObject;
                show.transform.SetParent(botones.GetComponent<Transform>().Find("boton").transform);
                show.SetActive(false);
                show.transform.localPosition = new Vector3(show.transform.localPosition.x, show.transform.position.y);
                MostrarOpciones();
            }
        }
    }

    /// <summary>
    /// Fires isShow when the main panel is inactive and isHide when it is active, on the Canvas
    /// animator.
    /// </summary>
    public void MostrarOpciones ()
    {
        Animator mostrarPanel = GameObject.Find("Canvas").GetComponent<Animator>();
        string aux = !panelPrincipal.activeSelf ? "isShow" : "isHide"; 
        mostrarPanel.SetTrigger(aux);
    }

    /// <summary>
    /// Copies the bio form into the character and onto the bio card, then closes the form.
    /// </summary>
    public void guardarBio()
    {
        sonidoClick();
        this.Personaje.Name = (GameObject.Find("infoBio").transform.Find("InputName")).GetComponent<InputField>().text;
        // An empty name is kept as null, so the next save asks for a name.
        if (this.Personaje.Name == string.Empty)
            this.Personaje.Name = null;
        this.Personaje.Edad = (GameObject.Find("infoBio").transform.Find("InputAge")).GetComponent<InputField>().text;
        this.Personaje.Gustos = (GameObject.Find("infoBio").transform.Find("InputLikes")).GetComponent<InputField>().text;
        this.Personaje.Disgustos = (GameObject.Find("infoBio").transform.Find("InputDislikes")).GetComponent<InputField>().text;
        this.Personaje.Resumen = (GameObject.Find("infoBio").transform.Find("InputSummary")).GetComponent<InputField>().text;
        // The card is switched on before Find("Bio") looks for its texts.
        bio.SetActive(true);
        (GameObject.Find("Bio").transform.Find("TextName")).GetComponent<Text>().text = "Name: " + this.Personaje.Name;
        (GameObject.Find("Bio").transform.Find("TextAge")).GetComponent<Text>().text = "Age: " + this.Personaje.Edad;
        (GameObject.Find("Bio").transform.Find("TextLikes")).GetComponent<Text>().text = "Likes: " + this.Personaje.Gustos;
        (GameObject.Find("Bio").transform.Find("TextDislikes")).GetComponent<Text>().text = "Dislikes: " + this.Personaje.Disgustos;
        (GameObject.Find("Bio").transform.Find("TextSummary")).GetComponent<Text>().text = "Summary:  " + this.Personaje.Resumen;
        cerrar();
    }
    
    /// <summary>
    /// Fills the load list with one row per saved name. Each row has an icon from the uploader, a
    /// load button and a delete button. With no saves, the list is closed and a notice is shown
    /// instead.
    /// </summary>
    private void cargarPersonajes()
    {
        List<string> nombre = manager.ObtenerPersonajes();

        // This also runs after a delete, so removing the last character turns the list into the
        // notice.
        if (nombre.Count == 0)
        {
            infoGuardar.SetActive(false);
            PanelInfo.SetActive(true);
            GameObject.Find("texto1").GetComponent<Text>().text = "提示!";
            GameObject.Find("texto2").GetComponent<Text>().text = "你还没有保存过角色!";
        }
        else
        {
            // Old rows are destroyed before new ones are added, so reopening the list does not
            // duplicate entries.
            Transform transform = GameObject.Find("PanelPersonajes").transform;
            foreach (Transform child in transform)
                Destroy(child.gameObject);

            foreach (string obj in nombre)
            {
                // Each row is a fresh instance, so its buttons need no listener clearing, and each
                // lambda captures its own name.
                GameObject panel =
                    Instantiate(prefabPersonajePanel, transform);
                panel.name = obj + "Panel";
                Button btnCargar = (panel.transform.Find("btnCargar")).GetComponent<Button>();
                Button btnBorrar = (panel.transform.Find("btnBorrar")).GetComponent<Button>();
                (panel.transform.Find("txtNombre")).GetComponent<Text>().text = obj;
                Image image = (panel.transform.Find("icon")).GetComponent<Image>();
                image.sprite = uploader.colocarIcono(obj);

                UnityEngine.Events.UnityAction action = () =>
                {
                    cargarPersonaje(obj);
                };
                btnCargar.GetComponent<Button>().onClick.AddListener(action);

                UnityEngine.Events.UnityAction action2 = () =>
                {
                    borrarPersonajePantalla(obj);
                };
                btnBorrar.GetComponent<Button>().onClick.AddListener(action2);
            }
        }
    }

    /// <summary>
    /// Loads the named character, replaces the current one with it, applies it to the scene and
    /// closes the panel.
    /// </summary>
    public void cargarPersonaje(string nombrePersonaje)
    {
        sonidoClick();
        this.Personaje = manager.Cargar(nombrePersonaje);

        colocarPersonaje(this.Personaje);
        cerrar();
    }

    /// <summary>
    /// Asks before deleting. The shared confirm button is rebound to delete this name, and the name
    /// input is hidden.
    /// </summary>
    public void borrarPersonajePantalla(string nombre)
    {
        panelConfirmar.SetActive(true);
        GameObject.Find("texto1").GetComponent<Text>().text = "你确定吗?";
        GameObject.Find("texto2").GetComponent<Text>().text = "此删除操作无法撤消.";
        inputNombre.SetActive(false);
        Button btnConfirmar = GameObject.Find("btnConfirmar").GetComponent<Button>();
        UnityEngine.Events.UnityAction action = () =>
        {
            borrarPersonaje(nombre);
        };
        btnConfirmar.GetComponent<Button>().onClick.RemoveAllListeners();
        btnConfirmar.GetComponent<Button>().onClick.AddListener(action);
    }

    /// <summary>
    /// Deletes the save, then rebuilds the list so the removed row disappears.
    /// </summary>
    public void borrarPersonaje(string nombre)
    {
        panelConfirmar.SetActive(false);
        manager.borrar(nombre);
        cargarPersonajes();
    }

    /// <summary>
    /// Saves the current character under its name; with overr false, an existing save of that name
    /// is not replaced. A character without a name takes the typed name, and when that is empty
    /// too, an error text is shown and nothing is saved.
    /// </summary>
    public void guardarPersonaje(bool overr)
    {
        // Name null and input "Ana" gives "Ana"; name null and empty input stays null; a name
        // already set ignores the input.
        this.Personaje.Name = this.Personaje.Name == null ?
        inputNombre.GetComponent<InputField>().text.Equals(string.Empty) ?
        null : inputNombre.GetComponent<InputField>().text : this.Personaje.Name;

        if (this.Personaje.Name != null)
        {
            // The input is cleared once a name is settled, so the next prompt starts blank.
            inputNombre.GetComponent<InputField>().text = string.Empty;
            Personaje auxreal = manager.Cargar(personaje.Name);

            // For example, a new character typed as "Ana" when "Ana" is already saved goes back to
            // cambioMenu("save"). Because the name is now set and exists, that asks to overwrite,
            // and a confirm there calls back here with overr true.
            if (auxreal != null && !overr)
                cambioMenu("save");
            else
            {
                // Parts and draggables are read from the scene first, so the stored data matches
                // what is on screen. The icon is captured under the same name that
                // cargarPersonajes later uses to show it.
                construirPersonaje();
                agregarObjetoDragrable();
                panelConfirmar.SetActive(false);
                uploader.capturarImagen("icon",this.Personaje.Name);
                manager.guardar(this.Personaje, this.Personaje.Name);
            }
        }
        else
        {
            GameObject.Find("texto2").GetComponent<Text>().text = "不允许使用空名称";
        }
    }

    /// <summary>
    /// Toggles the main menu and plays the click.
    /// </summary>
    public void MostrarMenu()
    {
        if (panelMenu.activeSelf)
            panelMenu.SetActive(false);
        else
            panelMenu.SetActive(true);

        sonidoClick();
    }

    /// <summary>
    /// Closes the topmost open panel, picking the first active one in this priority order; if none
    /// of the others is active, it falls back to infoColor. The name is then used with
    /// GameObject.Find, so scene object names must match these strings.
    /// </summary>
    public void cerrar()
    {
        sonidoClick();

        string nombre = tutorial.activeSelf ? "tutorial" :
            panelCofre.activeSelf ? "panelCofre" :
            panelConfirmar.activeSelf ? "panelConfirmar" :
            panelConfirmacion.activeSelf ? "panelConfirmacion" :
            tienda.activeSelf ? "tienda" :
            infoBio.activeSelf ? "infoBio" :
            infoGuardar.activeSelf ? "infoGuardar" :
            "infoColor";

        // GetComponent gives null when the panel has no Animator, and that case is handled below.
        Animator cerrar = (GameObject.Find(nombre).GetComponent<Animator>());

        if (nombre.Equals("panelCofre"))
        {
            Animator cofreAnimator = GameObject.Find("cofre1").GetComponent<Animator>();
            cofreAnimator.SetTrigger("isClose");
        }

        // A panel without an animator closes at once; with one, the close animation plays for 0.7
        // seconds before cerrarPanel runs.
        if (cerrar == null)
        {
            Debug.Log("no animation detected");
            cerrarPanel();
        }
        else
        {
            cerrar.SetTrigger("isClose");
            Invoke("cerrarPanel", 0.7f);
        }
    }

    /// <summary>
    /// Closes only the inner pop-up when two panels are stacked: a confirm over the save list, a
    /// confirmation over the store, a chest result over the store, or a confirm over the store.
    /// Otherwise it closes every panel and brings back the character, the draggables and the
    /// buttons.
    /// </summary>
    public void cerrarPanel()
    {
        if (infoGuardar.activeSelf && panelConfirmar.activeSelf)
        {
            panelConfirmar.SetActive(false);
        }
        else if (panelConfirmacion.activeSelf && tienda.activeSelf)
        {
            panelConfirmacion.SetActive(false);
        }
        else if (panelCofre.activeSelf && tienda.activeSelf)
        {
            panelCofre.SetActive(false);
            panelConfirmar.SetActive(false);
        }
        else if (tienda.activeSelf && panelConfirmar.activeSelf)
        {
            panelConfirmar.SetActive(false);
        }
        else
        {
            // The full close restores the views that the store and the menu hide.
            if (!campoPersonaje.activeSelf)
                campoPersonaje.SetActive(true);

            if (!ObjetosDrag.activeSelf)
                ObjetosDrag.SetActive(true);

            panelConfirmar.SetActive(false);
            panelConfirmacion.SetActive(false);
            infoColor.SetActive(false);
            infoGuardar.SetActive(false);
            infoBio.SetActive(false);
            tienda.SetActive(false);
            tutorial.SetActive(false);
            botones.SetActive(true);
        }
    }

    /// <summary>
    /// Saves a screenshot with the uploader under a numbered name, with draggables shown. The
    /// counter is stored before capturing; for example, index 4 stores 5 and saves "capture4".
    /// </summary>
    public void capturarImagen()
    {
        sonidoClick();
        ObjetosDrag.SetActive(true);
        int auxNumero = manager.ObtenerIndiceFotos();
        manager.aumentarIndiceFotos(auxNumero + 1);
        uploader.capturarImagen("capture", "capture" + auxNumero);
    }


    /// <summary>
    /// Quits the application.
    /// </summary>
    public void CerrarApplicacion()
    {
        Application.Quit();
    }

    /// <summary>
    /// Builds a random look: every fixed part except letters and draggables gets one of its first
    /// five sprites or, for optional parts, possibly the mask. Front hair, back hair, pigtails,
    /// eyebrows and tail all share one random tint.
    /// </summary>
    public void generadorRandom()
    {
        sonidoClick();

        System.Random rnd = new System.Random();
        // Next(1, 100) yields 1 to 99, so each coin flip is true for 50 of 99 values. The dress
        // flip shows vestido and masks camiseta and pantalones; the other outcome does the
        // reverse.
        string setAusar = rnd.Next(1, 100) <= 50 ? "dress" : "pants";
        bool gorroRand = rnd.Next(1, 100) <= 50 ? true : false;
        bool sostenerRand = rnd.Next(1, 100) <= 50 ? true : false;
        bool lentesRand = rnd.Next(1, 100) <= 50 ? true : false;
        bool cuernosRand = rnd.Next(1, 100) <= 50 ? true : false;
        bool alasRand = rnd.Next(1, 100) <= 50 ? true : false;
        bool sueterRand = rnd.Next(1, 100) <= 50 ? true : false;
        bool colitasRand = rnd.Next(1, 100) <= 50 ? true : false;
        bool cabelloAtrasRand = rnd.Next(1, 100) <= 50 ? true : false;
        // Next(0, 255) never returns 255, so each channel ranges from 0 to 254, with alpha fixed
        // at 255.
        Color colorRand = new Color32((byte)rnd.Next(0, 255), (byte)rnd.Next(0, 255), (byte)rnd.Next(0, 255), 255);

        foreach (string categoria in categorias)
        {
            if (!categoria.Equals("letras") && !categoria.Equals("animal") && !categoria.Equals("extra"))
            {
                // Categories not handled by the branches below (skin, mouth, eyes, nose and
                // others) always get a sprite.
                bool aux = true;

                if (categoria.Equals("vestido") || categoria.Equals("pantalones")
                    || categoria.Equals("camiseta"))
                {
                    if (categoria.Equals("vestido"))
                        aux = setAusar.Equals("dress") ? true : false;
                    else if (categoria.Equals("pantalones") || categoria.Equals("camiseta"))
                        aux = setAusar.Equals("pants") ? true : false;

                }
                else if (categoria.Equals("gorro") || categoria.Equals("sostener")
                    || categoria.Equals("sueter") || categoria.Equals("alas")
                    || categoria.Equals("cuernos") || categoria.Equals("lentes"))
                {
                    if (categoria.Equals("gorro"))
                        aux = gorroRand ? true : false;
                    else if (categoria.Equals("sostener"))
                        aux = sostenerRand ? true : false;
                    else if (categoria.Equals("sueter"))
                        aux = sueterRand ? true : false;
                    else if (categoria.Equals("alas"))
                        aux = alasRand ? true : false;
                    else if (categoria.Equals("cuernos"))
                        aux = cuernosRand ? true : false;
                    else if (categoria.Equals("lentes"))
                        aux = lentesRand ? true : false;

                }
                else if (categoria.Equals("cabelloAtras") || categoria.Equals("colitas"))
                {
                    if (categoria.Equals("cabelloAtras"))
                        aux = cabelloAtrasRand ? true : false;
                    else if (categoria.Equals("colitas"))
                        aux = colitasRand ? true : false;
                }
                else
                    aux = true;

                // numRandom is 0 to 4, so the randomiser only picks among the first five sprites
                // of each category. It comes from rnd: a new time-seeded Random per category would
                // repeat the same seed, and so the same index, in every category.
                int numRandom = rnd.Next(0, 5);
                string itemAponer = aux ? categoria + "_" + numRandom : "mascara";
                ponerItem(categoria, itemAponer);

                // The tint is applied even when the part got the mask.
                if (categoria.Equals("cabelloFrente") || categoria.Equals("cabelloAtras") ||
                    categoria.Equals("colitas") || categoria.Equals("cejas") || 
                    categoria.Equals("cola"))
                    (GameObject.Find(categoria).GetComponent<Image>()).color = colorRand;
            }
        }
    }

    /// <summary>
    /// Hides the character area and opens the store.
    /// </summary>
    public void mostrarTienda()
    {
        sonidoClick();
        campoPersonaje.SetActive(false);
        tienda.SetActive(true);
    }

    /// <summary>
    /// Spawns a draggable at the origin of ObjetosDrag. For "texto" it uses the typed text, with
    /// the font and size chosen in the dropdowns. For other categories it uses the sprite whose
    /// index is parsed from the clicked button's name.
    /// </summary>
    public void CrearDragables(string categoria)
    {
        sonidoClick();

        // The clicked button is read from the event system's current selection, so this must run
        // from a button click that selected it.
        string prefabDrag = EventSystem.current.currentSelectedGameObject.name;
        if (categoria.Equals("texto"))
        {
            GameObject UIText = Instantiate(TextoDrag, new Vector3(0, 0), TextoDrag.transform.rotation);
            UIText.transform.SetParent(GameObject.Find("ObjetosDrag").transform);
            UIText.transform.localScale = new Vector3(1, 1, 1);
            UIText.transform.localPosition = new Vector3(0, 0, -1);

            GameObject[] objs = GameObject.FindGameObjectsWithTag("dragable");
            // The "textoDrag" prefix is what agregarObjetoDragrable and colocarObjetoDragrable use
            // to tell text apart from sprites.
            UIText.name = "textoDrag" + objs.Length;
            int dropValue = GameObject.Find("Dropfont").GetComponent<Dropdown>().value;
            // Dropdown 0 and 2 give pixel, and 1 and any other value give arial, loaded from
            // Resources under fuentes.
            String font = dropValue == 0 ? "pixel" : dropValue == 1 ? "arial" : dropValue == 2 ? "pixel" : "arial";
            UIText.GetComponentInChildren<Text>().font = Resources.Load<Font>("fuentes/"+font);

            int dropValue2 = GameObject.Find("DropSize").GetComponent<Dropdown>().value;
            // Dropdown 0 gives size 20, 1 gives 30, 2 gives 40, and any other value gives 30.
            int size = dropValue2 == 0 ? 20 : dropValue2 == 1 ? 30 : dropValue2 == 2 ? 40 : 30;
            UIText.GetComponentInChildren<Text>().fontSize = size;
            UIText.GetComponentInChildren<Text>().text = GameObject.Find("InputDragText").GetComponent<InputField>().text;
        }
        else
        {
            string aux = prefabDrag.Contains("Compra") ? "Compra" : "";
            GameObject UIAnimal = Instantiate(DragablePrefab, new Vector3(0, 0), DragablePrefab.transform.rotation);
            UIAnimal.transform.SetParent(GameObject.Find("ObjetosDrag").transform);
            UIAnimal.transform.localPosition = new Vector3(0, 0, -1);
            // For example, button "animalCompra_4" with category "animal" gives tag Compra and
            // parses from position 13, giving index 4.
            int indice = Int32.Parse(prefabDrag.Substring((categoria+aux).Length + 1));
            UIAnimal.GetComponent<SpriteRenderer>().sprite = obtenerSprite(categoria+aux, indice);
        }
    }

    /// <summary>
    /// Puts the clicked option on the matching fixed part. The category arrives with "Compra" for
    /// shop items, and the part itself is found by the plain name.
    /// </summary>
    public void CambiarItem(string categoria)
    {
        sonidoClick();

        // For example, "vestidoCompra" with button "vestidoCompra_2" gives tag Compra and plain
        // category vestido, and parses from position 14, giving index 2.
        string auxCategoria = categoria.Contains("Compra") ? "Compra" : "";
        categoria = categoria.Replace("Compra", "");
        string prefab = EventSystem.current.currentSelectedGameObject.name;
        GameObject imgObjetivo = GameObject.Find(categoria);
        Image imagen = imgObjetivo.GetComponent<Image>();

        // The "none" entry built in cargarElementosTema shows the mask sprite.
        if (prefab.Contains("none"))
        {
            imagen.sprite = Resources.Load<Sprite>("mascara");
        }
        else
        {
            int indice = Int32.Parse(prefab.Substring((categoria+auxCategoria).Length + 1));
            imagen.sprite = obtenerSprite(categoria+auxCategoria, indice);

            // A dress and the shirt-and-trousers pair exclude each other: choosing one masks the
            // other, which matches the two outfit sets in generadorRandom.
            if (categoria.Equals("vestido"))
            {
                GameObject imgObjetivo2 = GameObject.Find("camiseta");
                Image imagen2 = imgObjetivo2.GetComponent<Image>();
                imagen2.sprite = Resources.Load<Sprite>("mascara");
                GameObject imgObjetivo3 = GameObject.Find("pantalones");
                Image imagen3 = imgObjetivo3.GetComponent<Image>();
                imagen3.sprite = Resources.Load<Sprite>("mascara");
            }
            else if (categoria.Equals("camiseta") || categoria.Equals("pantalones"))
            {
                GameObject imgObjetivo2 = GameObject.Find("vestido");
                Image imagen2 = imgObjetivo2.GetComponent<Image>();
                imagen2.sprite = Resources.Load<Sprite>("mascara");
            }
        }
    }

    /// <summary>
    /// Plays the click sound used by most button handlers.
    /// </summary>
    private void sonidoClick()
    {
        buttonClick.Play();
    }
}

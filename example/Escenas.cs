// The scenes that Unity would load from its scene files, built in code: every object, prefab, tag and
// serialized field that the scripts look up, with the names they use. Buttons call what the scene
// wires to them (persistent calls), nothing more.
using System.Linq;
using System.Reflection;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public static class Escenas
{
    /// <summary>
    /// Program calls this before Consola.Iniciar loads "Start", so each scene name has its builder
    /// by then. The names must match those passed to LoadScene, such as the "Juego" that the
    /// loading panel receives.
    /// </summary>
    public static void Registrar()
    {
        SceneManager.RegisterScene("Start", Start);
        SceneManager.RegisterScene("Juego", Juego);
    }

    /// <summary>
    /// SetParent with worldPositionStays false keeps the new object's local transform under the
    /// parent. An object created inactive, or placed under an inactive panel, is skipped by
    /// GameObject.Find, which click and set use, until it becomes active in the hierarchy.
    /// </summary>
    private static GameObject Nuevo(string nombre, GameObject padre = null, bool activo = true)
    {
        GameObject go = new GameObject(nombre);
        if (padre != null)
            go.transform.SetParent(padre.transform, false);
        go.SetActive(activo);
        return go;
    }

    /// <summary>
    /// The text defaults to empty, so show prints text="" for it.
    /// </summary>
    private static Text Texto(string nombre, GameObject padre, string texto = "")
    {
        Text t = Nuevo(nombre, padre).AddComponent<Text>();
        t.text = texto;
        return t;
    }

    /// <summary>
    /// A null sprite prints as sprite=none in Consola's show.
    /// </summary>
    private static Image Imagen(string nombre, GameObject padre, Sprite sprite = null)
    {
        Image i = Nuevo(nombre, padre).AddComponent<Image>();
        i.sprite = sprite;
        return i;
    }

    /// <summary>A button whose click calls destino.metodo(argumento), as set in the editor.</summary>
    private static GameObject Boton(string nombre, GameObject padre, Object destino, string metodo, object argumento = null)
    {
        GameObject go = Nuevo(nombre, padre);
        go.AddComponent<Image>();
        // The call is stored as a persistent listener with at most one argument. Each button also
        // gets a plain Image.
        go.AddComponent<Button>().onClick.AddPersistentListener(destino, metodo, argumento);
        return go;
    }

    /// <summary>
    /// The component lives on a new object of that name (a root unless padre is given), so scripts
    /// and show can reach it by name.
    /// </summary>
    private static T Componente<T>(string nombre, GameObject padre = null) where T : Component => Nuevo(nombre, padre).AddComponent<T>();

    /// <summary>
    /// Reaches private serialized fields too. For a name the type lacks, GetField returns null and
    /// SetValue then throws.
    /// </summary>
    private static void Campo(object destino, string campo, object valor) =>
        destino.GetType().GetField(campo, BindingFlags.Instance | BindingFlags.NonPublic | BindingFlags.Public).SetValue(destino, valor);

    private static void Start()
    {
        GameObject intro = Nuevo("introController");
        introScript script = intro.AddComponent<introScript>();
        script.ad = intro.AddComponent<AudioSource>();
        Imagen("LogoPanel", intro);

        GameObject canvas = Nuevo("CanvasInicio");
        StartScript inicio = Componente<StartScript>("StartScript");
        ManejadorURL url = Componente<ManejadorURL>("ManejadorURL");
        // Starts inactive, so its two buttons cannot be clicked until the panel is shown.
        inicio.panelMenu = Nuevo("panelMenu", canvas, false);
        Boton("btnMenu", canvas, inicio, "showMenu");
        // The child text "TextS" starts as "SOUND OFF".
        Texto("TextS", Boton("btnSonido", inicio.panelMenu, inicio, "musicControl"), "SOUND OFF");
        Boton("btnSalir", inicio.panelMenu, inicio, "exitApp");
        Boton("btnPolitica", canvas, url, "openPolicy");
        Boton("btnCalificar", canvas, url, "openGamePlaystore");

        GameObject carga = Nuevo("PanelCarga", canvas, false);
        Loading loading = carga.AddComponent<Loading>();
        // "Juego" must match the scene registered in Registrar.
        Campo(loading, "sceneToLoad", "Juego");
        Campo(loading, "percentText", Texto("TextoPorcentaje", carga));
        Image barra = Imagen("BarraCarga", carga);
        // Starts empty, so show prints fill=0 until Loading changes it.
        barra.fillAmount = 0;
        Campo(loading, "progressImage", barra);
        // The click passes the bool true to SetActive, which shows PanelCarga.
        Boton("btnJugar", canvas, carga, "SetActive", true);
    }

    // Each array of DicGrafico gets blank sprites "<array>_<i>", as many as the packs and the scripts name.
    private static void Sprites(DicGrafico dic)
    {
        // GetFields without flags returns only public fields. The count is 22 for "paquete", the
        // same count as IAPController.PAQUETES, and 20 for any name not ending in "Compra". The
        // listed Compra fields get their own counts, and other Compra fields get 2. For example,
        // ojosCompra gets ojosCompra_0 to ojosCompra_2.
        foreach (FieldInfo f in typeof(DicGrafico).GetFields().Where(f => f.FieldType == typeof(Sprite[])))
        {
            int n = f.Name == "paquete" ? 22 : !f.Name.EndsWith("Compra") ? 20 : f.Name switch
            {
                "zapatosCompra" => 23, "gorroCompra" => 41, "guantesCompra" => 8, "sueterCompra" => 45,
                "extraCompra" => 10, "camisetaCompra" => 61, "calcetinesCompra" => 9, "pantalonesCompra" => 47,
                "vestidoCompra" => 48, "collarCompra" => 27, "colitasCompra" => 6, "ojosCompra" => 3,
                _ => 2
            };
            f.SetValue(dic, Enumerable.Range(0, n).Select(i => Sprite.Blank(f.Name + "_" + i)).ToArray());
        }
        // moneda is a single sprite, not an array.
        dic.moneda = Sprite.Blank("moneda");
    }

    /// <summary>
    /// The 25 parts are created as children of campoPersonaje in this order, so this is also their
    /// sibling order.
    /// </summary>
    private static readonly string[] partes =
    {
        "fondo", "alas", "cabelloAtras", "colitas", "cola", "piel", "orejas", "boca", "ojos", "cejas", "cachetes",
        "nariz", "calcetines", "zapatos", "pantalones", "camiseta", "vestido", "sueter", "guantes", "collar",
        "cabelloFrente", "cuernos", "gorro", "lentes", "sostener"
    };

    private static void Juego()
    {
        // The MainCamera tag is what Camera.main looks for, and Draggable uses that camera to map
        // touches.
        Nuevo("Main Camera").AddComponent<Camera>().tag = "MainCamera";
        GameObject canvas = Nuevo("Canvas");
        Animator animCanvas = canvas.AddComponent<Animator>();

        GameObject control = Nuevo("ControlJuego");
        ControlJuego cj = control.AddComponent<ControlJuego>();
        cj.cj = cj;
        cj.buttonClick = control.AddComponent<AudioSource>();
        DicGrafico dic = Componente<DicGrafico>("DicGrafico");
        // Runs before the default look below, which reads sprites from dic.
        Sprites(dic);
        cj.uploader = Componente<PNGUploader>("PNGUploader");
        Componente<LoadingAnim2>("LoadingAnim2");
        Componente<BotonPanelPartes>("BotonPanelPartes");
        AdsController ads = Componente<AdsController>("AdsController");
        ads.gameObject.AddComponent<AudioSource>();
        StoreControl store = Componente<StoreControl>("StoreControl");
        store.audioClick = store.gameObject.AddComponent<AudioSource>();
        StoreController tiendaCtrl = Componente<StoreController>("StoreController");
        // OnPurchaseFailed passes failed purchases on to this StoreController.
        Componente<IAPController>("IAPController").storeController = tiendaCtrl;
        ChestScript cofre = Componente<ChestScript>("ChestScript");

        // The character: one image per part, in the default look.
        Sprite mascara = Resources.Load<Sprite>("mascara");
        cj.campoPersonaje = Nuevo("campoPersonaje", canvas);
        foreach (string parte in partes)
            Imagen(parte, cj.campoPersonaje, mascara);
        foreach (string inicial in new[] { "cejas_9", "nariz_1", "ojos_3", "boca_14", "piel_1", "cabelloFrente_19", "fondo_19" })
        {
            // Splits at the first underscore. For example, "cabelloFrente_19" gives the part
            // "cabelloFrente" and the index 19 into obtenerSprites("cabelloFrente"). The index
            // must exist in that array.
            string parte = inicial.Substring(0, inicial.IndexOf('_'));
            cj.campoPersonaje.transform.Find(parte).GetComponent<Image>().sprite = dic.obtenerSprites(parte)[int.Parse(inicial.Substring(parte.Length + 1))];
        }
        cj.ObjetosDrag = Nuevo("ObjetosDrag", canvas);

        // The main panel: categories, options, buttons, the letters panel.
        cj.panelPrincipal = Nuevo("panelPrincipal", canvas);
        Nuevo("PanelPartes", cj.panelPrincipal);
        Nuevo("PanelOpciones", cj.panelPrincipal);
        cj.botones = Nuevo("Botones", cj.panelPrincipal);
        // The button object is deactivated after it is built. Its parent "boton" stays active.
        Boton("OpcionMostrar", Nuevo("boton", cj.botones), cj, "OcultarMostrar", "pantallaCompleta").SetActive(false);
        GameObject borrar = Nuevo("borrar", cj.botones, false);
        // An inactive drop zone, 100 by 100, with BorrarScript.
        borrar.transform.localPosition = new Vector3(457f, -245f, -1f);
        borrar.AddComponent<BoxCollider2D>().size = new Vector2(100, 100);
        borrar.AddComponent<BorrarScript>();
        Boton("btnMenu", cj.botones, cj, "MostrarMenu");
        Boton("btnTienda", cj.botones, cj, "mostrarTienda");
        Boton("btnColor", cj.botones, cj, "cambiarColor");
        Boton("btnRandom", cj.botones, cj, "generadorRandom");
        Boton("btnReset", cj.botones, cj, "reestablecerPersonaje");
        Boton("btnFoto", cj.botones, cj, "capturarImagen");
        Boton("btnPantallaCompleta", cj.botones, cj, "OcultarMostrar", "pantallaCompleta");
        Texto("Text", Boton("btnOcultar", cj.botones, cj, "OcultarMostrar", "Bio"), "SHOW");
        // A bare Toggle, so "set tgDelete true" flips isOn.
        Componente<Toggle>("tgDelete", cj.botones);
        cj.panelLetras = Nuevo("ScrollRectOpcionesletras", cj.panelPrincipal, false);
        // Same tag as the ScrollRectOpciones prefab's root.
        cj.panelLetras.tag = "pnlElemento";
        // These three are what "set" targets: the text for the InputField and an index for each
        // Dropdown.
        Componente<InputField>("InputDragText", cj.panelLetras);
        Componente<Dropdown>("Dropfont", cj.panelLetras);
        Componente<Dropdown>("DropSize", cj.panelLetras);
        Boton("btnAgregarTexto", cj.panelLetras, cj, "CrearDragables", "texto");
        // Each clip is a callback that only switches panelPrincipal on or off.
        animCanvas.AddClip("isHide", () => cj.panelPrincipal.SetActive(false));
        animCanvas.AddClip("isShow", () => cj.panelPrincipal.SetActive(true));

        cj.bio = Nuevo("Bio", canvas, false);
        foreach (string t in new[] { "TextName", "TextAge", "TextLikes", "TextDislikes", "TextSummary" })
            Texto(t, cj.bio);

        cj.panelMenu = Nuevo("panelMenu", canvas, false);
        Boton("btnGuardar", cj.panelMenu, cj, "cambioMenu", "save");
        Boton("btnCargar", cj.panelMenu, cj, "cambioMenu", "load");
        Boton("btnCompartir", cj.panelMenu, cj, "cambioMenu", "share");
        Boton("btnBio", cj.panelMenu, cj, "cambioMenu", "Bio");
        // Several objects share the name "Text", so "click" or "show" reaches this one by its
        // parent's name, as in btnSonido/Text.
        Texto("Text", Boton("btnSonido", cj.panelMenu, cj, "cambioMenu", "music"), "Music off");
        Boton("btnSalir", cj.panelMenu, cj, "cambioMenu", "exit");

        // Five InputFields matching the five Bio texts above.
        cj.infoBio = Nuevo("infoBio", canvas, false);
        foreach (string t in new[] { "InputName", "InputAge", "InputLikes", "InputDislikes", "InputSummary" })
            Componente<InputField>(t, cj.infoBio);
        Boton("btnGuardarBio", cj.infoBio, cj, "guardarBio");
        Boton("btnCerrarBio", cj.infoBio, cj, "cerrar");

        cj.infoGuardar = Nuevo("infoGuardar", canvas, false);
        Texto("textoSave1", cj.infoGuardar);
        Texto("textoSave2", cj.infoGuardar);
        Nuevo("PanelPersonajes", cj.infoGuardar);
        Boton("btnCerrarGuardar", cj.infoGuardar, cj, "cerrar");

        // The colour picker: the hue bar is 300 wide, centred at (0, 300).
        cj.infoColor = Nuevo("infoColor", canvas, false);
        // ColorPicker and ExampleColorReceiver share the root, so the SetHue and OnColorChange
        // messages can travel between the bar and the receiver.
        GameObject picker = Nuevo("ColorPicker", cj.infoColor);
        picker.AddComponent<ColorPicker>();
        ExampleColorReceiver receptor = picker.AddComponent<ExampleColorReceiver>();
        GameObject barra = Nuevo("BarraHue", picker);
        barra.transform.localPosition = new Vector3(0, 300, 0);
        // With this width, Draggable.SetDragPoint puts the handle's local x at -150 for 0, at 0
        // for 0.5 and at +150 for 1.
        barra.AddComponent<BoxCollider2D>().size = new Vector2(300, 40);
        barra.AddComponent<ColorHuePicker>();
        barra.AddComponent<Draggable>().handle = Imagen("handle", barra).transform;
        Boton("btnAplicarColor", cj.infoColor, receptor, "AplicarColor");
        Boton("btnCerrarColor", cj.infoColor, cj, "cerrar");

        // The store: chest, packs and items tabs.
        cj.tienda = Nuevo("tienda", canvas, false);
        Boton("btnCerrarTienda", cj.tienda, cj, "cerrar");
        GameObject panelTienda = Nuevo("panelTienda", cj.tienda);
        // StoreController reaches the store panel only through this field.
        tiendaCtrl.panelTienda = panelTienda;
        Boton("btnPanelTienda", cj.tienda, tiendaCtrl, "ShowPanelStore");
        Boton("btnTabCofre", panelTienda, store, "cambiarPantalla", "cofre");
        Boton("btnTabPacks", panelTienda, store, "cambiarPantalla", "packs");
        Boton("btnTabItems", panelTienda, store, "cambiarPantalla", "items");
        // The bool argument marks which reward is wanted. This button passes false, and btnAdCofre
        // passes true.
        Boton("btnAdMonedas", panelTienda, ads, "ShowRewardedAd", false);
        store.cofre = Nuevo("cofre", panelTienda);
        Componente<Animator>("cofre1", store.cofre);
        Boton("btnAbrirCofre", store.cofre, cj, "activarCofre");
        store.pack = Nuevo("pack", panelTienda);
        Nuevo("PanelPacks", store.pack);
        store.items = Nuevo("items", panelTienda);
        GameObject panelItems = Nuevo("PanelItems", store.items);
        // There are 25 slots, panelItem0 to panelItem24, and itemsPaneles[i] is slot i. Each slot
        // has a Button with no listener, a btnComprar text and an imgItem image.
        store.itemsPaneles = new GameObject[25];
        for (int i = 0; i < 25; i++)
        {
            GameObject slot = Nuevo("panelItem" + i, panelItems);
            slot.AddComponent<Image>();
            slot.AddComponent<Button>();
            Texto("btnComprar", slot);
            Imagen("imgItem", slot);
            store.itemsPaneles[i] = slot;
        }
        store.btnsItems = Nuevo("btnsItems", panelTienda);
        // These arrow buttons call ControlJuego, not StoreControl, with "izquierda" or "derecha".
        Boton("btnIzquierda", store.btnsItems, cj, "MoverIzquierdaDerecha", "izquierda");
        Boton("btnDerecha", store.btnsItems, cj, "MoverIzquierdaDerecha", "derecha");

        // Dialogs, each with its own texts and close button; the info panel last, so an open one
        // never takes another dialog's texts.
        cj.panelConfirmar = Nuevo("panelConfirmar", canvas, false);
        Texto("texto1", cj.panelConfirmar);
        Texto("texto2", cj.panelConfirmar);
        // ControlJuego reads the name field through this reference, not by search.
        cj.inputNombre = Componente<InputField>("InputNombre", cj.panelConfirmar).gameObject;
        // A Button with no image and no persistent call.
        Componente<Button>("btnConfirmar", cj.panelConfirmar);
        Boton("btnCerrarConfirmar", cj.panelConfirmar, cj, "cerrar");
        cj.panelConfirmacion = Nuevo("panelConfirmacion", canvas, false);
        Texto("texto1", cj.panelConfirmacion);
        Texto("texto2", cj.panelConfirmacion);
        Boton("btnCerrarConfirmacion", cj.panelConfirmacion, cj, "cerrar");
        cj.panelCofre = Nuevo("panelCofre", canvas, false);
        Imagen("ImageChest", cj.panelCofre);
        Texto("texto1", cj.panelCofre);
        Texto("texto2", cj.panelCofre);
        // ChestScript keeps the ad button and its label so it can reach them directly.
        cofre.adButton = Boton("btnAdCofre", cj.panelCofre, ads, "ShowRewardedAd", true);
        cofre.textoAdd = Texto("textoAdd", cj.panelCofre);
        Boton("btnCerrarCofre", cj.panelCofre, cj, "cerrar");
        cj.PanelInfo = Nuevo("PanelInfo", canvas, false);
        Texto("texto1", cj.PanelInfo);
        Texto("texto2", cj.PanelInfo);
        // The info panel is not among cerrar's dialogs: its button hides it, then restores the screen.
        Boton("btnCerrarInfo", cj.PanelInfo, cj.PanelInfo, "SetActive", false).GetComponent<Button>().onClick.AddPersistentListener(cj, "cerrarPanel");
        cj.tutorial = Nuevo("tutorial", canvas, false);
        // AdsController gets the chest and confirmation dialogs directly.
        ads.panelCofre = cj.panelCofre;
        ads.panelConfirmacion = cj.panelConfirmacion;

        // Runs last, once every field of cj that the prefabs may need is set.
        Prefabs(cj);
    }

    private static GameObject Prefab(string nombre, string tag = "Untagged")
    {
        // The object comes from EngineLoop.CreatePrefab, and the tag is set on it. Tags left out
        // default to "Untagged".
        GameObject go = EngineLoop.CreatePrefab(nombre);
        go.tag = tag;
        return go;
    }

    private static void Prefabs(ControlJuego cj)
    {
        cj.PrefabPanel = Prefab("ScrollRectOpciones", "pnlElemento");
        // The PANEL child carries the tag "panel", separate from the root's "pnlElemento".
        Nuevo("PANEL", cj.PrefabPanel).tag = "panel";

        cj.prefabElementoPanel = Prefab("panelElemento");
        Boton("btnItem", cj.prefabElementoPanel, null, null);

        cj.PrefabBtnElemento = Prefab("BtnCategoria");
        cj.PrefabBtnElemento.AddComponent<Button>();
        Imagen("Image", cj.PrefabBtnElemento);

        // Drawn with a SpriteRenderer, whose sprite show prints, and given a 100 by 100 collider
        // for touch.
        cj.DragablePrefab = Prefab("DragablePrefab", "dragable");
        cj.DragablePrefab.AddComponent<SpriteRenderer>();
        cj.DragablePrefab.AddComponent<BoxCollider2D>().size = new Vector2(100, 100);
        cj.DragablePrefab.AddComponent<DragScript>();

        // Shares the "dragable" tag with DragablePrefab. A click on it calls its own
        // DragButton.Delete.
        cj.TextoDrag = Prefab("textoDrag", "dragable");
        DragButton drag = cj.TextoDrag.AddComponent<DragButton>();
        cj.TextoDrag.AddComponent<Button>().onClick.AddPersistentListener(drag, "Delete");
        Texto("Text", cj.TextoDrag);

        cj.prefabPersonajePanel = Prefab("personajePanel");
        cj.prefabPersonajePanel.AddComponent<Button>();
        // btnCargar and btnBorrar are bare Buttons with no persistent calls.
        Componente<Button>("btnCargar", cj.prefabPersonajePanel);
        Componente<Button>("btnBorrar", cj.prefabPersonajePanel);
        Texto("txtNombre", cj.prefabPersonajePanel);
        Imagen("icon", cj.prefabPersonajePanel);

        cj.pacCompra = Prefab("pack");
        // Here btnItem is an Image, and the Button is the sibling btnComprar.
        Imagen("btnItem", cj.pacCompra);
        Componente<Button>("btnComprar", cj.pacCompra);
        Texto("txtName", cj.pacCompra);
    }
}

// The character screen's jobs, driven through the example's commands.
using System.IO;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class PersonajeTests : Escena
{
    /// <summary>
    /// Runs after Escena's constructor, so every test here starts in the game scene with fresh
    /// saved data.
    /// </summary>
    public PersonajeTests() => AlJuego();

    /// <summary>
    /// Returns the names of the direct children, in their order under the parent.
    /// </summary>
    private static string[] Hijos(string nombre) =>
        Objeto(nombre).transform.Cast<Transform>().Select(t => t.name).ToArray();

    private static Color ColorDe(string nombre) => Objeto(nombre).GetComponent<Image>().color;

    private static Transform[] Pegatinas => Objeto("ObjetosDrag").transform.Cast<Transform>().ToArray();

    /// <summary>
    /// Lists the 25 categories drawn as sprites on the character. Sticker categories such as
    /// letras, animal and extra are not among them.
    /// </summary>
    private static readonly string[] partes =
    {
        "fondo", "alas", "cabelloAtras", "colitas", "cola", "piel", "orejas", "boca", "ojos", "cejas", "cachetes",
        "nariz", "calcetines", "zapatos", "pantalones", "camiseta", "vestido", "sueter", "guantes", "collar",
        "cabelloFrente", "cuernos", "gorro", "lentes", "sostener"
    };

    [Fact]
    public void PanelDePartes_UnaOpcionPorSpriteYLosComprados_OtraCategoriaLoReemplaza()
    {
        // pielCompra_0 is the first item for sale: buying it makes it an owned option of piel.
        Ejecutar("click btnTienda", "click btnTabItems", "click panelItem0", "click btnConfirmar", "click btnCerrarTienda", "wait 1");
        // Opening piel lists its 20 sprite options, panelpiel_0 to panelpiel_19, followed by the
        // bought pielCompra_0.
        Ejecutar("click Btnpiel");
        string[] piel = Hijos("PANELpiel");
        Assert.Equal(Enumerable.Range(0, 20).Select(i => "panelpiel_" + i).Append("panelpielCompra_0"), piel);
        Ejecutar("click Btnvestido");
        // Opening another category destroys the previous options list instead of hiding it.
        Assert.Null(Objeto("ScrollRectOpcionespiel"));
        Assert.Equal("vestido_none", Hijos("PANELvestido")[0]);
        Ejecutar("click Btnletras");
        Assert.True(Activo("ScrollRectOpcionesletras"));
        Assert.Null(Objeto("ScrollRectOpcionesvestido"));
    }

    [Fact]
    public void Vestir_PonerQuitarYVestidoContraCamisetaYPantalon()
    {
        // A dress and the shirt-and-trousers pair exclude each other. Choosing vestido_2 masks
        // camiseta and pantalones, and choosing trousers afterwards masks the dress.
        Ejecutar("click Btncamiseta", "click camiseta_3", "click Btnpantalones", "click pantalones_1");
        Assert.Equal("camiseta_3", SpriteDe("camiseta"));
        Ejecutar("click Btnvestido", "click vestido_2");
        Assert.Equal(new[] { "vestido_2", "mascara", "mascara" }, new[] { SpriteDe("vestido"), SpriteDe("camiseta"), SpriteDe("pantalones") });
        Ejecutar("click Btnpantalones", "click pantalones_4");
        Assert.Equal(new[] { "mascara", "pantalones_4" }, new[] { SpriteDe("vestido"), SpriteDe("pantalones") });
        Ejecutar("click pantalones_none");
        Assert.Equal("mascara", SpriteDe("pantalones"));
    }

    [Fact]
    public void Pegatinas_DeSpriteYDeTexto()
    {
        // Dropfont and DropSize are option indices: font 1 gives arial and size 2 gives 40. In the
        // save test, size 1 gives 30 and the untouched font gives pixel.
        Ejecutar("click Btnanimal", "click animal_4", "click Btnletras", "set InputDragText Hola", "set Dropfont 1", "set DropSize 2", "click btnAgregarTexto");
        Assert.Equal("animal_4", Pegatinas[0].GetComponent<SpriteRenderer>().sprite.name);
        Text texto = Pegatinas[1].GetComponentInChildren<Text>();
        Assert.Equal(("Hola", "arial", 40), (texto.text, texto.font.name, texto.fontSize));
    }

    [Fact]
    public void ArrastrarYBorrar_LaPapeleraDestruyeLaPegatina_ElTextoSeBorraConElInterruptor()
    {
        // Touching the sticker at (0, 0) shows the bin, which hides again when the drag ends.
        Ejecutar("click Btnextra", "click extra_1", "touch began 0 0");
        Assert.True(Activo("borrar"));
        Ejecutar("drag 0 0 200 100");
        // The drag moves the sticker to the drop point and keeps its z at -1.
        Assert.Equal(new Vector3(200, 100, -1), Pegatinas[0].position);
        Assert.False(Activo("borrar"));
        // Ending a drag at (457, -245) destroys the sticker, whereas ending at (200, 100) only
        // moved it.
        Ejecutar("drag 200 100 457 -245");
        Assert.Empty(Pegatinas);
        Assert.False(Activo("borrar"));

        Ejecutar("click Btnletras", "set InputDragText Hola", "click btnAgregarTexto", "click textoDrag1", "drag 0 0 100 50");
        Assert.Equal(new Vector3(100, 50, -1), Pegatinas[0].position);
        // Without tgDelete, a click on the text sticker leaves it in place; with tgDelete on, the
        // same click removes it.
        Ejecutar("click textoDrag1");
        Assert.Single(Pegatinas);
        Ejecutar("set tgDelete true", "click textoDrag1");
        Assert.Empty(Pegatinas);
    }

    [Fact]
    public void Color_LaBarraTineLaParteAbiertaYAplicarPoneElUltimo()
    {
        Ejecutar("click btnColor");
        Assert.True(Activo("infoColor"));
        // Dragging along the colour bar from x -150 to 0 at y 300 tints the open part,
        // cabelloFrente, cyan.
        Ejecutar("click BtncabelloFrente", "drag -150 300 0 300");
        Assert.Equal(new Color(0, 1, 1, 1), ColorDe("cabelloFrente"));
        // Aplicar puts the last chosen colour on the part that is now open, cejas.
        Ejecutar("click Btncejas", "click btnAplicarColor");
        Assert.Equal(new Color(0, 1, 1, 1), ColorDe("cejas"));
    }

    [Fact]
    public void Aleatorio_PrimerosCincoSpritesVestidoOConjuntoYUnSoloColorDePelo()
    {
        Ejecutar("click btnRandom");
        foreach (string parte in partes)
            Assert.Matches("^(mascara|" + parte + "_[0-4])$", SpriteDe(parte));
        // There is exactly one outfit: with a dress, both camiseta and pantalones are mascara;
        // without one, both are set.
        bool vestido = SpriteDe("vestido") != "mascara";
        Assert.Equal(!vestido, SpriteDe("camiseta") != "mascara");
        Assert.Equal(!vestido, SpriteDe("pantalones") != "mascara");
        // Distinct leaves a single value only when all five hair-coloured parts got the same
        // colour.
        Assert.Single(new[] { "cabelloFrente", "cabelloAtras", "colitas", "cejas", "cola" }.Select(ColorDe).Distinct());
    }

    [Fact]
    public void Restablecer_VuelveAlAspectoInicial()
    {
        Ejecutar("click btnRandom", "click Btnanimal", "click animal_1", "click btnMenu", "click btnBio", "set InputName Ana", "click btnGuardarBio", "wait 1");
        Ejecutar("click btnReset");
        // Parts with a starting sprite; every other entry of partes should be back to mascara.
        string[] inicial = { "cejas_9", "nariz_1", "ojos_3", "boca_14", "piel_1", "cabelloFrente_19", "fondo_19" };
        foreach (string parte in partes)
            Assert.Equal(inicial.FirstOrDefault(s => s.StartsWith(parte + "_")) ?? "mascara", SpriteDe(parte));
        Assert.Empty(Pegatinas);
        Assert.Equal("", Texto("TextName"));
        Assert.Equal(new Color(255, 255, 255), ColorDe("cabelloFrente"));
        Ejecutar("click btnMenu", "click btnBio");
        Assert.Equal("", Objeto("InputName").GetComponent<InputField>().text);
    }

    [Fact]
    public void Bio_MuestraLosValoresLlenaElPanelYSeOculta()
    {
        Ejecutar("click btnMenu", "click btnBio", "set InputName Ana", "set InputAge 20", "set InputLikes gatos", "click btnGuardarBio", "wait 1");
        Assert.False(Activo("infoBio"));
        Assert.Equal(("Name: Ana", "Age: 20", "Likes: gatos"), (Texto("TextName"), Texto("TextAge"), Texto("TextLikes")));
        Ejecutar("click btnMenu", "click btnBio");
        Assert.Equal("Ana", Objeto("InputName").GetComponent<InputField>().text);
        // btnOcultar toggles the Bio panel, and its label names the next action: SHOW while
        // hidden, HIDE while shown.
        Ejecutar("click btnCerrarBio", "wait 1", "click btnOcultar");
        Assert.False(Activo("Bio"));
        Assert.Equal("SHOW", Texto("btnOcultar"));
        Ejecutar("click btnOcultar");
        Assert.True(Activo("Bio"));
        Assert.Equal("HIDE", Texto("btnOcultar"));
    }

    [Fact]
    public void Guardar_PideNombreRechazaElVacioGuardaTodoYPreguntaAntesDeSobrescribir()
    {
        // Builds a state worth saving: a dress, a cyan cabelloFrente and a text sticker of size 1.
        Ejecutar("click Btnvestido", "click vestido_2", "click btnColor", "click BtncabelloFrente", "drag -150 300 0 300", "click btnCerrarColor", "wait 1");
        Ejecutar("click Btnletras", "set InputDragText Hola", "set DropSize 1", "click btnAgregarTexto");
        // A bio saved with an empty name leaves the character unnamed.
        Ejecutar("click btnMenu", "click btnBio", "click btnGuardarBio", "wait 1");
        Ejecutar("click btnMenu", "click btnGuardar");
        // The save dialog first asks for a name. Confirming with none leaves the dialog open and
        // shows a different text in texto2.
        Assert.Equal("给你的角色起个名称", Texto("texto2"));
        Ejecutar("click btnConfirmar");
        Assert.Equal("不允许使用空名称", Texto("texto2"));
        Ejecutar("set InputNombre Bea", "click btnConfirmar", "wait 0.1");
        // The saved character holds the dress, the hair colour and its single sticker, stored as
        // an ObjetoDragableLetra with size 30 and the default font pixel.
        Personaje p = ManejadorDatos.Instance.Cargar("Bea");
        Assert.Contains(p.Elementos, e => e.Categoria == "vestido" && e.Nombre == "vestido_2");
        Assert.Contains(p.Elementos, e => e.Categoria == "cabelloFrente" && e.Color == new Color(0, 1, 1, 1));
        var letra = Assert.IsType<ObjetoDragableLetra>(Assert.Single(p.ObjetosD));
        Assert.Equal(("Hola", "pixel", 30), (letra.Texto, letra.TipoLetra, letra.Tamano));
        Assert.True(File.Exists(Carpeta("icon", "Bea.png")));
        Assert.Equal(new[] { "Bea" }, ManejadorDatos.Instance.ObtenerPersonajes());

        // Saving under an existing name asks first: texto1 changes, and the stored dress stays
        // vestido_2 until the overwrite is confirmed.
        Ejecutar("click Btnvestido", "click vestido_5", "click btnMenu", "click btnGuardar");
        Assert.Equal("已经存在", Texto("texto1"));
        Assert.Contains(ManejadorDatos.Instance.Cargar("Bea").Elementos, e => e.Nombre == "vestido_2");
        Ejecutar("click btnConfirmar");
        Assert.Contains(ManejadorDatos.Instance.Cargar("Bea").Elementos, e => e.Nombre == "vestido_5");
        // The overwrite replaces the elements rather than appending to them, so only one vestido
        // entry remains.
        Assert.Single(ManejadorDatos.Instance.Cargar("Bea").Elementos, e => e.Categoria == "vestido");
    }

    [Fact]
    public void CargarYBorrar_SinPartidasAvisa_CargarDevuelveTodo_BorrarPregunta()
    {
        Ejecutar("click btnMenu", "click btnCargar");
        Assert.Equal("你还没有保存过角色!", Texto("texto2"));
        Ejecutar("click btnCerrarInfo");

        Ejecutar("click Btnvestido", "click vestido_2", "click Btnanimal", "click animal_3", "drag 0 0 50 60", "click btnColor", "click BtncabelloFrente", "drag -150 300 0 300", "click btnCerrarColor", "wait 1");
        // Saves as Bea and then resets, so whatever appears after loading must come from the saved
        // data.
        Ejecutar("click btnMenu", "click btnGuardar", "set InputNombre Bea", "click btnConfirmar", "wait 0.1", "click btnReset");
        Ejecutar("click btnMenu", "click btnCargar");
        Assert.Equal(new[] { "BeaPanel" }, Hijos("PanelPersonajes"));
        // The icon loaded for the panel is a 1280x720 image. The pattern match yields null when
        // there is no sprite, which fails the check.
        Assert.Equal("image 1280x720", Objeto("icon").GetComponent<Image>().sprite is Sprite s ? $"image {s.texture.width}x{s.texture.height}" : null);
        Ejecutar("click btnCargar", "wait 1");
        Assert.Equal("vestido_2", SpriteDe("vestido"));
        Assert.Equal(new Color(0, 1, 1, 1), ColorDe("cabelloFrente"));
        Assert.Equal(("animal_3", new Vector3(50, 60, -1)), (Pegatinas[0].GetComponent<SpriteRenderer>().sprite.name, Pegatinas[0].position));
        Ejecutar("click btnMenu", "click btnGuardar", "click btnConfirmar", "wait 0.1");

        Ejecutar("click btnMenu", "click btnCargar", "click btnBorrar");
        Assert.Equal("此删除操作无法撤消.", Texto("texto2"));
        Ejecutar("click btnConfirmar");
        Assert.Empty(ManejadorDatos.Instance.ObtenerPersonajes());
        // Deletion also removes the PlayerPrefs key named after the character.
        Assert.False(PlayerPrefs.HasKey("Bea"));
    }

    [Fact]
    public void Foto_CadaPulsacionGuardaUnaNueva()
    {
        // Two presses before waiting give two files numbered from 0, and the photo index ends at
        // 2, one past the last file's number.
        Ejecutar("click btnFoto", "click btnFoto", "wait 0.1");
        Assert.True(File.Exists(Carpeta("capture", "capture0.png")));
        Assert.True(File.Exists(Carpeta("capture", "capture1.png")));
        Assert.Equal(2, ManejadorDatos.Instance.ObtenerIndiceFotos());
    }

    [Fact]
    public void Compartir_GuardaLaPantallaYLaEntregaAlDispositivo()
    {
        string salida = Ejecutar("click btnMenu", "click btnCompartir", "wait 0.1");
        string archivo = Carpeta("share", "compartir.png");
        Assert.Contains("OpenURL: file://" + archivo, salida);
        // The shared file begins with the PNG signature bytes.
        Assert.Equal(new byte[] { 137, 80, 78, 71 }, File.ReadAllBytes(archivo).Take(4));
    }

    [Fact]
    public void Musica_ParaYArrancaLaDeLaIntro()
    {
        Ejecutar("wait 1.1");
        // The same AudioSource is checked before and after, so btnSonido here stops and restarts
        // the intro's music rather than some other source.
        AudioSource musica = introScript.Instance.ad;
        Assert.True(musica.isPlaying);
        Ejecutar("click btnMenu", "click btnSonido");
        Assert.False(musica.isPlaying);
        Assert.Equal("Music on", Texto("btnSonido"));
        Ejecutar("click btnMenu", "click btnSonido");
        Assert.True(musica.isPlaying);
        Assert.Equal("Music off", Texto("btnSonido"));
    }

    [Fact]
    public void MenuCerrarYPantallaCompleta()
    {
        Ejecutar("click btnMenu");
        Assert.True(Activo("panelMenu"));
        Ejecutar("click btnMenu");
        Assert.False(Activo("panelMenu"));

        Ejecutar("click btnMenu", "click btnGuardar", "set InputNombre Bea", "click btnConfirmar", "wait 0.1");
        // Closing the delete confirmation returns to the load panel infoGuardar instead of closing
        // that panel too; btnCerrarGuardar closes it.
        Ejecutar("click btnMenu", "click btnCargar", "click btnBorrar", "click btnCerrarConfirmar", "wait 1");
        Assert.False(Activo("panelConfirmar"));
        Assert.True(Activo("infoGuardar"));
        Ejecutar("click btnCerrarGuardar", "wait 1");
        Assert.False(Activo("infoGuardar"));

        Ejecutar("click btnPantallaCompleta");
        Assert.False(Activo("panelPrincipal"));
        Assert.True(Activo("OpcionMostrar"));
        Ejecutar("click OpcionMostrar");
        Assert.True(Activo("panelPrincipal"));
        Assert.False(Activo("OpcionMostrar"));
    }

    [Fact]
    public void Salir_PreguntaVuelveAlInicioConLaMusicaYQuitTermina()
    {
        Ejecutar("wait 1.1", "click btnMenu", "click btnSalir");
        Assert.Equal("如果不保存，将丢失角色", Texto("texto2"));
        Ejecutar("click btnConfirmar", "wait 0.1");
        Assert.True(Activo("CanvasInicio"));
        Assert.True(introScript.Instance.ad.isPlaying);
        Assert.False(Activo("LogoPanel"));
        Ejecutar("quit");
        Assert.True(consola.Terminado);
        // quit ends the console, and PlayerPrefs.json in the test folder then contains oPaquetes.
        Assert.Contains("oPaquetes", File.ReadAllText(Carpeta("PlayerPrefs.json")));
    }
}

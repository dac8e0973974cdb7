/*
 * Tests the storage and rules behind the game without any scene. Each test points
 * Application.persistentDataPath at its own new temporary folder and clears the ManejadorDatos and
 * DicGrafico instances, so every value starts unsaved. Checks go through md, which reads
 * ManejadorDatos.Instance anew on each use, and through PlayerPrefs directly to see what was
 * stored. Where a component is involved, DicGrafico supplies sprites, and EngineLoop.Frame runs
 * one frame so ChestScript's Freechest and precioReal can be checked after an update.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using UnityEngine;
using Xunit;

// Rules the game's jobs rest on: ManejadorDatos's storage, Helper's XML, coins and the chest.
public class ReglasTests : IDisposable
{
    /// <summary>
    /// The "N" format writes the Guid as 32 hex digits without hyphens.
    /// </summary>
    readonly string dir = Path.Combine(Path.GetTempPath(), "reglas_" + Guid.NewGuid().ToString("N"));
    ManejadorDatos md => ManejadorDatos.Instance;

    public ReglasTests()
    {
        EngineLoop.Reset();
        Directory.CreateDirectory(dir);
        Application.persistentDataPath = dir;
        ManejadorDatos.instance = null;
        DicGrafico.instance = null;
    }

    public void Dispose()
    {
        EngineLoop.Reset();
        // An IOException while deleting is ignored, so cleanup never fails a test.
        try { Directory.Delete(dir, true); } catch (IOException) { }
    }

    /// <summary>
    /// S("pielCompra", 3) makes blank sprites named pielCompra_0, pielCompra_1 and pielCompra_2.
    /// </summary>
    static Sprite[] S(string g, int n) => Enumerable.Range(0, n).Select(i => Sprite.Blank(g + "_" + i)).ToArray();
    static DicGrafico Dic() => new GameObject("DicGrafico").AddComponent<DicGrafico>();
    /// <summary>
    /// Single throws if the name is missing from the catalogue or appears twice.
    /// </summary>
    ItemIndividual Item(string n) => md.obtenerItemsCompra().Single(i => i.Nombre == n);

    [Fact]
    public void Monedas_PrimeraLecturaDa100YSeGuarda_ActualizarSoloConClave()
    {
        md.actualizarMonedas(50); // no key yet: balance set to 0, amount dropped
        Assert.Equal(0, PlayerPrefs.GetInt("Monedas"));
        PlayerPrefs.DeleteKey("Monedas");
        // With the key deleted, the first read returns 100 and stores it.
        Assert.Equal(100, md.obtenerMonedas());
        Assert.Equal(100, PlayerPrefs.GetInt("Monedas"));
        md.actualizarMonedas(250);
        Assert.Equal(250, md.obtenerMonedas());
    }

    [Fact]
    public void Catalogo_SeConstruyeDeDicGrafico_SeGuardaYSeReleeDespues()
    {
        var dic = Dic();
        dic.cabelloFrenteCompra = S("cabelloFrenteCompra", 2);
        dic.pielCompra = S("pielCompra", 1);
        var items = md.obtenerItemsCompra();
        // The catalogue lists piel before cabelloFrente whatever order the sprites were set in. It
        // prices the piel item at 100 and the cabelloFrente items at 300, and numbers Indice
        // within each category.
        Assert.Equal(new[] { "pielCompra_0", "cabelloFrenteCompra_0", "cabelloFrenteCompra_1" }, items.Select(i => i.Nombre));
        Assert.Equal(new[] { 100, 300, 300 }, items.Select(i => i.Precio));
        Assert.Equal(new[] { 0, 0, 1 }, items.Select(i => i.Indice));
        Assert.All(items, i => Assert.False(i.Disponible));
        Assert.True(PlayerPrefs.HasKey("itemsCompra"));

        // Later sprites don't change the stored catalogue.
        dic.pielCompra = S("pielCompra", 5);
        Assert.Equal(3, md.obtenerItemsCompra().Count);

        // Setting one item touches only that item: cabelloFrenteCompra_0 stays unavailable.
        md.actualizarItemCompra("cabelloFrenteCompra_1", true);
        Assert.True(Item("cabelloFrenteCompra_1").Disponible);
        Assert.False(Item("cabelloFrenteCompra_0").Disponible);
        md.actualizarItemCompra("cabelloFrenteCompra_1", false);
        Assert.False(Item("cabelloFrenteCompra_1").Disponible);
    }

    [Fact]
    public void Paquetes_22_ComprarActualizaPaqueteYSusItems()
    {
        var dic = Dic(); // enough sprites for every item named by paquete_bendas
        dic.zapatosCompra = S("zapatosCompra", 12);
        dic.vestidoCompra = S("vestidoCompra", 18);
        dic.sueterCompra = S("sueterCompra", 3);
        dic.camisetaCompra = S("camisetaCompra", 11);
        dic.gorroCompra = S("gorroCompra", 11);
        dic.collarCompra = S("collarCompra", 5);
        dic.pantalonesCompra = S("pantalonesCompra", 5);

        // Before obtenerPaquetes runs, no pack is stored and obtenerPaquete gives null.
        Assert.Null(md.obtenerPaquete("paquete_bendas"));
        var paquetes = md.obtenerPaquetes();
        Assert.Equal(22, paquetes.Count);
        // The packs come in the order of IAPController.PAQUETES.
        Assert.Equal(IAPController.PAQUETES, paquetes.Select(p => p.IdCompraGooglePlay));
        Assert.False(md.obtenerPaquete("paquete_bendas").Comprado);

        md.actualizarPaqueteComprado("paquete_bendas", true);
        var bendas = md.obtenerPaquete("paquete_bendas");
        Assert.True(bendas.Comprado);
        Assert.False(md.obtenerPaquete("paquete_cartas").Comprado);
        var comprados = md.obtenerItemsCompra().Where(i => i.Disponible).Select(i => i.Nombre);
        // Buying the pack makes exactly its items available and no others, so zapatosCompra_0
        // stays unavailable.
        Assert.Equal(bendas.ListaItemsIndividuales.OrderBy(n => n), comprados.OrderBy(n => n));
        Assert.False(Item("zapatosCompra_0").Disponible);
    }

    [Fact]
    public void Personajes_GuardarListarCargarBorrar()
    {
        Assert.Empty(md.ObtenerPersonajes());
        md.guardar(new Personaje { Name = "Ana", Edad = "7" }, "Ana");
        md.guardar(new Personaje { Name = "Bea" }, "Bea");
        // Saving Ana again overwrites her: the list keeps one Ana, in first-save order, and Edad
        // reads 8.
        md.guardar(new Personaje { Name = "Ana", Edad = "8" }, "Ana");
        Assert.Equal(new[] { "Ana", "Bea" }, md.ObtenerPersonajes());
        Assert.Equal("8", md.Cargar("Ana").Edad);
        Assert.Null(md.Cargar("Nadie"));

        md.borrar("Ana");
        Assert.Null(md.Cargar("Ana"));
        // Deleting also removes the PlayerPrefs key named after the character.
        Assert.False(PlayerPrefs.HasKey("Ana"));
        Assert.Equal(new[] { "Bea" }, md.ObtenerPersonajes());
        Assert.Equal("Bea", md.Cargar("Bea").Name);
    }

    [Fact]
    public void Contadores_AnunciosEIndiceDeFotos()
    {
        Assert.Equal(0, md.obtenerAnuncios());
        md.actualizarAnuncios();
        md.actualizarAnuncios();
        Assert.Equal(2, md.obtenerAnuncios());
        md.resetearAnuncios();
        Assert.Equal(0, md.obtenerAnuncios());

        Assert.Equal(0, md.ObtenerIndiceFotos());
        // The first read creates the fotosPersonajes key.
        Assert.True(PlayerPrefs.HasKey("fotosPersonajes"));
        md.aumentarIndiceFotos(5);
        Assert.Equal(5, md.ObtenerIndiceFotos());
        md.aumentarIndiceFotos(3); // stored as given, not added
        Assert.Equal(3, md.ObtenerIndiceFotos());
    }

    [Fact]
    public void Helper_PersonajeIdaYVuelta_DocumentoMalFormadoLanza()
    {
        var p = new Personaje
        {
            Name = "Eva", Edad = "9", Gustos = "gatos", Disgustos = "lluvia", Resumen = "hola",
            Elementos = new List<Elemento> { new Elemento("piel_2", new Color(0.5f, 0.25f, 1f, 0.75f), "piel", true) },
            ObjetosD = new List<ObjetoDragable> { new ObjetoDragable(1.5f, -2f, "estrella"), new ObjetoDragableLetra(3f, 4f, "letra", "Arial", "Hola", 24) },
        };
        // Round-trips through the XML string. The list keeps each element's runtime type, so the
        // second element comes back as ObjetoDragableLetra.
        var q = Helper.Deserialize<Personaje>(Helper.Serialize(p));
        Assert.Equal(new[] { "Eva", "9", "gatos", "lluvia", "hola" }, new[] { q.Name, q.Edad, q.Gustos, q.Disgustos, q.Resumen });
        var e = Assert.Single(q.Elementos);
        Assert.Equal(("piel_2", "piel", true), (e.Nombre, e.Categoria, e.Rotado));
        Assert.Equal(new Color(0.5f, 0.25f, 1f, 0.75f), e.Color);
        Assert.Equal(2, q.ObjetosD.Count);
        Assert.IsType<ObjetoDragable>(q.ObjetosD[0]);
        Assert.Equal((1.5f, -2f, "estrella"), (q.ObjetosD[0].X, q.ObjetosD[0].Y, q.ObjetosD[0].Name));
        var l = Assert.IsType<ObjetoDragableLetra>(q.ObjetosD[1]);
        Assert.Equal((3f, 4f, "letra", "Arial", "Hola", 24), (l.X, l.Y, l.Name, l.TipoLetra, l.Texto, l.Tamano));

        // The Name element is never closed, so the document is malformed and Deserialize throws
        // InvalidOperationException.
        Assert.Throws<InvalidOperationException>(() => Helper.Deserialize<Personaje>("<Personaje><Name>x</Personaje>"));
    }

    [Fact]
    public void Moneda_AgregarYQuitarSoloLoQueAlcanza()
    {
        var cc = CurrencyController.Instance;
        // The balance starts at the 100 given by a first read, so adding 20 gives 120.
        cc.AddCurrency(20);
        Assert.Equal(120, md.obtenerMonedas());
        // Removing more than the balance returns false and leaves it unchanged; removing exactly
        // all of it succeeds.
        Assert.False(cc.RemoveCurrency(121));
        Assert.Equal(120, md.obtenerMonedas());
        Assert.True(cc.RemoveCurrency(120));
        Assert.Equal(0, md.obtenerMonedas());
        // A negative amount is accepted and adds: 0 - (-30) leaves 30.
        Assert.True(cc.RemoveCurrency(-30));
        Assert.Equal(30, md.obtenerMonedas());
    }

    [Fact]
    public void Cofre_GratisCadaVeinticuatroHoras()
    {
        var chest = new GameObject("Chest").AddComponent<ChestScript>();
        // Set to -1 so the assertion after the frame shows that the update wrote 0.
        chest.precioReal = -1;
        EngineLoop.Frame();
        Assert.True(chest.Freechest);
        Assert.Equal(0, chest.precioReal);

        long antes = DateTime.Now.Ticks;
        chest.clickButton();
        // clickButton saves the current DateTime.Now.Ticks as a string under Chest_Controller;
        // InRange bounds it by readings taken before and after.
        long guardado = long.Parse(PlayerPrefs.GetString("Chest_Controller"));
        Assert.InRange(guardado, antes, DateTime.Now.Ticks);
        Assert.Equal(30, chest.precioReal);
        EngineLoop.Frame();
        Assert.False(chest.Freechest);
        Assert.Equal(30, chest.precioReal);

        // A save 25 hours old makes the chest free again at price 0, while one 23 hours old keeps
        // it at 30, so the cutoff lies between the two.
        md.actualizarCofre(DateTime.Now.AddHours(-25).Ticks.ToString());
        EngineLoop.Frame();
        Assert.True(chest.Freechest);
        Assert.Equal(0, chest.precioReal);

        md.actualizarCofre(DateTime.Now.AddHours(-23).Ticks.ToString());
        EngineLoop.Frame();
        Assert.False(chest.Freechest);
        Assert.Equal(30, chest.precioReal);
    }
}

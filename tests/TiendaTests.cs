// The store: tabs and item pages, buying items with coins, packs through IAP, restoring
// packs from the store's receipts, the chest, rewarded ads and coin purchases.
using System;
using System.Linq;
using UnityEngine;
using UnityEngine.Purchasing;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using Xunit;

public class TiendaTests : Escena
{
    static ManejadorDatos Datos => ManejadorDatos.Instance;
    /// <summary>
    /// Single throws if the item is missing from the catalogue or listed twice.
    /// </summary>
    static bool Tiene(string item) => Datos.obtenerItemsCompra().Single(i => i.Nombre == item).Disponible;
    static string[] Pack(string id) => Datos.obtenerPaquete(id).ListaItemsIndividuales;
    /// <summary>
    /// Returns the text of the named child under padre, found with Transform.Find.
    /// </summary>
    static string Hijo(string padre, string hijo) => Objeto(padre).transform.Find(hijo).GetComponent<Text>().text;
    /// <summary>
    /// Returns the sprite name of slot i's image, or null when it has no sprite.
    /// </summary>
    static string Slot(int i) => Objeto("panelItem" + i).transform.Find("imgItem").GetComponent<Image>().sprite?.name;
    static int Propios => Datos.obtenerItemsCompra().Count(i => i.Disponible);
    static string[] SinComprar => Datos.obtenerItemsCompra().Where(i => !i.Disponible).Select(i => i.Nombre).ToArray();

    void Tienda(string pestaña) { AlJuego(); Ejecutar("click btnTienda", "click btnTab" + pestaña); }

    // The category's options panel lists the item as owned.
    void EnOpciones(string item) { Ejecutar("click Btn" + item.Substring(0, item.IndexOf("Compra"))); Assert.NotNull(Objeto(item)); }

    /// <summary>
    /// The path picks the buy button inside that pack's panel; wait 0.1 lets the purchase result
    /// arrive.
    /// </summary>
    void ComprarPack(string id) => Ejecutar("click panelPack_" + id + "/btnComprar", "wait 0.1");

    [Fact]
    public void Tienda_PestañasPanelYPaginas()
    {
        AlJuego();
        Ejecutar("click btnTienda");
        // Opening the store hides the character field. Each tab then shows its own section and
        // hides the other two.
        Assert.False(Activo("campoPersonaje"));
        Assert.True(Activo("tienda"));
        Ejecutar("click btnTabPacks");
        Assert.True(Activo("pack")); Assert.False(Activo("cofre")); Assert.False(Activo("items")); Assert.False(Activo("btnsItems"));
        Ejecutar("click btnTabCofre");
        Assert.True(Activo("cofre")); Assert.False(Activo("pack")); Assert.False(Activo("items"));
        Ejecutar("click btnTabItems");
        Assert.True(Activo("items")); Assert.True(Activo("btnsItems")); Assert.False(Activo("cofre")); Assert.False(Activo("pack"));
        Ejecutar("click btnPanelTienda");
        Assert.False(Activo("panelTienda"));
        Ejecutar("click btnPanelTienda");
        Assert.True(Activo("panelTienda"));

        var items = Datos.obtenerItemsCompra();
        // A page holds 25 slots. Each shows its item's price on btnComprar and the sprite named
        // Categoria + "Compra_" + Indice, so piel and 0 give pielCompra_0.
        for (int i = 0; i < 25; i++)
        {
            Assert.Equal(items[i].Precio + "", Hijo("panelItem" + i, "btnComprar"));
            Assert.Equal(items[i].Categoria + "Compra_" + items[i].Indice, Slot(i));
        }
        // Pressing left on the first page stays there; pressing right moves slot 0 to item 25.
        Ejecutar("click btnIzquierda");
        Assert.Equal(items[0].Nombre, Slot(0));
        Ejecutar("click btnDerecha");
        Assert.Equal(items[25].Nombre, Slot(0));
        Assert.Equal(items[25].Precio + "", Hijo("panelItem0", "btnComprar"));
        Ejecutar("click btnIzquierda");
        Assert.Equal(items[0].Nombre, Slot(0));

        // Past the last page the view stays on it; one step left is the page before.
        int ultima = (items.Count - 1) / 25;
        for (int i = 0; i < 20; i++)
            Ejecutar("click btnDerecha");
        Assert.Equal(items[25 * ultima].Nombre, Slot(0));
        Assert.False(Activo("panelItem" + (items.Count - 25 * ultima)));
        Ejecutar("click btnIzquierda");
        Assert.Equal(items[25 * (ultima - 1)].Nombre, Slot(0));
    }

    [Fact]
    public void Item_SeCompraConMonedas_YSinMonedasNoCambiaNada()
    {
        Tienda("Items");
        string[] antes = SinComprar;
        // The first unowned cabelloFrente item costs 300, more than the starting 100 coins.
        int caro = Array.FindIndex(antes, n => n.StartsWith("cabelloFrenteCompra_"));
        Assert.Equal("300", Hijo("panelItem" + caro, "btnComprar"));
        // The purchase is refused with a message, and coins and ownership stay as they were.
        Ejecutar("click panelItem" + caro, "click btnConfirmar");
        Assert.Equal("你没有足够的金币购买这个物品.", Hijo("panelConfirmar", "texto2"));
        Assert.Equal(100, Monedas);
        Assert.False(Tiene(antes[caro]));
        Ejecutar("click btnCerrarConfirmar", "wait 0.1");

        // Slot 0 holds the first unowned item, which costs exactly the 100 coins. Once bought it
        // leaves the page, so every later item moves up one slot.
        Ejecutar("click panelItem0");
        Assert.True(Activo("panelConfirmar"));
        Ejecutar("click btnConfirmar");
        Assert.Equal(0, Monedas);
        Assert.True(Tiene(antes[0]));
        Assert.False(Activo("panelConfirmar"));
        Assert.Equal(antes[1], Slot(0));
        Assert.Equal(antes.Skip(1), SinComprar);

        Ejecutar("click panelItem0", "click btnConfirmar");
        Assert.Equal("你没有足够的金币购买这个物品.", Hijo("panelConfirmar", "texto2"));
        Assert.Equal(0, Monedas);
        Assert.False(Tiene(antes[1]));
        EnOpciones(antes[0]);
    }

    [Fact]
    public void Paquete_SinPagoSeQueda_PagadoSeEntrega()
    {
        Tienda("Packs");
        // The first btnComprar found belongs to paquete_bendas, as the printed decline shows. A
        // declined purchase keeps the panel and grants nothing.
        string salida = Ejecutar("click btnComprar", "wait 0.1");
        Assert.Contains("Purchase declined: paquete_bendas", salida);
        Assert.NotNull(Objeto("panelPack_paquete_bendas"));
        Assert.False(Datos.obtenerPaquete("paquete_bendas").Comprado);
        Assert.All(Pack("paquete_bendas"), i => Assert.False(Tiene(i)));

        // Once the id is in StoreStandIn.PaidPurchases the purchase succeeds: the pack panel is
        // destroyed and each item shows in its category's options.
        StoreStandIn.PaidPurchases.Add("paquete_bendas");
        ComprarPack("paquete_bendas");
        Assert.Null(Objeto("panelPack_paquete_bendas"));
        Assert.True(Datos.obtenerPaquete("paquete_bendas").Comprado);
        Assert.All(Pack("paquete_bendas"), i => Assert.True(Tiene(i)));
        foreach (string item in Pack("paquete_bendas"))
            EnOpciones(item);

        // Both packs hold calcetinesCompra_0.
        StoreStandIn.PaidPurchases.UnionWith(new[] { "paquete_cartas", "paquete_fairykey" });
        ComprarPack("paquete_cartas");
        ComprarPack("paquete_fairykey");
        Assert.True(Datos.obtenerPaquete("paquete_cartas").Comprado);
        Assert.True(Datos.obtenerPaquete("paquete_fairykey").Comprado);
        // fairykey still completes even though its shared item is already owned from cartas.
        Assert.All(Pack("paquete_fairykey"), i => Assert.True(Tiene(i)));
    }

    [Fact]
    public void Restaurar_ConReciboEntrega_SinReciboDevuelve()
    {
        // Cartas and fairykey share calcetinesCompra_0; zombie comes after them in PAQUETES.
        string[] devueltos = { "paquete_bendas", "paquete_cartas", "paquete_fairykey", "paquete_zombie" };
        // The receipts are set before the game starts, so the packs they name are granted on
        // entering it.
        StoreStandIn.Receipts.UnionWith(new[] { "paquete_sirena", "paquete_cartas", "paquete_fairykey", "paquete_zombie" });
        AlJuego();
        Assert.True(Datos.obtenerPaquete("paquete_sirena").Comprado);
        Assert.All(Pack("paquete_sirena"), i => Assert.True(Tiene(i)));
        Assert.Null(Objeto("panelPack_paquete_sirena"));
        EnOpciones("pielCompra_0");

        // Marked bought without a receipt: taken back when the game starts again.
        Datos.actualizarPaqueteComprado("paquete_bendas", true);
        // The receipts of all four are dropped and one for paquete_punk is added; the start scene
        // is then loaded again so the purchases are checked on the way back in.
        StoreStandIn.Receipts.ExceptWith(devueltos);
        StoreStandIn.Receipts.Add("paquete_punk");
        SceneManager.LoadScene("Start");
        Ejecutar("wait 0.1");
        AlJuego();
        // Each of the four loses its flag and its items, including paquete_bendas, which never had
        // a receipt.
        Assert.All(devueltos, p => Assert.False(Datos.obtenerPaquete(p).Comprado));
        Assert.All(devueltos.SelectMany(Pack), i => Assert.False(Tiene(i)));
        Assert.DoesNotContain(Activos, t => t.name.StartsWith("ScrollRectOpciones"));
        Ejecutar("click Btnzapatos");
        Assert.Null(Objeto("zapatosCompra_10"));
        // paquete_sirena keeps its receipt and stays bought, and paquete_punk is granted from its
        // new one.
        Assert.True(Datos.obtenerPaquete("paquete_sirena").Comprado);
        Assert.True(Datos.obtenerPaquete("paquete_punk").Comprado);
    }

    [Fact]
    public void Cofre_GratisLuego30_SinMonedasSeCierra()
    {
        Tienda("Cofre");
        // The first opening is free: the price is 0 before it and 30 after, and the coins stay at
        // 100 or more.
        Assert.Equal(0, ChestScript.Instance.precioReal);
        Ejecutar("click btnAbrirCofre", "wait 1.1");
        Assert.True(Activo("panelCofre"));
        Assert.Equal("恭喜你!", Hijo("panelCofre", "texto1"));
        Assert.StartsWith("你", Hijo("panelCofre", "texto2"));
        Assert.NotNull(SpriteDe("ImageChest"));
        Assert.True(Monedas >= 100);
        Assert.Equal(30, ChestScript.Instance.precioReal);
        // The opening time saved under Chest_Controller is less than a minute old.
        Assert.True(DateTime.Now.Ticks - long.Parse(PlayerPrefs.GetString("Chest_Controller")) < TimeSpan.TicksPerMinute);

        Ejecutar("click btnCerrarCofre", "wait 0.1");
        int antes = Monedas, propios = Propios;
        Ejecutar("click btnAbrirCofre", "wait 1.1");
        Assert.True(Activo("panelCofre"));
        Assert.False(Activo("btnAdCofre"));
        // The paid opening costs 30, so the prize is the change plus 30: coins going from 140 to
        // 150 give 40. A prize of 0 coins must instead add one owned item.
        int premio = Monedas - antes + 30;
        Assert.True(new[] { 10, 30, 40, 60 }.Contains(premio) || premio == 0 && Propios == propios + 1, "premio " + premio);

        Ejecutar("click btnCerrarCofre", "wait 0.1");
        // With 0 coins the paid opening is refused, the chest animator gets isClose and the
        // balance stays at 0.
        PlayerPrefs.SetInt("Monedas", 0);
        Ejecutar("click btnAbrirCofre", "wait 1.1");
        Assert.True(Activo("panelConfirmacion"));
        Assert.Equal("你没有足够的金币!", Hijo("panelConfirmacion", "texto2"));
        Assert.Equal("isClose", Objeto("cofre1").GetComponent<Animator>().lastTrigger);
        Assert.Equal(0, Monedas);
    }

    [Fact]
    public void Anuncios_CincoAlDiaDan8_ElDelCofreAbreUnoGratis()
    {
        Tienda("Cofre");
        Ejecutar("click btnAbrirCofre", "wait 1.1");
        Assert.True(Activo("btnAdCofre"));
        int antes = Monedas, propios = Propios;
        // The ad first adds 30, the chest's price, so after the opening the change from antes is
        // the prize alone.
        Ejecutar("click btnAdCofre", "wait 0.1");
        Assert.Equal(antes + 30, Monedas);
        Ejecutar("wait 1.1");
        Assert.True(Activo("panelCofre"));
        int premio = Monedas - antes;
        Assert.True(new[] { 10, 30, 40, 60 }.Contains(premio) || premio == 0 && Propios == propios + 1, "premio " + premio);
        Ejecutar("click btnCerrarCofre", "wait 0.1");

        antes = Monedas;
        // Each of the first five coin ads adds 8 and raises the stored count by one. The sixth
        // adds nothing, leaving 40 in all, and shows a come-back notice.
        for (int i = 1; i <= 5; i++)
        {
            Ejecutar("click btnAdMonedas", "wait 0.1");
            Assert.Equal(antes + 8 * i, Monedas);
            Assert.Equal(i, PlayerPrefs.GetInt("anuncios__disponibles"));
        }
        Ejecutar("click btnAdMonedas", "wait 0.1");
        Assert.Equal(antes + 40, Monedas);
        Assert.True(Activo("panelConfirmacion"));
        Assert.Equal("Comeback tomorrow!", Hijo("panelConfirmacion", "texto1"));
        Assert.StartsWith("Time left: ", Hijo("panelConfirmacion", "texto2"));
    }

    [Fact]
    public void CompraExitosa_SumaMonedas()
    {
        AlJuego();
        // The amount is added to the 100 coins a first read gives: 100 + 250 = 350.
        Objeto("StoreController").GetComponent<StoreController>().CompraExitosa(250);
        Assert.Equal(350, Monedas);
    }
}

// The start scene's jobs, driven through the example's commands.
using System.Linq;
using System.Text.RegularExpressions;
using UnityEngine;
using Xunit;

public class InicioTests : Escena
{
    /// <summary>
    /// Looked up on every access, so after a return to the start scene it finds whichever
    /// introController exists then.
    /// </summary>
    private static introScript Intro => Objeto("introController").GetComponent<introScript>();

    [Fact]
    public void Intro_MuestraElLogoYLuegoLaMusica_AlVolverQuedaUnSoloReproductor()
    {
        Assert.True(Activo("LogoPanel"));
        Assert.False(Intro.ad.isPlaying);
        Ejecutar("wait 2.1");
        Assert.False(Activo("LogoPanel"));
        Assert.True(Intro.ad.isPlaying);

        AlJuego();
        // Goes back from the game to the start scene through the menu's exit confirmation.
        Ejecutar("click btnMenu", "click btnSalir", "click btnConfirmar", "wait 0.1");
        Assert.NotNull(Objeto("CanvasInicio"));
        Assert.Single(EngineLoop.Roots(), r => r.name == "introController");
        Assert.True(Intro.ad.isPlaying);
        Assert.DoesNotContain(Activos, t => t.name == "LogoPanel");
        // Salida holds all output since the test began, so a single match means the permission was
        // asked once across both visits to the start scene.
        Assert.Single(Regex.Matches(Salida, "Permission asked: android.permission.WRITE_EXTERNAL_STORAGE"));
    }

    [Fact]
    public void Menu_AbreYCierra_SonidoCambiaSuEtiqueta_SalirTermina()
    {
        Ejecutar("wait 2.1", "click btnMenu");
        Assert.True(Activo("panelMenu"));
        Ejecutar("click btnSonido");
        Assert.False(Intro.ad.isPlaying);
        // The label names what the next click does: with the music just stopped, it reads SOUND
        // ON.
        Assert.Equal("SOUND ON", Texto("TextS"));
        Assert.False(Activo("panelMenu"));
        Ejecutar("click btnMenu", "click btnSonido");
        Assert.True(Intro.ad.isPlaying);
        Assert.Equal("SOUND OFF", Texto("TextS"));
        // Clicking btnMenu twice opens the menu and then closes it.
        Ejecutar("click btnMenu", "click btnMenu");
        Assert.False(Activo("panelMenu"));

        // Terminado stays false until btnSalir is pressed from the menu.
        Assert.False(consola.Terminado);
        Ejecutar("click btnMenu", "click btnSalir");
        Assert.True(consola.Terminado);
    }

    [Fact]
    public void Enlaces_AbrenSusDirecciones()
    {
        Assert.Contains("OpenURL: https://developer.example/app", Ejecutar("click btnPolitica"));
        Assert.Contains("OpenURL: https://developer.example/app", Ejecutar("click btnCalificar"));
    }

    [Fact]
    public void Jugar_LaCargaSigueAlJuegoYSusScriptsArrancan()
    {
        Ejecutar("click btnJugar");
        Assert.Equal("0%", Texto("TextoPorcentaje"));
        // After 0.04 seconds the load reports a quarter: the label shows 25% and the bar's
        // fillAmount is 0.25.
        Ejecutar("wait 0.04");
        Assert.Equal("25%", Texto("TextoPorcentaje"));
        Assert.Equal(0.25f, Objeto("BarraCarga").GetComponent<UnityEngine.UI.Image>().fillAmount);
        Ejecutar("wait 0.2");
        // Once loading finishes, the start canvas is gone and the game scene's scripts have set
        // their instances.
        Assert.Null(Objeto("CanvasInicio"));
        Assert.Equal(28, Objeto("PanelPartes").transform.childCount);
        Assert.NotNull(StoreControl.Instance);
        Assert.NotNull(ChestScript.Instance);
        Assert.NotNull(BotonPanelPartes.Instance);
        Assert.NotNull(LoadingAnim2.me);
        // 22 matches the pack count checked in ReglasTests.
        Assert.Equal(22, Objeto("PanelPacks").transform.childCount);
        Assert.Empty(excepciones);
    }
}

// What every scene test shares: a new world with its own saved data, the example's scenes loaded
// from "Start", the player's commands (the example's Consola) and what they printed.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public abstract class Escena : IDisposable
{
    protected readonly Consola consola = new Consola();
    protected readonly List<string> excepciones = new List<string>();
    /// <summary>
    /// Captures everything written to Console during the test; Ejecutar and Salida read it back.
    /// </summary>
    private readonly StringWriter salida = new StringWriter();
    /// <summary>
    /// This is read as a field initializer, so it is the writer in place before the constructor's
    /// Console.SetOut, and Dispose puts it back.
    /// </summary>
    private readonly TextWriter anterior = Console.Out;
    /// <summary>
    /// Each instance gets a fresh folder, which keeps every test's saved data apart; Dispose
    /// deletes it.
    /// </summary>
    private readonly string carpeta = Path.Combine(Path.GetTempPath(), "escena-" + Guid.NewGuid());

    protected Escena()
    {
        EngineLoop.Reset();
        Application.persistentDataPath = carpeta;
        // Cleared so that no ManejadorDatos left by an earlier test carries over into this one.
        ManejadorDatos.instance = null;
        Application.logMessageReceived += Registrar;
        Console.SetOut(salida);
        Escenas.Registrar();
        consola.Iniciar();
    }

    private void Registrar(string mensaje, string pila, LogType tipo)
    {
        // Only exceptions are kept. Dispose asserts the list is empty, so a logged exception fails
        // the test even when its own assertions pass.
        if (tipo == LogType.Exception)
            excepciones.Add(mensaje + pila);
    }

    /// <summary>Runs the commands and returns what they printed.</summary>
    protected string Ejecutar(params string[] lineas)
    {
        // Takes the output length before the commands run. With 120 characters already written,
        // Substring(120) returns only what these commands printed.
        int desde = salida.GetStringBuilder().Length;
        foreach (string l in lineas)
            consola.Ejecutar(l);
        return salida.ToString().Substring(desde);
    }

    protected string Salida => salida.ToString();

    protected void AlJuego() => Ejecutar("click btnJugar", "wait 1");

    protected static GameObject Objeto(string nombre) => Consola.Buscar(nombre);
    protected static bool Activo(string nombre) => Objeto(nombre).activeInHierarchy;
    protected static IEnumerable<Transform> Activos => EngineLoop.Roots().SelectMany(r => r.GetComponentsInChildren<Transform>());
    /// <summary>
    /// includeInactive is true, so text on an inactive child is still found.
    /// </summary>
    protected static string Texto(string nombre) => Objeto(nombre).GetComponentInChildren<Text>(true).text;
    protected static string SpriteDe(string nombre) => Objeto(nombre).GetComponent<Image>().sprite?.name;
    protected static int Monedas => PlayerPrefs.GetInt("Monedas");
    protected static string Carpeta(params string[] partes) => Path.Combine(new[] { Application.persistentDataPath }.Concat(partes).ToArray());

    public void Dispose()
    {
        Application.logMessageReceived -= Registrar;
        Console.SetOut(anterior);
        EngineLoop.Reset();
        if (Directory.Exists(carpeta))
            Directory.Delete(carpeta, true);
        // Checked last, after cleanup, so a failure here still leaves Console restored and the
        // folder deleted.
        Assert.Empty(excepciones);
    }
}

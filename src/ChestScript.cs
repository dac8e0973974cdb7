using System;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// The chest of the store. One chest a day is free: the time of the last free chest is kept as
/// DateTime ticks through ManejadorDatos, and "0" (nothing stored yet) makes the first one free.
/// </summary>
public class ChestScript : MonoBehaviour
{
    public int precioReal;
    public bool Freechest;
    public GameObject adButton;
    public Text textoAdd;
    static ChestScript instance;
    public static ChestScript Instance { get => instance; set => instance = value; }

    //Precio del cofre cuando no es gratis
    public static int precioCofre = 30;

    void Awake()
    {
        instance = this;
    }

    // Update is called once per frame
    void Update()
    {
        long ultimoCofre = long.Parse(ManejadorDatos.Instance.obtenerCofre());
        // Gratis cuando han pasado 24 horas o mas desde el ultimo cofre gratis
        Freechest = DateTime.Now.Ticks - ultimoCofre >= TimeSpan.TicksPerDay;
        precioReal = Freechest ? 0 : precioCofre;
    }

    /// <summary>
    /// Uses up the free chest: the current time is stored, so the next one is free 24 hours later.
    /// </summary>
    public void clickButton()
    {
        ManejadorDatos.Instance.actualizarCofre(DateTime.Now.Ticks.ToString());
        Freechest = false;
        precioReal = precioCofre;
    }
}

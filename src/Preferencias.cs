/*
 * Groups an ad count, a wait time string and a language as private fields.
 */
using UnityEngine;

public class Preferencias
{
    private int anunciosVistos;
    private string tiempoEspera;
    private string idioma;


    public Preferencias() { }


}

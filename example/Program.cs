// The example: does Unity's part for the game's scripts. It registers the scenes, loads "Start" and
// runs one frame after each command read from standard input (see Consola).
using System;

public static class Program
{
    public static void Main()
    {
        Escenas.Registrar();
        var consola = new Consola();
        consola.Iniciar();
        string linea;
        while (!consola.Terminado && (linea = Console.ReadLine()) != null)
            consola.Ejecutar(linea);
        if (!consola.Terminado)
            consola.Ejecutar("quit");
    }
}

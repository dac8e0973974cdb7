using System.Collections;
using System.IO;
using UnityEngine;

/* Clase para guardar capturas de pantalla y los iconos de los personajes en galeria.unity */
public class PNGUploader : MonoBehaviour
{
    /// <summary>
    /// Saves the screen as persistentDataPath/tipo/nombre.png at the end of the frame.
    /// </summary>
    public void capturarImagen(string tipo, string nombre)
    {
        StartCoroutine(GuardarPantalla(tipo, nombre, false));
    }

    /// <summary>
    /// Returns the icon saved under nombre as a sprite, or null when there is none.
    /// </summary>
    public Sprite colocarIcono(string nombre)
    {
        string ruta = Path.Combine(Application.persistentDataPath, "icon", nombre + ".png");

        if (!File.Exists(ruta))
        {
            return null;
        }

        byte[] bytes = File.ReadAllBytes(ruta);
        Texture2D tex = new Texture2D(2, 2);
        tex.LoadImage(bytes);
        return Sprite.Create(tex, new Rect(0, 0, tex.width, tex.height), new Vector2(0.5f, 0.5f));
    }

    //Guarda la pantalla y la comparte
    public void enviarImagen()
    {
        StartCoroutine(GuardarPantalla("share", "compartir", true));
    }

    /// <summary>
    /// Waits for the end of the frame so the whole screen is drawn, then writes it as a PNG. When
    /// compartir is true the written file is handed to the device.
    /// </summary>
    IEnumerator GuardarPantalla(string tipo, string nombre, bool compartir)
    {
        yield return new WaitForEndOfFrame();

        Texture2D tex = new Texture2D(Screen.width, Screen.height, TextureFormat.RGB24, false);
        tex.ReadPixels(new Rect(0, 0, Screen.width, Screen.height), 0, 0);
        tex.Apply();
        byte[] bytes = tex.EncodeToPNG();
        Destroy(tex);

        string carpeta = Path.Combine(Application.persistentDataPath, tipo);
        Directory.CreateDirectory(carpeta);
        string ruta = Path.Combine(carpeta, nombre + ".png");
        File.WriteAllBytes(ruta, bytes);

        if (compartir)
        {
            Application.OpenURL("file://" + ruta);
        }
    }
}

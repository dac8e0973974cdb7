// The player's commands, one frame after each:
//   click NAME          select the active object NAME (or PARENT/CHILD) and run its button's onClick
//   set NAME VALUE      the text of an InputField, the value of a Dropdown, a Toggle's isOn
//   touch PHASE X Y     one touch (began, moved, ended) at screen point X Y
//   drag X1 Y1 X2 Y2    a touch from one point to another in small steps
//   wait SECONDS        run frames for that long
//   show NAME           that object, active or not, and its children
//   prefs [KEY]         every PlayerPrefs key and value (or that one)
//   quit                Application.Quit
using System;
using System.Globalization;
using System.Linq;
using System.Text;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public class Consola
{
    private static readonly CultureInfo inv = CultureInfo.InvariantCulture;

    public bool Terminado { get; private set; }

    /// <summary>Loads the start scene and runs its first frame.</summary>
    public void Iniciar()
    {
        Application.quitting += () => Terminado = true;
        SceneManager.LoadScene("Start");
        EngineLoop.Frame();
        EngineLoop.Frame();
    }

    public void Ejecutar(string linea)
    {
        string[] p = linea.Trim().Split(' ', StringSplitOptions.RemoveEmptyEntries);
        if (p.Length == 0 || p[0].StartsWith("#"))
            return;
        switch (p[0])
        {
            case "click":
                Click(p[1]);
                break;
            case "set":
                Set(p[1], string.Join(" ", p.Skip(2)));
                break;
            case "touch":
                Enum.TryParse(p[1], true, out TouchPhase fase);
                EngineLoop.Frame(Toque(fase, F(p[2]), F(p[3])));
                break;
            case "drag":
                Arrastrar(F(p[1]), F(p[2]), F(p[3]), F(p[4]));
                break;
            case "wait":
                EngineLoop.Wait(F(p[1]));
                break;
            case "show":
                Mostrar(p[1]);
                EngineLoop.Frame();
                break;
            case "prefs":
                foreach (var par in PlayerPrefs.All().Where(k => p.Length < 2 || k.Key == p[1]))
                    Console.WriteLine(par.Key + " = " + par.Value);
                break;
            case "quit":
                Application.Quit();
                break;
            default:
                Console.WriteLine("unknown command: " + p[0]);
                break;
        }
    }

    private static float F(string s) => float.Parse(s, inv);

    private static Touch Toque(TouchPhase fase, float x, float y) => new Touch { phase = fase, position = new Vector2(x, y) };

    private static void Click(string nombre)
    {
        // Where several active objects share the name, the one with a button is clicked; "a/b" is
        // the child b of the active object a.
        string[] ruta = nombre.Split('/', 2);
        Button boton = ruta.Length == 2
            ? GameObject.Find(ruta[0])?.transform.Find(ruta[1])?.GetComponent<Button>()
            : EngineLoop.Roots().SelectMany(r => r.GetComponentsInChildren<Button>()).FirstOrDefault(b => b.name == nombre);
        if (boton == null)
        {
            Console.WriteLine(GameObject.Find(nombre) == null ? "no active object " + nombre : nombre + " is not a button");
            return;
        }
        EventSystem.current.SetSelectedGameObject(boton.gameObject);
        EngineLoop.Proteger(() => boton.onClick.Invoke());
        EngineLoop.Frame();
    }

    private static void Set(string nombre, string valor)
    {
        GameObject go = GameObject.Find(nombre);
        if (go == null)
            Console.WriteLine("no active object " + nombre);
        else if (go.GetComponent<InputField>() != null)
            go.GetComponent<InputField>().text = valor;
        else if (go.GetComponent<Dropdown>() != null)
            go.GetComponent<Dropdown>().value = int.Parse(valor, inv);
        else if (go.GetComponent<Toggle>() != null)
            go.GetComponent<Toggle>().isOn = bool.Parse(valor);
        else
            Console.WriteLine(nombre + " takes no value");
        EngineLoop.Frame();
    }

    private static void Arrastrar(float x1, float y1, float x2, float y2)
    {
        int pasos = Math.Max(1, (int)Math.Ceiling(Math.Sqrt((x2 - x1) * (x2 - x1) + (y2 - y1) * (y2 - y1)) / 10));
        EngineLoop.Frame(Toque(TouchPhase.Began, x1, y1));
        for (int i = 1; i <= pasos; i++)
            EngineLoop.Frame(Toque(TouchPhase.Moved, x1 + (x2 - x1) * i / pasos, y1 + (y2 - y1) * i / pasos));
        EngineLoop.Frame(Toque(TouchPhase.Ended, x2, y2));
    }

    /// <summary>The object with this name, the active one first, anywhere in the loaded scenes.</summary>
    public static GameObject Buscar(string nombre)
    {
        var todos = EngineLoop.Roots().SelectMany(r => r.GetComponentsInChildren<Transform>(true))
            .Select(t => t.gameObject).Where(go => go.name == nombre).ToList();
        return todos.FirstOrDefault(go => go.activeInHierarchy) ?? todos.FirstOrDefault();
    }

    private static void Mostrar(string nombre)
    {
        GameObject go = Buscar(nombre);
        if (go == null)
            Console.WriteLine("no object " + nombre);
        else
            Mostrar(go, 0);
    }

    private static void Mostrar(GameObject go, int nivel)
    {
        var l = new StringBuilder(new string(' ', nivel * 2)).Append(go.name);
        l.Append(go.activeSelf ? "" : " [inactive]");
        Vector3 pos = go.transform.position;
        if (pos.x != 0 || pos.y != 0)
            l.Append(" pos=").Append(pos);
        Text texto = go.GetComponent<Text>();
        if (texto != null)
            l.Append(" text=\"").Append(texto.text).Append('"').Append(texto.font == null ? "" : " font=" + texto.font.name + " size=" + texto.fontSize);
        InputField campo = go.GetComponent<InputField>();
        if (campo != null)
            l.Append(" input=\"").Append(campo.text).Append('"');
        Image imagen = go.GetComponent<Image>();
        if (imagen != null)
        {
            l.Append(" sprite=").Append(imagen.sprite == null ? "none" : imagen.sprite.name != "" ? imagen.sprite.name
                : "image " + imagen.sprite.texture.width + "x" + imagen.sprite.texture.height);
            if (imagen.color != Color.white)
                l.Append(" color=").Append(imagen.color);
            if (imagen.fillAmount != 1)
                l.Append(" fill=").Append(imagen.fillAmount.ToString(inv));
        }
        SpriteRenderer sr = go.GetComponent<SpriteRenderer>();
        if (sr != null)
            l.Append(" sprite=").Append(sr.sprite == null ? "none" : sr.sprite.name);
        if (go.GetComponent<Toggle>() != null)
            l.Append(" isOn=").Append(go.GetComponent<Toggle>().isOn);
        if (go.GetComponent<Dropdown>() != null)
            l.Append(" value=").Append(go.GetComponent<Dropdown>().value);
        if (go.GetComponent<AudioSource>() != null)
            l.Append(go.GetComponent<AudioSource>().isPlaying ? " playing" : " silent");
        Console.WriteLine(l.ToString());
        foreach (Transform hijo in go.transform)
            Mostrar(hijo.gameObject, nivel + 1);
    }
}

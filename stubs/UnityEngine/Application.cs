// Stand-in for Unity (no engine here): Application, Debug, PlayerPrefs (kept in memory, written to a
// file under persistentDataPath on Save and on Quit, read back on the next start), Screen and Resources
// (blank assets named after the files in the Resources folder copied beside the program).
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text.Json;
using System.Text.RegularExpressions;

namespace UnityEngine
{
    public enum LogType { Error, Assert, Warning, Log, Exception }

    public static class Application
    {
        private static string ruta;

        /// <summary>Set UNITY_PERSISTENT_DATA_PATH to choose the folder; the host may set it too.</summary>
        public static string persistentDataPath
        {
            get
            {
                // The default is a persistentData folder beside the program, unlike Unity, where
                // the path depends on the platform.
                ruta ??= Environment.GetEnvironmentVariable("UNITY_PERSISTENT_DATA_PATH")
                    ?? Path.Combine(AppContext.BaseDirectory, "persistentData");
                Directory.CreateDirectory(ruta);
                return ruta;
            }
            // Unity's persistentDataPath is read-only; here it can be set, and PlayerPrefs is then
            // read again from the new folder.
            set
            {
                ruta = value;
                PlayerPrefs.Recargar();
            }
        }

        /// <summary>
        /// Fixed at false here, unlike Unity, which gives true in the editor.
        /// </summary>
        public static bool isEditor => false;

        public static event Action quitting;
        public static event Action<string, string, LogType> logMessageReceived;

        /// <summary>The device opens the address; here it is printed.</summary>
        public static void OpenURL(string url) => Console.WriteLine("OpenURL: " + url);

        public static void Quit()
        {
            // The process keeps running here after Quit, unlike a Unity player, which closes.
            PlayerPrefs.Save();
            quitting?.Invoke();
        }

        internal static void Registrar(string mensaje, string pila, LogType tipo)
        {
            File.AppendAllText(Path.Combine(persistentDataPath, "Player.log"), $"[{tipo}] {mensaje}{Environment.NewLine}");
            if (tipo == LogType.Error || tipo == LogType.Exception)
                Console.Error.WriteLine($"{tipo}: {mensaje}{Environment.NewLine}{pila}");
            logMessageReceived?.Invoke(mensaje, pila, tipo);
        }
    }

    public static class Debug
    {
        public static void Log(object message) => Application.Registrar(message?.ToString(), "", LogType.Log);
        public static void LogError(object message) => Application.Registrar(message?.ToString(), Environment.StackTrace, LogType.Error);
        public static void LogException(Exception e) => Application.Registrar(e.GetType().Name + ": " + e.Message, e.StackTrace, LogType.Exception);
    }

    public static class PlayerPrefs
    {
        private static Dictionary<string, JsonElement> datos;

        /// <summary>
        /// Prefs live in this JSON file, unlike Unity, which keeps them in a platform store such as
        /// the Windows registry.
        /// </summary>
        private static string Archivo => Path.Combine(Application.persistentDataPath, "PlayerPrefs.json");

        private static Dictionary<string, JsonElement> Datos
        {
            get
            {
                if (datos == null)
                {
                    datos = File.Exists(Archivo)
                        ? JsonSerializer.Deserialize<Dictionary<string, JsonElement>>(File.ReadAllText(Archivo))
                        : new Dictionary<string, JsonElement>();
                }
                return datos;
            }
        }

        internal static void Recargar() => datos = null;

        public static bool HasKey(string key) => Datos.ContainsKey(key);
        public static void DeleteKey(string key) => Datos.Remove(key);
        public static void SetInt(string key, int value) => Datos[key] = JsonSerializer.SerializeToElement(value);
        public static void SetString(string key, string value) => Datos[key] = JsonSerializer.SerializeToElement(value);

        public static int GetInt(string key, int defaultValue = 0) =>
            Datos.TryGetValue(key, out JsonElement v) && v.ValueKind == JsonValueKind.Number && v.TryGetInt32(out int i) ? i : defaultValue;

        public static string GetString(string key, string defaultValue = "") =>
            Datos.TryGetValue(key, out JsonElement v) && v.ValueKind == JsonValueKind.String ? v.GetString() : defaultValue;

        public static void Save() =>
            File.WriteAllText(Archivo, JsonSerializer.Serialize(Datos, new JsonSerializerOptions { WriteIndented = true }));

        /// <summary>Every key with its value as text, in key order (for the host's listing).</summary>
        public static IEnumerable<KeyValuePair<string, string>> All() =>
            Datos.OrderBy(p => p.Key, StringComparer.Ordinal)
                .Select(p => new KeyValuePair<string, string>(p.Key, p.Value.ValueKind == JsonValueKind.String ? p.Value.GetString() : p.Value.GetRawText()));
    }

    public static class Screen
    {
        /// <summary>
        /// Settable and 1280 by 720 by default, unlike Unity, where width and height are read-only
        /// and give the real window size.
        /// </summary>
        public static int width { get; set; } = 1280;
        public static int height { get; set; } = 720;
    }

    public static class Resources
    {
        private static readonly Dictionary<string, Object> cargados = new Dictionary<string, Object>();

        private static string Raiz => Path.Combine(AppContext.BaseDirectory, "Resources");

        public static T Load<T>(string path) where T : Object
        {
            string dir = Path.Combine(Raiz, Path.GetDirectoryName(path) ?? "");
            string nombre = Path.GetFileName(path);
            if (!Directory.Exists(dir))
                return null;
            string archivo = Directory.GetFiles(dir).FirstOrDefault(f => Path.GetFileNameWithoutExtension(f) == nombre);
            if (archivo == null && Directory.Exists(Path.Combine(dir, nombre)))
                return LoadAll<T>(path).FirstOrDefault();
            return archivo == null ? null : Activo<T>(archivo);
        }

        /// <summary>Every asset in a folder (a sliced sheet), in the order of their numbers.</summary>
        public static T[] LoadAll<T>(string path) where T : Object
        {
            string dir = Path.Combine(Raiz, path);
            if (!Directory.Exists(dir))
            {
                T uno = Load<T>(path);
                return uno == null ? new T[0] : new[] { uno };
            }
            return Directory.GetFiles(dir)
                .OrderBy(f => Regex.Replace(Path.GetFileNameWithoutExtension(f), @"\d+", m => m.Value.PadLeft(10, '0')), StringComparer.Ordinal)
                .Select(Activo<T>).Where(a => a != null).ToArray();
        }

        private static T Activo<T>(string archivo) where T : Object
        {
            string clave = typeof(T).Name + ":" + archivo;
            if (!cargados.TryGetValue(clave, out Object obj) || obj == null)
            {
                string nombre = Path.GetFileNameWithoutExtension(archivo);
                // Only these three types load, as blank assets; any other gives null, unlike
                // Unity, which loads the real content of any asset type.
                if (typeof(T) == typeof(Sprite))
                    obj = Sprite.Blank(nombre);
                else if (typeof(T) == typeof(Font))
                    obj = new Font { name = nombre };
                else if (typeof(T) == typeof(Texture2D))
                    obj = new Texture2D(1, 1) { name = nombre };
                else
                    return null;
                cargados[clave] = obj;
            }
            return (T)obj;
        }
    }
}

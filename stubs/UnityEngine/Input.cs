// Stand-in for Unity (no engine here): touch input set by the host for one frame, a camera that maps
// screen points to world points one to one, box colliders with Physics2D.OverlapPoint and the
// OnCollisionEnter2D message, sprites, textures (a capture is a blank image, encoded as a real PNG),
// fonts, the sprite renderer, audio and the animator.
using System;
using System.Collections.Generic;
using System.IO;
using System.IO.Compression;
using System.Linq;

namespace UnityEngine
{
    public enum TouchPhase { Began, Moved, Stationary, Ended, Canceled }

    public struct Touch
    {
        public int fingerId { get; set; }
        public Vector2 position { get; set; }
        public TouchPhase phase { get; set; }
    }

    public static class Input
    {
        public static int touchCount => EngineLoop.toques.Length;
        public static Touch GetTouch(int index) => EngineLoop.toques[index];
    }

    public class Camera : Behaviour
    {
        public static Camera main =>
            GameObject.Activos().Where(go => go.tag == "MainCamera").Select(go => go.GetComponent<Camera>()).FirstOrDefault(c => c != null);

        public Vector3 ScreenToWorldPoint(Vector3 position) => new Vector3(position.x, position.y, 0);
    }

    public class Collider2D : Behaviour
    {
        public Vector2 offset;

        public virtual Bounds bounds => new Bounds(transform.position + offset, Vector3.zero);
    }

    public class BoxCollider2D : Collider2D
    {
        public Vector2 size = new Vector2(1, 1);

        public override Bounds bounds => new Bounds(transform.position + offset, size);
    }

    public class Collision2D
    {
        public Collision2D(Collider2D other) { collider = other; }

        public Collider2D collider { get; }
    }

    public static class Physics2D
    {
        /// <summary>The collider under the point; where several are, the nearest (lowest z), then the newest.</summary>
        public static Collider2D OverlapPoint(Vector2 point) =>
            GameObject.Activos().SelectMany(go => go.componentes.OfType<Collider2D>())
                .Where(c => !c.destruido && c.enabled && c.bounds.Contains(point))
                .Select((c, i) => (c, i)).OrderBy(p => p.c.transform.position.z).ThenByDescending(p => p.i)
                .Select(p => p.c).FirstOrDefault();
    }

    public enum TextureFormat { RGB24 = 3, RGBA32 = 4, ARGB32 = 5 }

    public class Texture2D : Object
    {
        public Texture2D(int width, int height) { this.width = width; this.height = height; }
        public Texture2D(int width, int height, TextureFormat textureFormat, bool mipChain) : this(width, height) { }

        public int width { get; private set; }
        public int height { get; private set; }

        /// <summary>There is no renderer: the pixels read from the screen are blank.</summary>
        public void ReadPixels(Rect source, int destX, int destY) { }

        public void Apply() { }

        /// <summary>A real PNG of the texture's size, every pixel black.</summary>
        public byte[] EncodeToPNG()
        {
            var salida = new MemoryStream();
            salida.Write(new byte[] { 137, 80, 78, 71, 13, 10, 26, 10 });
            byte[] cabecera = new byte[13];
            Escribir(cabecera, 0, (uint)width);
            Escribir(cabecera, 4, (uint)height);
            cabecera[8] = 8;
            cabecera[9] = 2;
            Bloque(salida, "IHDR", cabecera);
            var crudo = new MemoryStream();
            using (var z = new ZLibStream(crudo, CompressionLevel.Fastest, true))
            {
                byte[] fila = new byte[1 + width * 3];
                for (int y = 0; y < height; y++)
                    z.Write(fila);
            }
            Bloque(salida, "IDAT", crudo.ToArray());
            Bloque(salida, "IEND", new byte[0]);
            return salida.ToArray();
        }

        /// <summary>Reads the size of a PNG; false when the bytes are not one.</summary>
        public bool LoadImage(byte[] data)
        {
            if (data == null || data.Length < 24 || data[1] != 'P' || data[2] != 'N' || data[3] != 'G')
                return false;
            width = (data[16] << 24) | (data[17] << 16) | (data[18] << 8) | data[19];
            height = (data[20] << 24) | (data[21] << 16) | (data[22] << 8) | data[23];
            return true;
        }

        private static void Escribir(byte[] b, int i, uint v)
        {
            b[i] = (byte)(v >> 24);
            b[i + 1] = (byte)(v >> 16);
            b[i + 2] = (byte)(v >> 8);
            b[i + 3] = (byte)v;
        }

        private static uint Crc(byte[] datos)
        {
            uint c = 0xFFFFFFFF;
            foreach (byte b in datos)
            {
                c ^= b;
                for (int k = 0; k < 8; k++)
                    c = (c & 1) != 0 ? 0xEDB88320 ^ (c >> 1) : c >> 1;
            }
            return c ^ 0xFFFFFFFF;
        }

        private static void Bloque(Stream s, string tipo, byte[] datos)
        {
            byte[] n = new byte[4];
            Escribir(n, 0, (uint)datos.Length);
            s.Write(n);
            byte[] cuerpo = System.Text.Encoding.ASCII.GetBytes(tipo).Concat(datos).ToArray();
            s.Write(cuerpo);
            Escribir(n, 0, Crc(cuerpo));
            s.Write(n);
        }
    }

    public class Sprite : Object
    {
        public Texture2D texture { get; private set; }

        public static Sprite Create(Texture2D texture, Rect rect, Vector2 pivot) => new Sprite { texture = texture, name = texture?.name ?? "" };

        /// <summary>A blank sprite with this name (the host's placeholder art).</summary>
        public static Sprite Blank(string name) => new Sprite { texture = new Texture2D(1, 1), name = name };
    }

    public class Font : Object
    {
    }

    public class SpriteRenderer : Component
    {
        public Sprite sprite;
        public Color color = Color.white;
    }

    public class AudioSource : Behaviour
    {
        public bool isPlaying { get; private set; }

        public void Play() => isPlaying = true;
        public void Stop() => isPlaying = false;
    }

    public class Animator : Behaviour
    {
        private Dictionary<string, Action> clips = new Dictionary<string, Action>();

        /// <summary>The last trigger set.</summary>
        public string lastTrigger;

        /// <summary>The host's part (the animator controller): what a trigger's animation does to the scene.</summary>
        public void AddClip(string trigger, Action clip) => clips[trigger] = clip;

        public void SetTrigger(string name)
        {
            lastTrigger = name;
            if (clips.TryGetValue(name, out Action clip))
                clip();
        }
    }
}

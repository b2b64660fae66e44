// Stand-in for UnityEngine's assets and sound: Texture, Texture2D (keeps the image's bytes),
// TextureFormat, AudioClip, AudioSource (keeps each clip it played) and WWW, which reads local
// paths and file:// addresses at once.
using System;
using System.Collections.Generic;
using System.IO;

namespace UnityEngine
{
    public class Texture : Object { }

    public enum TextureFormat { RGB24, RGBA32, ARGB32, BGRA32 }

    public class Texture2D : Texture
    {
        public byte[] bytes;
        public Texture2D(int width, int height, TextureFormat format, bool mipmap) { name = "Texture2D"; }
        public bool LoadImage(byte[] data) { bytes = data; return data != null && data.Length > 0; }
    }

    public class AudioClip : Object { }

    public class AudioSource : Behaviour
    {
        public readonly List<AudioClip> played = new List<AudioClip>();
        public void PlayOneShot(AudioClip clip) { played.Add(clip); }
    }

    public class WWW
    {
        public readonly string url;
        public readonly byte[] bytes;
        public readonly string error;
        public bool isDone { get { return true; } }

        public WWW(string url)
        {
            this.url = url;
            string path = url.StartsWith("file://") ? url.Substring("file://".Length) : url;
            try { bytes = File.ReadAllBytes(path); }
            catch (Exception e) { error = e.Message; }
        }

        public Texture2D texture
        {
            get
            {
                Texture2D t = new Texture2D(2, 2, TextureFormat.RGBA32, false);
                t.LoadImage(bytes);
                t.name = Path.GetFileName(url);
                return t;
            }
        }
    }
}

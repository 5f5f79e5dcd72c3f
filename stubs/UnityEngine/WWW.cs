// Unity's WWW (plain stand-in): no network; a request ends at once with an error.
namespace UnityEngine
{
    public enum TextureFormat { ARGB32, RGBA32, RGB24 }

    public class WWW : CustomYieldInstruction
    {
        public WWW(string url) { this.url = url; }

        public string url { get; private set; }
        public string error { get { return "no network (stand-in)"; } }
        public bool isDone { get { return true; } }
        public override bool keepWaiting { get { return false; } }

        public void LoadImageIntoTexture(Texture2D texture) { }

        public static string EscapeURL(string s) { return System.Net.WebUtility.UrlEncode(s); }
    }
}

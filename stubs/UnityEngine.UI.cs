// Stand-in for Unity's UI (UnityEngine.UI): a Text and an Image hold their values; nothing is drawn.
namespace UnityEngine.UI
{
    public class Text : Component
    {
        public string text;
        public Color color;
    }

    public class Image : Component
    {
        public Color color;
    }
}

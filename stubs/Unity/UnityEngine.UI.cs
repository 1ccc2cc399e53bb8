// Stand-in for Unity's UI components (UnityEngine.UI): the fields the game's scripts read and
// write. Nothing is drawn and no layout is computed.
namespace UnityEngine.UI
{
    public class Text : Behaviour
    {
        public string text = "";
    }

    public class Image : Behaviour
    {
        public Color color = Color.white;
        public float fillAmount = 1;
        public Sprite sprite;
    }

    public class InputField : Behaviour
    {
        public string text = "";
    }

    public class GridLayoutGroup : Behaviour { }
}

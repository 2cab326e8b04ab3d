// Stand-in for Unity's UI: texts print when they change, as there is no renderer.
namespace UnityEngine.UI
{
    public class Graphic : Behaviour
    {
        public Color color = Color.white;
    }

    public class Text : Graphic
    {
        string _text = string.Empty;

        public string text
        {
            get { return _text; }
            set
            {
                // This stub prints each changed value as a "[text]" line; Unity's Text prints
                // nothing.
                if (_text != value && gameObject.inScene && !Engine.building) Engine.Print("text", name + ": " + value);
                _text = value;
            }
        }
    }

    public class Image : Graphic
    {
        public Sprite sprite;
    }

    public class RawImage : Graphic
    {
        public Texture texture;
    }

    public class InputField : Text
    {
    }

    public class Button : Behaviour
    {
    }
}

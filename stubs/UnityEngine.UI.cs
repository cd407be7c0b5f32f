// Stand-in for Unity's UI (UnityEngine.UI): the members of Text, Image, Button and InputField that the scripts call.
namespace UnityEngine.UI
{
    public class Text : Component
    {
        public string text = "";

        public Color color = Color.white;
    }

    public class Image : Component
    {
        public Sprite sprite;

        public bool raycastTarget = true;
    }

    public class Button : Component
    {
        public bool interactable = true;
    }

    // As in Unity, what the field holds is shown in its Text.
    public class InputField : Component
    {
        private string value = "";

        public Text textComponent;

        public string text
        {
            get { return value; }
            set
            {
                this.value = value;
                if (textComponent != null)
                {
                    textComponent.text = value;
                }
            }
        }
    }
}

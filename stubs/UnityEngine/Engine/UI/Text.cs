// Stand-in for UnityEngine.UI.Text (no engine here): holds the text it would draw.
namespace UnityEngine.UI
{
    public class Text : MaskableGraphic
    {
        private string shownText = "";

        public Text()
        {
            fontSize = 14;
        }

        public virtual string text
        {
            get { return shownText; }
            set { shownText = value ?? ""; }
        }

        public int fontSize { get; set; }
    }
}

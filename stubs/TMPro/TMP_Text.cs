// Stand-in for TMPro.TMP_Text (TextMesh Pro is not on this machine): the text; the colour is Graphic's.
using UnityEngine.UI;

namespace TMPro
{
    public abstract class TMP_Text : MaskableGraphic
    {
        private string textValue = "";

        public virtual string text
        {
            get { return textValue; }
            set { textValue = value; }
        }
    }
}

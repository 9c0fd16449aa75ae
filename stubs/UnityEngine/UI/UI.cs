// Stand-in for UnityEngine.UI (Unity is not on this machine): Graphic with a colour, Image, Text, and
// Button, whose onClick listeners a pointer click (ExecuteEvents) calls.
using System;
using System.Collections.Generic;
using UnityEngine.EventSystems;

namespace UnityEngine.UI
{
    public abstract class Graphic : UIBehaviour
    {
        private Color colorValue = Color.white;

        public virtual Color color
        {
            get { return colorValue; }
            set { colorValue = value; }
        }
    }

    public abstract class MaskableGraphic : Graphic
    {
    }

    public class Image : MaskableGraphic
    {
        public Sprite sprite { get; set; }
    }

    public class Text : MaskableGraphic
    {
        private string textValue = "";

        public virtual string text
        {
            get { return textValue; }
            set { textValue = value; }
        }
    }

    public class Button : UIBehaviour, IPointerClickHandler
    {
        /// <summary>
        /// The click listeners. A copy made by Instantiate keeps them, each listener on an object of the
        /// copied hierarchy then calling its copy (as Unity does with listeners wired in the editor).
        /// </summary>
        [Serializable]
        public class ButtonClickedEvent
        {
            private List<Action> listeners = new List<Action>();

            public void AddListener(Action call) => listeners.Add(call);

            public void Invoke()
            {
                foreach (var listener in listeners.ToArray()) listener();
            }
        }

        public ButtonClickedEvent onClick { get; set; } = new ButtonClickedEvent();

        public void OnPointerClick(PointerEventData eventData)
        {
            if (isActiveAndEnabled) onClick.Invoke();
        }
    }
}

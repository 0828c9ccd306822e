// Stand-in for Unity's UI package (UnityEngine.UI): buttons whose listeners the host's `click`
// invokes, images and texts that the host's `show` prints. Nothing is drawn.
using System.Collections.Generic;

namespace UnityEngine.UI
{
    public class Button : MonoBehaviour
    {
        public class ButtonClickedEvent
        {
            readonly List<System.Action> listeners = new List<System.Action>();

            public void AddListener(System.Action call) => listeners.Add(call);

            public void Invoke()
            {
                foreach (var call in listeners.ToArray()) call();
            }
        }

        /// <summary>Listeners added by code; a clone starts with none.</summary>
        [System.NonSerialized] public ButtonClickedEvent onClick = new ButtonClickedEvent();
    }

    public class Image : MonoBehaviour
    {
        public Sprite sprite;
        public Color color = new Color(1, 1, 1, 1);
        public bool preserveAspect;
    }

    public class Text : MonoBehaviour
    {
        public string text;
    }
}

// Stand-in for Unity's UI module (UnityEngine.UI) and its events (UnityEngine.Events).
using System.Collections.Generic;

namespace UnityEngine.Events
{
    public delegate void UnityAction();

    public class UnityEvent
    {
        readonly List<UnityAction> calls = new List<UnityAction>();

        public void AddListener(UnityAction call) => calls.Add(call);
        public void RemoveListener(UnityAction call) => calls.RemoveAll(c => c == call);

        public void Invoke()
        {
            foreach (UnityAction call in calls.ToArray()) call();
        }
    }
}

namespace UnityEngine.UI
{
    public class Button : Behaviour
    {
        public class ButtonClickedEvent : Events.UnityEvent { }

        public ButtonClickedEvent onClick = new ButtonClickedEvent();
    }

    public class RawImage : Behaviour
    {
        public Texture texture;
        /// <summary>
        /// Unity's RawImage has no alpha field; it keeps opacity in its color.
        /// </summary>
        public float alpha = 1;

        /// <summary>Sets the alpha at once: the renderer isn't rebuilt.</summary>
        public void CrossFadeAlpha(float alpha, float duration, bool ignoreTimeScale) => this.alpha = alpha;
    }

    public class Text : Behaviour
    {
        public string text;
    }
}

// Stand-in for the Unity engine: the UI components the scripts call.
using System;
using System.Linq;

namespace UnityEngine.Events
{
    public delegate void UnityAction();

    public class UnityEvent
    {
        event UnityAction calls;
        public void AddListener(UnityAction call) => calls += call;

        /// <summary>An exception in a listener is logged and the others still run, as in the engine.</summary>
        public void Invoke()
        {
            foreach (UnityAction call in calls?.GetInvocationList() ?? new System.Delegate[0])
                try { call(); } catch (System.Exception e) { Debug.Log(e); }
        }
    }
}

namespace UnityEngine.UI
{
    public class Graphic : MonoBehaviour
    {
        public Color color = Color.white;
        public RectTransform rectTransform => GetComponent<RectTransform>();
    }

    public class Image : Graphic
    {
        public Sprite sprite;
        public float fillAmount = 1;
    }

    public class Text : Graphic
    {
        public string text = string.Empty;
        public int fontSize = 14;

        /// <summary>
        /// The layout pass: with a ContentSizeFitter, each character is one font size wide and each line
        /// one font size high; a line wider than an unconstrained width wraps.
        /// </summary>
        internal void Layout()
        {
            var fitter = GetComponent<ContentSizeFitter>();
            RectTransform rt = rectTransform;
            if (fitter == null || rt == null) return;
            string[] lines = text.Split('\n');
            float width = fitter.horizontalFit == ContentSizeFitter.FitMode.PreferredSize ? lines.Max(l => l.Length) * fontSize : rt.sizeDelta.x;
            int rows = lines.Sum(l => Math.Max(1, (int)Math.Ceiling(l.Length * fontSize / Math.Max(width, 1))));
            float height = fitter.verticalFit == ContentSizeFitter.FitMode.PreferredSize ? rows * fontSize : rt.sizeDelta.y;
            rt.sizeDelta = new Vector2(width, height);
        }
    }

    public class Button : MonoBehaviour
    {
        public class ButtonClickedEvent : Events.UnityEvent { }
        public ButtonClickedEvent onClick = new ButtonClickedEvent();
        public bool interactable = true;
    }

    public class Scrollbar : MonoBehaviour
    {
        public float value;
    }

    public class ContentSizeFitter : MonoBehaviour
    {
        public enum FitMode { Unconstrained, MinSize, PreferredSize }
        public FitMode horizontalFit, verticalFit;
    }
}

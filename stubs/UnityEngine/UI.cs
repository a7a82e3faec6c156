// Stand-in for the Unity engine's UI, its UI extensions' scroll snap and the tween library, not
// those libraries themselves: only the members that the game's scripts call.
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;

namespace UnityEngine.Events
{
    public class UnityEvent
    {
        readonly List<Action> calls = new List<Action>();
        public void AddListener(Action call) => calls.Add(call);

        public void Invoke()
        {
            foreach (var call in calls.ToArray()) call();
        }
    }
}

namespace UnityEngine.UI
{
    public class Graphic : Behaviour
    {
        public Color color = Color.white;
    }

    public class Image : Graphic
    {
        public Sprite sprite;
    }

    public class Text : Graphic
    {
        public string text = "";
    }

    public class Button : Behaviour
    {
        public bool interactable = true;
        public Image image => GetComponent<Image>();
        public readonly UnityEvent onClick = new UnityEvent();
    }

    public class InputField : Behaviour
    {
        public string text = "";
        public readonly UnityEvent onEndEdit = new UnityEvent();
    }
}

namespace UnityEngine.UI.Extensions
{
    public class HorizontalScrollSnap : Behaviour
    {
        public int _currentPage;
        public readonly UnityEvent OnSelectionPageChangedEvent = new UnityEvent();

        /// <summary>
        /// Jumps to the page and fires the event at once, with no argument; the real scroll snap
        /// slides there over several frames and passes the page number to its listeners.
        /// </summary>
        public void GoToScreen(int page)
        {
            _currentPage = page;
            OnSelectionPageChangedEvent.Invoke();
        }
    }
}

namespace DG.Tweening
{
    /// <summary>Moves a colour over scaled time and runs its callback at the end.</summary>
    public class Tweener
    {
        internal static readonly List<Tweener> all = new List<Tweener>();
        readonly Component target;
        readonly Func<Color> get;
        readonly Action<Color> set;
        readonly Color to;
        readonly float duration;
        Color from;
        float elapsed;
        bool begun;
        Action complete;

        internal Tweener(Component target, Func<Color> get, Action<Color> set, Color to, float duration)
        {
            (this.target, this.get, this.set, this.to, this.duration) = (target, get, set, to, duration);
            all.Add(this);
        }

        public Tweener OnComplete(Action action)
        {
            complete = action;
            return this;
        }

        internal static void StepAll()
        {
            foreach (var t in all.ToArray())
            {
                if (!t.target)
                {
                    all.Remove(t);
                    continue;
                }
                if (!t.begun) t.from = t.get();
                t.begun = true;
                t.elapsed += Time.deltaTime;
                float k = t.duration > 0 ? Math.Min(t.elapsed / t.duration, 1) : 1;
                t.set(Color.Lerp(t.from, t.to, k));
                if (k < 1) continue;
                all.Remove(t);
                try
                {
                    t.complete?.Invoke();
                }
                catch (Exception e)
                {
                    Engine.Report("a tween's callback", e);
                }
            }
        }
    }

    public static class ShortcutExtensions
    {
        public static Tweener DOColor(this SpriteRenderer target, Color to, float duration) =>
            new Tweener(target, () => target.color, c => target.color = c, to, duration);

        public static Tweener DOColor(this Graphic target, Color to, float duration) =>
            new Tweener(target, () => target.color, c => target.color = c, to, duration);
    }
}

// Stand-in for Unity's UI (UnityEngine.UI), events, EventSystems and SceneManagement: plain fields and
// listeners, and scenes that play/ registers by build index and Engine makes at the end of a frame.
using System;
using System.Collections.Generic;

namespace UnityEngine.Events
{
    public class UnityEvent
    {
        Action listeners;
        public void AddListener(Action call) => listeners += call;
        public void Invoke() => listeners?.Invoke();
    }

    public class UnityEvent<T0>
    {
        Action<T0> listeners;
        public void AddListener(Action<T0> call) => listeners += call;
        public void Invoke(T0 arg0) => listeners?.Invoke(arg0);
    }
}

namespace UnityEngine.UI
{
    using UnityEngine.Events;

    public class Text : MonoBehaviour
    {
        public string text = "";
    }

    public class Image : MonoBehaviour
    {
        public Color color = new Color(1, 1, 1, 1);
    }

    public class Button : MonoBehaviour
    {
        public bool interactable = true;
        public UnityEvent onClick = new UnityEvent();
    }

    public class Slider : MonoBehaviour
    {
        float _value;
        public UnityEvent<float> onValueChanged = new UnityEvent<float>();

        public float value
        {
            get => _value;
            set
            {
                if (_value == value) return;
                _value = value;
                onValueChanged.Invoke(value);
            }
        }
    }
}

namespace UnityEngine.EventSystems
{
    // GameManager names this namespace and uses none of it; a namespace exists through a type.
    internal class EventSystem { }
}

namespace UnityEngine.SceneManagement
{
    public struct Scene
    {
        public string name;
    }

    public static class SceneManager
    {
        static readonly List<(string name, Action make)> scenes = new List<(string, Action)>();
        static int active = -1, pending = -1;

        /// <summary>play/ adds the scenes in build index order with the code that makes each.</summary>
        public static void AddScene(string name, Action make) => scenes.Add((name, make));

        public static Scene GetActiveScene() => new Scene { name = active < 0 ? "" : scenes[active].name };

        public static void LoadScene(int sceneBuildIndex) => pending = sceneBuildIndex;

        internal static void LoadPending()
        {
            if (pending < 0) return;
            active = pending;
            pending = -1;
            Engine.UnloadScene();
            Engine.Build(scenes[active].make);
        }
    }
}

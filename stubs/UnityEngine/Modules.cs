// Stand-in for the Unity engine (not Unity itself): scenes, events, UI and pointer events.
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine.Events;

namespace UnityEngine.SceneManagement
{
    public enum LoadSceneMode
    {
        Single, Additive
    }

    public struct Scene
    {
        public string name { get; internal set; }
        public int buildIndex { get; internal set; }
    }

    public static class SceneManager
    {
        static readonly List<(string name, Action build)> scenes = new List<(string, Action)>();
        static Scene activeScene;
        static int? pending;

        public static event UnityAction<Scene, LoadSceneMode> sceneLoaded;

        // The host registers a builder for each scene, in build order.
        public static void Register(string name, Action build) => scenes.Add((name, build));

        public static Scene GetActiveScene() => activeScene;

        /// <summary>
        /// Only an exact registered name matches here, whereas Unity also accepts a scene path; an
        /// unknown name reaches the index overload as -1, so the logged error shows the index and
        /// not the name.
        /// </summary>
        public static void LoadScene(string sceneName) => LoadScene(scenes.FindIndex(s => s.name == sceneName));

        public static void LoadScene(int sceneBuildIndex)
        {
            if (sceneBuildIndex < 0 || sceneBuildIndex >= scenes.Count)
            {
                Debug.LogError("Scene " + sceneBuildIndex + " couldn't be loaded: it is not in the build.");
                return;
            }
            pending = sceneBuildIndex;
        }

        internal static void LoadPending()
        {
            if (pending == null)
            {
                return;
            }
            int index = pending.Value;
            pending = null;
            foreach (GameObject root in Engine.roots.Where(r => !r.keep).ToList())
            {
                Engine.DestroyNow(root);
            }
            activeScene = new Scene { name = scenes[index].name, buildIndex = index };
            List<GameObject> kept = Engine.roots.ToList();
            Engine.building = true;
            try
            {
                scenes[index].build();
            }
            finally
            {
                Engine.building = false;
            }
            foreach (GameObject root in Engine.roots.Except(kept).Where(r => r.activeSelf).ToList())
            {
                Engine.Activate(root);
            }
            Engine.DestroyPending();
            sceneLoaded?.Invoke(activeScene, LoadSceneMode.Single);
            Engine.StartPending();
        }

        internal static void Reset()
        {
            pending = null;
            sceneLoaded = null;
        }
    }
}

namespace UnityEngine.Events
{
    public delegate void UnityAction();

    public delegate void UnityAction<T0, T1>(T0 arg0, T1 arg1);

    public class UnityEvent
    {
        readonly List<UnityAction> calls = new List<UnityAction>();

        public void AddListener(UnityAction call) => calls.Add(call);

        // Each listener runs in order; one that throws is logged and the others still run, as in Unity.
        public void Invoke()
        {
            foreach (UnityAction call in calls.ToList())
            {
                try
                {
                    call();
                }
                catch (Exception e)
                {
                    Debug.LogException(e);
                }
            }
        }
    }
}

namespace UnityEngine.UI
{
    public class Text : Behaviour
    {
        public string text = "";
    }

    public class Image : Behaviour
    {
        public Sprite sprite;
        public Color color = Color.white;
    }

    public class Button : Behaviour
    {
        public UnityEvent onClick = new UnityEvent();
    }

    public class InputField : Behaviour
    {
        public delegate char OnValidateInput(string text, int charIndex, char addedChar);

        public string text = "";
        public OnValidateInput onValidateInput;

        // A typed character: added unless the validator turns it into '\0'.
        public void Append(char input)
        {
            if (onValidateInput != null)
            {
                input = onValidateInput(text, text.Length, input);
            }
            if (input != '\0')
            {
                text += input;
            }
        }
    }
}

namespace UnityEngine.EventSystems
{
    /// <summary>
    /// This stub builds it with no arguments, whereas Unity's constructor takes the EventSystem.
    /// </summary>
    public class PointerEventData
    {
        public Vector2 position;
    }

    public interface IEventSystemHandler
    {
    }

    public interface IBeginDragHandler : IEventSystemHandler
    {
        void OnBeginDrag(PointerEventData eventData);
    }

    public interface IDragHandler : IEventSystemHandler
    {
        void OnDrag(PointerEventData eventData);
    }

    public interface IEndDragHandler : IEventSystemHandler
    {
        void OnEndDrag(PointerEventData eventData);
    }

    public interface IDropHandler : IEventSystemHandler
    {
        void OnDrop(PointerEventData eventData);
    }
}

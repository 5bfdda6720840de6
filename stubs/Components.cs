// Stand-in for the Unity engine's built-in components, UI, events, scenes and timeline (UnityEngine and its
// namespaces, TMPro), which are not on these machines: each keeps the state that src/ sets and reads, and no more.
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine.Events;

namespace UnityEngine
{
    // Play sets the current state of layer 0; playing clips to their end is the host's part.
    public class Animator : Behaviour
    {
        string state;
        public void Play(string stateName) => state = stateName;
        public AnimatorStateInfo GetCurrentAnimatorStateInfo(int layerIndex) => new(state);
    }

    public readonly record struct AnimatorStateInfo(string state)
    {
        public bool IsName(string name) => name == state;
    }

    public class AudioSource : Behaviour
    {
        float level = 1;
        public float volume { get => level; set => level = Mathf.Clamp01(value); }
        public bool isPlaying { get; private set; }
        public void Play() => isPlaying = true;
        public void Stop() => isPlaying = false;
    }

    public class Light : Behaviour
    {
    }

    public class Canvas : Behaviour
    {
    }

    public class Camera : Behaviour
    {
    }

    // Every collider is a sphere of its radius around its position.
    public class Collider : Component
    {
        public bool enabled = true;
        public float radius = 0.5f;
    }

    public class SphereCollider : Collider
    {
    }

    public class CharacterController : Collider
    {
    }

    public class Material : Object
    {
        readonly Dictionary<string, Color> colors = new();
        public void SetColor(string name, Color value) => colors[name] = value;
        public Color GetColor(string name) => colors.GetValueOrDefault(name);
    }

    public static class RenderSettings
    {
        public static Color ambientSkyColor, ambientEquatorColor, ambientGroundColor;
    }
}

namespace UnityEngine.Events
{
    public delegate void UnityAction();

    public delegate void UnityAction<T0, T1>(T0 arg0, T1 arg1);

    [Serializable]
    public class UnityEvent
    {
        readonly List<UnityAction> calls = new();
        public void AddListener(UnityAction call) => calls.Add(call);

        public void Invoke()
        {
            foreach (var call in calls.ToList())
                call();
        }
    }
}

namespace UnityEngine.SceneManagement
{
    public struct Scene
    {
        public int buildIndex { get; internal set; }
    }

    public enum LoadSceneMode
    {
        Single
    }

    // Scenes are not written: the host builds scene i when sceneLoaded is raised for it.
    public static class SceneManager
    {
        public static event UnityAction<Scene, LoadSceneMode> sceneLoaded;

        public static void LoadScene(int sceneBuildIndex)
        {
            foreach (var g in Host.objects.Where(g => !g.kept && g.transform.parent == null).ToList())
                Object.Destroy(g);
            sceneLoaded?.Invoke(new Scene { buildIndex = sceneBuildIndex }, LoadSceneMode.Single);
        }

        public static AsyncOperation LoadSceneAsync(int sceneBuildIndex)
        {
            var operation = new AsyncOperation(sceneBuildIndex);
            Host.loads.Add(operation);
            return operation;
        }

        internal static void Clear() => sceneLoaded = null;
    }
}

namespace UnityEngine.UI
{
    public class Slider : Behaviour
    {
        float current;
        public float minValue, maxValue = 1;
        public float value { get => current; set => current = Mathf.Clamp(value, minValue, maxValue); }
    }

    public class Button : Behaviour
    {
        public bool interactable = true;
        public UnityEvent onClick = new();
    }
}

namespace UnityEngine.Playables
{
    public enum PlayState
    {
        Paused,
        Playing
    }

    public class PlayableDirector : Behaviour
    {
        public double time;
        public bool playOnAwake = true;
        public PlayState state { get; private set; }
        public void Play() => state = PlayState.Playing;
        public void Stop() => state = PlayState.Paused;
    }
}

namespace TMPro
{
    public class TextMeshProUGUI : UnityEngine.Behaviour
    {
        public string text;
    }
}

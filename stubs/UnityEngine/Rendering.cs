// Stand-in for Unity: renderers, animation, audio and the camera keep their state and draw, play and
// sound nothing. Animator and Animation record the last state, trigger and parameters set.
using System.Collections.Generic;

namespace UnityEngine
{
    public class Renderer : Component
    {
        public bool enabled { get; set; } = true;

    }

    public class SpriteRenderer : Renderer
    {
        public Sprite sprite { get; set; }

        public Color color { get; set; } = Color.white;

    }

    public class Mesh : Object
    {
        public Vector3[] vertices = new Vector3[0];

        public Color[] colors = new Color[0];
    }

    public class MeshFilter : Component
    {
        public Mesh mesh = new Mesh();
    }

    public class RuntimeAnimatorController : Object
    {
    }

    public class Animator : Behaviour
    {
        private readonly Dictionary<string, object> parameters = new Dictionary<string, object>();

        public string lastPlayedState { get; private set; }

        public string lastTrigger { get; private set; }

        public float speed { get; set; } = 1f;

        public RuntimeAnimatorController runtimeAnimatorController { get; set; }

        public void Play(string stateName) { lastPlayedState = stateName; }

        public void Play(string stateName, int layer) { lastPlayedState = stateName; }

        public void Play(string stateName, int layer, float normalizedTime) { lastPlayedState = stateName; }

        public void SetTrigger(string name) { lastTrigger = name; }

        public void SetBool(string name, bool value) { parameters[name] = value; }

    }

    public class Animation : Behaviour
    {
        public string lastPlayed { get; private set; }

        public bool isPlaying { get; private set; }

        public bool Play() { isPlaying = true; return true; }

        public bool Play(string animation) { lastPlayed = animation; isPlaying = true; return true; }

        public void Stop() { isPlaying = false; }
    }

    public class AudioSource : Behaviour
    {
        public AudioClip clip { get; set; }

        public float volume { get; set; } = 1f;

        public float pitch { get; set; } = 1f;

        public float time { get; set; }

        public float panStereo { get; set; }

        public bool mute { get; set; }

        public bool loop { get; set; }

        public bool bypassEffects { get; set; }

        private bool playing;
        private float startedAt;

        /// <summary>A clip that does not loop has ended once its length has played (audio runs in real time).</summary>
        public bool isPlaying { get { return playing && (loop || Time.unscaledTime - startedAt <= clip.length); } }

        /// <summary>
        /// time stays 0 while the clip plays, unlike Unity, where it advances with playback. Pitch
        /// also has no effect on when isPlaying turns false.
        /// </summary>
        public void Play() { playing = clip != null; startedAt = Time.unscaledTime; time = 0f; }

        public void Pause() { playing = false; }

        public void Stop() { playing = false; time = 0f; }
    }

    public class Camera : Behaviour
    {
        /// <summary>
        /// This returns the first active camera of any tag, even a disabled one. Unity's
        /// Camera.main returns the first enabled camera tagged MainCamera.
        /// </summary>
        public static Camera main { get { return FindObjectOfType<Camera>(); } }

        public bool orthographic { get; set; }

        public float orthographicSize { get; set; } = 5f;

        public float fieldOfView { get; set; } = 60f;

        private float aspect { get { return (float)Screen.width / Screen.height; } }

        public Ray ScreenPointToRay(Vector3 position)
        {
            float nx = position.x / Screen.width * 2f - 1f, ny = position.y / Screen.height * 2f - 1f;
            if (orthographic)
            {
                Vector3 offset = transform.right * (nx * orthographicSize * aspect) + transform.up * (ny * orthographicSize);
                return new Ray(transform.position + offset, transform.forward);
            }
            float tan = (float)System.Math.Tan(fieldOfView * 0.5f * Mathf.Deg2Rad);
            return new Ray(transform.position, transform.forward + transform.right * (nx * tan * aspect) + transform.up * (ny * tan));
        }

        public Vector3 WorldToViewportPoint(Vector3 position)
        {
            Vector3 local = Quaternion.Inverse(transform.rotation) * (position - transform.position);
            if (orthographic)
                return new Vector3(local.x / (orthographicSize * aspect) * 0.5f + 0.5f, local.y / orthographicSize * 0.5f + 0.5f, local.z);
            float tan = (float)System.Math.Tan(fieldOfView * 0.5f * Mathf.Deg2Rad);
            return new Vector3(local.x / (local.z * tan * aspect) * 0.5f + 0.5f, local.y / (local.z * tan) * 0.5f + 0.5f, local.z);
        }
    }

    public static class Screen
    {
        public static int width { get; set; } = 1920;

        public static int height { get; set; } = 1080;
    }
}

namespace TMPro
{
    public class TMP_SpriteAsset : UnityEngine.Object
    {
    }

    public class TMP_Text : UnityEngine.UI.MaskableGraphic
    {
        public string text { get; set; } = "";

        public TMP_SpriteAsset spriteAsset { get; set; }
    }

    public class TextMeshProUGUI : TMP_Text
    {
    }

    public class TextMeshPro : TMP_Text
    {
    }
}

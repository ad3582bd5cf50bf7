// Stand-in for the Unity engine (not Unity itself): UI parts that keep their values, the pointer interfaces,
// and scene management. Clicks and pointer events are the host's: a test or the example calls the handlers.
using UnityEngine.EventSystems;

namespace UnityEngine.UI
{
    public class Graphic : Behaviour
    {
        public Color color = Color.white;
        public bool raycastTarget = true;
    }

    public class Image : Graphic
    {
        public enum Type { Simple, Filled }
        public enum FillMethod { Horizontal }
        public Sprite sprite;
        [SerializeField] float m_FillAmount = 1;
        public float fillAmount { get => m_FillAmount; set => m_FillAmount = Mathf.Clamp01(value); }
        public Type type;
        public FillMethod fillMethod;
    }

    public class Text : Graphic
    {
        public string text;
    }

    public class Slider : Behaviour
    {
        public float value;
    }
}

namespace UnityEngine.EventSystems
{
    public class PointerEventData
    {
        public Vector2 position;
    }

    public interface IPointerEnterHandler { void OnPointerEnter(PointerEventData eventData); }
    public interface IPointerExitHandler { void OnPointerExit(PointerEventData eventData); }
    public interface IPointerDownHandler { void OnPointerDown(PointerEventData eventData); }
    public interface IPointerUpHandler { void OnPointerUp(PointerEventData eventData); }
    public interface IDragHandler { void OnDrag(PointerEventData eventData); }
}

namespace UnityEngine.SceneManagement
{
    public struct Scene
    {
        public string name { get; internal set; }
        public int buildIndex { get; internal set; }
    }

    public static class SceneManager
    {
        public static Scene GetActiveScene() => new Scene { name = Engine.scene.name, buildIndex = Engine.scene.buildIndex };

        // The scene is made active at the end of the frame; the other half of its name and index comes from
        // Engine.BuildScenes when the host has listed it there.
        public static AsyncOperation LoadSceneAsync(int sceneBuildIndex)
        {
            string name = sceneBuildIndex >= 0 && sceneBuildIndex < Engine.BuildScenes.Count ? Engine.BuildScenes[sceneBuildIndex] : "";
            Engine.pendingScene = (name, sceneBuildIndex);
            return new AsyncOperation();
        }

        public static AsyncOperation LoadSceneAsync(string sceneName)
        {
            Engine.pendingScene = (sceneName, Engine.BuildScenes.IndexOf(sceneName));
            return new AsyncOperation();
        }
    }
}

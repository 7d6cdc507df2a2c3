// Stand-in of the Unity engine's UI and event system (not the engine): only the members that the game's
// scripts, the example and the tests call. Nothing is drawn.
namespace UnityEngine.UI
{
    public class Text : MonoBehaviour { public string text; }
    public class Image : MonoBehaviour { public Color color = new Color(1, 1, 1); }
    public class RawImage : MonoBehaviour { public Texture texture; }
    public class Button : MonoBehaviour { }
}

namespace UnityEngine.EventSystems
{
    public class EventSystem
    {
        public static EventSystem current { get; } = new EventSystem();
        public bool IsPointerOverGameObject() => EngineHost.PointerOverUI;
    }
}

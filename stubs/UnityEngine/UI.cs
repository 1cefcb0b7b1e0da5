// Stand-in for the Unity engine's UI, event system and scene management: nothing is drawn, so no
// tap lands on a control.
namespace UnityEngine.UI
{
    public class Text : MonoBehaviour
    {
        public string text;
    }
}

namespace UnityEngine.EventSystems
{
    public class EventSystem
    {
        public static EventSystem current = new EventSystem();

        public bool IsPointerOverGameObject() => false;
    }
}

namespace UnityEngine.SceneManagement
{
    public static class SceneManager
    {
    }
}

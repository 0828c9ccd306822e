// Stand-in for Unity's event system (UnityEngine.EventSystems). The host clicks UI through its
// `click` command, so world input is never over a UI object.
namespace UnityEngine.EventSystems
{
    public class EventSystem : MonoBehaviour
    {
        public static EventSystem current => FindObjectOfType<EventSystem>();

        // Without an id, the mouse pointer's.
        public bool IsPointerOverGameObject(int pointerId = -1) => false;
    }
}

// Stand-in for HorizontalScrollSnap of the Unity UI Extensions plug-in: its screens are its
// children, and the current one is the one shown.
namespace UnityEngine.UI.Extensions
{
    public class HorizontalScrollSnap : MonoBehaviour
    {
        public int _currentScreen;
        public int CurrentPage => _currentScreen;

        public void GoToScreen(int screenIndex)
        {
            if (screenIndex >= 0 && screenIndex < transform.childCount) _currentScreen = screenIndex;
        }
    }
}

// Stand-in for Unity's UI components (UnityEngine.UI) and the SceneManagement namespace: they hold
// values and draw nothing.
namespace UnityEngine.UI
{
    public class Text : Behaviour
    {
        public string text = "";
    }

    public class Slider : Behaviour
    {
        public float value;
    }
}

namespace UnityEngine.SceneManagement
{
    /// <summary>Placeholder: the scripts only name this namespace.</summary>
    internal static class SceneManagementPlaceholder
    {
    }
}

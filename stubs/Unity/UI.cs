// Stands in for Unity's UI (UnityEngine.UI): an Image is a component that no renderer draws.
namespace UnityEngine.UI
{
    public class Image : Component
    {
    }
}

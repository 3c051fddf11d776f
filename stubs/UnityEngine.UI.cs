// Stands in for Unity's UI (UnityEngine.UI): only what the game's scripts call.
namespace UnityEngine.UI
{
    public class Text : Component
    {
        public string text;
    }

    // A button's name is its game object's name.
    public class Button : Component
    {
    }
}

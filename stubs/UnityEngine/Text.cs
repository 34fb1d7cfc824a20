// Stand-in for Unity's UI label (UnityEngine.UI.Text): it only keeps its text, as nothing is drawn.
namespace UnityEngine.UI
{
    public class Text : Component
    {
        public string text;
    }
}

// Stand-in for Unity's UnityEngine.UI and UnityEngine.EventSystems: only the members the game's
// scripts call. Nothing is drawn; the components hold their values.
namespace UnityEngine.UI
{
    public class Text : MonoBehaviour
    {
        public string text = "";
        public Color color = Color.white;
    }

    public class Image : MonoBehaviour
    {
        public Color color = Color.white;
    }

    /// <summary>
    /// Marks a canvas; its transform's localScale is the canvas scale.
    /// </summary>
    public class CanvasScaler : MonoBehaviour
    {
    }
}

namespace UnityEngine.EventSystems
{
    /// <summary>
    /// A pointer event; the caller that plays the event system makes one and calls the handler.
    /// </summary>
    public class PointerEventData
    {
    }

    public interface IPointerEnterHandler
    {
        void OnPointerEnter(PointerEventData eventData);
    }

    public interface IPointerExitHandler
    {
        void OnPointerExit(PointerEventData eventData);
    }

    public interface IPointerClickHandler
    {
        void OnPointerClick(PointerEventData eventData);
    }

    public interface IPointerDownHandler
    {
        void OnPointerDown(PointerEventData eventData);
    }
}

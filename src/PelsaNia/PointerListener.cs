/*
 * Keeps a public Pressed flag that turns true when the pointer goes down on or enters this element
 * and false when it is released or leaves.
 */
using UnityEngine;
using UnityEngine.EventSystems;

namespace PelsaNia
{
    public class PointerListener : MonoBehaviour, IPointerDownHandler, IPointerUpHandler, IPointerEnterHandler, IPointerExitHandler
    {
        public bool Pressed;

        public void OnPointerDown(PointerEventData eventData)
        {
            Pressed = true;
        }

        public void OnPointerEnter(PointerEventData eventData)
        {
            // Entering sets it even with no button held.
            Pressed = true;
        }

        public void OnPointerExit(PointerEventData eventData)
        {
            Pressed = false;
        }

        public void OnPointerUp(PointerEventData eventData)
        {
            Pressed = false;
        }
    }
}

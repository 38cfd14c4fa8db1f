/*
 * Receives pointer-down events on this UI object through IPointerDownHandler and does nothing with
 * them.
 */
using UnityEngine;
using UnityEngine.EventSystems;

public class CustomEventTool : MonoBehaviour, IPointerDownHandler 
{
    public void OnPointerDown(PointerEventData eventData)
    {
    }
}

/*
 * Logs each pointer and drag event the event system sends to this object, with no other effect;
 * events arrive only if the scene has an EventSystem and a raycaster that can hit it.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;

public class objArraste : MonoBehaviour, IPointerDownHandler, IPointerClickHandler, IPointerUpHandler, IPointerExitHandler,
    IPointerEnterHandler, IBeginDragHandler, IDragHandler, IEndDragHandler
{
    // ---------- Metodos de evento de Arraste ------------
    public void OnBeginDrag(PointerEventData eventData)
    {
        Debug.Log("Arraste - Início");
    }
    public void OnDrag(PointerEventData eventData)
    {
        Debug.Log("Arraste");
    }
    public void OnEndDrag(PointerEventData eventData)
    {
        Debug.Log("Arraste - Fim");
    }
    // ---------- Metodos de evento de Interação ------------
    public void OnPointerClick(PointerEventData eventData)
    {
        // pointerCurrentRaycast names the object under the pointer, which can be a child graphic
        // rather than this one.
        Debug.Log("Clicado: " + eventData.pointerCurrentRaycast.gameObject.name);
    }
    public void OnPointerDown(PointerEventData eventData)
    {
        Debug.Log("Mouse Down: " + eventData.pointerCurrentRaycast.gameObject.name);
        
    }
    public void OnPointerEnter(PointerEventData eventData)
    {
        Debug.Log("Mouse Enter");

    }
    public void OnPointerExit(PointerEventData eventData)
    {
        Debug.Log("Mouse Exit");
    }
    public void OnPointerUp(PointerEventData eventData)
    {
        string name = (transform.name);
        Debug.Log("Mouse Up");
    }


}

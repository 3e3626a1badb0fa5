/*
 * Forwards presses on a puzzle tile to the DistribuirImgs component on the object named "Tela",
 * which Start finds once. Clicks are only logged, and the empty handlers just satisfy the
 * implemented pointer and drag interfaces.
 */
using UnityEngine;
using UnityEngine.EventSystems;

public class ToqueImgs : MonoBehaviour, IPointerDownHandler, IPointerClickHandler, IPointerUpHandler, IPointerExitHandler, IPointerEnterHandler, IBeginDragHandler, IDragHandler, IEndDragHandler
{
    public GameObject Tela;

    void Start() { Tela = GameObject.Find("Tela"); }

    public void OnBeginDrag(PointerEventData eventData) { }
    public void OnDrag(PointerEventData eventData) { }
    public void OnEndDrag(PointerEventData eventData) { }

    public void OnPointerClick(PointerEventData eventData)
    {
        if (!Tela.GetComponent<DistribuirImgs>().moverParte)
        {
            Debug.Log("Clicado: " + eventData.pointerCurrentRaycast.gameObject.name);
        }
    }

    public void OnPointerDown(PointerEventData eventData) { }
    public void OnPointerEnter(PointerEventData eventData) { }
    public void OnPointerExit(PointerEventData eventData) { }

    /// <summary>
    /// Sends this object's name, the tile index Embaralhar assigned, to pcClicada on release,
    /// unless a tile is still sliding.
    /// </summary>
    public void OnPointerUp(PointerEventData eventData)
    {
        if (!Tela.GetComponent<DistribuirImgs>().moverParte)
        {
            string n = transform.name;
            Tela.GetComponent<DistribuirImgs>().pcClicada(n);
            Debug.Log("Mouse Up");
        }
    }

}

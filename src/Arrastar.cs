using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;
/// <summary>
/// A picture of the Sombras board. While PermiteArraste, a drag moves it with the pointer; dropped over
/// its shadow, the sibling named ID, it stays there and cycles faces, otherwise it goes back.
/// </summary>
public class Arrastar : MonoBehaviour, IBeginDragHandler, IDragHandler, IEndDragHandler {
	public int ID;
	public bool cicloCaras;
	public bool PermiteArraste;
	private Sombras jogo;
	private Vector2 posIni;
	private bool arrastando;
	private int f;
	void Start () {
		jogo = gameObject.GetComponentInParent<Sombras> ();
	}
	void Update () {
		if (cicloCaras) {
			f++;
			if (f >= 20) {
				// Faces 0 to 7; Caras[8] is kept for the end of the round.
				gameObject.GetComponent<Image> ().sprite = jogo.Caras [Random.Range (0, 8)];
				f = 0;
			}
		}
	}
	public void OnBeginDrag (PointerEventData eventData) {
		arrastando = PermiteArraste;
		posIni = GetComponent<RectTransform> ().anchoredPosition;
	}
	public void OnDrag (PointerEventData eventData) {
		if (arrastando) {
			GetComponent<RectTransform> ().anchoredPosition += eventData.delta;
		}
	}
	public void OnEndDrag (PointerEventData eventData) {
		if (!arrastando) {
			return;
		}
		arrastando = false;
		GameObject sombra = ProcessosExtras.Localizar (transform.parent.gameObject, ID.ToString ());
		if (sombra != null && GetComponent<RectTransform> ().rectSobreposto (sombra.GetComponent<RectTransform> ())) {
			GetComponent<RectTransform> ().anchoredPosition = sombra.GetComponent<RectTransform> ().anchoredPosition;
			PermiteArraste = false;
			cicloCaras = true;
			jogo.soma++;
			jogo.EfxCerto = true;
		} else {
			GetComponent<RectTransform> ().anchoredPosition = posIni;
			GameObject TMPefx = Instantiate (jogo.audioEfxErro, new Vector3 (0f, 0f, 0f), Quaternion.identity);
			TMPefx.GetComponent<AudioSource> ().volume = CTRLGeral.VOLUME_FX;
		}
	}
}

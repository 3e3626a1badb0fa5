using UnityEngine;
using UnityEngine.UI;
/// <summary>
/// Added to each placed picture when a Sombras round is won: pops, shows a random face and falls out
/// of view, then switches its object off until the next round.
/// </summary>
public class Queda : MonoBehaviour {
	public GameObject pop;
	public Sprite[] Caras;
	// Fall acceleration and the distance below the start that is out of view, in canvas units.
	private float gravidade = 3000f;
	private float limite = 1200f;
	private float vel;
	private float yIni;
	void Start () {
		GameObject som = Instantiate (pop, new Vector3 (0f, 0f, 0f), Quaternion.identity);
		som.GetComponent<AudioSource> ().volume = CTRLGeral.VOLUME_FX;
		GetComponent<Image> ().sprite = Caras [Random.Range (0, Caras.Length)];
		yIni = GetComponent<RectTransform> ().anchoredPosition.y;
	}
	void Update () {
		// A new round makes the piece draggable again and puts it back on its cell while this
		// component waits for its destroy: it falls no more.
		if (GetComponent<Arrastar> ().enabled) {
			return;
		}
		vel += gravidade * Time.deltaTime;
		RectTransform r = GetComponent<RectTransform> ();
		r.anchoredPosition = new Vector2 (r.anchoredPosition.x, r.anchoredPosition.y - vel * Time.deltaTime);
		if (r.anchoredPosition.y < yIni - limite) {
			gameObject.SetActive (false);
		}
	}
}

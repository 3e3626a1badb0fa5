/*
 * This runs a matching round over the children of Tela/Painel. Ten tiles get the ten pictures and
 * can be dragged, and ten others show the same pictures as fixed targets. Start captures the tiles
 * and their home positions once, and iniciar reshuffles and resets a round. Each frame, Update
 * polls shared CTRLGeral flags to return to the menu, restart, play the success sound, or
 * celebrate once soma reaches 10.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;
using System.Collections;
public class Sombras : MonoBehaviour {

	public GameObject[] somPOP = new GameObject[4];
public Sprite[] Caras = new Sprite[9];
	public Sprite[] imgs = new Sprite[10];
	public GameObject Vitoria;
public GameObject Aplausos;
	/// <summary>
	/// Start fills these slots from the panel's children in hierarchy order, and posQuadrosINI and
	/// indices use the same slot numbers.
	/// </summary>
	private GameObject[] quadros = new GameObject[20];
private Vector2[] posQuadrosINI = new Vector2[20];
	public int soma;
private GameObject Tela;
public GameObject Base;
public GameObject audioEfxCerto;
	public GameObject audioEfxErro;
	/// <summary>
	/// This holds a permutation of slot numbers. After shuffling, the first ten entries pick the
	/// draggable tiles and the last ten pick their targets.
	/// </summary>
	private int[] indices = new int[20];
	public bool EfxCerto;	
	private void Awake(){
		soma = 0;
		Vitoria.SetActive (false);
	}
	void Start(){		
		CTRLGeral.cenaAtual = SceneManager.GetActiveScene ().buildIndex;
		CTRLGeral.PAINEL_CTRL_VER = true;
		Tela = GameObject.Find ("Tela/Painel");
		int i = 0;
		foreach (Transform C in Tela.transform){
			quadros [i] = C.gameObject;
			posQuadrosINI [i] = C.GetComponent<RectTransform> ().anchoredPosition;
			quadros [i].AddComponent<Arrastar> ();
			indices [i] = i;
			i++;
		}
		iniciar ();			
	}
	void Update(){	
		if (CTRLGeral.RETORNAR) {
			retornaMenu ();
		}
		// This is a request to restart this scene. iniciar sets ATIVIDADE back to 0, so each
		// request restarts the round only once.
		if (CTRLGeral.ATIVIDADE == CTRLGeral.cenaAtual) {			
			iniciar ();
		}
		if(EfxCerto){
			EfxCerto = false;
			GameObject TMPefx = Instantiate (audioEfxCerto, new Vector3(0f,0f,0f), Quaternion.identity) as GameObject;
			TMPefx.GetComponent<AudioSource> ().volume = CTRLGeral.VOLUME_FX;
		}
		// A soma of 10 equals the number of pairs and ends the round. Setting soma back to 0 keeps
		// the celebration and the Queda setup from repeating on the next frame.
		if (soma == 10) {
			StartCoroutine (parabeniza (3f, 2));
			for (int i = 0; i < quadros.Length; i++) {
				if (quadros [i].gameObject.name == "imagens") {
					quadros [i].gameObject.GetComponent<Arrastar> ().cicloCaras = false;
					quadros [i].gameObject.GetComponent<Arrastar> ().enabled = false;
					quadros [i].GetComponent<Image> ().sprite = Caras [8];
					// Finished pictures lose dragging, show Caras[8] and get a Queda with a random
					// pop sound. ale destroys these Queda components at the next restart.
					quadros [i].AddComponent<Queda> ();	
					int s = Random.Range (0, somPOP.Length);
					quadros [i].GetComponent<Queda> ().pop = somPOP [s];
					quadros [i].GetComponent<Queda> ().Caras = Caras;
				}			
			}
			soma = 0;
		}
	}
	private void retornaMenu(){
		CTRLGeral.RETORNAR = false;
		CTRLGeral.TOCANDO = false;
		StartCoroutine (CarregarCena (1));
	}
	private void iniciar(){		
		CTRLGeral.ATIVIDADE = 0;
		ale ();
		soma = 0;
		Vitoria.SetActive (false);
	}
	private void ale(){	
		ProcessosExtras.Embaralhe (indices);
		// This first pass returns every slot to its home position in a visible, draggable state
		// before roles are handed out.
		for (int i = 0; i < quadros.Length; i++) {
			Destroy (quadros [i].gameObject.GetComponent<Queda>());
			quadros [i].gameObject.SetActive (true);			
			quadros [i].GetComponent<RectTransform> ().anchoredPosition = posQuadrosINI [i];
			quadros [i].transform.GetChild (0).GetComponent<Image> ().enabled = true;
			quadros [i].gameObject.GetComponent<Arrastar> ().enabled = true;
			quadros [i].gameObject.GetComponent<Arrastar> ().cicloCaras = false;
			
		}
		// For example, if indices starts with 7, picture 0 goes to slot 7 as a draggable tile
		// named imagens with ID 0. Its target is slot indices[10], named "0", so the ID and the
		// target name match.
		for (int i = 0; i < imgs.Length; i++) {
			quadros [indices [i]].transform.GetComponent<Image> ().sprite = imgs [i];
			quadros [indices [i]].transform.GetChild (0).GetComponent<Image> ().enabled = false;
			quadros [indices [i]].transform.GetComponent<Image> ().color = Color.white;
			quadros [indices [i]].GetComponent<Arrastar> ().PermiteArraste = true;	
			quadros[indices[i]].GetComponent<Arrastar>().ID = i;
			quadros[indices[i]].name = "imagens";	
			quadros [indices [i +10]].transform.GetComponent<Image> ().sprite = imgs [i];
			quadros [indices [i +10]].transform.GetComponent<Image> ().color = Color.white;
			quadros [indices [i + 10]].transform.GetChild (0).GetComponent<Image> ().sprite = null;
			quadros [indices [i + 10]].transform.GetChild (0).GetComponent<Image> ().color = Color.gray;
			quadros [indices [i + 10]].GetComponent<Arrastar> ().PermiteArraste = false;
			quadros[indices[i + 10]].name = i.ToString();


			// Both tiles start at zero scale, and Escalonar grows them to full size with the value
			// 0.5.
			quadros [indices [i]].transform.localScale = new Vector2 (0f, 0f);
			quadros [indices [i +10]].transform.localScale = new Vector2 (0f, 0f);
			ProcessosExtras.Escalonar (quadros [indices [i]].gameObject, new Vector3 (1f, 1f, 1f), 0.5f);
			ProcessosExtras.Escalonar (quadros [indices [i + 10]].gameObject, new Vector3 (1f, 1f, 1f), 0.5f);

		}	
	}
	IEnumerator parabeniza(float qt, int msg){
		GameObject TMP = Instantiate (Aplausos, new Vector3(0f,0f,0f), Quaternion.identity) as GameObject;
		TMP.GetComponent<AudioSource> ().volume = CTRLGeral.VOLUME_FX;
		Vitoria.SetActive (true);
		yield return new WaitForSeconds (qt);
		Vitoria.SetActive (false);
	}
	/// <summary>
	/// This waits one frame at a time until the asynchronous scene load reports done.
	/// </summary>
	IEnumerator CarregarCena(int n){
		AsyncOperation Carregar = SceneManager.LoadSceneAsync (n);
		while (!Carregar.isDone) {			
			yield return null;
		}
	}
}

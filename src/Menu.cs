/*
 * Main menu: each of the nine buttons loads a scene offset from this scene's build index, labels
 * come from titulos, and the logo button loads scene 11. Start also turns vsync off and caps the
 * frame rate at 45.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;
using UnityEngine.Video;

public class Menu : MonoBehaviour {

	public string siteVale = "http://www.site-editora.example/";
	public GameObject painelSom;
	private Button btnew;
	public Button[] btsMenu = new Button[9];
	private Text[] btTexto = new Text[9];

    public Button btLogoVale;

	string[] titulos = new string[]{
        "MEMÓRIA",
		"MEMORIZE",
		"QUEBRA-CABEÇA",
        "MOVIMENTO",
        "CATA TUDO",
        "SOMBRAS",
        "JOGO DA VELHA",
		"OLHO VIVO",
        "VÍDEOS"
	};
    
    private void Awake() {
		for(int i = 0; i < btsMenu.Length ; i++){
			// A per-iteration copy, so each lambda captures its own index instead of the shared
			// loop variable.
			int jogar = i;
			 btsMenu[jogar].onClick.AddListener(() =>{Atividade(jogar);});
			btTexto[i] = btsMenu[i].gameObject.GetComponentInChildren<Text>();
		}

        btLogoVale.onClick.AddListener(AbrirSite);
    }

    void Start () {
        QualitySettings.vSyncCount = 0;
        Application.targetFrameRate = 45;

        CTRLGeral.cenaAtual = SceneManager.GetActiveScene().buildIndex;
        CTRLGeral.cenaAnterior = 1;
		for (int i = 0; i < btsMenu.Length; i++)
		{
			btTexto[i].text = titulos [i];
		}
	}

	private void AbrirSite (){
		CTRLGeral.cenaAnterior = 1;
		StartCoroutine(CarregarCena(11));
	}

	private void Atividade(int id)
    {
		// Target is cenaAtual + id + 1, e.g. menu at index 1 and button 0 give scene 2. Results
		// above 10 load scene 11 instead.
		int id_cena = id + 1;

        id_cena += CTRLGeral.cenaAtual;

        if (id_cena <= 10){
			StartCoroutine(CarregarCena(id_cena));
		} else {
			AbrirSite();
		}
    }

	IEnumerator CarregarCena(int n)
    {
		AsyncOperation carregar = SceneManager.LoadSceneAsync(n);

		while(!carregar.isDone){
			yield return null;
			// Set after every yielded frame while the load is in progress.
			CTRLGeral.DISP_AUDIO_CRIADO = true;
		}
	}
}

/*
 * Runs a memory round over the picture buttons under Painel_Imgs. Each step shows a growing set of
 * pictures in random cells of a ten-cell grid, and the player must press the one just added. N1
 * holds the shuffled order in which pictures are introduced and N2 holds the shuffled cells, while
 * u counts correct presses and k counts mistakes. Update polls CTRLGeral to start a round through
 * iniciar, to leave the scene, and to fade and lock the buttons while the menu is open.
 * Pressionado advances through novoObjeto, ends in a win after ten correct presses or in a loss
 * once every chance marker is used, and OfereceReiniciar then resets the screen.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;

public class OlhoVivo : MonoBehaviour
{
    [Header("Audios")]
    public GameObject AudioToque;
    public GameObject AudioErro, AudioVitoria, AudioDerrota;
    [Header("Painel objetos")]
    public GameObject Painel_Imgs;
    /// <summary>
    /// One marker per allowed mistake; k counts how many are used.
    /// </summary>
    public GameObject[] ObjsChance = new GameObject[3];
    public Sprite[] imgsChance = new Sprite[2], imgsFrase = new Sprite[3];
    public GameObject objFrase;
    private bool appIniciado = false;

    public Sprite[] imgs = new Sprite[16];
    private GameObject[] Imagens = new GameObject[16];
    private Button[] bts_Img = new Button[16];
    /// <summary>
    /// N1 is the shuffled order in which pictures are introduced; N2 is a shuffled order of the
    /// sample cells.
    /// </summary>
    private int[] N1 = new int[16];
    private GameObject[] Amostra = new GameObject[10];
    private int[] N2 = new int[10];

    [Header("Área do jogo")]
    public GameObject Painel_Distribuir;
    public GameObject imgPrefab;
    public GameObject Vitoria, Derrota;
    /// <summary>
    /// Evidenciar is true while the board is faded because the menu opened mid-round; piscando
    /// keeps piscapisca looping.
    /// </summary>
    private bool Evidenciar, piscando;


    /// <summary>
    /// u is both the number of correct presses so far and the index in N1 of the picture to find; k
    /// counts mistakes.
    /// </summary>
    private int u, k;
    private Vector2 tamGrid;

    void Start()
    {
        CTRLGeral.cenaAtual = SceneManager.GetActiveScene().buildIndex;
        tamGrid = Painel_Distribuir.GetComponent<RectTransform>().sizeDelta;
        // Five columns across the panel width, each cell a fifth of it less 10: a width of 500
        // gives 90-unit cells, and five of them with four gaps of 10 fill 490.
        Painel_Distribuir.GetComponent<GridLayoutGroup>().cellSize = new Vector2(tamGrid.x / 5 - 10, tamGrid.x / 5 - 10);
        Painel_Distribuir.GetComponent<GridLayoutGroup>().spacing = new Vector2(10, 10);

        CTRLGeral.PAINEL_CTRL_VER = true;
        CTRLGeral.PAINEL_INFO1_VER = false;
        CTRLGeral.PAINEL_INFO1_TXT = "";
        CTRLGeral.BOTAO_EXTRA_ATIVO = false;
        Vitoria.SetActive(false);
        Derrota.SetActive(false);

        objFrase.GetComponent<Image>().sprite = imgsFrase[0];

        for (int j = 0; j < ObjsChance.Length; j++) { ObjsChance[j].GetComponent<Image>().sprite = imgsChance[0]; ObjsChance[j].GetComponent<Image>().color = new Color32(255, 255, 255, 100); }

        for (int i = 0; i < imgs.Length; i++)
        {
            Imagens[i] = Painel_Imgs.transform.GetChild(i).gameObject;
            Imagens[i].GetComponentInChildren<Image>().sprite = imgs[i];
            Imagens[i].GetComponentInChildren<Image>().color = new Color32(255, 255, 255, 100);
            bts_Img[i] = Imagens[i].GetComponentInChildren<Button>();
            // A copy is made on each pass because the lambda would otherwise capture the shared
            // loop variable and every button would report the value left after the loop.
            int t = i;
            bts_Img[i].onClick.AddListener(() => Pressionado(t));
            // Buttons stay off until iniciar enables them after shuffling.
            bts_Img[i].enabled = false;
            N1[i] = i;
        }

        for (int i = 0; i < Amostra.Length; i++)
        {
            Amostra[i] = Instantiate(imgPrefab);
            Amostra[i].transform.SetParent(Painel_Distribuir.transform);
            // SetParent keeps world scale by default, so the local scale is set back to 1; the
            // cells start transparent and ignore raycasts so they never block presses.
            Amostra[i].GetComponent<RectTransform>().localScale = new Vector2(1, 1);
            Amostra[i].GetComponent<Image>().color = Color.clear;
            Amostra[i].GetComponent<Image>().raycastTarget = false;
            N2[i] = i;
        }
    }

    void Update()
    {
        if (CTRLGeral.RETORNAR) { retornaMenu(); }
        if (CTRLGeral.ATIVIDADE == CTRLGeral.cenaAtual)
        { StartCoroutine(iniciar()); }

        // Opening the menu mid-round fades and locks the pictures once, and the flag limits this
        // to a single frame; the return skips the restore check.
        if (CTRLGeral.MENU_ABERTO && !Evidenciar && appIniciado)
        {
            Evidenciar = true;
            for (int j = 0; j < ObjsChance.Length; j++) { ObjsChance[j].GetComponent<Image>().color = new Color32(255, 255, 255, 100); }
            for (int i = 0; i < imgs.Length; i++)
            { Imagens[i].GetComponent<Button>().enabled = false; Imagens[i].GetComponentInChildren<Image>().color = new Color32(255, 255, 255, 100); }
            return;
        }

        if (!CTRLGeral.MENU_ABERTO && Evidenciar)
        {
            Evidenciar = false;
            for (int j = 0; j < ObjsChance.Length; j++) { ObjsChance[j].GetComponent<Image>().color = Color.white; }
            for (int i = 0; i < imgs.Length; i++)
            { Imagens[i].GetComponent<Button>().enabled = true; Imagens[i].GetComponentInChildren<Image>().color = Color.white; }
        }
    }


    /// <summary>
    /// ATIVIDADE is cleared first so Update starts this coroutine only once; the buttons are
    /// enabled after a 0.7 second wait, and then picture N1[0] appears in cell N2[0].
    /// </summary>
    IEnumerator iniciar()
    {
        CTRLGeral.ATIVIDADE = 0;
        CTRLGeral.AUTO_OCULTAR_MENU = true;
        appIniciado = true;
        for (int j = 0; j < ObjsChance.Length; j++) { ObjsChance[j].GetComponent<Image>().sprite = imgsChance[0]; ObjsChance[j].GetComponent<Image>().color = Color.white; }
        for (int i = 0; i < imgs.Length; i++) { Imagens[i].GetComponentInChildren<Image>().color = Color.white; }
        Vitoria.SetActive(false);
        Derrota.SetActive(false);
        piscando = false;
        objFrase.GetComponent<Image>().sprite = imgsFrase[1];

        for (int i = 0; i < Amostra.Length; i++)
        {
            Amostra[i].GetComponent<Image>().color = Color.clear;
            Amostra[i].GetComponent<Image>().sprite = null;
            Amostra[i].name = "Amostra_" + i;
        }

        u = k = 0;
        Embaralhe(N1);
        Embaralhe(N2);
        yield return new WaitForSeconds(0.7f);

        manusearBts(true);

        GameObject som = Instantiate(AudioToque, new Vector3(0, 0, 0), Quaternion.identity);
        som.GetComponent<AudioSource>().volume = CTRLGeral.VOLUME_FX;

        Amostra[N2[0]].GetComponent<Image>().color = Color.white;
        Amostra[N2[0]].GetComponent<Image>().sprite = imgs[N1[0]];
    }

    /// <summary>
    /// Shuffles in place and returns the same array: from the last index down, each position swaps
    /// with a random one at or after it (Random.Range's int upper bound is exclusive), so every
    /// ordering can occur.
    /// </summary>
    public static int[] Embaralhe(int[] Nums)
    { for (var i = Nums.Length - 1; i >= 0; i--) { var j = Random.Range(i, Nums.Length); var tmp = Nums[j]; Nums[j] = Nums[i];Nums[i] = tmp; } return Nums; }

    void manusearBts(bool op) { for (int i = 0; i < bts_Img.Length; i++) { bts_Img[i].enabled = op; } }

    void Pressionado(int id)
    {
        // A press is correct only when it is N1[u], the picture added last.
        if (id == N1[u])
        {
            u++;
            // While u is below 10 the round continues, and the next step shows pictures N1[0..u].
            if (u < Amostra.Length)
            {
                GameObject som = Instantiate(AudioToque, new Vector3(0, 0, 0), Quaternion.identity);
                som.GetComponent<AudioSource>().volume = CTRLGeral.VOLUME_FX;
                StartCoroutine(novoObjeto(u, 0.5f));
            }
            else
            {
                for (int i = 0; i < Amostra.Length; i++)
                {
                    Amostra[i].GetComponent<Image>().color = Color.clear;
                    Amostra[i].GetComponent<Image>().sprite = null;
                }
                GameObject som = Instantiate(AudioVitoria, new Vector3(0, 0, 0), Quaternion.identity);
                som.GetComponent<AudioSource>().volume = CTRLGeral.VOLUME_FX;
                Vitoria.SetActive(true);
                objFrase.SetActive(false);
                k = 0;
                manusearBts(false);
                appIniciado = false;
                StartCoroutine(OfereceReiniciar());
            }
        }
        else
        {
            // Each mistake marks the next chance; the loss branch runs once k equals
            // ObjsChance.Length.
            k++;
            ObjsChance[k - 1].GetComponent<Image>().sprite = imgsChance[1];
            if (k < ObjsChance.Length)
            {
                GameObject som = Instantiate(AudioErro, new Vector3(0, 0, 0), Quaternion.identity);
                som.GetComponent<AudioSource>().volume = CTRLGeral.VOLUME_FX;
            }
            else
            {
                GameObject som = Instantiate(AudioDerrota, new Vector3(0, 0, 0), Quaternion.identity);
                som.GetComponent<AudioSource>().volume = CTRLGeral.VOLUME_FX;
                objFrase.SetActive(false);
                Derrota.SetActive(true);
                k = 0;

                for (int i = 0; i < Amostra.Length; i++)
                {
                    Amostra[i].GetComponent<Image>().color = Color.clear;
                    Amostra[i].GetComponent<Image>().sprite = null;
                }

                piscando = true;
                appIniciado = false;

                // Blinks the picture that should have been pressed until OfereceReiniciar clears
                // piscando.
                StartCoroutine(piscapisca(N1[u]));
                StartCoroutine(OfereceReiniciar());
                manusearBts(false);
            }
        }

    }

    /// <summary>
    /// Alternates green and red every 0.1 seconds by restarting itself; once piscando is false it
    /// returns the picture to the faded tint.
    /// </summary>
    IEnumerator piscapisca(int q)
    {
        Imagens[q].GetComponent<Image>().color = Color.green;
        yield return new WaitForSeconds(.1f);
        Imagens[q].GetComponent<Image>().color = Color.red;
        yield return new WaitForSeconds(.1f);
        if (piscando) { StartCoroutine(piscapisca(q)); } else { Imagens[q].GetComponent<Image>().color = new Color32(255, 255, 255, 100); }
    }
    /// <summary>
    /// Clears the grid, waits t seconds and reshuffles the cells so earlier pictures move, then
    /// redraws N1[0..u-1] and adds N1[u]; e.g. with u = 3 it redraws three pictures and adds a
    /// fourth.
    /// </summary>
    IEnumerator novoObjeto(int u, float t)
    {
        objFrase.SetActive(false);

        for (int i = 0; i < Amostra.Length; i++)
        {
            Amostra[i].GetComponent<Image>().color = Color.clear;
            Amostra[i].GetComponent<Image>().sprite = null;
        }

        yield return new WaitForSeconds(t);

        Embaralhe(N2);

        for (int i = 0; i < u; i++)
        { Amostra[N2[i]].GetComponent<Image>().color = Color.white; Amostra[N2[i]].GetComponent<Image>().sprite = imgs[N1[i]]; }

        objFrase.GetComponent<Image>().sprite = imgsFrase[2];
        objFrase.SetActive(true);

        Amostra[N2[u]].GetComponent<Image>().color = Color.white;
        Amostra[N2[u]].GetComponent<Image>().sprite = imgs[N1[u]];
    }

    /// <summary>
    /// After two seconds it shows the opening phrase and fades the board, raising AUTO_OCULTAR_MENU
    /// only if the menu is closed; one second later it hides the result panels and stops the
    /// blinking.
    /// </summary>
    IEnumerator OfereceReiniciar()
    {
        yield return new WaitForSeconds(2);

        if (!CTRLGeral.MENU_ABERTO) { CTRLGeral.AUTO_OCULTAR_MENU = true; }

        objFrase.SetActive(true);
        objFrase.GetComponent<Image>().sprite = imgsFrase[0];
        for (int j = 0; j < ObjsChance.Length; j++) { ObjsChance[j].GetComponent<Image>().color = new Color32(255, 255, 255, 100); }
        for (int i = 0; i < imgs.Length; i++)
        {
            Imagens[i].GetComponent<Button>().enabled = false;
            Imagens[i].GetComponentInChildren<Image>().color = new Color32(255, 255, 255, 100);
        }

        yield return new WaitForSeconds(1);
        Vitoria.SetActive(false);
        Derrota.SetActive(false);
        piscando = false;
    }

    void retornaMenu() { CTRLGeral.RETORNAR = false; CTRLGeral.TOCANDO = false; StartCoroutine(CarregarCena(1)); }

    IEnumerator CarregarCena(int n)
    {
        AsyncOperation carregar = SceneManager.LoadSceneAsync(n);
        while (!carregar.isDone) { yield return null; }
    }
}

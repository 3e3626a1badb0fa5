/*
 * Runs a 3x3 sliding-tile puzzle over one of the pictures in novaImg. qbs[0] shows the whole
 * picture, qbs[1..9] are the tiles, and tile 9 is the hidden gap. Before a game starts,
 * giroImagens cycles the picture on a timer, and the next/previous flags stop that and step
 * through the pictures by hand. Update polls static flags on CTRLGeral each frame to start a game,
 * to reveal the picture or to leave the scene; a game starts with ale drawing a solvable order and
 * Embaralhar placing the tiles. A tile press arrives through ToqueImgs as pcClicada, which swaps
 * that tile with the gap, and Update then animates the move and checks whether every tile is home.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;
using UnityEngine.SceneManagement;

public class DistribuirImgs : MonoBehaviour
{
    public GameObject Vitoria, Aplausos;
    bool mostrarCarregamento;
    public GameObject painelNumsFAKE;
    /// <summary>
    /// Index 0 is the whole picture; 1..9 are the tiles, taken in order from the children of this
    /// object's first child.
    /// </summary>
    private Image[] qbs = new Image[10];
    /// <summary>
    /// Home local position of each image, captured in Awake before anything moves; the slot numbers
    /// in indices point into this array.
    /// </summary>
    public Vector3[] posPC = new Vector3[10];
    List<int> rPos = new List<int>();
    /// <summary>
    /// indices[a] is the slot whose home position tile a takes after a shuffle; ale never writes
    /// indices[0].
    /// </summary>
    public int[] indices = new int[10];
    /// <summary>
    /// qual is the picture index, kept within 0..5 by the wrap-around in imgProx, imgAnt and
    /// giroImagens; vazio records the gap's slot at each shuffle.
    /// </summary>
    private int qual = 1, vazio;
    public Sprite[] novaImg = new Sprite[6];
    private Text[] Numeros = new Text[10];
    private Image euObj;
    /// <summary>
    /// pos1 is where the moving tile is headed, which is the gap's spot before the swap; pos2 is
    /// the tile's spot, which the gap takes at once.
    /// </summary>
    private Vector3 pos1, pos2;
    private bool buscaAuto = false, iniciado = false, analisar = false;
    /// <summary>
    /// Public so ToqueImgs can ignore presses while a tile is still sliding.
    /// </summary>
    public bool moverParte = false;
    public GameObject audioEfxCerto;
    public GameObject audioEfxErro;
    /// <summary>
    /// True from a shuffle until the picture is revealed or changed; while it holds, the number
    /// overlay panel stays hidden.
    /// </summary>
    private bool misturado;

    /// <summary>
    /// Caches the ten images, their labels and their home positions, then hides them all; Start
    /// shows the whole picture again.
    /// </summary>
    private void Awake()
    {
        Vitoria.SetActive(false);
        buscaAuto = true;
        for (int i = 0; i < qbs.Length; i++)
        {
            qbs[i] = transform.GetChild(0).GetChild(i).GetComponent<Image>();
            // The tiles before this one are already switched off, so the first Text found under this
            // object is this tile's own label.
            Numeros[i] = transform.GetComponentInChildren<Text>();
            posPC[i] = qbs[i].rectTransform.localPosition;
            qbs[i].gameObject.SetActive(false);
            Numeros[i].text = "0" + i;
        }
        CTRLGeral.AJUSTE_ESPECIAL = true;
    }

    void Start()
    {
        CTRLGeral.cenaAtual = SceneManager.GetActiveScene().buildIndex;

        CTRLGeral.PAINEL_CTRL_VER = true;
        CTRLGeral.PAINEL_EXTRA_VER = true;
        CTRLGeral.TITULO_EXTRA = "EXTRAS";
        CTRLGeral.BOTAO_EXTRA_COR = Color.gray;
        CTRLGeral.BOTAO_EXTRA_TXT = "RESOLVER";
        CTRLGeral.BOTAO_EXTRA_ATIVO = true;
        CTRLGeral.PAINEL_INFO2_VER = true;
        CTRLGeral.MOSTRAR_NUMERADOR = true;

        painelNumsFAKE.gameObject.SetActive(false);
        qbs[0].gameObject.SetActive(true);
        StartCoroutine(giroImagens());
    }

    void Update()
    {
        // Polls request flags on CTRLGeral; each handler clears its own flag, so each request runs
        // once.
        if (CTRLGeral.RETORNAR) { retornaMenu(); }
        if (CTRLGeral.ATIVIDADE == CTRLGeral.cenaAtual) { iniciar(); }

        if (CTRLGeral.BOTAO_EXTRA_USAR) { resolver(); }
        if (CTRLGeral.BT_IMAGEM_PROXIMA) { imgProx(); }
        if (CTRLGeral.BT_IMAGEM_ANTERIOR) { imgAnt(); }

        // Labels are rewritten every frame while numbering is on and blanked every frame while it
        // is off.
        if (CTRLGeral.ATIVAR_NUMERADORES)
        {
            if (!misturado) { painelNumsFAKE.gameObject.SetActive(true); }
            for(int a= 0; a <indices.Length; a++) { Numeros[a].text = "0" + a; }
        }
        else
        {
            painelNumsFAKE.gameObject.SetActive(false);
            for (int a = 0; a < indices.Length; a++) { Numeros[a].text = ""; }
        }

        if (moverParte)
        {
            // Each frame covers 15*deltaTime of the remaining distance, e.g. a quarter at 60 fps,
            // so the slide eases out; within 0.6 squared units it snaps exactly to pos1 so the
            // home check can match.
            euObj.rectTransform.localPosition = Vector3.Lerp(euObj.rectTransform.localPosition, pos1, 15 * Time.deltaTime);
            if (Vector3.SqrMagnitude(euObj.rectTransform.localPosition - pos1) < 0.6f)
            {
                moverParte = false;
                euObj.rectTransform.localPosition = pos1;
                analisar = true;
            }
        }

        if (analisar)
        {
            int ct = 0;
            // Checks tiles 1..9, including the hidden gap tile 9, whose position pcClicada moves
            // with every swap; a tile counts as home within a squared distance of 2.
            for (int a = 1; a < indices.Length; a++)
            {
                if ((Vector3.SqrMagnitude(qbs[a].rectTransform.localPosition - posPC[a]) < 2)) { ct++; }
            }
            analisar = false;
            // With all nine home, the gap tile is shown and retagged, so pcClicada finds no gap
            // and no further moves happen.
            if (ct == 9)
            {
                qbs[9].gameObject.SetActive(true);
                qbs[9].gameObject.tag = "Novo";
                StartCoroutine(parabeniza(2, 2));
            }
        }
    }

    /// <summary>
    /// For msg 1 or 2 it disables the extra button and ends the shuffled state, with applause only
    /// for msg 2, then shows Vitoria for qt seconds.
    /// </summary>
    IEnumerator parabeniza(float qt, int msg)
    {
        switch (msg)
        {
            case 1:
                CTRLGeral.BOTAO_EXTRA_ATIVO = false; CTRLGeral.BOTAO_EXTRA_COR = Color.gray;
                misturado = false;
                break;

            case 2:
                CTRLGeral.BOTAO_EXTRA_ATIVO = false; CTRLGeral.BOTAO_EXTRA_COR = Color.gray;
                GameObject som = Instantiate(Aplausos, new Vector3(0, 0, 0), Quaternion.identity);
                som.GetComponent<AudioSource>().volume = CTRLGeral.VOLUME_FX;
                misturado = false;
                break;
        }
        Vitoria.SetActive(true);
        yield return new WaitForSeconds(qt);
        Vitoria.SetActive(false);
    }

    void retornaMenu()
    {
        CTRLGeral.RETORNAR = false;
        CTRLGeral.TOCANDO = false;
        StartCoroutine(CarregarCena(1));
    }

    /// <summary>
    /// Takes the picture from the last character of the selected UI object's name, counted from
    /// one: a name ending in 3 sets qual to 2. That character must be a digit or int.Parse throws.
    /// </summary>
    void imgEscolhida()
    {
        buscaAuto = false;
        string n = UnityEngine.EventSystems.EventSystem.current.currentSelectedGameObject.name;
        qual = int.Parse(n.Substring(n.Length - 1)) - 1;
        qbs[0].gameObject.SetActive(true);
        qbs[0].sprite = Instantiate(novaImg[qual]);
        Vitoria.SetActive(false);
        for (int a = 1; a < qbs.Length; a++)
        { qbs[a].gameObject.SetActive(false); }
    }

    /// <summary>
    /// nome is a tile's name, which Embaralhar sets to its index, so the last digit picks the
    /// pressed tile.
    /// </summary>
    public void pcClicada(string nome)
    {
        int alvo = int.Parse(nome.Substring(nome.Length - 1));
        for (int a = 1; a < indices.Length; a++)
        {
            if (qbs[a].gameObject.tag == "Vazio")
            {
                pos1 = qbs[a].rectTransform.localPosition;
                pos2 = qbs[alvo].rectTransform.localPosition;
                // Adjacent means sharing a row (y within 1) with x within 221, or sharing a column
                // with y within 221; e.g. a gap at x 0 and a tile at x 220 on its row passes, and
                // one at x 442 does not.
                if ((Mathf.Abs(pos1.x - pos2.x) <= 221 && Mathf.Abs(pos1.y - pos2.y) <= 1) || (Mathf.Abs(pos1.x - pos2.x) <= 1 && Mathf.Abs(pos1.y - pos2.y) <= 221))
                {
                    // The gap jumps at once to the tile's spot, while the tile slides to the gap's
                    // old spot through Update.
                    euObj = qbs[alvo];
                    moverParte = true;
                    qbs[a].rectTransform.localPosition = pos2;
                    GameObject som = Instantiate(audioEfxCerto, new Vector3(0, 0, 0), Quaternion.identity);
                    som.GetComponent<AudioSource>().volume = CTRLGeral.VOLUME_FX;
                }
                else
                {
                    GameObject som = Instantiate(audioEfxErro, new Vector3(0, 0, 0), Quaternion.identity);
                    som.GetComponent<AudioSource>().volume = CTRLGeral.VOLUME_FX;
                }
            }
        }
    }

    /// <summary>
    /// Draws 1..9 without repetition, giving indices[1..9] a random permutation. Only half of them can
    /// be solved: when the parity of the pieces' order differs from the parity of the gap's distance
    /// from its home slot, two pieces other than the gap swap places.
    /// </summary>
    void ale() { rPos = new List<int>();for (int a = 1; a < indices.Length; a++) { rPos.Add(a); }for (int a = 1; a < indices.Length; a++) { int num = Random.Range(0, rPos.Count); indices[a] = rPos[num];rPos.RemoveAt(num); }
        // g is the zero-based slot of the gap tile, read as row g/3 and column g%3.
        int inv = 0, g = indices[indices.Length - 1] - 1; for (int a = 1; a < indices.Length; a++) { for (int b = a + 1; b < indices.Length; b++) { if (indices[a] > indices[b]) { inv++; } } }
        // The right side is the gap's row plus column distance from row 2, column 2; e.g.
        // indices[9] = 5 gives g = 4 and a distance of 1+1 = 2, so an odd inversion count triggers
        // the swap, which flips its parity.
        if (inv % 2 != (2 - g / 3 + 2 - g % 3) % 2) { int t = indices[1]; indices[1] = indices[2]; indices[2] = t; } }

    /// <summary>
    /// Hides every tile and shows a fresh copy of the current picture; both revealing and changing
    /// pictures leave the puzzle this way.
    /// </summary>
    void trocaIMG()
    { for (int a = 0; a < indices.Length; a++) { qbs[a].gameObject.SetActive(false); } qbs[0].gameObject.SetActive(true); qbs[0].sprite = Instantiate(novaImg[qual]); misturado = false; }

    /// <summary>
    /// Wraps from 5 to 0, stops the automatic cycle and greys out the extra button before showing
    /// the new picture; imgAnt does the same backwards, wrapping from 0 to 5.
    /// </summary>
    void imgProx() { CTRLGeral.BT_IMAGEM_PROXIMA = false; misturado = false; buscaAuto = false; qual = qual >= 5 ? 0 : qual + 1; CTRLGeral.BOTAO_EXTRA_ATIVO = false; CTRLGeral.BOTAO_EXTRA_COR = Color.gray; trocaIMG(); }
    void imgAnt() { CTRLGeral.BT_IMAGEM_ANTERIOR = false; misturado = false; buscaAuto = false; qual = qual <= 0 ? 5 : qual - 1; CTRLGeral.BOTAO_EXTRA_ATIVO = false; CTRLGeral.BOTAO_EXTRA_COR = Color.gray; trocaIMG(); }

    /// <summary>
    /// Each pass shows the next picture, waits CTRLGeral.tpImg seconds and starts a new copy of
    /// itself; the check after the wait ends the chain if buscaAuto was cleared during the delay.
    /// </summary>
    IEnumerator giroImagens()
    {
        if (buscaAuto)
        {
            qual = qual >= 5 ? 0 : qual + 1;
            qbs[0].sprite = Instantiate(novaImg[qual]);
            yield return new WaitForSeconds(CTRLGeral.tpImg);
            if (!buscaAuto) { yield break; }
            StartCoroutine(giroImagens());
        }
        else { yield break; }
    }

    /// <summary>
    /// ATIVIDADE is reset first so this runs once per request; ale must run before Embaralhar,
    /// which places the tiles by indices.
    /// </summary>
    void iniciar()
    {
        CTRLGeral.ATIVIDADE = 0;
        CTRLGeral.BOTAO_EXTRA_ATIVO = true;
        buscaAuto = false;
        Vitoria.SetActive(false);
        qbs[0].gameObject.SetActive(false);
        misturado = true;
        ale();
        Embaralhar(qual);
        CTRLGeral.BOTAO_EXTRA_ATIVO = true;
        CTRLGeral.BOTAO_EXTRA_COR = Color.green;
    }

    /// <summary>
    /// Shows the whole picture in place of the tiles and leaves the extra button active and grey.
    /// </summary>
    void resolver()
    {
        CTRLGeral.BOTAO_EXTRA_USAR = false;
        CTRLGeral.BOTAO_EXTRA_ATIVO = false;
        CTRLGeral.BOTAO_EXTRA_COR = Color.gray;
        misturado = false;
        CTRLGeral.BOTAO_EXTRA_ATIVO = true;
        CTRLGeral.BOTAO_EXTRA_COR = Color.gray;
        trocaIMG();
    }

    void Embaralhar(int nX)
    {
        for (int a = 0; a < indices.Length; a++)
        {
            if (a == 0) { qbs[0].sprite = Instantiate(novaImg[nX]); }
            else
            {
                // Every tile's child image gets the same sprite as qbs[0].
                qbs[a].transform.GetChild(0).GetComponent<Image>().sprite = qbs[0].sprite;
                // Only on the first shuffle does each tile get activated, renamed to its index for
                // pcClicada and given ToqueImgs, so later shuffles do not stack handlers that
                // would send each press twice.
                if (!iniciado) { qbs[a].gameObject.SetActive(true); qbs[a].gameObject.AddComponent<ToqueImgs>(); qbs[a].name = a.ToString(); }
                qbs[a].rectTransform.localPosition = posPC[indices[a]];
                // Tile 9 becomes the gap: hidden, tagged for pcClicada, with its slot kept in
                // vazio.
                if (a == indices.Length - 1)
                {
                    qbs[a].gameObject.tag = "Vazio";
                    qbs[a].gameObject.SetActive(false);
                    vazio = indices[a];
                }
                else { qbs[a].gameObject.tag = "Novo"; qbs[a].gameObject.SetActive(true); }
            }
        }

        painelNumsFAKE.gameObject.SetActive(false);

        iniciado = true;
    }

    /// <summary>
    /// Loads scene n asynchronously and yields each frame until it is done; retornaMenu calls it
    /// with scene 1.
    /// </summary>
    IEnumerator CarregarCena(int n)
    {
        AsyncOperation carregar = SceneManager.LoadSceneAsync(n);
        while (!carregar.isDone) { yield return null; }
    }
}

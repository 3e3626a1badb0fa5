/*
 * Runs a color-sequence memory game. Each round appends a random color index to indice, plays the
 * sequence back by lighting buttons and spawning sound objects, then lets the player repeat it
 * through Clicado, which takes the tapped button's name. Update polls shared CTRLGeral flags to
 * start a round, switch difficulty or return to scene 1. Coroutines chain the flow: rotinaIniciar,
 * ale, temporizador once per shown color, the player's taps, then repete back to ale; a wrong tap
 * instead runs erroCor and falls back to the idle giroColorido cycle. The counters mostradas,
 * clicadas and the flags certo and iniciou are shared by all these coroutines.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;
using UnityEngine.Video;
using UnityEngine.EventSystems;

public class MemorizeCores : MonoBehaviour
{
    public GameObject Alerta;
    public GameObject Vitoria;
    public GameObject Aplausos;

    public Sprite[] txtInfo = new Sprite[2];
    public Sprite[] infos = new Sprite[10];
    public GameObject[] btAudios = new GameObject[8];
    public Image[] btCores = new Image[8];

    /// <summary>
    /// Number of buttons in play: 4 on easy, 8 otherwise. It bounds the random picks and the button
    /// loops. The index into nCor, nomeCor, btAudios and btCores is the same color id.
    /// </summary>
    private int maxCor = 4;
    private Color[] nCor = new Color[] {
        new Color(0.224f, 0.518f, 1f, 1f),
        new Color(0.157f, 0.566f, 0f, 1f),
        new Color(1f, 0.954f, 0.038f, 1f),
        new Color(0.846f, 0.089f, 0f, 1f),
        new Color(0.985f, 0.347f, 0f, 1f),
        new Color(1f, 0.227f, 1f, 1f),
        new Color(0.225f, 0.872f, 1f, 1f),
        new Color(0.477f, 1f, 0.051f, 1f)
    };

    private string[] nomeCor = new string[] {
        "Azul",
        "Verde",
        "Amarelo",
        "Vermelho",
        "Laranja",
        "Pink",
        "Ciano",
        "Limão"
    };

    private int soma;
    public GameObject btErro;
    /// <summary>
    /// The sequence so far, one color index per round reached.
    /// </summary>
    private List<int> indice = new List<int>();
    /// <summary>
    /// During playback mostradas is the position being shown, and it ends at indice.Count - 1, the
    /// last position the player must tap. clicadas counts correct taps in the current round.
    /// </summary>
    private int mostradas, clicadas;
    private string nums;
    private int qual;
    private bool certo, iniciou;
    /// <summary>
    /// Current level, advanced by nivelar: 0 easy (four buttons), 1 medium (eight colored), 2 hard
    /// (eight gray buttons that show their color only while lit).
    /// </summary>
    private int proxNivel;

    private void Awake()
    {
        Vitoria.transform.GetChild(0).GetComponent<Image>().sprite = null;
        Vitoria.SetActive(false);
        setupBtsCor();
    }

    // Start is called before the first frame update
    private void Start()
    {
        // Publishes this scene's build index and the panel settings into CTRLGeral, then starts
        // the idle cycle.
        CTRLGeral.cenaAtual = SceneManager.GetActiveScene().buildIndex;
        CTRLGeral.PAINEL_CTRL_VER = true;
        CTRLGeral.PAINEL_INFO1_VER = true;
        CTRLGeral.PAINEL_INFO1_TIT = "RODADA";
        CTRLGeral.PAINEL_INFO1_TXT = "0";

        CTRLGeral.PAINEL_EXTRA_VER = true;
        CTRLGeral.TITULO_EXTRA = "NÍVEIS";
        CTRLGeral.BOTAO_EXTRA_COR = nCor[7];
        CTRLGeral.BOTAO_EXTRA_TXT = "FÁCIL";
        CTRLGeral.BOTAO_EXTRA_ATIVO = true;

        Alerta.GetComponent<Image>().sprite = null;
        Alerta.GetComponent<Image>().enabled = false;

        StartCoroutine(giroColorido(0.3f));
    }

    //criar os botões
    private void setupBtsCor()
    {
        // maxCor is still 4 here, so the bound is 8 and every button is set up. Names end in the
        // digit Clicado parses; only the first four stay visible, at 210 units.
        for (int i = 0; i < (maxCor*2); i++)
        {
            btCores[i].name = "btCor" + i;
            btCores[i].gameObject.AddComponent<bolaClique>();
            btCores[i].gameObject.GetComponent<Image>().color = nCor[i];
            // No taps before the player's first turn: the sequence is still empty.
            btCores[i].raycastTarget = false;
            if (i > 3)
            {
                btCores[i].gameObject.SetActive(false);
            }
            else
            {
                btCores[i].GetComponent<RectTransform>().sizeDelta = new Vector3(210f, 210f, 0);
            }
        }

        CTRLGeral.BOTAO_EXTRA_COR = nCor[7];
        CTRLGeral.BOTAO_EXTRA_TXT = "FÁCIL";
    }

    private void nivelar()
    {
        // Cleared first so Update runs this only once per press.
        CTRLGeral.BOTAO_EXTRA_USAR = false;

        CTRLGeral.PAINEL_INFO1_TXT = "0";

        Alerta.GetComponent<Image>().sprite = null;
        Alerta.GetComponent<Image>().enabled = false;

        // Steps the level cyclically easy, medium, hard, easy, with the label naming the level
        // just selected.
        if (proxNivel == 0)
        {
            maxCor = 8;
            CTRLGeral.BOTAO_EXTRA_COR = nCor[2]; //tema mostra o próximo nível
            CTRLGeral.BOTAO_EXTRA_TXT = "MÉDIO";
            proxNivel = 1;
        }
        else if (proxNivel == 1)
        {
            maxCor = 8;
            CTRLGeral.BOTAO_EXTRA_COR = nCor[4];
            CTRLGeral.BOTAO_EXTRA_TXT = "DIFÍCIL";
            proxNivel = 2;
        }
        else if (proxNivel == 2)
        {
            maxCor = 4;
            CTRLGeral.BOTAO_EXTRA_COR = nCor[7];
            CTRLGeral.BOTAO_EXTRA_TXT = "FÁCIL";
            proxNivel = 0;
        }

        for (int i = 0; i < btCores.Length; i++)
        {
            if (i < maxCor)
            {
                btCores[i].gameObject.SetActive(true);
            }
            else
            {
                btCores[i].gameObject.SetActive(false);
            }

            // On hard the buttons rest gray; trocaCores gives them their color only while lit.
            if (proxNivel == 2)
            {
                btCores[i].gameObject.GetComponent<Image>().color = Color.gray;
            }
            else
            {
                btCores[i].gameObject.GetComponent<Image>().color = nCor[i];
            }
            
            btCores[i].preserveAspect = true;

            // Four buttons get 210 units, eight get 165 so they fit.
            if (maxCor == 4)
            {
                btCores[i].GetComponent<RectTransform>().sizeDelta = new Vector3(210f, 210f, 0);
            }
            else
            {
                btCores[i].GetComponent<RectTransform>().sizeDelta = new Vector3(165f, 165f, 0);
            }
        }

        // A running round is dropped: with iniciou false, pending ale and temporizador calls stop
        // extending or showing the sequence.
        if (iniciou)
        {
            StartCoroutine(giroColorido(0.3f));
            iniciou = false;
        }
    }

    private void Update()
    {
        if (CTRLGeral.RETORNAR)
        {
            retornaMenu();
        }

        // ATIVIDADE equal to this scene's index is the start request; iniciar zeroes it so the
        // round starts once.
        if (CTRLGeral.ATIVIDADE == CTRLGeral.cenaAtual)
        {
            iniciar();
        }

        if (CTRLGeral.BOTAO_EXTRA_USAR)
        {
            nivelar();
        }
    }

    private void retornaMenu()
    {
        CTRLGeral.RETORNAR = false;
        CTRLGeral.TOCANDO = false;
        StartCoroutine(CarregarCena(1));
    }

    private void iniciar()
    {
        CTRLGeral.ATIVIDADE = 0;
        CTRLGeral.PAINEL_INFO1_TXT = "1";
        StartCoroutine(rotinaIniciar(1));
    }

    IEnumerator rotinaIniciar(float t)
    {
        // Set before the wait so the idle giroColorido loop exits.
        iniciou = true;

        certo = false;
        mostradas = 0;
        clicadas = 0;

        yield return new WaitForSeconds(t);

        indice = new List<int>();

        ale();
    }

    private void ale()
    {
        // The int overload excludes the upper bound, so values run from 0 to maxCor - 1.
        int v = Random.Range(0, maxCor);

        indice.Add(v);

        if (iniciou)
        {
            StartCoroutine(temporizador(0.5f));
        }
    }

    /// <summary>
    /// ini true lights button n and spawns its sound prefab at the FX volume; ini false restores
    /// the resting look. Easy and medium light to white and rest in the own color; hard lights in
    /// the own color and rests gray.
    /// </summary>
    private void trocaCores(bool ini, int n)
    {
        if (ini)
        {
            Instantiate(btAudios[n], new Vector3(0, 0, 0), Quaternion.identity).GetComponent<AudioSource>().volume = CTRLGeral.VOLUME_FX;
        }

        if (proxNivel == 2 && ini)
        {
            btCores[n].gameObject.GetComponent<Image>().color = nCor[n];
        }
        else if (proxNivel == 2 && !ini)
        {
            btCores[n].gameObject.GetComponent<Image>().color = Color.gray;
        }
        else if (proxNivel < 2 && ini)
        {
            btCores[n].gameObject.GetComponent<Image>().color = Color.white;
        }
        else if (proxNivel < 2 && !ini)
        {
            btCores[n].gameObject.GetComponent<Image>().color = nCor[n];
        }
    }

    /// <summary>
    /// Idle cycle: lights the buttons in play one after another every qt seconds, without their
    /// sounds, until a round starts.
    /// </summary>
    IEnumerator giroColorido(float qt)
    {
        // Waits a frame first: nivelar starts it before it clears iniciou.
        yield return null;
        int n = 0;

        while (!iniciou)
        {
            btCores[n].gameObject.GetComponent<Image>().color = (proxNivel == 2) ? nCor[n] : Color.white;
            yield return new WaitForSeconds(qt);
            btCores[n].gameObject.GetComponent<Image>().color = (proxNivel == 2) ? Color.gray : nCor[n];

            n++;
            n %= maxCor;
        }
    }

    /// <summary>
    /// Maps a milestone to an infos index, e.g. 15 gives 4 and 2 (a wrong tap) gives 1. Values
    /// above 9 add applause; above 50 they use infos[9], and unlisted values up to 50 keep 0.
    /// </summary>
    IEnumerator parabeniza(float qt, int msg)
    {
        int f = 0;

        switch (msg)
        {
            case 1: f = 0; break;
            case 2: f = 1; break;
            case 4: f = 2; break;
            case 9: f = 3; break;
            case 15: f = 4; break;
            case 20: f = 5; break;
            case 30: f = 6; break;
            case 40: f = 7; break;
            case 50: f = 8; break;
        }

        if (msg > 9)
        {
            Instantiate(Aplausos, new Vector3(0, 0, 0), Quaternion.identity).GetComponent<AudioSource>().volume = CTRLGeral.VOLUME_FX;
            if (msg > 50)
            {
                f = 9;
            }
        }

        Vitoria.transform.GetChild(0).GetComponent<Image>().sprite = infos[f];

        Vitoria.SetActive(true);
        yield return new WaitForSeconds(qt);
        Vitoria.SetActive(false);
    }

    /// <summary>
    /// Flashes the expected color. Starting from total 6 with certo false, it recurses down to 0,
    /// so seven flashes of 2*qt each (about 4.2 s at 0.3), then the round display resets and the
    /// idle cycle resumes.
    /// </summary>
    IEnumerator erroCor(float qt, int n, int total)
    {
        yield return new WaitForSeconds(qt);
        trocaCores(true, n);
        yield return new WaitForSeconds(qt);
        trocaCores(false, n);

        if (!certo && total > 0)
        {
            total--;

            StartCoroutine(erroCor(qt, n, total)); //volta
        }
        else
        {
            CTRLGeral.PAINEL_INFO1_TXT = "0";

            //reinicia
            iniciou = false;
            StartCoroutine(giroColorido(0.3f));
        }
    }

    IEnumerator repete(float qt)
    {
        // repete(1) waits 2 s before adding the next color.
        yield return new WaitForSeconds(qt+1f);
        ale();
    }

    /// <summary>
    /// certo is read after both waits, so it reflects the latest tap; on a wrong one every button
    /// is restored and taps are disabled while erroCor runs.
    /// </summary>
    IEnumerator voltaCorNormal(float qt, int n)
    {
        yield return new WaitForSeconds(qt);
        trocaCores(false, n);
        yield return new WaitForSeconds(qt/2);

        if(!certo)
        {
            for (int i = 0; i < maxCor; i++)
            {
                trocaCores(false, i);

                btCores[i].raycastTarget = false;
            }
        }
    }

    IEnumerator temporizador(float qt)
    {
        if(iniciou)
        {
            // Shows indice[mostradas] for qt seconds with its name in the panel title, then either
            // moves to the next position and recurses or hands control to the player.
            int m = indice[mostradas];

            CTRLGeral.PAINEL_INFO1_TIT = nomeCor[m];
            trocaCores(true, m);
            yield return new WaitForSeconds(qt);
            CTRLGeral.PAINEL_INFO1_TIT = "RODADA";
            trocaCores(false, m);

            if (mostradas < indice.Count - 1)
            {
                mostradas++;

                if (mostradas == 0)
                {
                    yield return new WaitForSeconds(1);
                }
                else
                {
                    yield return new WaitForSeconds(0.5f);
                }

                StartCoroutine(temporizador(0.5f));
            }
            else
            {
                // End of playback: taps are enabled, the UI selection is cleared, clicadas
                // restarts at 0 and prompt txtInfo[1] appears.
                for (int i = 0; i < maxCor; i++)
                {
                    trocaCores(false, i);

                    btCores[i].raycastTarget = true;

                    GameObject.Find("EventSystem").GetComponent<EventSystem>().SetSelectedGameObject(null);
                }

                clicadas = 0;

                Alerta.GetComponent<Image>().sprite = txtInfo[1];
                Alerta.GetComponent<Image>().enabled = true;
            }
        }
    }

    public void Clicado(string quem) //os botões possuem nomes "btCor0" até "btCor7"
    {
        // Takes the last character as the index, e.g. "btCor5" gives 5, so names must end in a
        // single digit.
        qual = int.Parse(quem.Substring(quem.Length - 1));

        trocaCores(true, qual);
        StartCoroutine(voltaCorNormal(0.2f, qual));

        if (qual == indice[clicadas])
        {
            certo = true;
        }
        else
        {
            // Wrong tap: hides the prompt, shows infos[1] and flashes the color that was expected
            // at this position.
            Alerta.GetComponent<Image>().sprite = null;
            Alerta.GetComponent<Image>().enabled = false;
            certo = false;

            StartCoroutine(parabeniza(2f, 2));
            StartCoroutine(erroCor(0.3f, indice[clicadas], 6));
        }

        // Round complete when the tap at position mostradas is correct. Trace for length 3
        // (mostradas 2): taps raise clicadas to 1, then 2, and the third tap matches, making
        // clicadas 3, which is shown as the round number.
        if (clicadas == mostradas && certo)
        {
            Alerta.GetComponent<Image>().sprite = txtInfo[0];
            Alerta.GetComponent<Image>().enabled = true;


            clicadas++;
            CTRLGeral.PAINEL_INFO1_TXT = clicadas.ToString();
            // From 50 on every completed round shows a message, using infos[8] at 50 and infos[9]
            // after.
            if(clicadas == 4 || clicadas == 9 || clicadas == 15 || clicadas == 20 || clicadas == 30 || clicadas == 40 || clicadas >= 50)
            {
                StartCoroutine(parabeniza(2f, clicadas));
            }

            soma = 0;
            // Playback of the longer sequence restarts from its first color.
            mostradas = 0;

            for (int i = 0; i < maxCor; i++)
            {
                btCores[i].raycastTarget = false;
            }

            StartCoroutine(repete(1));
        }
        else if (clicadas < mostradas && certo)
        {
            clicadas++;
        }
    }

    IEnumerator CarregarCena(int n)
    {
        // Yields each frame until the async load finishes.
        AsyncOperation carregar = SceneManager.LoadSceneAsync(n);

        while (!carregar.isDone)
        {
            yield return null;
        }
    }

}

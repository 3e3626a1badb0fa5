/*
 * Runs a memory pairs game on a UI table: twenty card buttons are dealt from ten faces, each face
 * twice, shown face-up for a memorization period, then covered so the player picks two at a time.
 * Start deals once, and Update starts a round whenever CTRLGeral.ATIVIDADE equals this scene's
 * build index, then drives the panel clock and the win check. Clicks go to clique, which records
 * the pick in escolha and Viradas; temporizador then runs Verificar and re-enables the cards still
 * in play. Card state lives in tags, "Novo" for unmatched and "Certa" for matched, and soma counts
 * found pairs until all ten end the game.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using UnityEngine.EventSystems;
using System.Text.RegularExpressions; // biblioteca regex
using UnityEngine.SceneManagement;
using UnityEngine.UI;




public class DistribuirCartas : MonoBehaviour
{
    public GameObject Vitoria;
    /// <summary>
    /// txtInfo[0] is the alert shown while memorizing, txtInfo[1] the one shown once the cards are
    /// covered.
    /// </summary>
    public Sprite[] txtInfo = new Sprite[2];
    public GameObject Alerta;
    public GameObject Aplausos;
    private GameObject[] btCartas = new GameObject[20];
    private GameObject[] Viradas = new GameObject[2];
    /// <summary>
    /// Entries 0 to 9 are card faces; entry 10 is the cover sprite put on every card's second
    /// child.
    /// </summary>
    public Sprite[] img = new Sprite[11];
    /// <summary>
    /// Pairs matched this round; Update ends the game when it reaches 10, one per face.
    /// </summary>
    private int soma;
    private List<int> aleN = new List<int>();
    /// <summary>
    /// Face value 0 to 9 for each table position, filled by ale with every value exactly twice.
    /// </summary>
    private int[] indices = new int[20];
    [SerializeField] private Transform mesaJogo;
    [SerializeField] private GameObject Cartas;
    //variavel para controle da memorização
    private int tempoMostra = 10; //tempo que mostra as cartas
    /// <summary>
    /// Face values of the first and second pick; after a check they are set to 21 and 22 so they
    /// never compare equal to each other or to any face.
    /// </summary>
    public static int[] escolha = new int[2];
    private bool primeiro;
    /// <summary>
    /// Seconds the clock counts down during memorization; each deal and each round reload
    /// contarTempo from it.
    /// </summary>
    private float tempoRestante = 10;
    private bool memorizando = true, mostrarCarregamento;

    public GameObject audioCerto, audioErro;
    private float contarTempo;
    private bool contagem;
    private bool iniciado;
    /// <summary>
    /// Clicks are ignored until a Liberar coroutine sets this; it starts false, so nothing is
    /// clickable before the cards are first covered.
    /// </summary>
    private bool liberarClique;
    private void Awake()
    {
        iniciado = false;
        contagem = false;
    }

    private void Start()
    {
       
        CTRLGeral.cenaAtual = SceneManager.GetActiveScene().buildIndex;
        CTRLGeral.PAINEL_CTRL_VER = true;
        CTRLGeral.PAINEL_INFO1_VER = true;
        CTRLGeral.PAINEL_INFO1_TIT = "TEMPO";
        CTRLGeral.PAINEL_INFO1_TXT = "0:00";

        Alerta.SetActive(false);
        distribuir();
    }
    private void Update()
    {
        if (CTRLGeral.RETORNAR)
        {
            retornaMenu();
        }
        // iniciar resets CTRLGeral.ATIVIDADE to 0, so each external request starts exactly one
        // round.
        if (CTRLGeral.ATIVIDADE == CTRLGeral.cenaAtual)
        {
            iniciar();
        }

        if (contagem)
        {
            // Memorizing counts down, play counts up; e.g. contarTempo 75.4 gives min 1, seg 15
            // and shows "01:15".
            if (memorizando) contarTempo -= Time.deltaTime;
            else contarTempo += Time.deltaTime;
            int min = Mathf.FloorToInt(contarTempo / 60);
            int seg = Mathf.FloorToInt(contarTempo - min * 60) ;
            CTRLGeral.PAINEL_INFO1_TXT = string.Format("{0:00}:{1:00}", min, seg);
            // When memorization time runs out the clock stops; the first click then restarts it,
            // now counting up from about zero.
            if (contarTempo <= 0 && memorizando)
            {
                if (contarTempo <= 0) CTRLGeral.PAINEL_INFO1_TXT = "0:00";
                contagem = false;
                memorizando = false;
            }
        }
        // Ten pairs means every card is matched; soma is reset so the win sound and panel fire
        // only once.
        if (soma == 10) {
            contagem = false;
            CTRLGeral.PAINEL_INFO1_TIT = "TEMPO";
            GameObject Som = Instantiate(Aplausos, new Vector3(0f, 0f, 0f), Quaternion.identity);
            Som.GetComponent<AudioSource>().volume = CTRLGeral.VOLUME_FX;
            Vitoria.SetActive(true);
            soma = 0;
        }
    }
    private void retornaMenu()
    {
        CTRLGeral.RETORNAR = false;
        CTRLGeral.TOCANDO = false;
        StartCoroutine(CarregarCena(1));
    }

    /// <summary>
    /// Builds the twenty buttons on the first call only, then for every card sets the face sprite,
    /// the cover sprite, tag "Novo" and name "Carta_" plus its face value, and puts the cover back
    /// at the card's origin with the button disabled.
    /// </summary>
    private void distribuir()
    {
        Vitoria.SetActive(false);
        soma = 0;
        ale();
        
        if (!iniciado) {
            iniciado = true;
            for (int i = 0; i < indices.Length; i++)
            {
                btCartas[i] = Instantiate(Cartas);
                btCartas[i].GetComponent<Button>().onClick.AddListener(clique);
                btCartas[i].transform.SetParent(mesaJogo, false);
            }
        }
        for (int i = 0; i < indices.Length; i++)
        {
            btCartas[i].transform.GetChild(0).GetComponent<Image>().sprite = img[indices[i]];
            btCartas[i].transform.GetChild(1).GetComponent<Image>().sprite = img[10];
            btCartas[i].transform.tag = "Novo";
            // clique reads the face back from the last character of this name, which works because
            // values are single digits 0 to 9.
            btCartas[i].name = "Carta_" + indices[i];
            btCartas[i].GetComponent<Button>().enabled = false;
            contagem = false;
            contarTempo = tempoRestante;
            btCartas[i].transform.GetChild(1).GetComponent<RectTransform>().localPosition =
                new Vector3(0, 0, 0);
        }
        
    }

    private void iniciar()
    {
        CTRLGeral.ATIVIDADE = 0;
        // A restart drops the last round's timers, so no old one covers or frees the new deal.
        StopAllCoroutines();
        Alerta.GetComponent<Image>().sprite = txtInfo[0];
        Alerta.SetActive(true);
        //informação na tela para informar o inicio da sequencia
        if (iniciado) distribuir();
        for (int i = 0; i < indices.Length; i++)
        {
            btCartas[i].gameObject.SetActive(true);
        }
        memorizando = true;
        contagem = true;
        contarTempo = tempoRestante;
        primeiro = false;
        // Mostrar lifts every "Novo" cover to reveal the faces; after tempoMostra seconds
        // temporizador covers them again and opens clicks.
        Mostrar();
        StartCoroutine(temporizador(tempoMostra, "Ocultar"));
    }
    /// <summary>
    /// Draws positions 0 to 19 without replacement and folds draws of 10 to 19 onto 0 to 9, so each
    /// face lands in indices exactly twice; drawing 13 puts face 3 in that slot while 3 itself
    /// stays in the list for its partner.
    /// </summary>
    private void ale()
    {
        aleN = new List<int>();
        for (int i = 0; i < indices.Length; i++)
        {
            aleN.Add(i);
        }
        for (int i = 0; i < indices.Length; i++)
        {
            int aleatorio = Random.Range(0, aleN.Count);
            if (aleN[aleatorio] >= 10)
                aleN[aleatorio] -= 10;
            indices[i] = aleN[aleatorio];
            aleN.RemoveAt(aleatorio);
        }
    }

    public void clique()
    {
        // The clicked card is the event system's selected object, and its name supplies the face
        // value.
        string nome = EventSystem.current.currentSelectedGameObject.name;
        int valor = int.Parse(nome.Substring(nome.Length - 1));
        // The first click after memorization restarts the stopped clock and hides the alert.
        if (!contagem)
        {
            contagem = true;
            CTRLGeral.PAINEL_INFO1_TIT = "TEMPO";
            Alerta.SetActive(false);
        }
        // First pick: only this card is disabled so it can't be picked again, its cover is lifted,
        // and the second pick opens after half a second.
        if (!primeiro && liberarClique)
        {
            liberarClique = false;
            escolha[0] = valor;
            primeiro = true;
            Viradas[0] = EventSystem.current.currentSelectedGameObject;
            Viradas[0].transform.GetComponent<Button>().enabled = false;
            Transform moverCartaF = Viradas[0].transform.GetChild(1);
            StartCoroutine(transformExt.MoverLocal(moverCartaF, new Vector3(0, 150, 0), 0.2f));
            StopCoroutine(Liberar(0));
            StartCoroutine(Liberar(0.5f));
        }
        else if (primeiro && liberarClique)
        {
            // Second pick: every card is disabled, the cover is lifted, the pair is checked via
            // temporizador, and clicks open again after one second.
            liberarClique = false;
            escolha[1] = valor;
            Viradas[1] = EventSystem.current.currentSelectedGameObject;
            foreach (GameObject i in btCartas) {
                i.transform.GetComponent<Button>().enabled = false;
            }
                
            Transform moverCartaS = Viradas[1].transform.GetChild(1);
            StartCoroutine(transformExt.MoverLocal(moverCartaS, new Vector3(0, 150, 0), 0.2f));
            StartCoroutine(temporizador(0.4f, "Verificar"));
            StopCoroutine(Liberar(0));
            StartCoroutine(Liberar(1));
        }
    }
    IEnumerator Liberar(float t)
    {
        yield return new WaitForSeconds(t);
        liberarClique = true;
    }
    /// <summary>
    /// Runs a delayed action by name: "Ocultar" covers the cards after qt and opens clicks,
    /// "Verificar" checks the pair at once then waits, "Erradas" drops both covers after qt then
    /// waits again. For all but "Ocultar" it then clears escolha and re-enables every card not
    /// tagged "Certa", ready for a new first pick.
    /// </summary>
    IEnumerator temporizador(float qt, string atuar)
    {
        switch (atuar)
        {
            case "Verificar":
                Verificar();
                yield return new WaitForSeconds(qt);
                break;
            case "Ocultar":
                yield return new WaitForSeconds(qt);
                TamparCartas();
                StartCoroutine(Liberar(0.2f));
                yield break;

            case "Erradas":
                yield return new WaitForSeconds(qt);
                Transform moverCarta = Viradas[0].transform.GetChild(1);
                StartCoroutine(transformExt.MoverLocal(moverCarta, new Vector3(0, 0, 0), 0.2f));
                Transform movercarta = Viradas[1].transform.GetChild(1);
                StartCoroutine(transformExt.MoverLocal(movercarta, new Vector3(0, 0, 0), 0.2f));
                yield return new WaitForSeconds(qt);
                break;

        }
        if (atuar != "Ocultar")
        {
            escolha[0] = 21;
            escolha[1] = 22;
            for (int i = 0; i < indices.Length; i++)
            {
                if (btCartas[i].transform.tag != "Certa")
                {
                    btCartas[i].transform.GetComponent<Button>().enabled = true;
                }
            }
            primeiro = false;
        }

    }

    private void TamparCartas()
    {
        // FindGameObjectsWithTag searches the whole scene, so only cards tagged "Novo" are covered
        // and made clickable.
        foreach (GameObject objetos in GameObject.FindGameObjectsWithTag("Novo"))
        {
            Transform moverCarta = objetos.transform.GetChild(1);
                StartCoroutine(transformExt.MoverLocal(moverCarta, new Vector3(0, 0, 0), 0.2f));
                objetos.transform.GetComponent<Button>().enabled = true;
        }
        Alerta.GetComponent<Image>().sprite = txtInfo[1];
        Alerta.SetActive(true);
    }
    private void Mostrar()
    {
        foreach (GameObject objetos in GameObject.FindGameObjectsWithTag("Novo"))
        {
            Transform moverCarta = objetos.transform.GetChild(1);
            StartCoroutine(transformExt.MoverLocal(moverCarta, new Vector3(0, 150, 0), 0.2f));
            objetos.transform.GetComponent<Button>().enabled = false;
        }
    }

    /// <summary>
    /// Equal faces tag both cards "Certa", so they stay face-up and temporizador never re-enables
    /// them; otherwise they stay "Novo" and the "Erradas" step turns them back down.
    /// </summary>
    private void Verificar()
    {
        
            if (escolha[0] == escolha[1])
        {
            GameObject Som = Instantiate(audioCerto, new Vector3(0f, 0f, 0f), Quaternion.identity);
            Som.GetComponent<AudioSource>().volume = CTRLGeral.VOLUME_FX;
            Viradas[0].transform.tag = "Certa";
                Viradas[1].transform.tag = "Certa";
                soma++;
            }
            else
            {
            GameObject Som = Instantiate(audioErro, new Vector3(0f, 0f, 0f), Quaternion.identity);
            Som.GetComponent<AudioSource>().volume = CTRLGeral.VOLUME_FX;
            Viradas[0].transform.tag = "Novo";
                Viradas[1].transform.tag = "Novo";
                StartCoroutine(temporizador(0.4f, "Erradas"));
            }
        
    }

    /// <summary>
    /// Loads the given build index asynchronously, yielding once per frame until done; retornaMenu
    /// passes index 1.
    /// </summary>
    IEnumerator CarregarCena(int n)
    {
        AsyncOperation load = SceneManager.LoadSceneAsync(n);
        while (!load.isDone)
        {
            yield return null;
        }
    }
}

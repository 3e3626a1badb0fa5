/*
 * Runs a tic-tac-toe round between the user and a computer opponent on nine UI buttons. The board
 * lives in Marcar as 0 for a free cell, idUS for the user and idIA for the computer. A click goes
 * to Jogada_USU, which marks the cell, locks the board and checks for a win; Update then sees
 * US_Jogou and starts IA_Joga, which waits half a second and calls Jogada_IA to win, block or play
 * at random, then unlocks the board. verificarVitoria names winning cells "V" and calls
 * QuemVenceu, which shows the result, plays a sound and starts Reiniciar to rebuild the board
 * after 2.5 seconds. JogadaNum counts moves and is set to 10 when a round ends, which stops both
 * players until btClicado resets it.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;
using UnityEngine.SceneManagement;

/// <summary>
/// Reads and writes static flags on CTRLGeral (RETORNAR, ATIVIDADE, cenaAtual, VOLUME_FX and
/// others), so part of its control comes through those shared values.
/// </summary>
public class CtrlVelha : MonoBehaviour
{
    #region padrão...
    [Header("Audios")]
    public GameObject Aplausos;
    public GameObject toqueErro;
    /// <summary>
    /// Result panel: QuemVenceu puts a txtResultado sprite on its first child's Image and shows it,
    /// and iniciar and btClicado hide it.
    /// </summary>
    public GameObject Vitoria;
    #endregion

    #region Variáveis...
    [Header("SuaVez/Aguarde")]
    public Sprite[] txtInfo = new Sprite[3];//0 suaVez, 1 aguarde, 2 desenhando velha..
    /// <summary>
    /// Indexed by QuemVenceu: 0 for a user win, 1 for a draw, 2 for a computer win.
    /// </summary>
    public Sprite[] txtResultado = new Sprite[3];
    /// <summary>
    /// Sound prefabs: 0 is played when the computer wins, 1 on a draw.
    /// </summary>
    public GameObject[] Perdeu = new GameObject[2];
    [Header("Painel Efeitos")]
    public GameObject audioEfxCerto;
    public GameObject audioEfxErro;
    public static bool EfxCerto;//decidir qual será reproduzido
    public GameObject QuemJoga;
    /// <summary>
    /// Cell codes stored in Marcar, with 0 meaning free; every win and block pattern compares
    /// against these two values.
    /// </summary>
    private int idUS = 1;//numeros arbitrários para discriminar o jogador..
    private int idIA = 2;
    [Header("Painel Jogo")]
    public Sprite BL;
    public Sprite IA;
    /// <summary>
    /// Faces for the user's marks: 0 to 7 are drawn on a move and by the flicker in Update, and 8
    /// appears only on the user's winning line.
    /// </summary>
    public Sprite[] US = new Sprite[9];
    /// <summary>
    /// Update adds frame time here, and once it passes limiteTempo it swaps one user cell's face
    /// and draws a new limit between 0.05 and 0.6 seconds.
    /// </summary>
    private float Tempo = 0f; //tempo de atualização de cores aleatórias no BL
    private float limiteTempo = 0.05f;//Limite de tempo para atualizar as cores no BL..
    public Image TelaJogo;//Usado para receber os os botões apenas..
    /// <summary>
    /// Filled in Awake from TelaJogo's first nine children. Index i is the row-major board
    /// position: 0 to 2 is the top row and 0, 4, 8 is a diagonal, matching Marcar.
    /// </summary>
    private Button[] PCS = new Button[9];
    private Color corBLs = new Color32(50, 128, 128, 128);//Varia mais a opacidade..
    /// <summary>
    /// True from a user move until Update hands over the turn. QuemVenceu leaves it true after a
    /// computer win, which refuses clicks and lets the computer move first in the next round.
    /// </summary>
    private bool US_Jogou = false;
    /// <summary>
    /// Set while the computer's reply is pending and cleared at the end of verificarVitoria, so
    /// Update starts only one IA_Joga per user move.
    /// </summary>
    private bool IA_Jogou = false;
    /// <summary>
    /// Set by QuemVenceu; it stops further win checks and the face flicker and makes Update clear
    /// Marcar until btClicado rebuilds it.
    /// </summary>
    private bool Vencedor = false;
    /// <summary>
    /// One-shot request for Update to set the Comemorar flags on the winning cells.
    /// </summary>
    private bool vibrar = false;
    /// <summary>
    /// Moves made this round, from 0 to 9. QuemVenceu sets 10, which no move check accepts, until
    /// btClicado puts it back to 0.
    /// </summary>
    public int JogadaNum;
    public List<int> Marcar = new List<int>(); //são 9 espaços para a IA e US..
    #endregion

    #region Instâncias...
    private void Awake()
    {
        // The 9 here is only capacity; the Add in the loop supplies the nine zero entries.
        Marcar = new List<int>(9);
        for (int i = 0; i < PCS.Length; i++)
        {
            // Assumes TelaJogo has at least nine children in board order, each with a Button and
            // an Image.
            PCS[i] = TelaJogo.transform.GetChild(i).gameObject.GetComponent<Button>();
            // The name carries state: verificarVitoria renames winning cells to "V", and btClicado
            // restores this form.
            PCS[i].name = "PCS (" + i + ")";
            PCS[i].gameObject.GetComponent<Image>().sprite = BL;
            PCS[i].gameObject.GetComponent<Image>().color = corBLs;
            PCS[i].gameObject.AddComponent<AnimarCaras>();
            // A for loop's variable is shared by every lambda that captures it and ends at 9, so
            // without this copy every click would pass 9 to Jogada_USU.
            int j = i;
            PCS[j].onClick.AddListener(() => Jogada_USU(j));
            Marcar.Add(0); //energia de todas as posições...
        }
        CTRLGeral.AJUSTE_ESPECIAL = true; //Virar a tela qdo del não suportar..
        Vitoria.SetActive(false);
        Vencedor = false;
    }
    #endregion

    #region Função Start...
    private void Start()
    {
        // Update compares this with CTRLGeral.ATIVIDADE to detect a restart request for this
        // scene.
        CTRLGeral.cenaAtual = SceneManager.GetActiveScene().buildIndex;
        CTRLGeral.PAINEL_CTRL_VER = true; //Dejogo na atividade: Com todos os controles de volume, fx..

        // QuemJoga's width fits the sprite it shows: 500 for txtInfo[2], 320 for the turn sprites
        // and 260 after a round ends.
        QuemJoga.gameObject.GetComponent<RectTransform>().sizeDelta = new Vector2(500, 60f); //dimencionar por posição, pelos sprites da 'referência'..
        QuemJoga.gameObject.GetComponent<Image>().sprite = txtInfo[2];
        QuemJoga.gameObject.SetActive(true);
        iniciar();
    }
    #endregion

    #region Update..
    private void Update()
    {
        // retornaMenu clears RETORNAR at once, so the scene load is started only once.
        if (CTRLGeral.RETORNAR)
        {
            retornaMenu();
        }

        // iniciar sets ATIVIDADE to 0, so a restart requested this way runs once instead of every
        // frame.
        if (CTRLGeral.ATIVIDADE == CTRLGeral.cenaAtual)
        {
            iniciar();
        }

        // Clearing US_Jogou and setting IA_Jogou keeps this from firing again next frame.
        // JogadaNum < 9 skips it when the board is full or the round has ended (10).
        if (US_Jogou && !IA_Jogou && (JogadaNum < 9))
        {
            US_Jogou = false;
            IA_Jogou = true;
            // Cells stay locked during the half-second wait, and Jogada_IA unlocks them.
            for (int i = 0; i < PCS.Length; i++) { PCS[i].interactable = false; }
            StartCoroutine(IA_Joga());
        }

        Tempo += Time.deltaTime;
        // Count > 0 stops the flicker after a winner has cleared Marcar below, until btClicado
        // refills it.
        if ((Tempo >= limiteTempo) && (Marcar.Count > 0))
        {
            limiteTempo = Random.Range(0.05f, 0.6f);
            Tempo = 0;
            // The int bounds are exclusive, so mC is 0 to 7, leaving out the winner's face US[8],
            // and pC is any of the nine cells.
            int mC = Random.Range(0, US.Length - 1);
            int pC = Random.Range(0, PCS.Length);
            // Only user cells flicker, and computer cells keep the IA sprite. After a win the
            // faces stay put, so face 8 on the winning line is not replaced.
            if ((Marcar[pC] == idUS) && (!Vencedor))
            {
                PCS[pC].gameObject.GetComponent<Image>().sprite = US[mC];
            }
            if (Vencedor) { Marcar.Clear(); }
        }

        // Runs on the frame after MostrarLinhaVencedora. US_Jogou, as QuemVenceu leaves it, picks
        // the effect: false after a user win gives shaking only, true after a computer win gives
        // shaking and spinning.
        if (vibrar)
        {
            vibrar = false;
            for (int j = 0; j < PCS.Length; j++)
            {
                if ((PCS[j].name == "V") && !US_Jogou)
                {
                    PCS[j].gameObject.GetComponent<Comemorar>().vibrar = true;
                    PCS[j].gameObject.GetComponent<Comemorar>().girar = false;
                }
                else if ((PCS[j].name == "V") && US_Jogou)
                {
                    PCS[j].gameObject.GetComponent<Comemorar>().vibrar = true;
                    PCS[j].gameObject.GetComponent<Comemorar>().girar = true;
                }
            }
        }
    }
    #endregion

    #region Retorna para a atividade Menu Selecionar...
    private void retornaMenu()
    {
        // Music stops through the shared TOCANDO flag, then the scene with build index 1 is
        // loaded.
        CTRLGeral.RETORNAR = false;
        CTRLGeral.TOCANDO = false; //fazer a música parar de tocar..     

        StartCoroutine(CarregarCena(1));
    }
    #endregion    
    #region Iniciar atividade...
    /// <summary>
    /// Starts a fresh round: shows the turn label, hides the result panel and lets btClicado
    /// rebuild the board. Called from Start, from Update on an external request and from Reiniciar.
    /// </summary>
    private void iniciar()
    {
        CTRLGeral.ATIVIDADE = 0;
        CTRLGeral.MOSTRAR_CONTINUE = false;     //continuar de onde parou..

        QuemJoga.gameObject.SetActive(true);
        Vitoria.SetActive(false);
        Marcar.Clear();
        btClicado();
    }
    #endregion
    #region Corotina IA_Joga...
    /// <summary>
    /// Delays the computer's reply by half a second; Update starts it once per user move.
    /// </summary>
    IEnumerator IA_Joga()
    {
        yield return new WaitForSeconds(0.5f);//esperar meio segundo para jogar..
        Jogada_IA();
    }
    #endregion

    #region Jogada do US, e som...
    /// <summary>
    /// Handles a click on cell id. The move is refused with the error sound if the user has already
    /// moved this turn, the cell is taken, or the round is over (JogadaNum 10).
    /// </summary>
    private void Jogada_USU(int id)
    {
        if ((!US_Jogou) && (Marcar[id] == 0) && (JogadaNum <= 9))
        {
            QuemJoga.gameObject.GetComponent<RectTransform>().sizeDelta = new Vector2(320f, 60f);
            QuemJoga.gameObject.GetComponent<Image>().sprite = txtInfo[1];
            JogadaNum += 1;
            // The upper bound is exclusive, so this draws face 0 to 7 and keeps face 8 for the
            // winning line.
            int cara = Random.Range(0, 8);
            PCS[id].gameObject.GetComponent<Image>().sprite = US[cara];
            PCS[id].gameObject.GetComponent<Image>().color = Color.white;
            // Reiniciar turns cicloCaras off again for every cell.
            PCS[id].gameObject.GetComponent<AnimarCaras>().cicloCaras = true;
            Marcar[id] = idUS;
            US_Jogou = true;
            for (int i = 0; i < PCS.Length; i++) { PCS[i].interactable = false; }
            // The user's win is checked immediately; if it ends the game, QuemVenceu sets
            // JogadaNum to 10, and the JogadaNum < 9 check in Update then keeps the computer from
            // replying.
            verificarVitoria(idUS);
        }
        else
        {
            GameObject tE = Instantiate(toqueErro, new Vector3(0, 0, 0), Quaternion.identity);
            tE.GetComponent<AudioSource>().volume = CTRLGeral.VOLUME_FX;
        }
    }
    #endregion
    #region Jogada da IA...
    /// <summary>
    /// Picks the computer's cell in three steps: complete one of its own lines, else block a user
    /// line, else play the last options or a random free cell. In each step every pattern is tested
    /// and a later match overwrites id, so the last matching pattern wins. id 9 means nothing found
    /// yet.
    /// </summary>
    private void Jogada_IA()
    {
        bool jogou = false;
        int id = 9;
        //Verifica se a IA pode vencer...

        //horizonta1...
        if ((Marcar[0] == 0) && (Marcar[1] == idIA) && (Marcar[2] == idIA)) { id = 0; }
        if ((Marcar[0] == idIA) && (Marcar[1] == 0) && (Marcar[2] == idIA)) { id = 1; }
        if ((Marcar[0] == idIA) && (Marcar[1] == idIA) && (Marcar[2] == 0)) { id = 2; }
        if ((Marcar[3] == 0) && (Marcar[4] == idIA) && (Marcar[5] == idIA)) { id = 3; }
        if ((Marcar[3] == idIA) && (Marcar[4] == 0) && (Marcar[5] == idIA)) { id = 4; }
        if ((Marcar[3] == idIA) && (Marcar[4] == idIA) && (Marcar[5] == 0)) { id = 5; }
        if ((Marcar[6] == 0) && (Marcar[7] == idIA) && (Marcar[8] == idIA)) { id = 6; }
        if ((Marcar[6] == idIA) && (Marcar[7] == 0) && (Marcar[8] == idIA)) { id = 7; }
        if ((Marcar[6] == idIA) && (Marcar[7] == idIA) && (Marcar[8] == 0)) { id = 8; }

        //Vertical...
        if ((Marcar[0] == 0) && (Marcar[3] == idIA) && (Marcar[6] == idIA)) { id = 0; }
        if ((Marcar[0] == idIA) && (Marcar[3] == 0) && (Marcar[6] == idIA)) { id = 3; }
        if ((Marcar[0] == idIA) && (Marcar[3] == idIA) && (Marcar[6] == 0)) { id = 6; }

        if ((Marcar[1] == 0) && (Marcar[4] == idIA) && (Marcar[7] == idIA)) { id = 1; }
        if ((Marcar[1] == idIA) && (Marcar[4] == 0) && (Marcar[7] == idIA)) { id = 4; }
        if ((Marcar[1] == idIA) && (Marcar[4] == idIA) && (Marcar[7] == 0)) { id = 7; }

        if ((Marcar[2] == 0) && (Marcar[5] == idIA) && (Marcar[8] == idIA)) { id = 2; }
        if ((Marcar[2] == idIA) && (Marcar[5] == 0) && (Marcar[8] == idIA)) { id = 5; }
        if ((Marcar[2] == idIA) && (Marcar[5] == idIA) && (Marcar[8] == 0)) { id = 8; }

        //Diagonal...
        if ((Marcar[0] == 0) && (Marcar[4] == idIA) && (Marcar[8] == idIA)) { id = 0; }
        // Example: the computer on 0 and 8 with 4 free gives id 4, which replaces any row or
        // column match found before it.
        if ((Marcar[0] == idIA) && (Marcar[4] == 0) && (Marcar[8] == idIA)) { id = 4; }
        if ((Marcar[0] == idIA) && (Marcar[4] == idIA) && (Marcar[8] == 0)) { id = 8; }

        if ((Marcar[2] == 0) && (Marcar[4] == idIA) && (Marcar[6] == idIA)) { id = 2; }
        if ((Marcar[2] == idIA) && (Marcar[4] == 0) && (Marcar[6] == idIA)) { id = 4; }
        if ((Marcar[2] == idIA) && (Marcar[4] == idIA) && (Marcar[6] == 0)) { id = 6; }
        /*-------------------------------------------------------------------------------*/
        if (id < 9) //minha lógica tenta vencer, tenta bloquear, qdo nao da certo, joga aleatorio..
        {
            // A winning move: verificarVitoria at the end of this method finds the completed line.
            Marcar[id] = idIA; /*Marcar a jogada..*/
            PCS[id].gameObject.GetComponent<Image>().sprite = IA;
            PCS[id].gameObject.GetComponent<Image>().color = Color.white;
            jogou = true;
            JogadaNum += 1;
        } //fim if...
        else if ((id == 9))
        {
            //Senão, bloqueia o Usuário...

            //Horizonta...
            if ((Marcar[0] == 0) && (Marcar[1] == idUS) && (Marcar[2] == idUS)) { id = 0; jogou = true; }
            // The same eight lines are scanned for two user cells and a free third. Example: the
            // user on 0 and 1 with 2 free gives id 2, unless a later pattern also matches.
            if ((Marcar[0] == idUS) && (Marcar[1] == 0) && (Marcar[2] == idUS)) { id = 1; jogou = true; }
            if ((Marcar[0] == idUS) && (Marcar[1] == idUS) && (Marcar[2] == 0)) { id = 2; jogou = true; }
            if ((Marcar[3] == 0) && (Marcar[4] == idUS) && (Marcar[5] == idUS)) { id = 3; jogou = true; }
            if ((Marcar[3] == idUS) && (Marcar[4] == 0) && (Marcar[5] == idUS)) { id = 4; jogou = true; }
            if ((Marcar[3] == idUS) && (Marcar[4] == idUS) && (Marcar[5] == 0)) { id = 5; jogou = true; }
            if ((Marcar[6] == 0) && (Marcar[7] == idUS) && (Marcar[8] == idUS)) { id = 6; jogou = true; }
            if ((Marcar[6] == idUS) && (Marcar[7] == 0) && (Marcar[8] == idUS)) { id = 7; jogou = true; }
            if ((Marcar[6] == idUS) && (Marcar[7] == idUS) && (Marcar[8] == 0)) { id = 8; jogou = true; }

            //Vertical...
            if ((Marcar[0] == 0) && (Marcar[3] == idUS) && (Marcar[6] == idUS)) { id = 0; jogou = true; }
            if ((Marcar[0] == idUS) && (Marcar[3] == 0) && (Marcar[6] == idUS)) { id = 3; jogou = true; }
            if ((Marcar[0] == idUS) && (Marcar[3] == idUS) && (Marcar[6] == 0)) { id = 6; jogou = true; }

            if ((Marcar[1] == 0) && (Marcar[4] == idUS) && (Marcar[7] == idUS)) { id = 1; jogou = true; }
            if ((Marcar[1] == idUS) && (Marcar[4] == 0) && (Marcar[7] == idUS)) { id = 4; jogou = true; }
            if ((Marcar[1] == idUS) && (Marcar[4] == idUS) && (Marcar[7] == 0)) { id = 7; jogou = true; }

            if ((Marcar[2] == 0) && (Marcar[5] == idUS) && (Marcar[8] == idUS)) { id = 2; jogou = true; }
            if ((Marcar[2] == idUS) && (Marcar[5] == 0) && (Marcar[8] == idUS)) { id = 5; jogou = true; }
            if ((Marcar[2] == idUS) && (Marcar[5] == idUS) && (Marcar[8] == 0)) { id = 8; jogou = true; }

            //Diagonal...
            if ((Marcar[0] == 0) && (Marcar[4] == idUS) && (Marcar[8] == idUS)) { id = 0; jogou = true; }
            if ((Marcar[0] == idUS) && (Marcar[4] == 0) && (Marcar[8] == idUS)) { id = 4; jogou = true; }
            if ((Marcar[0] == idUS) && (Marcar[4] == idUS) && (Marcar[8] == 0)) { id = 8; jogou = true; }

            if ((Marcar[2] == 0) && (Marcar[4] == idUS) && (Marcar[6] == idUS)) { id = 2; jogou = true; }
            if ((Marcar[2] == idUS) && (Marcar[4] == 0) && (Marcar[6] == idUS)) { id = 4; jogou = true; }
            if ((Marcar[2] == idUS) && (Marcar[4] == idUS) && (Marcar[6] == 0)) { id = 6; jogou = true; } //Fim if...

            if (id < 9) //Minha lógica tentou vencer e bloquear..
            {
                //Bloquear o usuário..
                Marcar[id] = idIA; /*Marcar a jogada..*/
                PCS[id].gameObject.GetComponent<Image>().sprite = IA;
                PCS[id].gameObject.GetComponent<Image>().color = Color.white;
                jogou = true;
                JogadaNum += 1;
            } //Fim Sub-'if'..
        } //Fim elseif...

        //joga aleatorio...
        if ((id == 9) && (!jogou))
        {
            int cont = 0, livre = 0, i = 0;
            for (i = 0; i < PCS.Length; i++)
            {
                if (Marcar[i] != 0) { cont += 1; }
                else { livre = i; }
            }
            // Here at most two cells are free, and livre is the highest-index free one. Example:
            // with 3 and 7 free, the computer takes 7 without a random draw.
            if (cont >= 7)
            {
                PCS[livre].gameObject.GetComponent<Image>().sprite = IA;
                PCS[livre].gameObject.GetComponent<Image>().color = Color.white;
                jogou = true;
                Marcar[livre] = idIA; /*Marcar a jogada..*/
                JogadaNum += 1;
            }
            else
            {
                id = 0;
                // At least three cells are free on this path, so the loop ends once the draw lands
                // on one of them.
                while (!jogou)
                {
                    // Random.Range with int arguments excludes the upper bound, so this draws any of
                    // the nine cells until it finds a free one.
                    id = Random.Range(0, PCS.Length); //joga randomico uma jogada..
                    if (Marcar[id] == 0)
                    {
                        Marcar[id] = idIA; /*Marcar a jogada..*/
                        PCS[id].gameObject.GetComponent<Image>().sprite = IA;
                        PCS[id].gameObject.GetComponent<Image>().color = Color.white;
                        jogou = true;
                        JogadaNum += 1;
                    }
                }
            }
        }
        // Unlocks the board and shows the your-turn sprite before the win check; after a computer
        // win, QuemVenceu changes the sprite and US_Jogou blocks clicks.
        for (int i = 0; i < PCS.Length; i++) { PCS[i].interactable = true; }
        QuemJoga.gameObject.GetComponent<RectTransform>().sizeDelta = new Vector2(320f, 60f);
        QuemJoga.gameObject.GetComponent<Image>().sprite = txtInfo[0];
        // This call also clears IA_Jogou, so Update can start the computer's next reply.
        verificarVitoria(idIA);
    }
    #endregion

    #region Mostrar Linha vencedora...
    /// <summary>
    /// Resets every cell not named "V" to the blank sprite and colour. For a user win the "V" cells
    /// switch to face 8, while the computer's keep the IA sprite. Then asks Update for the
    /// celebration and starts the restart timer.
    /// </summary>
    private void MostrarLinhaVencedora(int q)
    {
        for (int i = 0; i < PCS.Length; i++)
        {
            if (PCS[i].name != "V")
            {
                PCS[i].gameObject.GetComponent<Image>().sprite = BL;
                PCS[i].gameObject.GetComponent<Image>().color = corBLs;
            }
            else if (q == idUS)
            {
                //Aqui muda a figura do vencedor..
                PCS[i].gameObject.GetComponent<Image>().sprite = US[8];
            }
        }
        vibrar = true;
        StartCoroutine("Reiniciar");
    }
    #endregion
    #region Corotina Reiniciar...
    /// <summary>
    /// Stops face cycling on all cells, waits 2.5 seconds while the result shows, then restarts
    /// through iniciar.
    /// </summary>
    IEnumerator Reiniciar()
    {
        for (int i = 0; i < PCS.Length; i++)
        {
            PCS[i].gameObject.GetComponent<AnimarCaras>().cicloCaras = false;
        }
        yield return new WaitForSeconds(2.5f);
        iniciar();
    }
    #endregion

    #region Quem venceu...   
    /// <summary>
    /// Ends the round for q: idIA, idUS, or 0 for a draw. A draw names no cells "V", so it skips
    /// MostrarLinhaVencedora and starts Reiniciar directly.
    /// </summary>
    private void QuemVenceu(int q)//fazer dejogo as vitórias..
    {
        if (q == idIA)
        {
            QuemJoga.gameObject.GetComponent<Image>().sprite = txtInfo[1];
            Vitoria.transform.GetChild(0).GetComponent<Image>().sprite = txtResultado[2];
            Vitoria.SetActive(true);
            GameObject perdeu = Instantiate(Perdeu[0], new Vector3(0f, 0f, 0f), Quaternion.identity);
            perdeu.GetComponent<AudioSource>().volume = CTRLGeral.VOLUME_FX;
            // Left true, so clicks are refused until the reset. When JogadaNum is back to 0,
            // Update sees it and the computer opens the next round.
            US_Jogou = true;
            MostrarLinhaVencedora(q);
        }
        else if (q == idUS)
        {
            QuemJoga.gameObject.GetComponent<Image>().sprite = txtInfo[0];
            Vitoria.transform.GetChild(0).GetComponent<Image>().sprite = txtResultado[0];
            Vitoria.SetActive(true);
            GameObject aplausos = Instantiate(Aplausos, new Vector3(0f, 0f, 0f), Quaternion.identity);
            aplausos.GetComponent<AudioSource>().volume = CTRLGeral.VOLUME_FX;
            // The user's move left this true; clearing it gives a shake without spinning and keeps
            // Update from handing the next round's first move to the computer.
            US_Jogou = false;
            MostrarLinhaVencedora(q);
        }
        else
        {
            Vitoria.transform.GetChild(0).GetComponent<Image>().sprite = txtResultado[1];
            Vitoria.SetActive(true);
            GameObject perdeu = Instantiate(Perdeu[1], new Vector3(0f, 0f, 0f), Quaternion.identity);
            perdeu.GetComponent<AudioSource>().volume = CTRLGeral.VOLUME_FX;
            StartCoroutine("Reiniciar");
        }
        QuemJoga.gameObject.GetComponent<RectTransform>().sizeDelta = new Vector2(260f, 60f);
        QuemJoga.gameObject.SetActive(false);
        // 10 fails both move checks: Update needs below 9 and Jogada_USU needs 9 or less.
        JogadaNum = 10;
        Vencedor = true;
    }
    #endregion
    #region Ver se há condição de vitória...
    /// <summary>
    /// Runs after every move with the mover's id. The cells' names, not Marcar, carry the winning
    /// line to QuemVenceu, MostrarLinhaVencedora and Update.
    /// </summary>
    private void verificarVitoria(int q)
    {
        if (!Vencedor)
        {
            if ((Marcar[0] == q) && (Marcar[1] == q) && (Marcar[2] == q))
            {
                PCS[0].name = "V"; PCS[1].name = "V"; PCS[2].name = "V";
            }
            if ((Marcar[3] == q) && (Marcar[4] == q) && (Marcar[5] == q))
            {
                PCS[3].name = "V"; PCS[4].name = "V"; PCS[5].name = "V";
            }
            if ((Marcar[6] == q) && (Marcar[7] == q) && (Marcar[8] == q))
            {
                PCS[6].name = "V"; PCS[7].name = "V"; PCS[8].name = "V";
            }
            if ((Marcar[0] == q) && (Marcar[3] == q) && (Marcar[6] == q))
            {
                PCS[0].name = "V"; PCS[3].name = "V"; PCS[6].name = "V";
            }
            if ((Marcar[1] == q) && (Marcar[4] == q) && (Marcar[7] == q))
            {
                PCS[1].name = "V"; PCS[4].name = "V"; PCS[7].name = "V";
            }
            if ((Marcar[2] == q) && (Marcar[5] == q) && (Marcar[8] == q))
            {
                PCS[2].name = "V"; PCS[5].name = "V"; PCS[8].name = "V";
            }
            if ((Marcar[0] == q) && (Marcar[4] == q) && (Marcar[8] == q))
            {
                PCS[0].name = "V"; PCS[4].name = "V"; PCS[8].name = "V";
            }
            if ((Marcar[2] == q) && (Marcar[4] == q) && (Marcar[6] == q))
            {
                PCS[2].name = "V"; PCS[4].name = "V"; PCS[6].name = "V";
            }
            // More than one line can match in the same check: every line is named first, then
            // QuemVenceu runs once for them all.
            if (System.Array.Exists(PCS, pc => pc.name == "V")) { QuemVenceu(q); }//q é ganhador..
        }
        // A draw is declared only when the ninth move completed no line. A winning ninth move has
        // already set Vencedor, so this is skipped.
        if ((JogadaNum == 9) && !Vencedor) { QuemVenceu(0); }
        if (IA_Jogou) { IA_Jogou = false; }
    }
    #endregion
    #region Reinicia tela se todo mundo estiver click..
    /// <summary>
    /// Rebuilds the board with nine zeros, blank cells, restored names, no shaking, all cells
    /// clickable and JogadaNum 0. US_Jogou is left as it is. It reads Comemorar from each cell,
    /// which Awake does not add, so every button must already carry one.
    /// </summary>
    private void btClicado()
    {
        Marcar = new List<int>();
        vibrar = false;
        for (int i = 0; i < PCS.Length; i++)
        {
            PCS[i].gameObject.GetComponent<Image>().color = corBLs;
            PCS[i].gameObject.GetComponent<Image>().sprite = BL;
            PCS[i].name = "PCS (" + i + ")";
            PCS[i].gameObject.GetComponent<Comemorar>().vibrar = false;
            PCS[i].interactable = true;
            Marcar.Add(0);
        }
        JogadaNum = 0;
        Vitoria.SetActive(false);
        Vencedor = false;
    }
    #endregion

    #region Função CorotinaCarregarCena...
    /// <summary>
    /// Starts an asynchronous load and yields one frame at a time until it reports done.
    /// </summary>
    IEnumerator CarregarCena(int Scene)
    {
        AsyncOperation carregar = SceneManager.LoadSceneAsync(Scene);
        while (!carregar.isDone)
        {
            yield return null;
        }
    }
    #endregion
}

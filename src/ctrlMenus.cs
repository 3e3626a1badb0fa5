/*
 * Tracks score and level for the board run by CataTudo, trading static flags with it. When
 * CataTudo's drop-in ends, Iniciar starts the count; once PONTOS reaches the target for level FS,
 * play pauses, a level or win panel shows and FS moves on. When CataTudo has cleared the board,
 * continuar hides the panels and asks for the next board. retornaMenu resets the state and loads
 * scene 1.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;

public class ctrlMenus : MonoBehaviour
{
    /// <summary>
    /// Score targets per level, taken from CTRLGeral.FasesCataTudo in Awake. PONTOS is reset only
    /// by retornaMenu, so each target is compared with the running total over all levels.
    /// </summary>
    int[] fase = new int[CTRLGeral.FasesCataTudo.Length];
    public GameObject Vitoria, FaseOK;
    public GameObject Aplausos;

    public bool CONTAGEM;
    public static bool INICIADO;
    public static int PONTOS;
    int soma = 0;

    /// <summary>
    /// Current level index; CataTudo reads it as nivel to choose how many colours appear.
    /// </summary>
    public static int FS;

    private void Awake()
    {
        fase = CTRLGeral.FasesCataTudo;
        Vitoria.SetActive(false);
        FaseOK.SetActive(false);
    }

    // Use this for initialization
    void Start()
    {
        CTRLGeral.cenaAtual = SceneManager.GetActiveScene().buildIndex;
        FS = 0;
        CTRLGeral.PAINEL_CTRL_VER = true;
        CTRLGeral.PAINEL_INFO1_VER = true;
        CTRLGeral.PAINEL_INFO1_TIT = "PONTOS";
        CTRLGeral.PAINEL_INFO1_TXT = "0";
        CTRLGeral.REINICIAR_CATATUDO = false;
    }

    // Update is called once per frame
    void Update()
    {
        if (CTRLGeral.RETORNAR)
        {
            retornaMenu();
        }
        if (CataTudo.LIBERAR_BT)
        {
            CataTudo.LIBERAR_BT = false;
            Iniciar();
        }

        if(CTRLGeral.REINICIAR_CATATUDO)
        {
            CTRLGeral.REINICIAR_CATATUDO = false;
            continuar();
        }

        if (CONTAGEM)
        {
            // Reaching the target pauses the game so CataTudo clears the board. Only the last
            // level sets FS to fase.Length, which is out of range for fase, so Iniciar leaves
            // CONTAGEM false after that.
            if (PONTOS >= fase[FS])
            {
                INICIADO=CONTAGEM = false;
                CTRLGeral.PAUSAR_CATATUDO = true;
                
                if (FS < fase.Length - 1)
                {
                    FaseOK.SetActive(true);
                    FS++;
                    Instantiate(Aplausos, new Vector3(0, 0, 0), Quaternion.identity).GetComponent<AudioSource>().volume = CTRLGeral.VOLUME_FX;
                }
                else
                {
                    Vitoria.SetActive(true);
                    FS = fase.Length;
                    Instantiate(Aplausos, new Vector3(0, 0, 0), Quaternion.identity).GetComponent<AudioSource>().volume = CTRLGeral.VOLUME_FX;
                }
            }
            CTRLGeral.PAINEL_INFO1_TXT = PONTOS.ToString();
        }
    }
    void Iniciar()
    {
        INICIADO = true;
        // After the last level FS equals fase.Length, so counting stays off.
        CONTAGEM = FS < fase.Length;
        if (FS >= 1)
        {
            CataTudo.INICIOU = true;
        }
    }
    public void retornaMenu()
    {
        CTRLGeral.RETORNAR = false;
        INICIADO = CONTAGEM = false;
        PONTOS = 0;
        FS=0;
        CTRLGeral.TOCANDO = false;
        StartCoroutine(CarregarCena(1));
    }
    /// <summary>
    /// Called once CataTudo has destroyed the old board; REINICIAR makes its Update build the next,
    /// larger one.
    /// </summary>
    public void continuar()
    {
        Vitoria.SetActive(false);
        FaseOK.SetActive(false);
        CataTudo.INICIOU=true;
        CataTudo.REINICIAR = true;

    }
    IEnumerator CarregarCena(int n)
    {
        AsyncOperation carregar = SceneManager.LoadSceneAsync(n);
        // Yields one frame at a time until the scene has loaded.
        while (carregar.isDone == false)
        {
            yield return null;
        }
    }
}

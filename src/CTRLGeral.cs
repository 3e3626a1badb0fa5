using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Values shared by every scene and the side panel. Scenes talk to each other only through these
/// static fields: one side raises a flag and the other clears it when it acts on it.
/// </summary>
public static class CTRLGeral
{
    // CENAS
    public static int cenaAtual;
    public static int cenaAnterior;
    /// <summary>
    /// Set by the side panel's INICIAR to the build index of the scene that must start.
    /// </summary>
    public static int ATIVIDADE;
    public static bool RETORNAR;
    public static bool AJUSTE_ESPECIAL;
    public static bool DISP_AUDIO_CRIADO;

    // PAINEL LATERAL
    public static bool PAINEL_ESQ_VISIVEL;
    public static bool MENU_ABERTO;
    public static bool AUTO_OCULTAR_MENU;
    public static bool PAINEL_CTRL_VER;
    public static bool PAINEL_EXTRA_VER;
    public static string TITULO_EXTRA = "";
    public static bool BOTAO_EXTRA_ATIVO;
    public static bool BOTAO_EXTRA_USAR;
    public static Color BOTAO_EXTRA_COR = Color.yellow;
    public static string BOTAO_EXTRA_TXT = "";
    public static bool PAINEL_INFO1_VER;
    public static string PAINEL_INFO1_TIT = "";
    public static string PAINEL_INFO1_TXT = "";
    public static bool PAINEL_INFO2_VER;
    public static bool BT_IMAGEM_PROXIMA;
    public static bool BT_IMAGEM_ANTERIOR;
    public static bool ATIVAR_NUMERADORES;
    public static bool MOSTRAR_NUMERADOR;
    public static bool MOSTRAR_CONTINUE;

    // AUDIO
    public static float VOLUME_FX = 0.5f;
    /// <summary>
    /// 0 means not set yet; painelToques then takes its slider's default.
    /// </summary>
    public static float VOLUME_MD;
    public static bool AJUSTE_VOLUME_MIDIA;
    public static bool TOCANDO;

    // MOVIMENTO: seconds between the preview pictures
    public static float tpImg = 3f;

    // CATA TUDO: points target of each level, one level per entry
    public static int[] FasesCataTudo = new int[] { 300, 600, 900, 1200 };
    public static bool PAUSAR_CATATUDO;
    public static bool REINICIAR_CATATUDO;

    // VIDEOS
    public const int TOTAL_VIDEOS = 2;
    public static List<string> NOMES_VIDEOS = new List<string>();
    public static string[] VIDEOS;
    public static string DIR_VIDEOS = "";
    public static bool MOSTRAR_DOWNLOAD;
    public static bool SAIU_VIDEO;
    public static bool RODA_VIDEO_INI;
    public static bool PLAY_VIDEO;
    public static bool STOP_VIDEO;
    public static bool PROX_VIDEO;
    public static bool ANTE_VIDEO;
    public static bool CONECTIVIDADE;
    public static bool AUTORIZAR_DOWNS;
    public static bool BAIXANDO;
    public static bool BAIXAR;
    public static bool INTERROMPER_DOWN;
    public static int INDICE_VIDEO;
    public static string DOWN_VIDEO = "";
}

/*
 * Builds game scenes 2, 3 and 5 to 10, each by making a root object, adding that game's controller
 * and filling its fields with objects, placeholder sprites and sound prefabs from the helpers in
 * Cenas. Fields the game keeps private are written by name through Campo, using reflection. Pieces
 * that a game clones at run time (cards, tiles, the explosion, the sample image) are built inside
 * Prefab so they stay out of the scene until instantiated. Because Motor runs Awake only after the
 * builder returns, the order of the assignments inside a builder does not matter to the scripts'
 * Awake or Start.
 */
using System.Reflection;
using UnityEngine;
using UnityEngine.UI;

namespace Exemplo
{
    public static partial class Cenas
    {
        /// <summary>
        /// Indexes 1, 4 and 11 are registered in Registrar rather than here.
        /// </summary>
        static void RegistrarJogos()
        {
            Motor.Cenas[2] = Memoria;
            Motor.Cenas[3] = Memorize;
            Motor.Cenas[5] = Movimento;
            Motor.Cenas[6] = CataTudo;
            Motor.Cenas[7] = Sombras;
            Motor.Cenas[8] = Velha;
            Motor.Cenas[9] = OlhoVivo;
            Motor.Cenas[10] = Videos;
        }

        /// <summary>An inspector value kept in a private [SerializeField].</summary>
        static void Campo(object alvo, string nome, object valor) =>
            alvo.GetType().GetField(nome, BindingFlags.NonPublic | BindingFlags.Instance).SetValue(alvo, valor);

        static GameObject Tela()
        {
            // Every builder that uses Tela gets an EventSystem. CataTudo and Videos make theirs
            // directly.
            SistemaDeEventos();
            return UI("Tela", null, 0, 0, 1280, 720);
        }

        /// <summary>An overlay that shows a picture in its child 0.</summary>
        static GameObject Painel(string nome, GameObject pai, string sprite)
        {
            GameObject g = Img(nome, pai, sprite, 0, 0, 600, 300).gameObject;
            // Created first, so it is the overlay's child 0. Adding a child before it would shift
            // that index.
            Img("Imagem", g, null, 0, 0, 500, 200);
            return g;
        }

        // scene 2: MEMÓRIA
        static void Memoria()
        {
            GameObject tela = Tela();
            var jogo = tela.AddComponent<DistribuirCartas>();
            jogo.Vitoria = Painel("Vitoria", tela, "vitoria");
            // Slot 0 is the memorize prompt and slot 1 the find prompt.
            jogo.txtInfo = new[] { Spr("memorize"), Spr("encontre") };
            jogo.Alerta = Img("Alerta", tela, null, 0, 320, 500, 60).gameObject;
            jogo.Aplausos = Som("aplausos", 3);
            jogo.audioCerto = Som("certo");
            jogo.audioErro = Som("erro");
            // Makes carta0 to carta10, then overwrites slot 10 with the back sprite, leaving ten
            // faces at 0 to 9.
            jogo.img = Sprs("carta", 11);
            jogo.img[10] = Spr("verso");
            GameObject carta = Prefab(() =>
            {
                // With a null parent the card is a root, and inside Prefab that makes it a prefab
                // rather than a scene object.
                GameObject c = Img("Carta", null, null, 0, 0, 150, 150).gameObject;
                c.AddComponent<Button>();
                // Child order is Face, then Capa, both covering the whole card.
                Img("Face", c, null, 0, 0, 150, 150);
                Img("Capa", c, null, 0, 0, 150, 150);
                return c;
            });
            // The private field name must match exactly. Otherwise GetField returns null and the
            // call throws.
            Campo(jogo, "mesaJogo", UI("Mesa", tela, 100, 0, 900, 600).transform);
            // The card prefab goes into a private field as well, through the same reflection path.
            Campo(jogo, "Cartas", carta);
        }

        // scene 3: MEMORIZE
        static void Memorize()
        {
            GameObject tela = Tela();
            var jogo = tela.AddComponent<MemorizeCores>();
            jogo.Alerta = Img("Alerta", tela, null, 0, 320, 500, 60).gameObject;
            jogo.Vitoria = Painel("Vitoria", tela, "parabens");
            jogo.Aplausos = Som("aplausos", 3);
            // Slot 0 praises the player and slot 1 says it is their turn.
            jogo.txtInfo = new[] { Spr("muitoBem"), Spr("suaVez") };
            // Makes mensagem0 to mensagem9.
            jogo.infos = Sprs("mensagem", 10);
            // Eight note sound prefabs, nota0 to nota7.
            jogo.btAudios = Sons("nota", 8);
            // Lays out a 4x2 grid stepping 200 each way. For example, i = 5 lands at (-100, -100).
            // btCores is indexed, so the component must already hold an array of at least eight.
            for (int i = 0; i < 8; i++)
                jogo.btCores[i] = Img("Cor" + i, tela, "bola", -300 + 200 * (i % 4), 100 - 200 * (i / 4), 210, 210);
            // The "erro" name here is a sprite, separate from the sound prefabs of the same name
            // used elsewhere.
            jogo.btErro = Img("Erro", tela, "erro", 0, -300).gameObject;
        }

        // scene 5: MOVIMENTO
        static void Movimento()
        {
            GameObject tela = Tela();
            GameObject pecas = UI("Pecas", tela, 100, 0, 660, 660);
            // The whole picture gets a Text child named Numero, like each piece.
            Txt("Numero", Img("Inteira", pecas, null, 0, 0, 660, 660).gameObject, "");
            // Pieces are numbered 1 to 9, and a - 1 gives a 3x3 grid of 220 steps. For example,
            // Peca1 sits at (-220, 220) and Peca5 at (0, 0).
            for (int a = 1; a < 10; a++)
            {
                Image p = Img("Peca" + a, pecas, null, -220 + 220 * ((a - 1) % 3), 220 - 220 * ((a - 1) / 3), 220, 220);
                // Each piece has child 0 Recorte, then child 1 Numero.
                Img("Recorte", p.gameObject, null, 0, 0, 220, 220);
                Txt("Numero", p.gameObject, "");
            }
            // Same position and size as Pecas, so its number overlays the board.
            GameObject fake = UI("NumerosFake", tela, 100, 0, 660, 660);
            Txt("Numero", fake, "");
            var jogo = tela.AddComponent<DistribuirImgs>();
            jogo.Vitoria = Painel("Vitoria", tela, "vitoria");
            jogo.Aplausos = Som("aplausos", 3);
            jogo.painelNumsFAKE = fake;
            // Makes figura1 to figura6, numbered from 1.
            jogo.novaImg = Sprs("figura", 6, 1);
            jogo.audioEfxCerto = Som("certo");
            jogo.audioEfxErro = Som("erro");
        }

        // scene 6: CATA TUDO
        static readonly string[] bolas = { "RS", "VM", "RX", "AZ", "OL", "VD", "AM", "LR", "DM", "RB", "ES", "TP", "LH", "HV", "BB", "CR" };

        static void CataTudo()
        {
            SistemaDeEventos();
            // The camera is tagged so Camera.main can find it.
            var cam = new GameObject("Main Camera", typeof(Camera));
            cam.tag = "MainCamera";
            // The camera sits at z = -10 and the background at z = 5, so the background is in
            // front of the camera.
            cam.transform.position = new Vector3(0, 0, -10);
            var fundo = new GameObject("Fundo");
            fundo.transform.position = new Vector3(0, 0, 5);
            // global:: is needed because this builder method is itself named CataTudo.
            var jogo = new GameObject("CataTudo").AddComponent<global::CataTudo>();
            // Tile prefab i is named bolas[i]. tile is indexed, so the component must already hold
            // sixteen slots.
            for (int i = 0; i < 16; i++)
            {
                string nome = bolas[i];
                // Each tile carries a Renderer, a 2D box collider, an Animator and a VelAnimator.
                jogo.tile[i] = Prefab(() => new GameObject(nome, typeof(Renderer), typeof(BoxCollider2D), typeof(Animator), typeof(VelAnimator)));
            }
            // Makes beep0 to beep7, trip0 to trip6 and extra0 to extra2.
            jogo.AudiosBeep = Sons("beep", 8);
            jogo.AudiosTrip = Sons("trip", 7);
            jogo.AudiosExtras = Sons("extra", 3);
            jogo.Explodir = Prefab(() => new GameObject("Explosao", typeof(Renderer)));
            jogo.fundo = fundo;
            // Both fields get the same background object.
            jogo.fdGame = fundo;
            // Made with UI rather than Tela because the EventSystem already exists. Tela would add
            // a second one.
            GameObject tela = UI("Tela", null, 0, 0, 1280, 720);
            var menus = tela.AddComponent<ctrlMenus>();
            menus.Vitoria = Painel("Vitoria", tela, "vitoria");
            menus.FaseOK = Painel("FaseOK", tela, "faseOK");
            menus.Aplausos = Som("aplausos", 3);
        }

        // scene 7: SOMBRAS
        static void Sombras()
        {
            GameObject tela = Tela();
            GameObject painel = UI("Painel", tela, 100, 0, 1000, 700);
            // Twenty frames in a 5x4 grid with 200 steps. For example, i = 7 lands at (0, 100).
            // Each frame has one child, Sombra.
            for (int i = 0; i < 20; i++)
            {
                Image q = Img("Quadro" + i, painel, null, -400 + 200 * (i % 5), 300 - 200 * (i / 5), 150, 150);
                Img("Sombra", q.gameObject, null, 0, 0, 150, 150);
            }
            var jogo = tela.AddComponent<global::Sombras>();
            jogo.somPOP = Sons("pop", 4);
            // Makes cara0 to cara8 and figura0 to figura9.
            jogo.Caras = Sprs("cara", 9);
            jogo.imgs = Sprs("figura", 10);
            jogo.Vitoria = Painel("Vitoria", tela, "vitoria");
            jogo.Aplausos = Som("aplausos", 3);
            // The controller receives the 20-frame panel as its base.
            jogo.Base = painel;
            jogo.audioEfxCerto = Som("certo");
            jogo.audioEfxErro = Som("erro");
        }

        // scene 8: JOGO DA VELHA
        static void Velha()
        {
            GameObject tela = Tela();
            Image tabuleiro = Img("TelaJogo", tela, "tabuleiro", 100, 0, 660, 660);
            for (int i = 0; i < 9; i++)
            {
                // Nine cells in a 3x3 grid. With null text and a null sprite, each is an Image
                // with no Text child.
                Button b = Bt("Casa" + i, tabuleiro.gameObject, null, -220 + 220 * (i % 3), 220 - 220 * (i / 3), null, 200, 200);
                b.gameObject.AddComponent<Comemorar>();
            }
            // The controller lives on its own root object, not on Tela.
            var jogo = new GameObject("CTRLJogo").AddComponent<CtrlVelha>();
            jogo.TelaJogo = tabuleiro;
            jogo.Aplausos = Som("aplausos", 3);
            jogo.toqueErro = Som("erro");
            jogo.Vitoria = Painel("Vitoria", tela, "resultado");
            // Turn prompts in this order: your turn, wait, then the draw message.
            jogo.txtInfo = new[] { Spr("suaVez"), Spr("aguarde"), Spr("desenhandoVelha") };
            // Result sprites in this order: win, draw, lose.
            jogo.txtResultado = new[] { Spr("voceVenceu"), Spr("empate"), Spr("vocePerdeu") };
            // Two sounds, for losing and for a draw.
            jogo.Perdeu = new[] { Som("perdeu"), Som("empate") };
            jogo.audioEfxCerto = Som("certo");
            jogo.audioEfxErro = Som("erro");
            jogo.QuemJoga = Img("QuemJoga", tela, null, 100, 330, 500, 60).gameObject;
            jogo.BL = Spr("BL");
            jogo.IA = Spr("IA");
            // Makes US0 to US8.
            jogo.US = Sprs("US", 9);
        }

        // scene 9: OLHO VIVO
        static void OlhoVivo()
        {
            GameObject tela = Tela();
            var jogo = tela.AddComponent<global::OlhoVivo>();
            jogo.AudioToque = Som("toque");
            jogo.AudioErro = Som("erro");
            jogo.AudioVitoria = Som("vitoria", 3);
            jogo.AudioDerrota = Som("derrota", 3);
            jogo.Painel_Imgs = UI("Imagens", tela, -200, -150, 800, 400);
            // Sixteen buttons in a 4x4 grid, 200 apart across and 100 down. For example, i = 5
            // lands at (-100, 50).
            for (int i = 0; i < 16; i++)
                Bt("Figura" + i, jogo.Painel_Imgs, null, -300 + 200 * (i % 4), 150 - 100 * (i / 4), null, 90, 90);
            // Three chance markers stacked at y = 200, 120 and 40. ObjsChance must already hold
            // three slots.
            for (int j = 0; j < 3; j++) jogo.ObjsChance[j] = Img("Chance" + j, tela, null, 500, 200 - 80 * j, 60, 60).gameObject;
            jogo.imgsChance = new[] { Spr("chance"), Spr("chancePerdida") };
            // Phrases in this order: press start, find the figure, find the new one.
            jogo.imgsFrase = new[] { Spr("aperteIniciar"), Spr("procureAFigura"), Spr("procureANova") };
            jogo.objFrase = Img("Frase", tela, null, 0, 320, 600, 60).gameObject;
            jogo.imgs = Sprs("figura", 16);
            GameObject cels = UI("Celulas", tela, -200, 200, 600, 240);
            // The layout group sits on the panel whose children the game distributes.
            cels.AddComponent<GridLayoutGroup>();
            jogo.Painel_Distribuir = cels;
            // With a null parent inside Prefab, the sample image is kept out of the scene.
            jogo.imgPrefab = Prefab(() => Img("Amostra", null, null).gameObject);
            jogo.Vitoria = Painel("Vitoria", tela, "vitoria");
            jogo.Derrota = Painel("Derrota", tela, "derrota");
        }

        // scene 10: VÍDEOS
        static void Videos()
        {
            SistemaDeEventos();
            // No position is set, so the camera stays at the origin.
            var cam = new GameObject("Main Camera", typeof(Camera));
            cam.tag = "MainCamera";
            GameObject raiz = UI("Videos", null, 0, 0, 1280, 720);
            raiz.AddComponent<DownVideo>();
            GameObject ctrls = UI("TelaCTRLS", raiz, 0, 0, 1280, 720);
            // With playOnAwake off, this source stays silent until a script plays it.
            ctrls.AddComponent<AudioSource>().playOnAwake = false;
            var v = ctrls.AddComponent<CTRLVideos>();
            GameObject down = UI("PainelDown", ctrls, 0, -250, 600, 150);
            v.Porcento = Txt("Porcento", down, "", 0, 40);
            v.InfoCancelar = Txt("InfoCancelar", down, "CANCELAR DOWNLOAD", 0, -50);
            v.BarraFD = Img("BarraFundo", down, "barraFundo", 0, 0, 500, 10);
            // The bar starts at zero width on a 500-wide background.
            v.Barra = Img("Barra", down, "barra", 0, 0, 0, 10);
            v.btCancelarDown = Bt("btCancelar", down, "X", 280, 0, null, 40, 40);
            v.TextERRO = Txt("TextoErro", ctrls, "", 0, 100);
            v.PainelAlerta = Img("PainelAlerta", ctrls, "alerta", 0, 0, 600, 400).gameObject;
            // The next three objects are children of the alert panel.
            v.txtVideosAtual = Txt("VideosNoDispositivo", v.PainelAlerta, "", 0, 150);
            v.btConcordar = Bt("btConcordar", v.PainelAlerta, "CONCORDO", -120, -150);
            v.btDiscordar = Bt("btDiscordar", v.PainelAlerta, "NÃO CONCORDO", 120, -150);
            v.infoConectividade = Txt("InfoConexao", v.PainelAlerta, "", 0, -80);
            v.uiEspera = Img("Espera", ctrls, null, 0, 0, 100, 100).gameObject;
            // Makes espera0 to espera15.
            v.uiEspera.AddComponent<Espera>().img = Sprs("espera", 16);
        }
    }
}

/*
 * Builds the contents of scenes 1, 4 and 11, and owns the helpers that every scene builder uses:
 * RectTransform-based UI objects, a name-keyed cache of placeholder sprites, and sound prefabs.
 * Registrar fills Motor.Cenas with one builder per build index, and RegistrarJogos adds the game
 * scenes. When Motor loads an index it calls that builder, which creates the objects, adds the
 * script components and fills their fields. Motor defers every Awake until the builder returns, so
 * fields set after AddComponent are already in place when the scripts wake. Call Registrar before
 * any scene is loaded, because it also empties the sprite cache.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

namespace Exemplo
{
    /// <summary>One builder per scene: the objects, components and inspector values that its scripts look
    /// up, with named placeholder sprites and clips.</summary>
    public static partial class Cenas
    {
        /// <summary>
        /// Keeps one Sprite per name, so every Spr("pausa") returns the same instance and a script
        /// can compare an Image's sprite with a field such as imgPausa by reference.
        /// </summary>
        static Dictionary<string, Sprite> sprites = new Dictionary<string, Sprite>();

        public static void Registrar()
        {
            // Emptying the cache here means sprites from an earlier registration are never handed
            // out again.
            sprites.Clear();
            // Keys are build indexes, and Hospedeiro.Iniciar loads index 1 first.
            Motor.Cenas[1] = Menu;
            // Each lambda captures its own index, so one method serves both scenes.
            Motor.Cenas[4] = () => SoPainel(4);
            Motor.Cenas[11] = () => SoPainel(11);
            RegistrarJogos();
        }

        // helpers

        static GameObject UI(string nome, GameObject pai, float x = 0, float y = 0, float w = 100, float h = 100)
        {
            // The RectTransform is added at creation, which is what lets the cast below succeed.
            // The width and height become sizeDelta.
            var g = new GameObject(nome, typeof(RectTransform));
            // Passing false keeps the given x and y as a position local to the parent. With a null
            // parent the object becomes a scene root.
            if (pai) g.transform.SetParent(pai.transform, false);
            var r = (RectTransform)g.transform;
            r.anchoredPosition = new Vector2(x, y);
            r.sizeDelta = new Vector2(w, h);
            return g;
        }

        static Sprite Spr(string nome)
        {
            // A null name gives an Image with no sprite, which is how Img and Bt make blank
            // placeholders.
            if (nome == null) return null;
            // On a miss, a new Sprite named after the key is cached; later calls with that name
            // return the same object.
            if (!sprites.TryGetValue(nome, out Sprite s)) sprites[nome] = s = new Sprite(nome);
            return s;
        }

        /// <summary>
        /// Appends i + de to the prefix. For example, Sprs("persona", 4, 1) yields persona1 to
        /// persona4, and Sprs("carta", 11) yields carta0 to carta10.
        /// </summary>
        static Sprite[] Sprs(string prefixo, int n, int de = 0)
        {
            var v = new Sprite[n];
            for (int i = 0; i < n; i++) v[i] = Spr(prefixo + (i + de));
            return v;
        }

        static Image Img(string nome, GameObject pai, string sprite, float x = 0, float y = 0, float w = 100, float h = 100)
        {
            // The new object sits at the given position and size and carries the Image.
            Image i = UI(nome, pai, x, y, w, h).AddComponent<Image>();
            i.sprite = Spr(sprite);
            return i;
        }

        static Text Txt(string nome, GameObject pai, string texto, float x = 0, float y = 0)
        {
            // Every text object gets a fixed 200x40 box, whatever its content.
            Text t = UI(nome, pai, x, y, 200, 40).AddComponent<Text>();
            t.text = texto;
            return t;
        }

        static Button Bt(string nome, GameObject pai, string texto, float x = 0, float y = 0, string sprite = null, float w = 200, float h = 60)
        {
            // The Image becomes the button's background, and its sprite may be null.
            Image i = Img(nome, pai, sprite, x, y, w, h);
            // A null label makes no child at all, while "" still makes an empty child named Text
            // that a script can fill later.
            if (texto != null) Txt("Text", i.gameObject, texto);
            return i.gameObject.AddComponent<Button>();
        }

        /// <summary>
        /// Sliders get a fixed 160x20 box.
        /// </summary>
        static Slider Sl(string nome, GameObject pai, float x = 0, float y = 0) => UI(nome, pai, x, y, 160, 20).AddComponent<Slider>();

        static GameObject Prefab(Func<GameObject> criar)
        {
            // While this flag is set, Motor treats new objects as prefabs kept outside the scene.
            Motor.criandoPrefab = true;
            // The finally resets the flag even if criar throws. Without it, every object made
            // afterwards would also become a prefab.
            try { return criar(); } finally { Motor.criandoPrefab = false; }
        }

        /// <summary>A sound prefab: an AudioSource that plays its clip on creation.</summary>
        static GameObject Som(string nome, float duracao = 1) => Prefab(() =>
        {
            var g = new GameObject(nome);
            // Each call creates a new clip named after the prefab, so two sounds with the same
            // name are still separate objects.
            g.AddComponent<AudioSource>().clip = new AudioClip(nome, duracao);
            return g;
        });

        static GameObject[] Sons(string prefixo, int n)
        {
            var v = new GameObject[n];
            // Numbering starts at 0, so Sons("nota", 8) yields nota0 to nota7.
            for (int i = 0; i < n; i++) v[i] = Som(prefixo + i);
            return v;
        }

        /// <summary>
        /// Loading a scene removes every root not marked to persist, so each builder makes its own
        /// EventSystem.
        /// </summary>
        static void SistemaDeEventos() => new GameObject("EventSystem", typeof(EventSystem));

        // scene 1: the menu and the side panel

        static void Menu()
        {
            SistemaDeEventos();
            // The side panel is built before the menu, so its objects come first in hierarchy
            // order.
            PainelLateral();

            GameObject tela = UI("Menu", null, 0, 0, 1280, 720);
            // global:: is required because inside this class the bare name Menu refers to this
            // builder method.
            var menu = tela.AddComponent<global::Menu>();
            // Lays out a 3x3 grid where column i % 3 steps 300 across and row i / 3 steps 120
            // down. For example, i = 4 lands at (0, 30) and i = 8 at (300, -90). btsMenu is
            // indexed rather than assigned, so the Menu component must already hold an array of at
            // least nine.
            for (int i = 0; i < 9; i++)
                menu.btsMenu[i] = Bt("btAtividade" + (i + 1), tela, "", -300 + 300 * (i % 3), 150 - 120 * (i / 3), "botao" + (i + 1));
            // A null label means the logo button has no Text child.
            menu.btLogoVale = Bt("btLogo", tela, null, 500, 300, "logo");
            Bt("btSair", tela, "SAIR", 500, -300).gameObject.AddComponent<EncerrarApp>();

            Image persona = Img("Personagem", tela, null, -500, -200, 397, 442);
            // Gets persona1 to persona4, numbered from 1.
            persona.gameObject.AddComponent<TrocaPersonas>().Personagem = Sprs("persona", 4, 1);
            Img("Titulo", tela, "titulo", 0, 300, 500, 100).gameObject.AddComponent<Vibrar>().agitar = true;
            Img("Mascote", tela, "mascote", 500, -150).gameObject.AddComponent<objArraste>();
        }

        /// <summary>The side panel: made in scene 1, it lives across scenes.</summary>
        static void PainelLateral()
        {
            // Full-screen root that holds both side panels and the show/hide button.
            GameObject raiz = UI("PainelLateral", null, 0, 0, 1280, 720);

            GameObject esq = UI("PainelEsquerda", raiz, 0, 0, 230, 720);
            GameObject ctrl = UI("PainelCTRL", esq, 5, 242, 220, 160);
            Button btIniciar = Bt("btIniciar", ctrl, "INICIAR", 0, 40);
            Button btMenus = Bt("btMenu", ctrl, "MENU", 0, -40);
            GameObject extras = UI("PainelExtras", esq, 5, 520, 220, 100);
            Txt("TituloExtras", extras, "", 0, 30);
            Button btExtras = Bt("btExtras", extras, "", 0, -15);
            GameObject info1 = UI("PainelInfos1", esq, 5, 400, 220, 100);
            Text infos = Txt("TituloInfos", info1, "", 0, 25);
            Text contar = Txt("TextoInfos", info1, "", 0, -25);
            GameObject info2 = UI("PainelInfos2", esq, 5, 400, 220, 120);
            Button btAn = Bt("btImagemAnterior", info2, "<", -60, -40, null, 60, 40);
            Button btPr = Bt("btImagemProxima", info2, ">", 60, -40, null, 60, 40);
            GameObject num = UI("Numeros", info2, 0, -30, 160, 30);
            Txt("Text", num, "NÚMEROS");
            // The Toggle sits on the Numeros object itself, and its child Text carries the label.
            Toggle numeral = num.AddComponent<Toggle>();

            GameObject dir = UI("PainelDireita", raiz, 0, 0, 230, 720);
            Text titMidias = Txt("TituloMidias", dir, "", 0, 300);
            Button btAnte = Bt("btAnterior", dir, null, -75, 250, "anterior", 40, 40);
            Button btParar = Bt("btParar", dir, null, -25, 250, "parar", 40, 40);
            Button btTocar = Bt("btTocar", dir, null, 25, 250, "pausa", 40, 40);
            Button btProx = Bt("btProxima", dir, null, 75, 250, "proxima", 40, 40);
            GameObject volume = UI("PainelVolume", dir, 0, 100, 220, 150);
            Text titVolume = Txt("TituloVolume", volume, "", 0, 60);
            GameObject itemSom = UI("ItemSom", volume, 0, -30, 220, 30);
            Slider audioMS = Sl("VolumeMusica", itemSom);
            GameObject itemEfx = UI("ItemEfeitos", volume, 0, -70, 220, 30);
            Slider audioEfx = Sl("VolumeEfeitos", itemEfx);

            // The second music controls; made before PainelLateral so their Start runs first.
            GameObject toques = UI("PainelToques", dir, 0, -150, 220, 120);
            // Its fields are filled below, before the frame in which Awake runs.
            var pt = toques.AddComponent<painelToques>();
            pt.audioMS = Sl("VolumeToques", toques, 0, 40);
            pt.btAnteMusicas = Bt("btToqueAnterior", toques, null, -75, 0, "anterior", 40, 40);
            pt.btPararMusicas = Bt("btToqueParar", toques, null, -25, 0, "parar", 40, 40);
            pt.btTocarMusicas = Bt("btToqueTocar", toques, null, 25, 0, "tocar", 40, 40);
            pt.btProxMusicas = Bt("btToqueProxima", toques, null, 75, 0, "proxima", 40, 40);
            // Background music lives on its own child of the root, with three clips separate from
            // pl.Musicas.
            var ambiente = UI("SomAmbiente", raiz).AddComponent<SomAmbiente>();
            ambiente.Musicas = new[] { new AudioClip("toque1", 20), new AudioClip("toque2", 20), new AudioClip("toque3", 20) };

            // global:: is needed because this builder method is itself named PainelLateral.
            var pl = raiz.AddComponent<global::PainelLateral>();
            pl.PainelEsquerda = esq; pl.PainelDireita = dir;
            pl.PainelCTRL = ctrl; pl.btIniciar = btIniciar; pl.btMenus = btMenus;
            pl.PainelExtras = extras; pl.btExtras = btExtras;
            pl.PainelInfos1 = info1; pl.infos = infos; pl.contar = contar;
            pl.PainelInfos2 = info2; pl.btIMG_An = btAn; pl.btIMG_Pr = btPr; pl.Numeral = numeral;
            pl.audioMS = audioMS;
            pl.btAnteMidias = btAnte; pl.btPararMidias = btParar; pl.btTocarMidias = btTocar; pl.btProxMidias = btProx;
            // Because of the sprite cache, imgPausa is the very instance btTocar shows at start,
            // so a reference comparison against it matches.
            pl.imgPausa = Spr("pausa"); pl.imgTocar = Spr("tocar");
            pl.Musicas = new[] { new AudioClip("musica1", 20), new AudioClip("musica2", 20), new AudioClip("musica3", 20) };
            pl.Tit_Painel_Audios = titMidias;
            pl.painelVolume = volume; pl.itemEfx = itemEfx; pl.tit_Volume = titVolume; pl.itemSom = itemSom;

            Button btMostrar = Bt("btMostrarOcultarPainel", raiz, null, -600, 320, "mostrar", 60, 60);
            // The script receives the button's GameObject, while MoverMenu below receives the
            // Button component.
            pl.btMostrarOcultarPainel = btMostrar.gameObject;
            var mover = btMostrar.gameObject.AddComponent<MoverMenu>();
            mover.PainelEsquerda = esq; mover.PainelDireita = dir; mover.btMostrarPainel = btMostrar;

            // The effects slider goes only to volumeEFX, unlike the music slider, which
            // PainelLateral holds.
            itemEfx.AddComponent<volumeEFX>().audioEFX = audioEfx;
        }

        /// <summary>Scenes 4 and 11: only the side panel's layout for them; the builder says which scene
        /// arrived, as their own content would.</summary>
        static void SoPainel(int indice)
        {
            // No content of its own is built. The scene has only an EventSystem plus whatever
            // survives from scene 1.
            SistemaDeEventos();
            // These are static fields, so the values stay until another builder or script changes
            // them.
            CTRLGeral.cenaAtual = indice;
            CTRLGeral.AJUSTE_ESPECIAL = true;
        }
    }
}

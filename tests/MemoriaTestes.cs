/*
 * Plays the card-memory game (button 1), the colour-sequence game (button 2) and the
 * spot-the-new-picture game (button 8) through host commands, and checks what the scene shows.
 * Cards are judged by the height of their cover. The colour game is judged by the panel title,
 * read frame by frame until the player's turn, and the picture game by the set of sample sprites
 * on screen. One test runs transformExt.Mover on a bare object to check movement partway through.
 */
namespace Testes
{
    public class MemoriaTestes
    {
        static void Entrar(int botao) => Cmd("clicar btAtividade" + botao, "esperar 1");
        /// <summary>
        /// The second child of a card is its cover; here 150 goes with the face showing and 0 with
        /// the card covered.
        /// </summary>
        static float Capa(string carta) => ((RectTransform)Obj(carta).transform.GetChild(1)).anchoredPosition.y;

        [Fact]
        public void MemoriaJogadaAteAVitoria()
        {
            Novo();
            Entrar(1);
            Cmd("clicar btIniciar", "esperar 1");
            Assert.Equal(20, Quantos("Face"));
            // Right after the start every card shows its face and the info reads 00:08.
            Assert.All(Enumerable.Range(0, 10), k => Assert.Equal(150, Capa("Carta_" + k)));
            Assert.Equal("00:08", Texto("TextoInfos"));
            Cmd("esperar 10");
            // Ten seconds later all the cards are covered again.
            Assert.All(Enumerable.Range(0, 10), k => Assert.Equal(0, Capa("Carta_" + k)));
            for (int k = 0; k < 10; k++)
                Cmd("clicar Carta_" + k + "#1", "esperar 0.6", "clicar Carta_" + k + "#2", "esperar 1.1");
            // The last pair found stays face up.
            Assert.Equal(150, Capa("Carta_9#2"));
            Assert.NotNull(Obj("Vitoria"));
            Assert.Equal("aplausos", Tocando("aplausos(Clone)"));
            // The time text shows ten seconds or more.
            Assert.StartsWith("00:1", Texto("TextoInfos"));
        }

        [Fact]
        public void CartasDiferentesSaoCobertasENaoSeViraUmaTerceira()
        {
            Novo();
            Entrar(1);
            // After the preview, 1#1 is turned, then 2#1, and 3#1 is clicked at once while the
            // unmatched pair is still open.
            Cmd("clicar btIniciar", "esperar 10.5", "clicar Carta_1#1", "esperar 0.6", "clicar Carta_2#1", "clicar Carta_3#1", "esperar 0.3");
            Assert.Equal(150, Capa("Carta_2#1"));
            // The third card stays covered.
            Assert.Equal(0, Capa("Carta_3#1"));
            Cmd("esperar 1.5");
            Assert.Equal(0, Capa("Carta_1#1"));
            // 1.5 s later the unmatched pair is covered again.
            Assert.Equal(0, Capa("Carta_2#1"));
        }

        [Fact]
        public void MovimentoSuaveAndaTambemAFracao()
        {
            Novo();
            Transform a = new GameObject("A").transform;
            // Menu serves only as the object that runs the coroutine.
            Obj("Menu").GetComponent<global::Menu>().StartCoroutine(transformExt.Mover(a, new Vector3(0.9f, 0, 0), 0.5f));
            Cmd("esperar 0.25");
            // Halfway through the time, a move of 0.9 should put x near 0.45; the range allows 0.1
            // either way.
            Assert.InRange(a.position.x, 0.35f, 0.55f);
        }

        /// <summary>
        /// A name's index here is the number of its button, btCor0 to btCor7.
        /// </summary>
        static readonly string[] nomes = { "Azul", "Verde", "Amarelo", "Vermelho", "Laranja", "Pink", "Ciano", "Limão" };

        /// <summary>The colour names that the side panel's title shows, until the player's turn.</summary>
        static List<string> Sequencia()
        {
            var vistas = new List<string>();
            string antes = "";
            // Runs one frame at a time, at most 2000, until the Alerta sprite is suaVez. A colour
            // counts again only after the title has changed, so the same colour shown twice with
            // no change in between is seen once.
            for (int i = 0; i < 2000 && Figura("Alerta") != "suaVez"; i++)
            {
                string t = Texto("TituloInfos");
                if (t != antes && nomes.Contains(t)) vistas.Add(t);
                antes = t;
                Exemplo.Hospedeiro.Quadros(1);
            }
            return vistas;
        }

        [Fact]
        public void MemorizeRepeteASequenciaEErrarEncerra()
        {
            Novo();
            Entrar(2);
            Cmd("clicar btIniciar");
            // Each round must show one more colour than the last, and clicking them back raises
            // the info text to the round number.
            for (int rodada = 1; rodada <= 3; rodada++)
            {
                List<string> seq = Sequencia();
                Assert.Equal(rodada, seq.Count);
                foreach (string cor in seq) Cmd("clicar btCor" + Array.IndexOf(nomes, cor));
                Assert.Equal(rodada.ToString(), Texto("TextoInfos"));
            }
            List<string> ultima = Sequencia();
            // The next index modulo four always differs from the first colour's and stays among
            // the four buttons of the first level.
            int errada = (Array.IndexOf(nomes, ultima[0]) + 1) % 4;
            Cmd("clicar btCor" + errada);
            Assert.Equal("mensagem1", Figura("Imagem"));
            // After the wrong click a message appears; five seconds later the score is back to 0
            // and the buttons no longer take clicks.
            Cmd("esperar 5");
            Assert.Equal("0", Texto("TextoInfos"));
            Assert.False(Obj("btCor0").GetComponent<Image>().raycastTarget);
        }

        [Fact]
        public void MemorizeCorAntesDoIniciarNaoFazNada()
        {
            Novo();
            Entrar(2);
            Cmd("clicar btCor0", "esperar 0.5");
            Assert.Equal("0", Texto("TextoInfos"));
            // A colour click before the start changes nothing and throws nothing.
            Assert.DoesNotContain("Exception", Saida.ToString());
        }

        static Color Cor(int i) => Obj("btCor" + i).GetComponent<Image>().color;
        static int Botoes() => Enumerable.Range(0, 8).Count(i => Obj("btCor" + i) != null);

        [Fact]
        public void MemorizeGiroVoltaAoTrocarDeNivelNaRodada()
        {
            Novo();
            Entrar(2);
            // The level changes in the middle of a round.
            Cmd("clicar btIniciar", "esperar 2", "clicar btExtras", "esperar 1");
            var acesos = new HashSet<int>();
            for (int i = 0; i < 40; i++)
            {
                // Collects every button seen white over 40 frames; two or more means the lit
                // button moved again after the change.
                acesos.UnionWith(Enumerable.Range(0, 8).Where(c => Cor(c) == Color.white));
                Exemplo.Hospedeiro.Quadros(1);
            }
            Assert.True(acesos.Count >= 2);
        }

        [Fact]
        public void MemorizeNiveisEGiroEnquantoParado()
        {
            Novo();
            Entrar(2);
            Cmd("esperar 0.1");
            // While idle, exactly one of the first four is white, and 0.3 s later that one no
            // longer is.
            int aceso = Enumerable.Range(0, 4).Single(i => Cor(i) == Color.white);
            Cmd("esperar 0.3");
            Assert.NotEqual(Color.white, Cor(aceso));
            Assert.Equal(4, Botoes());
            // btExtras steps from FÁCIL to MÉDIO, DIFÍCIL and back to FÁCIL; MÉDIO shows eight
            // buttons and FÁCIL four.
            Cmd("clicar btExtras", "esperar 0.1");
            Assert.Equal("MÉDIO", Texto("btExtras"));
            Assert.Equal(8, Botoes());
            Cmd("clicar btExtras", "esperar 0.1");
            Assert.Equal("DIFÍCIL", Texto("btExtras"));
            Assert.Equal(Color.gray, Cor(7));
            Cmd("clicar btExtras", "esperar 0.1");
            Assert.Equal("FÁCIL", Texto("btExtras"));
            Assert.Equal(4, Botoes());
        }

        /// <summary>
        /// Sprite names on objects named Amostra_, leaving out objects with no sprite.
        /// </summary>
        static HashSet<string> Amostras() => new HashSet<string>(
            Motor.Hierarquia().Where(g => g.name.StartsWith("Amostra_")).Select(g => g.GetComponent<Image>().sprite?.name).Where(n => n != null));

        /// <summary>
        /// figura7, for example, becomes a click on Figura7.
        /// </summary>
        static void Pressionar(string figura) => Cmd("clicar Figura" + figura.Substring("figura".Length));
        /// <summary>
        /// Recomputed on each call: the first of figura0 to figura15 not shown at that moment.
        /// </summary>
        static string Errada() => Enumerable.Range(0, 16).Select(i => "figura" + i).First(f => !Amostras().Contains(f));

        [Fact]
        public void OlhoVivoDezAcertosVencem()
        {
            Novo();
            Entrar(8);
            Cmd("clicar btIniciar", "esperar 1");
            var ja = new List<string>();
            for (int i = 0; i < 10; i++)
            {
                HashSet<string> vistas = Amostras();
                // One more sample each round; the new one is the only name not pressed before.
                Assert.Equal(i + 1, vistas.Count);
                string nova = vistas.Except(ja).Single();
                ja.Add(nova);
                Pressionar(nova);
                Cmd("esperar 0.6");
            }
            Assert.NotNull(Obj("Vitoria"));
            Assert.Empty(Amostras());
        }

        [Fact]
        public void OlhoVivoTresErrosPerdemEOMenuAbertoTrava()
        {
            Novo();
            Entrar(8);
            Cmd("clicar btIniciar", "esperar 1");
            string certa = Amostras().Single();
            Cmd("clicar btMostrarOcultarPainel", "esperar 1");
            // With the panel open, pressing the right picture has no effect.
            Assert.True(CTRLGeral.MENU_ABERTO);
            Pressionar(certa);
            Cmd("esperar 0.6");
            Assert.Single(Amostras());
            Cmd("clicar btMostrarOcultarPainel", "esperar 1");
            string errada = Errada();
            // Derrota must be absent before each of the three wrong presses and present after the
            // third.
            for (int i = 0; i < 3; i++) { Assert.Null(Obj("Derrota")); Pressionar(errada); }
            Assert.NotNull(Obj("Derrota"));
            Assert.Equal("chancePerdida", Figura("Chance2"));
        }

        [Fact]
        public void OlhoVivoNovoJogoDevolveAsChances()
        {
            Novo();
            Entrar(8);
            Cmd("clicar btIniciar", "esperar 1");
            Pressionar(Errada());
            Pressionar(Errada());
            // Two misses, a restart, then one more miss: no loss, and Chance1 is back to chance.
            Cmd("clicar btIniciar", "esperar 1");
            Pressionar(Errada());
            Assert.Null(Obj("Derrota"));
            Assert.Equal("chance", Figura("Chance1"));
        }
    }
}

/*
 * Plays the sliding-picture activity (button 4) and the shadow-matching activity (button 6)
 * through host commands. For the sliding puzzle, the board is read from the pieces' anchored
 * positions into nine slots, with 9 marking the empty one. Resolver then finds, by breadth-first
 * search, the shortest list of pieces to click, and replaying it must end in victory. The shadow
 * tests drag each picture onto the object named after its sprite's number, then check positions,
 * sounds and the new round. Every test calls Novo first, so statics and the seed start fresh.
 */
namespace Testes
{
    public class FigurasTestes
    {
        static void Entrar(int botao) => Cmd("clicar btAtividade" + botao, "esperar 1");

        /// <summary>The home slot (0 to 8) of a grid position, as the scene lays the pieces out.</summary>
        static int Casa(Vector2 p) => (int)Math.Round((p.x + 220) / 220) + 3 * (int)Math.Round((220 - p.y) / 220);

        /// <summary>Which piece stands in each slot; 9, the hidden gap, fills the free one.</summary>
        static int[] Tabuleiro()
        {
            // Every slot starts as 9, so the one slot no piece lands in keeps it. Casa maps (-220,
            // 220) to slot 0 and (220, -220) to 2 + 3 × 2 = 8.
            var t = Enumerable.Repeat(9, 9).ToArray();
            for (int a = 1; a < 9; a++) t[Casa(Pos(a.ToString()))] = a;
            return t;
        }

        /// <summary>The pieces to click, in order, that bring every piece home (empty when none can).</summary>
        static List<int> Resolver(int[] inicio)
        {
            // States are nine-digit strings read slot by slot; the goal has pieces 1 to 8 in order
            // with the gap last.
            string alvo = "123456789", de = string.Concat(inicio);
            // veio is both the visited set and the path: each state maps to the state it came from
            // and the piece that moved, and the start maps to null.
            var veio = new Dictionary<string, (string, int)> { [de] = (null, 0) };
            var fila = new Queue<string>();
            fila.Enqueue(de);
            // The search stops once the goal is reached or every reachable state has been seen.
            // Half of all arrangements can't reach the goal, and for those the list stays empty.
            while (fila.Count > 0 && !veio.ContainsKey(alvo))
            {
                string s = fila.Dequeue();
                int g = s.IndexOf('9');
                // The gap moves up or down by three, and left or right only within its row; -1
                // marks a blocked side. For example, a gap at 3 tries 0, 6 and 4, but not 2.
                foreach (int v in new[] { g - 3, g + 3, g % 3 > 0 ? g - 1 : -1, g % 3 < 2 ? g + 1 : -1 })
                {
                    if (v < 0 || v > 8) continue;
                    char[] c = s.ToCharArray();
                    (c[g], c[v]) = (c[v], c[g]);
                    string n = new string(c);
                    if (veio.ContainsKey(n)) continue;
                    // The piece that slides is the digit at v, the cell the gap moves into.
                    veio[n] = (s, s[v] - '0');
                    fila.Enqueue(n);
                }
            }
            var passos = new List<int>();
            // Walks back from the goal, putting each piece in front, so the list starts with the
            // first click. An already solved start also gives an empty list.
            for (string s = alvo; veio.ContainsKey(s) && veio[s].Item1 != null; s = veio[s].Item1) passos.Insert(0, veio[s].Item2);
            return passos;
        }

        [Fact]
        public void MovimentoResolvidoPelosSeusMovimentos()
        {
            Novo();
            Entrar(4);
            List<int> passos = null;
            for (int vez = 0; vez < 12; vez++)
            {
                Cmd("clicar btIniciar", "esperar 0.2");
                passos = Resolver(Tabuleiro());
                // Twelve shuffles in a row must each be solvable and not already solved; only the
                // last one is played.
                Assert.NotEmpty(passos);
            }
            Assert.Null(Obj("Inteira"));
            // Pieces are clicked by object name, with half a second for each slide.
            foreach (int peca in passos) Cmd("clicar " + peca, "esperar 0.5");
            Assert.NotNull(Obj("Vitoria"));
            Assert.NotNull(Obj("9"));
            Assert.Equal("aplausos", Tocando("aplausos(Clone)"));
        }

        [Fact]
        public void MovimentoRegrasDasPecasEDoResolver()
        {
            Novo();
            Entrar(4);
            Assert.Equal("figura3(Clone)", Figura("Inteira"));
            Cmd("esperar 3");
            Assert.Equal("figura4(Clone)", Figura("Inteira"));
            // The picture moved on by itself after three seconds, and two clicks back from the
            // fourth land on the second.
            Cmd("clicar btImagemAnterior", "clicar btImagemAnterior", "esperar 0.1");
            Assert.Equal("figura2(Clone)", Figura("Inteira"));
            Cmd("valor Numeros 1");
            Assert.NotNull(Obj("NumerosFake"));
            Cmd("clicar btIniciar", "esperar 0.2");
            Assert.Null(Obj("NumerosFake"));
            // After the start, each piece shows its number with a leading zero, 01 to 08.
            Assert.All(Enumerable.Range(1, 8), a => Assert.Equal("0" + a, Texto(a.ToString())));
            int[] antes = Tabuleiro();
            int gap = Array.IndexOf(antes, 9);
            // The first slot more than one step from the gap, counting rows plus columns; this
            // also excludes the gap itself, and a 3 by 3 board always has such a slot.
            int longe = Enumerable.Range(0, 9).First(s => Math.Abs(s % 3 - gap % 3) + Math.Abs(s / 3 - gap / 3) > 1);
            Cmd("clicar " + antes[longe], "esperar 0.5");
            // Clicking a piece that can't slide changes nothing and plays the error sound.
            Assert.Equal(antes, Tabuleiro());
            Assert.Equal("erro", Tocando("erro(Clone)"));
            Cmd("clicar btExtras", "esperar 0.1");
            Assert.NotNull(Obj("Inteira"));
            Assert.Null(Obj("1"));
        }

        static GameObject[] Figuras() => Motor.Hierarquia().Where(g => g.name == "imagens").ToArray();

        [Fact]
        public void SombrasDezFigurasLevadasACasa()
        {
            Novo();
            Entrar(6);
            Assert.Equal(10, Figuras().Length);
            Assert.Equal(Vector3.one, Figuras()[0].transform.localScale);
            for (int j = 1; j <= 10; j++)
            {
                string figura = Figura("imagens#" + j);
                // The sprite name minus its figura prefix names the object where the picture
                // belongs; after the drag the picture sits exactly there.
                Cmd("arrastar imagens#" + j + " " + figura.Substring("figura".Length));
                Assert.Equal(Pos(figura.Substring("figura".Length)), Pos("imagens#" + j));
            }
            Assert.NotNull(Obj("Vitoria"));
            Cmd("esperar 2");
            // Two seconds after the win the pictures are gone, and the victory screen leaves 1.5 s
            // later.
            Assert.Empty(Figuras());
            Cmd("esperar 1.5");
            Assert.Null(Obj("Vitoria"));
            Cmd("clicar btIniciar", "esperar 1");
            Assert.Equal(10, Figuras().Length);
            Assert.All(Figuras(), f => Assert.StartsWith("figura", f.GetComponent<Image>().sprite.name));
            // Every piece back on its own cell of the board's five columns by four rows.
            var casas = from x in new[] { -400f, -200f, 0f, 200f, 400f } from y in new[] { 300f, 100f, -100f, -300f } select (x, y);
            // Compared as sets, the panel's children must cover the five by four grid exactly.
            // Order is not checked, and a duplicate position would leave a cell uncovered.
            Assert.True(casas.ToHashSet().SetEquals(Obj("Painel").transform.Cast<Transform>()
                .Select(q => ((RectTransform)q).anchoredPosition).Select(p => (p.x, p.y))));
        }

        [Fact]
        public void SombrasFiguraNaSombraErradaVolta()
        {
            Novo();
            Entrar(6);
            string certa = Figura("imagens#1").Substring("figura".Length);
            // Any other number works as the wrong shadow: 0, or 1 when the right one is 0.
            string errada = certa == "0" ? "1" : "0";
            Vector2 antes = Pos("imagens#1");
            Cmd("arrastar imagens#1 " + errada);
            // A wrong drop puts the picture back where it started.
            Assert.Equal(antes, Pos("imagens#1"));
            Assert.Equal("erro", Tocando("erro(Clone)"));
            Cmd("arrastar imagens#1 " + certa, "esperar 0.5");
            Assert.Equal(Pos(certa), Pos("imagens#1"));
            // Once placed, the picture's sprite changes to one starting with cara.
            Assert.StartsWith("cara", Figura("imagens#1"));
        }
    }
}

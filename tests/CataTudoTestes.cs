/*
 * Drives the CataTudo board through the host and checks it from outside. The board is read back
 * from the scene as a map from whole-number cell to ball name. When a test needs a layout the seed
 * would not give, it reaches the game's private tiles array by reflection. Troca looks in that map
 * for a swap that does or does not make a line, and Deslizar sends it as a drag. The tests then
 * compare the map, the score in ctrlMenus.PONTOS and the objects left. Each test starts with Novo,
 * and ComEspecial retries seeds until the special it wants lies inside the board.
 */
using System.Reflection;

namespace Testes
{
    public class CataTudoTestes
    {
        /// <summary>
        /// The first twelve names are ordinary balls and the last four are specials; TemTrio and
        /// Troca separate them with Take(12) and Skip(12).
        /// </summary>
        static readonly string[] bolas = { "RS", "VM", "RX", "AZ", "OL", "VD", "AM", "LR", "DM", "RB", "ES", "TP", "LH", "HV", "BB", "CR" };

        /// <summary>
        /// Only objects with a BoxCollider2D count, and positions are truncated to int, so a ball
        /// at (2.9, 0) lands in cell (2, 0). When two objects share a cell, the first in the order
        /// Motor.Hierarquia returns wins.
        /// </summary>
        static Dictionary<(int, int), string> Tabuleiro() => Motor.Hierarquia()
            .Where(g => bolas.Contains(g.name) && g.GetComponent<BoxCollider2D>() != null)
            .GroupBy(g => ((int)g.transform.position.x, (int)g.transform.position.y)).ToDictionary(c => c.Key, c => c.First().name);

        /// <summary>
        /// Looking only rightward and upward from each ordinary ball still finds every line: a row
        /// at x = 3, 4, 5 is found from x = 3. A missing cell reads as null and never matches.
        /// </summary>
        static bool TemTrio(Dictionary<(int, int), string> t) => t.Any(c =>
            bolas.Take(12).Contains(c.Value) &&
            ((t.GetValueOrDefault((c.Key.Item1 + 1, c.Key.Item2)) == c.Value && t.GetValueOrDefault((c.Key.Item1 + 2, c.Key.Item2)) == c.Value) ||
             (t.GetValueOrDefault((c.Key.Item1, c.Key.Item2 + 1)) == c.Value && t.GetValueOrDefault((c.Key.Item1, c.Key.Item2 + 2)) == c.Value)));

        /// <summary>A swap of two neighbours (specials left out) that makes a line of three, or that makes none.</summary>
        static ((int, int) de, (int, int) para) Troca(Dictionary<(int, int), string> t, bool faz)
        {
            // Cells are visited row by row from the bottom, and each tries only its right and
            // upper neighbour, so every adjacent pair is tried once. The first swap whose result
            // matches faz wins, and ((-1, -1), (-1, -1)) comes back when none does.
            foreach (var a in t.Keys.OrderBy(k => k.Item2).ThenBy(k => k.Item1))
                foreach (var b in new[] { (a.Item1 + 1, a.Item2), (a.Item1, a.Item2 + 1) })
                {
                    if (!t.ContainsKey(b) || bolas.Skip(12).Contains(t[a]) || bolas.Skip(12).Contains(t[b]) || t[a] == t[b]) continue;
                    // Only the copy is swapped and tested; t itself never changes.
                    var n = new Dictionary<(int, int), string>(t) { [a] = t[b], [b] = t[a] };
                    if (TemTrio(n) == faz) return (a, b);
                }
            return ((-1, -1), (-1, -1));
        }

        static void Entrar(int semente = 1)
        {
            Novo(semente);
            // The five-second wait lets the board finish appearing before it is read.
            Cmd("clicar btAtividade5", "esperar 5");
        }

        static FieldInfo Campo(string nome) => typeof(CataTudo).GetField(nome, BindingFlags.NonPublic | BindingFlags.Instance);
        /// <summary>
        /// Returns the game's own array, so writes to it change the running game.
        /// </summary>
        static Tile[,] Tiles() => (Tile[,])Campo("tiles").GetValue(Obj("CataTudo").GetComponent<CataTudo>());

        static void Deslizar((int, int) de, (int, int) para, float espera = 2) =>
            Cmd($"deslizar {de.Item1} {de.Item2} {para.Item1} {para.Item2}", "esperar " + espera);

        [Fact]
        public void TrocaQueFazUmaLinhaMarcaPontos()
        {
            Entrar();
            // A six by six board with no line already standing.
            Assert.Equal(36, Tabuleiro().Count);
            Assert.False(TemTrio(Tabuleiro()));
            var (de, para) = Troca(Tabuleiro(), true);
            // The names are taken before the drag, so afterwards the two cells must hold them the
            // other way round.
            string[] trocadas = { Tabuleiro()[de], Tabuleiro()[para] };
            Deslizar(de, para, 0.25f);
            Assert.Equal(trocadas, new[] { Tabuleiro()[para], Tabuleiro()[de] });
            Cmd("esperar 0.2");
            // The score must be at least 45 and a multiple of five.
            Assert.True(ctrlMenus.PONTOS >= 45);
            Assert.Equal(0, ctrlMenus.PONTOS % 5);
            Cmd("esperar 0.1");
            // The extra 0.1 s gives the info text time to show the score.
            Assert.Equal(ctrlMenus.PONTOS.ToString(), Texto("TextoInfos"));
        }

        [Fact]
        public void LinhaDeQuatroContaUmaVez()
        {
            Entrar();
            // Row 0 reads ZZ ZZ YY ZZ with ZZ above the YY: the swap makes one line of four.
            var tiles = Tiles();
            foreach (var (x, y) in new[] { (0, 0), (1, 0), (3, 0), (2, 1) }) tiles[x, y].type = "ZZ";
            tiles[2, 0].type = "YY";
            Deslizar((2, 1), (2, 0), 0);
            // Frames run one at a time, up to 60, and stop at the first frame with any score. So
            // 160 must be the first award, and a line counted more than once would show a larger
            // total.
            for (int i = 0; i < 60 && ctrlMenus.PONTOS == 0; i++) Exemplo.Hospedeiro.Quadros(1);
            Assert.Equal(160, ctrlMenus.PONTOS);
        }

        [Fact]
        public void CasaVaziaDaReposicaoInterrompeALinha()
        {
            Entrar();
            // Along row 0 from column 1 and up column 0 from row 1: two equal balls, an empty cell, two more.
            var tiles = Tiles();
            // k runs over 1, 2, 4 and 5, so one loop fills row 0 with ZZ and column 0 with YY. The
            // nulls written next open the gap at index 3 in both.
            foreach (int k in new[] { 1, 2, 4, 5 }) { tiles[k, 0].type = "ZZ"; tiles[0, k].type = "YY"; }
            tiles[3, 0] = tiles[0, 3] = null;
            // Setting fazerBusca asks for one search pass without a move.
            Campo("fazerBusca").SetValue(Obj("CataTudo").GetComponent<CataTudo>(), true);
            Exemplo.Hospedeiro.Quadros(1);
            // Every ball on both sides of the gap must still be there, so no pair of two was
            // joined across the empty cell.
            Assert.All(new[] { 1, 2, 4, 5 }, k => { Assert.NotNull(tiles[k, 0]); Assert.NotNull(tiles[0, k]); });
        }

        [Fact]
        public void TrocaSemLinhaVolta()
        {
            Entrar();
            var antes = Tabuleiro();
            var (de, para) = Troca(antes, false);
            Deslizar(de, para);
            // Two seconds later the balls are back in their cells and nothing has scored.
            Assert.Equal(antes, Tabuleiro());
            Assert.Equal(0, ctrlMenus.PONTOS);
            Assert.Equal(1, Quantos("extra1(Clone)"));
        }

        [Fact]
        public void DeslizeLongoTrocaComAVizinha()
        {
            Entrar();
            var antes = Tabuleiro();
            // A drag four cells long; 0.15 s later cell (0, 0) holds what was at (1, 0), so only
            // the next ball was swapped.
            Deslizar((0, 0), (4, 0), 0.15f);
            Assert.Equal(antes[(1, 0)], Tabuleiro()[(0, 0)]);
        }

        static (int, int) ComEspecial(string especial)
        {
            // There is no upper bound: the loop runs until some seed gives a match.
            for (int semente = 1; ; semente++)
            {
                Novo(semente);
                // Raising the first phase target after Novo has reset the statics keeps any score
                // made during the wait from reaching it.
                CTRLGeral.FasesCataTudo[0] = 100000;
                Cmd("clicar btAtividade5", "esperar 5");
                var t = Tabuleiro();
                var achou = t.Where(c => c.Value == especial).Select(c => c.Key).ToList();
                // Exactly one of that special, with x from 1 to 4 and y from 2 to 3, so every cell
                // Casas gives lies on the board. For example, at (1, 2) the default shape spans
                // columns 0 to 2 and rows 0 to 4.
                if (achou.Count == 1 && achou[0].Item1 is > 0 and < 5 && achou[0].Item2 is > 1 and < 4) return achou[0];
            }
        }

        /// <summary>The cells that each special clears around (x, y).</summary>
        static (int, int)[] Casas(string especial, int x, int y) => especial switch
        {
            "LH" => Enumerable.Range(0, 6).Select(c => (c, y)).ToArray(),
            "HV" => Enumerable.Range(0, 6).Select(c => (c, y)).Concat(Enumerable.Range(0, 6).Select(l => (x, l))).Distinct().ToArray(),
            _ => new[] { (x, y - 2), (x, y - 1), (x - 1, y - 1), (x - 1, y), (x - 1, y + 1), (x + 1, y - 1), (x + 1, y), (x + 1, y + 1), (x, y + 1), (x, y + 2), (x, y) },
        };

        [Theory]
        [InlineData("LH", 200, 0.3f)]
        [InlineData("HV", 240, 0.3f)]
        [InlineData("BB", 180, 0.9f)]
        public void EspecialTocadoLimpaSuasCasas(string especial, int pontos, float espera)
        {
            var (x, y) = ComEspecial(especial);
            // The values are the objects themselves, so a destroyed one later compares equal to
            // null. ToDictionary throws if two balls share a cell.
            var antes = Motor.Hierarquia().Where(g => bolas.Contains(g.name))
                .ToDictionary(g => ((int)g.transform.position.x, (int)g.transform.position.y));
            Cmd($"tocar {x} {y}", "esperar " + espera);
            Assert.True(ctrlMenus.PONTOS >= pontos);
            Assert.All(Casas(especial, x, y), c => Assert.True(antes[c] == null));
            // With the ranges ComEspecial allows, y is never 5 and x never 0, so this is always
            // cell (0, 5), which lies outside every shape in Casas.
            Assert.True(antes[(x == 0 ? 5 : 0, y == 5 ? 0 : 5)] != null);
        }

        [Fact]
        public void EspecialDeCorLimpaUmaCorInteira()
        {
            var (x, y) = ComEspecial("CR");
            var antes = Motor.Hierarquia().Where(g => bolas.Contains(g.name)).ToList();
            Cmd($"tocar {x} {y}", "esperar 0.3");
            Assert.True(ctrlMenus.PONTOS >= 120);
            // The colour is the name of the first ball, in hierarchy order, that is gone and is
            // not the special itself.
            string cor = antes.First(g => g == null && g.name != "CR").name;
            Assert.All(antes.Where(g => g.name == cor), g => Assert.True(g == null));
        }

        [Fact]
        public void EspecialDeCorDuranteAReposicaoLimpaUmaCorQueHa()
        {
            var (x, y) = ComEspecial("CR");
            var tiles = Tiles();
            // x is at most 4, so the right neighbour always exists, and it must be an ordinary
            // ball.
            GameObject vizinha = tiles[x + 1, y].tileObj;
            Assert.DoesNotContain(vizinha.name, bolas.Skip(12));
            // A refill under way: every cell but the special and its right neighbour is still empty.
            for (int c = 0; c < 6; c++)
                for (int l = 0; l < 6; l++)
                    if ((c, l) != (x, y) && (c, l) != (x + 1, y)) tiles[c, l] = null;
            // Only the array entries were cleared and the scene objects remain. The neighbour is
            // the only ordinary ball left in the array, and it must be destroyed without any
            // exception written to the console.
            Cmd($"tocar {x} {y}", "esperar 0.3");
            Assert.DoesNotContain("Exception", Saida.ToString());
            Assert.True(vizinha == null);
            Assert.True(ctrlMenus.PONTOS >= 120);
        }

        [Fact]
        public void AlvoDaFaseMostraFaseOKECresceOTabuleiro()
        {
            Entrar();
            // Setting the score straight to the first phase target.
            ctrlMenus.PONTOS = CTRLGeral.FasesCataTudo[0];
            Cmd("esperar 0.1");
            Assert.NotNull(Obj("FaseOK"));
            Cmd("esperar 6");
            Assert.Null(Obj("FaseOK"));
            // The next phase is seven by seven, and FS reads 1.
            Assert.Equal(49, Tabuleiro().Count);
            Assert.Equal(1, ctrlMenus.FS);
        }

        [Fact]
        public void UltimaFaseTerminaEmVitoriaSemErro()
        {
            Entrar();
            ctrlMenus.PONTOS = CTRLGeral.FasesCataTudo[CTRLGeral.FasesCataTudo.Length - 1];
            // Polls in half-second steps, up to 40 s, until Vitoria appears, then runs 15 s more
            // so that any failure after the win has time to write an exception.
            for (int i = 0; i < 80 && Obj("Vitoria") == null; i++) Cmd("esperar 0.5");
            Assert.NotNull(Obj("Vitoria"));
            Cmd("esperar 15");
            Assert.DoesNotContain("Exception", Saida.ToString());
        }
    }
}

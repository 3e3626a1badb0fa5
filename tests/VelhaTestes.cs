/*
 * Tests the tic-tac-toe activity, opened by btAtividade7, against CtrlVelha. Marcar holds the nine
 * squares as 0 for free, 1 for the user and 2 for the computer. Tests either click squares through
 * Cmd, or overwrite Marcar and call the private Jogada_IA by reflection to check the computer's
 * choice on its own.
 */
using System.Reflection;

namespace Testes
{
    public class VelhaTestes
    {
        static CtrlVelha Jogo() => Obj("CTRLJogo").GetComponent<CtrlVelha>();

        static void Entrar(int semente = 1)
        {
            Novo(semente);
            Cmd("clicar btAtividade7", "esperar 1");
        }

        [Fact]
        public void PartidaJogadaAteUmResultadoEReiniciada()
        {
            Entrar();
            // Five user moves always end a game, because with the computer's four replies they
            // fill all nine squares. Each pass clicks the first free square, and while the reply
            // is pending the board must be gone or not clickable.
            for (int lance = 0; lance < 5 && Obj("Vitoria") == null; lance++)
            {
                int livre = Jogo().Marcar.IndexOf(0);
                Cmd("clicar PCS (" + livre + ")");
                Assert.StartsWith("US", Figura("PCS (" + livre + ")"));
                Assert.True(Obj("PCS (0)") == null || Obj("PCS (0)").GetComponent<Button>().interactable == false);
                Cmd("esperar 0.6");
            }
            Assert.NotNull(Obj("Vitoria"));
            Assert.Contains(Figura("Imagem"), new[] { "voceVenceu", "vocePerdeu", "empate" });
            // 2.6 s after the result the banner is gone and every square is blank again.
            Cmd("esperar 2.6");
            Assert.Null(Obj("Vitoria"));
            Assert.All(Enumerable.Range(0, 9), i => Assert.Equal("BL", Figura("PCS (" + i + ")")));
        }

        static int JogadaDaIA(params int[] marcar)
        {
            CtrlVelha j = Jogo();
            j.Marcar = new List<int>(marcar);
            typeof(CtrlVelha).GetMethod("Jogada_IA", BindingFlags.NonPublic | BindingFlags.Instance).Invoke(j, null);
            // Single throws unless exactly one square went from free to 2, so a move that marks
            // nothing or marks several squares fails the test.
            return Enumerable.Range(0, 9).Single(i => marcar[i] == 0 && j.Marcar[i] == 2);
        }

        [Fact]
        public void ComputadorVencePrimeiroDepoisBloqueia()
        {
            Entrar();
            // The computer holds 0 and 1 and the user holds 3 and 4, so the computer completes its
            // own row at 2 instead of blocking 5. In the next board the user holds 0 and 1, and
            // the computer blocks at 2.
            Assert.Equal(2, JogadaDaIA(2, 2, 0, 1, 1, 0, 0, 0, 0));
            Entrar();
            Assert.Equal(2, JogadaDaIA(1, 1, 0, 2, 0, 0, 0, 0, 0));
        }

        [Fact]
        public void JogadaAleatoriaAlcancaACasa8()
        {
            Entrar();
            // Sixty draws on a board where only square 0 is taken must include square 8, the last
            // index.
            Assert.Contains(8, Enumerable.Range(0, 60).Select(_ => JogadaDaIA(1, 0, 0, 0, 0, 0, 0, 0, 0)));
        }

        /// <summary>The user's click on casa, on a board already marked as given.</summary>
        static void Lance(int casa, params int[] marcar)
        {
            CtrlVelha j = Jogo();
            j.Marcar = new List<int>(marcar);
            // JogadaNum is set to the number of marks already on the board, as if the game had
            // reached that move.
            j.JogadaNum = marcar.Count(m => m != 0);
            Cmd("clicar PCS (" + casa + ")");
        }

        [Fact]
        public void EmpateReiniciaOTabuleiro()
        {
            Entrar();
            // Filling square 8 leaves a full board with no line of three, which is a draw.
            Lance(8, 1, 2, 1, 1, 2, 2, 2, 1, 0);
            Assert.Equal("empate", Figura("Imagem"));
            Cmd("esperar 2.6");
            Assert.Null(Obj("Vitoria"));
            Assert.Equal(0, Jogo().JogadaNum);
        }

        [Fact]
        public void VitoriaComemoradaVoltaAPoseDasCasas()
        {
            Entrar();
            // Square 2 completes the user's top row.
            Lance(2, 1, 1, 0, 2, 2, 0, 0, 0, 0);
            Cmd("esperar 0.5");
            Assert.Equal("voceVenceu", Figura("Imagem"));
            Cmd("esperar 2.1");
            Assert.Null(Obj("Vitoria"));
            // After the celebration every square is back to identity rotation.
            Assert.All(Enumerable.Range(0, 9), i => Assert.Equal(Quaternion.identity, Obj("PCS (" + i + ")").transform.rotation));
        }

        [Fact]
        public void CasaOcupadaNaoMudaNada()
        {
            Entrar();
            Cmd("clicar PCS (4)", "esperar 0.6");
            var antes = new List<int>(Jogo().Marcar);
            // A second click on the taken square leaves Marcar as it was and spawns a single erro
            // object.
            Cmd("clicar PCS (4)");
            Assert.Equal(antes, Jogo().Marcar);
            Assert.Equal(1, Quantos("erro(Clone)"));
        }

        [Fact]
        public void IniciarRecomecaOTabuleiro()
        {
            Entrar();
            Cmd("clicar PCS (4)", "esperar 0.6");
            // 8 is this scene's number, the value a start button raises as in PainelTestes; within
            // 0.1 s the board clears every square.
            CTRLGeral.ATIVIDADE = 8;
            Cmd("esperar 0.1");
            Assert.All(Jogo().Marcar, m => Assert.Equal(0, m));
        }
    }
}

using Xunit;
using static Testes.Jogo;

namespace Testes
{
    public class MenuTestes
    {
        [Theory]
        [InlineData(1, 2)] [InlineData(2, 3)] [InlineData(3, 4)] [InlineData(4, 5)] [InlineData(5, 6)]
        [InlineData(6, 7)] [InlineData(7, 8)] [InlineData(8, 9)] [InlineData(9, 10)]
        public void CadaBotaoAbreSuaCena(int botao, int cena)
        {
            Novo();
            Cmd("clicar btAtividade" + botao, "esperar 0.1");
            Assert.Equal(cena, Cena);
        }

        [Fact]
        public void LogoAbreAPaginaDaEditora()
        {
            Novo();
            Cmd("clicar btLogo", "esperar 0.1");
            Assert.Equal(11, Cena);
            Assert.Contains("Portal", Saida.ToString());
        }
    }
}

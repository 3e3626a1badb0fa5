/*
 * Drives the main menu through command strings: each activity button must open its own scene and
 * lead back to a menu with exactly one side panel and one ambient sound, and the logo must open
 * scene 11.
 */
namespace Testes
{
    public class MenuTestes
    {
        [Fact]
        public void CadaBotaoAbreSuaCenaEOMenuVoltaComUmPainelEUmTocador()
        {
            Novo();
            // QUEBRA-CABEÇA (3) last: nothing there leads back.
            foreach (int botao in new[] { 1, 2, 4, 5, 6, 7, 8, 9, 3 })
            {
                Cmd("clicar btAtividade" + botao, "esperar 1");
                // Button n opens scene n + 1, so btAtividade9 lands on scene 10.
                Assert.Equal(botao + 1, Cena);
                if (botao == 3) break;
                Cmd("clicar btMenu", "esperar 1");
                Assert.Equal(1, Cena);
                Assert.Equal(1, Quantos("PainelLateral"));
                Assert.Equal(1, Quantos("SomAmbiente"));
                Assert.Equal("musica1", Tocando("PainelLateral"));
            }
            Assert.DoesNotContain("Exception", Saida.ToString());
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

/*
 * Checks the side panel that stays over every scene: the music and ambient-tone players, the
 * volume sliders, the buttons that raise CTRLGeral flags for the current activity, the sliding
 * menu and the menu's own animations. Each test calls Novo first. It then either sends command
 * strings through Cmd, where esperar waits the given seconds, or clicks through Motor.Clicar and
 * sets CTRLGeral fields directly. Results are read back from named objects.
 */
namespace Testes
{
    public class PainelTestes
    {
        [Fact]
        public void MusicaTrocaDeFaixaEVoltaNasDuasPontas()
        {
            Novo();
            Assert.Equal("musica1", Tocando("PainelLateral"));
            // Three tracks wrap at both ends: two steps from musica1 reach musica3, one more
            // returns to musica1, and a step back from there lands on musica3 again.
            Cmd("clicar btProxima", "clicar btProxima");
            Assert.Equal("musica3", Tocando("PainelLateral"));
            Cmd("clicar btProxima");
            Assert.Equal("musica1", Tocando("PainelLateral"));
            Cmd("clicar btAnterior");
            Assert.Equal("musica3", Tocando("PainelLateral"));
        }

        [Fact]
        public void FimDaFaixaTocaAProximaMasNaoDepoisDePausaOuParada()
        {
            Novo();
            // Within 20.5 s the first track runs out and the player moves on to musica2 by itself.
            Cmd("esperar 20.5");
            Assert.Equal("musica2", Tocando("PainelLateral"));
            // btTocar while playing pauses. Nothing plays 25 s later, so a paused track does not
            // advance, and the button shows the tocar figure.
            Cmd("clicar btTocar", "esperar 25");
            Assert.Null(Tocando("PainelLateral"));
            Assert.Equal("tocar", Figura("btTocar"));
            // A second click resumes musica2 rather than starting another track, and the figure
            // turns to pausa.
            Cmd("clicar btTocar");
            Assert.Equal("musica2", Tocando("PainelLateral"));
            Assert.Equal("pausa", Figura("btTocar"));
            // After btParar the player stays silent for 25 s, yet keeps musica2 loaded as its
            // clip.
            Cmd("clicar btParar", "esperar 25");
            Assert.Null(Tocando("PainelLateral"));
            Assert.Equal("musica2", Obj("PainelLateral").GetComponent<AudioSource>().clip.name);
        }

        [Fact]
        public void SliderDeMusicaAjustaOVolume()
        {
            Novo();
            Cmd("valor VolumeMusica 0.3");
            // The last argument compares to three decimal places.
            Assert.Equal(0.3f, Obj("PainelLateral").GetComponent<AudioSource>().volume, 3);
        }

        [Fact]
        public void BotoesDoPainelLevantamOsSinaisDaAtividade()
        {
            Novo();
            // btAtividade4 opens scene 5, and btIniciar there sets ATIVIDADE to that scene number.
            // The clicks go through Motor.Clicar with no wait, so each flag is read right after
            // its click.
            Cmd("clicar btAtividade4", "esperar 1");
            Motor.Clicar(Obj("btIniciar"));
            Assert.Equal(5, CTRLGeral.ATIVIDADE);
            Motor.Clicar(Obj("btExtras"));
            Assert.True(CTRLGeral.BOTAO_EXTRA_USAR);
            Motor.Clicar(Obj("btImagemProxima"));
            Motor.Clicar(Obj("btImagemAnterior"));
            Assert.True(CTRLGeral.BT_IMAGEM_PROXIMA && CTRLGeral.BT_IMAGEM_ANTERIOR);
            // A value of 1 on the Numeros control turns ATIVAR_NUMERADORES on.
            Cmd("valor Numeros 1");
            Assert.True(CTRLGeral.ATIVAR_NUMERADORES);
        }

        [Fact]
        public void MenuReiniciaOPainelELevantaRetornar()
        {
            Novo();
            Cmd("clicar btAtividade2", "esperar 1");
            // Activity 2 fills the info title with RODADA, which the menu button has to clear.
            Assert.Equal("RODADA", Texto("TituloInfos"));
            // Clicked without waiting, the reset must already hold: RETORNAR raised, every panel
            // hidden, the title emptied and btIniciar back to INICIAR.
            Motor.Clicar(Obj("btMenu"));
            Assert.True(CTRLGeral.RETORNAR);
            Assert.False(CTRLGeral.PAINEL_EXTRA_VER || CTRLGeral.PAINEL_CTRL_VER || CTRLGeral.PAINEL_INFO1_VER);
            Assert.Equal("", CTRLGeral.PAINEL_INFO1_TIT);
            Assert.Equal("INICIAR", Texto("btIniciar"));
        }

        [Fact]
        public void LayoutDaCenaAplicadoUmaVez()
        {
            Novo();
            // Activity 5 has no start button and a 220 by 100 control panel.
            Cmd("clicar btAtividade5", "esperar 1");
            Assert.Null(Obj("btIniciar"));
            Assert.Equal(new Vector2(220, 100), ((RectTransform)Obj("PainelCTRL").transform).sizeDelta);
            ((RectTransform)Obj("btMenu").transform).anchoredPosition = new Vector2(7, 7);
            // btMenu was moved by hand; it must still sit at (7, 7) a second later, which shows
            // the scene layout is not reapplied every frame.
            Cmd("esperar 1");
            Assert.Equal(new Vector2(7, 7), Pos("btMenu"));
        }

        [Fact]
        public void MostrarContinuePiscaOIniciar()
        {
            Novo();
            Cmd("clicar btAtividade1", "esperar 1");
            // The flag is set directly rather than through a button; 0.2 s later btIniciar reads
            // CONTINUE.
            CTRLGeral.MOSTRAR_CONTINUE = true;
            Cmd("esperar 0.2");
            Assert.Equal("CONTINUE", Texto("btIniciar"));
            var cores = new HashSet<Color>();
            // Sampling the colour over 25 single frames must catch both yellow and green, so the
            // blink switches colour within that span.
            for (int i = 0; i < 25; i++) { Exemplo.Hospedeiro.Quadros(1); cores.Add(Obj("btIniciar").GetComponent<Image>().color); }
            Assert.Contains(Color.yellow, cores);
            Assert.Contains(Color.green, cores);
        }

        [Fact]
        public void BotaoMostrarOcultaDeslizaOsPaineis()
        {
            Novo();
            // After a second the menu is open and the left panel sits at x 0; the toggle then
            // slides it to x -220 and marks the menu closed.
            Cmd("esperar 1");
            Assert.True(CTRLGeral.MENU_ABERTO);
            Assert.Equal(0, Pos("PainelEsquerda").x);
            Cmd("clicar btMostrarOcultarPainel", "esperar 1");
            Assert.False(CTRLGeral.MENU_ABERTO);
            Assert.Equal(-220, Pos("PainelEsquerda").x);
            // With AUTO_OCULTAR_MENU set, the menu reports open again one second later.
            CTRLGeral.AUTO_OCULTAR_MENU = true;
            Cmd("esperar 1");
            Assert.True(CTRLGeral.MENU_ABERTO);
        }

        [Fact]
        public void VolumeDosEfeitosComecaNoValorGuardadoEOAltera()
        {
            Novo();
            // The slider starts at the stored VOLUME_FX, and moving it writes back into that
            // field.
            Assert.Equal(CTRLGeral.VOLUME_FX, Obj("VolumeEfeitos").GetComponent<Slider>().value);
            Cmd("valor VolumeEfeitos 0.2");
            Assert.Equal(0.2f, CTRLGeral.VOLUME_FX, 3);
        }

        [Fact]
        public void SegundosControlesTrocamOsToquesDoSomAmbiente()
        {
            Novo();
            // One step forward gives toque2 and two steps back give toque3, so the tones wrap past
            // the first. Stopping and then playing again resumes the same tone.
            Cmd("clicar btToqueProxima");
            Assert.Equal("toque2", Tocando("SomAmbiente"));
            Cmd("clicar btToqueAnterior", "clicar btToqueAnterior");
            Assert.Equal("toque3", Tocando("SomAmbiente"));
            Cmd("clicar btToqueParar");
            Assert.Null(Tocando("SomAmbiente"));
            Cmd("clicar btToqueTocar");
            Assert.Equal("toque3", Tocando("SomAmbiente"));
            // VolumeToques writes into VOLUME_MD.
            Cmd("valor VolumeToques 0.8");
            Assert.Equal(0.8f, CTRLGeral.VOLUME_MD, 3);
        }

        [Fact]
        public void SairEncerraOPrograma()
        {
            Novo();
            // btSair logs Saindo and marks Motor.encerrado.
            Cmd("clicar btSair");
            Assert.Contains("Saindo", Saida.ToString());
            Assert.True(Motor.encerrado);
        }

        [Fact]
        public void AnimacoesDoMenu()
        {
            Novo();
            // By 1.5 s the character has faded below full alpha and the title has moved off y 300.
            // A second later the character shows persona2 at 318 by 290.
            Cmd("esperar 1.5");
            Assert.True(Obj("Personagem").GetComponent<Image>().color.a < 1);
            Assert.NotEqual(300, Pos("Titulo").y);
            Cmd("esperar 1");
            Assert.Equal("persona2", Figura("Personagem"));
            Assert.Equal(new Vector2(318, 290), ((RectTransform)Obj("Personagem").transform).sizeDelta);
            // Clicking the mascot must log its mouse-down message.
            Cmd("clicar Mascote");
            Assert.Contains("Mouse Down: Mascote", Saida.ToString());
        }

        [Fact]
        public void QuebraCabecaMostraOPainelNoSeuLayout()
        {
            Novo();
            // MOVIMENTO moves the picture arrows first, so only case 4's own layout brings them back.
            Cmd("clicar btAtividade4", "esperar 1", "clicar btMenu", "esperar 1", "clicar btAtividade3", "esperar 1");
            Assert.Equal(4, Cena);
            var painel = Obj("PainelLateral").GetComponent<PainelLateral>();
            Assert.Equal(new Vector2(60, -40), ((RectTransform)painel.btIMG_Pr.transform).anchoredPosition);
        }
    }
}

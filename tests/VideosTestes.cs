/*
 * Exercises the video activity, opened by btAtividade9, against local HTTP servers and a temporary
 * folder for each test. Each instance creates that folder, points JOGOS_DADOS at it and clears
 * JOGOS_SERVIDOR, so a test has no server unless it sets one, and Dispose undoes all three. The
 * servers are a ServidorVideos over a folder of fake videos, an HttpListener that never delivers a
 * video, or a raw socket that never answers. The tests check downloads, cancelling, failed
 * connection checks and the player's controls.
 */
using System.IO;
using System.Net;
using System.Net.Sockets;
using System.Threading.Tasks;
using UnityEngine.Video;

namespace Testes
{
    /// <summary>
    /// xUnit builds a new instance for every test and calls Dispose after it, so each test gets its
    /// own folder and listener.
    /// </summary>
    public class VideosTestes : IDisposable
    {
        readonly string raiz = Directory.CreateTempSubdirectory("jogos").FullName;
        readonly HttpListener ouvinte = new HttpListener();
        /// <summary>
        /// The asserts expect downloaded and saved videos in this folder.
        /// </summary>
        string Salvos => Path.Combine(raiz, "dados", "Videos");

        public VideosTestes()
        {
            Environment.SetEnvironmentVariable("JOGOS_DADOS", Path.Combine(raiz, "dados"));
            Environment.SetEnvironmentVariable("JOGOS_SERVIDOR", null);
            // Every clip lasts 10 s; the 12.5 s waits below rely on this to reach the end of a
            // video.
            VideoPlayer.duracaoClipe = 10;
        }

        public void Dispose()
        {
            // Environment variables are process-wide, so they are cleared here before the next
            // test runs.
            Environment.SetEnvironmentVariable("JOGOS_DADOS", null);
            Environment.SetEnvironmentVariable("JOGOS_SERVIDOR", null);
            if (ouvinte.IsListening) ouvinte.Stop();
            Directory.Delete(raiz, true);
        }

        static int PortaLivre()
        {
            // Port 0 makes the system pick a free port, and the listener is stopped so the caller
            // can bind that port.
            var l = new TcpListener(IPAddress.Loopback, 0);
            l.Start();
            int p = ((IPEndPoint)l.LocalEndpoint).Port;
            l.Stop();
            return p;
        }

        static void Entrar() => Cmd("clicar btAtividade9", "esperar 0.2");
        static CTRLVideos Tela() => Obj("TelaCTRLS").GetComponent<CTRLVideos>();
        static VideoPlayer Player() => Obj("Main Camera").GetComponent<VideoPlayer>();

        void GuardarVideos(string pasta)
        {
            // The two zero-filled files are 400 and 500 bytes, so a download can be checked by its
            // length.
            Directory.CreateDirectory(pasta);
            File.WriteAllBytes(Path.Combine(pasta, "video_1.mp4"), new byte[400]);
            File.WriteAllBytes(Path.Combine(pasta, "video_2.mp4"), new byte[500]);
        }

        [Fact]
        public void BaixaOsVideosEOsAchaNaProximaVisita()
        {
            GuardarVideos(Path.Combine(raiz, "servidor"));
            int porta = PortaLivre();
            using var servidor = new ServidorVideos(Path.Combine(raiz, "servidor"), porta);
            Environment.SetEnvironmentVariable("JOGOS_SERVIDOR", servidor.Endereco);
            Novo();
            Entrar();
            // With a server but nothing saved, the start button offers a download, and the alert
            // counts 0 of the 2 videos.
            Assert.Equal("DOWNLOAD", Texto("btIniciar"));
            Cmd("clicar btIniciar");
            Assert.NotNull(Obj("PainelAlerta"));
            Assert.Equal("VÍDEOS NO DISPOSITIVO: 0 DE 2", Texto("VideosNoDispositivo"));
            Cmd("clicar btConcordar", "esperar 0.5");
            Assert.Equal(400, new FileInfo(Path.Combine(Salvos, "video_1.mp4")).Length);
            Assert.Equal(500, new FileInfo(Path.Combine(Salvos, "video_2.mp4")).Length);
            // On the second visit both files are found: the count reads 2 of 2, Espera shows for a
            // while, and then video_1 plays first.
            Cmd("clicar btMenu", "esperar 1");
            Assert.Equal(1, Cena);
            Entrar();
            Assert.Equal("VÍDEOS NO DISPOSITIVO: 2 DE 2", Tela().txtVideosAtual.text);
            Assert.Equal(2, CTRLGeral.NOMES_VIDEOS.Count);
            Assert.NotNull(Obj("Espera"));
            Cmd("esperar 2");
            Assert.Null(Obj("Espera"));
            Assert.True(Player().isPlaying);
            Assert.EndsWith("video_1.mp4", Player().url);
        }

        /// <summary>A server that answers the connection check at once and never sends a video: it
        /// keeps the video links waiting, or answers them with an error page.</summary>
        void SemVideos(bool paginaDeErro = false)
        {
            int porta = PortaLivre();
            // HttpListener requires the trailing slash on its prefix; JOGOS_SERVIDOR below is set
            // without one.
            ouvinte.Prefixes.Add($"http://127.0.0.1:{porta}/");
            ouvinte.Start();
            // The loop runs in the background until the listener is stopped in Dispose.
            _ = Task.Run(async () =>
            {
                while (ouvinte.IsListening)
                {
                    var c = await ouvinte.GetContextAsync();
                    if (!c.Request.Url.AbsolutePath.Contains("video")) { c.Response.StatusCode = 404; c.Response.Close(); }
                    else if (paginaDeErro) { c.Response.StatusCode = 500; c.Response.Close(new byte[400], false); }
                }
            });
            Environment.SetEnvironmentVariable("JOGOS_SERVIDOR", $"http://127.0.0.1:{porta}");
        }

        /// <summary>A fresh start that agrees to download, with the first video on its way.</summary>
        static void Baixando()
        {
            Novo();
            Entrar();
            // The short wait leaves the first download still pending.
            Cmd("clicar btIniciar", "clicar btConcordar", "esperar 0.05");
        }

        [Fact]
        public void CancelarParaODownloadEOOfereceDeNovo()
        {
            SemVideos();
            Baixando();
            // Against the stalled server the cancel button is shown. Cancelling clears BAIXANDO,
            // brings back DOWNLOAD and leaves no partial video_1.
            Assert.NotNull(Obj("btCancelar"));
            Cmd("clicar btCancelar", "esperar 0.1");
            Assert.False(CTRLGeral.BAIXANDO);
            Assert.Equal("DOWNLOAD", Texto("btIniciar"));
            Assert.False(File.Exists(Path.Combine(Salvos, "video_1.mp4")));
        }

        [Fact]
        public void PaginaDeErroNaoESalvaEOutroDownloadPodeComecar()
        {
            SemVideos(paginaDeErro: true);
            Baixando();
            // The 500 response has a 400-byte body, the same length as video_1, yet nothing is
            // saved and BAIXANDO drops so a new download can start.
            Cmd("esperar 0.5");
            Assert.False(File.Exists(Path.Combine(Salvos, "video_1.mp4")));
            Assert.False(CTRLGeral.BAIXANDO);
        }

        [Fact]
        public void MenuDuranteODownloadENovaVisitaBaixaDeNovo()
        {
            SemVideos();
            Baixando();
            Assert.True(CTRLGeral.BAIXANDO);
            // The test leaves for the menu in the middle of a download, then puts a working server
            // in place; the next visit must download both videos.
            Cmd("clicar btMenu", "esperar 1");
            Assert.Equal(1, Cena);
            GuardarVideos(Path.Combine(raiz, "servidor"));
            using var servidor = new ServidorVideos(Path.Combine(raiz, "servidor"), PortaLivre());
            Environment.SetEnvironmentVariable("JOGOS_SERVIDOR", servidor.Endereco);
            Entrar();
            Cmd("clicar btIniciar", "clicar btConcordar", "esperar 0.5");
            Assert.True(File.Exists(Path.Combine(Salvos, "video_1.mp4")));
            Assert.True(File.Exists(Path.Combine(Salvos, "video_2.mp4")));
        }

        [Fact]
        public void DiscordarSemVideosVoltaAoMenu()
        {
            // With no server and no saved videos, refusing shows the no-videos message and returns
            // to the menu 3.5 s later.
            Novo();
            Entrar();
            Cmd("clicar btIniciar", "clicar btDiscordar");
            Assert.StartsWith("NÃO HÁ VÍDEOS DA COLEÇÃO NO DISPOSITIVO.", Texto("TextoErro"));
            Cmd("esperar 3.5");
            Assert.Equal(1, Cena);
        }

        [Fact]
        public void SemRedePedeParaVerificarAConexao()
        {
            // With JOGOS_SERVIDOR cleared by the constructor, agreeing fails the connection check.
            Novo();
            Entrar();
            Cmd("clicar btIniciar", "clicar btConcordar", "esperar 0.1");
            Assert.Equal("Verifique sua conexão com a internet e tente novamente.", Texto("InfoConexao"));
            Assert.False(CTRLGeral.CONECTIVIDADE);
        }

        [Fact]
        public void ChecagensSemRespostaPedemSempreParaVerificar()
        {
            // A raw TCP listener on a system-chosen port acts as a server that accepts connections
            // but never replies.
            var escuta = new TcpListener(IPAddress.Loopback, 0);
            escuta.Start();
            // Takes the connection, never answers, and hangs up after more than a second of real time.
            new System.Threading.Thread(() =>
            {
                // Stopping the listener makes AcceptSocket throw, which ends the thread through
                // the empty catch.
                try { while (true) { using Socket s = escuta.AcceptSocket(); System.Threading.Thread.Sleep(1300); } }
                catch (Exception) { }
            }) { IsBackground = true }.Start();
            Environment.SetEnvironmentVariable("JOGOS_SERVIDOR", "http://127.0.0.1:" + ((IPEndPoint)escuta.LocalEndpoint).Port);
            try
            {
                Novo();
                Entrar();
                // Past in the first frame: each check is given up while its request still waits.
                Tela().limiteTempo = 0.01f;
                Cmd("clicar btIniciar");
                // Four agreements in a row must each fail the same way, so a check that was given
                // up does not block the next one.
                for (int i = 0; i < 4; i++)
                {
                    Cmd("clicar btConcordar", "esperar 0.1");
                    Assert.Equal("Verifique sua conexão com a internet e tente novamente.", Texto("InfoConexao"));
                    Assert.False(CTRLGeral.CONECTIVIDADE);
                }
            }
            finally { escuta.Stop(); }
        }

        [Fact]
        public void SoOSegundoVideoNoDispositivoEOQueToca()
        {
            // Only video_2 is saved, and no server is set.
            Directory.CreateDirectory(Salvos);
            File.WriteAllBytes(Path.Combine(Salvos, "video_2.mp4"), new byte[500]);
            Novo();
            Entrar();
            Cmd("esperar 2.1");
            Assert.EndsWith("video_2.mp4", Player().url);
            // With a single video, next stays on it and keeps playing.
            Cmd("clicar btProxima", "esperar 1.2");
            Assert.EndsWith("video_2.mp4", Player().url);
            Assert.True(Player().isPlaying);
        }

        [Fact]
        public void ComandosDuranteATrocaDeVideoSaoIgnorados()
        {
            GuardarVideos(Salvos);
            Novo();
            Entrar();
            // Once the first video starts, a burst of commands lands during the switch. Only the
            // first next takes effect, leaving video_2 playing on a single VideoPlayer.
            Cmd("esperar 2.1", "clicar btProxima", "clicar btProxima", "clicar btTocar", "clicar btAnterior", "esperar 1.2");
            Assert.DoesNotContain("Exception", Saida.ToString());
            Assert.Single(Obj("Main Camera").GetComponents<VideoPlayer>());
            Assert.EndsWith("video_2.mp4", Player().url);
            Assert.True(Player().isPlaying);
        }

        [Fact]
        public void PausaTocaProximoEAnteriorDaoAVoltaEOFimDoClipeSegue()
        {
            GuardarVideos(Salvos);
            Novo();
            Entrar();
            Cmd("esperar 2.1");
            Assert.EndsWith("video_1.mp4", Player().url);
            // btTocar pauses and a second press resumes. When the 10 s clip ends, the next video
            // starts without adding another VideoPlayer, and TelaCTRLS keeps its AudioSource.
            Cmd("clicar btTocar", "esperar 0.1");
            Assert.False(Player().isPlaying);
            Cmd("clicar btTocar", "esperar 12.5");
            Assert.Single(Obj("Main Camera").GetComponents<VideoPlayer>());
            Assert.EndsWith("video_2.mp4", Player().url);
            Assert.NotNull(Obj("TelaCTRLS").GetComponent<AudioSource>());
            // Next and previous wrap around the two videos.
            Cmd("clicar btProxima", "esperar 1.2");
            Assert.EndsWith("video_1.mp4", Player().url);
            Cmd("clicar btProxima", "esperar 1.2");
            Assert.EndsWith("video_2.mp4", Player().url);
            Cmd("clicar btAnterior", "esperar 1.2");
            Assert.EndsWith("video_1.mp4", Player().url);
            Assert.True(Player().isPlaying);
            // The end of video_1 again moves on by itself, and going back to the menu brings back
            // musica1.
            Cmd("esperar 12.5");
            Assert.EndsWith("video_2.mp4", Player().url);
            Assert.True(Player().isPlaying);
            Cmd("clicar btMenu", "esperar 1");
            Assert.Equal("musica1", Tocando("PainelLateral"));
        }
    }
}

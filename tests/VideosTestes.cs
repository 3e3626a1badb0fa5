using System;
using System.IO;
using System.Net;
using System.Net.Sockets;
using System.Threading.Tasks;
using UnityEngine.Video;
using Xunit;
using static Testes.Jogo;
using static Testes.Ver;

namespace Testes
{
    public class VideosTestes : IDisposable
    {
        readonly string raiz = Directory.CreateTempSubdirectory("jogos").FullName;
        string Salvos => Path.Combine(raiz, "dados", "Videos");

        public VideosTestes()
        {
            Environment.SetEnvironmentVariable("JOGOS_DADOS", Path.Combine(raiz, "dados"));
            Environment.SetEnvironmentVariable("JOGOS_SERVIDOR", null);
            VideoPlayer.duracaoClipe = 10;
        }

        public void Dispose()
        {
            Environment.SetEnvironmentVariable("JOGOS_DADOS", null);
            Environment.SetEnvironmentVariable("JOGOS_SERVIDOR", null);
            Directory.Delete(raiz, true);
        }

        static int PortaLivre()
        {
            var l = new TcpListener(IPAddress.Loopback, 0);
            l.Start();
            int p = ((IPEndPoint)l.LocalEndpoint).Port;
            l.Stop();
            return p;
        }

        static void Entrar() => Cmd("clicar btAtividade9", "esperar 0.2");
        static CTRLVideos Tela() => Obj("TelaCTRLS").GetComponent<CTRLVideos>();
        static string Iniciar() => Obj("btIniciar").GetComponentInChildren<UnityEngine.UI.Text>().text;
        static VideoPlayer Player() => Obj("Main Camera").GetComponent<VideoPlayer>();

        void GuardarVideos(string pasta)
        {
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
            Assert.Equal("DOWNLOAD", Iniciar());
            Cmd("clicar btIniciar");
            Assert.NotNull(Obj("PainelAlerta"));
            Assert.Equal("VÍDEOS NO DISPOSITIVO: 0 DE 2", Texto("VideosNoDispositivo"));
            Cmd("clicar btConcordar", "esperar 0.5");
            Assert.Equal(400, new FileInfo(Path.Combine(Salvos, "video_1.mp4")).Length);
            Assert.Equal(500, new FileInfo(Path.Combine(Salvos, "video_2.mp4")).Length);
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

        [Fact]
        public void CancelarParaODownloadEOOfereceDeNovo()
        {
            var ouvinte = new HttpListener();
            int porta = PortaLivre();
            ouvinte.Prefixes.Add($"http://127.0.0.1:{porta}/");
            ouvinte.Start();
            // Answers the connection check at once and never sends a video.
            _ = Task.Run(async () =>
            {
                while (ouvinte.IsListening)
                {
                    var c = await ouvinte.GetContextAsync();
                    if (!c.Request.Url.AbsolutePath.Contains("video")) { c.Response.StatusCode = 404; c.Response.Close(); }
                }
            });
            Environment.SetEnvironmentVariable("JOGOS_SERVIDOR", $"http://127.0.0.1:{porta}");
            try
            {
                Novo();
                Entrar();
                Cmd("clicar btIniciar", "clicar btConcordar", "esperar 0.05");
                Assert.NotNull(Obj("btCancelar"));
                Cmd("clicar btCancelar", "esperar 0.1");
                Assert.False(CTRLGeral.BAIXANDO);
                Assert.Equal("DOWNLOAD", Iniciar());
                Assert.False(File.Exists(Path.Combine(Salvos, "video_1.mp4")));
            }
            finally { ouvinte.Stop(); }
        }

        [Fact]
        public void DiscordarSemVideosVoltaAoMenu()
        {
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
            Novo();
            Entrar();
            Cmd("clicar btIniciar", "clicar btConcordar", "esperar 0.1");
            Assert.Equal("Verifique sua conexão com a internet e tente novamente.", Texto("InfoConexao"));
            Assert.False(CTRLGeral.CONECTIVIDADE);
        }

        [Fact]
        public void ProximoEAnteriorDaoAVoltaEOFimDoClipeSegue()
        {
            GuardarVideos(Salvos);
            Novo();
            Entrar();
            Cmd("esperar 2.1");
            Assert.EndsWith("video_1.mp4", Player().url);
            Cmd("clicar btTocar", "esperar 0.1");
            Assert.False(Player().isPlaying);
            Cmd("clicar btProxima", "esperar 1.2");
            Assert.EndsWith("video_2.mp4", Player().url);
            Cmd("clicar btProxima", "esperar 1.2");
            Assert.EndsWith("video_1.mp4", Player().url);
            Cmd("clicar btAnterior", "esperar 1.2");
            Assert.EndsWith("video_2.mp4", Player().url);
            Assert.True(Player().isPlaying);
            Cmd("esperar 12.5");
            Assert.EndsWith("video_1.mp4", Player().url);
            Assert.True(Player().isPlaying);
            Cmd("clicar btMenu", "esperar 1");
            Assert.Equal("musica1", Tocando("PainelLateral"));
        }
    }
}

using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Threading;
using System.Threading.Tasks;
using GUI_V_2.Services;
using GUI_V_2.Storage;
using ICSharpCode.SharpZipLib.BZip2;
using ICSharpCode.SharpZipLib.Zip;
using Xunit;

namespace GUI_V_2.Tests
{
    public class ResourceTests : TempFolder
    {
        // Serves each path's own name as its body on 127.0.0.1, and 404 for /missing.
        private static HttpListener Serve(out string url)
        {
            var probe = new TcpListener(IPAddress.Loopback, 0);
            probe.Start();
            url = $"http://127.0.0.1:{((IPEndPoint)probe.LocalEndpoint).Port}/";
            probe.Stop();

            var listener = new HttpListener();
            listener.Prefixes.Add(url);
            listener.Start();
            Task.Run(async () =>
            {
                while (listener.IsListening)
                {
                    HttpListenerContext context = await listener.GetContextAsync();
                    string path = context.Request.Url.AbsolutePath;
                    byte[] body = Encoding.UTF8.GetBytes(path);
                    context.Response.StatusCode = path == "/missing" ? 404 : 200;
                    context.Response.OutputStream.Write(body, 0, body.Length);
                    context.Response.Close();
                }
            });
            return listener;
        }

        [Fact]
        public async Task QueuedDownloadsLandInTheGameFolder()
        {
            GlobalConfig.cs16config.cs16ExecutePath = Path.Combine(this.folder, "game", "hl.exe");
            using (Serve(out string url))
            {
                var downloader = new FileDownloader();
                var reported = new List<string>();
                downloader.DownloadCompleted += (sender, e) => { lock (reported) reported.Add(e.FilePath); };
                downloader.AddToDownloadQueue(url + "maps/de_x.bsp", "cstrike/maps/de_x.bsp");
                downloader.AddToDownloadQueue(url + "sound/a.wav", "/cstrike/sound/a.wav");

                await downloader.DownloadFilesAsync(1);

                Assert.Equal("/maps/de_x.bsp", File.ReadAllText(Path.Combine(this.folder, "game", "cstrike", "maps", "de_x.bsp")));
                Assert.Equal("/sound/a.wav", File.ReadAllText(Path.Combine(this.folder, "game", "cstrike", "sound", "a.wav")));
                Assert.Equal(2, downloader.DownloadedFilesCount);
                Assert.Equal(new[] { "cstrike/maps/de_x.bsp", "cstrike/sound/a.wav" }, reported.OrderBy(path => path));
            }
        }

        [Fact]
        public async Task DownloadsOutsideTheGameFolderOrNotFoundWriteNothing()
        {
            GlobalConfig.cs16config.cs16ExecutePath = Path.Combine(this.folder, "game", "hl.exe");
            using (Serve(out string url))
            {
                var downloader = new FileDownloader();
                downloader.AddToDownloadQueue(url + "evil.cfg", "../evil.cfg");
                downloader.AddToDownloadQueue(url + "missing", "cstrike/missing.txt");

                await downloader.DownloadFilesAsync();

                Assert.False(File.Exists(Path.Combine(this.folder, "evil.cfg")));
                Assert.False(File.Exists(Path.Combine(this.folder, "game", "cstrike", "missing.txt")));
                Assert.Equal(1, downloader.FailedDownloadsCount);
                Assert.Equal(0, downloader.DownloadedFilesCount);
            }
        }

        [Fact]
        public void QueuedArchivesUnpackBesideThemselvesAndDamagedOnesAreLogged()
        {
            GlobalConfig.generalconfig.debugMode = true;
            string maps = Path.Combine(this.folder, "cstrike", "maps");
            Directory.CreateDirectory(maps);
            string bzip = Path.Combine(maps, "de_x.bsp.bz2");
            using (var output = new BZip2OutputStream(File.Create(bzip)))
                output.Write(Encoding.UTF8.GetBytes("map"), 0, 3);
            string zip = Path.Combine(this.folder, "cstrike", "sound.zip");
            using (var output = new ZipOutputStream(File.Create(zip)))
            {
                output.PutNextEntry(new ZipEntry("sound/a.wav"));
                output.Write(Encoding.UTF8.GetBytes("wav"), 0, 3);
            }
            string damaged = Path.Combine(maps, "de_y.bsp.bz2");
            File.WriteAllText(damaged, "not bzip2");

            // The worker never ends: out of xunit's context, which would wait for it.
            SynchronizationContext.SetSynchronizationContext(null);
            var manager = new FileManager();
            var finished = new ManualResetEventSlim();
            manager.ProgressChanged += (sender, e) => { if (e.ProgressPercentage == 3) finished.Set(); };
            manager.EnqueueTask(new Resource { Path = bzip, Compressed = "bzip" });
            manager.EnqueueTask(new Resource { Path = zip, Compressed = "zip" });
            manager.EnqueueTask(new Resource { Path = damaged, Compressed = "bzip" });

            Assert.True(finished.Wait(TimeSpan.FromSeconds(10)));
            Assert.Equal(manager.totalTasks, manager.finishedTasks);
            Assert.Equal("map", File.ReadAllText(Path.Combine(maps, "de_x.bsp")));
            Assert.Equal("wav", File.ReadAllText(Path.Combine(this.folder, "cstrike", "sound", "a.wav")));
            Assert.Contains($"Failed to decompress bzip file {damaged}", File.ReadAllText("log.txt"));
        }
    }
}

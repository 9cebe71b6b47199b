using System;
using System.Diagnostics;
using System.IO;
using System.Threading;
using System.Windows.Forms;
using GUI_V_2.form;
using Xunit;

namespace GUI_V_2.Tests
{
    public class LandingPageTests : TempFolder
    {
        [Fact]
        public void StartStopsAtTheLicenceRefusalAndLogsItAsFatal()
        {
            var start = new ProcessStartInfo("mono", $"\"{Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "GUI_V_2.exe")}\"") { UseShellExecute = false, RedirectStandardError = true, WorkingDirectory = this.folder };
            using (var process = Process.Start(start))
            {
                process.StandardError.ReadToEnd();
                process.WaitForExit();
                Assert.NotEqual(0, process.ExitCode);
            }

            string log = File.ReadAllText("log.txt");
            Assert.Contains("[Fatal]", log);
            Assert.Contains("License.RuntimeAuth", log);
        }

        [Fact]
        public void ShownPreLandHoldsTheLandingPageWithTheClockTicking()
        {
            using (var preLand = new PreLand())
            {
                preLand.Show();
                var landingPage = Assert.IsType<InicioResumen>(preLand.Controls[0]);
                Control clock = landingPage.Controls["lblhora"];
                Control date = landingPage.Controls["lblFecha"];

                DateTime deadline = DateTime.Now.AddSeconds(10);
                while (clock.Text == "10:59:58" && DateTime.Now < deadline)
                {
                    Application.DoEvents();
                    Thread.Sleep(10);
                }

                DateTime now = DateTime.Now;
                Assert.Contains(clock.Text, new[] { now.ToString("hh:mm:ss"), now.AddSeconds(-1).ToString("hh:mm:ss") });
                Assert.Equal(now.ToLongDateString(), date.Text);
            }
        }
    }
}

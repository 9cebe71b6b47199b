using System;
using System.IO;
using GUI_V_2.Storage;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace GUI_V_2.Tests
{
    // config.json and log.txt are relative to the working folder, and GlobalConfig is static:
    // each test runs alone, in a new working folder, with the settings loaded as Main loads them.
    public abstract class TempFolder : IDisposable
    {
        protected readonly string folder = Path.Combine(Path.GetTempPath(), Path.GetRandomFileName());
        private readonly string previousFolder = Directory.GetCurrentDirectory();

        protected TempFolder()
        {
            Directory.CreateDirectory(this.folder);
            Directory.SetCurrentDirectory(this.folder);
            GlobalConfig.LoadConfig();
        }

        public void Dispose()
        {
            Directory.SetCurrentDirectory(this.previousFolder);
            Directory.Delete(this.folder, true);
        }
    }
}

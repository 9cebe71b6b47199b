using System;
using System.IO;
using GUI_V_2.Services;
using GUI_V_2.Storage;
using Xunit;

namespace GUI_V_2.Tests
{
    public class StorageTests : TempFolder
    {
        [Fact]
        public void LoadConfigGivesTheDefaultsOrWhatWasSaved()
        {
            Assert.False(GlobalConfig.generalconfig.debugMode);
            Assert.Equal(5, GlobalConfig.generalconfig.downloadSize);
            Assert.Equal("", GlobalConfig.cs16config.cs16ExecutePath);

            GlobalConfig.generalconfig.debugMode = true;
            GlobalConfig.cs16config.cs16ExecutePath = "/games/cs16/hl.exe";
            GlobalConfig.cs16config.resourceConfigs.Add(new resourceConfig { serverID = 3, LastUpdate = new DateTime(2026, 12, 1) });
            GlobalConfig.SaveConfig();
            GlobalConfig.Initialize();
            GlobalConfig.LoadConfig();

            Assert.True(GlobalConfig.generalconfig.debugMode);
            Assert.Equal("/games/cs16/hl.exe", GlobalConfig.cs16config.cs16ExecutePath);
            resourceConfig saved = Assert.Single(GlobalConfig.cs16config.resourceConfigs);
            Assert.Equal(3, saved.serverID);
            Assert.Equal(new DateTime(2026, 12, 1), saved.LastUpdate);
        }

        [Fact]
        public void LogWritesOnlyFatalLinesOutsideDebugModeAndClears()
        {
            Log.WriteLog("hidden", Log.LogLevel.Info);
            Log.WriteLog("fatal", Log.LogLevel.Fatal);
            GlobalConfig.generalconfig.debugMode = true;
            Log.WriteLog("shown", Log.LogLevel.Info);

            Assert.Collection(File.ReadAllLines("log.txt"),
                line => Assert.Matches(@"\[Fatal\] .*: fatal$", line),
                line => Assert.Matches(@"\[Info\] .*: shown$", line));

            Log.ClearLog();
            Assert.Equal("", File.ReadAllText("log.txt"));
        }
    }
}

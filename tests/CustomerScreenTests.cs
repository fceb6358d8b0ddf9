/*
 * Checks how DataParser splits a datagram, which settings AppCore writes on a first run, lookups
 * of resource images, and the line format of an active LogManager.
 */
using System;
using System.IO;
using System.Linq;
using System.Text.RegularExpressions;
using Garverio.IO;
using CustomerScreen;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace Tests {
    public class DataParserTests {
        [Fact]
        public void TypeAndFieldsComeFromTheDatagram() {
            string sData = "\u0001" + "2\u001fCola\u001f3.00";
            Assert.Equal(ComType.ItemsAdd, DataParser.GetComType(sData));
            Assert.Equal(new[] { "2", "Cola", "3.00" }, DataParser.GetParams(sData));
            Assert.Equal("Cola", DataParser.GetParam(sData, 1));
            Assert.Equal("", DataParser.GetParam(sData, 3));
            Assert.Equal(ComType.Unknown, DataParser.GetComType(""));
            Assert.Empty(DataParser.GetParams(""));
        }
    }

    public class AppCoreTests {
        [Fact]
        public void FirstRunWritesSettingsBesideTheExe() {
            string sPath = Path.Combine(Path.GetDirectoryName(new Uri(typeof(AppCore).Assembly.CodeBase).LocalPath), "settings.txt");
            File.Delete(sPath);
            // A fresh AppDomain makes AppCore's static settings load anew after the file was
            // deleted, so the defaults get written; unloading the domain drops that state again.
            AppDomain domain = AppDomain.CreateDomain("FirstRun", null, AppDomain.CurrentDomain.SetupInformation);
            try {
                domain.DoCallBack(() => AppCore.SettingsFile.GetValue("LocalPort", 0));
            }
            finally {
                AppDomain.Unload(domain);
            }
            Assert.Equal(new[] { "LocalPort=21927", "ScreenIndex=1", "LogFileActive=0", "LimitMouseArea=1" }, File.ReadAllLines(sPath));
        }

        [Fact]
        public void ResourceImageByName() {
            Assert.NotNull(AppCore.GetResourceImage("Logo"));
            Assert.Null(AppCore.GetResourceImage("Missing"));
        }

        [Fact]
        public void ActiveLogWritesTimeStampedLines() {
            // The GUID folder does not exist yet, so Add has to create the Log folder before it
            // can append.
            string sPath = Path.Combine(Path.GetTempPath(), Guid.NewGuid().ToString(), "Log", "test.txt");
            new LogManager(true, true, sPath).Add("started");
            Assert.Matches(new Regex(@"^\d{4}-\d\d-\d\d \d\d:\d\d:\d\d started$"), File.ReadAllLines(sPath).Single());
        }
    }
}

/*
 * Checks LibGoogleTool's helpers: the singleton base, the XML-serializable dictionary, link
 * records, the trial licence check and the installer that sets older user settings aside. The
 * assembly attribute turns off parallel test runs. The test classes share process-wide environment
 * variables, static singletons and application settings, and they would overwrite each other's
 * data files and answer each other's dialogs.
 */
using System;
using System.Collections;
using System.Configuration.Install;
using System.IO;
using System.Xml.Serialization;
using Google.Apis.Tasks.v1.Data;
using LibGoogleTool;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace gTaskSync.Tests
{
    public class LibraryTests
    {
        /// <summary>
        /// A class with only a private constructor shows that GetInstance can create instances
        /// without a public constructor.
        /// </summary>
        private class One
        {
            private One()
            {
            }
        }

        [Fact]
        public void SingletonGivesOneInstanceUntilCleared()
        {
            var first = SingletonBase<One>.GetInstance();
            Assert.Same(first, SingletonBase<One>.GetInstance());
            SingletonBase<One>.ClearInstance();
            Assert.NotSame(first, SingletonBase<One>.GetInstance());
        }

        [Fact]
        public void SerializableDictionarySurvivesXml()
        {
            var table = new SerializableDictionary<string, string> { { "g1", "o1" }, { "g2", "o2" } };
            var serializer = new XmlSerializer(typeof(SerializableDictionary<string, string>));
            var writer = new StringWriter();
            serializer.Serialize(writer, table);
            var back = (SerializableDictionary<string, string>)serializer.Deserialize(new StringReader(writer.ToString()));
            // Assert.Equal compares the two dictionaries entry by entry, so both keys and values
            // must survive the round trip.
            Assert.Equal(table, back);
        }
    
        [Fact]
        public void LinkDataTakesTheIdsOfTheItemsItLinks()
        {
            var list = new LinkDataList();
            var g = new Google.TaskEx(new Task { Id = "g1" }, new TaskList());
            var o = new Google.TaskEx(new Task { Id = "o1" }, new TaskList());
            // The Google item comes first and the Outlook item second; the assertions below prove
            // which id goes into which field.
            list.Add(g, o);

            Assert.Equal("o1", list[0].OutlookId);
            Assert.Equal("g1", list[0].GoogleId);
            // A second link for the same Google item, g1, is refused even though its Outlook id is
            // new.
            Assert.Throws<ApplicationException>(() => list.Add(g, new Google.TaskEx(new Task { Id = "o2" }, new TaskList())));
        }

        [Fact]
        public void ExpiredTrialWithoutTheRightKeyThrows()
        {
            var settings = LibGoogleTool.Properties.Settings.Default;
            settings.LicenseKey = "";
            settings.InstallDate = DateTime.Today;
            // An empty key is accepted within the trial. No dialog is answered here, so this check
            // must not show one.
            new License().Check();

            // An install date 61 days back puts the trial past its end.
            settings.InstallDate = DateTime.Today.AddDays(-61);
            // The dialog receives a made-up key and OK. The check still throws, so the key is not
            // accepted, and the dialog text must include the product id.
            var seen = Helpers.Answer(() => Assert.Throws<LicenseExpiredException>(() => new License().Check()), "AAAA-BBBB-CCCC-DDDD", "OK");
            Assert.Contains(seen, s => s.Contains(new License().ProductId));
            Helpers.Answer(() => Assert.Throws<LicenseExpiredException>(() => new License().Check()), null, "Cancel");
            // After both dialogs the stored key is still empty.
            Assert.Equal("", settings.LicenseKey);
        }

        [Fact]
        public void InstallMovesTheOlderSettingsAside()
        {
            // On Mono, XDG_DATA_HOME and TMPDIR decide where user settings folders and
            // Path.GetTempPath point, so both are sent into the fresh test folder.
            var home = Helpers.NewData();
            Environment.SetEnvironmentVariable("XDG_DATA_HOME", home);
            Environment.SetEnvironmentVariable("TMPDIR", home);
            // The layout is company, then exe_Url_ plus a suffix, then version, with user.config
            // in the version folder.
            var oldDir = Path.Combine(home, "SYSALIO_SYSTEMS", "gTaskSync.exe_Url_x", "2.0.0.0");
            Directory.CreateDirectory(oldDir);
            File.WriteAllText(Path.Combine(oldDir, "user.config"), "v2");
            var installer = new Installer1 { Context = new InstallContext() };
            installer.Context.Parameters["PRODUCTNAME"] = "gTaskSync";

            try {
                installer.Install(new Hashtable());
                Assert.Equal("v2", File.ReadAllText(Path.Combine(Path.GetTempPath(), "user.config.v2")));
                Assert.True(File.Exists(Path.Combine(oldDir, "user.config.back")));

                File.Delete(Path.Combine(Path.GetTempPath(), "user.config.v2"));
                File.WriteAllText(Path.Combine(oldDir, "user.config"), "v2");
                // Once a newer version folder exists next to it, a second install copies nothing
                // to the temp folder.
                Directory.CreateDirectory(Path.Combine(oldDir, "..", "3.0.0.0"));
                installer.Install(new Hashtable());
                Assert.False(File.Exists(Path.Combine(Path.GetTempPath(), "user.config.v2")));
            } finally {
                // Cleared so that later tests see the normal locations again.
                Environment.SetEnvironmentVariable("XDG_DATA_HOME", null);
                Environment.SetEnvironmentVariable("TMPDIR", null);
            }
        }
    }
}

/*
 * Checks that the options form saves sync settings only when every tab is valid. The constructor
 * starts from empty data, with Google lists "Work" and "Home" and an Outlook folder "Home", so the
 * labels the tabs name exist on both sides.
 */
using System.Collections.Generic;
using System.Linq;
using LibGoogleTool;
using LibGoogleTool.DB;
using Xunit;
using Settings = gTaskSync.Properties.Settings;

namespace gTaskSync.Tests
{
    public class OptionTests
    {
        public OptionTests()
        {
            Helpers.NewData();
            var google = Helpers.Google();
            google.MakeTaskLabel("Work");
            google.MakeTaskLabel("Home");
            Helpers.Outlook().MakeTaskLabel("Home");
        }

        private static SyncDetail Detail(string googleLabel, string outlookLabel, SyncWays way)
        {
            return new SyncDetail { GoogleLabel = googleLabel, OutlookLabel = outlookLabel, SyncWay = way };
        }

        private static void ShowAndPress(params string[] buttons)
        {
            using (var form = new frmOption()) {
                Helpers.Answer(() => form.ShowDialog(), null, buttons);
            }
        }

        [Fact]
        public void OkWithTwoTabsOnOneGoogleListSavesNothing()
        {
            // Two tabs that name the same Google list, "Work", make the form refuse to save.
            var details = new List<SyncDetail> { Detail("Work", @"\\Outlook\Tasks", SyncWays.TowWay), Detail("Work", @"\\Outlook\Tasks\Home", SyncWays.TowWay) };
            Settings.Default.SyncDetails = details;

            // OK answers the options form, and Cancel closes the message that follows.
            ShowAndPress("OK", "Cancel");

            // The very same list object remains, so nothing was assigned to the setting.
            Assert.Same(details, Settings.Default.SyncDetails);
        }

        [Fact]
        public void OkSavesValidTabsWithTheirDirections()
        {
            var link = new LinkData("g1", "o1");
            var first = Detail("Work", @"\\Outlook\Tasks", SyncWays.OnlyUpOutlook);
            // An existing link on the first tab has to be carried through the save.
            first.LinkDataList.Add(link);
            Settings.Default.SyncDetails = new List<SyncDetail> { first, Detail("Home", @"\\Outlook\Tasks\Home", SyncWays.OnlyDownGoogle) };

            ShowAndPress("OK");
            // Reload reads the settings back from storage, which proves OK saved them rather than
            // only changing them in memory.
            Settings.Default.Reload();

            var saved = Settings.Default.SyncDetails;
            Assert.Equal(new[] { "Work", "Home" }, saved.Select(d => d.GoogleLabel));
            Assert.Equal(new[] { SyncWays.OnlyUpOutlook, SyncWays.OnlyDownGoogle }, saved.Select(d => d.SyncWay).ToArray());
            Assert.Equal("o1", saved[0].LinkDataList.Single(l => l.GoogleId == "g1").OutlookId);
        }
    }
}

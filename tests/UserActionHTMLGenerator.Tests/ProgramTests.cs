/*
 * Drives the generator end to end by invoking its assembly entry point with argument arrays, then
 * checks the index page and numbered tab pages written into a temporary user folder. Act builds
 * the arguments (HTML folder, index path, action code, optional id), and Read and Tabs turn the
 * output into strings that assertions compare, such as tab order, classes and names. Most tests
 * chain several actions, and each call works on the files left by the one before it.
 */
using System;
using System.IO;
using System.Linq;
using System.Text.RegularExpressions;
using Xunit;

namespace UserActionHTMLGenerator.Tests
{
    // Starts the program as the XApps launcher does: through its entry point, with the
    // HTML folder, the user's index page, the action and its id, in a fresh folder.
    public class ProgramTests : IDisposable
    {
        /// <summary>
        /// xUnit builds a new instance for every fact, so each test starts with its own empty
        /// folder.
        /// </summary>
        readonly string _userDir = Directory.CreateTempSubdirectory().FullName;
        /// <summary>
        /// Not readonly because the update test points it at an editable copy of the template
        /// folder before running any action.
        /// </summary>
        string _htmlDir = Path.Combine(AppContext.BaseDirectory, "HTML");

        string Index
        {
            get { return Path.Combine(_userDir, "indexCustom.html"); }
        }

        public void Dispose()
        {
            // The recursive delete also removes tab pages and any copied HTML folder inside the
            // user folder.
            Directory.Delete(_userDir, true);
        }

        void Run(params string[] args)
        {
            // Calls the entry point by reflection, passing the whole string array as its single
            // argument wrapped in an object array.
            typeof(HTMLGenerator).Assembly.EntryPoint.Invoke(null, new object[] { args });
        }

        void Act(string action, string id = null)
        {
            // Leaves the id out instead of passing null, so actions without an id get exactly
            // three arguments.
            Run(id == null ? new[] { _htmlDir, Index, action } : new[] { _htmlDir, Index, action, id });
        }

        string Read(string name)
        {
            return File.ReadAllText(Path.Combine(_userDir, name));
        }

        // The tabs of the index page, in order, as class:id:name
        string Tabs()
        {
            // Captures the class, id and link text of each tab anchor, for example
            // "current:Tab1:My XApps"; markup with other spacing or attribute order does not match
            // and drops out of the result.
            return string.Join(" | ", Regex.Matches(Read("indexCustom.html"), "<li class=\"([^\"]*)\"> <a class=\"tab\" id = \"(\\w+)\"[^>]*>([^<]*)</a>")
                .Select(m => m.Groups[1].Value + ":" + m.Groups[2].Value + ":" + m.Groups[3].Value));
        }

        [Fact]
        public void NewWindowWritesTheIndexPageOverAnOldOne()
        {
            // Existing content shows that action "0" replaces the page instead of appending to it.
            File.WriteAllText(Index, "old page");
            Act("0");
            string index = Read("indexCustom.html");
            Assert.Equal("current:XAppLibrary:XApps | :XAppStore:XApp Store", Tabs());
            Assert.Contains("id=\"AddPage\"> + </a>", index);
            Assert.Contains("<object id=\"XAppLibrary_html\" type=\"text/html\" data=\"" + _htmlDir + "/indexAppLib.html\"", index);
            Assert.Contains("<object id=\"XAppStore_html\" type=\"text/html\" data=\"" + _htmlDir + "/indexAppStore.html\"", index);
            Assert.Contains("<!-- contents end here -->", index);
            Assert.DoesNotContain("old page", index);
        }

        [Fact]
        public void AMissingIndexPageIsWrittenFirstWhateverTheAction()
        {
            // No index exists yet, so the test only checks that one is created even for a rename.
            Act("6", "RenameTab0");
            Assert.Contains("id=\"AddPage\"", Read("indexCustom.html"));
        }

        [Fact]
        public void FewerThanThreeArgumentsWriteNothing()
        {
            // With only two arguments, the folder must stay completely empty.
            Run(_htmlDir, Index);
            Assert.Empty(Directory.GetFileSystemEntries(_userDir));
        }

        [Fact]
        public void AddTabTwiceWritesBothTabPagesAndMakesTheLastCurrent()
        {
            Act("1");
            Act("1");
            // The second add appends Tab1 and moves "current" to it from Tab0.
            Assert.Equal(":XAppLibrary:XApps | :XAppStore:XApp Store | :Tab0:My XApps | current:Tab1:My XApps", Tabs());
            string index = Read("indexCustom.html");
            foreach (string n in new[] { "0", "1" })
            {
                Assert.Contains("<object id=\"Tab" + n + "_html\" type=\"text/html\" data=\"" + n + ".html\"", index);
                string page = Read(n + ".html");
                Assert.Contains("var pageId='" + n + "';", page);
                // Template items keep their "\n" line endings, and each page prefixes the link ids
                // with its own number, so RemoveApp_2 becomes 1_RemoveApp_2 in page 1.
                Assert.Contains("<li id=\"2\" class=\"show\" name=\"Notepad\">\n", page);
                Assert.Contains("<a href=\"#\" id=\"" + n + "_RemoveApp_2\">", page);
                Assert.Contains("<a href=\"#\" id=\"" + n + "_RestoreApp_2\">", page);
            }
        }

        [Fact]
        public void AddTabTakesTheFirstFreeNumberAndNoneWhenAllTenAreTaken()
        {
            // Empty files take numbers 0 and 2, so the add must pick 1; the placeholders never
            // show up as tabs.
            File.WriteAllText(Path.Combine(_userDir, "0.html"), "");
            File.WriteAllText(Path.Combine(_userDir, "2.html"), "");
            Act("1");
            Assert.Equal(":XAppLibrary:XApps | :XAppStore:XApp Store | current:Tab1:My XApps", Tabs());
            Assert.Contains("var pageId='1';", Read("1.html"));

            // Now files 0 to 9 all exist, so the add must leave the index unchanged byte for byte.
            for (int n = 3; n < 10; n++)
                File.WriteAllText(Path.Combine(_userDir, n + ".html"), "");
            string before = Read("indexCustom.html");
            Act("1");
            Assert.Equal(before, Read("indexCustom.html"));
        }

        [Fact]
        public void JumpToXAppsLeavesItTheOneCurrentTab()
        {
            Act("0");
            Act("2");
            Assert.Equal("current:XAppLibrary:XApps | :XAppStore:XApp Store", Tabs());
        }

        [Fact]
        public void RemoveTabDropsItsTabObjectAndPageAndMakesXAppsCurrentWhenItWasCurrent()
        {
            Act("0");
            // Saved so that removing both tabs later can be checked as an exact return to this
            // page, with XApps current again.
            string fresh = Read("indexCustom.html");
            Act("1");
            Act("1");
            // Tab0 is not the current tab, so Tab1 stays current.
            Act("3", "RemoveTab0");
            Assert.Equal(":XAppLibrary:XApps | :XAppStore:XApp Store | current:Tab1:My XApps", Tabs());
            Assert.DoesNotContain("Tab0_html", Read("indexCustom.html"));
            Assert.False(File.Exists(Path.Combine(_userDir, "0.html")));

            Act("3", "RemoveTab1");
            Assert.Equal(fresh, Read("indexCustom.html"));
            Assert.False(File.Exists(Path.Combine(_userDir, "1.html")));
        }

        [Fact]
        public void RemoveAppHidesItAndRestoreAppShowsItInThatTabOnly()
        {
            Act("1");
            Act("1");
            string tab0 = Read("0.html");
            string tab1 = Read("1.html");
            Act("4", "1_RemoveApp_2");
            // Only the class of item 2 in page 1 changes; page 0 is untouched because the id
            // prefix selects the page.
            Assert.Equal(tab1.Replace("<li id=\"2\" class=\"show\"", "<li id=\"2\" class=\"hide\""), Read("1.html"));
            Assert.Equal(tab0, Read("0.html"));
            Act("5", "1_RestoreApp_2");
            Assert.Equal(tab1, Read("1.html"));
        }

        [Fact]
        public void RenameTabRenamesCurrentAndOtherTabsAndIgnoresAMalformedId()
        {
            Act("1");
            Act("1");
            // The rename id has four '+'-separated parts, and the last one becomes the tab's new
            // name.
            Act("6", "RenameTab0+Tab0+My XApps+Games");
            Act("6", "RenameTab1+Tab1+My XApps+Office");
            Assert.Equal(":XAppLibrary:XApps | :XAppStore:XApp Store | :Tab0:Games | current:Tab1:Office", Tabs());

            string before = Read("indexCustom.html");
            // With only three parts, the index must come out unchanged.
            Act("6", "RenameTab1+Tab1+Office");
            Assert.Equal(before, Read("indexCustom.html"));
        }

        [Fact]
        public void UpdateAfterInstallAndUninstallRebuildsEachTabPageAndKeepsHiddenAppsAndTabNames()
        {
            // The template is copied into the user folder so the test can edit it without touching
            // the shared build output.
            string template = Path.Combine(_userDir, "HTML", "NewTab.html");
            Directory.CreateDirectory(Path.GetDirectoryName(template));
            File.Copy(Path.Combine(_htmlDir, "NewTab.html"), template);
            _htmlDir = Path.GetDirectoryName(template);
            Act("1");
            Act("1");
            Act("6", "RenameTab0+Tab0+My XApps+Games");
            Act("4", "1_RemoveApp_2");
            // Install app 3 and uninstall app 1
            string text = Regex.Replace(File.ReadAllText(template), "<li id=\"1\"[\\s\\S]*?</li>\n", "");
            // Item 3 goes in before the list close, with unprefixed link ids like the other
            // template items.
            text = text.Replace("</ul>", "<li id=\"3\" class=\"show\" name=\"Paint\">\n<img src=\"Images/Paint.png\"> Paint\n<a href=\"#\" id=\"RemoveApp_3\">Hide</a> <a href=\"#\" id=\"RestoreApp_3\">Show</a>\n</li>\n</ul>");
            File.WriteAllText(template, text);

            // The assertions show that the rebuild keeps the Games name and the hidden item 2 in
            // page 1, drops Calculator, and gives Paint ids prefixed with each page's number.
            Act("7");
            Assert.Equal(":XAppLibrary:XApps | :XAppStore:XApp Store | :Tab0:Games | current:Tab1:My XApps", Tabs());
            string index = Read("indexCustom.html");
            foreach (string n in new[] { "0", "1" })
            {
                string page = Read(n + ".html");
                Assert.Contains("<object id=\"Tab" + n + "_html\"", index);
                Assert.DoesNotContain("Calculator", page);
                Assert.Contains("var pageId='" + n + "';", page);
                Assert.Contains("<li id=\"2\" class=\"" + (n == "1" ? "hide" : "show") + "\" name=\"Notepad\">", page);
                Assert.Contains("<li id=\"3\" class=\"show\" name=\"Paint\">", page);
                Assert.Contains("<a href=\"#\" id=\"" + n + "_RestoreApp_3\">", page);
            }
        }
    }
}

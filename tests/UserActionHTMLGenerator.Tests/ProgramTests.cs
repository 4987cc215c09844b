using System;
using System.IO;
using System.Text.RegularExpressions;
using Xunit;

namespace UserActionHTMLGenerator.Tests
{
    // Starts the program as the XApps launcher does: through its entry point, with the
    // HTML folder, the user's index page, the action and its id, in a fresh folder.
    public class ProgramTests : IDisposable
    {
        readonly string _userDir = Directory.CreateTempSubdirectory().FullName;
        string _htmlDir = Path.Combine(AppContext.BaseDirectory, "HTML");

        string Index
        {
            get { return Path.Combine(_userDir, "indexCustom.html"); }
        }

        public void Dispose()
        {
            Directory.Delete(_userDir, true);
        }

        void Run(params string[] args)
        {
            typeof(HTMLGenerator).Assembly.EntryPoint.Invoke(null, new object[] { args });
        }

        void Act(string action, string id = null)
        {
            Run(id == null ? new[] { _htmlDir, Index, action } : new[] { _htmlDir, Index, action, id });
        }

        static int Count(string text, string part)
        {
            return Regex.Matches(text, Regex.Escape(part)).Count;
        }

        [Fact]
        public void NewWindowWritesTheIndexPageOverAnOldOne()
        {
            File.WriteAllText(Index, "old page");
            Act("0");
            string index = File.ReadAllText(Index);
            Assert.Equal(1, Count(index, "<li class=\"current\">"));
            Assert.Contains("<li class=\"current\"> <a class=\"tab\" id = \"XAppLibrary\" contenteditable=\"false\" href = \"#\">XApps</a> ", index);
            Assert.Contains("<li class=\"\"> <a class=\"tab\" id = \"XAppStore\" contenteditable=\"false\" href = \"#\">XApp Store</a> ", index);
            Assert.Contains("id=\"AddPage\"> + </a>", index);
            Assert.Contains("<object id=\"XAppLibrary_html\" type=\"text/html\" data=\"" + _htmlDir + "/indexAppLib.html\"", index);
            Assert.Contains("<object id=\"XAppStore_html\" type=\"text/html\" data=\"" + _htmlDir + "/indexAppStore.html\"", index);
            Assert.Contains("<!-- contents end here -->", index);
            Assert.DoesNotContain("old page", index);
        }

        [Fact]
        public void AMissingIndexPageIsWrittenFirstWhateverTheAction()
        {
            Act("6", "RenameTab0");
            Assert.Contains("id=\"AddPage\"", File.ReadAllText(Index));
        }

        [Fact]
        public void FewerThanThreeArgumentsWriteNothing()
        {
            Run(_htmlDir, Index);
            Assert.Empty(Directory.GetFileSystemEntries(_userDir));
        }
    }
}

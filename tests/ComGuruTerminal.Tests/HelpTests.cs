using Oblafen.Applications;
using Oblafen.Applications.Help;

namespace ComGuruTerminal.Tests;

[Collection("Log")]
public class HelpTests
{
    private sealed class HelpFolderAppInfo(string folder) : DummyAppInfo
    {
        public override string HelpPath => folder;
    }

    [Fact]
    public void HelpTreeIsBuiltFromTheHelpFolderOfMarkdownFiles()
    {
        // Each run gets its own temporary folder, removed recursively in finally.
        string root = Directory.CreateTempSubdirectory().FullName;
        try
        {
            // This mix checks three things: nesting, a non-.md file that must be dropped, and the
            // skipped "attachments" folder.
            foreach (string file in new[] { "Help.md", "Guide/Start.md", "Guide/notes.txt", "Guide/Deep/Inner.md", "attachments/Picture.md" })
            {
                Directory.CreateDirectory(Path.GetDirectoryName(Path.Combine(root, file))!);
                File.WriteAllText(Path.Combine(root, file), "# page");
            }

            var service = new HelpService(new HelpFolderAppInfo(root));

            // Folders before pages, "attachments" skipped, only .md files become pages, named without ".md".
            Assert.Equal(["Guide", "Help"], service.Files.Select(i => i.Name));
            Assert.Equal(["Deep", "Start"], Assert.IsType<Folder>(service.Files[0]).Children.Select(i => i.Name));
            // A folder's pages come before the pages of its subfolders: Help, then Start from
            // Guide, then Inner from Deep.
            Assert.Equal(["Help", "Start", "Inner"], service.Files.ExtractMarkdownFilesLinq().Select(m => m.Name));
            // The view opens on the top-level page named "Help".
            Assert.Equal(Path.Combine(root, "Help.md"), Assert.IsType<MarkdownFile>(new HelpViewModel(service).File).Path);
        }
        finally { Directory.Delete(root, true); }
    }
}

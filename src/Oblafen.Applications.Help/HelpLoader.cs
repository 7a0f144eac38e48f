/*
 * Builds the help tree recursively from a directory. Subfolders come first, then the directory's
 * .md files, each in the order the file system returns them.
 */
using System.IO;

namespace Oblafen.Applications.Help;

public static class HelpLoader
{
	public static List<FileSystemItem> GetTreeViewItems(DirectoryInfo directoryInfo)
	{
		var result = new List<FileSystemItem>();

		foreach (var directory in directoryInfo.GetDirectories())
		{
			// Exact, case-sensitive name comparison. A folder named this is skipped along with
			// everything below it.
			if (directory.Name=="attachments")
			{
				continue;
			}
			var children = HelpLoader.GetTreeViewItems(directory);
			result.Add(new Folder(directory, children));
		}

		foreach (var file in directoryInfo.GetFiles("*.md"))
		{
			result.Add(new MarkdownFile(file));
		}

		return result;
	}
}

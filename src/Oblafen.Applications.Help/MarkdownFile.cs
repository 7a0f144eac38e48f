/*
 * Leaf node for a markdown file, keeping its full path in Path next to the trimmed display name.
 */
using System.IO;

namespace Oblafen.Applications.Help;

public class MarkdownFile : FileSystemItem
{
	public string Path { get; set; }

	public MarkdownFile(FileInfo file): base(file)
	{
		Path = file.FullName;
	}
}

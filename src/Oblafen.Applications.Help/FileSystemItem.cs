/*
 * Base for help tree nodes, holding a display name taken from a file or directory.
 */
using System.IO;

namespace Oblafen.Applications.Help;

public abstract class FileSystemItem
{
	public string Name { get; set; }

	protected FileSystemItem(FileInfo file)
	{
		// Replace removes every ".md" in the name, not only a trailing extension.
		Name = file.Name.Replace(".md", string.Empty);
	}

	protected FileSystemItem(DirectoryInfo directory)
	{
		Name = directory.Name;
	}
}

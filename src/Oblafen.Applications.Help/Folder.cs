/*
 * Tree node for a directory, holding its already built child nodes in Children.
 */
using System.IO;

namespace Oblafen.Applications.Help;

public class Folder : FileSystemItem
{
	public List<FileSystemItem> Children { get; set; }

	public Folder(DirectoryInfo folder, List<FileSystemItem> children):base(folder)
	{
		Children = children;
	}
}

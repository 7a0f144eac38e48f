/*
 * Flattens a help tree into its markdown files. Each level's direct files come first, then the
 * files inside its folders, and a null Children counts as empty.
 */
namespace Oblafen.Applications.Help;

public static class EnumerableExtensions
{

	public static IList<MarkdownFile> ExtractMarkdownFilesLinq(this List<FileSystemItem> items)
	{
		var result = new List<MarkdownFile>();

		// Direct children
		result.AddRange(items.OfType<MarkdownFile>());

		// Recursive from folders
		result.AddRange(
			items.OfType<Folder>()
				.SelectMany(folder =>
					folder.Children?.ExtractMarkdownFilesLinq()
					?? new List<MarkdownFile>()
				)
		);

		return result;
	}
}

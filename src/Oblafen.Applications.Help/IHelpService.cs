/*
 * Contract for a source of help tree nodes, exposed through the Files list.
 */
namespace Oblafen.Applications.Help;

public interface IHelpService
{
	List<FileSystemItem> Files { get; }
}

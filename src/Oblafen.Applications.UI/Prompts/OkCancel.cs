/*
 * Two possible answers to a prompt: OK or Cancel.
 */
namespace Oblafen.Applications.UI.Prompts;

public enum OkCancel
{
   Ok,
   Cancel
}

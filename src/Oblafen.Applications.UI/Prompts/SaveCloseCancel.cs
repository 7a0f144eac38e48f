/*
 * Three possible answers to a prompt: save, close, or cancel.
 */
namespace Oblafen.Applications.UI.Prompts;

public enum SaveCloseCancel
{
   Save,
   Close,
   Cancel
}

/*
 * Three possible answers to a prompt: yes, no, or cancel.
 */
namespace Oblafen.Applications.UI.Prompts;
public enum YesNoCancel
{
   Yes,
   No,
   Cancel
}

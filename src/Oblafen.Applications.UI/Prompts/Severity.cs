namespace Oblafen.Applications.UI.Prompts;

// ReSharper disable InconsistentNaming
public enum Severity
{
   /// <summary>
   /// These are upper-case names kept as they are. Their implicit values follow declaration order,
   /// with ERROR as 0 and INFO as 4.
   /// </summary>
   ERROR,
   WARNING,
   EXCEPTION,
   SUCCESS,
   INFO
}

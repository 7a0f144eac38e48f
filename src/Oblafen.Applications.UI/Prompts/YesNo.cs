namespace Oblafen.Applications.UI.Prompts;

// ReSharper disable InconsistentNaming
public enum YesNo
{
   /// <summary>
   /// Yes is 0 and No is 1, so default(YesNo) is Yes.
   /// </summary>
   Yes,
   No
}

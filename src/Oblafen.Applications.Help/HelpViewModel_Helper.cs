namespace Oblafen.Applications.Help
{
    /// <content>
    /// Helpers methodes of the <c>HelpViewModel</c>
    /// </content>
    public partial class HelpViewModel
    {
        #region Properties
        private bool CanGoBack => ReferenceIdx > 0;

        /// <summary>
        /// Both are false on an empty history, because ReferenceIdx starts at 0.
        /// </summary>
        private bool CanGoForward => ReferenceIdx < Histories.Count - 1;
        #endregion
    }
}

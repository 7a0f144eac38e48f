/*
 * Records strings with Add, then steps back and forth through them with GetPrevious and GetNext.
 */
namespace Oblafen.Applications.Terminals.History {

    public interface IStringHistoryProvider {
        #region Methods

        void Add(string item);
        string GetNext();
        string GetPrevious();

        #endregion
    }
}

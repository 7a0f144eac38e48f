namespace Oblafen.Applications.Terminals {

    /// <summary>
    /// A string message that also carries a Direction, fixed at construction.
    /// </summary>
    public class StringAndDirectionMessage : StringMessage {
        #region Properties

        public Direction Direction { get; }

        #endregion

        #region Methods

        public StringAndDirectionMessage(string text, Direction direction) : base(text) {
            Direction = direction;
        }

        #endregion
    }
}

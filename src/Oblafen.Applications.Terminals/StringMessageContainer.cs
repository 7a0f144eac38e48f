/*
 * Specializes MessageContainer for StringMessage and forwards the message collection and view
 * settings unchanged to the base constructor.
 */
namespace Oblafen.Applications.Terminals {

    public class StringMessageContainer : MessageContainer<StringMessage> {
        #region Methods

        public StringMessageContainer(MessageCollection<StringMessage> messageCollection, IMessageViewSettings settings)
            : base(messageCollection, settings) {
        }

        #endregion
    }
}

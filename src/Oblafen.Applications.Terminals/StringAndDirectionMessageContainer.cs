/*
 * Specializes MessageContainer for StringAndDirectionMessage and adds nothing, since its
 * constructor passes the message collection and view settings straight to the base.
 */
namespace Oblafen.Applications.Terminals {

    public class StringAndDirectionMessageContainer : MessageContainer<StringAndDirectionMessage> {
        #region Methods

        public StringAndDirectionMessageContainer(MessageCollection<StringAndDirectionMessage> messageCollection, IMessageViewSettings settings)
            : base(messageCollection, settings) {
        }

        #endregion
    }
}

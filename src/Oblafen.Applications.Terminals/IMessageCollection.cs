/*
 * A clearable list of timestamped messages whose TMessage values can also be pushed to IObservable
 * subscribers.
 */
namespace Oblafen.Applications.Terminals {
    using System;
    using System.Collections.Generic;

    public interface IMessageCollection<TMessage> : IObservable<TMessage> where TMessage : IMessage {
        #region Properties

        List<TMessage> Messages { get; }

        #endregion

        #region Methods

        void ClearMessages();

        #endregion
    }
}

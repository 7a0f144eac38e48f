namespace Oblafen.Applications.Terminals {
    using System;
    using System.Collections.Generic;
    using System.Linq;
    using Oblafen.ViewModels;

    /// <summary>
    /// View model over a message collection: follows each pushed message and offers the messages
    /// to show as the view settings ask.
    /// </summary>
    public abstract class MessageContainer<TMessage> : DisposableViewModelBase where TMessage : IMessage {
        #region Fields

        private readonly IMessageCollection<TMessage> messageCollection;
        private readonly IMessageViewSettings settings;

        #endregion

        #region Properties

        public List<TMessage> Messages => messageCollection.Messages;

        /// <summary>
        /// The last DisplayedMessages messages, newest first when SortOrder is NewestOnTop.
        /// </summary>
        public IEnumerable<TMessage> TerminalMessages {
            get {
                var shown = Messages.TakeLast(settings.DisplayedMessages);
                return (settings.SortOrder == SortOrder.NewestOnTop ? shown.Reverse() : shown).ToList();
            }
        }

        #endregion

        #region Methods

        protected MessageContainer(IMessageCollection<TMessage> messageCollection, IMessageViewSettings settings) {
            this.messageCollection = messageCollection;
            this.settings = settings;
            // Released by Dispose, so the collection stops calling into a disposed view model.
            AddSubscription(messageCollection.Subscribe(CollectionChanged));
        }

        /// <summary>
        /// Called for each message the collection pushes.
        /// </summary>
        protected virtual void CollectionChanged(TMessage message) {
            RaisePropertyChange(nameof(Messages));
            RaisePropertyChange(nameof(TerminalMessages));
        }

        #endregion
    }
}

/*
 * Base view model for tile collections whose items are ISendingObject<TData> with a parameterless
 * constructor. It adds no members and passes its arguments straight to TileCollectionViewModel.
 */
using Oblafen.Applications.ControlObjects.Collections;
using Oblafen.Applications.ControlObjects.Objects;
using Oblafen.Applications.Terminals;

namespace TerminalCommons.ViewModel
{
	public abstract class SendingTileCollectionViewModel<TData, TCollection, TSendingObject, TMessage> : TileCollectionViewModel<TCollection, TSendingObject, TMessage>
		where TCollection: ICollectionService<TSendingObject>
		where TSendingObject: ISendingObject<TData>, new()
		where TMessage: IMessage
	{
		protected SendingTileCollectionViewModel(TCollection collectionService, IMessageCollection<TMessage> deviceManager, IMessageViewSettings settings)
			: base(collectionService, deviceManager, settings)
		{
		}
	}
}

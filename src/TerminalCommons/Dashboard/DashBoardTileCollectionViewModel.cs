/*
 * Base view model for dashboard tile collections. It restricts the base class's items to
 * DashBoardItemBase subclasses with a parameterless constructor, which lets the inherited Add
 * command create them. It adds no members and passes its arguments straight to the base.
 */
using Oblafen.Applications.ControlObjects.Collections;
using Oblafen.Applications.Terminals;
using TerminalCommons.ViewModel;

namespace TerminalCommons.Dashboard
{
	public abstract class DashBoardTileCollectionViewModel<TCollection, TDashboardItem, TMessage> : TileCollectionViewModel<TCollection, TDashboardItem, TMessage>
		where TCollection: ICollectionService<TDashboardItem>
		where TDashboardItem: DashBoardItemBase, new()
		where TMessage: IMessage
	{
		protected DashBoardTileCollectionViewModel(TCollection collectionService, IMessageCollection<TMessage> deviceManager, IMessageViewSettings settings)
			: base(collectionService, deviceManager, settings)
		{
		}
	}
}

/*
 * Generic view model over a collection service of validatable tiles, with commands to add, edit,
 * remove and close editing. SelectedItem is the tile being edited, and EditVisibility follows it.
 * CloseEdit publishes the selected tile on Edited and then clears the selection. Every collection
 * change raises a Collection notification, and Dispose removes that handler.
 */
using System;
using System.Collections.Specialized;
using System.Diagnostics.CodeAnalysis;
using System.Reactive.Linq;
using System.Reactive.Subjects;
using System.Windows;
using System.Windows.Input;
using Oblafen.Log;
using Oblafen.Applications.ControlObjects.Collections;
using Oblafen.Applications.ControlObjects.Validables;
using Oblafen.Applications.Terminals;
using Oblafen.Telemetry.Tracing;
using Oblafen.ViewModels;

namespace TerminalCommons.ViewModel
{

	public abstract class TileCollectionViewModel<TCollection, TValidable, TMessage> : MessageContainer<TMessage>
		where TCollection: ICollectionService<TValidable>
		where TValidable: IValidatable, new()
		where TMessage: IMessage
	{
		protected readonly ILogger? logger;
		protected readonly ITracing tracer;

		public ICommand Add
		{
			get
			{
				return new RelayCommand(obj =>
				{
					Collection.Add(new TValidable());
					// Selecting Last assumes the service appends new items at the end.
					SelectedItem = Collection.Last();
				});
			}
		}

		public ICommand CloseEdit
		{
			get
			{
				// CloseEdit can always execute, even with nothing selected.
				return new RelayCommand(ok, obj => true);
			}
		}

		public TCollection Collection { get; }

		public ICommand Edit
		{
			get
			{
				return new RelayCommand<TValidable>(item =>
				{
					SelectedItem = item;
				});
			}
		}

		public IObservable<TValidable> Edited
		{
			get
			{
				return editedSubject.AsObservable();
			}
		}

		public Visibility EditVisibility
		{
			get
			{
				if (SelectedItem == null)
				{
					return Visibility.Collapsed;
				}
				else
				{
					return Visibility.Visible;
				}
			}
		}

		public ICommand Remove
		{
			get
			{
				return new RelayCommand<TValidable>(item =>
				{
					// The selection is cleared even when a tile other than the selected one is
					// removed.
					SelectedItem = default;
					Collection.Remove(item);
				});
			}
		}

		[MaybeNull]
		public TValidable SelectedItem
		{
			get
			{
				return selectedItem;
			}

			set
			{
				selectedItem = value;
				RaisePropertyChange(nameof(SelectedItem));
				RaisePropertyChange(nameof(EditVisibility));
			}
		}

		protected TileCollectionViewModel(TCollection collectionService, IMessageCollection<TMessage> deviceManager, IMessageViewSettings settings) : base(deviceManager, settings)
		{
			logger = LoggerFactory.GetLogger(this.GetType());
			tracer = TracingFactory.GetTracer(this.GetType());

			// The tracing span covers only taking the service and hooking its change event.
			using (tracer.Start())
			{
				Collection = collectionService;
				Collection.CollectionChanged += CollectionChanged;
			}
		}
		protected override void Dispose(bool disposing)
		{
			// This removes the handler added in the constructor, so the collection service no
			// longer references this view model.
			Collection.CollectionChanged -= CollectionChanged;
			base.Dispose(disposing);
		}

		private void CollectionChanged(object? sender, NotifyCollectionChangedEventArgs e)
		{
			RaisePropertyChange(nameof(Collection));
		}

		/// <summary>
		/// A plain Subject has no replay, so only observers already subscribed see an edit.
		/// </summary>
		private Subject<TValidable> editedSubject = new Subject<TValidable>();
		private TValidable? selectedItem;

		private void ok(object obj)
		{
			// With nothing selected, subscribers receive the type's default value.
			editedSubject.OnNext(SelectedItem);
			SelectedItem = default;
		}
	}
}

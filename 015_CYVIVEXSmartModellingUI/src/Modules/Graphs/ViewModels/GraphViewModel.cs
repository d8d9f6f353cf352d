using System;
using System.Collections.Generic;
using System.Linq;
using System.Runtime.Serialization;
using System.Threading;
using System.Threading.Tasks;
using System.Windows;
using Microsoft.Win32;
using CYVIVEX.SmartModelling.Common;
using CYVIVEX.SmartModelling.Common.Attributes;
using static CYVIVEX.SmartModelling.Common.CommonAccess;
using CYVIVEX.SmartModelling.Common.Models;
using CYVIVEX.SmartModelling.Common.Models.ACM;
using CYVIVEX.SmartModelling.Common.Models.Services;
using CYVIVEX.SmartModelling.Common.SmartModels;
using CYVIVEX.SmartModelling.Common.SmartModels.Delta;
using CYVIVEX.SmartModelling.UI.Common.DragDrop;
using CYVIVEX.SmartModelling.UI.Common.Modules.Inspector;
using CYVIVEX.SmartModelling.UI.Common.Modules.Output;
using CYVIVEX.SmartModelling.UI.Common.Modules.GraphEditor.Controls;
using CYVIVEX.SmartModelling.UI.Events;
using CYVIVEX.SmartModelling.UI.Interfaces;
using CYVIVEX.SmartModelling.UI.Modules.ApplicationGraph.ViewModels.Elements;
using CYVIVEX.SmartModelling.UI.Modules.Graphs.Actions;
using CYVIVEX.SmartModelling.UI.Modules.Graphs.Utils;
using CYVIVEX.SmartModelling.UI.Modules.Graphs.ViewModels.Elements;
using CYVIVEX.SmartModelling.UI.Modules.InheritanceGraph.ViewModels.Elements;
using CYVIVEX.SmartModelling.UI.Modules.Pickers;
using CYVIVEX.SmartModelling.UI.Services;
using CYVIVEX.SmartModelling.UI.Services.ObjectFinder;
using CYVIVEX.SmartModelling.UI.ViewModel;
using CYVIVEX.WPF.Gemini.Framework;
using CYVIVEX.WPF.Gemini.Framework.Commands;
using CYVIVEX.WPF.Gemini.Framework.Services;
using CYVIVEX.WPF.Gemini.Framework.Threading;
using CYVIVEX.WPF.Gemini.Modules.UndoRedo;
using Caliburn.Micro;
using CYVIVEX.SmartModelling.UI.Modules.Worksheet;
using CYVIVEX.SmartModelling.UI.Modules.Worksheet.ViewModels;
using System.ComponentModel.Composition;
using System.IO;

namespace CYVIVEX.SmartModelling.UI.Modules.Graphs.ViewModels {
	/// <summary>
	/// This is the Graph Viewmodel 
	/// it holds the graph design and in addition all output settings
	/// </summary>
	public abstract class GraphViewModel : WorksheetViewModel, IFilterable, ICanImportFile,
	ICommandHandler<RemoveSelectedCommandDefinition>, ICommandHandler<DeleteSelectedCommandDefinition>, ICommandHandler<PrintGraphCommandDefinition>,
	ICommandHandler<ScaleToFitCommandDefinition>, ICommandHandler<AutoArrangeCommandDefinition>, ICommandHandler<ImportCommandDefinition>, ICommandHandler<FindMetaClassCommandDefinition>, IHandle<NavigationEvent> {
		private const int AUTOARRANGE_DELAY_MS = 300;
		private object _connectionLock = new object();
		private double _contentHeight = 0;
		private double _contentWidth = 0;
		private Caliburn.Micro.BindableCollection<ElementViewModel> _elements = new Caliburn.Micro.BindableCollection<ElementViewModel>();
		private Caliburn.Micro.BindableCollection<ConnectionViewModel> _connections;
		private volatile bool _doAutoArrange = false;
		private bool _autoArrangeActive = false;
		private object _autoArrangeLock = new object();
		private string _draggedFileName;
		private string _filter;
		// Held as object: a field of a WPF control's type keeps the class from loading where WPF is absent.
		private object _zoomAndPan = null;

		public abstract void ResolveAndShowDependencies( ElementViewModel element, System.Nullable<CancellationToken> cancelToken );
		protected abstract ElementViewModel CreateViewModel( SMObject model, Source source );
		public abstract Task<bool> ImportSituation();
		private object _situationLock = new object();

		public GraphViewModel( string name, ISmartModelCommand[] externalCommands = null )
		: base( name, externalCommands ) {
			SmartModelerUIService.EventAggregator.Subscribe( this );
		}

		protected override void OnActivate() {
			base.OnActivate();
			if( Inspector != null ) {
				SmartModelerUIService.SelectionChanged -= OnStudioSelectionChanged;
				SmartModelerUIService.SelectionChanged += OnStudioSelectionChanged;
				SmartModelerUIService.SelectedDocumentChanged -= OnStudioSelectedDocumentChanged;
				SmartModelerUIService.SelectedDocumentChanged += OnStudioSelectedDocumentChanged;
			}
			// request refresh of ues of the main graph elements and their connections
			foreach( ElementViewModel element in Elements ) { // this is an update of GUI and i must not be performed in a thread.
				element.RequestPositionUpdate( this );
			}
			foreach( ConnectionViewModel conn in Connections ) {
				conn.RequestPositionUpdate( this );
			}
		}

		protected override void OnDeactivate( bool close ) {
			SmartModelerUIService.SelectionChanged -= OnStudioSelectionChanged;
			SmartModelerUIService.SelectedDocumentChanged -= OnStudioSelectedDocumentChanged;
			base.OnDeactivate( close );
		}

		#region inspector
		/// <summary>
		/// The inspector the graph shows the studio's selection in while it is the active document (the
		/// graphs made with one give it); null shows nothing.
		/// </summary>
		protected virtual IInspectorTool Inspector {
			get { return null; }
		}

		/// <summary>
		/// The inspector shows the first selected object's inspectable object, nothing when the
		/// selection is cleared.
		/// </summary>
		private void OnStudioSelectionChanged( object sender, UIServiceSelectionEventArgs e ) {
			Inspector.SelectedObject = e.CurrentSelection?.FirstOrDefault()?.InspectableObject;
		}

		/// <summary>
		/// This graph selected as a document: the inspector shows its inspectable properties (its
		/// situation and its changes).
		/// </summary>
		private void OnStudioSelectedDocumentChanged( object sender, UIServiceDocumentEventArgs e ) {
			if( e.Document == this ) {
				Inspector.SelectedObject = new InspectableObjectBuilder().WithObjectProperties( this, InspectableAttribute.IsInspectableProperty ).ToInspectableObject();
			}
		}
		#endregion

		#region properties
		public object ConnectionLock {
			get {
				return _connectionLock ?? ( _connectionLock = new object() );
			}
		}
		public IObservableCollection<ConnectionViewModel> Connections {
			get {
				if( _connections == null ) {
					_connections = new Caliburn.Micro.BindableCollection<ConnectionViewModel>();
				}

				return _connections;
			}
		}

		public double ContentHeight {
			get { return _contentHeight; }
			set {
				if( value != _contentHeight ) {
					_contentHeight = value;
					NotifyOfPropertyChange( () => ContentHeight );
				}
			}
		}

		public double ContentWidth {
			get { return _contentWidth; }
			set {
				if( value != _contentWidth ) {
					_contentWidth = value;
					NotifyOfPropertyChange( () => ContentWidth );
				}
			}
		}

		public IObservableCollection<ElementViewModel> Elements {
			get {
				if( _elements == null ) {
					_elements = new Caliburn.Micro.BindableCollection<ElementViewModel>();
				}

				return _elements;
			}
		}

		/// <summary>
		/// A snapshot taken under the Elements lock. Background threads iterate this copy instead
		/// of the live collection, which other threads may change. Changes to the copy do not
		/// affect the graph.
		/// </summary>
		public List<ElementViewModel> ThreadSafeElementsCopy {
			get {
				lock( Elements ) {
					return new List<ElementViewModel>( Elements );
				}
			}
		}

		public IEnumerable<ConnectionViewModel> SelectedConnections {
			get {
				return _connections.Where( x => x.IsSelected );
			}
		}

		public IEnumerable<ElementViewModel> SelectedElements {
			get {
				return _elements.Where( x => x.IsSelected );
			}
		}
		#endregion ########################

		#region Connections and Elements

		/// <summary>
		/// The while loop removes every copy of this instance, so the connection ends up in the
		/// list exactly once, at the end.
		/// </summary>
		public void AddConnection( ConnectionViewModel connection ) {
			lock( ConnectionLock ) {
				while( Connections.Contains( connection ) ) {
					Connections.Remove( connection );
				}
				Connections.Add( connection );
			}
		}

		/// <summary>
		/// Adds the connection between the given connectors if both of their elements are part of the graph.
		/// </summary>
		/// <param name="connection">The connection.</param>
		/// <param name="from">The output connector.</param>
		/// <param name="to">The input connector.</param>
		public void AddConnection( ConnectionViewModel connection, OutputConnectorViewModel from, InputConnectorViewModel to ) {
			// when dropped on a target
			if( from != null && to != null ) {
				// the element may already exist in the graph
				// therefore set the target instead of creating a new connection instance
				var currElements = ThreadSafeElementsCopy;
				if( currElements.Contains( from.Element ) && currElements.Contains( to.Element ) ) {
					AddConnection( connection );
					connection.From = from;
					connection.To = to;
				}
			}
		}

		/// <summary>
		/// just adds the element to the graph
		/// sets the hosting graph of the element
		/// resizes canvas according to element position
		/// </summary>
		/// <param name="element">The element.</param>
		public void InternalAddElement( ElementViewModel element ) {
			element.Worksheet = this;
			lock( Elements ) {
				Elements.Add( element );
			}
			ResizeCanvas();
		}

		/// <summary>
		/// same as InternalAddElement just for UI purposes
		/// </summary>
		/// <param name="element">The element to select.</param>
		public void AddElement( ElementViewModel element ) {
			IsSelected = true;
			InternalAddElement( element );

			if( element is SmartModelViewModel ) {
				AddSmartModel(((SmartModelViewModel) element).SmartModel);
			}
		}


		#region autolayout 
		/// <summary>
		/// Two flags drive auto-arrange. _doAutoArrange means a layout was requested, and
		/// _autoArrangeActive means a run is already scheduled. Both are checked and set under
		/// _autoArrangeLock, so only one background run exists at a time and requests made
		/// meanwhile are not run twice.
		/// </summary>
		protected void AutoArrangeElements() {
			var doArrange = false;
			lock( _autoArrangeLock ) {
				if( _doAutoArrange&& !_autoArrangeActive ) {
					doArrange = true;
					_autoArrangeActive = true;
				}
			}
			if( doArrange ) {
				System.Threading.Tasks.Task.Run( () => {
					// Waits 300 ms so a burst of additions can settle. If the worksheet is still
					// busy after that, nothing is arranged and _doAutoArrange stays set, so a
					// later OnNotBusyAnymore tries again.
					System.Threading.Tasks.Task.Delay( AUTOARRANGE_DELAY_MS ).Wait();
					if( !IsBusy ) { // after autolayout we can be sure that no op is pending anymore
						// The request is cleared before arranging. A request raised while
						// InternalAutoArrange runs sets the flag again and is picked up on the
						// next not-busy notification.
						_doAutoArrange = false;
						var token = AddBusyToken( "Auto-Arrange" );

						InternalAutoArrange();

						ResizeCanvas();
						RemoveBusyToken( token );
						Refresh();
					}
					// Reset on both paths, so a skipped run does not block later ones.
					_autoArrangeActive = false;
				} );
			}
		}

		protected abstract void InternalAutoArrange();
		#endregion

		/// <summary>
		/// After a situation load (SkipRefreshUntilNotBusyAnymore set by ShowSituation),
		/// dependencies are resolved once for all elements instead of once per dropped element.
		/// Auto-arrange is only attempted when no such load is pending. The flag is cleared first
		/// so the resolution is not repeated. ResolveAllDependencies is started without awaiting
		/// it.
		/// </summary>
		protected override void OnNotBusyAnymore() {

			if( SkipRefreshUntilNotBusyAnymore ) {
				SkipRefreshUntilNotBusyAnymore = false;
				var cancelToken = FetchCancellationToken();
				ResolveAllDependencies( cancelToken );
			} else {
				AutoArrangeElements();
			}
			base.OnNotBusyAnymore();
		}

		/// <summary>
		/// Removes every element without undo and without its connections.
		/// </summary>
		public void CleanCanvas() {
			var remove = ThreadSafeElementsCopy; remove.ForEach( InternalRemoveElement );
		}

		/// <summary>
		/// Removes only the outgoing connections of the given element that are not in except, and
		/// clears their endpoints. There is no RemovalAllowed check and no OnRemoved call. except
		/// must not be null.
		/// </summary>
		public void RemoveConnections( ElementViewModel from, List<ConnectionViewModel> except ) {
			lock( ConnectionLock ) {
				var toRemove = from.AttachedConnections.Where( a => a.From.Element.Equals( from ) );
				if( toRemove != null ) {
					foreach( var x in toRemove ) {
						if( !except.Contains( x ) ) {
							Connections.Remove( x );
							x.To = null;
							x.From = null;
						}
					}
				}

			}
		}

		/// <summary>
		/// Only connections that are smart model view models can be marked deleted. Others are
		/// ignored.
		/// </summary>
		public void DeleteConnection( ConnectionViewModel connection ) {
			if( connection is ISmartModelViewModel ) {
				connection.IsDeleted = true;
				OnSmartModelChanged( ((ISmartModelViewModel) connection).SmartModel, PropertyValueSet.Instance );
			}
		}

		public void UnDeleteConnection( ConnectionViewModel connection ) {
			if( connection is ISmartModelViewModel ) {
				connection.IsDeleted = false;
				OnSmartModelChanged( ((ISmartModelViewModel) connection).SmartModel, PropertyValueSet.Instance );
			}
		}

		public bool RemoveConnection( ConnectionViewModel connection ) {
			var removed = false;
			removed = InternalRemoveConnection( connection );

			return removed;
		}

		/// <summary>
		/// Returns false for null or when RemovalAllowed refuses. Endpoints are cleared only after
		/// OnRemoved, so OnRemoved still sees them.
		/// </summary>
		internal bool InternalRemoveConnection( ConnectionViewModel connection ) {
			var removed = false;

			if( connection != null ) {
				lock( ConnectionLock ) {
					if( RemovalAllowed( connection ) ) {
						Connections.Remove( connection );
						connection.OnRemoved();
						connection.To = null;
						connection.From = null;
						removed = true;
					}
				}
			}

			return removed;
		}

		/// <summary>
		/// defines whether a connection is allowed to be removed
		/// </summary>
		/// <param name="connection">The connection.</param>
		/// <returns>true if allowed</returns>
		protected virtual bool RemovalAllowed( ConnectionViewModel connection ) {
			return Connections.Contains( connection );
		}

		/// <summary>
		/// Removes the Smart Model too
		/// IMPORTANT: Situation has to be refreshed after removal!
		/// </summary>
		/// <param name="element">The element.</param>
		public void RemoveElement( ElementViewModel element ) {
            RemoveElementAndConnections(element);
            if( element is SmartModelViewModel ) {
                // now meta properties and scoped ones have to be removed as well
                if (element is MetaClassViewModel metaClassVm) {
                    var metaProps = new List<SMMetaClass2MetaProperty>(metaClassVm.SmartModel.MetaProperties);
                    foreach (var prop in metaProps) {
                        ShallowRemoveSmartModel(prop);
                    }
                }
                else if (element is ScopedMetaClassViewModel scopeMetaClassVm) {
                    var scopedMetaProps = new List<SMScopedMetaProperty>(scopeMetaClassVm.SmartModel.ScopedProperties);
                    foreach (var prop in scopedMetaProps) {
                        ShallowRemoveSmartModel(prop);
                    }
                }
                ShallowRemoveSmartModel( ((SmartModelViewModel) element).SmartModel );
			}
		}
		public void RemoveElementAndConnections( ElementViewModel element ) {
			// Iterates a copy, because removing a connection clears its endpoints and may change
			// AttachedConnections.
			var remove = element.AttachedConnections.ToList();
			foreach( var conn in remove ) {
				this.RemoveConnection( conn );
			}

			InternalRemoveElement( element );

		}



		/// <summary>
		/// just removes the element from the graph and informs about the removal
		/// </summary>
		/// <param name="element">The element.</param>
		protected void InternalRemoveElement( ElementViewModel element ) {
			lock( Elements ) {
				Elements.Remove( element );
			}
			OnElementRemoved( element );
		}


		/// <summary>
		/// Delete only marks the element and reports the change, so the element stays on the
		/// canvas. Remove takes it off.
		/// </summary>
		public void DeleteElement( ElementViewModel element ) {
			element.IsDeleted = true;
			if( element is SmartModelViewModel ) {
				OnSmartModelChanged( ((SmartModelViewModel) element).SmartModel, PropertyValueSet.Instance );
			}
		}

		public void UnDeleteElement( ElementViewModel element ) {
			element.IsDeleted = false;
			if( element is SmartModelViewModel ) {
				OnSmartModelChanged( ((SmartModelViewModel) element).SmartModel, PropertyValueSet.Instance );
			}
		}

		/// <summary>
		/// Clears the global selection if it pointed to the removed element.
		/// </summary>
		public virtual void OnElementRemoved( ElementViewModel element ) {
			if( element == SmartModelerUIService.SelectedObject ) {
				SmartModelerUIService.SelectedObject = null;
			}
		}

		public void DeleteSelectedConnections() {
			var undoRedo = IoC.Get<IShell>().ActiveItem.UndoRedoManager;

			List<ConnectionViewModel> remove;
			lock( Connections ) {
				remove = Connections.Where( x => x.IsSelected ).ToList();
			}

			foreach( var conn in remove ) {
				undoRedo.ExecuteAction( new DeleteConnection( this, conn ) );
			}
		}

		public void RemoveSelectedConnections() {
			var undoRedo = IoC.Get<IShell>().ActiveItem.UndoRedoManager;

			List<ConnectionViewModel> remove;
			lock( Connections ) {
				remove = Connections.Where( x => x.IsSelected ).ToList();
			}

			foreach( var conn in remove ) {
				undoRedo.ExecuteAction( new RemoveConnection( this, conn ) );
			}
		}

		/// <summary>
		/// The selection is snapshotted first. Each element gets its own undo action.
		/// </summary>
		public virtual void DeleteSelectedElements() {
			var undoRedo = IoC.Get<IShell>().ActiveItem.UndoRedoManager;

			var remove = ThreadSafeElementsCopy.Where( x => x.IsSelected ).ToList();
			foreach( var elem in remove ) {
				undoRedo.ExecuteAction( new DeleteElement( this, elem ) );
			}
		}

		public void RemoveSelectedElements() {
			var undoRedo = IoC.Get<IShell>().ActiveItem.UndoRedoManager;


			var remove = ThreadSafeElementsCopy.Where( x => x.IsSelected ).ToList();
			foreach( var elem in remove ) {
				undoRedo.ExecuteAction( new RemoveElement( this, elem ) );
			}
		}



		/// <summary>
		/// Runs on the thread pool over a snapshot of the elements. Each element counts as a 300 x
		/// 300 box, and the origin is always part of the bounds. Elements with negative coordinates
		/// are shifted so that the leftmost or topmost one lands on 0. Positive positions are never
		/// pulled back. Example: elements at (-100, 50) and (400, 200) give bounds from x -100 to
		/// 700 and y 0 to 500, so the content is 800 x 500. The elements then move to (0, 50) and
		/// (500, 200).
		/// </summary>
		public async Task ResizeCanvas( ElementViewModel element = null ) {

			await System.Threading.Tasks.Task.Run( () => {
				double minX = 0;
				double minY = 0;
				const double OFFSET_X = 0;
				const double OFFSET_Y = 0;
				Rect boundRectangle = new Rect( 0, 0, 0, 0 );
				List<ElementViewModel> els = null;
				els = ThreadSafeElementsCopy;

				foreach( var element2 in  els) {
					if( element2.X < minX ) {
						minX = element2.X;
					}

					if( element2.Y < minY ) {
						minY = element2.Y;
					}

					const int w = 300;
					const int h = 300;
					boundRectangle.Union( new Rect( element2.X, element2.Y, w, h ) );
				}

				// minX and minY start at 0 and only decrease, so the absolute value is the shift
				// needed.
				minX = Math.Abs( minX );
				minY = Math.Abs( minY );

				// if the shift of the elements will change the canvas size - the elements have to be updated
				var requestUpdate = ContentWidth != boundRectangle.Width || ContentHeight != boundRectangle.Height;

				// move all the children over so that the top left most child is no further up or left than (OFFSET_X, OFFSET_Y)
				foreach( var element2 in els ) {
					element2.X += minX - OFFSET_X;
					element2.Y += minY - OFFSET_Y;
					// if the canvas size will be changed - the elements have to be updated
					if( requestUpdate ) {
						element2.RequestPositionUpdate( this ); // we have to refresh visually
					}

				}
				ContentWidth = boundRectangle.Width;
				ContentHeight = boundRectangle.Height;
			} );
		}
		#endregion

		/// <summary>
		/// Called when [element dropped].
		/// </summary>
		/// <param name="element">The element.</param>
		public ElementViewModel GetOrAddElement( ElementViewModel element, bool isUserTriggered, out bool isPlaced) {
			isPlaced = false;
			ElementViewModel result;

			lock( Elements ) {
				var matchingElementvm = Elements.FirstOrDefault( (x) => AreSoftEqual( x, element ) );
				if( matchingElementvm == null || element.IsMultiPlaceable ) {
					// User drops go through the undo manager so they can be undone, and the new
					// element is selected and shown in the inspector. Programmatic additions
					// bypass undo.
					if( isUserTriggered ) {
						var undoRedo = IoC.Get<IShell>().ActiveItem.UndoRedoManager;
						undoRedo.ExecuteAction( new AddElement( this, element ) );
						SelectSingleElement( element );
						IoC.Get<IShell>().ShowTool<IInspectorTool>();
					} else {
						InternalAddElement( element );
					}
					result = element;
				} else {
					isPlaced = true;
					result = matchingElementvm;
				}
			}
			return result;
		}

		/// <summary>
		/// Clears the selection on all elements, then selects the given one.
		/// </summary>
		public void SelectSingleElement( ElementViewModel element ) {
			ThreadSafeElementsCopy.OfType<ElementViewModel>().ToList().ForEach( ( a ) => a.IsSelected = false );
			element.IsSelected = true;
		}

		/// <summary>
		/// Smart model view models compare by SoftEquals, so two view model instances of the same
		/// model count as one. Everything else uses Equals. Two nulls are equal.
		/// </summary>
		protected bool AreSoftEqual( ElementViewModel a, ElementViewModel b ) {
			if( a is SmartModelViewModel && b is SmartModelViewModel )
				return ((SmartModelViewModel) a).SoftEquals( (SmartModelViewModel) b );
			else
				return a == null ? b == null : a.Equals( b );
		}


		/// <summary>
		/// Creates for a Situation all visual elements [connections and elements]
		/// For the creation of elements it simultaneously updates already existing elements there use SetSmartModel
		/// NOTE2: For updating elements it uses already the updateSituation delta indication
		/// which is filled by SetSmartModel
		/// --> so it has not to be considered anywhere else
		/// --> because of the situation set by topbar filter or anything else
		/// NOTE: 'ViewImplementation' gets informed !!
		/// </summary>
		public override Task ShowSituation( Situation situation, Source primarySource, System.Nullable<CancellationToken> cancelToken, string situationInfo = null ) {
			return System.Threading.Tasks.Task.Run( () => {
				var token = AddBusyToken("ShowSituation");
				SkipRefreshUntilNotBusyAnymore = true;
				try {
					if(!cancelToken.HasValue) {
						cancelToken = FetchCancellationToken();
					}
					InternalShowSituation( situation, primarySource, cancelToken, situationInfo );
				} finally {
					RemoveBusyToken( token );
				}
			} );
		}

		protected virtual void InternalShowSituation( Situation situation, Source primarySource, System.Nullable<CancellationToken> cancelToken, string situationInfo = null ) {
			Situation = situation;
			lock( _autoArrangeLock ) {
				// Requests a layout for when loading is finished.
				_doAutoArrange = true;
			}
			var allModels = new SMCollection<SMObject>( situation.AllModels, true ); // we don't want any dependency resolved!! - and especially no "situatuion.allmodels" to get called during execution
			var source = primarySource;
			// create all visual parts
			foreach( var model in allModels ) {
				// Cancellation is checked per model. Elements added before the cancellation stay
				// on the canvas.
				cancelToken?.ThrowIfCancellationRequested();
				GlobalChangeLog.Add( model, Added.Instance );

				// Models without specified direct dependencies get no element here, but they are
				// still logged as added.
				if( model.AreDirectDependenciesSpecified ) {
					var elementvm = CreateViewModel( model, source );
					if( elementvm != null ) {
						OnElementDropped( elementvm, false, cancelToken );
					}
				}
			}
			WorksheetInfo = situationInfo;
		}

		#region Connections
		/// <summary>
		/// Called when [connection drag completed].
		/// </summary>
		/// <param name="mousePosition">The mouse position.</param>
		/// <param name="connection">The connection.</param>
		public void OnConnectionDragCompleted( Point currentDragPoint, ConnectionViewModel newConnection, ConnectorViewModel sourceConnector ) {
			var target = FindNearbyInputConnector( currentDragPoint );
			// when dropped on a target
			string message = "";
			if( target == null || sourceConnector.Element == target.Element || !OnBeforeConnect( newConnection, target, out message ) ) {
				if( target != null ) 
					IoC.Get<IOutput>().AppendLine( $"Connection from {newConnection.From.Element} to {target.Element} revoked because of {message}" );
				newConnection.From = null; // remove the connected connection!
				Connections.Remove(newConnection);
			} else {
				var undoRedo = IoC.Get<IShell>().ActiveItem.UndoRedoManager;

				// For exclusive inputs, the target's current connection is removed through undo
				// first, so a single undo step restores it.
				if( newConnection.IsExclusiveInputConnection ) {
					// if it is an exlusive connection then only one connection is allowed per element
					// means we remove existing connections first
					var existingConn = target.Connections.FirstOrDefault();
					if( existingConn != null )
						undoRedo.ExecuteAction( new RemoveConnection( this, existingConn ) );
				}

				undoRedo.ExecuteAction( new AddConnection( this, newConnection, newConnection.From, target ) );

				newConnection.Annotation = null; // permanently remove the annotation from the connection object
			}
		}


		/// <summary>
		/// Called when [connection dragging].
		/// </summary>
		/// <param name="currentDragPoint">The mouse position.</param>
		/// <param name="connection">The connection.</param>
		public void OnConnectionDragging( Point currentDragPoint, ConnectionViewModel connection ) {
			var target = FindNearbyInputConnector( currentDragPoint );
			// when dragged over a target
			if( target != null ) {
				string msg = "";
				if( OnBeforeConnect( connection, target, out msg ) ) {
					connection.Annotation = "Connect " + connection.From.Element.Name + " to " + target.Name + " of " + target.Element.Name;
					connection.ToPosition = target.Position;
				} else {
					connection.Annotation = $"Not allowed [{msg}]";
					connection.ToPosition = currentDragPoint;
				}
			} else {
				connection.Annotation = "Connect " + connection.From.Element.Name;
				connection.ToPosition = currentDragPoint; // connection follows mouse
			}
		}

		/// <summary>
		/// Called before connect operation has been performed.
		/// </summary>
		/// <returns><c>true</c> if allowed, <c>false</c> otherwise.</returns>
		protected virtual bool OnBeforeConnect( ConnectionViewModel connection, InputConnectorViewModel target, out string message ) {
			message = "";
			if( target.ElementTypes.Contains( connection.From.Value.GetType() ) )
				return true;

			message += "Wrong type";

			return false;
		}

		/// <summary>
		/// Follows only the first output connector of each element, and every visited element must
		/// have one. A null root gives false.
		/// </summary>
		protected bool ContainsChild( ElementViewModel root, ElementViewModel metaClass ) {
			if( root == null ) return false;
			if( root.Equals( metaClass ) ) return true;
			foreach( var x in root.OutputConnectors[0].Connections ) {
				var isIn = ContainsChild( x.To.Element, metaClass );
				if( isIn ) return isIn;
			}
			return false;
		}

		/// <summary>
		/// Called when [connection drag started].
		/// </summary>
		/// <param name="mousePosition">The mouse position.</param>
		/// <param name="sourceConnector">The source connector.</param>
		/// <returns>The connecion instance that is dragged</returns>
		public ConnectionViewModel OnConnectionDragStarted( ConnectorViewModel sourceConnector, Point currentDragPoint ) {
			// Only output connectors start a drag. The connection is listed immediately so it is
			// drawn while dragging, and OnConnectionDragCompleted removes it if the drop fails.
			if( sourceConnector is OutputConnectorViewModel ) {
				var connection = GetConnectionInstance( (OutputConnectorViewModel) sourceConnector );
				connection.ToPosition = currentDragPoint;
				Connections.Add( connection );
				return connection;
			} else {
				return null;
			}
		}

		protected void OnPostDrop( ISmartModelViewModel vm, SmartModelChangeLog changes, System.Nullable<CancellationToken> cancelToken ) {
			cancelToken?.ThrowIfCancellationRequested();
			// While a situation is being shown, per-element resolution is skipped.
			// OnNotBusyAnymore resolves everything once afterwards.
			if( !SkipRefreshUntilNotBusyAnymore ) {
				ResolveAndShowDependencies( vm as ElementViewModel, cancelToken );
			}
		}

		public bool SkipRefreshUntilNotBusyAnymore { get; protected set; }

		protected virtual bool LoadDetailsOnDrop {
			get {
				return true;
			}
		}

		public ElementViewModel OnElementDropped( ElementViewModel element, bool userTriggered = false, System.Nullable<CancellationToken> cancelToken = default ) {
			return OnElementDropped( element, out var dummy, userTriggered, cancelToken );
		}
		/// <summary>
		/// Called when [element dropped].
		/// </summary>
		/// <param name="elementvm">The elementvm.</param>
		/// <returns>The elementvm that has been dropped</returns>
		public ElementViewModel OnElementDropped( ElementViewModel element, out bool isPlaced, bool userTriggered = false, System.Nullable<CancellationToken> cancelToken = default ) {
			var token = AddBusyToken("ElementDropped: "+element?.Name);
			ElementViewModel result = null;
			try {
				if(!cancelToken.HasValue) {
					cancelToken = FetchCancellationToken();
				}
				cancelToken?.ThrowIfCancellationRequested();

				result = GetOrAddElement(element, userTriggered, out isPlaced);
				if( result != null ) {
					// Only new, unnamed elements get defaults. Adorners get the current date and
					// time. Smart models get the configured name for their model type, and get
					// description and namespace only where these are blank.
					if( result.IsNew && string.IsNullOrWhiteSpace( result.Name ) ) {
						if( result is AdornerBaseViewModel ) {
							result.Name = $"{DateTime.Now.ToShortDateString()} - {DateTime.Now.ToShortTimeString()}";
						} else if( result is SmartModelViewModel ) {
							var smvm = (SmartModelViewModel) result;
							smvm.Name = SmartModelerObjectService.GetSettingForNewObject( ((SmartModelViewModel) result).SmartModel?.GetType() ).NameResult;
							if( string.IsNullOrWhiteSpace( smvm.Description ) )
								smvm.Description = SmartModelerObjectService.GetSettingForNewObject( ((SmartModelViewModel) result).SmartModel?.GetType() ).DescrResult;
							if( string.IsNullOrWhiteSpace( smvm.Namespace ) )
								smvm.Namespace = SmartModelerObjectService.GetSettingForNewObject( ((SmartModelViewModel) result).SmartModel?.GetType() ).NamespaceResult;
						}

					}
					if( result is SmartModelViewModel ) {
						var resultsmvm = (SmartModelViewModel) result;
						resultsmvm.ResolveDependencies = resultsmvm.AlwaysResolveDependencies || userTriggered; // always resolve dependencies (unless overridden for corresponding model)
						// Details are loaded only for newly added elements. An already placed
						// element just takes over the dropped element's source if its own is still
						// UNKNOWN.
						if( !isPlaced ) {
							resultsmvm.LoadDetails( OnPostDrop, cancelToken , LoadDetailsOnDrop, userTriggered );
						} else if( (resultsmvm.Source == Source.UNKNOWN) && (element is SmartModelViewModel) ) {
							resultsmvm.Source = ((SmartModelViewModel) element).Source;
						}
					}

					// reset autolayout if it is not the user dragging on adding dependencies
					if( !userTriggered && !isPlaced ) {
						lock( _autoArrangeLock ) {
							_doAutoArrange = true;
						}
					}
				}
			} catch( OperationCanceledException ic ) {
				// On cancellation the resulting element is taken off with its connections before
				// the exception is rethrown.
				if( result != null ) {
					RemoveElementAndConnections( result );
				}
				throw ic;
			} finally {
				RemoveBusyToken( token );
			}
			return result;
		}

		/// <summary>
		/// Connectors and property or query item view models never become the selected object. A
		/// sender that is not a view model selects this document.
		/// </summary>
		public virtual void OnSelectionChanged( object sender ) {
			if( sender is ViewModelBase ) {
				if( sender is ConnectorViewModel || sender is MetaPropertyViewModel || sender is ScopedMetaPropertyViewModel 
				    || sender is QueryItemViewModel || sender is ScopedQueryItemViewModel) {
					// don't handle
				} else {
					SmartModelerUIService.SelectedObject = (ViewModelBase) sender;
				}
			} else
				SmartModelerUIService.SelectedDocument = this;
		}


		/// <summary>
		/// Sets the tree visibility.
		/// </summary>
		/// <param name="element">The element.</param>
		/// <remarks>Recursive routine</remarks>
		public virtual void SetTreeVisibility( ConnectorViewModel connector, bool visible ) {
			if( connector is InputConnectorViewModel ) {

				List<ViewModelBase> elementTreeUp = new List<ViewModelBase>();

				// check tree upwards
				CheckVisibleTreeUpwards( elementTreeUp, connector.Element, new List<InputConnectorViewModel> { connector as InputConnectorViewModel }, visible );

				foreach( ViewModelBase x in elementTreeUp ) {
					x.IsVisible = visible;
				}

			}
		}

		protected ConnectionViewModel TryCreateConnectionViewModel( OutputConnectorViewModel output, InputConnectorViewModel input, object arg = null ) {
			ConnectionViewModel result = null;
			result = CreateConnectionViewModel( output, input, arg );
			return result;
		}
		/// <summary>
		/// Checks whether two connectors are already somehow connected (not exactly two)
		/// </summary>
		/// <param name="childConnector"></param>
		/// <param name="parentConnector"></param>
		/// <param name="existing"></param>
		/// <returns></returns>
		protected bool AreConnected( OutputConnectorViewModel childConnector, ConnectorViewModel parentConnector, out ConnectionViewModel existing ) {
			existing = childConnector.Connections.FirstOrDefault( conn => conn.To == parentConnector );
			return existing != null;
		}

		protected virtual ConnectionViewModel CreateConnectionViewModel( OutputConnectorViewModel output, InputConnectorViewModel input, object arg = null ) {
			var result = new ConnectionViewModel( output, input );
			return result;
		}
		protected static bool AreClose( Point point1, Point point2, double distance ) {
			return ( point1 - point2 ).Length < distance;
		}
		#endregion


		/// <summary>
		/// Walks upwards from the given inputs and only collects what to change. When hiding, an
		/// upstream element is included only if one of its output connectors has exactly one
		/// visible connection.
		/// </summary>
		protected virtual void CheckVisibleTreeUpwards( List<ViewModelBase> elementTreeUp, ElementViewModel startElement, IList<InputConnectorViewModel> connectors, bool visible ) {
			foreach( var inputConnector in connectors ) {
				if( inputConnector.IsConnected ) {
					// get conn
					foreach( var conn in inputConnector.Connections ) {
						elementTreeUp.Add( conn );
						var from = conn.From.Element;
						if( visible ) {
							// if the element only has one output --> turn on 'Visibiliy'
							if( from.OutputConnectors.FirstOrDefault() != null ) {
								elementTreeUp.Add( from );
								CheckVisibleTreeUpwards( elementTreeUp, from, from.InputConnectors, visible );
							}
						} else {
							// make invisible
							var countVisible =
							    from.OutputConnectors.FirstOrDefault( x => x.Connections.Count( y => y.IsVisible ) == 1 );
							if( countVisible != null ) {
								elementTreeUp.Add( from );
								CheckVisibleTreeUpwards( elementTreeUp, from, from.InputConnectors, visible );
							}
						}

					}
				}
			}
		}


		#region intern:  Functions to generate and check connections
		/// <summary>
		/// Shows the connection if necessary 
		/// It checks whether the output connector and the input connector should be connected
		/// NOTE: JUST USED WHILE CREATING DETAILS 
		/// </summary>
		/// <param name="childNode">The child node.</param>
		/// <param name="childConnector">The child connector.</param>
		/// <param name="parentNode">The parent node.</param>
		/// <param name="parentConnector">The parent connector.</param>
		protected ConnectionViewModel ShowConnectionIfNecessary( OutputConnectorViewModel childConnector, InputConnectorViewModel inputConnector, object arg = null ) {
			ConnectionViewModel existing = null;
			lock( ConnectionLock ) {
				if( childConnector != null && inputConnector != null && !AreConnected( childConnector, inputConnector, out existing ) ) {
					existing = TryCreateConnectionViewModel( childConnector, inputConnector, arg );
					if( existing != null ) {
						AddConnection( existing );
					}
				}
			}
			return existing;
		}






		/// <summary>
		/// Loads the graph from the given file.
		/// </summary>
		/// <param name="filePath">The file path.</param>
		protected virtual Task DoLoad( string filePath ) {
			DeSerializeDC( filePath );
			return TaskUtility.Completed;
		}

		protected virtual Task DoNew() {
			return TaskUtility.Completed;
		}

		protected virtual Task DoSave( string filePath ) {
			SerializeDC( filePath );
			return TaskUtility.Completed;
		}

		#endregion Functions to generate and check connections ###############



		#region intern: Connector helpers
		/// <summary>
		/// Connectors 
		/// </summary>
		protected virtual InputConnectorViewModel FindNearbyInputConnector( Point mousePosition ) {
			return ThreadSafeElementsCopy.SelectMany( x => x.InputConnectors )
				.FirstOrDefault( x => AreClose( x.Position, mousePosition, 30 ) && x.Element.IsEnabled );
		}

		public virtual ConnectionViewModel GetConnectionInstance( OutputConnectorViewModel from ) {
			lock( ConnectionLock ) { return new ConnectionViewModel( from ); }
		}
		#endregion
		#region ICanImportFile
		public string ImportFileName {
			get {
				return _draggedFileName;
			}
			set {
				_draggedFileName = value;
				NotifyOfPropertyChange( () => ImportFileName );
			}
		}


		public virtual bool ImportFileIsValid( string fileName ) {
			return false;
		}
		#endregion

		#region IFilterable
		/// <summary>
		/// Case-insensitive substring match on name or display text. Only the first match is
		/// navigated to. Filter calls this only with non-blank text.
		/// </summary>
		public void DoSearch( string searchText ) {
			var found = Elements.OfType<SmartModelViewModel>().FirstOrDefault(a => a.Name?.ToLower().Contains(searchText?.ToLower()) == true || a.DisplayText.ToLower().Contains(searchText?.ToLower()));
			if( found != null )
				OnNavigateToElementRequested( found );
		}

		public string Filter {
			get { return _filter; }
			set {
				// Searches only on a changed, non-blank value. The value is stored in every case.
				if( value != _filter && !string.IsNullOrWhiteSpace( value ) )
					DoSearch( value );
				_filter = value;
			}
		}
		#endregion

		#region commands
		Task ICommandHandler<PrintGraphCommandDefinition>.Run( Command command ) {
			OnPrintingRequested();
			return TaskUtility.Completed;
		}

		Task ICommandHandler<AutoArrangeCommandDefinition>.Run( Command command ) {
			OnAutoArrangeRequested();
			return TaskUtility.Completed;
		}


		void ICommandHandler<AutoArrangeCommandDefinition>.Update( Command command ) {
			command.Enabled = true;
		}
		void ICommandHandler<PrintGraphCommandDefinition>.Update( Command command ) {
			command.Enabled = true;
		}

		Task ICommandHandler<ImportCommandDefinition>.Run( Command command ) {
			SelectImportFile();
			return TaskUtility.Completed;
		}

		void ICommandHandler<ImportCommandDefinition>.Update( Command command ) {
			// Import is blocked while the worksheet is busy.
			command.Enabled = !IsBusy;
		}

		void ICommandHandler<FindMetaClassCommandDefinition>.Update( Command command ) {
			command.Enabled = !IsBusy && ( SmartModelerObjectService.CYVIVEXEnvironment != null || SmartModelerObjectService.CurrentProject != null );
		}

		/// <summary>
		/// Opens the object finder on the meta classes; the classes found are dragged from its result
		/// list onto the graph.
		/// </summary>
		Task ICommandHandler<FindMetaClassCommandDefinition>.Run( Command command ) {
			new SearchDialogView( typeof( SMMetaClass ), Source.UNKNOWN, null, string.Empty, string.Empty, null ).Show();
			return TaskUtility.Completed;
		}

		private void SelectImportFile() {
			OpenFileDialog ofd = new OpenFileDialog();
			ofd.Filter = GetImportFilters();
			// The folder is created if missing so the dialog opens there. CreateDirectory does
			// nothing if it already exists.
			ofd.InitialDirectory = Environment.GetFolderPath( Environment.SpecialFolder.Personal ) + @"\CYVIVEX Projects";
			Directory.CreateDirectory( ofd.InitialDirectory );
			if( ofd.ShowDialog() == true ) {
				ImportFileName = ofd.FileName;
				ImportSituation();
			}
		}

		protected virtual string GetImportFilters() {
			return "All files(*.*) | *.* ";
		}
		#endregion

		#region message handling
		public void Handle( NavigationEvent message ) {
			OnNavigateToElementRequested( message.UID );
		}

		// Caliburn.Micro 4+ delivers events through HandleAsync.
		Task IHandle<NavigationEvent>.HandleAsync( NavigationEvent message, CancellationToken cancellationToken ) {
			Handle( message );
			return TaskUtility.Completed;
		}

		#endregion

		#region traversal
		public void TraverseGraphRecursively( ElementViewModel root, Action<ElementViewModel, ElementViewModel, int> elementAction, Action<ConnectionViewModel> connectionAction ) {
			List<ElementViewModel> alreadyTraversed = new List<ElementViewModel>();
			InternalTraverseGraphRecursively( root, null, 0, elementAction, connectionAction, alreadyTraversed );
			alreadyTraversed.Clear();
		}

		/// <summary>
		/// Depth-first along the first output connector. The visited list stops repeats and cycles.
		/// yIndex counts only children actually visited: with children A, B, C where B was already
		/// visited, A gets 0 and C gets 1. connectionAction is called even for connections to
		/// visited elements. Connections are snapshotted under a lock on root.
		/// </summary>
		protected bool InternalTraverseGraphRecursively( ElementViewModel root, ElementViewModel parent, int yIndex, Action<ElementViewModel, ElementViewModel, int> elementAction, Action<ConnectionViewModel> connectionAction, List<ElementViewModel> alreadyTraversed ) {
			// only process an element once -  to prevent double work and endless recursion
			// a) root null?
			if( root != null && !alreadyTraversed.Contains( root ) ) {
				alreadyTraversed.Add( root );
			} else return false;
			if( elementAction != null )
				elementAction( root, parent, yIndex );
			var next = new List<ElementViewModel>();
			lock( root ) {
				if( root.OutputConnectors.Count > 0 ) {
					List<ConnectionViewModel> removeList = new List<ConnectionViewModel>( root.OutputConnectors[0].Connections );
					foreach( ConnectionViewModel conn in removeList ) {
						if( conn != null ) {
							if( connectionAction != null )
								connectionAction( conn );
							if( conn.To?.Element != null )
								next.Add( conn.To.Element );
						}
					}
				}
			}
			int nextYIndex = 0;
			// traverse until sequence ends
			foreach( var e in next ) {
				if( InternalTraverseGraphRecursively( e, root, nextYIndex, elementAction, connectionAction, alreadyTraversed ) ) {
					nextYIndex++;
				}
			}
			return true;
		}
		#endregion

		#region Print
		/// <summary>
		/// The control is looked up once and then cached.
		/// </summary>
		protected ZoomAndPanControl GetZoomAndPan() {
			if( _zoomAndPan == null ) {
				var view = GetView() as FrameworkElement;
				_zoomAndPan = view.FindControl<ZoomAndPanControl>( "ZoomAndPanControl" );
			}
			return (ZoomAndPanControl) _zoomAndPan;
		}

		/// <summary>
		/// Sets the request first, because AutoArrangeElements does nothing without it. The busy
		/// check and single-run guard still apply.
		/// </summary>
		protected virtual void OnAutoArrangeRequested() {
			Task.Factory.StartNew( () => {
				lock( _autoArrangeLock ) {
					_doAutoArrange = true;
				}
				AutoArrangeElements();
			} );
		}



		/// <summary>
		/// The graph is scaled to fit first so the whole graph is printed. Nothing happens if
		/// either control is missing.
		/// </summary>
		protected virtual void OnPrintingRequested() {
			var myView = GetView() as FrameworkElement;
			ZoomAndPanControl zap = myView.FindControl<ZoomAndPanControl>( "ZoomAndPanControl" );
			if( zap != null ) {
				GraphControl gc = myView.FindControl<GraphControl>( "GraphControl" );
				if( gc != null ) {
					zap.ScaleToFit();
					PrintGraph( gc );
				}
			}
		}

		protected virtual void OnScaleToFitRequested() {
			var myView = GetView() as FrameworkElement;
			ZoomAndPanControl zap = myView.FindControl<ZoomAndPanControl>( "ZoomAndPanControl" );
			if( zap != null ) {
				GraphControl gc = myView.FindControl<GraphControl>( "GraphControl" );
				if( gc != null ) {
					zap.AnimatedScaleToFit();
				}
			}
		}

		protected virtual async Task OnNavigateToElementRequested( Guid uid ) {
			await OnNavigateToElementRequested( ThreadSafeElementsCopy.OfType<SmartModelViewModel>().FirstOrDefault( a => a.SmartModel != null && a.SmartModel.UBIKID == uid ) );
		}

		protected virtual async Task OnNavigateToElementRequested( SmartModelViewModel element ) {
			if( element != null ) {
				IoC.Get<IShell>().ActiveLayoutItem = this;
				SelectSingleElement( element );
				await FocusSingleElement( element );
			}
		}

		protected virtual void PrintGraph( GraphControl graph ) {

			var pd = new System.Windows.Controls.PrintDialog();
			if( pd.ShowDialog().Equals( true ) ) {
				pd.PrintTicket.PageOrientation = System.Printing.PageOrientation.Landscape;
				Size visSize = new Size( pd.PrintableAreaWidth + 30, pd.PrintableAreaHeight + 300 );
				graph.Measure( visSize );
				graph.Arrange( new Rect( 15, 15, visSize.Height, visSize.Width ) );
				pd.PrintVisual( graph, "CYVIVEX Graph" );

			}
		}

		protected async Task FocusSingleElement( ElementViewModel element, bool zoomIn = false ) {
			if( element != null ) {
				await Task.Delay( 500 );
				GetZoomAndPan().AnimatedSnapTo( new Point( element.X, element.Y ) );

				// Zooms to a 400 x 400 area whose top-left corner is the element position.
				if( zoomIn ) {
					GetZoomAndPan().AnimatedZoomTo( new Rect( new Point( element.X, element.Y ),
						new Point( element.X + 400, element.Y + 400 ) ) );
				}
			}
		}
		#endregion

		public virtual void NavigateTo( Guid uid ) {
			OnNavigateToElementRequested( uid );
		}

		#region IHAndleAll<Situation> (situation changes)
		public override async Task OnSituationUpdate( WPF.Gemini.Framework.Document sender, Situation s, System.Nullable<CancellationToken> cancelToken ) {
			await UpdateModels( sender, s, cancelToken ).ConfigureAwait( false );
		}

		/// <summary>
		/// /!!!Sets already existing model in already existing representation if changes occured during execution!!!/
		/// 
		///when a Situation update occurs from outside this function sets the models within the situation into their
		///corresponding visual representation - replacing the old models (which they generically contain, too)
		///AND
		///depending on the 
		///"primary source" ( model is loaded initially loaded from ...) one can specify
		///"Always resolve dependencies" ( from current source, disregarding of the primary source )
		///and
		///"Resolve dependencies only in visible ..." ( Shows connection between two already present elements )
		///for each element type (subclass of this class)
		///
		///Updates existing models of the current worksheet
		///the idea is to have one single "source of truth" for each model
		/// </summary>
		/// <param name="sender">The document that triggers the update.</param>
		/// <param name="s">The situation with probably updated models</param>
		protected virtual async Task UpdateModels( WPF.Gemini.Framework.Document sender, Situation s, System.Nullable<CancellationToken> cancelToken ) {
			var token=AddBusyToken("Situation Update");
			try {

				var source = sender is IProjectViewModule ? Source.PROJECT : Source.LOCAL;
				var elements = new List<SmartModelViewModel>(ThreadSafeElementsCopy.OfType<SmartModelViewModel>());
				var models = new List<SMObject>(s.AllModels);
				foreach( var model in models ) {
					if( model.AreDirectDependenciesSpecified ) {
						var viewModels = new List<SmartModelViewModel>(elements.Where( x => x.SmartModel.SoftEquals( model ) || (model is IScopable && x is IScopedElementViewModel && model.SoftEquals( (SMObject) ((IScopedElementViewModel) x).ScopedObject ) ) ) );
						// ElementViewModel.SetSmartModel performs the update of the already existing element
						if( viewModels.Count > 0 ) {
							foreach( var vm in viewModels ) {
								if( !model.Deleted ) {
									SetSmartModel( model, vm, source );
								}
							}
						}
					}
				}
				foreach( var model in s.Deleted ) {
					var viewModels = new List<SmartModelViewModel>( elements.Where( x => x.SmartModel.SoftEquals( model ) || (model is IScopable && x is IScopedElementViewModel && model.SoftEquals( (SMObject) ((IScopedElementViewModel) x).ScopedObject ) ) ) );
					if( viewModels.Count > 0 ) {
						foreach( var vm in viewModels ) {
							RemoveElementAndConnections( vm );
						}
					}
				}
				if( sender is IProjectViewModule ) {
					await ResolveAllDependencies( cancelToken );
				}
			} finally {
				RemoveBusyToken(token);
			}
		}

		/// <summary>
		/// Every smart model element is resolved in its own thread pool task, and all tasks are
		/// awaited together. A cancellation in any of them arrives wrapped in an AggregateException
		/// and is rethrown as a plain OperationCanceledException. The busy token is released in
		/// finally.
		/// </summary>
		protected async Task ResolveAllDependencies( System.Nullable<CancellationToken> cancelToken ) {

			cancelToken?.ThrowIfCancellationRequested();
			await Task.Run( () => {
				cancelToken?.ThrowIfCancellationRequested();
				var token=AddBusyToken("Resolving dependencies");
				try {
					var alreadyCompleted = new List<SmartModelViewModel>(ThreadSafeElementsCopy.OfType<SmartModelViewModel>());
					List<Task> tasks=new List<Task>();
					foreach(var elementvm in alreadyCompleted) {
						cancelToken?.ThrowIfCancellationRequested();
						if( elementvm is SmartModelViewModel ) {
							tasks.Add(Task.Run(()=>{							
							ResolveAndShowDependencies( elementvm, cancelToken );
							}));
						}
					}
					Task.WaitAll(tasks.ToArray());
				} catch(AggregateException aggEx) {
					if( aggEx.InnerException is OperationCanceledException ||aggEx.InnerExceptions.FirstOrDefault(x=>x is OperationCanceledException)!=null ) {
						//if on known operation has been cancelled we at least know which token to free (being dependent of the inner exception).
						throw new OperationCanceledException();
					}
				}

				finally {
					RemoveBusyToken( token );
				}
			} );
		}

		public override void OnConfirmed() {
			base.OnConfirmed();
			var elements = new List<SmartModelViewModel>( ThreadSafeElementsCopy.OfType<SmartModelViewModel>() );
			foreach( var vm in elements ) {
				vm.OnSavedToProject();
			}
		}

		/// <summary>
		/// Locked per view model so concurrent updates of one element do not interleave. A scoped
		/// view model whose model does not soft-equal an incoming scopable model receives it as its
		/// ScopedObject rather than losing its own model. Otherwise the model is replaced, and the
		/// source is updated unless it is UNKNOWN.
		/// </summary>
		private void SetSmartModel( SMObject model, SmartModelViewModel found, Source source ) {
			lock( found ) { // prevent multiple changes at the same time
				// If the viewmodel is scoped but the updater is not -> SCOPE the new Situation
				if( found is IScopedElementViewModel && model is IScopable && !found.SmartModel.SoftEquals( model ) ) {
					((IScopedElementViewModel) found).ScopedObject = (IScopable) model;
				} else {
					found.SmartModel = model;
					if( !(source == Source.UNKNOWN) ) { // do not set it unknown!
						found.SetSourceWithoutReloadingDetails( source );
					}
				}
			}

		}


		#endregion ###############################

		#region ICommandHandler<ScaleToFitCommandDefinition> Members


		void ICommandHandler<ScaleToFitCommandDefinition>.Update( Command command ) {
			command.Enabled = true;
		}

		Task ICommandHandler<ScaleToFitCommandDefinition>.Run( Command command ) {
			OnScaleToFitRequested();
			return TaskUtility.Completed;
		}

		#endregion



		#region NEW INTERFACE REQUIREMENTS (clean up)
		void ICommandHandler<DeleteSelectedCommandDefinition>.Update( Command command ) {
			// Enabled when elements or connections are selected. RemoveSelected is enabled only by
			// selected elements, though its Run removes selected connections too.
			command.Enabled = SelectedElements.Count() > 0 || SelectedConnections.Count() > 0;
		}

		Task ICommandHandler<DeleteSelectedCommandDefinition>.Run( Command command ) {
			DeleteSelectedElements();
			DeleteSelectedConnections();
			return TaskUtility.Completed;
		}

		void ICommandHandler<RemoveSelectedCommandDefinition>.Update( Command command ) {
			command.Enabled = SelectedElements.Count() > 0;
		}

		Task ICommandHandler<RemoveSelectedCommandDefinition>.Run( Command command ) {
			RemoveSelectedElements();
			RemoveSelectedConnections();
			return TaskUtility.Completed;
		}
		#endregion

		#region Save & Load & Reset
		public void DeSerializeDC( string fileName ) {
			try {
				var cancelToken=FetchCancellationToken();
				SmartModelerUIService.PostOutputMessage( this, string.Format( "Deserialize {0}", fileName ) );
				// 0x7FFF (32767) is maxItemsInObjectGraph, and the last true is
				// preserveObjectReferences. Shared and cyclic references are kept by reference,
				// and larger graphs fail. SerializeDC uses the same settings, so saved files can
				// be read back. Errors are reported as messages, not thrown.
				DataContractSerializer ser = new DataContractSerializer( typeof( Situation ), null, 0x7FFF, false, true, null );
				// We want a System.Xml.XmlReader so createe on from the file name/
				using( System.Xml.XmlReader reader = System.Xml.XmlReader.Create( new System.IO.StreamReader( fileName ), new System.Xml.XmlReaderSettings { CloseInput = true } ) ) {
					Situation result = (Situation) ser.ReadObject( reader );
					// The read situation is merged into an empty one before showing. ShowSituation
					// is not awaited, so loading continues after this returns.
					result = SmartModelMerger.Merge( result, new Situation() );
					ShowSituation( result, Source.UNKNOWN,cancelToken );
				}
			} catch( Exception ex ) {
				SmartModelerUIService.PostSmartMessage( ex.Source, ex.Message, SmartModelerUIService.SmartMessageItemType.Error, ex );
			}
		}

		public void SerializeDC( string fileName ) {
			try {
				SmartModelerUIService.PostOutputMessage( this, string.Format( "Serialize {0}", fileName ) );
				var graph = Situation;
				// Get DataContractSerailizer serializer
				DataContractSerializer ser = new DataContractSerializer( graph.GetType(), null, 0x7FFF, false, true, null );
				// Serialize using the XmlTextWriter.
				System.Xml.XmlWriterSettings settings = new System.Xml.XmlWriterSettings();
				settings.Indent = true;
				using( System.Xml.XmlWriter reader = System.Xml.XmlWriter.Create( fileName, settings ) ) {
					ser.WriteObject( reader, graph );
				}
			} catch( Exception ex ) {
				SmartModelerUIService.PostSmartMessage( ex.Source, ex.Message, SmartModelerUIService.SmartMessageItemType.Error, ex );
				SmartModelerUIService.PostOutputMessage( ex.Source, ex.Message );

			}
		}
		#endregion Save & Load & Reset



		#region ILayoutDocument Members
		/// <summary>
		/// Replaces both collections, then points every element at this worksheet and resizes the
		/// canvas.
		/// </summary>
		public override async Task SetElements( ICollection<ViewModelBase> value ) {
			lock( Connections ) {
				Connections.Clear();
				Connections.AddRange( value.OfType<ConnectionViewModel>() );
			}
			lock( Elements ) {
				Elements.Clear();
				Elements.AddRange( value.OfType<ElementViewModel>() );
			}
			foreach( var element in ThreadSafeElementsCopy ) {
				element.Worksheet = this;
			}
			ResizeCanvas();
		}

		/// <summary>
		/// Elements come before connections.
		/// </summary>
		public override List<ViewModelBase> GetElements() {
			var result = new List<ViewModelBase>();
			result.AddRange( ThreadSafeElementsCopy );
			result.AddRange( Connections );
			return result;
		}

		#endregion
	}
}

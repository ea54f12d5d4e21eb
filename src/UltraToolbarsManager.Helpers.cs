/*
 * Holds private helpers and two public appearance resolvers of the toolbar manager. SaveHelper
 * writes the layout by serializing an UltraToolbarsStreamer with a binary or SOAP formatter, after
 * first copying each floating window's on-screen position into its toolbar. During drag
 * customization, UpdateToolDragPointInfo hit-tests a screen point against the customize dialog,
 * the four docked areas, the floating windows and the open popups, and stores the result in
 * ToolDragPointInfo. SetToolDragCursor then reads that result to pick a cursor. SetRedraw and
 * VerifyRedrawOn share the setRedrawPending flag to pause and restore painting. The remaining
 * helpers copy Enabled and Visible to dock areas and floating windows, detach event handlers, and
 * build dock area appearances from the most specific settings down to manager defaults.
 */
using System;
using System.IO;
using System.Security;
using System.Security.Permissions;
using System.Resources;
using System.Runtime.Serialization;
using System.Runtime.Serialization.Formatters.Binary;
using System.Runtime.Serialization.Formatters.Soap;

using System.ComponentModel;
using System.ComponentModel.Design;

using System.Windows.Forms;
using System.Drawing;

using Infragistics.Shared;
using Infragistics.Win.UltraWinDock;

namespace Infragistics.Win.UltraWinToolbars
{
	#region UltraToolbarsManager Class

	/// <summary>
	/// Provides a mechanism to manage a collection of tools (commands) with support for customizing the layout of the tools on the toolbars and the tools themselves during runtime.
	/// </summary>
	public partial class UltraToolbarsManager : UltraComponentControlManagerBase, IUltraLicensedComponent, ISupportInitialize, IToolsCollectionOwner, IExtenderProvider, IMessageFilter, IImageListProvider
	{
		#region Methods

		#region SaveHelper

		/// <summary>
		/// Serializes the whole manager through an UltraToolbarsStreamer into the caller's stream,
		/// which is neither closed nor repositioned here. saveCustomizations goes into the
		/// StreamingContext as its additional state, so the streamer's serialization code can read
		/// it. Any failure inside either formatter surfaces as an ApplicationException with the
		/// original exception as InnerException.
		/// </summary>
		private void SaveHelper(
			System.IO.Stream stream,
			bool saveAsBinary,
			bool saveCustomizations
			)
		{
			// Ensure that the floating toolbar has its size and location all set
			// correctly by resetting with setting to the current values.
			//
			if ( null != floatingWindows )
			{
				// A floating window can be moved or resized without its toolbar's stored floating
				// location and size being updated, so the current window location and dock area
				// size are copied in before anything is serialized.
				foreach ( FloatingToolbarWindowBase ftw in this.floatingWindows )
				{
					ftw.Toolbar.InternalSetFloatingLocation( ftw.Location );
					ftw.Toolbar.InternalSetFloatingSize( ftw.DockArea.Size );
				}
			}

			// The streamer wrapping this manager is the root of the serialized object graph.
			UltraToolbarsStreamer streamer = new UltraToolbarsStreamer( this );

			if ( saveAsBinary )
			{
				// No surrogate selector is supplied, and the context marks this as persistence
				// with saveCustomizations as the context object.
				BinaryFormatter bFormatter = new BinaryFormatter( null,
					new StreamingContext( StreamingContextStates.Persistence, 
					saveCustomizations ) );
				// Simple assembly style records assembly names without full version identity, so
				// loading the data does not require an exact assembly version match.
				bFormatter.AssemblyFormat = System.Runtime.Serialization.Formatters.FormatterAssemblyStyle.Simple;
				try
				{
					bFormatter.Serialize( stream, streamer );
				}
				catch( Exception e )
				{
					throw new System.ApplicationException( Shared.SR.GetString("LE_V2_Exception_109"), e );
				}
			}
			else
			{
				// Same path as the binary branch, but the SOAP formatter writes XML text instead
				// of a binary stream.
				SoapFormatter sFormatter = new SoapFormatter( null,
					new StreamingContext( StreamingContextStates.Persistence, 
					saveCustomizations ) );
				sFormatter.AssemblyFormat = System.Runtime.Serialization.Formatters.FormatterAssemblyStyle.Simple;
				try
				{
					sFormatter.Serialize( stream, streamer );
				}
				catch( Exception e )
				{
					throw new System.ApplicationException( Shared.SR.GetString("LE_V2_Exception_109"), e );
				}
			}
		}
		#endregion // SaveHelper

		#region SetCustomizeDialogCapture

		/// <summary>
		/// Sets the capture to the customize dialog. The reason we need to temporarily lose the
		/// capture to the customize dialog when the user moves the mouse over the customize dialog
		/// is that we need to capture the mouse for tracking mouse messages. DoQuickProcessing method
		/// in the ControlBase class automatically gives us the capture to the control and so does
		/// the MouseCaptureController class that the control uses for capturing internally. The problem
		/// is that the controls automatically release the capture on mouse up. Since we don't have
		/// control over this functionality, we will set the parameter to false when the user moves
		/// the mouse over the customize dialog to prevent the toolbar manager from releasing the mouse
		/// capture as such. When the user moves the mouse out of the customize dialog, we will set
		/// the parameter to true to capture the mouse.
		/// </summary>
		/// <param name="setOn"></param>
		private void SetCustomizeDialogCapture( bool setOn )
		{
			// The chained assignment keeps customizeDialogHasCapture equal to the capture value
			// just given to the dialog. When there is no dialog, neither value changes and the
			// flag keeps its previous state.
			if ( null != this.customizeDialog )
				this.customizeDialog.Capture = this.customizeDialogHasCapture = setOn;
		}

		#endregion // SetCustomizeDialogCapture

		#region SetNonManagedActiveMdiChildForm

		/// <summary>
		/// When the UltraToolbarManager is used for an MDI child form, the reference needs to be kept after the form is closed because we need
		/// to reset the redraw after the form is closed, so we cannot depend on the ActiveMdiChildManager property. Calling the access method
		/// after the form is closed will cause a NullReferenceException.
		/// </summary>
		/// <param name="childForm"></param>
		private void SetNonManagedActiveMdiChildForm(Form childForm)
		{
			// Just return if nothing changes.
			if (childForm == this.nonManagedActiveMdiChildForm)
				return;

			// The old form's handlers are removed before the new form is stored, so a replaced
			// form no longer calls OnFormLayout or OnMdiChildFormClosed. Passing null only
			// detaches. The early return above prevents the same form from being subscribed twice.
			if (this.nonManagedActiveMdiChildForm != null)
			{
				this.nonManagedActiveMdiChildForm.Layout -= new LayoutEventHandler(this.OnFormLayout);
				this.nonManagedActiveMdiChildForm.Closed -= new EventHandler(this.OnMdiChildFormClosed);
			}

			this.nonManagedActiveMdiChildForm = childForm;

			if (this.nonManagedActiveMdiChildForm != null)
			{
				this.nonManagedActiveMdiChildForm.Layout += new LayoutEventHandler(this.OnFormLayout);
				this.nonManagedActiveMdiChildForm.Closed += new EventHandler(this.OnMdiChildFormClosed);
			}
		}

		#endregion // SetNonManagedActiveMdiChildForm

		#region SetRedraw

		/// <summary>
		/// Turns painting off or on for the visible direct children of DockWithinContainer by
		/// sending WM_SETREDRAW to each one. Grandchildren are not messaged directly.
		/// setRedrawPending records that painting was left off, so VerifyRedrawOn knows it must
		/// call back with true. If asserting the permission throws a SecurityException, no message
		/// is sent and setRedrawPending keeps its value.
		/// </summary>
		private void SetRedraw( bool setRedrawOn )
		{
			// Without a container there are no child windows whose painting could be paused.
			if ( null == this.DockWithinContainer )
				return;

			const int WM_SETREDRAW = 11;

			// RDW_INVALIDATE | RDW_INTERNALPAINT | RDW_ERASE | RDW_ALLCHILDREN | RDW_UPDATENOW | RDW_ERASENOW | RDW_FRAME
			const uint redrawFlags = 0x787;

			try
			{
				SecurityPermission perm =
					new SecurityPermission( SecurityPermissionFlag.UnmanagedCode );
				// The assert lets the native calls below run even when callers up the stack lack
				// UnmanagedCode permission. It is not reverted explicitly and lapses when this
				// method returns.
				perm.Assert();

				// Turn redraw on or off for all visible child windows.
				foreach( Control ctl in this.DockWithinContainer.Controls )
				{
					// Hidden children are skipped, so only windows currently on screen are
					// suspended and later resumed.
					if ( ctl.Visible )
						NativeWindowMethods.SendMessageApi( ctl.Handle, WM_SETREDRAW, setRedrawOn ? NativeWindowMethods.TRUE : NativeWindowMethods.FALSE, IntPtr.Zero );
				}
				// This is set before the optional repaint below, so the flag already reads false
				// when redraw is restored.
				setRedrawPending = !setRedrawOn;

				// Only when redraw is turned back on is the whole container repainted, including
				// its children and frame, so anything that changed while painting was off becomes
				// visible.
				if ( setRedrawOn )
					NativeWindowMethods.RedrawWindowApi( DockWithinContainer.Handle, IntPtr.Zero, IntPtr.Zero, redrawFlags );
			}
			catch ( SecurityException )
			{
			}
		}
		#endregion // SetRedraw

		#region SetToolDragCursor

		/// <summary>
		/// Chooses the drag cursor from the cached ToolDragPointInfo, so UpdateToolDragPointInfo
		/// must already have run for the current point. When the point is over the tool being
		/// dragged, that update also sets the no-drop flag, so the no-drop cursor shows there too.
		/// With Ctrl held, a copy cursor is shown for root tools, for tools allowing multiple
		/// instances, or for tools with no instances. Example: a non-root tool that disallows
		/// multiple instances and already has two instances shows the move cursor even with Ctrl.
		/// </summary>
		private void SetToolDragCursor( System.Drawing.Point point )
		{
			if ( null == toolBeingDragged )
				return;

			if ( this.ToolDragPointInfo.IsOverNoDropZone || 
				( null == this.ToolDragPointInfo.VToolUnderDragPoint && !this.ToolDragPointInfo.IsOverToolBeingDragged ) )
			{
				Cursor.Current = CustomizeToolNoDropCursor;
			}
			else if ( ( Control.ModifierKeys & Keys.Control ) == Keys.Control )
			{
				if ( toolBeingDragged.IsRootTool )
					Cursor.Current = CustomizeToolCopyCursor;
				else if ( toolBeingDragged.AllowMultipleInstancesResolved ||
					toolBeingDragged.SharedProps.ToolInstances.Count <= 0 )
					Cursor.Current = CustomizeToolCopyCursor;
				else
					Cursor.Current = CustomizeToolMoveCursor;
			}
			else
				Cursor.Current = CustomizeToolMoveCursor;
		}
		#endregion // SetToolDragCursor

		#region ShowFloatingWindows

		/// <summary>
		/// Shows or hides all floating toolbar windows. A request to show can still become a hide:
		/// when an MDI parent manager exists, or at runtime when the form is hidden, minimized or
		/// not active. The guard flag is only set during a show pass, because it holds the show
		/// value. A hide pass therefore leaves it false and does not block nested calls.
		/// </summary>
		private void ShowFloatingWindows( bool show )
		{
			if ( showingFloatingWindows )
				return;

			if ( show )
			{
				// If we have an mdi manager, do not allow anyone else besides the
				// mdi manager to show floating windows.
				//
				if ( null != this.mdiParentManager )
				{
					// With an MDI parent manager present, every request to show here is turned
					// into a hide, so only that manager can show floating windows.
					show = false;
				}
				else 
				{
					// In design mode the form checks are skipped, so a show request is honored
					// whatever the form's state.
					if ( !DesignMode )
					{
						Form form = FindForm( );
						if ( null != form )
							show = form.Visible && 
								FormWindowState.Minimized != form.WindowState && 
								this.IsFormActive;
					}
				}
			}

			// Preserve the value of showingFloatingWindows for
			// the call to ShowNoActivate as it can re-call this
			// method when display floating windows while
			// resizing.
			//
			this.showingFloatingWindows = show;

			// Use the try-finally to ensure that the showingFloatingWindows
			// property is reset correctly.
			//
			try
			{
				if ( null != floatingWindows )
				{
					foreach( FloatingToolbarWindowBase ftw in floatingWindows )
					{                            
						// When showing, the window being dragged is skipped and left as it is.
						// When hiding, every window is hidden, including the one being dragged.
						if ( show )
						{
							// Only the window being dragged should be inactive 
							//                            
							if ( floatingWindowBeingDragged != ftw )
								ftw.ShowNoActivate();                            
						}
						else
						{
							// Pending drop-downs are cancelled and open submenus closed before the
							// window is hidden, so no submenu stays open for a toolbar that is no
							// longer visible.
							ftw.Toolbar.CancelPendingSubmenuDropDowns();
							ftw.Toolbar.CloseOpenSubmenuTools( null );
							ftw.Visible = false;
						}
					}
				}
			}
			finally
			{
				// The finally block clears the guard even if showing a window throws. It also
				// re-checks the fade timer after every pass that got past the early return.
				this.showingFloatingWindows = false;
				CheckFloatingToolbarFadeTimerState();
			}
		}
		#endregion // ShowFloatingWindows

		#region SyncAssociatedObjectsEnabledState

		/// <summary>
		/// Copies the manager's Enabled value to each of the four dock area slots that holds an
		/// area, then to every floating window. The dock area changes are made between
		/// SuspendLayout and ResumeLayout(true), so the container lays out once rather than once
		/// per area. Without a container the method returns before reaching the floating windows.
		/// </summary>
		private void SyncAssociatedObjectsEnabledState()
		{
			if ( null == dockWithinContainer )
				return;

			dockWithinContainer.SuspendLayout();

			try
			{
				for ( int i = 0; i < 4; i++ )
				{
					if ( null != dockAreas[ i ] )
						dockAreas[ i ].Enabled = this.Enabled;
				}
			}
			finally
			{
				// ResumeLayout is in finally so the container's layout is not left suspended if
				// setting Enabled throws.
				dockWithinContainer.ResumeLayout( true );
			}

			if ( null != floatingWindows )
			{
				foreach ( FloatingToolbarWindowBase ftw in floatingWindows )
				{
					ftw.Enabled = this.Enabled;
				}
			}
		}
		
		#endregion // SyncAssociatedObjectsEnabledState

		#region SyncAssociatedObjectsVisibleState

		/// <summary>
		/// Mirrors the Enabled sync, but for Visible. Floating windows are routed through
		/// ShowFloatingWindows, so a Visible of true still depends on that method's MDI and
		/// form-state checks.
		/// </summary>
		private void SyncAssociatedObjectsVisibleState()
		{
			if ( null == dockWithinContainer )
				return;

			dockWithinContainer.SuspendLayout();

			try
			{
				for ( int i = 0; i < 4; i++ )
				{
					if ( null != dockAreas[ i ] )
						dockAreas[ i ].Visible = this.Visible;
				}
			}
			finally
			{
				dockWithinContainer.ResumeLayout( true );
			}

			ShowFloatingWindows( this.Visible );
			
		}
		#endregion // SyncAssociatedObjectsVisibleState

		#region ToggleContainerWidth

		/// <summary>
		/// Forces a resize pass by changing a width by one pixel and restoring it. In an MDI
		/// container the first MdiClient found is nudged (+1 then -1) and the method returns.
		/// Otherwise, including an MDI container with no MdiClient, the container itself is nudged
		/// (-1 then +1).
		/// </summary>
		private void ToggleContainerWidth()
		{
			if ( this.DockWithinContainer != null )
			{
				Form containerForm = DockWithinContainer as Form;

				if ( containerForm != null && containerForm.IsMdiContainer )
				{
					foreach ( Control child in containerForm.Controls )
					{
						MdiClient mdiClient = child as MdiClient;

						if ( mdiClient != null )
						{
							mdiClient.Width++;
							mdiClient.Width--;
							return;
						}
					}
				}

				DockWithinContainer.Width--;
				DockWithinContainer.Width++;
            }
		}
		#endregion // ToggleContainerWidth

		#region ToggleFirstMenuItemFocus

		/// <summary>
		/// Moves keyboard focus to or from the first main menu item. If that item is already
		/// active, it is deactivated while the toolbar stays active. Otherwise it becomes the
		/// active tool. Returns true only when activation changed, and false when a popup is open,
		/// there is no main menu bar, or the bar has no tool to select.
		/// </summary>
		private bool ToggleFirstMenuItemFocus()
		{
			// If there is already a popup open, then really weird things happen
			// if we change the activation of the toolbar
			//
			if ( null != this.CurrentPopupControl )
				return false;

			UltraToolbar mmb = this.MainMenuBar;
			if ( null != mmb )
			{
				ToolBase firstMenuItemTool = mmb.Tools.GetNextTool( null, true, true, false, false );

				// If the first item is the system menu tool, skip it
				if ( firstMenuItemTool is SystemMenuTool )
				{
					// The system menu tool is skipped only when another tool follows it. If it is
					// the only tool, it stays the one selected.
					ToolBase secondTool = mmb.Tools.GetNextTool( firstMenuItemTool, true, true, false, false );
					if ( null != secondTool )
						firstMenuItemTool = secondTool;
				}

				if ( null != firstMenuItemTool )
				{
					ToolBase curActiveTool = this.ActiveTool;
					if ( firstMenuItemTool == curActiveTool )
					{
						// Reset the capture since we are unsetting the active tool but we want
						// to keep the toolbar active.
						//
						this.ToolbarWithCapture = null;
						// Capture is cleared before the active tool is unset, which leaves the
						// toolbar active without an active item.
						this.InternalSetActiveTool( null, false, false );
					}
					else
					{
						// NOTE: This is needed so that the toolbar, in case it is a main menu
						// bar, doesn't become active.
						//
						mmb.AutoDropDownMode = false;

						// Capture is given to the main menu bar before its first item is
						// activated, with AutoDropDownMode already off so activation does not open
						// a menu.
						ToolbarWithCapture = mmb;
						this.InternalSetActiveTool( firstMenuItemTool, true, false );
					}

					return true;
				}
			}

			return false;
		}
		#endregion // ToggleFirstMenuItemFocus

		#region ToggleFloatingWindowEnabledSettings

		/// <summary>
		/// Every floating window ends with Enabled true, whatever its previous value, because each
		/// one is forced through false and back to true.
		/// </summary>
		private void ToggleFloatingWindowEnabledSettings()
		{
			// For some reason on vista re-enabling the floating windows below doesn't bring
			// them into view and instead they remain behind other windows. This though seems
			// to fix the problem.
			//
			if ( null != floatingWindows && floatingWindows.Count > 0 )
			{
				// Now set them to their enabled values
				foreach ( FloatingToolbarWindowBase fw in floatingWindows )
				{
					// Can't use the fw.Enabled = fw.Enabled approach because
					// the fw.Enabled == fw.Enabled test fails, so it doesn't
					// call any activation code. Hence the temporary workaround
					// to set it to false so the second test, fw.Enabled = true
					// actually succeeds.
					fw.Enabled = false;
					fw.Enabled = true;
				}
			}
		}
		#endregion // ToggleFloatingWindowEnabledSettings

		#region ToolTipDisplayModeDelayTimerExpired

		/// <summary>
		/// Handler for the tooltip display mode delay timer. A tick that arrives after the timer
		/// was already disabled is ignored, and the timer is switched off so it fires once. If the
		/// cursor is over a tool in a dock area and that tool wants a tooltip, the tooltip is shown
		/// and immediate mode stays on. Any other outcome turns immediateToolTipDisplayMode off.
		/// </summary>
		private void ToolTipDisplayModeDelayTimerExpired( object source, EventArgs e )
		{
			if ( !ToolTipDisplayModeDelayTimer.Enabled )
				return;

			ToolTipDisplayModeDelayTimer.Enabled = false;
			// DockAreaFromDragPoint is given the screen position of the cursor, and the result is
			// checked for disposal because the timer can fire while an area is being torn down.
			UltraToolbarsDockArea dockArea = DockAreaFromDragPoint( Cursor.Position );
			if ( null != dockArea && !dockArea.IsDisposed && !dockArea.Disposing )
			{
				UIElement uiElement = dockArea.ControlElement.ElementFromPoint(
					dockArea.PointToClient( Cursor.Position ) );
				if ( null != uiElement )
				{
					object context = uiElement.GetContext( typeof( ToolBase ) );
					if ( null != context )
					{
						ToolBase tool = context as ToolBase;

						if ( tool.ShouldDisplayToolTip )
						{
							tool.DisplayToolTip();
							return;
						}
					}
				}
			}
			this.immediateToolTipDisplayMode = false;
		}
		#endregion // ToolTipDisplayModeDelayTimerExpired

		#region UnhookComponentChangeService

		/// <summary>
		/// The hooked flag is cleared only when the service is found. If the service cannot be
		/// obtained, the flag stays true and a later call will try again.
		/// </summary>
		private void UnhookComponentChangeService()
		{
			if ( !hookedIntoComponentChangeService )
				return;

			IComponentChangeService service = this.GetService( typeof( IComponentChangeService ) ) as IComponentChangeService;
			if ( null != service )
			{
				hookedIntoComponentChangeService = false;
				service.ComponentRemoving -= 
					new ComponentEventHandler( OnComponentRemoving );
				service.ComponentRename -=
					new ComponentRenameEventHandler( OnComponentRename );
			}				
		}
		#endregion // UnhookComponentChangeService

		#region UnhookEditorEvents

		// SSP 10/26/04 - Virtual Methods
		//
		private void UnhookEditorEvents( EmbeddableEditorBase editor )
		{
			// A new delegate that points to the same method and target equals the one added
			// earlier, so these removals detach the existing subscriptions, and removing one that
			// was never added does nothing. The editor must be non-null.
			editor.AfterEnterEditMode -= new EventHandler( this.OnEditor_AfterEnterEditMode );               
			editor.AfterExitEditMode -= new EventHandler( this.OnEditor_AfterExitEditMode );               
			editor.BeforeEnterEditMode -= new System.ComponentModel.CancelEventHandler( this.OnEditor_BeforeEnterEditMode );               

			editor.KeyDown -= new KeyEventHandler( this.OnEditor_KeyDown );               
			editor.KeyPress -= new KeyPressEventHandler( this.OnEditor_KeyPress );               
			editor.KeyUp -= new KeyEventHandler( this.OnEditor_KeyUp );               

			editor.ValueChanged -= new EventHandler( this.OnEditor_ValueChanged );               

			// The drop-down and selection events are detached only when the editor reports
			// SupportsDropDown.
			if ( editor.SupportsDropDown )
			{
				editor.BeforeDropDown -= new System.ComponentModel.CancelEventHandler( this.OnEditor_BeforeDropDown );               
				editor.AfterDropDown -= new EventHandler( this.OnEditor_AfterDropdown );               
				editor.AfterCloseUp -= new EventHandler( this.OnEditor_AfterCloseup );  
				editor.SelectionChanged -= new EventHandler( this.OnEditor_SelectionChanged );  
			}
		}
		#endregion // UnhookEditorEvents

		#region UnhookFormEvents

		/// <summary>
		/// Detaches this manager from its host form. First the ParentChanged handler is removed
		/// from the remembered form and that reference is cleared. Then layout, move, resize and
		/// paint handlers are removed from whatever FindContainer returns now. If that container is
		/// a Form, its form events and its MDI parent's activation events are also removed, and the
		/// cached window state is reset to Normal.
		/// </summary>
		private void UnhookFormEvents()
		{
			// MRS 7/7/05
			// Force existence of OnParentChanged handler if hooking into form
			// events.
			//
			if ( null != this.onParentChangedForm )
			{
				onParentChangedForm.ParentChanged -= new EventHandler( this.OnFormParentChanged );
				onParentChangedForm = null;
			}
		
			Control topLevel = this.FindContainer();

			if ( topLevel != null )
			{
				topLevel.Layout -= new LayoutEventHandler( OnFormLayout );
				topLevel.Move -= new EventHandler( OnFormMove );
				topLevel.Resize -= new EventHandler( OnFormResize );
				topLevel.Paint -= new PaintEventHandler( OnFormPaint );
			}

			Form topLevelForm = topLevel as Form;

			if ( null != topLevelForm )
			{
				topLevelForm.Activated -= new EventHandler( OnFormActivated );
				topLevelForm.Closed -= new EventHandler( OnFormClosed );
				topLevelForm.Deactivate -= new EventHandler( OnFormDeactivate );
				topLevelForm.MdiChildActivate -= new EventHandler(OnFormMdiChildActivated);
				topLevelForm.MenuStart -= new EventHandler( OnFormMenuStart );
				topLevelForm.SizeChanged -= new EventHandler( OnFormSizeChanged );
				topLevelForm.LocationChanged -= new EventHandler(OnFormLocationChanged);

				// AS 12/7/01
				// Reset the cachedFormWindowState
				//
				this.cachedFormWindowState = FormWindowState.Normal;

				if ( null != topLevelForm.MdiParent )
				{
					// The same handler is attached to three MDI parent events, so all three must
					// be removed here.
					topLevelForm.MdiParent.MdiChildActivate -= new EventHandler( OnMdiParentFormActivationChanged );
					topLevelForm.MdiParent.Activated -= new EventHandler( OnMdiParentFormActivationChanged );
					topLevelForm.MdiParent.Deactivate -= new EventHandler( OnMdiParentFormActivationChanged );
				}
			}
		}
		#endregion // UnhookFormEvents

		#region UnregisterDockWithinContainer

		/// <summary>
		/// Any exception thrown while unregistering from the docking area manager is swallowed, so
		/// this call does not raise during teardown.
		/// </summary>
		private void UnregisterDockWithinContainer( )
		{
			if( this.dockWithinContainer != null )
			{
				try
				{
					Infragistics.Win.UltraWinDock.DockingAreaManager.UnregisterDockingAreaParent( this.dockWithinContainer );
				}
				catch{ }
			}
		}

		#endregion // UnregisterDockWithinContainer

		#region UpdateToolDragPointInfo

		/// <summary>
		/// Hit-tests a screen point during tool drag customization and stores the result through
		/// the overload below. The search checks the customize dialog, then the docked areas, then
		/// the floating windows, then the popup menus; the first hit wins. Every path that finds no
		/// usable target records a no-drop zone with no tools. The method reads toolBeingDragged
		/// without a null check, so it is only called while a tool is being dragged.
		/// </summary>
		private void UpdateToolDragPointInfo( System.Drawing.Point point )
		{
			// The window handle separates overlapping windows: floating windows, popups and the
			// dialog must match it, while docked areas are tested by rectangle first. A failed
			// lookup returns IntPtr.Zero.
			IntPtr hWndPointedTo = this.WindowFromPoint( point );
			bool isViewOnly = false;

			// Deal with customization dialog first. If do not need to, avoid doing the
			// unnecessary extra work.
			//
			if ( this.Customizing && null != this.customizeDialog )
			{
				Rectangle customizeDialogRect = new Rectangle( 
					this.customizeDialog.Location, this.customizeDialog.Size );
				// Both the dialog's rectangle and the window handle must match. The point is then
				// recorded as a no-drop zone and the search stops.
				if ( customizeDialogRect.Contains( point ) &&
					this.CustomizeDialog.Handle == hWndPointedTo )
				{
					UpdateToolDragPointInfo( point, null, null, false, false, true );
					return;
				}
			}

			// Look first inside the 4 dock areas [view area] and see if we are pointing to one
			//
			ControlUIElementBase dockAreaControlElement = null;
			Point pointInDockAreaClientCoordinates = Point.Empty;
			int i;

			// Each docked area's element rectangle is converted to screen coordinates so it can be
			// compared with the screen point.
			for ( i = 0; i < 4; i++ )
			{
				if ( null != dockAreas[ i ] )
				{
					Rectangle screenRectangle = dockAreas[ i ].RectangleToScreen( 
						dockAreas[ i ].ControlElement.Rect );
					if ( screenRectangle.Contains( point ) )
					{
						bool dockAreaIsAPopupControl = false;
						// A popup can appear on top of a docked area. If the window under the
						// point is one of the popup controls, the docked-area search stops with no
						// element found, and the popup search below takes over.
						foreach( object o in PopupControls )
						{
							PopupControlBase pc = o as PopupControlBase;
							if ( null != pc && pc.Handle == hWndPointedTo )
							{
								dockAreaIsAPopupControl = true;
								break;
							}
						}

						// we might have windows hooked with the mouse such that the popup windows
						// may appear within the dockarea control element rectangle, so we need
						// to account for that
						if ( dockAreaIsAPopupControl )
							break;

                        // A tool that may not appear on toolbars still gets an insertion point
                        // computed here. isViewOnly is later passed as the no-drop flag, so the
                        // marker can still be positioned while a drop stays disallowed.
                        if (!this.toolBeingDragged.IsVisibleOnToolbars)
                        {
                            isViewOnly = true;
                        }

						dockAreaControlElement = dockAreas[ i ].ControlElement;
						pointInDockAreaClientCoordinates = 
							dockAreas[ i ].PointToClient( point );
						break;
					}
				}
			}

			// If not, look inside the floating windows, and see if we are pointing to one
			//
			if ( null == dockAreaControlElement && null != floatingWindows )
			{
				// A floating window matches when either the window or its dock area owns the
				// handle under the point, and the point also lies within the dock area's element
				// rectangle.
				foreach ( FloatingToolbarWindowBase ftw in floatingWindows )
				{
					if ( ftw.Handle == hWndPointedTo || ftw.DockArea.Handle == hWndPointedTo )
                    {
                        Rectangle screenRectangle = ftw.DockArea.RectangleToScreen(
							ftw.DockArea.ControlElement.Rect );
						if ( screenRectangle.Contains( point ) )
						{
							dockAreaControlElement = ftw.DockArea.ControlElement;
							pointInDockAreaClientCoordinates = ftw.DockArea.PointToClient( point );
							break;
						}
					}
				}
			}

			// If not, look inside the popup windows, and see if we are pointing to one
			//
			if ( null == dockAreaControlElement )
			{
				foreach( object o in PopupControls )
				{
					PopupControlBase pc = o as PopupControlBase;
					IntPtr handle = IntPtr.Zero;
					if ( pc != null )
					{
						// A popup whose first child is exactly an UltraToolbarsDockArea is matched
						// by that dock area's handle; subclasses do not count. Any other popup is
						// matched by its own handle.
						if ( pc.Controls.Count > 0 && pc.Controls[ 0 ].GetType( ) == typeof( UltraToolbarsDockArea ) )
							handle = ( (UltraToolbarsDockArea)pc.Controls[ 0 ] ).Handle;
						else
							handle = pc.Handle;
					}

					if ( handle == hWndPointedTo )
					{
						// For a tool that may not appear on menus, the search stops with no
						// element, so the give-up branch below records a no-drop zone.
						if( !this.toolBeingDragged.IsVisibleOnMenus )
						{
							isViewOnly = true;
							break;
						}
						// here is a way to detect a popup menu that is used by a dockable window
						else if( pc.Controls.Count > 0 && pc.Controls[ 0 ].GetType( ) == typeof( UltraToolbarsDockArea ) )
						{
							if( !this.toolBeingDragged.IsVisibleOnToolbars )
							{
								isViewOnly = true;
								break;
							}
							else
							{
								dockAreaControlElement = ( (UltraToolbarsDockArea)pc.Controls[ 0 ] ).ControlElement;
								pointInDockAreaClientCoordinates = ((UltraToolbarsDockArea)pc.Controls[0]).PointToClient( point );
							}
						}
						else
						{
							dockAreaControlElement = pc.ControlElement;
							pointInDockAreaClientCoordinates = pc.PointToClient(point);
						}

						break;
					}
				}
			}


			// If not, then give up
			//
			if ( null == dockAreaControlElement )
			{
				UpdateToolDragPointInfo( 
					point, null, null, false, false, true );		
				return;
			}

			// Now look to see if we are pointing to a UIElement
			//
			UIElement uiElement = 
				dockAreaControlElement.ElementFromPoint( pointInDockAreaClientCoordinates );
			// A point over no element, or over or inside the quick-customize element, is not a
			// drop target.
			if ( null == uiElement || 
				null != uiElement as QuickCustomizeToolUIElement ||
				null != uiElement.GetAncestor( typeof( QuickCustomizeToolUIElement ) ) )
			{
				UpdateToolDragPointInfo( 
					point, null, null, false, false, true );		
				return;
			}

			// Now find the tool in the uiElement's context
			//
			ToolBase tool = null;
            IProvideToolCustomizeInfo customizeInfoProvider = null;
			// A context that is a ToolBase subclass gives the tool. A MenuItemBase subclass
			// context replaces it with the menu item's tool. When neither applies, the element
			// itself may supply customize info through IProvideToolCustomizeInfo.
			if ( uiElement.GetContext( ).GetType( ).IsSubclassOf( typeof( ToolBase ) ) )
			{
				tool = uiElement.GetContext( ) as ToolBase;
			}
			// Find the MenuItemBase if present instead of ToolBase deriving class.
			// 
			if ( uiElement.GetContext( ).GetType( ).IsSubclassOf( typeof( MenuItemBase ) ) )
			{
				tool = ( ( MenuItemBase )uiElement.GetContext( ) ).Tool;
			}
			if ( null == tool )
			{
                customizeInfoProvider = uiElement as IProvideToolCustomizeInfo;
			}

			if ( null == tool && null == customizeInfoProvider )
			{
				UpdateToolDragPointInfo( 
					point, null, null, false, false, true );
				return;
			}

			// Now see if the pointed tool is the same as tool being dragged
			//
			if ( tool == this.toolBeingDragged )
			{
				// Over the tool being dragged, the result records isOverToolBeingDragged and also
				// marks the point as a no-drop zone, with no insertion point.
				UpdateToolDragPointInfo( 
					point, null, null, false, true, true );
				return;
			}

			// Now localize information for virtual versions of these tools
			//
			VirtualTool vtoolUnderPoint = null;
			if( tool != null )
				vtoolUnderPoint = new VirtualTool( tool );
			else
				vtoolUnderPoint = new VirtualTool( customizeInfoProvider );

			// On a toolbar, the target is rejected when the toolbar is vertical and the dragged
			// tool may not appear on vertical toolbars, or when customization of that toolbar is
			// not allowed.
			if ( vtoolUnderPoint.OwnerIsToolbar )
			{
				if ( vtoolUnderPoint.OwningToolbar.IsVertical &&
					!this.toolBeingDragged.IsVisibleOnVerticalToolbars )
				{
					UpdateToolDragPointInfo( 
						point, null, null, false, false, true );
					return;
				}

				if ( ! vtoolUnderPoint.OwningToolbar.SettingsResolved.AllowCustomizeResolved )
				{
					UpdateToolDragPointInfo( 
						point, null, null, false, false, true );
					return;
				}
			}

			// Now get the UIElement that represents this tool
			//
			while ( null != uiElement &&
				! ( uiElement.Parent is ToolbarUIElement ) &&
				! ( uiElement.Parent is PopupMenuItemAreaUIElement ) )
			{
				// The walk climbs to the element whose parent is a toolbar or a popup menu item
				// area, which is the element that fills the whole tool slot. If the chain runs out
				// first, the point is a no-drop zone.
				uiElement = uiElement.Parent;
			}

			if ( null == uiElement )
			{
				UpdateToolDragPointInfo( 
					point, null, null, false, false, true );
				return;
			}

			// Now localize this
			//
			VirtualTool vtoolContainingInsertionPoint = vtoolUnderPoint;

			// The rectangle of this UIElement is used to find out on which side of the
			// tool's mid line the point is.
			//
			Rectangle rectUnderPoint = uiElement.Rect;

			// The point is compared with the slot's middle on the axis that matters. Example: for
			// a vertically drawn marker with Left 100 and Width 41, integer division gives a
			// midpoint of 120, so X 125 is past the midline and X 120 is not. For a horizontally
			// drawn marker, Y is compared in the same way.
			bool isPastMidLine = false;
			bool drawInsertPointAtFarEnd = false;

			if ( vtoolContainingInsertionPoint.IsTool )
			{
				if ( vtoolUnderPoint.DrawInsertionPointVertically )
				{
					isPastMidLine = pointInDockAreaClientCoordinates.X > 
						rectUnderPoint.Left + rectUnderPoint.Width / 2;
				}
				else
				{
					isPastMidLine = pointInDockAreaClientCoordinates.Y > 
						rectUnderPoint.Top + rectUnderPoint.Height / 2;
				}

				// Past the mid line the insertion point goes before the next sibling tool,
				// or at the far end of this tool if there is no such sibling.
				//
				if ( isPastMidLine )
				{
					// Past the midline, the marker moves to the next sibling element's tool. If
					// there is no next sibling, if it is the quick-customize element, or if its
					// context is neither a ToolBase nor a MenuItemBase subclass, the marker goes
					// at this tool's far end instead.
					int index = uiElement.Parent.ChildElements.IndexOf( uiElement );
					UIElementsCollection uieleColl = uiElement.Parent.ChildElements;
					UIElement siblingOfUIEle = null;
					ToolBase siblingTool = null;
					if ( ( index + 1 ) < uieleColl.Count )
					{
						siblingOfUIEle = uieleColl[ index + 1 ];
						if (siblingOfUIEle.GetType() != typeof(QuickCustomizeToolUIElement))
						{
							if ( siblingOfUIEle.GetContext( ).GetType( ).IsSubclassOf( typeof( ToolBase ) ) )
							{
                                siblingTool = siblingOfUIEle.GetContext() as ToolBase;
							}
							else if ( siblingOfUIEle.GetContext( ).GetType( ).IsSubclassOf( typeof( MenuItemBase ) ) )
							{
                                siblingTool = ((MenuItemBase)siblingOfUIEle.GetContext()).Tool;
							}
						}
					}

					if ( null != siblingTool )
					{
						vtoolContainingInsertionPoint = new VirtualTool( siblingTool );
					}
					else
					{
						drawInsertPointAtFarEnd = true;
					}
				}
			}

			// isViewOnly is passed as the no-drop flag, so a target found for a tool that may not
			// be shown there still displays a marker but disallows the drop.
			UpdateToolDragPointInfo( 
				point, vtoolUnderPoint, vtoolContainingInsertionPoint, drawInsertPointAtFarEnd,
				false, isViewOnly );		

		}	// UpdateToolDragPointInfo

		/// <summary>
		/// Writes the hit-test result into ToolDragPointInfo and repaints only what changed. When
		/// the tool holding the insertion point changes, both the old and the new tool's parent
		/// elements are invalidated, so the old marker is erased and the new one drawn. When only
		/// the far-end flag changes, just the current parent is invalidated. Tools without a UI
		/// element are skipped.
		/// </summary>
		private void UpdateToolDragPointInfo( System.Drawing.Point dragPoint, VirtualTool vtoolUnderPoint,
			VirtualTool vtoolContainingInsertionPoint, bool drawInsertionPointAtFarEnd, bool isOverToolBeingDragged,
			bool isOverNoDropZone )
		{
			// The previous insertion tool and far-end flag are read before being overwritten,
			// because the invalidation checks below compare against them.
			VirtualTool lastVToolInsPoint = this.ToolDragPointInfo.VToolContainingInsertionPoint;
			bool lastDrawInsertPntAtFarEnd = this.ToolDragPointInfo.DrawInsertionPointAtFarEnd;

			this.ToolDragPointInfo.DragPoint = dragPoint;
			this.ToolDragPointInfo.VToolUnderDragPoint = vtoolUnderPoint;
			this.ToolDragPointInfo.VToolContainingInsertionPoint = vtoolContainingInsertionPoint;
			this.ToolDragPointInfo.DrawInsertionPointAtFarEnd = drawInsertionPointAtFarEnd;

			this.ToolDragPointInfo.IsOverToolBeingDragged = isOverToolBeingDragged;
			this.ToolDragPointInfo.IsOverNoDropZone = isOverNoDropZone;
				

			// Only invalidate the areas whose insertion point changed.
			//
			if ( this.ToolDragPointInfo.VToolContainingInsertionPoint != lastVToolInsPoint )
			{
				if ( null != lastVToolInsPoint && 
					null != lastVToolInsPoint.UIElement )
					lastVToolInsPoint.UIElement.Parent.Invalidate();

				if ( null != this.ToolDragPointInfo.VToolContainingInsertionPoint &&
                    null!=this.ToolDragPointInfo.VToolContainingInsertionPoint.UIElement)
					this.ToolDragPointInfo.VToolContainingInsertionPoint.UIElement.Parent.Invalidate();

			}
			else if ( this.ToolDragPointInfo.DrawInsertionPointAtFarEnd != lastDrawInsertPntAtFarEnd &&
				null != this.ToolDragPointInfo.VToolContainingInsertionPoint &&
                null!=this.ToolDragPointInfo.VToolContainingInsertionPoint.UIElement)
			{
				this.ToolDragPointInfo.VToolContainingInsertionPoint.UIElement.Parent.Invalidate();
			}
		}	// UpdateToolDragPointInfo

		#endregion // UpdateToolDragPointInfo

		#region VerifyNotAlreadyManaged

		/// <summary>
		/// Throws NotSupportedException when another toolbars manager already uses containerControl
		/// as its DockWithinContainer. The manager's own container is checked first, then the
		/// designer host's container. Managers are matched by reference, and this manager itself is
		/// ignored.
		/// </summary>
		private void VerifyNotAlreadyManaged( Control containerControl )
		{
			bool alreadyManaged = false;			

			if ( container != null )
			{
				foreach ( System.ComponentModel.IComponent component in this.container.Components )
				{
					UltraToolbarsManager toolbarsManager = component as UltraToolbarsManager;
					if ( toolbarsManager != null && toolbarsManager != this && toolbarsManager.DockWithinContainer == containerControl )
					{
						alreadyManaged = true;
						break;
					}
				}
			}

			if ( !alreadyManaged )
			{
				// Also check the components of the designer host.
				//
				IDesignerHost host = this.DesignerHost;
				if( null != host )
				{
					int i = 0;
					UltraToolbarsManager toolManager;
					for ( i = 0; i < host.Container.Components.Count; i++ )
					{
						toolManager = host.Container.Components[ i ] as UltraToolbarsManager;
						if( toolManager != null && toolManager != this
							&& toolManager.DockWithinContainer == containerControl )
						{
							alreadyManaged = true;
							break;
						}
					}
				}
			}

			if ( alreadyManaged )
			{
				throw new System.NotSupportedException( Shared.SR.GetString("LE_V2_Exception_110") );
			}
		}

		#endregion // VerifyNotAlreadyManaged

		#region VerifyRedrawOn

		// SSP 10/23/05 - NAS 5.3 Automatic Maximized Windows
		//
		private void VerifyRedrawOn( )
		{
			// Does nothing unless SetRedraw(false) left painting off. Redraw is restored first,
			// and then a maximized active MDI child form gets ResumeLayout(true), so its layout
			// runs with painting already back on.
			if ( setRedrawPending )
			{
				SetRedraw( true );

				// Resume the layout of the active mdi child form if it is maximized.
				//
                if ( null != this.ActiveMdiChildManager )
				{
					Form mdiChildForm = this.ActiveMdiChildManager.FindForm( );
					if ( null != mdiChildForm && 
						FormWindowState.Maximized == mdiChildForm.WindowState )
					{
						mdiChildForm.ResumeLayout( true );
					}
				}
			}
		}

		#endregion // VerifyRedrawOn

		#region WindowFromPoint

		/// <summary>
		/// Returns the handle of the window at a screen point, or IntPtr.Zero if any exception
		/// occurs. RevertAssert runs only after a successful native call. On failure the assert
		/// lapses when the method returns.
		/// </summary>
		private IntPtr WindowFromPoint( Point point )
		{
			try
			{
				SecurityPermission perm =
					new SecurityPermission( SecurityPermissionFlag.UnmanagedCode );
				perm.Assert();
				IntPtr result = NativeWindowMethods.WindowFromPointApi( point );
				SecurityPermission.RevertAssert();

				return result;
			}
			catch
			{
				return IntPtr.Zero;
			}
		}
		#endregion // WindowFromPoint

		#region ResolveAppearance

		/// <summary>
		/// Resolves the appearance for a toolbar manager.
		/// </summary>
		/// <param name="appearance">The appearance object whose settings are to be resolved. Passed by reference.</param>
		/// <param name="requestedProps">The properties that need to be resolved</param>
		public void ResolveAppearance(ref AppearanceData appearance, 
									  ref AppearancePropFlags requestedProps)
		{
			// The manager's own Appearance is merged first. Only BackColor and ForeColor then fall
			// back to the manager defaults, and only when they were requested and are still unset;
			// each one filled clears its request bit. Any other requested property is left for the
			// caller.
			if ( this.HasAppearance )
				this.Appearance.MergeData( ref appearance, ref requestedProps );

			if ( ( requestedProps & AppearancePropFlags.BackColor ) != 0 &&
				!appearance.HasPropertyBeenSet( AppearancePropFlags.BackColor ) )
			{
				appearance.BackColor = this.DefaultBackColor;
				requestedProps &= ~AppearancePropFlags.BackColor;
			}

			if ( ( requestedProps & AppearancePropFlags.ForeColor ) != 0 &&
				!appearance.HasPropertyBeenSet( AppearancePropFlags.ForeColor ) )
			{
				appearance.ForeColor = this.DefaultForeColor;
				requestedProps &= ~AppearancePropFlags.ForeColor;
			}
		}
		#endregion // ResolveAppearance

		#region ResolveDockAreaAppearance

		/// <summary>
		/// Resolves the appearance for a toolbar manager.
		/// </summary>
		/// <param name="dockedPosition">The docked position of the dockarea for which to resolve appearance.</param>
		/// <param name="appearance">The appearance object whose settings are to be resolved. Passed by reference.</param>
		/// <param name="requestedProps">The properties that need to be resolved</param>
		public void ResolveDockAreaAppearance( DockedPosition dockedPosition, ref AppearanceData appearance, 
			ref AppearancePropFlags requestedProps )
		{
			// Resolve toolbar's appearance instead in case the floating position is
			// requested.
			//
			if ( DockedPosition.Floating == dockedPosition )
			{
				// For a floating position, the toolbar appearance is resolved with a null toolbar,
				// and the dock area appearances are not applied.
				this.ResolveToolbarAppearance( null, ref appearance, ref requestedProps );
				return;
			}

			// Merge order sets precedence. For the left and right areas the vertical appearance is
			// merged first, then the general dock area appearance, then the Office2003 defaults,
			// and finally the manager-level resolution.
			switch( dockedPosition )
			{
				case DockedPosition.Left:
				case DockedPosition.Right:
					if ( this.HasDockAreaVerticalAppearance )
						this.DockAreaVerticalAppearance.MergeData( ref appearance, ref requestedProps );
					 break;
			}

			if ( this.HasDockAreaAppearance )
				this.DockAreaAppearance.MergeData( ref appearance, ref requestedProps );

			// If the BackColor has not been resolved by the app, set it to the default
			//
			if ( ( ( requestedProps & AppearancePropFlags.BackColor ) != 0 ) &&
				!appearance.HasPropertyBeenSet( AppearancePropFlags.BackColor ) && this.Style == ToolbarStyle.Office2003)
			{
				// Under the Office2003 style, each unset requested property gets a default: a
				// dark-to-light horizontal gradient aligned to the client area, with each filled
				// property clearing its request bit. For other styles nothing is filled here, so
				// BackColor can still fall back to the manager's DefaultBackColor below.
				appearance.BackColor = Office2003Colors.DockAreaGradientDark;
				// since we have resolved the back color, we can clear the flag
				requestedProps &= ~AppearancePropFlags.BackColor;
			}

			if ( ( ( requestedProps & AppearancePropFlags.BackColor2) != 0 ) &&
				!appearance.HasPropertyBeenSet( AppearancePropFlags.BackColor2) && this.Style == ToolbarStyle.Office2003)
			{
				appearance.BackColor2 = Office2003Colors.DockAreaGradientLight;
				// since we have resolved the back color 2, we can clear the flag
				requestedProps &= ~AppearancePropFlags.BackColor2;
			}

			if ( ( ( requestedProps & AppearancePropFlags.BackGradientStyle) != 0 ) &&
				!appearance.HasPropertyBeenSet( AppearancePropFlags.BackGradientStyle) && this.Style == ToolbarStyle.Office2003)
			{
				appearance.BackGradientStyle = GradientStyle.Horizontal;
				// since we have resolved the gradient style, we can clear the flag
				requestedProps &= ~AppearancePropFlags.BackGradientStyle;
			}

			if ( ( ( requestedProps & AppearancePropFlags.BackGradientAlignment) != 0 ) &&
				!appearance.HasPropertyBeenSet( AppearancePropFlags.BackGradientAlignment) && this.Style == ToolbarStyle.Office2003)
			{
				appearance.BackGradientAlignment = GradientAlignment.Client;
				// since we have resolved the gradient alignment, we can clear the flag
				requestedProps &= ~AppearancePropFlags.BackGradientAlignment;
			}
			
			// Whatever is still requested and unset falls through to the manager-wide resolution,
			// which can fill BackColor and ForeColor from the manager defaults.
			this.ResolveAppearance( ref appearance, ref requestedProps );

		}
		#endregion // ResolveDockAreaAppearance

		#endregion // Methods
	}
	#endregion // UltraToolbarsManager Class
}

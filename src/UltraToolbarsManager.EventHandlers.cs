#region Using directives
using System;
using System.Collections;
using System.ComponentModel;
using System.ComponentModel.Design;
using System.Drawing;
using System.Drawing.Design;
using System.Windows.Forms;
using System.Windows.Forms.Design;
using System.Runtime.InteropServices;
using System.Threading;


using System.Security;
using System.Security.Permissions;

using Infragistics.Win.UltraWinToolbars;

using Infragistics.Shared;
using Infragistics.Win;
using Infragistics.Win.UltraWinDock;
using Microsoft.Win32;

#endregion Using directives
namespace Infragistics.Win.UltraWinToolbars
{
    #region UltraToolbarsManager Class

    /// <summary>
    /// Represents a ToolbarsManager component that provides tool support for the associated form or control
    /// </summary>
	public partial class UltraToolbarsManager : UltraComponentControlManagerBase, IUltraLicensedComponent, ISupportInitialize, IToolsCollectionOwner, IExtenderProvider, IMessageFilter, IImageListProvider
	{
		#region Methods

		#region Private/Internal Methods

		private void OnEditor_BeforeEnterEditMode(object sender, CancelEventArgs e)
		{
			EmbeddableEditorBase editor = sender as EmbeddableEditorBase;

			if (editor == null)
				return;

			ToolBase toolBaseContext = editor.ElementBeingEdited.GetContext(typeof(ToolBase)) as ToolBase;
			
			// This can be null! For example, you could be dropped down on a popup item, then drag a new item into a
			// new position of popup.
			if ( toolBaseContext == null )
				return;

			
			if ( this.toolBeingEdited != null )
				this.PerformExitEditModeTasks();

			if (toolBaseContext != this.ActiveTool)
				try { this.ActiveTool = toolBaseContext; }	
				catch {}

			e.Cancel = toolBaseContext != this.ActiveTool;

			
			if (e.Cancel == false)
				toolBaseContext.IncrementClickCount();
		}

		private void OnEditor_KeyDown(object sender, KeyEventArgs e)
		{
			ToolKeyEventArgs tke = new ToolKeyEventArgs( 
				this.ActiveTool, 
				e.KeyData );

			FireEvent(ToolbarEventIds.ToolKeyDown, tke);

			if (tke.Handled)
			{
				e.Handled = true;				
				return;
			}


			if (e.KeyCode == Keys.Escape)
			{
				EmbeddableEditorBase editor = sender as EmbeddableEditorBase;				
				if (editor == null) return;

				// we need to check both since the combobox is closing up sets
				// isDroppedDown to false
				if ( ! editor.IsInEditMode || editor.IsDroppedDown || editor.IsInputKey(e.KeyData) ) 
					return;

				editor.ExitEditMode(true,false);
				e.Handled = true;
			}


			if ( e.KeyCode == Keys.Enter )
			{
				EmbeddableEditorBase editor = sender as EmbeddableEditorBase;				
				if (editor == null) return;

				ToolBase toolBaseContext = editor.ElementBeingEdited.GetContext(typeof(ToolBase)) as ToolBase;
				if (toolBaseContext == null)
					return;

				toolBaseContext.IncrementClickCount();
					
					// we don't need to trigger the click event for combos since they will
					// fire the SelectionChanged event
				if (! (toolBaseContext.UnderlyingTool is ComboBoxTool))
					toolBaseContext.OnToolClick();

				e.Handled = true;

				// When the enter key is pressed on a combo in a menu, the whole menu is closed
				if ( toolBaseContext.OwnerIsMenu ) 					
					this.PopupManager.CloseAllPopups();
			}			
		}

		private void OnEditor_KeyPress(object sender, KeyPressEventArgs e)
		{
			ToolKeyPressEventArgs tke = new ToolKeyPressEventArgs( 
				this.ActiveTool, 
				e.KeyChar );

			FireEvent(ToolbarEventIds.ToolKeyPress, tke);

			if (tke.Handled)
			{
				e.Handled = true;				
				return;
			}
		}

		private void OnEditor_KeyUp(object sender, KeyEventArgs e)
		{
			ToolKeyEventArgs tke = new ToolKeyEventArgs( 
				this.ActiveTool, 
				e.KeyData );

			FireEvent(ToolbarEventIds.ToolKeyUp, tke);

			if (tke.Handled)
			{
				e.Handled = true;				
				return;
			}
		}

		private void OnEditor_SelectionChanged(object sender, System.EventArgs e)
		{
			EmbeddableEditorBase editor = sender as EmbeddableEditorBase;

			if (editor == null)
				return;
			
			// The ElementBeingEdited property could be null because the editor could have exited edit mode. This would
			// have been because of an attempt to open the menu.
			if (editor.ElementBeingEdited == null)
				return;

			ToolBase toolBaseContext = editor.ElementBeingEdited.GetContext(typeof(ToolBase)) as ToolBase;

			if (toolBaseContext == null)
				return;

			toolBaseContext.OnSelectionChanged();
		
		}

		private void OnEditor_ValueChanged(object sender, System.EventArgs e)
		{
			EmbeddableEditorBase editor = sender as EmbeddableEditorBase;

			if (editor == null)
				return;

			ToolBase toolBaseContext = editor.ElementBeingEdited.GetContext(typeof(ToolBase)) as ToolBase;

			if (toolBaseContext == null)
				return;

			toolBaseContext.OnValueChanged();
		}

		private void OnFloatingWindowClosed(object sender, System.EventArgs e)
		{
			Form formFloatingWin = sender as Form;

			this.FloatingWindows.Remove( formFloatingWin );

			if ( formFloatingWin != null )
				formFloatingWin.Closed -= new EventHandler(this.OnFloatingWindowClosed);

		}

		private void OnFloatingWindowDisposed(object sender, System.EventArgs e)
		{
			Form formFloatingWin = sender as Form;

			this.FloatingWindows.Remove( formFloatingWin );

			if ( formFloatingWin != null )
				formFloatingWin.Disposed -= new EventHandler(this.OnFloatingWindowDisposed);
		}

		internal void RemoveMessageFilter() 
		{
			if ( this.messageFilterActive ) 
			{		
				try
				{
					new SecurityPermission(SecurityPermissionFlag.UnmanagedCode).Assert();
					System.Windows.Forms.Application.RemoveMessageFilter( this );
					this.messageFilterActive = false;
					System.Security.CodeAccessPermission.RevertAssert();
				}
				catch 
				{
				}
				
			}				
		}
		

		// Make sure the combo is put in edit mode if a form
		// is activated and a combo has focus
		private void OnFormActivated(object sender, System.EventArgs e)
		{
			this.ForceExitEditMode();

			if ( this.mdiParentManager == null )
				this.ShowFloatingWindows( this.Visible );
		}

		private void OnFormLocationChanged(object sender, System.EventArgs e)
		{
			// Don't close the popups if we put up the message filter, since we just needed the disable because the form
			// might be being repositioned.
			if ( this.messageFilterActive == false && this.mdiParentManager == null )
				this.PopupManager.CloseAllPopups();
		}

		private void OnFormSizeChanged(object sender, System.EventArgs e)
		{
			// Don't close the popups if we put up the message filter, since we just needed the disable because the form
			// might be being repositioned.
			if ( this.messageFilterActive == false && this.mdiParentManager == null )
				this.PopupManager.CloseAllPopups();

			if ( sender is System.Windows.Forms.Form )
			{
				System.Windows.Forms.Form formContainer = sender as System.Windows.Forms.Form;
				
				if ( this.cachedFormWindowState != formContainer.WindowState )
				{
					this.cachedFormWindowState = formContainer.WindowState;

					if ( formContainer.Visible == false || formContainer.WindowState == FormWindowState.Minimized )
					{
						this.ShowFloatingWindows( false );
					}
					else
					{
						if ( this.IsFormActive )
							this.ShowFloatingWindows( true );
					}				

				}
			}
		}

		private void OnFormClosed(object sender, System.EventArgs e)
		{
			if (sender == this.nonManagedActiveMdiChildForm)
			{
				this.SetNonManagedActiveMdiChildForm( null );
				return;
			}

			if ( this.MdiParentManager != null )
			{
				this.MdiParentManager.RestoreMenus();

				// Mono raises no MdiChildActivate on the parent when a child closes.
				if ( Type.GetType( "Mono.Runtime" ) != null )
					this.MdiParentManager.OnFormMdiChildActivated( this, e );
			}

			// Do this before destroying the floating windows in case one of the references the toolbar being edited
			this.ForceExitEditMode();

			this.DestroyFloatingWindows();
		}

		private void OnFormDeactivate(object sender, System.EventArgs e)
		{
			this.CheckActiveForm();
		}

		private void OnFormLayout(object sender, System.Windows.Forms.LayoutEventArgs e)
		{
			if (sender == this.nonManagedActiveMdiChildForm)
			{
				this.CheckMdiChildWindowState();
				return;
			}

			if ( this.mdiParentManager != null )
			{
				// use Required ActiveMdiChildManager to paint mdi child correctly
				if ( this.mdiParentManager.NewMdiChildInitializing == null && 
					this.mdiParentManager.ActiveMdiChildManager == this )
				{
					this.mdiParentManager.CheckMdiChildWindowState();
				}
				else if ( this.mdiParentManager.NewMdiChildInitializing == this )
					this.mdiParentManager.RestoreMenus();

			}
		}

		private void OnFormLoad(object sender, System.EventArgs e)
		{
			try
			{
			if ( sender is Form )
				((Form)sender).Load -= new System.EventHandler(this.OnFormLoad);
			else if ( sender is UserControl )
				((UserControl)sender).Load -= new System.EventHandler(this.OnFormLoad);

			if ( this.isHookFormEventsPending )
			{
				this.HookFormEvents();
				this.isHookFormEventsPending = false;
			}

			Form form = sender as Form;

			if ( form == null )
			{
				form = this.FindForm();
			}
			else
			{
				this.CheckIfMdiClientSubclasserNeeded( form );
			}		

			// if the form is mdi related and we are going to be merging between menus bail out
			if ( form != null && this.MdiMergeable && form == this.dockWithinContainer )
			{
				try
				{
					new UIPermission( UIPermissionWindow.SafeTopLevelWindows ).Assert();

					Form parentMDIForm = form.MdiParent;

					if ( parentMDIForm != null )
					{
						UltraToolbarsManager mdiParentToolbarsManager = UltraToolbarsManager.FromForm( parentMDIForm );

						if ( mdiParentToolbarsManager != null && mdiParentToolbarsManager.MdiMergeable )
						{
							this.hasBeenMergedAtLeastOnce = true;							
							return;
						}

					}
				}
				catch
				{
				}
			}

			this.InitializeDockAreaToolbars();

			this.DirtyAllElements();

			this.AddMessageFilter();

			// if we the form is modal make sure the floating windows are
			// not enabled when do to a Show method rather than ShowDialog
			if ( null != form && form.Modal &&
				this.floatingWindows != null && this.floatingWindows.Count >0 )
			{
				// Enable needs to be done async!
				this.dockWithinContainer.BeginInvoke( new System.Windows.Forms.MethodInvoker( this.ToggleFloatingWindowEnabledSettings ) );
				
			}

			}
			finally
			{
				this.formLoadProcessingDone = true;
			}
		}

		private void OnFormMdiChildActivated(object sender, System.EventArgs e)
		{
			this.InternalSetActiveMdiChildManager( null, true );
		}

	
		private void OnFormMenuStart(object sender, System.EventArgs e)
		{
			// exit the edit mode when the usr clicks on the menu bar
			this.ForceExitEditMode();
		}
	
		private void OnFormMove(object sender, System.EventArgs e)
		{
			this.ForceExitEditMode();
		}

		private void OnFormPaint(object sender, PaintEventArgs pe)
		{
			this.EvaluateToolbarVisibility();

		}

		private void OnFormParentChanged(object sender, EventArgs e)
		{
			if ( this.mdiParentManager != null )
				return;

			Form form = sender as Form;

			if ( form != null )
			{
				try
				{
					new UIPermission( UIPermissionWindow.SafeTopLevelWindows ).Assert();
					

					if ( form.MdiParent != null )
					{
						// If the parent form has been deactived we also need to
						// perform the same deactivation logic that we did in the
						// root.
						//
						form.MdiParent.MdiChildActivate += new EventHandler(this.OnMdiParentFormActivationChanged);						
						form.MdiParent.Activated += new EventHandler(OnMdiParentFormActivationChanged);					
						form.MdiParent.Deactivate += new EventHandler(OnMdiParentFormActivationChanged);					
					}					
					
					if ( form.Parent is MdiClient && form.Parent.IsHandleCreated )
					{
						Form parentMDIForm = form.MdiParent;

						if ( parentMDIForm != null )
						{
							UltraToolbarsManager mdiParentToolbarsManager = UltraToolbarsManager.FromForm( parentMDIForm );

							if ( mdiParentToolbarsManager != null )
							{
								this.mdiParentManager = mdiParentToolbarsManager;

								mdiParentToolbarsManager.OnNewMdiChildInitializing( this, form.Parent.Handle );
							}

						}
					}
				}
				catch
				{
				}
			}


		}

		private void OnFormResize(object sender, System.EventArgs e)
		{
			this.ForceExitEditMode();
		}

		private void OnFloatingToolbarFadeTimer(object sender, EventArgs e)
		{
			// check to see if we need to disable the timer
			this.CheckFloatingToolbarFadeTimerState();

			// forward notification to floating toolbars
			this.NotifyFloatingWindowsOfToolbarFadeTimerChange();
		}

		private void OnManagerAddedAfterLoad()
		{
			// instead of waiting for the form to be loaded (as was done in
			// 1.0 then we simply immediately attach to the form since
			// we know initialization is complete
			this.dockAreaToolbarsInitialized = true;

			if (this.dockWithinContainer != null)
				return;

			System.Windows.Forms.Control parent = null;

			UltraToolbarsManager manager;
			IDesignerHost host = this.Site.GetService(typeof(IDesignerHost)) as IDesignerHost;

			if (host != null && !host.Loading)
			{
				host.Activated += new EventHandler( this.OnDesignerHost_Activated );
				host.Deactivated += new EventHandler( this.OnDesignerHost_Deactivated );

				//find the parent
				int i;
				for ( i = 0; i < host.Container.Components.Count; i++)
				{
					parent = host.Container.Components[i] as Control;

					// If there is more than one parent control on the designer, then pick the first one.
					// Also make sure the parent is ContainerControl. If its not then keep looking.
					if ( parent != null && parent is ContainerControl )
						break;
				}

				if (parent == null || !(parent is ContainerControl))
					return;

				//check to see if the parent is already docked in the container
				bool alreadyDockedWithin = false;

				int k;
				for( k = 0; k < host.Container.Components.Count; k++ )
				{
					manager = host.Container.Components[k] as UltraToolbarsManager;

					if ( manager != null && manager.DockWithinContainer == parent )
					{
						alreadyDockedWithin = true;

						break;
					}
				}


				if ( alreadyDockedWithin )
				{
					// We should check the suppress registry key to not display this
					bool suppressResolution = false;
					try
					{
						// We don't want to prompt the user for the registry value, we want to check it
						new RegistryPermission(RegistryPermissionAccess.AllAccess, Registry.CurrentUser.Name).Assert();
						RegistryKey tempKey = Registry.CurrentUser.CreateSubKey(REG_KEY);
						
						if (tempKey != null)
						{
							try
							{
								suppressResolution = Convert.ToBoolean(tempKey.GetValue("SuppressDockWithinContainerResolutionDialog", false));
							}
							finally
							{
								tempKey.Close();
							}
						}
					}
					catch 
					{
					}
					
					// We don't want to worry about this if the user has requested to not show it again
					if (suppressResolution)
						return;

					ResolveDockWithinContainerDialog dialog = new ResolveDockWithinContainerDialog( this );
					dialog.ShowDialog();

					if ( dialog.SelectedDockWithinContainer != null )
					{
						parent = dialog.SelectedDockWithinContainer;
						dialog.Close();
						dialog.Dispose();
					} 
					else 
					{
						dialog.Close();
						dialog.Dispose();

						return;
					}
				}

				CheckForFillControl( parent );

				this.CreateDockingAreas( parent );
				this.InitializeDockWithinContainer( parent );

				this.NotifyPropChange( PropertyIds.DockWithinContainer );
			}
		}


		// ------------------------------------------------------------------------------
		private void OnMouseHookMessageReceived( object sender, UltraToolbarsManager.MouseHookEventArgs e )
		{
			if ( this.customizeDialog != null )
			{
				Form form = this.FindForm( );

				if ( null != form && false == this.DesignMode && form.Handle == e.Hwnd )
				{
					e.EatMessage = true;
					Cursor.Current = Cursors.Arrow;
				}
			}

			if ( null != this.toolBeingDragged || null != this.toolBeingResized || null == this.customizeDialog )
				return;

			bool isClick = this.GetMouseActionFromMouseMessage( e ) == MouseAction.MouseDown;
			bool isDoubleClick = this.GetMouseActionFromMouseMessage( e ) == MouseAction.MouseDoubleClick;
			bool isMouseMove = this.GetMouseActionFromMouseMessage( e ) == MouseAction.MouseMove;
			
			
			ControlUIElementBase controlElement = this.DockAreaElementFromScreenPoint( e.Point );

			

			IntPtr hwndUnderMouse = WindowFromPoint( e.Point );

            // close the tool context menu when clicking outside of it
            if (isClick && 
                this.CustomizeDialog.IsToolContextMenuOpen &&
                null != this.CustomizeDialog.ToolContextMenuPopupControl)
            {
                Rectangle popupControlClientRect =
                    this.CustomizeDialog.ToolContextMenuPopupControl.RectangleToScreen(this.CustomizeDialog.ToolContextMenuPopupControl.ClientRectangle);

                if (!popupControlClientRect.Contains(e.Point)) // outside the popupcontrol
                    this.CustomizeDialog.CloseToolContextMenu();

            }


            // priority to the customize dialog
			if ( isClick && 
				this.CustomizeDialog.IsToolContextMenuOpen && null != this.CustomizeDialog.ToolContextMenuPopupControl &&
				this.CustomizeDialog.ToolContextMenuPopupControl.Handle == hwndUnderMouse )
			{
				
				return;
			}

			// Keep the customize dialog open when it has the mouse
			if ( null != this.customizeDialog )
			{
                Rectangle dialogBounds = new Rectangle( this.customizeDialog.Location, this.customizeDialog.Size );

                // the capture taken over a grab handle or a tool's edge is let go over the dialog, whose controls need the mouse
                if ( isMouseMove && this.customizeDialogHasCapture && dialogBounds.Contains( e.Point ) && ( Control.MouseButtons & MouseButtons.Left ) != MouseButtons.Left )
                    this.SetCustomizeDialogCapture( false );

                if ( customizeDialog.Handle == hwndUnderMouse )                
                    return;
                else if ( dialogBounds.Contains( e.Point ) )
                    return;

                // Allow the sub pops to stay open
                if ( this.customizeDialog.IsPointInCurrentOpenSubForm( e.Point ) )
                    return;
            }

			if ( isMouseMove && this.ToolBeingDragged == null && this.ToolBeingResized == null && controlElement != null )
			{
				Control controlUnderMouse = controlElement.Control;

				if ( controlUnderMouse == null || controlUnderMouse.IsDisposed || controlUnderMouse.Disposing )
					return;


				UIElement elementUnderMouse = controlElement.ElementFromPoint( controlUnderMouse.PointToClient( e.Point ) );
				Point localPoint = controlUnderMouse.PointToClient( e.Point );

				if ( elementUnderMouse is GrabHandleUIElement )
				{					
					this.SetCustomizeDialogCapture( true );

					Cursor.Current = elementUnderMouse.Cursor;
					return;
				}
				ToolBase toolUnderMouse = null;

				while ( elementUnderMouse != controlElement )
				{
					toolUnderMouse = elementUnderMouse.GetContext( typeof ( ToolBase ), false ) as ToolBase;

					if ( toolUnderMouse != null )
						break;

					elementUnderMouse = elementUnderMouse.Parent;
				}

				// ok if we made it here and the toolUnderMouse is resizable then we have captured the mouse
				if ( toolUnderMouse != null && this.CustomizingTool( toolUnderMouse ) &&
					toolUnderMouse.CanSetToolWidth && elementUnderMouse.PointInAdjustableArea( localPoint ) )
				{
					this.SetCustomizeDialogCapture( true );

					Cursor.Current = this.GetAppropriateResizeCursor( elementUnderMouse, localPoint );
					return;
				}
				else
					if ( this.CustomizeDialogHasCapture && 
						( Control.MouseButtons & MouseButtons.Left ) != MouseButtons.Left )
					this.SetCustomizeDialogCapture( false );
			}



			if ( isClick && null != controlElement )
			{
				Point point = controlElement.Control.PointToClient( e.Point );

				// A press taken here is eaten, so that the window it is handed to (under Mono the floating window, with
				// the point of its disabled dock area) does not take it again as a press on its caption.
				if ( this.ProcessToolbarMouseDownWhileCustomizing( controlElement, new MouseEventArgs( GetMouseButtonFromMouseMessage( e.MessageId ), 1, point.X, point.Y, 0 ) ) )
					e.EatMessage = true;
			}

			if ( null != controlElement && this.Customizing && null != this.CustomizeDialog )
			{
				Control control = controlElement.Control;

				if ( null != control && false == control.IsDisposed && false == control.Disposing )
				{
					UIElement elementUnderMouse = controlElement.ElementFromPoint( control.PointToClient( e.Point ));

					while ( elementUnderMouse != null )
					{
						if ( elementUnderMouse is ToolbarUIElement )
						{
							switch ( this.GetMouseActionFromMouseMessage( e ) )
							{
								case MouseAction.MouseDown:
									this.CustomizeDialog.OnToolbarClicked( ((ToolbarUIElement)elementUnderMouse).Toolbar );
									return;

								case MouseAction.MouseDoubleClick:
									((ToolbarUIElement)elementUnderMouse).ProcessDoubleClick( );
									return;
							}

							return;
						}

						elementUnderMouse = elementUnderMouse.Parent;
					}
				}
			}
		}
		// ------------------------------------------------------------------------------

		private void OnMdiChildFormClosed(object sender, EventArgs e)
		{
			if (sender == this.nonManagedActiveMdiChildForm)
				this.SetNonManagedActiveMdiChildForm( null );
		}

		private void OnMdiParentFormActivationChanged(object sender, System.EventArgs e)
		{
			// Don't call check activeform if we've already been merged...
			//
			if ( this.MdiParentManager != null )
				return;

			System.Windows.Forms.Form form = this.FindForm();

			// No null forms or parent forms, please.
			if ( form == null || form.MdiParent == null )
				return;

			if ( this.IsFormActive )
			{
				// Make sure the combo is put in edit mode if a form
				// is activated and a combo has focus
				this.ForceExitEditMode();

				this.ShowFloatingWindows( this.Visible );
			}
			else
				this.CheckActiveForm();
		}

		private void OnNewMdiChildInitializing( UltraToolbarsManager childManager, IntPtr mdiClientHandle )
		{
			this.newMdiChildInitializing = childManager;


			// call SetRedraw( false ) even if the mdi child forms does not have its own
			// UltraToolbarsManager and only a UIElementsManager. UIElementsManager actually
			// listens for when new mdi child gets inited and goes and disables
			// painting on the "real" parent form

			this.SetRedraw( false );

			// see if we need to initialize the mdiClientSubClasser
			//
			if ( this.mdiClientSubClasser == null )
				this.CheckIfMdiClientSubclasserNeeded( this.FindForm() );

			try
			{
				new SecurityPermission(SecurityPermissionFlag.UnmanagedCode).Assert();

				// to reduce flicker reset the layout on the current form
				if ( this.ActiveMdiChildManager != null )
				{
					Form activeMdiChild = this.ActiveMdiChildManager.FindForm();

					if (null != activeMdiChild && activeMdiChild.WindowState == FormWindowState.Maximized)
						activeMdiChild.SuspendLayout();
				}
			}
			catch
			{
			}

			if ( dockWithinContainer != null )
				this.dockWithinContainer.BeginInvoke( new System.Windows.Forms.MethodInvoker(this.VerifyRedrawOn) );

		}

		private void OnThemeChanged(object sender, EventArgs e)
		{
			if (this.menuExpandButton2003 != null)
			{
				this.menuExpandButton2003.Dispose();
				this.menuExpandButton2003 = null;
			}
		}
		
		private void OnUserPreferenceChanged( object sender, UserPreferenceChangedEventArgs e )
		{
			if ( e.Category != UserPreferenceCategory.Window )
				return;

			// reset the menuFont
			this.menuFont = null;
			this.DirtyAllElements();
		}

		private bool ProcessEscapeKey() 
		{
			//If the form is not the active form do not process the key
			if ( !this.IsFormActive ) 
				return false;

			// if the user is dragging a toolbar then we should let the datamanager
			// handle the ESC key
			if ( this.toolbarBeingDragged != null ) 
				return false;
				
			EmbeddableEditorBase editor;
			if ( this.toolBeingEdited != null && ( editor = this.toolBeingEdited.Editor ) != null )
			{
				// See if the editor wants to handle the key.
				if ( editor.IsInputKey( Keys.Escape ) )
					return false;

				// see if the editor is in edit mode
				if ( editor.IsInEditMode )
				{
					if ( editor.IsDroppedDown == true )
					{
						editor.CloseUp();
						return true;
					}
					
					editor.ExitEditMode( false, false );	
					return true;
				}
			}

			// see if there is a popup contol visible
			PopupControlBase popupControl = this.CurrentPopupControl;
			if ( popupControl != null )
			{
				// Check to see if popup contains the user's control, in which case
				// the escape key action is handled by the contained control.
				if ( !(popupControl.MenuAgent is PopupControlContainerAgent && ((PopupControlContainerAgent)popupControl.MenuAgent).ContainedControl.ContainsFocus ))
				{	
					// cache the agent and tool
					MenuAgentBase menuAgent = popupControl.MenuAgent;
					PopupToolBase  popupTool = null;
					if (menuAgent is PopupToolAgentBase)
						popupTool = ((PopupToolAgentBase)menuAgent).PopupTool;

					this.allowToolbarCaptureRelease = false;
					try
					{
						menuAgent.CloseDropDown( false );
					}
					finally
					{
						this.allowToolbarCaptureRelease = true;
					}

					// Set the popupTool.OwningToolbar.AutoDropDownMode to false instead of popupTool.AutoDropDownMode because 
					// the owning popup could have been destroyed if was embedded node.
					//
					//set the active tool
					if ( popupTool != null && popupTool.OwnerIsToolbar )
					{
						popupTool.OwningToolbar.AutoDropDownMode = false;

						this.InternalSetActiveTool( popupTool, true, false );
					}

					return true;
				}
			}
			else
			{
				// We want to handle the escape key when there is no tool selected as well
				if ( this.ToolbarWithCapture != null )
				{
					this.toolbarWithCapture = null;

					if ( this.activeTool != null )
						this.InternalSetActiveTool( null, false, false );

					return true;
				}
			}

			return false;
		}

		internal bool ProcessMnemonic( char charCode ) 
		{
			if ( this.IsFormActive == false )			
				return false;

			// if the active tool is a combo then ignore
			//
			EmbeddableEditorBase editor;
			if ( this.toolBeingEdited != null && ( editor = this.toolBeingEdited.Editor ) != null && editor.IsInEditMode &&
				Control.ModifierKeys != Keys.Alt )
				return false;

			// see if there is an open popup and give it a chance to process the mnemonic
			//
			PopupControlBase popupControl = this.CurrentPopupControl;

			if ( popupControl != null )
			{				
				return popupControl.MenuAgent.ProcessMnemonic( charCode );
			}

			ArrayList tools = null;

			if ( Control.ModifierKeys != Keys.Alt )
			{
				if ( this.ToolbarWithCapture == null )
					return false;

				tools = new ArrayList( );

				this.ToolbarWithCapture.GetToolsThatMatchMnemonic( charCode, tools );
			}
			else
			{
				
				tools = new ArrayList( );

				ToolbarsCollection.ToolbarEnumerator enumerator = this.Toolbars.GetEnumerator( );

				while ( enumerator.MoveNext( ) )
				{
					UltraToolbar toolbar = enumerator.Current;					
					toolbar.GetToolsThatMatchMnemonic( charCode, tools );
				}									
			}
			
			if (tools.Count > 0)
			{
				if (tools.Count == 1)
				{
					ToolBase tool = (ToolBase)tools[0];

					return tool.OnMnemonicPressed();
				}
				else
				{
					int indexOfCurrentTool = 0;

					if ( this.activeTool != null )
					{
						for ( int i=0; i < tools.Count - 1;i++ )
						{
							if ( tools[i] == this.activeTool )
							{
								indexOfCurrentTool = i+1;
								break;
							}
						}
					}
					ToolBase toolToActivate = tools[indexOfCurrentTool] as ToolBase;

					this.ToolbarWithCapture = toolToActivate.OwningToolbar;
					this.InternalSetActiveTool(toolToActivate, true, true);

					return toolToActivate == this.ActiveTool;
				}
			}

			return false;
		}
		
		private bool ProcessNavigationKey( System.Windows.Forms.Keys keyCode ) 
		{
			// disregard if this form isn't the active one
			if ( this.IsFormActive == false )							
				return false;


			if ( this.toolBeingEdited != null )
			{
				EmbeddableEditorBase editor = this.toolBeingEdited.Editor;

				if ( editor != null && editor.IsInputKey( keyCode ) )
				{
					if ( editor.CanFocus == false )
					{
						KeyEventArgs e = new KeyEventArgs( keyCode );

						this.ForwardKeyDownToEditor( e );

						return e.Handled;
					}


					return false;
				}
			}

			PopupControlBase popupContol = this.CurrentPopupControl;

			ToolBase toolWithFocus = this.ToolWithFocus;

			if ( popupContol != null ) 
			{	
				QuickCustomizeAgent quickCustomizeAgent = popupContol.MenuAgent as QuickCustomizeAgent;

				if ( quickCustomizeAgent != null && null != quickCustomizeAgent.BumpedToolsToolbar &&
					quickCustomizeAgent.ActiveMenuItem == null )
					return quickCustomizeAgent.BumpedToolsToolbar.ProcessNavigationKey( toolWithFocus, keyCode );
				else
					return popupContol.MenuAgent.ProcessNavigationKey( keyCode );
			}
			
			if ( toolWithFocus != null && toolWithFocus.OwnerIsToolbar )
			{
				PopupToolBase popup = toolWithFocus.PopupTool;

				if ( popup == null || popup.IsOpen == false )
				{
					return toolWithFocus.OwningToolbar.ProcessNavigationKey( toolWithFocus, keyCode );
				}
			}

			return false;
		}

		private void ProcessPreMouseDown( ref Message msg ) 
		{
			if ( this.ToolbarWithCapture == null  ||
				this.IsDesignMode )
				return;

			Form form = this.FindForm();

			if ( form == null )
				return;
			
			Control control = Control.FromChildHandle( msg.HWnd );

			if ( control == null )
				return;
			
			Form senderForm = null;
			UltraToolbarsDockArea senderDA = null;

			while ( senderForm == null && senderDA == null && control != null )
			{
				if ( senderDA == null )
					senderDA = control as UltraToolbarsDockArea;
				
				senderForm = control as Form;
				if (null != senderForm)
					break;

				control = control.Parent;
			}

			if ( senderForm == null )
				return;

			// If the senderForm is not our form or our mdi parent form then
			// we were taking away the capture unnecessarily (this would then
			// cause menus to close when another mdi child was clicked). Let's
			// just ignore those instances
			if ((senderForm!= form) && (senderForm.MdiParent != form))
				return;

			if ( senderForm != null )
			{		
				// mouse down on dock area...leave alone
				// If the sender is our dock area, then dock area is 
				// responsible for taking away the capture. This is required 
				// for toolbar dragging.

				if ( senderDA != null && senderDA == this.GetToolbarDockArea(this.ToolbarWithCapture ) )
					return;

				this.ToolbarWithCapture = null;

				if ( this.activeTool != null )
				{
					if ( this.toolBeingEdited != null )
						this.ForceExitEditMode();

					this.InternalSetActiveTool( null, false, true );
				}
			}
		}

		private void RefreshToolCollectionDropDownContents( ToolsCollectionBase tools ) 
		{
			if ( tools.Owner.GetType().IsSubclassOf( typeof( PopupToolBase ) ) ) 
				((PopupToolBase)tools.Owner).RefreshDropDownContents();
				

			if ( tools.Owner.GetType() == typeof( Infragistics.Win.UltraWinToolbars.UltraToolbar ) &&
				((UltraToolbar)tools.Owner).ToolbarType == ToolbarType.Popup )
			{
				// Popup toolbars are toolbars that are opened from tearaways and bumped
				// tools so call RefreshDropDownContents on the urnderlying tools in case they
				// need to update their drop down's contents.
				//
				TearawayToolBase toolBase = 
					((UltraToolbar)tools.Owner).TearawayToolOwner.UnderlyingTool as TearawayToolBase;
				if ( null != toolBase )
					toolBase.RefreshDropDownContents( );
			}
		}

		private void RegisterDockWithinContainer()
		{
			if ( this.dockWithinContainer != null )
				Infragistics.Win.UltraWinDock.DockingAreaManager.RegisterDockingAreaParent( this.dockWithinContainer );
		}

		private static bool RegisterToolType( IToolProvider toolProvider, Guid toolID, string customizerDisplayName, string instanceNameBase, bool isCustom )
		{
			if ( ToolTypes.Contains( toolID ) )
			{
				ToolDefinition td = ToolTypes[toolID] as ToolDefinition;

				if ( td != null )
				{
					// If the id's are the same but the
					// providers are different then we
					// need to throw an error
					if ( td.ToolProvider != toolProvider ) 
						throw new InvalidOperationException( "Tool ID already registered by another tool provider!" );
					else
						return true;
				}
				else
					return false;
			}

			
			if ( toolProvider == null ) 
			{
				throw new ArgumentException( "ToolProvider is null!  You must supply a reference to an object that implemenets IToolProvider." );
			}

			if (instanceNameBase == String.Empty)
				return false;

			if ( customizerDisplayName == String.Empty )
				customizerDisplayName = toolID.ToString();

			Monitor.Enter(ToolTypes);
			try
			{
				ToolTypes.Add( toolID, new ToolDefinition( toolProvider, toolID, customizerDisplayName, instanceNameBase.Replace(" ",""), isCustom) );
			}
			finally
			{
				Monitor.Exit(ToolTypes);
			}

			return true;
		}

		#endregion Private/Internal Methods

		private void ReparentContainedControls( bool takeOwnership ) 
		{
			for ( int i = 0; i < 4; i++ )
			{
				if ( this.dockAreas[i] != null )
				{
					// Verify that the child element is still correct since when
					// the toolbar was being dragged the element was temporaily
					// removed from the control tree structure
					if ( takeOwnership )
						this.dockAreas[i].ControlElement.VerifyChildElements(true);

					this.dockAreas[i].ReparentContainedControls( takeOwnership );
				}
			}

			if ( this.floatingWindows != null )
			{
				foreach ( FloatingToolbarWindowBase tbw in this.floatingWindows )
				{
					// Verify that the child element is still correct since when
					// the toolbar was being dragged the element was temporaily
					// removed from the control tree structure
					if ( takeOwnership )
						tbw.DockArea.ControlElement.VerifyChildElements(true);

					tbw.DockArea.ReparentContainedControls( takeOwnership );
				}
			}
		}

		private void ResetDockContainerRedrawState()
		{
			this.SetRedraw( true );
		}

		#endregion Methods

	}

	#endregion UltraToolbarsManager Class
}

#region Namespaces

using Infragistics.Shared;
using Infragistics.Win.UltraWinToolTip;
using System;
using System.Windows.Forms;
using System.Drawing;
using System.Collections;
using System.ComponentModel;
using System.ComponentModel.Design;
using System.Security;
using System.Security.Permissions;

#endregion Namespaces

namespace Infragistics.Win.UltraWinToolbars
{
	#region UltraToolbarsManager
	/// <summary>
	/// <p class="body">Component that extends Windows forms which allows easy management and construction of toolbars.</p>
	/// </summary>
	/// <remarks><p class="body">Using the UltraToolbarsManager the end user can rearrange toolbars to their liking along with providing many features like Tearaway Toolbars and Floating Toolbars. Supplying the control with an ImageList allows buttons to have an icon. In most cases that icon will be displayed in the button with some additional eye-candy to highlight when the mouse is over the button. </p>
	/// <p class="note"><b>Note:</b> The UltraToolbarsManager will not display anything initially, you must add tools to the control's Tools collection and add those tools to a ToolbarBase object's Tools collection and then add the toolbars to the control.</p></remarks>
	///
	/// <seealso cref="ToolbarsCollection"/>
	/// <seealso cref="ToolsCollection"/>
	/// <seealso cref="Infragistics.Win.UltraWinToolbars.ToolbarBase"/>
	/// <seealso cref="Infragistics.Win.UltraWinToolbars.ToolbarBase.Tools"/>
	/// <seealso cref="ToolBase"/>
	public partial class UltraToolbarsManager : Infragistics.Win.UltraComponentControlManagerBase, 
		Infragistics.Shared.IUltraLicensedComponent,
		System.ComponentModel.ISupportInitialize,
		Infragistics.Win.UltraWinToolbars.IToolsCollectionOwner,
		IExtenderProvider,
		IMessageFilter,
		Infragistics.Win.UltraWinToolbars.IImageListProvider
	{
		#region Events
		
			#region BeforeDisplayCustomizeDialog

		/// <summary>
		/// BeforeDisplayCustomizeDialog event occurs prior to the display of the customize dialog.
		/// </summary>
		/// 
		/// <seealso cref="Infragistics.Win.UltraWinToolbars.BeforeDisplayCustomizeDialogEventArgs"/>
		/// <seealso cref="Infragistics.Win.UltraWinToolbars.BeforeDisplayCustomizeDialogEventHandler"/>
		[ LocalizedDescription("LD_UltraToolbarsManager_E_BeforeDisplayCustomizeDialog") ]
		public event BeforeDisplayCustomizeDialogEventHandler BeforeDisplayCustomizeDialog
		{
			add
			{
				base.Events.AddHandler( UltraToolbarsManager.EVENT_BEFOREDISPLAYCUSTOMIZEDIALOG, value );
			}
			remove
			{
				base.Events.RemoveHandler( UltraToolbarsManager.EVENT_BEFOREDISPLAYCUSTOMIZEDIALOG, value );
			}
		}

		#endregion BeforeDisplayCustomizeDialog
		
			#region BeforeDisplayMoreItemsDialog

		/// <summary>
		/// BeforeDisplayMoreItemsDialog event occurs prior to the display of the more items dialog. The more items dialog comes up when the user drops the menu item dialog by double clicking a popup menu.
		/// </summary>
		/// 
		/// <seealso cref="Infragistics.Win.UltraWinToolbars.CancelableToolEventArgs"/>
		/// <seealso cref="Infragistics.Win.UltraWinToolbars.CancelableToolEventHandler"/>
		[ LocalizedDescription("LD_UltraToolbarsManager_E_BeforeDisplayMoreItemsDialog") ]
		public event CancelableToolEventHandler BeforeDisplayMoreItemsDialog
		{
			add
			{
				base.Events.AddHandler( UltraToolbarsManager.EVENT_BEFOREDISPLAYMOREITEMSDIALOG, value );
			}
			remove
			{
				base.Events.RemoveHandler( UltraToolbarsManager.EVENT_BEFOREDISPLAYMOREITEMSDIALOG, value );
			}
		}

		#endregion BeforeDisplayMoreItemsDialog
		
			#region BeforeToolActivate

		/// <summary>
		/// BeforeToolActivate event occurs prior to a tool being activated. This event is fired after the BeforeToolDropdown event fires and before the ToolClick event fires.
		/// </summary>
		/// 
		/// <seealso cref="Infragistics.Win.UltraWinToolbars.CancelableToolEventArgs"/>
		/// <seealso cref="Infragistics.Win.UltraWinToolbars.CancelableToolEventHandler"/>
		[ LocalizedDescription("LD_UltraToolbarsManager_E_BeforeToolActivate") ]
		public event CancelableToolEventHandler BeforeToolActivate
		{
			add
			{
				base.Events.AddHandler( UltraToolbarsManager.EVENT_BEFORETOOLACTIVATE, value );
			}
			remove
			{
				base.Events.RemoveHandler( UltraToolbarsManager.EVENT_BEFORETOOLACTIVATE, value );
			}
		}

		#endregion BeforeToolActivate
		
			#region BeforeToolbarListDropdown

		/// <summary>
		/// BeforeToolbarListDropdown event occurs before a toolbars list dropdown is popped up in the Customize dialog at Run-Time.
        /// </summary>
        /// <remarks>
        /// <p class="body">This event occurs before the user drops the more using the ToolbarsListDropDownTool.<see cref="ToolbarsListDropDownTool.Toolbars">Toolbars</see> collection. You can hide toolbars using the <b>Visible</b> property of the BeforeToolbarListDropdownEventArgs. If all the toolbars are hidden in the BeforeToolbarListDropdown event then the ToolbarListDropdown tool usage will be removed. You could set 
        /// <b>Visible</b> property to false if you don't want the tools to be shown to newbie users or the ones who you don't want to have access to the toolbar. You can also use the <b>Toolbars</b> property of the BeforeToolbarListDropdownEventArgs to reorder the toolbars in the dropdown or bring the active toolbar to the top.</p>
		/// </remarks>		
		/// 
		/// <seealso cref="Infragistics.Win.UltraWinToolbars.BeforeToolbarListDropdownEventArgs"/>
		/// <seealso cref="Infragistics.Win.UltraWinToolbars.BeforeToolbarListDropdownEventHandler"/>
		[ LocalizedDescription("LD_UltraToolbarsManager_E_BeforeToolbarListDropdown") ]
		public event BeforeToolbarListDropdownEventHandler BeforeToolbarListDropdown
		{
			add
			{
				base.Events.AddHandler( UltraToolbarsManager.EVENT_BEFORETOOLBARLISTDROPDOWN, value );
			}
			remove
			{
				base.Events.RemoveHandler( UltraToolbarsManager.EVENT_BEFORETOOLBARLISTDROPDOWN, value );
			}
		}

		#endregion BeforeToolbarListDropdown
		
			#region BeforeToolbarReset

		/// <summary>
		/// BeforeToolbarReset event occurs prior to a toolbar being reset if cancelable.
		/// </summary>
		/// 
		/// <seealso cref="Infragistics.Win.UltraWinToolbars.CancelableToolbarEventArgs"/>
		/// <seealso cref="Infragistics.Win.UltraWinToolbars.CancelableToolbarEventHandler"/>
		[ LocalizedDescription("LD_UltraToolbarsManager_E_BeforeToolbarReset") ]
		public event CancelableToolbarEventHandler BeforeToolbarReset
		{
			add
			{
				base.Events.AddHandler( UltraToolbarsManager.EVENT_BEFORETOOLBARRESET, value );
			}
			remove
			{
				base.Events.RemoveHandler( UltraToolbarsManager.EVENT_BEFORETOOLBARRESET, value );
			}
		}

		#endregion BeforeToolbarReset
		
			#region BeforeToolDropdown

		/// <summary>
		/// BeforeToolDropdown event occurs prior to a tool being dropped down.
		/// </summary>
		/// 
		/// <seealso cref="Infragistics.Win.UltraWinToolbars.BeforeToolDropdownEventArgs"/>
		/// <seealso cref="Infragistics.Win.UltraWinToolbars.BeforeToolDropdownEventHandler"/>
		[ LocalizedDescription("LD_UltraToolbarsManager_E_BeforeToolDropdown") ]
		public event BeforeToolDropdownEventHandler BeforeToolDropdown
		{
			add
			{
				base.Events.AddHandler( UltraToolbarsManager.EVENT_BEFORETOOLDROPDOWN, value );
			}
			remove
			{
				base.Events.RemoveHandler( UltraToolbarsManager.EVENT_BEFORETOOLDROPDOWN, value );
			}
		}

		#endregion BeforeToolDropdown
		
			#region TearawayToolbarCreated

		/// <summary>
		/// TearawayToolbarCreated event occurs when a tearaway is created in ToolbarsManager.
		/// </summary>
		/// 
		/// <seealso cref="Infragistics.Win.UltraWinToolbars.TearawayToolbarCreatedEventArgs"/>
		/// <seealso cref="Infragistics.Win.UltraWinToolbars.TearawayToolbarCreatedEventHandler"/>
		[ LocalizedDescription("LD_UltraToolbarsManager_E_TearawayToolbarCreated") ]
		public event TearawayToolbarCreatedEventHandler TearawayToolbarCreated
		{
			add
			{
				base.Events.AddHandler( UltraToolbarsManager.EVENT_TEARAWAYTOOLBARCREATED, value );
			}
			remove
			{
				base.Events.RemoveHandler( UltraToolbarsManager.EVENT_TEARAWAYTOOLBARCREATED, value );
			}
		}

		#endregion TearawayToolbarCreated
		
			#region ToolbarModified

		/// <summary>
		/// ToolbarModified event occurs when a toolbar's property is modified.
		/// </summary>
		/// 
		/// <seealso cref="Infragistics.Win.UltraWinToolbars.ToolbarModifiedEventArgs"/>
		/// <seealso cref="Infragistics.Win.UltraWinToolbars.ToolbarModifiedEventHandler"/>
		[ LocalizedDescription("LD_UltraToolbarsManager_E_ToolbarModified") ]
		public event ToolbarModifiedEventHandler ToolbarModified
		{
			add
			{
				base.Events.AddHandler( UltraToolbarsManager.EVENT_TOOLBARMODIFIED, value );
			}
			remove
			{
				base.Events.RemoveHandler( UltraToolbarsManager.EVENT_TOOLBARMODIFIED, value );
			}
		}

		#endregion ToolbarModified
		
			#region ToolClick

		/// <summary>
		/// ToolClick event occurs when mouse is clicked over a tool.
		/// </summary>
		/// 
		/// <seealso cref="Infragistics.Win.UltraWinToolbars.ToolClickEventArgs"/>
		/// <seealso cref="Infragistics.Win.UltraWinToolbars.ToolClickEventHandler"/>
		[ LocalizedDescription("LD_UltraToolbarsManager_E_ToolClick") ]
		public event ToolClickEventHandler ToolClick
		{
			add
			{
				base.Events.AddHandler( UltraToolbarsManager.EVENT_TOOLCLICK, value );
			}
			remove
			{
				base.Events.RemoveHandler( UltraToolbarsManager.EVENT_TOOLCLICK, value );
			}
		}

		#endregion ToolClick
		
			#region ToolDoubleClick

		/// <summary>
		/// ToolDoubleClick event occurs when a tool is double clicked. There's one special case where the double click is fired regardless of where you double click.
		/// </summary>
		/// 
		/// <seealso cref="Infragistics.Win.UltraWinToolbars.ToolEventArgs"/>
		/// <seealso cref="Infragistics.Win.UltraWinToolbars.ToolEventHandler"/>
		[ LocalizedDescription("LD_UltraToolbarsManager_E_ToolDoubleClick") ]
		public event ToolEventHandler ToolDoubleClick
		{
			add
			{
				base.Events.AddHandler( UltraToolbarsManager.EVENT_TOOLDOUBLECLICK, value );
			}
			remove
			{
				base.Events.RemoveHandler( UltraToolbarsManager.EVENT_TOOLDOUBLECLICK, value );
			}
		}

		#endregion ToolDoubleClick
		
			#region ToolKeyDown

		/// <summary>
		/// ToolKeyDown event occurs when a key is pressed down while a tool is the active tool and has focus.
		/// </summary>
		/// 
		/// <seealso cref="Infragistics.Win.UltraWinToolbars.ToolKeyEventArgs"/>
		/// <seealso cref="Infragistics.Win.UltraWinToolbars.ToolKeyEventHandler"/>
		[ LocalizedDescription("LD_UltraToolbarsManager_E_ToolKeyDown") ]
		public event ToolKeyEventHandler ToolKeyDown
		{
			add
			{
				base.Events.AddHandler( UltraToolbarsManager.EVENT_TOOLKEYDOWN, value );
			}
			remove
			{
				base.Events.RemoveHandler( UltraToolbarsManager.EVENT_TOOLKEYDOWN, value );
			}
		}

		#endregion ToolKeyDown
		
			#region ToolKeyPress

		/// <summary>
		/// ToolKeyPress event occurs when a key is pressed while a tool is the active tool and has focus.
		/// </summary>
		/// 
		/// <seealso cref="Infragistics.Win.UltraWinToolbars.ToolKeyPressEventArgs"/>
		/// <seealso cref="Infragistics.Win.UltraWinToolbars.ToolKeyPressEventHandler"/>
		[ LocalizedDescription("LD_UltraToolbarsManager_E_ToolKeyPress") ]
		public event ToolKeyPressEventHandler ToolKeyPress
		{
			add
			{
				base.Events.AddHandler( UltraToolbarsManager.EVENT_TOOLKEYPRESS, value );
			}
			remove
			{
				base.Events.RemoveHandler( UltraToolbarsManager.EVENT_TOOLKEYPRESS, value );
			}
		}

		#endregion ToolKeyPress
		
			#region ToolKeyUp

		/// <summary>
		/// ToolKeyUp event occurs when a key is released while a tool is the active tool and has focus.
		/// </summary>
		/// 
		/// <seealso cref="Infragistics.Win.UltraWinToolbars.ToolKeyEventArgs"/>
		/// <seealso cref="Infragistics.Win.UltraWinToolbars.ToolKeyEventHandler"/>
		[ LocalizedDescription("LD_UltraToolbarsManager_E_ToolKeyUp") ]
		public event ToolKeyEventHandler ToolKeyUp
		{
			add
			{
				base.Events.AddHandler( UltraToolbarsManager.EVENT_TOOLKEYUP, value );
			}
			remove
			{
				base.Events.RemoveHandler( UltraToolbarsManager.EVENT_TOOLKEYUP, value );
			}
		}

		#endregion ToolKeyUp
		
			#region ToolValueChanged

		/// <summary>
		/// ToolValueChanged event occurs when the value of a tool has changed.
		/// </summary>
		/// 
		/// <seealso cref="Infragistics.Win.UltraWinToolbars.ToolEventArgs"/>
		/// <seealso cref="Infragistics.Win.UltraWinToolbars.ToolEventHandler"/>
		[ LocalizedDescription("LD_UltraToolbarsManager_E_ToolValueChanged") ]
		public event ToolEventHandler ToolValueChanged
		{
			add
			{
				base.Events.AddHandler( UltraToolbarsManager.EVENT_TOOLVALUECHANGED, value );
			}
			remove
			{
				base.Events.RemoveHandler( UltraToolbarsManager.EVENT_TOOLVALUECHANGED, value );
			}
		}

		#endregion ToolValueChanged

		#endregion // Events

		#region Design time/RunTime Properties Support

			#region About

		/// <summary>
		/// Displays the 'About' dialog, which shows the copyright and version information.
		/// </summary>
		/// 
		/// <seealso cref="InitializeLayout"/>
		[ DesignOnly(true) ,
		  EditorBrowsable(EditorBrowsableState.Never) ,
		  DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden) ,
		  Editor(typeof(AboutDialogEditor), typeof(System.Drawing.Design.UITypeEditor)) ,
		  LocalizedDescription("LD_UltraToolbarsManager_P_About") ,
		  LocalizedCategory("LC_Design") ,
		  ParenthesizePropertyName(true)
		]
		public object About
		{
			get
			{
				return null;
			}
		}

			#endregion // About			
            
            #region Implementation of IUltraLicensedComponent

        /// <summary> 
        /// Reference to the license for this component
        /// </summary>
        Infragistics.Shared.UltraLicense Infragistics.Shared.IUltraLicensedComponent.License
        {
            get { return this.license; } 
        }

            #endregion // Implementation of IUltraLicensedComponent

		#endregion 
		
		#region ChangeControlsEnabledState

		/// <summary>
		/// Called when the 'Enabled' flags of the controls are changed.
		/// </summary>
		/// 
		/// <seealso cref="ChangeControlsVisibleState"/>
		protected override void ChangeControlsEnabledState()
		{ 
			// sync the controls that we are holding on to with the enabled state
			//
			this.SyncAssociatedObjectsEnabledState();
		}

		#endregion ChangeControlsEnabledState
		
		#region ChangeControlsVisibleState

		/// <summary>
		/// Called when the 'Visible' flags of the controls may have been changed.
		/// </summary>
		/// 
		/// <seealso cref="ChangeControlsEnabledState"/>
		protected override void ChangeControlsVisibleState()
		{
			// sync the controls that we are holding on to with the visible state
			//
			this.SyncAssociatedObjectsVisibleState();
		}

		#endregion ChangeControlsVisibleState
		
	
		#region DirtyChildElements

		/// <summary>
		/// Marks the Manager's child elements as dirty so they can be resynchronized with their objects.
		/// </summary>
		protected override void DirtyChildElements()
		{
			if ( this.dockWithinContainer == null || this.IsUpdating )
				return;

			// dirty each of the dock areas
			//
			for ( int i = 0; i < 4; i++ )
			{
				if ( this.dockAreas[i] != null )
					this.dockAreas[i].DirtyChildElements( );
			}

			// dirty the floating windows
			if ( this.floatingWindows != null )
			{
				foreach(FloatingToolbarWindowBase floatingWindow in this.floatingWindows )
					floatingWindow.DirtyChildElements( );
			}

			// Mark our child popup elements as dirty so they get ready for the new settings.
			// This is for supporting changing the merge type of an already popped up
			// popup tools.
			//
			// ----------------------------------------------------------------------------
			foreach ( PopupControlBase popupCtrl in this.PopupControls )
			{
				if ( null != popupCtrl && null != popupCtrl.ControlElement )
				{
					popupCtrl.MenuAgent.RecalculateDropdownSize( );
					popupCtrl.ControlElement.DirtyChildElements( );

					// Also dirty the element of the dock area hosted in the popup so the popup
					// recreates its element heirarchy according to the current settings such
					// as MergeType.
					//
					if ( popupCtrl.Controls.Count > 0
						&& popupCtrl.Controls[0].GetType( ) == typeof( UltraToolbarsDockArea ) )
						((UltraToolbarsDockArea)popupCtrl.Controls[0]).ControlElement.DirtyChildElements();
				}
			}
			// ----------------------------------------------------------------------------
		}

		#endregion DirtyChildElements
		
		#region Dispose

		/// <summary>
		/// Frees resources associated with the UltraToolbarsManager.
		/// </summary>
		/// 
		/// <param name="disposing"></param>
		protected override void Dispose( bool disposing )
		{
			if ( disposing )
			{
                this.DropdownCloseupManager.Dispose();

				// The timer that fades the floating toolbars leaks. Free the timer.
				//
				
				if ( null != this.floatingToolbarFadeTimer )
				{
					this.floatingToolbarFadeTimer.Enabled = false;
					this.floatingToolbarFadeTimer.Tick -= new System.EventHandler( this.OnFloatingToolbarFadeTimer );
					this.floatingToolbarFadeTimer.Dispose( );
					this.floatingToolbarFadeTimer = null;
				}

				this.SetNonManagedActiveMdiChildForm( null );

				// remove the messagefilter from the application
				//
				this.RemoveMessageFilter( );

				// Deactivate any non-managed mdi subclassers
				//
				try
				{
					SecurityPermission sPerm = new SecurityPermission( SecurityPermissionFlag.UnmanagedCode );
					sPerm.Assert( );			
					this.DeactivateMdiSubClassers( );
					CodeAccessPermission.RevertAssert( );
				}
				catch ( Exception )
				{
				}

				// Assert the UI permission while unhooking the user preference notifications
				try
				{
					UIPermission uiPerm = new UIPermission( UIPermissionWindow.AllWindows );
					uiPerm.Assert( );			
					this.DisposeUserPrefChanged();
					CodeAccessPermission.RevertAssert( );
				}
				catch
				{
				}

				// We should get rid of the context menus we have created thus far.
				//
				if ( null != this.contextMenuUltras )
				{
					System.Collections.IDictionaryEnumerator enumerator = this.contextMenuUltras.GetEnumerator( );
					while ( enumerator.MoveNext( ) )
					{
						DictionaryEntry entry = (DictionaryEntry)enumerator.Current;
						if ( entry.Value is ContextMenuUltraData )
						{
							// We need to call dispose on the menu so that it removes any 
							// itself from ContextMenu.s_hWndToContextMenu so we can reuse
							// the hwnd for another menu. We also probably want to remove
							// the popup handler.
							//
							ContextMenu tempMenu = ((ContextMenuUltraData)entry.Value).Menu;

							if (tempMenu != null)
							{
								tempMenu.Popup -= new EventHandler(this.OnContextMenuPopup);
								tempMenu.Dispose();
							}
						}						
					}

					this.contextMenuUltras.Clear( );
					this.contextMenuUltras = null;
				}

				// Dispose of the toolbarListMenuAgent.
				//
				if ( null != this.toolbarListMenuAgent )
				{
					this.toolbarListMenuAgent.Dispose( );
					this.toolbarListMenuAgent = null;
				}

				// Free the cached bitmaps to prevent memory leaks
				//
				this.ClearBitmapCache();

                if (this.textEditor != null)
                {
                    this.UnhookEditorEvents(this.textEditor);
                    this.textEditor.Dispose();

                    // Since we have removed the event delegate that holds a reference to us,
                    // we don't need to hold on to the reference any more. 
                    //
                    this.textEditor = null;
                }

                if (this.editorWithCombo != null)
                {
                    this.UnhookEditorEvents(this.editorWithCombo);
                    this.editorWithCombo.Dispose();

                    // Since we have removed the event delegate that holds a reference to us,
                    // we don't need to hold on to the reference any more.
                    //
                    this.editorWithCombo = null;
                }

                if (this.fontEditor != null)
                {
                    this.UnhookEditorEvents(this.fontEditor);
                    this.fontEditor.Dispose();

                    // Since we have removed the event delegate that holds a reference to us,
                    // we don't need to hold on to the reference any more.
                    //
                    this.fontEditor = null;
                } 

				if (this.toolTip != null)
				{
					this.toolTip.Dispose();
					this.toolTip = null;
				}

				// Free the timer that is used to decide if we should display a tooltip
				if ( this.toolTipDisplayModeDelayTimer != null )
				{
					this.toolTipDisplayModeDelayTimer.Enabled = false;
					this.toolTipDisplayModeDelayTimer.Tick -= new System.EventHandler( this.ToolTipDisplayModeDelayTimerExpired );
					this.toolTipDisplayModeDelayTimer.Dispose( );
					this.toolTipDisplayModeDelayTimer = null;
				}

                
                // remove the delegate we added as we don't want to have a memory leak
                UnhookFormEvents( ); 
				this.UnhookComponentChangeService();

				// If we created a dockWithin for this form destroy it
				//
				if ( null != this.dockWithinContainer )
				{
					this.UnregisterDockWithinContainer( );
					this.dockWithinContainer = null;
				}

				// Make sure we destroy our floating windows
				//
				this.DestroyFloatingWindows();

				// free any cursors
				//
				if (this.customizeToolCopyCursor != null)
				{
					this.customizeToolCopyCursor.Dispose();
					this.customizeToolCopyCursor = null;
				}

				if (this.customizeToolMoveCursor != null)
				{
					this.customizeToolMoveCursor.Dispose();
					this.customizeToolMoveCursor = null;
				}

				if (this.customizeToolNoDropCursor != null)
				{
					this.customizeToolNoDropCursor.Dispose();
					this.customizeToolNoDropCursor = null;
				}

				if (this.customizeToolResizeCursorEW != null)
				{
					this.customizeToolResizeCursorEW.Dispose();
					this.customizeToolResizeCursorEW = null;
				}

				if (this.customizeToolResizeCursorNS != null)
				{
					this.customizeToolResizeCursorNS.Dispose();
					this.customizeToolResizeCursorNS = null;
				}

				if (this.systemMenuImage != null )
				{
					this.systemMenuImage.Dispose();
					this.systemMenuImage = null;
				}

				if ( this.systemMenuImageStream != null )
				{
					this.systemMenuImageStream.Close( );
					this.systemMenuImageStream = null;
				}

				
				// Unhook the TransactionClosed event.
				//
                if (this.designerHostTransactionCloseHooked)
				{
					IDesignerHost designerHost = this.DesignerHost;
					if ( null != designerHost )
						designerHost.TransactionClosed -= new DesignerTransactionCloseEventHandler( this.OnDesignerHostTransactionClose );
				}

				XPThemes.ThemeChanged -= new EventHandler(this.OnThemeChanged);

				if(this.menuExpandButton2003 != null)
				{
					this.menuExpandButton2003.Dispose();
					this.menuExpandButton2003 = null;
				}
			}

			base.Dispose( disposing );
		}

		#endregion Dispose

		#region EndUpdate

		/// <summary>
		/// Overridden. Resumes painting of controls after an update has been completed and marks the child elements as dirty.
		/// </summary>
		/// 
		/// <seealso cref="BeginUpdate"/>
		public override void EndUpdate()
		{
			base.EndUpdate ();

			// dirty any child descendants that we have
			this.DirtyChildElements();
		}

		#endregion EndUpdate

		#region InvalidateControls

		/// <summary>
		/// Marks the control's child elements as dirty so they can be resynchronized with their objects.
		/// </summary>
		protected override void InvalidateControls()
		{
			if ( null == this.dockWithinContainer )
				return;
            
			// Call invalidate on all dockareas instead of dirtying child elements because
			// we need to resynchronize the dock area since the ultra toolbars manager
			// maybe out of synch with the dock area.
			//
            for ( int i =0;i< 4;i++ )
			{
				if ( this.dockAreas[i] != null )
					this.dockAreas[i].Invalidate();
			}

			// resynch the floating dockareas as well
			if ( this.floatingWindows != null)
			{
				foreach(FloatingToolbarWindowBase floatingWindow in this.floatingWindows )
				{
					floatingWindow.DockArea.Invalidate();
				}
			}
		}

		#endregion InvalidateControls
		
		#region OnMouseEnterElement

		/// <summary>
        /// Overridden. Called after a mouse move causes the mouse to enter an element. Fires a 'MouseEnterElement' to all children from the root managed element.
		/// </summary>
		/// <param name="e">A UIElementEventArgs that contains the event data.</param>
		protected override void OnMouseEnterElement(UIElementEventArgs e)
		{
			// Workaround for Control's MouseEnter/Down, Up../Leave bug
			// (See explanation in CanFireEvent method)
			if (!this.EventManager.CanFireEvent(ToolbarEventIds.MouseEnterElement))
				return;

			// Set the _inProgress flag so OnLostFocus event doesn't dirty the tool's appearance when the
			// focus returns. 
			//
			this.EventManager.IncrementInProgress( ToolbarEventIds.MouseEnterElement );

			try
			{
				// Call the base class version of the method
				base.OnMouseEnterElement(e);
			}
			catch (Exception)
			{
				this.EventManager.DecrementInProgress( ToolbarEventIds.MouseEnterElement );
				throw;
			}
			// We should decrement in the non-exception fall-through scenario.
			//
			this.EventManager.DecrementInProgress( ToolbarEventIds.MouseEnterElement );
		}

		#endregion OnMouseEnterElement
		
		#region OnMouseLeaveElement

		/// <summary>
        /// Overridden. Called after a mouse move causes the mouse to leave an element. Fires a 'MouseLeaveElement' to all children from the root managed element.
		/// </summary>
		/// <param name="e">A UIElementEventArgs that contains the event data.</param>
		protected override void OnMouseLeaveElement(UIElementEventArgs e)
		{
			// Workaround for Control's MouseEnter/Down, Up../Leave bug
			// (See explanation in CanFireEvent method)
			if (!this.EventManager.CanFireEvent(ToolbarEventIds.MouseLeaveElement))
				return;

			// Set the _inProgress flag so OnLostFocus event doesn't dirty the tool's appearance when the
			// focus returns. 
			//
			this.EventManager.IncrementInProgress( ToolbarEventIds.MouseLeaveElement );

			try
			{
				// Call the base class version of the method
				base.OnMouseLeaveElement( e );
			}
			catch ( Exception )
			{
				this.EventManager.DecrementInProgress( ToolbarEventIds.MouseLeaveElement );
				throw;
			}
			// We should decrement in the non-exception fall-through scenario.
			//
			this.EventManager.DecrementInProgress( ToolbarEventIds.MouseLeaveElement );
		}

		#endregion OnMouseLeaveElement

		#region OnPropChange

		/// <summary>
		/// Overridden. Called to notify that a property has changed.
		/// </summary>
		/// <param name="e"></param>
		protected override void OnPropertyChanged(PropertyChangedEventArgs e)
		{
			// Invalidate all objects that use the source if the source is 'this'
			if ( e.ChangeInfo.Source == this )
			{
				if ( e.ChangeInfo.PropId is PropertyIds )
				{
					// Increment the settingsSequence. This is used when we have to store the resolved values
					// on various objects which depends on certain properties of the manager.
					//
					if ( this.settingsSequence < int.MaxValue - 1 )
						this.settingsSequence++;
					else
						this.settingsSequence = 1;

					switch ( (PropertyIds)e.ChangeInfo.PropId )
					{
						// Font and fontsize changes won't be reflected to the DockArea when switching 
						// from Office Style to Toolbars Style. By calling the DirtyChildElements method,
						// we dirty the dock area elements so they are re-created when the style changes.
						//
						case PropertyIds.Enabled:
						case PropertyIds.DockAreaAppearance:
						case PropertyIds.DockAreaVerticalAppearance:
						case PropertyIds.LockToolbars:
						case PropertyIds.Appearance:
						case PropertyIds.Style:
						case PropertyIds.UseLargeImagesOnToolbar:
						case PropertyIds.ToolbarSettings:
						case PropertyIds.GrabHandleStyle:
						case PropertyIds.ShowQuickCustomizeButton:
						case PropertyIds.ImageTransparentColor:
						{
							this.ForceExitEditMode( );
							this.DirtyChildElements( );
							break;
						}
					}
				}
				else if ( e.ChangeInfo.PropId is UltraControlPropIds )
				{
					// Dirty the child elements so they are regenerated the
					// next time they are needed
					this.DirtyChildElements();
				}
			}

			base.OnPropertyChanged(e);
		}

		#endregion OnPropChange
		
		#region Site

        /// <summary>
		/// Gets or sets the <see cref="ISite"/> of the control.
		/// </summary>            
		/// <value>The <see cref="T:ISite"/> object that represents a control's placement and identity within its <see cref="T:IContainer"/>, if any. This value can be a null reference (Nothing in Visual Basic) even when the component is sited. This can occur because <see cref="T:IComponent"/> does not require a <see cref="T:ISite"/> to be set in order for a component to be added or removed from a container.  </value>
		[ EditorBrowsable(EditorBrowsableState.Advanced) ]
		public override System.ComponentModel.ISite Site
		{
			get
			{
				return base.Site;
			}
			set
			{
				if ( value == null )
				{
					this.UnhookComponentChangeService( );

					// If we created a dockWithin for this form destroy it
					//
					this.UnregisterDockWithinContainer( );
				}

				base.Site = value;

				if ( value != null && value.DesignMode )
				{
					IDesignerHost designer = value.GetService( typeof( IDesignerHost ) ) as IDesignerHost;

					// If the manager is added to the container after the control has been loaded,
					// call DirtyChildElements() which will cause DirtyMetrics to be called on
					// all the tools, which in turn will use the ToolbarsManager property, which would
					// be set by then, to resolve the ImageList property.
					// 
					if ( null != designer && ! designer.Loading )
					{
						if ( null != designer.Container && designer.Container.Components.Count > 0 )
						{
							ContainerControl container = designer.Container.Components[0] as ContainerControl;
							if ( null != container )
							{
								container.BeginInvoke( new MethodInvoker( this.OnManagerAddedAfterLoad ) );
							}
						}
					}
				}
			}
		}

		#endregion Site

		#region ActiveMdiChildManager

		/// <summary>
		/// Returns or sets the active mdi child manager.
		/// </summary>
		/// 
		/// <seealso cref="MdiMergeable"/>
		/// <seealso cref="MdiParentManager">UltraToolbarsManager.MdiParentManager Property</seealso>
		/// <seealso cref="IsMdiMerged"/>
		[ Browsable(false) ,
		  DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden) ]
		public UltraToolbarsManager ActiveMdiChildManager
		{
			get
			{
				return this.activeMdiChildManager;
			}
			set
			{
				// First check if the specified manager is this manager itself and if so
				// throw an exception.
				//
				if ( this == value )
					throw new InvalidOperationException( SR.GetString( "LE_V2_Exception_119" ) );

				if ( this.MdiMergeable )
					throw new InvalidOperationException( SR.GetString( "LE_V2_Exception_118" ) );

				if ( null != value && value.MdiMergeable )
					throw new InvalidOperationException( SR.GetString( "LE_V2_Exception_118" ) );	

				this.SetRedraw( false );

				try
				{
					// Do the work
					//
					// The preventUnpopOut parameter distinguishes whether the call is coming
					// from us, in which case we don't want to unpopout the mdi children, or
					// from the user setting this property, in which case we need to unpopout
					// the mdi children.
					//
					this.InternalSetActiveMdiChildManager( value, false );
				}
				finally
				{
					this.SetRedraw( true );					
				}
			}
		}

		#endregion ActiveMdiChildManager

		#region ActiveTool

		/// <summary>
		/// Gets or sets the tool that is in an active state.
		/// </summary>
		/// 
		/// <remarks><p class="body">Returns the active tool if one exists otherwise returns a null reference (Nothing in Visual Basic). Setting this property allows activation of a tool in code. You can set this property with a tool from another manager as well which will dirty both managers appropriately. You can only set the ActiveTool property to a root tool i.e. when the IsRootTool property returns true. Also tools associated with MDI child managers are <b>not</b> part of this managers tool collection and therefore cannot be activated through this property.</p>
		/// <p class="note"><b>Note:</b> If you activate a popup tool in code then the popup will get displayed if the tool is a Menu or an opened combo tool.</p>
		/// <p class="body">If you activate a tool in code using this property and the IgnoreActiveToolActivateEventCancel is set to false then any cancelation of the BeforeToolActivate event will prevent this property from being set.</p></remarks>
		/// 
		/// <exception cref="System.ArgumentException">If the tool is not a root tool.</exception>
		/// 
		/// <seealso cref="Infragistics.Win.UltraWinToolbars.ToolInstanceProps.IgnoreActiveToolActivateEventCancel"/>
		/// <seealso cref="Infragistics.Win.UltraWinToolbars.ToolInstanceProps.EventWhenActivated"/>
		/// <seealso cref="ToolBase.IsRootTool"/>
		[ Browsable(false) ,
		  DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden) ]
		public ToolBase ActiveTool
		{
			get
			{
				// Get the ActiveTool from the parent manager.
				//
				if ( null != this.MdiParentManager && this.IsMdiMerged )
					return this.MdiParentManager.ActiveTool;
				
				return this.activeTool;
			}
			set
			{
				// Activate the tool on the parent manager.
				//
				if ( null != this.MdiParentManager && this.IsMdiMerged )
				{
					this.MdiParentManager.ActiveTool = value;
					return;
				}

				if ( this.activeTool != value )
				{
					if ( null != value )
					{
						// If the tool is a popup child, then activate its root tool as well. This allows to
						// activate combobox child tool and show the popup.
						//
						if ( null != value.AttachedParentTool 
							&& value.AttachedParentTool.ToolbarsManager == this )
						{
							// Activate the attached parent tool's root else we could end up 
							// activating an unbound tool. So use ActiveTool property instead
							// of InternalSetActiveTool.
							//
							this.ActiveTool = value.AttachedParentTool;
							return;
						}

						// make sure the tool is ours
						//
						if ( value.ToolbarsManager != this )
							throw new ArgumentException( SR.GetString("LE_V2_Exception_96") );

						// Only tool instances, not root tools, can be set as the active tool.
						//
						if ( value.IsRootTool || null == value.InstanceProps )
							throw new ArgumentException( SR.GetString( "LE_V2_Exception_114" ) );

						// make sure the tool has an element
						//
						if ( value.UIElement == null )
							throw new ArgumentException( SR.GetString("LE_V2_Exception_50") );

						if ( value.OwningToolbar != this.toolbarWithCapture )
							this.toolbarWithCapture = null;
					}

					this.InternalSetActiveTool( value, null != value, true );
				}
			}
		}

		#endregion ActiveTool

		#region AlwaysShowFullMenus

		/// <summary>
		/// Indicates whether full menus should always be displayed.
		/// </summary>
		/// <remarks>
		/// <p class="body">If the LargeUIFontName is set then corresponding menu items on menus will appear larger, since a larget font is being used. To allocate more space for these menu items set the AlawaysShowFullMenus property of the UltraToolbarsManager to <b>true</b>.</p>
		/// </remarks>
		[ LocalizedCategory("LC_Behavior") ,
		  LocalizedDescription("LD_UltraToolbarsManager_P_AlwaysShowFullMenus") ]
		public bool AlwaysShowFullMenus
		{
			get
			{
				return this.alwaysShowFullMenus;	
			}
			set
			{
				if ( value != this.alwaysShowFullMenus )
				{
					this.alwaysShowFullMenus = value;
					this.NotifyPropChange( PropertyIds.AlwaysShowFullMenus );
				}	
			}
		}

		/// <summary>
		/// Resets the property back to the default value.
		/// </summary>
		[ EditorBrowsable(EditorBrowsableState.Advanced) ]
		public void ResetAlwaysShowFullMenus( )
		{
			this.AlwaysShowFullMenus = false;
		}
 
		#endregion AlwaysShowFullMenus
		
		#region Appearance

		/// <summary>
		/// The appearance associated with the toolbars manager.
		/// </summary>
		/// <remarks>
		/// <p class="body">The Appearance object is a collection of property settings that are applied toolbars and popups maintained by the control.</p>
		/// </remarks>
		[ LocalizedCategory("LC_Appearance") ,
		  DesignerSerializationVisibility(DesignerSerializationVisibility.Visible) ,
		  LocalizedDescription("LD_UltraToolbarsManager_P_Appearance") ]
		public AppearanceBase Appearance
		{
			get
			{
				if ( this.appearanceHolder == null )
				{
					this.appearanceHolder = new AppearanceHolder();
					this.appearanceHolder.SubObjectPropChanged += this.SubObjectPropChangeHandler;
				}

				this.appearanceHolder.Collection = this.Appearances;
				return this.appearanceHolder.Appearance;
			}
			set
			{
				if ( this.appearanceHolder == null || 
					!this.appearanceHolder.HasAppearance || 
					value != this.appearanceHolder.Appearance )
				{
					if ( this.appearanceHolder == null )
					{
						this.appearanceHolder = new AppearanceHolder();
						this.appearanceHolder.SubObjectPropChanged += this.SubObjectPropChangeHandler;
					}
					this.appearanceHolder.Collection = this.Appearances;
					this.appearanceHolder.Appearance = value;
					this.NotifyPropChange( PropertyIds.Appearance );
				}
			}
		}

		/// <summary>
		/// Indicates whether a custom Appearance object has been created.
		/// </summary>
		[ Browsable(false) ,
		  DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden) ]
		public bool HasAppearance
		{ 
			get
			{
				return this.appearanceHolder != null && 
					this.appearanceHolder.HasAppearance;
			}
		}

		/// <summary>
		/// Returns true if the object has one or more properties that  have been modified.
		/// </summary>
		/// <returns>True if the Appearance has been modified.</returns>
		protected bool ShouldSerializeAppearance()
		{ 
			return this.HasAppearance && 
				this.appearanceHolder.ShouldSerialize();
		}


		/// <summary>
		/// Resets the Appearance back to its default state.
		/// </summary>
		[ EditorBrowsable(EditorBrowsableState.Advanced) ]
		public void ResetAppearance( )
		{ 
			// Only reset if we have created an Appearance object
			//
			if ( this.HasAppearance )
			{ 
				this.appearanceHolder.Reset();
				this.NotifyPropChange( PropertyIds.Appearance );
			}
		}
 
		#endregion Appearance
		
		#region Appearances

		/// <summary>
		/// The collection of named appearances for the control.
		/// </summary>
		/// 
		/// <seealso cref="Infragistics.Win.AppearanceEditorAttribute"/>
		[ LocalizedCategory("LC_Appearance") ,
		  DesignerSerializationVisibility(DesignerSerializationVisibility.Content) ,
		  LocalizedDescription("LD_UltraToolbarsManager_P_Appearances") ]
		public AppearancesCollection Appearances
		{
			get
			{
				if ( this.appearances == null )
				{
					this.appearances = new AppearancesCollection( this );
											
					// hook the collection's sub object chage notifications
					this.appearances.SubObjectPropChanged += this.SubObjectPropChangeHandler;
				}

				return this.appearances;
			}
			set
			{
				if ( value != this.appearances )
				{
					// unhook the old collection's sub object change notifications
					if ( this.appearances != null )
						this.appearances.SubObjectPropChanged -= new SubObjectPropChangeEventHandler(this.SubObjectPropChangeHandler);

					this.appearances = value;

					// hook the new collection's sub object chage notifications
					if ( this.appearances != null )
						this.appearances.SubObjectPropChanged += this.SubObjectPropChangeHandler;
				}
			}
		}

		/// <summary>
		/// Returns True if the Appearances collection should be serialized.
		/// </summary>
		/// <returns></returns>
		[ EditorBrowsable(EditorBrowsableState.Never) ]
		protected bool ShouldSerializeAppearances()
		{ 
			if ( null != this.appearances && this.appearances.Count > 0 )
				return true;
			
			return false;
		}

		/// <summary>
		/// Resets the Appearances collection back to its default state.
		/// </summary>
		[ EditorBrowsable(EditorBrowsableState.Never) ]
		public virtual void ResetAppearances( )
		{ 
			// Only reset if we have created an Appearances collection
			//
			if ( null != this.appearances )
			{
				this.appearances.SubObjectPropChanged -= new SubObjectPropChangeEventHandler( this.SubObjectPropChangeHandler );
				this.appearances = null;
			}
		}
 
		#endregion Appearances

		#region DockAreaAppearance

		/// <summary>
		/// The appearance associated with the Toolbars Manager's horizontal dock areas.
		/// </summary>
		/// <remarks>
		/// <p class="body">The Appearance object is a collection of property settings that are applied the dock areas maintained by the manager.</p>
		/// </remarks>
		[ LocalizedCategory("LC_Appearance") ,
		  DesignerSerializationVisibility(DesignerSerializationVisibility.Visible) ,
		  LocalizedDescription("LD_UltraToolbarsManager_P_DockAreaAppearance") ]
		public AppearanceBase DockAreaAppearance
		{
			get
			{
				if ( this.dockAreaAppearanceHolder == null )
				{
					this.dockAreaAppearanceHolder = new AppearanceHolder();
					this.dockAreaAppearanceHolder.SubObjectPropChanged += this.SubObjectPropChangeHandler;
				}

				this.dockAreaAppearanceHolder.Collection = this.Appearances;
				return this.dockAreaAppearanceHolder.Appearance;
			}
			set
			{
				if ( this.dockAreaAppearanceHolder == null || 
					!this.dockAreaAppearanceHolder.HasAppearance || 
					value != this.dockAreaAppearanceHolder.Appearance )
				{
					if ( this.dockAreaAppearanceHolder == null )
					{
						this.dockAreaAppearanceHolder = new AppearanceHolder();
						this.dockAreaAppearanceHolder.SubObjectPropChanged += this.SubObjectPropChangeHandler;
					}
					this.dockAreaAppearanceHolder.Collection = this.Appearances;
					this.dockAreaAppearanceHolder.Appearance = value;
					this.NotifyPropChange( PropertyIds.DockAreaAppearance );
				}
			}
		}

		/// <summary>
		/// Indicates whether a custom DockAreaAppearance object has been created.
		/// </summary>
		[ Browsable(false) ,
		  DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden) ]
		public bool HasDockAreaAppearance
		{ 
			get
			{
				return this.dockAreaAppearanceHolder != null && 
					this.dockAreaAppearanceHolder.HasAppearance;
			}
		}

		/// <summary>
		/// Returns true if the DockAreaAppearance has been modified.
		/// </summary>
		/// <returns>True if the Appearance has been modified.</returns>
		protected bool ShouldSerializeDockAreaAppearance()
		{ 
			return this.HasDockAreaAppearance && 
				this.dockAreaAppearanceHolder.ShouldSerialize();
		}


		/// <summary>
		/// Resets the DockAreaAppearance back to its default state.
		/// </summary>
		[ EditorBrowsable(EditorBrowsableState.Advanced) ]
		public void ResetDockAreaAppearance( )
		{ 
			// Only reset if we have created an Appearance object
			//
			if ( this.HasDockAreaAppearance )
			{ 
				this.dockAreaAppearanceHolder.Reset();
				this.NotifyPropChange( PropertyIds.DockAreaAppearance );
			}
		}
 
		#endregion DockAreaAppearance

		#region DockAreaVerticalAppearance

		/// <summary>
		/// The appearance associated with the Toolbars Manager's vertical dock areas.
		/// </summary>
		/// <remarks>
		/// <p class="body">The Appearance object is a collection of property settings that are applied the dock areas maintained by the manager.</p>
		/// </remarks>
		[ LocalizedCategory("LC_Appearance") ,
		  DesignerSerializationVisibility(DesignerSerializationVisibility.Visible) ,
		  LocalizedDescription("LD_UltraToolbarsManager_P_DockAreaVerticalAppearance") ]
		public AppearanceBase DockAreaVerticalAppearance
		{
			get
			{
				if ( this.dockAreaVerticalAppearanceHolder == null )
				{
					this.dockAreaVerticalAppearanceHolder = new AppearanceHolder();
					this.dockAreaVerticalAppearanceHolder.SubObjectPropChanged += this.SubObjectPropChangeHandler;
				}

				this.dockAreaVerticalAppearanceHolder.Collection = this.Appearances;
				return this.dockAreaVerticalAppearanceHolder.Appearance;
			}
			set
			{
				if ( this.dockAreaVerticalAppearanceHolder == null || 
					!this.dockAreaVerticalAppearanceHolder.HasAppearance || 
					value != this.dockAreaVerticalAppearanceHolder.Appearance )
				{
					if ( this.dockAreaVerticalAppearanceHolder == null )
					{
						this.dockAreaVerticalAppearanceHolder = new AppearanceHolder();
						this.dockAreaVerticalAppearanceHolder.SubObjectPropChanged += this.SubObjectPropChangeHandler;
					}
					this.dockAreaVerticalAppearanceHolder.Collection = this.Appearances;
					this.dockAreaVerticalAppearanceHolder.Appearance = value;
					this.NotifyPropChange( PropertyIds.DockAreaVerticalAppearance );
				}
			}
		}

		/// <summary>
		/// Indicates whether a custom DockAreaVerticalAppearance object has been created.
		/// </summary>
		[ Browsable(false) ,
		  DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden) ]
		public bool HasDockAreaVerticalAppearance
		{ 
			get
			{
				return this.dockAreaVerticalAppearanceHolder != null && 
					this.dockAreaVerticalAppearanceHolder.HasAppearance;
			}
		}

		/// <summary>
		/// Returns true if the DockAreaVerticalAppearance has been modified.
		/// </summary>
		/// <returns>True if the Appearance has been modified.</returns>
		protected bool ShouldSerializeDockAreaVerticalAppearance()
		{ 
			return this.HasDockAreaVerticalAppearance && 
				this.dockAreaVerticalAppearanceHolder.ShouldSerialize();
		}


		/// <summary>
		/// Resets the DockAreaVerticalAppearance back to its default state.
		/// </summary>
		[ EditorBrowsable(EditorBrowsableState.Advanced) ]
		public void ResetDockAreaVerticalAppearance( )
		{ 
			// Only reset if we have created an Appearance object
			//
			if ( this.HasDockAreaVerticalAppearance )
			{ 
				this.dockAreaVerticalAppearanceHolder.Reset();
				this.NotifyPropChange( PropertyIds.DockAreaVerticalAppearance );
			}
		}
 
		#endregion DockAreaVerticalAppearance
	}

    #endregion UltraToolbarsManager
}

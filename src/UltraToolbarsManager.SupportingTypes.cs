/*
 * Supporting types for the toolbars manager. Built-in tool types are registered with a GUID and
 * display strings, and each GUID is turned back into a new tool instance. Open popups are tracked
 * in the manager's PopupControls list, which PopupOpened appends to and PopupClosed removes from,
 * so the last entry is always the most recently opened popup. Menu layout metrics are chosen by
 * toolbar style. Closeup and dropdown requests are deferred through one shared timer and handled
 * together when it fires. Small state holders carry drag hit-test results and wrap either a real
 * tool or a customize placeholder behind one interface.
 */
using System;
using System.Drawing;
using System.Drawing.Design;
using System.Collections;
using System.Runtime.InteropServices;
using System.Windows.Forms;
using System.ComponentModel;
using System.ComponentModel.Design;
using Infragistics.Shared;
using Infragistics.Win;

using Infragistics.Win.UltraWinToolbars;

namespace Infragistics.Win.UltraWinToolbars
{
	/// <summary>
	/// A MDI container control that provides unique toolbar, menu, customization and behavioral characteristics.
	/// </summary>
	public partial class UltraToolbarsManager : Infragistics.Win.UltraComponentControlManagerBase, 
		Infragistics.Shared.IUltraLicensedComponent, System.ComponentModel.ISupportInitialize,
		IToolsCollectionOwner,System.ComponentModel.IExtenderProvider, IMessageFilter, IImageListProvider
	{		
		#region Private Class ToolProvider

		/// <summary>
		/// The constructor registers every built-in type, and CreateToolInstance maps the same
		/// GUIDs back to new instances, so adding a tool type needs both a registration line and a
		/// matching branch.
		/// </summary>
		private class ToolProvider : IToolProvider
		{
			internal ToolProvider()
			{
				// Any exception stops registration at the failing call and is discarded, so the
				// types after that call stay unregistered and the constructor still completes.
				try
				{
					// register the tools that are in this file.
					UltraToolbarsManager.RegisterToolType( this, UltraToolbarsManager.BUTTON_TOOLID, SR.GetString("CustomizeToolTypeButton"), SR.GetString("CustomizeToolTypeButtonInstanceName"), false);
					UltraToolbarsManager.RegisterToolType( this, UltraToolbarsManager.COMBOBOX_TOOLID, SR.GetString("CustomizeToolTypeCombobox"), SR.GetString("CustomizeToolTypeComboboxInstanceName"), false);
					UltraToolbarsManager.RegisterToolType( this, UltraToolbarsManager.CONTROLCONTAINER_TOOLID, SR.GetString("CustomizeToolTypeControlContainer"), SR.GetString("CustomizeToolTypeControlContainerInstanceName"), false);
					UltraToolbarsManager.RegisterToolType( this, UltraToolbarsManager.FONTLIST_TOOLID, SR.GetString("CustomizeToolTypeFontList"), SR.GetString("CustomizeToolTypeFontListInstanceName"), false);
					UltraToolbarsManager.RegisterToolType( this, UltraToolbarsManager.LABEL_TOOLID, SR.GetString("CustomizeToolTypeLabel"), SR.GetString("CustomizeToolTypeLabelInstanceName"), false);
					UltraToolbarsManager.RegisterToolType( this, UltraToolbarsManager.LIST_TOOLID, SR.GetString("CustomizeToolTypeList"), SR.GetString("CustomizeToolTypeListInstanceName"), false);
					UltraToolbarsManager.RegisterToolType( this, UltraToolbarsManager.MDIWINDOWLIST_TOOLID, SR.GetString("CustomizeToolTypeMDIWindowList"), SR.GetString("CustomizeToolTypeMDIWindowListInstanceName"), false);
					UltraToolbarsManager.RegisterToolType( this, UltraToolbarsManager.POPUPCOLORLIST_TOOLID, SR.GetString("CustomizeToolTypePopupColorList"), SR.GetString("CustomizeToolTypePopupColorListInstanceName"), false);
					UltraToolbarsManager.RegisterToolType( this, UltraToolbarsManager.POPUPCONTROLCONTAINER_TOOLID, SR.GetString("CustomizeToolTypePopupControlContainer"), SR.GetString("CustomizeToolTypePopupControlContainerInstanceName"), false);
					UltraToolbarsManager.RegisterToolType( this, UltraToolbarsManager.POPUPMENU_TOOLID, SR.GetString("CustomizeToolTypePopupMenu"), SR.GetString("CustomizeToolTypePopupMenuInstanceName"), false);
					UltraToolbarsManager.RegisterToolType( this, UltraToolbarsManager.STATEBUTTON_TOOLID, SR.GetString("CustomizeToolTypeStateButton"), SR.GetString("CustomizeToolTypeStateButtonInstanceName"), false);
					UltraToolbarsManager.RegisterToolType( this, UltraToolbarsManager.TEXTBOX_TOOLID, SR.GetString("CustomizeToolTypeTextbox"), SR.GetString("CustomizeToolTypeTextboxInstanceName"), false);
				}
				catch (Exception)
				{
				}

			}


			/// <summary>
			/// Called with a GUID given at registration; the GUIDs are compared in turn, and the
			/// method returns a new tool carrying the given key, or null for a GUID not in this
			/// list, so callers must handle null.
			/// </summary>
			ToolBase IToolProvider.CreateToolInstance( Guid toolID, string key)
			{
				if ( toolID == UltraToolbarsManager.BUTTON_TOOLID)
					return new ButtonTool(key);
				else if ( toolID == UltraToolbarsManager.COMBOBOX_TOOLID)
					return new ComboBoxTool(key);
				else if ( toolID == UltraToolbarsManager.CONTROLCONTAINER_TOOLID)
					return new ControlContainerTool(key);
				else if ( toolID == UltraToolbarsManager.FONTLIST_TOOLID)
					return new FontListTool(key);
				else if ( toolID == UltraToolbarsManager.LABEL_TOOLID)
					return new LabelTool(key);
				else if ( toolID == UltraToolbarsManager.LIST_TOOLID)
					return new ListTool(key);
				else if ( toolID == UltraToolbarsManager.MDIWINDOWLIST_TOOLID)
					return new MdiWindowListTool(key);
				else if ( toolID == UltraToolbarsManager.POPUPCOLORLIST_TOOLID)
					return new PopupColorPickerTool(key);
				else if ( toolID == UltraToolbarsManager.POPUPCONTROLCONTAINER_TOOLID)
					return new PopupControlContainerTool(key);
				else if ( toolID == UltraToolbarsManager.POPUPMENU_TOOLID)
					return new PopupMenuTool(key);
				else if ( toolID == UltraToolbarsManager.STATEBUTTON_TOOLID)
					return new StateButtonTool(key);
				else if ( toolID == UltraToolbarsManager.TEXTBOX_TOOLID)
					return new TextBoxTool(key);
				
				// default
				return null;
			}

		}
		#endregion Private Class ToolProvider

		#region private Enum CachedBitmapIndex
		/// <summary>
		/// Named positions of the cached toolbar and menu bitmaps; NextIndex gets the implicit
		/// value 33, one past QuickCustomizeVertBumpedLarge2003, which equals the number of named
		/// entries.
		/// </summary>
		private enum CachedBitmapIndex
		{
			// basic bitmaps used for menus and toolbars
			CloseWindow				= 0,
			ChevronDownLarge		= 1,
			ChevronDownSmall        = 2,
			ChevronRightLarge       = 3,
			ChevronRightSmall       = 4,
			ArrowRightSmall         = 5,
			ArrowDownSmall          = 6,
			ArrowLeftSmall          = 7,
			ArrowUpSmall            = 8,
			ArrowRightMedium        = 9,
			ArrowDownMedium         = 10,
			ArrowLeftMedium         = 11,
			ArrowUpMedium           = 12,
			ArrowRightExtraLarge    = 13,
			ArrowDownExtraLarge     = 14,
			ArrowLeftExtraLarge     = 15,
			ArrowUpExtraLarge		= 16,
			CheckMark				= 17,
			DefaultButtonImage      = 18,
			DefaultPopupColorPicker	= 19,
			RestoreWindow			= 20,
			MinimizeWindow			= 21,
			MaximizeWindow			= 22,
			DefaultForm				= 23,
			DefaultVerticalTextboxToolImage					= 24,
			QuickCustomizeHorzSmall2003						= 25,
			QuickCustomizeVertSmall2003						= 26,
			QuickCustomizeHorzLarge2003						= 27,
			QuickCustomizeVertLarge2003						= 28,
			QuickCustomizeHorzBumpedSmall2003				= 29,
			QuickCustomizeVertBumpedSmall2003				= 30,
			QuickCustomizeHorzBumpedLarge2003				= 31,
			QuickCustomizeVertBumpedLarge2003				= 32,

			NextIndex
		}

		#endregion // CachedBitmapIndex
        
		#region enum MouseAction

		/// <summary>
		/// MouseDown is pinned to 0 and the rest follow implicitly, so MouseUp is 1, MouseMove 2
		/// and MouseDoubleClick 3.
		/// </summary>
		internal enum MouseAction
		{
			MouseDown = 0,
			MouseUp,
			MouseMove,
			MouseDoubleClick
		}
		#endregion MouseAction enum

		#region MouseHookEventHandler
		internal delegate void MouseHookEventHandler( object sender, MouseHookEventArgs e );
		#endregion
	}

	#region PopupManager

	/// <summary>
	/// Keeps the manager's PopupControls list in opening order: index 0 is the first popup opened
	/// and the last index is the popup currently on top.
	/// </summary>
	internal class PopupManager
	{
		internal PopupManager( UltraToolbarsManager toolbarsManager )
		{
			this.toolbarsManager = toolbarsManager;
		}

		/// <summary>
		/// Edit mode is ended before any popup closes; only the agent of the first popup in the
		/// list is asked to close, because the method does not loop over the rest.
		/// </summary>
		internal void CloseAllPopups()
		{
			this.toolbarsManager.ForceExitEditMode();

			if ( this.toolbarsManager.PopupControls.Count > 0 )
			{
				// The as-cast yields null for an entry that is not a PopupControlBase, and in that
				// case nothing is closed.
				PopupControlBase popupControl = this.toolbarsManager.PopupControls[0] as PopupControlBase;

				if ( popupControl != null && popupControl.MenuAgent != null )
					popupControl.MenuAgent.CloseDropDown( false );
			}
		}

		/// <summary>
		/// Must be paired with PopupClosed for the same agent, or the popup control stays in
		/// PopupControls and is treated as still open.
		/// </summary>
		internal void PopupOpened( MenuAgentBase agent, PopupToolBase popupTool )
		{
			if ( popupTool != null && popupTool.OwnerIsToolbar )
			{
				// A popup owned by a toolbar gives that toolbar capture and auto drop-down mode,
				// so neighbouring menus on the same toolbar can open as the mouse moves over them.
				this.toolbarsManager.ToolbarWithCapture = popupTool.OwningToolbar;
				popupTool.OwningToolbar.AutoDropDownMode = true;
			}

			this.toolbarsManager.PopupControls.Add( agent.PopupControl );

			// Marks the owning tool's elements dirty so they are redrawn in their open state.
			if ( popupTool != null )
				popupTool.DirtyOwnerElements();
		}

		internal void PopupClosed( MenuAgentBase agent, PopupToolBase popupTool )
		{
			this.toolbarsManager.ForceExitEditMode();

			// The Contains check makes a close for a popup that is not in the list harmless.
			if ( this.toolbarsManager.PopupControls.Contains( agent.PopupControl ) )
				this.toolbarsManager.PopupControls.Remove( agent.PopupControl );

			if ( popupTool != null )
			{
				if ( popupTool.OwnerIsToolbar )
				{
					// A popup attached to a parent tool has its capture held by the parent tool's
					// manager and toolbar, so capture is cleared there; otherwise the popup's own
					// manager is used. In both cases capture is cleared only while it still
					// belongs to the popup's toolbar, so a toolbar that has since taken capture
					// keeps it.
					if ( popupTool.AttachedParentTool != null )
					{
						UltraToolbarsManager parentManager = popupTool.AttachedParentTool.ToolbarsManager;

						if ( parentManager.ToolbarWithCapture != null &&
							parentManager.ToolbarWithCapture.Equals( popupTool.AttachedParentTool.OwningToolbar ) )
							parentManager.ToolbarWithCapture = null;
					}
					else if ( popupTool.ToolbarsManager.ToolbarWithCapture != null &&
						popupTool.ToolbarsManager.ToolbarWithCapture.Equals( popupTool.OwningToolbar ) )
					{
						popupTool.ToolbarsManager.ToolbarWithCapture = null;
					}
				}

				popupTool.DirtyOwnerElements();
			}

			// After the removal the last entry is the popup now on top, and its agent redraws its
			// drop shadows.
			if ( this.toolbarsManager.PopupControls.Count > 0 )
			{
				PopupControlBase lastPopup = this.toolbarsManager.PopupControls[ this.toolbarsManager.PopupControls.Count - 1 ] as PopupControlBase;

				if ( lastPopup != null )
					lastPopup.MenuAgent.RefreshDropShadows();
			}

			// If popups remain while the form is inactive and customization is off, the whole
			// chain is closed; for example, a submenu closing after focus has moved to another
			// window also closes its parent menus.
			if ( this.toolbarsManager.PopupControls.Count > 0 &&
				!this.toolbarsManager.IsFormActive &&
				!this.toolbarsManager.Customizing )
				this.CloseAllPopups();
		}

		private UltraToolbarsManager toolbarsManager = null;
	}

	#endregion PopupManager

	#region PopupMenuMetrics

	/// <summary>
	/// Pixel sizes for popup menu layout; most of them are chosen by IsXpOr2003Style or by the
	/// Office2000 style.
	/// </summary>
	internal class PopupMenuMetrics
	{
		internal PopupMenuMetrics( UltraToolbarsManager toolbarsManager )
		{
			this.toolbarsManager = toolbarsManager;
		}

		internal int DefaultSideStripWidth
		{
			get { return PopupMenuTool.DEFAULT_SIDESTRIP_WIDTH; }
		}

		internal int EditorLabelPadding
		{
			get { return 2; }
		}

		internal int MenuBorderThickness
		{
			// For example, the menu border is 1 pixel in XP or 2003 style and 2 pixels in every
			// other style.
			get { return this.toolbarsManager.IsXpOr2003Style ? 1 : 2; }
		}

		internal Size MenuExpandButton2003Size
		{
			get { return new Size( 17, 17 ); }
		}

		internal int MenuitemImagePaddingLeftRight
		{
			get { return this.toolbarsManager.IsXpOr2003Style ? 2 : 2; }
		}

		internal int MenuItemBorderThickness
		{
			get { return this.toolbarsManager.IsXpOr2003Style ? 1 : 0; }
		}

		internal int MenuitemSeparatorHeight
		{
			// Office2000 separators take 10 pixels of height and all other styles take 3.
			get { return this.toolbarsManager.Style == ToolbarStyle.Office2000 ? 10 : 3; }
		}

		internal int MenuitemSeparatorPaddingLeftRight2000
		{
			get { return this.toolbarsManager.Style == ToolbarStyle.Office2000 ? 12 : 0; }
		}

		internal int MenuitemTextPaddingLeft
		{
			get { return this.toolbarsManager.IsXpOr2003Style ? 6 : 0; }
		}

		internal int MenuitemPaddingTopBottom
		{
			get { return this.toolbarsManager.IsXpOr2003Style ? 2 : 2; }
		}

		internal int MenuitemTextToShortcutPadding
		{
			get { return this.toolbarsManager.IsXpOr2003Style ? 16 : 16; }
		}

		internal int MenuitemArrowAreaWidth
		{
			get { return this.toolbarsManager.IsXpOr2003Style ? 16 : 16; }
		}

		internal int MinimumScrollItemHeight
		{
			get { return 12; }
		}

		/// <summary>
		/// Office2003 uses the 17-pixel expand button height; every other style uses 12.
		/// </summary>
		internal int MoreItemsChevronHeight
		{
			get
			{
				if ( this.toolbarsManager.Style == ToolbarStyle.Office2003 )
					return this.MenuExpandButton2003Size.Height;

				return 12;
			}
		}

		internal int PaddingAroundMenuitem
		{
			get { return this.toolbarsManager.IsXpOr2003Style ? 1 : 0; }
		}

		internal int TearawayStripHeight
		{
			get { return this.toolbarsManager.IsXpOr2003Style ? 7 : 7; }
		}

		private UltraToolbarsManager toolbarsManager;
	}

	#endregion PopupMenuMetrics

	#region DropdownCloseupManager

	/// <summary>
	/// Queues any number of closeup requests and one dropdown request, then handles them together
	/// when a timer set to AUTODROPDOWN_DELAY fires: closeups first, then the dropdown.
	/// </summary>
	internal class DropdownCloseupManager
	{
		internal DropdownCloseupManager( UltraToolbarsManager manager )
		{
			this.manager = manager;
		}

		/// <summary>
		/// The timer is created disabled on first use, and its Tick handler is attached only at
		/// that point, so it is never attached twice; Dispose detaches it.
		/// </summary>
		private System.Windows.Forms.Timer DelayTimer
		{
			get
			{
				if ( this.delayTimer == null )
				{
					this.delayTimer = Utilities.CreateTimer();
					this.delayTimer.Enabled = false;
					this.delayTimer.Tick += new EventHandler( this.DelayTimerExpired );
				}

				return this.delayTimer;
			}
		}

		internal void AddCloseupRequest( MenuAgentBase menuAgent )
		{
			this.pendingCloseups.Add( menuAgent );
			this.StartTimer();
		}

		/// <summary>
		/// Replaces any dropdown request already pending, so only the latest request survives until
		/// the timer fires.
		/// </summary>
		internal void AddDropdownRequest( DropDownRequest dropdownRequest )
		{
			this.pendingDropdownRequest = dropdownRequest;
			this.StartTimer();
		}

		/// <summary>
		/// The loop breaks right after Remove, so the ArrayList is not enumerated again after it
		/// has been modified, which would otherwise make the enumerator throw.
		/// </summary>
		internal void CancelPendingCloseup( MenuAgentBase menuAgent )
		{
			foreach ( object pending in this.pendingCloseups )
			{
				if ( pending.Equals( menuAgent ) )
				{
					this.pendingCloseups.Remove( menuAgent );
					break;
				}
			}
		}

		internal void CancelPendingDropdownRequest()
		{
			this.pendingDropdownRequest = null;
		}

		/// <summary>
		/// Uses a reference comparison, so the pending request is dropped only if it was made for
		/// this exact agent.
		/// </summary>
		internal void CancelPendingDropdownRequest( MenuAgentBase menuAgent )
		{
			if ( this.pendingDropdownRequest != null &&
				(object)this.pendingDropdownRequest.menuAgent == (object)menuAgent )
				this.pendingDropdownRequest = null;
		}

		/// <summary>
		/// Unlike the cancel methods, this stops the timer and closes the pending closeups at once
		/// instead of dropping them; only the pending dropdown is discarded.
		/// </summary>
		internal void ClearPendingRequests()
		{
			this.DelayTimer.Enabled = false;
			this.ProcessCloseups();
			this.pendingDropdownRequest = null;
		}

		internal void Dispose()
		{
			if ( this.delayTimer != null )
			{
				this.delayTimer.Enabled = false;
				this.delayTimer.Tick -= new EventHandler( this.DelayTimerExpired );
				this.delayTimer.Dispose();
				this.delayTimer = null;
			}
		}

		/// <summary>
		/// The Enabled check ignores a tick that arrives after the timer was stopped, and disabling
		/// it makes each StartTimer produce a single run of this handler.
		/// </summary>
		private void DelayTimerExpired( object source, EventArgs e )
		{
			if ( !this.DelayTimer.Enabled )
				return;

			this.DelayTimer.Enabled = false;

			// keep a popup control container open while the mouse is over it
			if ( this.pendingCloseups.Count == 1 )
			{
				try
				{
					// The hold-open case applies only when the single pending closeup is the agent
					// of the current popup control container.
					PopupControlBase popupControl = this.manager.CurrentPopupControl;

					if ( popupControl != null &&
						popupControl.MenuAgent is PopupControlContainerAgent &&
						(object)popupControl.MenuAgent == this.pendingCloseups[0] )
					{
						Point mousePosition = Control.MousePosition;
						Control form = null;

						try
						{
							// FindForm is guarded, and when it fails or returns null the popup
							// control itself is used as the area to test.
							form = popupControl.FindForm();
						}
						catch
						{
						}

						if ( form == null )
							form = popupControl;

						// Returning here leaves the pending closeup in the list with the timer
						// off, so it is handled on the next timer run or by ClearPendingRequests.
						if ( form == null || form.IsDisposed || form.Disposing )
							return;

						// For example, with the mouse at screen (150,120) and a client area
						// spanning (100,100) to (300,250), the point is inside, so both the
						// closeup and any pending dropdown are dropped and nothing changes on
						// screen.
						if ( form.RectangleToScreen( form.ClientRectangle ).Contains( mousePosition ) )
						{
							this.pendingCloseups.Clear();
							this.pendingDropdownRequest = null;
							return;
						}
					}
				}
				catch
				{
				}
			}

			// Closeups run before the dropdown, so an old menu is closed before a new one opens in
			// its place.
			this.ProcessCloseups();

			if ( this.pendingDropdownRequest != null )
			{
				DropDownRequest request = this.pendingDropdownRequest;

				// A request whose menu is already open is skipped, but it is still cleared.
				if ( !request.menuAgent.IsOpen )
					request.menuAgent.DropDown( request.owningControl, request.point, request.exclusionRect, request.dropDownPosition, false, request.closeIfAlreadyOpen, request.alignRight, request.autocloseDropdown );

				this.pendingDropdownRequest = null;
			}
		}

		private void ProcessCloseups()
		{
			foreach ( object pending in this.pendingCloseups )
				((MenuAgentBase)pending).CloseDropDown( false );

			// The list is cleared after the loop rather than inside it, so the enumeration is not
			// disturbed.
			this.pendingCloseups.Clear();
		}

		/// <summary>
		/// The interval is set only when the timer is idle, so requests added while it runs share
		/// the existing deadline instead of pushing it back.
		/// </summary>
		private void StartTimer()
		{
			if ( !this.DelayTimer.Enabled )
			{
				this.DelayTimer.Interval = MenuAgentBase.AUTODROPDOWN_DELAY;
				this.DelayTimer.Enabled = true;
			}
		}

		private UltraToolbarsManager manager;
		private System.Windows.Forms.Timer delayTimer = null;
		private DropDownRequest pendingDropdownRequest = null;
		private ArrayList pendingCloseups = new ArrayList( 3 );
	}

	#endregion DropdownCloseupManager

	#region ToolDragPointInfo
	/// <summary>
	/// Holds the result of one drag-point hit test during tool dragging; every field starts empty
	/// or false until it is set.
	/// </summary>
	internal class ToolDragPointInfo
	{
		internal ToolDragPointInfo()
		{
		}
		
		internal bool DragCancelled
		{
			get
			{
				return this.dragCancelled ;
			}

			set
			{
				this.dragCancelled = value ;
			}
		}

		internal Point DragPoint
		{
			get
			{
				return this.dragPoint ;
			}

			set
			{
				this.dragPoint = value ;
			}
		}

		internal bool DrawInsertionPointAtFarEnd
		{
			get
			{
				return this.drawInsertionPointAtFarEnd ;
			}

			set
			{
				this.drawInsertionPointAtFarEnd = value ;
			}
		}

		internal bool IsOverNoDropZone
		{
			get
			{
				return this.isOverNoDropZone ;
			}

			set
			{
				this.isOverNoDropZone = value ;
			}
		}

		internal bool IsOverToolBeingDragged
		{
			get
			{
				return this.isOverToolBeingDragged ;
			}

			set
			{
				this.isOverToolBeingDragged = value ;
			}
		}

		internal VirtualTool VToolUnderDragPoint
		{
			get
			{
				return this.vtoolUnderDragPoint ;
			}

			set
			{
				this.vtoolUnderDragPoint = value ;
			}
		}

		internal VirtualTool VToolContainingInsertionPoint
		{
			get
			{
				return this.vtoolContainingInsertionPoint ;
			}

			set
			{
				this.vtoolContainingInsertionPoint = value ;
			}
		}
		
		
		private VirtualTool		vtoolUnderDragPoint					= null;
		private Point			dragPoint							= Point.Empty;
		private VirtualTool		vtoolContainingInsertionPoint		= null;
		private bool			drawInsertionPointAtFarEnd			= false;
		private bool			isOverToolBeingDragged				= false;
		private bool			isOverNoDropZone					= false;
		private bool			dragCancelled						= false;
	}
	#endregion // ToolDragPointInfo

	#region VirtualTool
	/// <summary>
	/// Wraps either a ToolBase or an IProvideToolCustomizeInfo placeholder, and isTool chooses
	/// which of the two each property delegates to. The object passed in must be one of these, or
	/// the delegating properties have nothing to call.
	/// </summary>
	internal class VirtualTool
	{
		internal VirtualTool( object obj )
		{
			this.tool					= obj as ToolBase;
			this.placeholderTool		= obj as IProvideToolCustomizeInfo;
			this.isTool					= (this.tool != null);
		}


		/// <summary>
		/// True for placeholders and for tools on a horizontal toolbar; for example, a tool in a
		/// menu or on a vertical toolbar gives false.
		/// </summary>
		internal bool DrawInsertionPointVertically
		{
			get
			{
				return (false == this.isTool ||
						(this.OwnerIsToolbar &&
						false == this.OwningToolbar.IsVertical));
			}
		}

		internal bool IsTool
		{
			get
			{
				return this.isTool;
			}
		}

		internal bool OwnerIsMenu
		{
			get
			{
				if ( this.isTool )
					return this.tool.OwnerIsMenu;
				return this.placeholderTool.OwnerIsMenu;
			}
		}

		internal bool OwnerIsToolbar
		{
			get
			{
				if ( this.isTool )
					return this.tool.OwnerIsToolbar;
				return this.placeholderTool.OwnerIsToolbar;
			}
		}

		internal PopupMenuTool OwningMenu
		{
			get
			{
				if ( this.isTool )
					return this.tool.OwningMenu;
				return this.placeholderTool.OwningMenu;
			}
		}

		internal UltraToolbar OwningToolbar
		{
			get
			{
				if ( this.isTool )
					return this.tool.OwningToolbar;
				return this.placeholderTool.OwningToolbar;
			}
		}			

		/// <summary>
		/// A placeholder has no collection of its own, so this returns the Tools of its owning menu
		/// if it has one, otherwise those of its owning toolbar.
		/// </summary>
		internal ToolsCollectionBase ParentCollection
		{
			get
			{
				if ( this.isTool )
					return this.tool.ParentCollection;

				if (this.placeholderTool.OwnerIsMenu)
					return this.placeholderTool.OwningMenu.Tools;

				return this.placeholderTool.OwningToolbar.Tools;
			}
		}

		/// <summary>
		/// Null when the wrapped object is a placeholder.
		/// </summary>
		internal ToolBase Tool
		{
			get
			{
				return this.tool;
			}
		}

		internal UIElement UIElement
		{
			get
			{
				if ( this.isTool )
					return this.tool.UIElement;
				return this.placeholderTool.UIElement;
			}
		}
		private ToolBase				tool						= null;
		private IProvideToolCustomizeInfo		placeholderTool		= null;
		private	bool					isTool						= false;
	}

	#endregion //VirtualTool

	#region ToolDefinition
	// The ToolDefinition is what the IToolProvider uses at design-time to create
	// the tool instance.
	internal class ToolDefinition
	{
		#region Constructor

		/// <summary>
		/// Holds the values given at registration unchanged; the provider later receives ToolID to
		/// build an instance, and InstanceNameBase is kept with it.
		/// </summary>
		internal ToolDefinition( IToolProvider toolProvider, Guid toolID, string customizerDisplayName, string instanceNameBase, bool isCustom)
		{
			this.toolProvider					= toolProvider;
			this.toolID							= toolID;
			this.customizerDisplayName			= customizerDisplayName;
			this.instanceNameBase				= instanceNameBase;
			this.isCustom						= isCustom;
		}
		#endregion Constructor

		#region Overrides

		/// <summary>
		/// Returns the display name, so a Windows Forms list or combo that shows this object shows
		/// that name.
		/// </summary>
		public override string ToString()
		{
			return this.customizerDisplayName;
		}
		#endregion Overrides

		#region Internal Properties
		internal string InstanceNameBase
		{
			get
			{
				return this.instanceNameBase;
			}
		}

		internal string CustomizerDisplayName
		{
			get
			{
				return this.customizerDisplayName;
			}
		}

		internal bool IsCustom
		{
			get
			{
				return this.isCustom;
			}
		}

		internal Guid ToolID
		{
			get
			{
				return this.toolID;
			}
		}

		internal IToolProvider ToolProvider
		{
			get
			{
				return this.toolProvider;
			}
		}

		#endregion // Internal Properties

		#region Private Vars
		private readonly Guid toolID;
		private string customizerDisplayName	= String.Empty;
		private string instanceNameBase			= String.Empty;
		private bool isCustom					= false;
		private IToolProvider toolProvider		= null;
		#endregion // Private Vars


	}
	#endregion // ToolDefinition
}

using System;
using System.Collections;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

namespace Infragistics.Win.UltraWinToolbars
{
	#region ToolbarEventIds

	/// <summary>
	/// Ids of the events the toolbars manager raises.
	/// </summary>
	public enum ToolbarEventIds
	{
		/// <summary>
		/// AfterComponentReset event.
		/// </summary>
		AfterComponentReset,
		/// <summary>
		/// AfterCustomizeDialogClosed event.
		/// </summary>
		AfterCustomizeDialogClosed,
		/// <summary>
		/// AfterToolActivate event.
		/// </summary>
		AfterToolActivate,
		/// <summary>
		/// AfterToolCloseup event.
		/// </summary>
		AfterToolCloseup,
		/// <summary>
		/// AfterToolDeactivate event.
		/// </summary>
		AfterToolDeactivate,
		/// <summary>
		/// AfterToolDropdown event.
		/// </summary>
		AfterToolDropdown,
		/// <summary>
		/// AfterToolbarReset event.
		/// </summary>
		AfterToolbarReset,
		/// <summary>
		/// BeforeComponentReset event.
		/// </summary>
		BeforeComponentReset,
		/// <summary>
		/// BeforeDisplayCustomizeDialog event.
		/// </summary>
		BeforeDisplayCustomizeDialog,
		/// <summary>
		/// BeforeDisplayMoreItemsDialog event.
		/// </summary>
		BeforeDisplayMoreItemsDialog,
		/// <summary>
		/// BeforeToolActivate event.
		/// </summary>
		BeforeToolActivate,
		/// <summary>
		/// BeforeToolDropdown event.
		/// </summary>
		BeforeToolDropdown,
		/// <summary>
		/// BeforeToolbarListDropdown event.
		/// </summary>
		BeforeToolbarListDropdown,
		/// <summary>
		/// BeforeToolbarReset event.
		/// </summary>
		BeforeToolbarReset,
		/// <summary>
		/// MouseEnterElement event.
		/// </summary>
		MouseEnterElement,
		/// <summary>
		/// MouseLeaveElement event.
		/// </summary>
		MouseLeaveElement,
		/// <summary>
		/// TearawayToolbarCreated event.
		/// </summary>
		TearawayToolbarCreated,
		/// <summary>
		/// ToolClick event.
		/// </summary>
		ToolClick,
		/// <summary>
		/// ToolDoubleClick event.
		/// </summary>
		ToolDoubleClick,
		/// <summary>
		/// ToolKeyDown event.
		/// </summary>
		ToolKeyDown,
		/// <summary>
		/// ToolKeyPress event.
		/// </summary>
		ToolKeyPress,
		/// <summary>
		/// ToolKeyUp event.
		/// </summary>
		ToolKeyUp,
		/// <summary>
		/// ToolValueChanged event.
		/// </summary>
		ToolValueChanged,
		/// <summary>
		/// ToolbarModified event.
		/// </summary>
		ToolbarModified
	}

	#endregion ToolbarEventIds

	#region ToolbarsEventManager

	/// <summary>
	/// Enables or disables the events of a toolbars manager and counts the events in progress.
	/// </summary>
	public class ToolbarsEventManager
	{
		private UltraToolbarsManager manager;
		private Hashtable disabled = new Hashtable();
		private Hashtable inProgress = new Hashtable();

		/// <summary>
		/// Creates the event manager of the toolbars manager.
		/// </summary>
		public ToolbarsEventManager( UltraToolbarsManager manager )
		{
			this.manager = manager;
		}

		/// <summary>
		/// Returns true if the event is enabled.
		/// </summary>
		public bool IsEnabled( ToolbarEventIds id )
		{
			return !this.disabled.ContainsKey( id );
		}

		/// <summary>
		/// Enables or disables the event.
		/// </summary>
		public void SetEnabled( ToolbarEventIds id, bool enabled )
		{
			if ( enabled )
				this.disabled.Remove( id );
			else
				this.disabled[ id ] = true;
		}

		/// <summary>
		/// Returns true if a handler of the event is running.
		/// </summary>
		public bool InProgress( ToolbarEventIds id )
		{
			return this.inProgress.ContainsKey( id ) && (int)this.inProgress[ id ] > 0;
		}

		/// <summary>
		/// Returns true if the event may be raised now (it is enabled).
		/// </summary>
		public bool CanFireEvent( ToolbarEventIds id )
		{
			return this.IsEnabled( id );
		}

		internal void IncrementInProgress( ToolbarEventIds id )
		{
			this.inProgress[ id ] = ( this.inProgress.ContainsKey( id ) ? (int)this.inProgress[ id ] : 0 ) + 1;
		}

		internal void DecrementInProgress( ToolbarEventIds id )
		{
			if ( this.inProgress.ContainsKey( id ) )
				this.inProgress[ id ] = Math.Max( 0, (int)this.inProgress[ id ] - 1 );
		}
	}

	#endregion ToolbarsEventManager

	#region Tool events

	/// <summary>
	/// Arguments of events about a tool.
	/// </summary>
	public class ToolEventArgs : EventArgs
	{
		private ToolBase tool;

		/// <summary>
		/// Creates the arguments for the tool.
		/// </summary>
		public ToolEventArgs( ToolBase tool )
		{
			this.tool = tool;
		}

		/// <summary>
		/// The tool the event is about.
		/// </summary>
		public ToolBase Tool
		{
			get { return this.tool; }
		}
	}

	/// <summary>
	/// Handles an event about a tool.
	/// </summary>
	public delegate void ToolEventHandler( object sender, ToolEventArgs e );

	/// <summary>
	/// Arguments of the ToolClick event.
	/// </summary>
	public class ToolClickEventArgs : ToolEventArgs
	{
		private ListToolItem listToolItem;

		/// <summary>
		/// Creates the arguments; listToolItem is the clicked item of a list tool, or null.
		/// </summary>
		public ToolClickEventArgs( ToolBase tool, ListToolItem listToolItem ) : base( tool )
		{
			this.listToolItem = listToolItem;
		}

		/// <summary>
		/// The clicked item of a list tool, or null.
		/// </summary>
		public ListToolItem ListToolItem
		{
			get { return this.listToolItem; }
		}
	}

	/// <summary>
	/// Handles the ToolClick event.
	/// </summary>
	public delegate void ToolClickEventHandler( object sender, ToolClickEventArgs e );

	/// <summary>
	/// Arguments of the dropdown and closeup events of a tool.
	/// </summary>
	public class ToolDropdownEventArgs : ToolEventArgs
	{
		private object source;

		/// <summary>
		/// Creates the arguments; source is what opened or closed the dropdown, or null.
		/// </summary>
		public ToolDropdownEventArgs( ToolBase tool, object source ) : base( tool )
		{
			this.source = source;
		}

		/// <summary>
		/// What opened or closed the dropdown, or null.
		/// </summary>
		public object Source
		{
			get { return this.source; }
		}
	}

	/// <summary>
	/// Handles the dropdown and closeup events of a tool.
	/// </summary>
	public delegate void ToolDropdownEventHandler( object sender, ToolDropdownEventArgs e );

	/// <summary>
	/// Arguments of cancelable events about a tool.
	/// </summary>
	public class CancelableToolEventArgs : CancelEventArgs
	{
		private ToolBase tool;

		/// <summary>
		/// Creates the arguments for the tool.
		/// </summary>
		public CancelableToolEventArgs( ToolBase tool )
		{
			this.tool = tool;
		}

		/// <summary>
		/// The tool the event is about.
		/// </summary>
		public ToolBase Tool
		{
			get { return this.tool; }
		}
	}

	/// <summary>
	/// Handles a cancelable event about a tool.
	/// </summary>
	public delegate void CancelableToolEventHandler( object sender, CancelableToolEventArgs e );

	/// <summary>
	/// Arguments of the BeforeToolDropdown event.
	/// </summary>
	public class BeforeToolDropdownEventArgs : CancelableToolEventArgs
	{
		private object source;

		/// <summary>
		/// Creates the arguments; source is what opens the dropdown, or null.
		/// </summary>
		public BeforeToolDropdownEventArgs( ToolBase tool, object source ) : base( tool )
		{
			this.source = source;
		}

		/// <summary>
		/// What opens the dropdown, or null.
		/// </summary>
		public object Source
		{
			get { return this.source; }
		}
	}

	/// <summary>
	/// Handles the BeforeToolDropdown event.
	/// </summary>
	public delegate void BeforeToolDropdownEventHandler( object sender, BeforeToolDropdownEventArgs e );

	/// <summary>
	/// Arguments of the key down and key up events of a tool.
	/// </summary>
	public class ToolKeyEventArgs : KeyEventArgs
	{
		private ToolBase tool;

		/// <summary>
		/// Creates the arguments for the tool and key.
		/// </summary>
		public ToolKeyEventArgs( ToolBase tool, Keys keyData ) : base( keyData )
		{
			this.tool = tool;
		}

		/// <summary>
		/// The tool the key went to.
		/// </summary>
		public ToolBase Tool
		{
			get { return this.tool; }
		}
	}

	/// <summary>
	/// Handles the key down and key up events of a tool.
	/// </summary>
	public delegate void ToolKeyEventHandler( object sender, ToolKeyEventArgs e );

	/// <summary>
	/// Arguments of the key press event of a tool.
	/// </summary>
	public class ToolKeyPressEventArgs : KeyPressEventArgs
	{
		private ToolBase tool;

		/// <summary>
		/// Creates the arguments for the tool and character.
		/// </summary>
		public ToolKeyPressEventArgs( ToolBase tool, char keyChar ) : base( keyChar )
		{
			this.tool = tool;
		}

		/// <summary>
		/// The tool the key went to.
		/// </summary>
		public ToolBase Tool
		{
			get { return this.tool; }
		}
	}

	/// <summary>
	/// Handles the key press event of a tool.
	/// </summary>
	public delegate void ToolKeyPressEventHandler( object sender, ToolKeyPressEventArgs e );

	#endregion Tool events

	#region Toolbar events

	/// <summary>
	/// Arguments of events about a toolbar.
	/// </summary>
	public class ToolbarEventArgs : EventArgs
	{
		private UltraToolbar toolbar;

		/// <summary>
		/// Creates the arguments for the toolbar.
		/// </summary>
		public ToolbarEventArgs( UltraToolbar toolbar )
		{
			this.toolbar = toolbar;
		}

		/// <summary>
		/// The toolbar the event is about.
		/// </summary>
		public UltraToolbar Toolbar
		{
			get { return this.toolbar; }
		}
	}

	/// <summary>
	/// Handles an event about a toolbar.
	/// </summary>
	public delegate void ToolbarEventHandler( object sender, ToolbarEventArgs e );

	/// <summary>
	/// Arguments of cancelable events about a toolbar.
	/// </summary>
	public class CancelableToolbarEventArgs : CancelEventArgs
	{
		private UltraToolbar toolbar;

		/// <summary>
		/// Creates the arguments for the toolbar.
		/// </summary>
		public CancelableToolbarEventArgs( UltraToolbar toolbar )
		{
			this.toolbar = toolbar;
		}

		/// <summary>
		/// The toolbar the event is about.
		/// </summary>
		public UltraToolbar Toolbar
		{
			get { return this.toolbar; }
		}
	}

	/// <summary>
	/// Handles a cancelable event about a toolbar.
	/// </summary>
	public delegate void CancelableToolbarEventHandler( object sender, CancelableToolbarEventArgs e );

	/// <summary>
	/// Arguments of the ToolbarModified event.
	/// </summary>
	public class ToolbarModifiedEventArgs : ToolbarEventArgs
	{
		private ToolbarChangeType changeType;

		/// <summary>
		/// Creates the arguments for the toolbar and the kind of change.
		/// </summary>
		public ToolbarModifiedEventArgs( UltraToolbar toolbar, ToolbarChangeType changeType ) : base( toolbar )
		{
			this.changeType = changeType;
		}

		/// <summary>
		/// What happened to the toolbar.
		/// </summary>
		public ToolbarChangeType ChangeType
		{
			get { return this.changeType; }
		}
	}

	/// <summary>
	/// Handles the ToolbarModified event.
	/// </summary>
	public delegate void ToolbarModifiedEventHandler( object sender, ToolbarModifiedEventArgs e );

	/// <summary>
	/// Arguments of the TearawayToolbarCreated event.
	/// </summary>
	public class TearawayToolbarCreatedEventArgs : ToolbarEventArgs
	{
		private bool destroyOnClose;

		/// <summary>
		/// Creates the arguments for the tearaway toolbar.
		/// </summary>
		public TearawayToolbarCreatedEventArgs( UltraToolbar toolbar, bool destroyOnClose ) : base( toolbar )
		{
			this.destroyOnClose = destroyOnClose;
		}

		/// <summary>
		/// Whether the tearaway toolbar is destroyed when it is closed.
		/// </summary>
		public bool DestroyOnClose
		{
			get { return this.destroyOnClose; }
			set { this.destroyOnClose = value; }
		}
	}

	/// <summary>
	/// Handles the TearawayToolbarCreated event.
	/// </summary>
	public delegate void TearawayToolbarCreatedEventHandler( object sender, TearawayToolbarCreatedEventArgs e );

	/// <summary>
	/// Arguments of the BeforeToolbarListDropdown event.
	/// </summary>
	public class BeforeToolbarListDropdownEventArgs : CancelEventArgs
	{
		private Point location;
		private bool showLockToolbarsMenuItem = true;
		private bool showCustomizeMenuItem = true;

		/// <summary>
		/// Creates the arguments for the screen point where the list opens.
		/// </summary>
		public BeforeToolbarListDropdownEventArgs( Point location )
		{
			this.location = location;
		}

		/// <summary>
		/// The screen point where the list opens.
		/// </summary>
		public Point Location
		{
			get { return this.location; }
		}

		/// <summary>
		/// Whether the list shows the lock toolbars item.
		/// </summary>
		public bool ShowLockToolbarsMenuItem
		{
			get { return this.showLockToolbarsMenuItem; }
			set { this.showLockToolbarsMenuItem = value; }
		}

		/// <summary>
		/// Whether the list shows the customize item.
		/// </summary>
		public bool ShowCustomizeMenuItem
		{
			get { return this.showCustomizeMenuItem; }
			set { this.showCustomizeMenuItem = value; }
		}
	}

	/// <summary>
	/// Handles the BeforeToolbarListDropdown event.
	/// </summary>
	public delegate void BeforeToolbarListDropdownEventHandler( object sender, BeforeToolbarListDropdownEventArgs e );

	/// <summary>
	/// Arguments of the BeforeDisplayCustomizeDialog event.
	/// </summary>
	public class BeforeDisplayCustomizeDialogEventArgs : CancelEventArgs
	{
		private CustomizeDialog dialog;

		/// <summary>
		/// Creates the arguments for the dialog about to be shown.
		/// </summary>
		public BeforeDisplayCustomizeDialogEventArgs( CustomizeDialog dialog )
		{
			this.dialog = dialog;
		}

		/// <summary>
		/// The dialog about to be shown.
		/// </summary>
		public CustomizeDialog Dialog
		{
			get { return this.dialog; }
		}
	}

	/// <summary>
	/// Handles the BeforeDisplayCustomizeDialog event.
	/// </summary>
	public delegate void BeforeDisplayCustomizeDialogEventHandler( object sender, BeforeDisplayCustomizeDialogEventArgs e );

	#endregion Toolbar events
}

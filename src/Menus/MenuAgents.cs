using System;
using System.Drawing;
using System.Windows.Forms;

namespace Infragistics.Win.UltraWinToolbars
{
	#region PopupMenuAgent

	/// <summary>
	/// The agent of a popup menu tool: shows the tool's menu items, or its popup toolbar for the toolbar popup style.
	/// </summary>
	internal class PopupMenuAgent : PopupToolAgentBase
	{
		internal PopupMenuAgent( PopupMenuTool popupMenuTool ) : base( popupMenuTool )
		{
		}

		internal PopupMenuTool PopupMenuTool
		{
			get { return (PopupMenuTool)this.PopupTool; }
		}

		private bool IsToolbarStyle
		{
			get { return this.PopupMenuTool.SettingsResolved.PopupStyleResolved == PopupStyle.Toolbar; }
		}

		/// <summary>
		/// True for the toolbar popup style or when the menu has items.
		/// </summary>
		protected internal override bool OkToDropDown
		{
			get { return this.IsToolbarStyle || this.MenuItems.Count > 0; }
		}

		/// <summary>
		/// The manager's setting for hiding items not recently used.
		/// </summary>
		protected internal override bool HideNonRecentlyUsedItems
		{
			get { return this.ToolbarsManager.HideNonRecentlyUsedItems; }
		}

		/// <summary>
		/// Creates the popup window; for the toolbar popup style it hosts the tool's popup toolbar.
		/// </summary>
		protected internal override PopupControlBase GetPopupControl()
		{
			if ( !this.IsToolbarStyle )
				return base.GetPopupControl();

			PopupControlBase popup = new PopupControlBase( this );
			popup.HostToolbar( this.PopupMenuTool.PopupToolbar );
			return popup;
		}

		internal void RefreshContentsForPopupStyleToolbar()
		{
			if ( !this.IsOpen || !this.IsToolbarStyle )
				return;

			this.PopupControl.HostToolbar( this.PopupMenuTool.PopupToolbar );
			this.RecalculateDropdownSize();
		}
	}

	#endregion PopupMenuAgent

	#region PopupControlContainerAgent

	/// <summary>
	/// The agent of a popup control container tool: shows the tool's control in the popup window.
	/// </summary>
	internal class PopupControlContainerAgent : PopupToolAgentBase
	{
		internal PopupControlContainerAgent( ToolBase tool ) : base( PopupControlContainerAgent.GetPopupTool( tool ) )
		{
		}

		private static PopupToolBase GetPopupTool( ToolBase tool )
		{
			PopupToolBase popupTool = tool as PopupToolBase;
			return popupTool != null ? popupTool : tool.PopupTool;
		}

		internal Control ContainedControl
		{
			get { return this.PopupTool.Control; }
		}

		/// <summary>
		/// True when the tool's control exists and is not disposed.
		/// </summary>
		protected internal override bool OkToDropDown
		{
			get { return this.ContainedControl != null && !this.ContainedControl.IsDisposed; }
		}

		/// <summary>
		/// Creates the popup window that hosts the tool's control.
		/// </summary>
		protected internal override PopupControlBase GetPopupControl()
		{
			PopupControlBase popup = new PopupControlBase( this );
			popup.HostControl( this.ContainedControl );
			return popup;
		}
	}

	#endregion PopupControlContainerAgent

	#region QuickCustomizeAgent

	/// <summary>
	/// The agent of a toolbar's quick customize button: shows the tools bumped off the toolbar and the add/remove buttons item.
	/// </summary>
	internal class QuickCustomizeAgent : PopupToolAgentBase
	{
		private UltraToolbar bumpedToolsToolbar = null;

		internal QuickCustomizeAgent( QuickCustomizeTool quickCustomizeTool ) : base( quickCustomizeTool )
		{
		}

		internal QuickCustomizeTool QuickCustomizeTool
		{
			get { return (QuickCustomizeTool)this.PopupTool; }
		}

		internal UltraToolbar BumpedToolsToolbar
		{
			get { return this.IsOpen ? this.bumpedToolsToolbar : null; }
		}

		internal UltraToolbarsDockArea BumpedToolsDockArea
		{
			get
			{
				if ( !this.IsOpen )
					return null;

				return this.PopupControl.HostedDockArea;
			}
		}

		internal UltraToolbar[] RootToolbars
		{
			get
			{
				UltraToolbar toolbar = this.QuickCustomizeTool.Toolbar;
				UltraToolbar[] toolbars = toolbar.GetToolbarPickerRootToolbars();

				if ( toolbars == null || toolbars.Length == 0 )
					return new UltraToolbar[] { toolbar };

				return toolbars;
			}
		}

		/// <summary>
		/// Gathers the bumped tools (when closed); true when there are menu items or bumped tools.
		/// </summary>
		protected internal override bool OkToDropDown
		{
			get
			{
				if ( !this.IsOpen )
					this.PrepareBumpedTools();

				return this.MenuItems.Count > 0 || this.bumpedToolsToolbar != null;
			}
		}

		/// <summary>
		/// Creates the quick customize popup, hosting the bumped tools toolbar when there is one.
		/// </summary>
		protected internal override PopupControlBase GetPopupControl()
		{
			QuickCustomizePopupControl popup = new QuickCustomizePopupControl( this );

			if ( this.bumpedToolsToolbar != null )
				popup.HostToolbar( this.bumpedToolsToolbar );
			else
				popup.Size = this.CalculateRequiredDropDownSize();

			return popup;
		}

		/// <summary>
		/// Closes the toolbar picker menu, reports the close and disposes the bumped tools toolbar.
		/// </summary>
		protected internal override void OnPopupClosed( object sender, EventArgs e )
		{
			this.QuickCustomizeTool.CloseToolbarPickerMenu();

			base.OnPopupClosed( sender, e );

			if ( this.bumpedToolsToolbar != null )
			{
				UltraToolbar toolbar = this.bumpedToolsToolbar;
				this.bumpedToolsToolbar = null;
				toolbar.Dispose();
			}
		}

		private void PrepareBumpedTools()
		{
			if ( this.bumpedToolsToolbar != null )
				this.bumpedToolsToolbar.Dispose();

			this.bumpedToolsToolbar = this.QuickCustomizeTool.Toolbar.GetBumpedToolsToolbar();
		}
	}

	#endregion QuickCustomizeAgent

	#region ToolbarListMenuAgent

	/// <summary>
	/// The agent of the toolbar list popup (toolbars to show or hide, lock toolbars, customize).
	/// </summary>
	internal class ToolbarListMenuAgent : MenuAgentBase
	{
		internal ToolbarListMenuAgent( UltraToolbarsManager toolbarsManager ) : base( toolbarsManager )
		{
		}

		/// <summary>
		/// True when the list has a visible item.
		/// </summary>
		protected internal override bool OkToDropDown
		{
			get { return this.VisibleMenuItemCount > 0; }
		}

		/// <summary>
		/// The manager's small image size.
		/// </summary>
		protected internal override Size ImageBaseSize
		{
			get { return this.ToolbarsManager.ImageSizeSmall; }
		}
	}

	#endregion ToolbarListMenuAgent

	#region ToolbarPickerMenuAgent

	/// <summary>
	/// The agent of the quick customize toolbar picker (one submenu per toolbar of the row, then customize).
	/// </summary>
	internal class ToolbarPickerMenuAgent : MenuAgentBase
	{
		private QuickCustomizeTool quickCustomizeTool;

		internal ToolbarPickerMenuAgent( QuickCustomizeTool quickCustomizeTool ) : base( quickCustomizeTool.ToolbarsManager )
		{
			this.quickCustomizeTool = quickCustomizeTool;
		}

		internal QuickCustomizeTool QuickCustomizeTool
		{
			get { return this.quickCustomizeTool; }
		}

		/// <summary>
		/// True when the picker has a visible item.
		/// </summary>
		protected internal override bool OkToDropDown
		{
			get { return this.VisibleMenuItemCount > 0; }
		}

		/// <summary>
		/// The manager's small image size.
		/// </summary>
		protected internal override Size ImageBaseSize
		{
			get { return this.ToolbarsManager.ImageSizeSmall; }
		}

		/// <summary>
		/// The quick customize tool's image list.
		/// </summary>
		protected internal override ImageList ImageList
		{
			get { return this.quickCustomizeTool.ImageList; }
		}

		/// <summary>
		/// Resolves the menu's appearance through the toolbars manager for the quick customize tool.
		/// </summary>
		protected internal override void ResolveMenuAppearance( ref AppearanceData appearance, ref AppearancePropFlags requestedProps )
		{
			this.ToolbarsManager.ResolvePopupAppearance( this.quickCustomizeTool, ref appearance, ref requestedProps );
		}
	}

	#endregion ToolbarPickerMenuAgent
}

using System;
using System.Drawing;
using System.Windows.Forms;
using Infragistics.Shared;

namespace Infragistics.Win.UltraWinToolbars
{
	#region ToolMenuItem

	/// <summary>
	/// A menu item that shows a tool of a popup menu: caption, image, shortcut, checked state, submenu.
	/// </summary>
	internal class ToolMenuItem : MenuItemBase
	{
		private ToolBase tool;
		private bool activated = false;
		private bool isBeingCustomized = false;

		internal ToolMenuItem( ToolBase tool )
		{
			this.tool = tool;
		}

		/// <summary>
		/// Whether activating the item makes its tool the manager's active tool; true here.
		/// </summary>
		protected virtual bool ActivatesTool
		{
			get { return true; }
		}

		/// <summary>
		/// Activates the item if it can be, and makes an enabled item's tool the manager's active tool.
		/// </summary>
		protected internal override void Activate()
		{
			if ( !this.CanActivate )
				return;

			base.Activate();

			if ( this.Enabled )
			{
				if ( this.ActivatesTool && this.ToolbarsManager.ActiveTool != this.tool )
					this.ToolbarsManager.InternalSetActiveTool( this.tool, true, true );

				this.activated = true;
			}
		}

		/// <summary>
		/// Deactivates the item and stops its tool being the manager's active tool.
		/// </summary>
		protected internal override void Deactivate()
		{
			base.Deactivate();

			this.activated = false;

			if ( this.ActivatesTool && this.ToolbarsManager != null && this.ToolbarsManager.ActiveTool == this.tool )
				this.ToolbarsManager.InternalSetActiveTool( this.tool, false, false );
		}

		/// <summary>
		/// Whether the tool instance displays its image.
		/// </summary>
		protected internal override bool DisplayImage
		{
			get { return this.tool.InstanceDisplaysImage; }
		}

		/// <summary>
		/// Whether the tool instance displays its text; always when it displays no image.
		/// </summary>
		protected internal override bool DisplayText
		{
			get { return this.tool.InstanceDisplaysText || !this.tool.InstanceDisplaysImage; }
		}

		/// <summary>
		/// True while the item is activated or its submenu is open.
		/// </summary>
		protected internal override bool DrawAsActive
		{
			get { return this.activated || ( this.IsPopup && this.IsOpen ); }
		}

		/// <summary>
		/// Whether the tool is pressed.
		/// </summary>
		protected internal override bool DrawAsPressed
		{
			get { return this.tool.IsPressed; }
		}

		/// <summary>
		/// True for a state button tool, whose state shows as a check mark.
		/// </summary>
		protected internal override bool DrawStateUsingCheckmark
		{
			get { return this.tool.UnderlyingTool is StateButtonTool; }
		}

		/// <summary>
		/// Drops down the tool's popup, if it has one and is enabled.
		/// </summary>
		protected internal override void DropDown( Control owningControl, Point point, Rectangle exclusionRect, DropDownPosition dropDownPosition,
			bool delay, bool closeIfAlreadyOpen, bool alignRight, bool autocloseDropdown )
		{
			PopupToolBase popupTool = this.tool.PopupTool;

			if ( popupTool == null || !this.tool.EnabledResolved )
				return;

			popupTool.DropDown( owningControl, point, exclusionRect, dropDownPosition, delay, closeIfAlreadyOpen, alignRight, autocloseDropdown, null );
		}

		/// <summary>
		/// Whether the tool is enabled.
		/// </summary>
		protected internal override bool Enabled
		{
			get { return this.tool.EnabledResolved; }
		}

		/// <summary>
		/// Creates or re-uses a popup menu item element for the item.
		/// </summary>
		protected override UIElement GetMenuUIElement( UIElement parentElement, UIElement previousElement )
		{
			return PopupMenuItemUIElement.GetElement( parentElement, previousElement, this );
		}

		/// <summary>
		/// The popup menu item element type.
		/// </summary>
		protected internal override Type GetMenuUIElementType()
		{
			return typeof( PopupMenuItemUIElement );
		}

		/// <summary>
		/// Returns the size of the item's text in its resolved font.
		/// </summary>
		protected internal override Size GetTextSize()
		{
			AppearanceData appData = new AppearanceData();
			AppearancePropFlags flags = AppearancePropFlags.FontData;

			this.ResolveAppearance( ref appData, ref flags, this.DrawAsActive );

			return this.GetTextSize( appData );
		}

		/// <summary>
		/// Returns the size of the item's text (only its height when no text shows), widened by an editor tool's editor.
		/// </summary>
		protected internal override Size GetTextSize( AppearanceData appearance )
		{
			if ( !this.DisplayText )
				return new Size( 0, this.ToolbarsManager.MeasureString( appearance, null, "Wg" ).Height );

			Size size = this.ToolbarsManager.MeasureString( appearance, null, this.Text );

			// an editor tool shows its editor right of its caption
			if ( null != this.Editor )
				size.Width += this.ToolbarsManager.Metrics.EditorLabelPadding + this.tool.WidthResolved;

			return size;
		}

		/// <summary>
		/// The tool's editor, or null.
		/// </summary>
		protected internal override EmbeddableEditorBase Editor
		{
			get { return this.tool.Editor; }
		}

		/// <summary>
		/// The tool's image list, else the menu agent's.
		/// </summary>
		protected internal override ImageList ImageList
		{
			get
			{
				ImageList imageList = this.tool.ImageList;
				return imageList != null ? imageList : this.MenuAgent.ImageList;
			}
		}

		/// <summary>
		/// Increments the tool's click count and returns it.
		/// </summary>
		protected internal override int IncrementClickCount()
		{
			return this.tool.IncrementClickCount();
		}

		/// <summary>
		/// Whether the item is being customized; setting it true makes its tool the manager's tool being customized.
		/// </summary>
		protected internal override bool IsBeingCustomized
		{
			get { return this.isBeingCustomized; }
			set
			{
				this.isBeingCustomized = value;

				if ( value )
					this.ToolbarsManager.ToolBeingCustomized = this.tool;
			}
		}

		/// <summary>
		/// True when the item shows a check mark for a pressed state button tool.
		/// </summary>
		protected internal override bool IsCheckedAsVisible
		{
			get { return this.DrawStateUsingCheckmark && this.DrawAsPressed; }
		}

		/// <summary>
		/// Whether the tool is resolved to begin a group.
		/// </summary>
		protected internal override bool IsFirstInGroup
		{
			get { return this.tool.IsFirstInGroupResolved; }
		}

		/// <summary>
		/// True when the tool's popup is open.
		/// </summary>
		protected internal override bool IsOpen
		{
			get
			{
				PopupToolBase popupTool = this.tool.PopupTool;
				return popupTool != null && popupTool.IsOpen;
			}
		}

		/// <summary>
		/// True when the tool has a popup.
		/// </summary>
		protected internal override bool IsPopup
		{
			get { return this.tool.PopupTool != null; }
		}

		/// <summary>
		/// Drops down the tool's popup; for any other tool counts the click and clicks the tool.
		/// </summary>
		protected internal override void OnClick()
		{
			if ( this.IsPopup )
			{
				this.DropDown( false, false, true );
				return;
			}

			this.tool.IncrementClickCount();
			this.tool.OnToolClick();
		}

		/// <summary>
		/// Acts as if the enter key was pressed on the item.
		/// </summary>
		protected internal override void OnMnemonicPressed()
		{
			this.ProcessEnterKey();
		}

		/// <summary>
		/// Whether the tool is resolved as recently used.
		/// </summary>
		protected internal override bool RecentlyUsed
		{
			get { return this.tool.RecentlyUsedResolved; }
		}

		/// <summary>
		/// Resolves the appearance through the tool, with the tool's image merged in.
		/// </summary>
		protected internal override void ResolveAppearance( ref AppearanceData appearance, ref AppearancePropFlags requestedProps, bool drawAsActive )
		{
			ToolPropsBase.MergeToolImage( this.tool, ref appearance, ref requestedProps );
			this.tool.ResolveAppearance( ref appearance, ref requestedProps, drawAsActive, this.DrawAsPressed );
		}

		/// <summary>
		/// The text of the tool's shortcut.
		/// </summary>
		protected internal override string ShortcutText
		{
			get { return this.tool.SharedProps.ShortcutString; }
		}

		/// <summary>
		/// The tool's resolved caption.
		/// </summary>
		protected internal override string Text
		{
			get { return this.tool.CaptionResolved; }
		}

		/// <summary>
		/// The tool shown by the item.
		/// </summary>
		protected internal override ToolBase Tool
		{
			get { return this.tool; }
		}
	}

	#endregion ToolMenuItem

	#region AddRemoveToolMenuItem

	/// <summary>
	/// An item of the add or remove buttons menu: toggles whether its tool shows on the toolbar.
	/// </summary>
	internal class AddRemoveToolMenuItem : ToolMenuItem
	{
		internal AddRemoveToolMenuItem( ToolBase tool ) : base( tool )
		{
		}

		/// <summary>
		/// False: activating the item leaves the manager's active tool alone.
		/// </summary>
		protected override bool ActivatesTool
		{
			get { return false; }
		}

		/// <summary>
		/// True: the item always shows the tool's image.
		/// </summary>
		protected internal override bool DisplayImage
		{
			get { return true; }
		}

		/// <summary>
		/// True: the item always shows the tool's text.
		/// </summary>
		protected internal override bool DisplayText
		{
			get { return true; }
		}

		/// <summary>
		/// False: the item is never drawn pressed.
		/// </summary>
		protected internal override bool DrawAsPressed
		{
			get { return false; }
		}

		/// <summary>
		/// True: the item is always enabled.
		/// </summary>
		protected internal override bool Enabled
		{
			get { return true; }
		}

		/// <summary>
		/// True when the tool is visible on its toolbar.
		/// </summary>
		protected internal override bool IsCheckedAsVisible
		{
			get { return this.Tool.VisibleResolved; }
		}

		/// <summary>
		/// False: the item begins no group.
		/// </summary>
		protected internal override bool IsFirstInGroup
		{
			get { return false; }
		}

		/// <summary>
		/// False: the item has no submenu.
		/// </summary>
		protected internal override bool IsOpen
		{
			get { return false; }
		}

		/// <summary>
		/// False: the item has no submenu.
		/// </summary>
		protected internal override bool IsPopup
		{
			get { return false; }
		}

		/// <summary>
		/// Shows or hides the tool on its toolbar and redraws the item.
		/// </summary>
		protected internal override void OnClick()
		{
			this.Tool.CustomizedVisible = this.Tool.VisibleResolved ? DefaultableBoolean.False : DefaultableBoolean.True;

			if ( this.UIElement != null )
				this.UIElement.Invalidate();
		}

		/// <summary>
		/// Shows or hides the tool, leaving the menu open; returns true.
		/// </summary>
		protected internal override bool ProcessEnterKey()
		{
			this.OnClick();
			return true;
		}

		/// <summary>
		/// True: the item counts as recently used, so it always shows.
		/// </summary>
		protected internal override bool RecentlyUsed
		{
			get { return true; }
		}

		/// <summary>
		/// Takes the image from the tool and the rest from the popup item appearance of the menu.
		/// </summary>
		protected internal override void ResolveAppearance( ref AppearanceData appearance, ref AppearancePropFlags requestedProps, bool drawAsActive )
		{
			if ( ( requestedProps & AppearancePropFlags.Image ) != 0 )
			{
				AppearancePropFlags imageFlags = AppearancePropFlags.Image;
				ToolPropsBase.MergeToolImage( this.Tool, ref appearance, ref imageFlags );
				this.Tool.ResolveAppearance( ref appearance, ref imageFlags, false, false );
				requestedProps &= ~( AppearancePropFlags.Image & ~imageFlags );
			}

			this.ToolbarsManager.ResolvePopupItemAppearance( this.MenuAgent.PopupTool, ref appearance, ref requestedProps, drawAsActive );
		}

		/// <summary>
		/// True: the item shows its add or remove check.
		/// </summary>
		protected override bool ShowAddRemoveCheck
		{
			get { return true; }
		}
	}

	#endregion AddRemoveToolMenuItem

	#region SpecialCommandMenuItemBase

	/// <summary>
	/// Base of the menu items that run a command of the component rather than a tool.
	/// </summary>
	internal abstract class SpecialCommandMenuItemBase : MenuItemBase
	{
		private MenuAgentBase ownerAgent;
		private bool activated = false;

		internal SpecialCommandMenuItemBase( MenuAgentBase menuAgent )
		{
			this.ownerAgent = menuAgent;
		}

		internal MenuAgentBase OwnerAgent
		{
			get { return this.ownerAgent; }
		}

		/// <summary>
		/// Activates the item when it can be activated.
		/// </summary>
		protected internal override void Activate()
		{
			if ( !this.CanActivate )
				return;

			base.Activate();
			this.activated = true;
		}

		/// <summary>
		/// Deactivates the item.
		/// </summary>
		protected internal override void Deactivate()
		{
			base.Deactivate();
			this.activated = false;
		}

		/// <summary>
		/// False: the item shows no image.
		/// </summary>
		protected internal override bool DisplayImage
		{
			get { return false; }
		}

		/// <summary>
		/// True while the item is activated or its submenu is open.
		/// </summary>
		protected internal override bool DrawAsActive
		{
			get { return this.activated || ( this.IsPopup && this.IsOpen ); }
		}

		/// <summary>
		/// Does nothing: the item has no submenu of its own.
		/// </summary>
		protected internal override void DropDown( Control owningControl, Point point, Rectangle exclusionRect, DropDownPosition dropDownPosition,
			bool delay, bool closeIfAlreadyOpen, bool alignRight, bool autocloseDropdown )
		{
		}

		/// <summary>
		/// Creates or re-uses a popup menu item element for the item.
		/// </summary>
		protected override UIElement GetMenuUIElement( UIElement parentElement, UIElement previousElement )
		{
			return PopupMenuItemUIElement.GetElement( parentElement, previousElement, this );
		}

		/// <summary>
		/// The popup menu item element type.
		/// </summary>
		protected internal override Type GetMenuUIElementType()
		{
			return typeof( PopupMenuItemUIElement );
		}

		/// <summary>
		/// Returns the size of the item's text in its resolved font.
		/// </summary>
		protected internal override Size GetTextSize()
		{
			AppearanceData appData = new AppearanceData();
			AppearancePropFlags flags = AppearancePropFlags.FontData;

			this.ResolveAppearance( ref appData, ref flags, this.DrawAsActive );

			return this.GetTextSize( appData );
		}

		/// <summary>
		/// Returns the size of the item's text (of a space when it has none).
		/// </summary>
		protected internal override Size GetTextSize( AppearanceData appearance )
		{
			string text = this.Text;
			return this.ToolbarsManager.MeasureString( appearance, null, text.Length > 0 ? text : " " );
		}

		/// <summary>
		/// False: the item begins no group.
		/// </summary>
		protected internal override bool IsFirstInGroup
		{
			get { return false; }
		}

		/// <summary>
		/// Resolves the popup item appearance of the menu.
		/// </summary>
		protected internal override void ResolveAppearance( ref AppearanceData appearance, ref AppearancePropFlags requestedProps, bool drawAsActive )
		{
			this.ToolbarsManager.ResolvePopupItemAppearance( this.MenuAgent.PopupTool, ref appearance, ref requestedProps, drawAsActive );
		}
	}

	#endregion SpecialCommandMenuItemBase

	#region EmptyMenuItem

	/// <summary>
	/// The blank, disabled item of a popup menu that has no visible tools.
	/// </summary>
	internal class EmptyMenuItem : SpecialCommandMenuItemBase
	{
		private PopupMenuTool popupMenuTool;

		internal EmptyMenuItem( PopupMenuTool popupMenuTool ) : base( null )
		{
			this.popupMenuTool = popupMenuTool;
		}

		/// <summary>
		/// False: the item cannot be activated.
		/// </summary>
		protected internal override bool CanActivate
		{
			get { return false; }
		}

		/// <summary>
		/// False: the item is disabled.
		/// </summary>
		protected internal override bool Enabled
		{
			get { return false; }
		}

		/// <summary>
		/// False: the item has no mnemonic.
		/// </summary>
		protected internal override bool IsMnemonic( char charCode )
		{
			return false;
		}

		/// <summary>
		/// Ignores the enter key; returns false.
		/// </summary>
		protected internal override bool ProcessEnterKey()
		{
			return false;
		}
	}

	#endregion EmptyMenuItem

	#region ToolbarListMenuItem

	/// <summary>
	/// An item of the toolbar list: checked when its toolbar is visible; a click shows or hides the toolbar.
	/// </summary>
	internal class ToolbarListMenuItem : SpecialCommandMenuItemBase
	{
		private UltraToolbar toolbar;

		internal ToolbarListMenuItem( UltraToolbar toolbar ) : base( null )
		{
			this.toolbar = toolbar;
		}

		/// <summary>
		/// True when the toolbar is visible.
		/// </summary>
		protected internal override bool IsCheckedAsVisible
		{
			get { return this.toolbar.Visible; }
		}

		/// <summary>
		/// Shows or hides the toolbar.
		/// </summary>
		protected internal override void OnClick()
		{
			this.toolbar.Visible = !this.toolbar.Visible;
		}

		/// <summary>
		/// The toolbar's text.
		/// </summary>
		protected internal override string Text
		{
			get { return this.toolbar.Text; }
		}
	}

	#endregion ToolbarListMenuItem

	#region ToolbarPickerMenuItem

	/// <summary>
	/// An item of the quick customize toolbar picker: opens the add or remove buttons menu of its toolbar.
	/// </summary>
	internal class ToolbarPickerMenuItem : SpecialCommandMenuItemBase
	{
		private QuickCustomizeTool quickCustomizeTool;
		private UltraToolbar toolbar;

		internal ToolbarPickerMenuItem( QuickCustomizeTool quickCustomizeTool, UltraToolbar toolbar ) : base( null )
		{
			this.quickCustomizeTool = quickCustomizeTool;
			this.toolbar = toolbar;
		}

		/// <summary>
		/// Closes the add or remove buttons menu when it is open for this toolbar.
		/// </summary>
		protected internal override void CloseDropDown( bool delay )
		{
			if ( this.IsOpen )
				this.quickCustomizeTool.CloseAddRemoveButtonsMenu();
		}

		/// <summary>
		/// Drops down the add or remove buttons menu of the toolbar.
		/// </summary>
		protected internal override void DropDown( Control owningControl, Point point, Rectangle exclusionRect, DropDownPosition dropDownPosition,
			bool delay, bool closeIfAlreadyOpen, bool alignRight, bool autocloseDropdown )
		{
			this.quickCustomizeTool.DropDownAddRemoveButtonsMenu( this.toolbar, owningControl, point, exclusionRect, dropDownPosition,
				delay, closeIfAlreadyOpen, alignRight, autocloseDropdown );
		}

		/// <summary>
		/// True when the add or remove buttons menu is open for this toolbar.
		/// </summary>
		protected internal override bool IsOpen
		{
			get { return this.quickCustomizeTool.IsAddRemoveButtonsMenuOpen && this.quickCustomizeTool.AddRemoveButtonsToolbar == this.toolbar; }
		}

		/// <summary>
		/// True: the item opens a submenu.
		/// </summary>
		protected internal override bool IsPopup
		{
			get { return true; }
		}

		/// <summary>
		/// Drops down the add or remove buttons menu of the toolbar.
		/// </summary>
		protected internal override void OnClick()
		{
			this.DropDown( false, false, true );
		}

		/// <summary>
		/// The toolbar's text.
		/// </summary>
		protected internal override string Text
		{
			get { return this.toolbar.Text; }
		}
	}

	#endregion ToolbarPickerMenuItem

	#region ResetToolbarMenuItem

	/// <summary>
	/// The add or remove buttons item that resets the customizations of its toolbar.
	/// </summary>
	internal class ResetToolbarMenuItem : SpecialCommandMenuItemBase
	{
		private UltraToolbar toolbar;

		internal ResetToolbarMenuItem( UltraToolbar toolbar, AddRemoveButtonsAgent menuAgent ) : base( menuAgent )
		{
			this.toolbar = toolbar;
		}

		/// <summary>
		/// True: the item begins a group.
		/// </summary>
		protected internal override bool IsFirstInGroup
		{
			get { return true; }
		}

		/// <summary>
		/// Resets the toolbar's customizations.
		/// </summary>
		protected internal override void OnClick()
		{
			this.toolbar.ResetState();
		}

		/// <summary>
		/// The manager's reset toolbar text.
		/// </summary>
		protected internal override string Text
		{
			get { return this.ToolbarsManager.ResetToolbarLiteral; }
		}
	}

	#endregion ResetToolbarMenuItem

	#region CustomizeMenuItem

	/// <summary>
	/// The item that opens the customize dialog.
	/// </summary>
	internal class CustomizeMenuItem : SpecialCommandMenuItemBase
	{
		private bool isFirstInGroup;

		internal CustomizeMenuItem( MenuAgentBase menuAgent ) : this( menuAgent, true )
		{
		}

		internal CustomizeMenuItem( MenuAgentBase menuAgent, bool isFirstInGroup ) : base( menuAgent )
		{
			this.isFirstInGroup = isFirstInGroup;
		}

		/// <summary>
		/// Whether the item begins a group, as given when it was created.
		/// </summary>
		protected internal override bool IsFirstInGroup
		{
			get { return this.isFirstInGroup; }
		}

		/// <summary>
		/// Opens the customize dialog, unless customizing already or the manager has no container to dock within.
		/// </summary>
		protected internal override void OnClick()
		{
			UltraToolbarsManager manager = this.ToolbarsManager;

			if ( manager != null && !manager.Customizing && manager.DockWithinContainer != null )
				manager.Customize();
		}

		/// <summary>
		/// The manager's customize text.
		/// </summary>
		protected internal override string Text
		{
			get { return this.ToolbarsManager.CustomizeLiteral; }
		}
	}

	#endregion CustomizeMenuItem
}

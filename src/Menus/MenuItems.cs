using System;
using System.Drawing;
using System.Windows.Forms;
using Infragistics.Shared;

namespace Infragistics.Win.UltraWinToolbars
{
	#region ToolMenuItem

	/// <summary>A menu item that shows a tool of a popup menu: caption, image, shortcut, checked state, submenu.</summary>
	internal class ToolMenuItem : MenuItemBase
	{
		private ToolBase tool;
		private bool activated = false;
		private bool isBeingCustomized = false;

		internal ToolMenuItem( ToolBase tool )
		{
			this.tool = tool;
		}

		protected virtual bool ActivatesTool
		{
			get { return true; }
		}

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

		protected internal override void Deactivate()
		{
			base.Deactivate();

			this.activated = false;

			if ( this.ActivatesTool && this.ToolbarsManager != null && this.ToolbarsManager.ActiveTool == this.tool )
				this.ToolbarsManager.InternalSetActiveTool( this.tool, false, false );
		}

		protected internal override bool DisplayImage
		{
			get { return this.tool.InstanceDisplaysImage; }
		}

		protected internal override bool DisplayText
		{
			get { return this.tool.InstanceDisplaysText || !this.tool.InstanceDisplaysImage; }
		}

		protected internal override bool DrawAsActive
		{
			get { return this.activated || ( this.IsPopup && this.IsOpen ); }
		}

		protected internal override bool DrawAsPressed
		{
			get { return this.tool.IsPressed; }
		}

		protected internal override bool DrawStateUsingCheckmark
		{
			get { return this.tool.UnderlyingTool is StateButtonTool; }
		}

		protected internal override void DropDown( Control owningControl, Point point, Rectangle exclusionRect, DropDownPosition dropDownPosition,
			bool delay, bool closeIfAlreadyOpen, bool alignRight, bool autocloseDropdown )
		{
			PopupToolBase popupTool = this.tool.PopupTool;

			if ( popupTool == null || !this.tool.EnabledResolved )
				return;

			popupTool.DropDown( owningControl, point, exclusionRect, dropDownPosition, delay, closeIfAlreadyOpen, alignRight, autocloseDropdown, null );
		}

		protected internal override bool Enabled
		{
			get { return this.tool.EnabledResolved; }
		}

		protected override UIElement GetMenuUIElement( UIElement parentElement, UIElement previousElement )
		{
			return PopupMenuItemUIElement.GetElement( parentElement, previousElement, this );
		}

		protected internal override Type GetMenuUIElementType()
		{
			return typeof( PopupMenuItemUIElement );
		}

		protected internal override Size GetTextSize()
		{
			AppearanceData appData = new AppearanceData();
			AppearancePropFlags flags = AppearancePropFlags.FontData;

			this.ResolveAppearance( ref appData, ref flags, this.DrawAsActive );

			return this.GetTextSize( appData );
		}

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

		protected internal override EmbeddableEditorBase Editor
		{
			get { return this.tool.Editor; }
		}

		protected internal override ImageList ImageList
		{
			get
			{
				ImageList imageList = this.tool.ImageList;
				return imageList != null ? imageList : this.MenuAgent.ImageList;
			}
		}

		protected internal override int IncrementClickCount()
		{
			return this.tool.IncrementClickCount();
		}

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

		protected internal override bool IsCheckedAsVisible
		{
			get { return this.DrawStateUsingCheckmark && this.DrawAsPressed; }
		}

		protected internal override bool IsFirstInGroup
		{
			get { return this.tool.IsFirstInGroupResolved; }
		}

		protected internal override bool IsOpen
		{
			get
			{
				PopupToolBase popupTool = this.tool.PopupTool;
				return popupTool != null && popupTool.IsOpen;
			}
		}

		protected internal override bool IsPopup
		{
			get { return this.tool.PopupTool != null; }
		}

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

		protected internal override void OnMnemonicPressed()
		{
			this.ProcessEnterKey();
		}

		protected internal override bool RecentlyUsed
		{
			get { return this.tool.RecentlyUsedResolved; }
		}

		protected internal override void ResolveAppearance( ref AppearanceData appearance, ref AppearancePropFlags requestedProps, bool drawAsActive )
		{
			ToolPropsBase.MergeToolImage( this.tool, ref appearance, ref requestedProps );
			this.tool.ResolveAppearance( ref appearance, ref requestedProps, drawAsActive, this.DrawAsPressed );
		}

		protected internal override string ShortcutText
		{
			get { return this.tool.SharedProps.ShortcutString; }
		}

		protected internal override string Text
		{
			get { return this.tool.CaptionResolved; }
		}

		protected internal override ToolBase Tool
		{
			get { return this.tool; }
		}
	}

	#endregion ToolMenuItem

	#region AddRemoveToolMenuItem

	/// <summary>An item of the add or remove buttons menu: toggles whether its tool shows on the toolbar.</summary>
	internal class AddRemoveToolMenuItem : ToolMenuItem
	{
		internal AddRemoveToolMenuItem( ToolBase tool ) : base( tool )
		{
		}

		protected override bool ActivatesTool
		{
			get { return false; }
		}

		protected internal override bool DisplayImage
		{
			get { return true; }
		}

		protected internal override bool DisplayText
		{
			get { return true; }
		}

		protected internal override bool DrawAsPressed
		{
			get { return false; }
		}

		protected internal override bool Enabled
		{
			get { return true; }
		}

		protected internal override bool IsCheckedAsVisible
		{
			get { return this.Tool.VisibleResolved; }
		}

		protected internal override bool IsFirstInGroup
		{
			get { return false; }
		}

		protected internal override bool IsOpen
		{
			get { return false; }
		}

		protected internal override bool IsPopup
		{
			get { return false; }
		}

		protected internal override void OnClick()
		{
			this.Tool.CustomizedVisible = this.Tool.VisibleResolved ? DefaultableBoolean.False : DefaultableBoolean.True;

			if ( this.UIElement != null )
				this.UIElement.Invalidate();
		}

		protected internal override bool ProcessEnterKey()
		{
			this.OnClick();
			return true;
		}

		protected internal override bool RecentlyUsed
		{
			get { return true; }
		}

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

		protected override bool ShowAddRemoveCheck
		{
			get { return true; }
		}
	}

	#endregion AddRemoveToolMenuItem

	#region SpecialCommandMenuItemBase

	/// <summary>Base of the menu items that run a command of the component rather than a tool.</summary>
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

		protected internal override void Activate()
		{
			if ( !this.CanActivate )
				return;

			base.Activate();
			this.activated = true;
		}

		protected internal override void Deactivate()
		{
			base.Deactivate();
			this.activated = false;
		}

		protected internal override bool DisplayImage
		{
			get { return false; }
		}

		protected internal override bool DrawAsActive
		{
			get { return this.activated || ( this.IsPopup && this.IsOpen ); }
		}

		protected internal override void DropDown( Control owningControl, Point point, Rectangle exclusionRect, DropDownPosition dropDownPosition,
			bool delay, bool closeIfAlreadyOpen, bool alignRight, bool autocloseDropdown )
		{
		}

		protected override UIElement GetMenuUIElement( UIElement parentElement, UIElement previousElement )
		{
			return PopupMenuItemUIElement.GetElement( parentElement, previousElement, this );
		}

		protected internal override Type GetMenuUIElementType()
		{
			return typeof( PopupMenuItemUIElement );
		}

		protected internal override Size GetTextSize()
		{
			AppearanceData appData = new AppearanceData();
			AppearancePropFlags flags = AppearancePropFlags.FontData;

			this.ResolveAppearance( ref appData, ref flags, this.DrawAsActive );

			return this.GetTextSize( appData );
		}

		protected internal override Size GetTextSize( AppearanceData appearance )
		{
			string text = this.Text;
			return this.ToolbarsManager.MeasureString( appearance, null, text.Length > 0 ? text : " " );
		}

		protected internal override bool IsFirstInGroup
		{
			get { return false; }
		}

		protected internal override void ResolveAppearance( ref AppearanceData appearance, ref AppearancePropFlags requestedProps, bool drawAsActive )
		{
			this.ToolbarsManager.ResolvePopupItemAppearance( this.MenuAgent.PopupTool, ref appearance, ref requestedProps, drawAsActive );
		}
	}

	#endregion SpecialCommandMenuItemBase

	#region EmptyMenuItem

	/// <summary>The blank, disabled item of a popup menu that has no visible tools.</summary>
	internal class EmptyMenuItem : SpecialCommandMenuItemBase
	{
		private PopupMenuTool popupMenuTool;

		internal EmptyMenuItem( PopupMenuTool popupMenuTool ) : base( null )
		{
			this.popupMenuTool = popupMenuTool;
		}

		protected internal override bool CanActivate
		{
			get { return false; }
		}

		protected internal override bool Enabled
		{
			get { return false; }
		}

		protected internal override bool IsMnemonic( char charCode )
		{
			return false;
		}

		protected internal override bool ProcessEnterKey()
		{
			return false;
		}
	}

	#endregion EmptyMenuItem

	#region ToolbarListMenuItem

	/// <summary>An item of the toolbar list: checked when its toolbar is visible; a click shows or hides the toolbar.</summary>
	internal class ToolbarListMenuItem : SpecialCommandMenuItemBase
	{
		private UltraToolbar toolbar;

		internal ToolbarListMenuItem( UltraToolbar toolbar ) : base( null )
		{
			this.toolbar = toolbar;
		}

		protected internal override bool IsCheckedAsVisible
		{
			get { return this.toolbar.Visible; }
		}

		protected internal override void OnClick()
		{
			this.toolbar.Visible = !this.toolbar.Visible;
		}

		protected internal override string Text
		{
			get { return this.toolbar.Text; }
		}
	}

	#endregion ToolbarListMenuItem

	#region ToolbarPickerMenuItem

	/// <summary>An item of the quick customize toolbar picker: opens the add or remove buttons menu of its toolbar.</summary>
	internal class ToolbarPickerMenuItem : SpecialCommandMenuItemBase
	{
		private QuickCustomizeTool quickCustomizeTool;
		private UltraToolbar toolbar;

		internal ToolbarPickerMenuItem( QuickCustomizeTool quickCustomizeTool, UltraToolbar toolbar ) : base( null )
		{
			this.quickCustomizeTool = quickCustomizeTool;
			this.toolbar = toolbar;
		}

		protected internal override void CloseDropDown( bool delay )
		{
			if ( this.IsOpen )
				this.quickCustomizeTool.CloseAddRemoveButtonsMenu();
		}

		protected internal override void DropDown( Control owningControl, Point point, Rectangle exclusionRect, DropDownPosition dropDownPosition,
			bool delay, bool closeIfAlreadyOpen, bool alignRight, bool autocloseDropdown )
		{
			this.quickCustomizeTool.DropDownAddRemoveButtonsMenu( this.toolbar, owningControl, point, exclusionRect, dropDownPosition,
				delay, closeIfAlreadyOpen, alignRight, autocloseDropdown );
		}

		protected internal override bool IsOpen
		{
			get { return this.quickCustomizeTool.IsAddRemoveButtonsMenuOpen && this.quickCustomizeTool.AddRemoveButtonsToolbar == this.toolbar; }
		}

		protected internal override bool IsPopup
		{
			get { return true; }
		}

		protected internal override void OnClick()
		{
			this.DropDown( false, false, true );
		}

		protected internal override string Text
		{
			get { return this.toolbar.Text; }
		}
	}

	#endregion ToolbarPickerMenuItem

	#region ResetToolbarMenuItem

	/// <summary>The add or remove buttons item that resets the customizations of its toolbar.</summary>
	internal class ResetToolbarMenuItem : SpecialCommandMenuItemBase
	{
		private UltraToolbar toolbar;

		internal ResetToolbarMenuItem( UltraToolbar toolbar, AddRemoveButtonsAgent menuAgent ) : base( menuAgent )
		{
			this.toolbar = toolbar;
		}

		protected internal override bool IsFirstInGroup
		{
			get { return true; }
		}

		protected internal override void OnClick()
		{
			this.toolbar.ResetState();
		}

		protected internal override string Text
		{
			get { return this.ToolbarsManager.ResetToolbarLiteral; }
		}
	}

	#endregion ResetToolbarMenuItem

	#region CustomizeMenuItem

	/// <summary>The item that opens the customize dialog.</summary>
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

		protected internal override bool IsFirstInGroup
		{
			get { return this.isFirstInGroup; }
		}

		protected internal override void OnClick()
		{
			UltraToolbarsManager manager = this.ToolbarsManager;

			if ( manager != null && !manager.Customizing && manager.DockWithinContainer != null )
				manager.Customize();
		}

		protected internal override string Text
		{
			get { return this.ToolbarsManager.CustomizeLiteral; }
		}
	}

	#endregion CustomizeMenuItem
}

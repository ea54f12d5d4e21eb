using System;
using System.ComponentModel;
using System.ComponentModel.Design;
using System.Windows.Forms.Design;
using System.Windows.Forms;
using System.Drawing;
using System.Drawing.Design;
using System.Drawing.Drawing2D;
using System.Security.Permissions;

using Infragistics.Shared;
using Infragistics.Shared.Serialization;
using Infragistics.Win; 
namespace Infragistics.Win.UltraWinToolbars
{
	#region ListToolMenuItem

	internal class ListToolMenuItem : ToolMenuItem
	{

		#region Member Variables
		
		private int  listToolItemIndex = -1;
		private bool activated = false;
		private bool forceFirstInGroup = false;
		private bool isBeingCustomized = false;

		#endregion Member Variables

		#region Constants

		internal static readonly int MOREITEMS_ENTRY		= -2;
		internal static readonly int ARRANGEICONS_ENTRY		= -3;
		internal static readonly int CASCADE_ENTRY			= -4;
		internal static readonly int CLOSEWINDOWS_ENTRY		= -5;
		internal static readonly int TILEHORIZONTAL_ENTRY	= -6;
		internal static readonly int TILEVERTICAL_ENTRY		= -7;
		internal static readonly int MINIMIZE_ENTRY			= -8;

		#endregion Constants
		
		#region Constructor

		public ListToolMenuItem( ToolBase listTool, int listToolItemIndex ) 
			: base( listTool ) 
		{
			this.listToolItemIndex = listToolItemIndex;
		}

		#endregion Constructor

		#region Base Class Overrides

		#region ActivatesTool
		
		
		/// <summary>
		/// Indicates if the tool is activated when clicked 
		/// </summary>
		protected override bool ActivatesTool
		{
			get{ return true; }
		}

		#endregion ActivatesTool

		#region Activate
		
		/// <summary>
		/// Called when a tool activates one of its commands
		/// </summary>
		protected internal override void Activate()
		{
			// base class activates itself
			base.Activate();

			// make ourself active only if we are enabled and activatable
			if ( this.Enabled && this.CanActivate )
				this.activated = true;
		}

		#endregion Activate

        #region CanActivate
    
		/// <summary>
		/// Indicates whether the tool can actually be activated. For example, in the case
		/// of a combo, the combo can either be open or it shouldn't be made active (e.g.
		/// a nonfunctioning [x]).
		/// </summary>
		protected internal override bool CanActivate 
		{
			get 
			{
				return base.CanActivate;
			}
		}

        #endregion //CanActivate

		#region Deactivate
		
		/// <summary>
		/// Called when a tool deactivates one of its commands
		/// </summary>
		protected internal override void Deactivate()
		{
			// base class deactivates itself
			base.Deactivate();

			this.activated = false;
		}

		#endregion Deactivate

		#region DisplayCustomizeContextMenu
		
		protected internal override void DisplayCustomizeContextMenu( Point location ){}

		#endregion DisplayCustomizeContextMenu
		
		#region DisplayImage
		
		/// <summary>
		/// Gets a value indicating whether the Image should be drawn
		/// </summary>
		// Draw as plain text by default
		//
		protected internal override bool DisplayImage
		{
			get{ return false; }
		}

		#endregion DisplayImage
		
		#region DisplayText
		
		/// <summary>
		/// Gets a value indicating whether the text should be displayed as part of the visual item.
		/// </summary>
		protected internal override bool DisplayText
		{
			get{ return true; }
		}

		#endregion DisplayText
		
		#region DrawAsActive
		
		/// <summary>
		/// Gets a value indicating whether the button should be drawn as if it is active.
		/// </summary>
		protected internal override bool DrawAsActive
		{	 
			get{ return activated; }
		}

		#endregion DrawAsActive

		#region DrawAsPressed
		
		/// <summary>
		/// Gets a value indicating whether the button should be drawn as if it is pressed.
		/// </summary>
		protected internal override bool DrawAsPressed
		{
			// Only draw the selected item as pressed 
			// if the parent tool has its DisplayCheckmark property 
			// set to true.
			//
			get
			{
				if ( this.ListTool == null || this.IsSpecialEntry || !this.DrawStateUsingCheckmark )
				{
					return false;
				}

				ListTool lt = this.ListTool;
				return lt.SelectedItem == this.ListToolItem && !this.IsSpecialEntry; 
			}
		}

		#endregion DrawAsPressed

		#region DrawStateUsingCheckmark
		
		/// <summary>
		/// Indicates whether the DrawAsHot state should be indicated by drawing as if 
		/// the item is checked.
		/// </summary>
		protected internal override bool DrawStateUsingCheckmark
		{
			get { return this.ListTool != null && this.ListTool.DisplayCheckmark; }
		}

		#endregion DrawStateUsingCheckmark

		#region DropDown
		

		protected internal override void DropDown( Control		owningControl, 
										 Point			point,
										 Rectangle		exclusionRect, 
										 DropDownPosition dropDownPosition,
										 bool delay,
										 bool closeIfAlreadyOpen,
										 bool alignRight,
										 bool autocloseDropdown )
		{
			// do nothing - this item does not support dropdowns
		}

		#endregion //DropDown

		#region Editor

		/// <summary>
		/// Gets the editor assoicated with this menu item.
		/// </summary>
		protected internal override EmbeddableEditorBase Editor
		{
			get { return null; 	}
		}

		#endregion Editor

		#region Enabled

		/// <summary>
		/// Gets a value indicating whether the item is enabled (e.g. accessible)
		/// </summary>
		protected internal override bool Enabled
		{
			get
			{ 
				// If this is a special entry return true if there are any child items
				//
				if ( this.IsArrangeIconsEntry	|| this.IsCascadeEntry			||		
					 this.IsCloseWindowsEntry	|| this.IsTileHorizontalEntry	||
					 this.IsTileVerticalEntry	|| this.IsMinimizeEntry )
				{
					return this.ListTool.ListToolItems.Count > 0;
				}

				return this.Tool.EnabledResolved;      
			}
		}

		#endregion Enabled
		
		#region OnClick
		

		/// <summary>
		/// Called by the base class when a menu item is clicked.
		/// </summary>
		protected internal override void OnClick()
		{           
			if ( this.IsMoreItemsEntry )
			{
				// The BeforeDisplayMoreItemsDialog event can be cancelled
				// to cancel the display of built-in MoreItemsDialog or MoreWindowsDialog.
				// 
				CancelableToolEventArgs eventArgs = new CancelableToolEventArgs( this.ListTool );
				this.ToolbarsManager.FireEvent( ToolbarEventIds.BeforeDisplayMoreItemsDialog, eventArgs );
				if ( ! eventArgs.Cancel )
				{				
					if (this.ListTool != null && this.ListTool.UnderlyingTool != null && this.ListTool.UnderlyingTool is MdiWindowListTool)
					{
						// Create and display Window dialog box
						MoreWindowsDialog dlg = new MoreWindowsDialog (this.ToolbarsManager, this.ListTool.UnderlyingTool as MdiWindowListTool);
						dlg.StartPosition = FormStartPosition.CenterParent;
						dlg.ShowDialog (this.ToolbarsManager.FindContainer());
						
						if (dlg.IndexToActivate != -1)
							this.MdiWindowListTool.SelectedItemIndex = dlg.IndexToActivate;

						dlg.Dispose();
					}
					else
					{
						MoreItemsDialog dlg = new MoreItemsDialog( this.ToolbarsManager,
							this.ListTool );

						dlg.StartPosition = FormStartPosition.CenterParent;

						dlg.ShowDialog( this.ToolbarsManager.FindContainer() );

						dlg.Dispose();
					}
				}
			}
			else if ( this.IsArrangeIconsEntry )
			{
				if (this.MdiWindowListTool != null)
					this.MdiWindowListTool.ArrangeIcons ();
			}
			else if ( this.IsCascadeEntry )
			{
				if (this.MdiWindowListTool != null)
					this.MdiWindowListTool.CascadeWindows ();
			}
			else if ( this.IsCloseWindowsEntry )
			{
				if (this.MdiWindowListTool != null)
					this.MdiWindowListTool.CloseAllWindows ();
			}
			else if ( this.IsTileHorizontalEntry )
			{
				if (this.MdiWindowListTool != null)
					this.MdiWindowListTool.TileWindowsHorizontally ();
			}
			else if ( this.IsTileVerticalEntry )
			{
				if (this.MdiWindowListTool != null)
					this.MdiWindowListTool.TileWindowsVertically ();
			}
			else if ( this.IsMinimizeEntry )
			{
				if (this.MdiWindowListTool != null)
					this.MdiWindowListTool.MinimizeAllWindows ();
			}
			else
			{
				this.ListTool.SelectedItemIndex = this.listToolItemIndex;
			}		
		}

		#endregion OnClick 
		
		#region GetMenuUIElement
		
		/// <summary>
		/// Performs lazy creation of a UIElement.
		/// </summary>
		/// <param name="parentElement">Returned element's, or if it does not exist, a new element's the parent element</param>
		/// <param name="previousElement">If supplied returns a reference to it, or if it does not exist, a new element with the ref to the existing element</param>
		/// <returns>A new or existing element. Via the previous pass by ref it will always return the new element.</returns>
		protected override UIElement GetMenuUIElement( UIElement parentElement, UIElement previousElement )
		{			
			return base.GetMenuUIElement( parentElement, previousElement );
		}

		#endregion // GetMenuUIElement	
        
		#region GetMenuUIElementType
		
		/// <summary>
		/// Returns the type of UIElement that this class can create.
		/// </summary>
		/// <returns>A UIElement object</returns>
		protected internal override Type GetMenuUIElementType()
		{
			return base.GetMenuUIElementType();
		}

		#endregion GetMenuUIElementType

		#region GetTextSize
		
		/// <summary>
		/// Returns the size of the text.
		/// </summary>
		/// <returns>A Size object containing the width and height of the text for this element.</returns>
		protected internal override Size GetTextSize()
		{
			AppearanceData appData = new AppearanceData();
			AppearancePropFlags flags = AppearancePropFlags.FontData | 
										AppearancePropFlags.FontSize |
										AppearancePropFlags.TextHAlign;

			if ( this.IsSpecialEntry )
			{
				if ( this.ListTool.ListToolItems.Count > 0 )
					this.ListTool.ListToolItems[0].Appearance.MergeData( ref appData, ref flags );
			}
			else
				this.ListToolItem.Appearance.MergeData( ref  appData, ref flags );

            this.ResolveAppearance(ref appData, ref flags, this.DrawAsActive);

			return GetTextSize( appData );
		}
        
		#endregion // GetTextSize	
		
		#region GetTextSize( AppearanceData appearance )

		/// <summary>
		/// Returns the size of the text using the appearance properties that correspond to the appearance passed in.
		/// </summary>
		/// <param name="appearance">Appearance whose settings are used to determine the size of the text</param>
		/// <returns>A Size object containing the width and height of the text with the properties set in appearance.</returns>
		protected internal override Size GetTextSize(AppearanceData appearance)
		{
			return this.ToolbarsManager.MeasureString(
				appearance, 
				null, 
				this.Text);
		}
		#endregion GetTextSize

		#region ImageList
		
		/// <summary>
		/// Indicates the list to obtain an image from.
		/// </summary>
		protected internal override ImageList ImageList
		{
			get
			{ 
				return null;
			}
		}

		#endregion ImageList
		
		#region IncrementClickCount
		
		/// <summary>
		/// Increments the click count on the tool represented by the menu item.
		/// </summary>
		/// <returns>The new click count</returns>
		protected internal override int IncrementClickCount()
		{
			return base.IncrementClickCount ();
		}

		#endregion IncrementClickCount
		
		#region IsBeingCustomized
		
		/// <summary>
		/// Gets or sets a value indicating whether the item is being customized by the user.
		/// </summary>
		protected internal override bool IsBeingCustomized
		{
			get
			{
				return this.isBeingCustomized;
			}
			set
			{
				this.isBeingCustomized = value;

				if ( this.isBeingCustomized )
					this.ToolbarsManager.ToolBeingCustomized = this.Tool;
			}
		}

		#endregion IsBeingCustomized

        #region IsFirstInGroup
     
		/// <summary>
		/// Returns true of the item is first in its group
		/// </summary>
		protected internal override bool IsFirstInGroup
		{
			get
			{
				if ( this.forceFirstInGroup )
					return true;

				return this.listToolItemIndex == 0;
			}
		}    

        #endregion IsFirstInGroup
    
        #region IsOpen
    
		/// <summary>
		/// Gets a value indicating whether the item should be handled by a popup window.
		/// </summary>
		protected internal override bool IsOpen
		{
			get{ return false; }
		}

        #endregion IsOpen
    
		#region IsPopup
		
		/// <summary>
		/// Gets a value indicating whether the item has a popup window associated with the item.
		/// </summary>
		protected internal override bool IsPopup
		{
			get{ return false; }
		}

		#endregion IsPopup
		
		#region RecentlyUsed
		
		/// <summary>
		/// Returns true if the menu item is recently used (or popular),
		/// false otherwise
		/// </summary>
		protected internal override bool RecentlyUsed
		{
			get
			{ 
				return true;
			}
		}
		#endregion RecentlyUsed
    
		#region ResolveAppearance

		/// <summary>        
		/// Called to resolve the appearance
		/// </summary>
		/// <param name="appearance">The appearance object to resolve</param>
		/// <param name="requestedProps">The properties to resolve</param>
		/// <param name="drawAsActive">Whether the button should be drawn as if it is pressed.</param>
		protected internal override void ResolveAppearance(
			ref AppearanceData appearance,
			ref AppearancePropFlags requestedProps,
            bool drawAsActive
			)
		{				
			ListTool tool = this.Tool.UnderlyingTool as ListTool;

			if ( null != tool )
				tool.ResolveAppearance(
					this.listToolItemIndex, 
					ref appearance, 
					ref requestedProps, 
					drawAsActive,
					this.DrawAsPressed );
		}	

		#endregion ResolveAppearance
    
		#region ShortcutText
		
		/// <summary>
		/// Indicates the shortcut text associated with the item.
		/// </summary>
		protected internal override string ShortcutText
		{
			get{ return string.Empty; }
		}

		#endregion ShortcutText
		
		#region Text
		
		/// <summary>
		/// Indicates the display text associated with the item.
		/// </summary>
		protected internal override string Text
		{
			get
			{
				if ( this.IsMoreItemsEntry )
					return this.ListTool.MoreItemsText;

				// The special entries replicate the functionality found with MDI Child Windows
				//
				if ( this.IsArrangeIconsEntry )
					return SR.GetString( "MdiCommandArrangeIcons" );
				
				if ( this.IsCascadeEntry )
					return SR.GetString( "MdiCommandCascade" );

				if ( this.IsCloseWindowsEntry )
					return SR.GetString( "MdiCommandCloseWindows" );

				if ( this.IsTileHorizontalEntry )
					return SR.GetString( "MdiCommandTileHorizontal" );

				if ( this.IsTileVerticalEntry )
					return SR.GetString( "MdiCommandTileVertical" );

				if ( this.IsMinimizeEntry )
					return SR.GetString( "MdiCommandMinimizeWindows" );


				return this.ListToolItem.Text;
			}
		}

		#endregion Text
		
		#region TextAreaSize
		
		/// <summary>
		/// Gets the size of the text area.
		/// </summary>
		protected internal override Size TextAreaSize
		{
			get
			{
				return base.TextAreaSize;
			}
		}

		#endregion TextAreaSize

		#region Tool
		
		/// <summary>
		/// Returns the tool associated with the menu item.
		/// </summary>
		protected internal override ToolBase Tool
		{
			get{ return base.Tool; }
		}

		#endregion Tool

		#endregion	// Base Class Overrides
		
			#region Internal 

		#region ForceFirstInGroup

		/// <summary>
		/// Determines whether the RibbonList item is first in its group.
		/// </summary>
		internal bool ForceFirstInGroup
		{
			get { return this.forceFirstInGroup; }
			set { this.forceFirstInGroup = value; }
		}

		#endregion //ForceFirstInGroup

		#endregion Internal

		#region Private Properties

		private bool IsArrangeIconsEntry 
		{
			get{ return this.listToolItemIndex == ARRANGEICONS_ENTRY; }
		}

		private bool IsCascadeEntry 
		{
			get{ return this.listToolItemIndex == CASCADE_ENTRY; }
		}

		private bool IsCloseWindowsEntry 
		{
			get{ return this.listToolItemIndex == CLOSEWINDOWS_ENTRY; }
		}

		private bool IsMinimizeEntry 
		{
			get{ return this.listToolItemIndex == MINIMIZE_ENTRY; }
		}

		private bool IsMoreItemsEntry 
		{
			get{ return this.listToolItemIndex == MOREITEMS_ENTRY; }
		}

		private bool IsSpecialEntry 
		{
			get{ return this.listToolItemIndex < -1; }
		}

		private bool IsTileHorizontalEntry 
		{
			get{ return this.listToolItemIndex == TILEHORIZONTAL_ENTRY; }
		}

		private bool IsTileVerticalEntry 
		{
			get{ return this.listToolItemIndex == TILEVERTICAL_ENTRY; }
		}

		private ListTool ListTool 
		{
			get
			{
				if ( null == this.Tool )
					return null;

				return this.Tool.UnderlyingTool as ListTool;
			}
		}

		private ListToolItem ListToolItem
		{
			get
			{
				// We don't have this for the special entries
				//
				if ( this.IsSpecialEntry )
					return null;

				return this.ListTool.ListToolItems[this.listToolItemIndex];
			}
		}

		private MdiWindowListTool MdiWindowListTool 
		{
			get
			{
				if ( null == this.Tool )
					return null;

				return this.Tool.UnderlyingTool as MdiWindowListTool;
			}
		}
		#endregion Private Properties
	}

	#endregion ListToolMenuItem

	#region LockToolbarsMenuItem

	internal class LockToolbarsMenuItem : SpecialCommandMenuItemBase
	{
		private bool isFirstInGroup;

		internal LockToolbarsMenuItem( MenuAgentBase menuAgent, bool isFirstInGroup ) : base ( menuAgent )
		{
			this.isFirstInGroup = isFirstInGroup;
		}

		#region IsCheckedAsVisible
		
		/// <summary>
		/// Indicates whether the tool is presently associated with a toolbar (or popup window)
		/// </summary>
		protected internal override bool IsCheckedAsVisible
		{
			get
			{
				return this.ToolbarsManager.LockToolbars;
			}
		}

		#endregion IsCheckedAsVisible
		
		#region Overrides

        #region GetMenuUIElement
    
			/// <summary>
			/// Performs lazy creation of a UIElement.
			/// </summary>
			/// <param name="parentElement">Returned element's, or if it does not exist, a new element's the parent element</param>
			/// <param name="previousElement">If supplied returns a reference to it, or if it does not exist, a new element with the ref to the existing element</param>
			/// <returns>A new or existing element. Via the previous pass by ref it will always return the new element.</returns>
            protected override UIElement GetMenuUIElement( UIElement parentElement, UIElement previousElement )
			{
				bool needNewElement = false;
				LockToolbarsUIElement element = null;

				// If there was an element passed initialize this element using it's values.
				if ( null != previousElement &&
					typeof(LockToolbarsUIElement) == previousElement.GetType() &&
					parentElement == previousElement.Parent )
				{
					element = previousElement as LockToolbarsUIElement;
				}
				else
				{
					needNewElement = true;
				}

				if ( needNewElement )
					element = new LockToolbarsUIElement( parentElement, this );
				
				element.InitializeElement( this );

				return element;
			}

        #endregion // GetMenuUIElement	
        #region GetMenuUIElementType
    
			/// <summary>
			/// Returns the type of UIElement that this class can create.
			/// </summary>
			/// <returns>A UIElement object</returns>
			protected internal override Type GetMenuUIElementType()
			{
				return typeof(LockToolbarsUIElement);
			}

        #endregion // GetMenuUIElementType	
    
		#region IsFirstInGroup		
		/// <summary>
		/// Returns true if this member should be displayed as the first item in a "group".
		/// </summary>
		protected internal override bool IsFirstInGroup
		{
			get
			{
				return this.isFirstInGroup;
			}
		}
		#endregion IsFirstInGroup

		#region OnClick

		/// <summary>
		/// Called by the base class when a menu item is clicked.
		/// </summary>
		protected internal override void OnClick()
		{
			// close dropdown but without destroying its highlighting info
			this.MenuAgent.CloseDropDown( false );

			// toggle lock toolbar property of the tools manager
			this.ToolbarsManager.LockToolbars = !this.ToolbarsManager.LockToolbars;
		}

		#endregion OnClick

		#region Text
		
		/// <summary>
		/// Indicates the display text associated with the item.
		/// </summary>
		protected internal override string Text
		{
			get
			{ 
				// return localized version
				return this.ToolbarsManager.LockToolbarsLiteral;
			}
		}
		#endregion Text

		#endregion Overrides
    
	}

	#endregion LockToolbarsMenuItem

}

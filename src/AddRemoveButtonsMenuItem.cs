/*
 * Represents the menu entry that opens the quick-customize submenu. In Office2000 style, dropping
 * it down opens the add/remove-buttons menu for the tool's toolbar; in other styles it opens the
 * toolbar picker menu, and IsOpen reports whichever of the two menus belongs to the current style.
 * The item keeps its own activated flag, which DrawAsActive combines with the manager's active
 * tool and the edit state. ResolveAppearance fills in style-specific alignment and highlight
 * colours before the toolbars manager resolves the remaining properties from the tool's popup.
 */
using System;
using System.Drawing;
using System.Windows.Forms;


namespace Infragistics.Win.UltraWinToolbars
{
    internal class AddRemoveButtonsMenuItem : MenuItemBase
    {
        #region Instance Variables

        private QuickCustomizeTool tool = null;

        /// <summary>
        /// Set only when Activate runs on an enabled item and cleared by Deactivate. DrawAsActive
        /// reads it to decide the highlight.
        /// </summary>
        private bool activated = false;

        #endregion //Instance Variables


        #region Constructor

        internal AddRemoveButtonsMenuItem( QuickCustomizeTool tool )
		{
            this.tool = tool;
        }

        #endregion Constructor


        #region Methods

        #region Protected Methods

        /// <summary>
        /// base.Activate notifies the menu agent and dirties the element. After that, the quick
        /// customize tool becomes the manager's active tool. Enabled is always true here, so
        /// activation sets the flag whenever CanActivate allowed it.
        /// </summary>
        protected internal override void Activate()
        {
            if ( this.CanActivate == false )
                return;

            base.Activate();

            if ( this.Enabled )
            {
                this.ToolbarsManager.InternalSetActiveTool( this.Tool, true, true );

                this.activated = true;
            }
        }

        /// <summary>
        /// Activation is refused while any tool is being edited.
        /// </summary>
        protected internal override bool CanActivate
        {
            get
            {
                if (this.ToolbarsManager != null && this.ToolbarsManager.ToolBeingEdited != null)
                    return false;

                return true;
            }
        }

        /// <summary>
        /// Closes the toolbar picker menu only when this item belongs to a QuickCustomizeAgent.
        /// Under any other agent the call does nothing, and the base close logic is not used.
        /// </summary>
        protected internal override void CloseDropDown( bool delay )
        {
            QuickCustomizeAgent menuAgent = this.MenuAgent as QuickCustomizeAgent;
            if ( menuAgent != null )
            {
                menuAgent.QuickCustomizeTool.CloseToolbarPickerMenu();
                return;
            }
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
            get
            {
                // && binds tighter than ||, so the item is drawn active whenever it is open. It is
                // also drawn active when it is activated, no tool is being edited, and either no
                // tool or this tool is the manager's active tool.
                return ( this.activated &&
                    this.ToolbarsManager.ToolBeingEdited == null && 
                    ( this.ToolbarsManager.ActiveTool == null || this.ToolbarsManager.ActiveTool == this.Tool ) ||
                    this.IsOpen );
            }
        }

        /// <summary>
        /// The manager's active tool is cleared first. Office2000 style then opens the add/remove
        /// menu for this toolbar, and other styles open the toolbar picker. alignRight is always
        /// passed as false.
        /// </summary>
        protected internal override void DropDown( Control owningControl, Point point, Rectangle exclusionRect, DropDownPosition dropDownPosition, bool delay, bool closeIfAlreadyOpen, bool alignRight, bool autocloseDropdown )
        {
            this.ToolbarsManager.InternalSetActiveTool( null, false, true );

            if ( ToolbarsManager.Style == ToolbarStyle.Office2000 )
            {
                this.tool.DropDownAddRemoveButtonsMenu( this.Toolbar, owningControl, point, exclusionRect, dropDownPosition, delay, closeIfAlreadyOpen, false, autocloseDropdown );
                return;
            }

            this.tool.DropDownToolbarPickerMenu( owningControl, point, exclusionRect, dropDownPosition, delay, closeIfAlreadyOpen, false, autocloseDropdown );
        }

        protected internal override bool Enabled
        {
            get { return true; }
        }

        /// <summary>
        /// A click only clears the active tool; the menu itself opens through DropDown.
        /// </summary>
        protected internal override void OnClick()
        {
            this.ToolbarsManager.InternalSetActiveTool( null, false, true );
        }

        #endregion //Protected Methods

            #region Base Class Overrides

        protected override UIElement GetMenuUIElement( UIElement parentElement, UIElement previousElement )
        {
            AddRemoveButtonsUIElement addRemoveMenuItemUIElement = null;

            // The previous element is reused only when its exact type matches, not a subclass;
            // otherwise a new element is created. Either way the element is re-initialized with
            // this item.
            if ( previousElement != null && previousElement.GetType() == typeof( AddRemoveButtonsUIElement ) )
                addRemoveMenuItemUIElement = previousElement as AddRemoveButtonsUIElement;

            if ( addRemoveMenuItemUIElement == null )
                addRemoveMenuItemUIElement = new AddRemoveButtonsUIElement( parentElement, this );

            addRemoveMenuItemUIElement.InitializeElement( this );
            return addRemoveMenuItemUIElement;
        }

        protected internal override Type GetMenuUIElementType()
        {
            return typeof( AddRemoveButtonsUIElement );
        }

        protected internal override Size GetTextSize()
        {
            AppearanceData appData = new AppearanceData();
            // Only FontData is requested; repeating the flag adds nothing. The font is resolved
            // with the current DrawAsActive, so the text is measured in the font it will be drawn
            // with.
            AppearancePropFlags flags = 
                AppearancePropFlags.FontData |
                AppearancePropFlags.FontData |
                AppearancePropFlags.FontData;

            this.ResolveAppearance( ref appData, ref flags, this.DrawAsActive );

            return this.GetTextSize( appData );
        }

        protected internal override Size GetTextSize( AppearanceData appearance )
        {
            string text = this.Text;

            return this.ToolbarsManager.MeasureString( appearance, null, text );
        }

        protected internal override ImageList ImageList
        {
            get { return null; }
        }

        protected internal override bool IsFirstInGroup
        {
            get { return true; }
        }

        /// <summary>
        /// The open state follows the same style split as DropDown, so it reports the menu that
        /// DropDown actually opened.
        /// </summary>
        protected internal override bool IsOpen
        {
            get
            {
                if ( this.ToolbarsManager.Style == ToolbarStyle.Office2000 )
                    return this.tool.IsAddRemoveButtonsMenuOpen;

                else
                    return this.tool.IsToolbarPickerMenuOpen;
            }
        }

        protected internal override bool IsPopup
        {
            get { return true; }
        }

        /// <summary>
        /// Office2000 style uses a fixed padding of 2 by 1 pixels; other styles use the base value,
        /// which is Size.Empty unless overridden.
        /// </summary>
        protected internal override Size Padding
        {
            get
            {
                if ( this.ToolbarsManager.Style == ToolbarStyle.Office2000 )
                    return new Size( 2, 1 );

                else
                    return base.Padding;
            }
        }

        protected internal override bool RecentlyUsed
        {
            get { return true; }
        }

        /// <summary>
        /// Left empty, so reposition requests for this item's drop-down are ignored.
        /// </summary>
        protected internal override void RepositionDropDown( Point newLocation, Rectangle newExclusionRect )
        {
        }

        protected internal override void ResolveAppearance( ref AppearanceData appearance, ref AppearancePropFlags requestedProps, bool drawAsActive )
        {
            // In Office2000 style, an active item that asks for ForeColor gets its back and fore
            // colours from the popup item appearance, resolved as not active. If that resolution
            // leaves both flags cleared, both properties are removed from requestedProps so the
            // later steps do not overwrite them.
            if ( drawAsActive && this.ToolbarsManager.Style == ToolbarStyle.Office2000 && ( (long)requestedProps & (long)AppearancePropFlags.ForeColor ) != 0 )
            {
                AppearancePropFlags flags = AppearancePropFlags.BackColor | AppearancePropFlags.ForeColor;

                this.ToolbarsManager.ResolvePopupItemAppearance( this.Tool != null ? this.Tool.PopupTool : null, ref appearance, ref flags, false );

                if ( flags == 0 )
                    requestedProps = requestedProps & ~( AppearancePropFlags.BackColor | AppearancePropFlags.ForeColor );
            }

            // Text is always left-aligned and vertically centred. XOR clears the bit here because
            // the test above has just shown that it is set.
            if ( ( (long)requestedProps & (long)AppearancePropFlags.TextHAlign ) != 0 )
            {
                appearance.TextHAlign = HAlign.Left;
                requestedProps = requestedProps ^ AppearancePropFlags.TextHAlign;
            }

            if ( ( (long)requestedProps & (long)AppearancePropFlags.TextVAlign ) != 0 )
            {
                appearance.TextVAlign = VAlign.Middle;
                requestedProps = requestedProps ^ AppearancePropFlags.TextVAlign;
            }

            // An open item in Office2000 style uses the menu icon-area colour as its background.
            if ( ( (long)requestedProps & (long)AppearancePropFlags.BackColor ) != 0 &&
                this.ToolbarsManager.Style == ToolbarStyle.Office2000 &&
                this.IsOpen )
            {
                appearance.BackColor = Infragistics.Shared.XPItemColor.MenuIconArea;
                requestedProps = requestedProps ^ AppearancePropFlags.BackColor;
            }

            // In Office2003 style, a highlight colour is applied only when BackColor is still
            // requested and no earlier step has set it. The open-highlight colour takes precedence
            // over the active highlight.
            if ( this.ToolbarsManager.Style == ToolbarStyle.Office2003 )
            {
                if ( this.IsOpen || drawAsActive )
                {
                    if ( ( (long)requestedProps & (long)AppearancePropFlags.BackColor ) != 0 )
                    {
                        if ( appearance.HasPropertyBeenSet( AppearancePropFlags.BackColor ) == false )
                        {
                            if ( this.IsOpen )
                                appearance.BackColor = Office2003Colors.AddRemoveOpenHighlight;

                            else if ( drawAsActive )
                                appearance.BackColor = Office2003Colors.AddRemoveHighlight;

                            requestedProps = requestedProps & ~AppearancePropFlags.BackColor;
                        }
                    }
                }
            }

            // This parses as (IsXpOr2003Style && IsOpen) ? false : drawAsActive. An open item in
            // XP or 2003 style is therefore resolved as not active, and any properties still
            // requested come from the tool's popup.
            bool drawAsActive2 = this.ToolbarsManager.IsXpOr2003Style && this.IsOpen ? false : drawAsActive;
            this.ToolbarsManager.ResolvePopupItemAppearance( this.Tool != null ? this.Tool.PopupTool : null, ref appearance, ref requestedProps, drawAsActive2 );
        }

        protected internal override string ShortcutText
        {
            get { return string.Empty; }
        }

        protected internal override string Text
        {
            get { return this.ToolbarsManager.AddRemoveButtonsLiteral; }
        }

        protected internal override Infragistics.Win.UltraWinToolbars.ToolBase Tool
        {
            get { return this.tool; }
        }

        #endregion //Base Class Overrides

        #endregion //Methods

        #region Internal Properties

        /// <summary>
        /// The toolbar of the quick customize tool, which DropDown passes along when it opens the
        /// Office2000 add/remove menu.
        /// </summary>
        internal UltraToolbar Toolbar
        {
            get { return this.tool.Toolbar; }
        }

        #endregion //Internal Properties
    }
}

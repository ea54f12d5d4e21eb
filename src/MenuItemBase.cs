/*
 * Supplies the shared behaviour of items held in a MenuItemsCollection. An item reaches its menu
 * agent, and through the agent its toolbars manager, only via its parent collection. A detached
 * item therefore reports a null agent and manager and an index of -1, and members that use the
 * agent or manager directly need the item to be attached. Virtual defaults describe a plain item,
 * and subclasses override them and supply the UI element. Size and TextAreaSize turn agent metrics
 * and measured text into pixel dimensions. DropDown turns the item's element into a screen anchor
 * for its submenu. IsInEditMode moves an embedded editor in and out of edit mode, and the UI
 * element is cached between layouts.
 */
using System;
using System.Windows.Forms;
using System.Drawing;
using Infragistics.Shared;


namespace Infragistics.Win.UltraWinToolbars
{
    internal abstract class MenuItemBase : KeyedSubObjectBase
    {
        #region Instance Variables

        /// <summary>
        /// The cached element. The UIElement getter drops it once it has been disposed, and
        /// GetMenuUIElement replaces it on each layout.
        /// </summary>
        private UIElement uiElement = null;

        #endregion //Instance Variables


        #region Constructor

        internal MenuItemBase()
        {
        }

        #endregion Constructor


        #region Properties

        #region Protected Properties

        protected internal virtual bool CanActivate
        {
            get { return true; }
        }

        protected internal virtual bool DisplayImage
        {
            get { return true; }
        }

        protected internal virtual bool DisplayText
        {
            get { return true; }
        }

        protected internal virtual bool DrawAsActive
        {
            get { return false; }
        }

        protected internal virtual bool DrawAsPressed
        {
            get { return false; }
        }

        protected internal virtual bool DrawStateUsingCheckmark
        {
            get { return false; }
        }

        protected internal virtual EmbeddableEditorBase Editor
        {
            get { return null; }
        }

        protected internal virtual bool Enabled
        {
            get { return true; }
        }

        protected internal virtual ImageList ImageList
        {
            get { return null; }
        }

        protected internal virtual bool IsBeingCustomized
        {
            get { return false; }
            // The setter ignores its value; subclasses that track customization override it.
            set { }
        }

        protected internal virtual bool IsCheckedAsVisible
        {
            get { return false; }
        }

        protected internal virtual bool IsMnemonic( char charCode )
        {
            // Only an item that is enabled, can be activated and displays its text answers to a
            // mnemonic. Control.IsMnemonic then checks whether the character follows an ampersand
            // in Text.
            if ( this.Enabled == false || this.CanActivate == false || this.DisplayText == false )
                return false;

            return Control.IsMnemonic( charCode, this.Text );
        }

        protected internal virtual bool IsOpen
        {
            get { return false; }
        }

        protected internal virtual bool IsPopup
        {
            get { return false; }
        }

        protected internal virtual bool IsFirstInGroup
        {
            get { return true; }
        }

        protected internal virtual Size Padding
        {
            get { return Size.Empty; }
        }

        protected internal virtual bool RecentlyUsed
        {
            get { return true; }
        }

        protected internal virtual string ShortcutText
        {
            get { return string.Empty; }
        }

        protected virtual bool ShowAddRemoveCheck
        {
            get { return false; }
        }

        protected internal virtual Size Size
        {
            get
            {
                // Width is the left text padding plus padding on both sides, plus the image and
                // its padding when images are shown, plus the side strip, plus 2 pixels in XP or
                // 2003 style or the raised border widths otherwise, plus the check column and 2
                // pixels, plus the text area width. Height is the larger of the check mark height
                // and max(text height, image height) + 2 × vertical padding + 2 × border
                // thickness. For example, text 13, image 16, padding 2 and border 1 give 16 + 4 +
                // 2 = 22, and a check height of 18 still yields 22.
                Size itemSize = new Size( 0, 0 );
                // The image size counts toward the height even when ShowImages is false.
                Size imageSize = this.MenuAgent.ImageSize;

                itemSize.Width = this.MenuAgent.Metrics.MenuitemTextPaddingLeft + 2 * this.MenuAgent.Metrics.PaddingAroundMenuitem;

                if ( this.MenuAgent.ShowImages )
                    itemSize.Width += imageSize.Width + 2 * this.MenuAgent.Metrics.MenuitemImagePaddingLeftRight;

                if ( this.MenuAgent.IsSideStripVisible )
                    itemSize.Width += this.MenuAgent.SideStripWidth;

                if ( this.ToolbarsManager.IsXpOr2003Style )
                    itemSize.Width += 2;
                else
                {
                    UIElementBorderWidths borderWidths = DrawUtility.CalculateBorderWidths( UIElementBorderStyle.Raised, Border3DSide.All );
                    itemSize.Width += borderWidths.Left + borderWidths.Right;
                }

                Size textArea = this.TextAreaSize;
                Size addRemoveSize;
                if ( this.MenuAgent.ShowAddRemoveCheckColumn )
                {
                    addRemoveSize = this.ToolbarsManager.CheckMarkElementSize;
                    itemSize.Width += addRemoveSize.Width + 2;
                }
                else
                {
                    addRemoveSize = new Size( 0, 0 );
                }


                itemSize.Height += Math.Max(
                    Math.Max(
                        textArea.Height,
                        imageSize.Height )
                                + 2 * this.MenuAgent.Metrics.MenuitemPaddingTopBottom
                                + 2 * this.MenuAgent.Metrics.MenuItemBorderThickness,
                    addRemoveSize.Height );

                // A separator height is added for a first-in-group item unless it is the item that
                // GetNextMenuItem returns when starting from null with the agent's non-recent
                // hiding applied. That item gets no separator above it.
                if ( this.IsFirstInGroup && this != this.MenuAgent.MenuItems.GetNextMenuItem( null, false, this.MenuAgent.HideNonRecentlyUsedItems, false ) )
                    itemSize.Height += this.MenuAgent.Metrics.MenuitemSeparatorHeight;

                itemSize.Width += textArea.Width;

                return itemSize;
            }
        }

        protected internal virtual string Text
        {
            get { return string.Empty; }
        }

        protected internal virtual Size TextAreaSize
        {
            get
            {
                // The width is the text width plus the arrow area, plus the text-to-shortcut gap
                // and the shortcut width when a shortcut exists. For example, text 60, arrow 20,
                // gap 10 and shortcut 40 give 130. The height is the text height alone.
                AppearanceData appData = new AppearanceData();
                AppearancePropFlags flags =
                    AppearancePropFlags.FontData |
                    AppearancePropFlags.FontData |
                    AppearancePropFlags.FontData;

                this.ResolveAppearance( ref appData, ref flags, this.DrawAsActive );

                Size textSize = this.GetTextSize( appData );

                Size shortcutSize = Size.Empty;
                string shortcutText = this.ShortcutText;
                if ( shortcutText != null && shortcutText != string.Empty )
                    shortcutSize = this.ToolbarsManager.MeasureString( appData, null, shortcutText );


                textSize.Width += this.MenuAgent.Metrics.MenuitemArrowAreaWidth;

                if ( shortcutSize.Width > 0 )
                    textSize.Width += this.MenuAgent.Metrics.MenuitemTextToShortcutPadding + shortcutSize.Width;

                return textSize;
            }
        }

        protected internal virtual ToolBase Tool
        {
            get { return null; }
        }

        #endregion //Protected Properties

            #region Internal Properties


        internal int Index 
        {
            get 
            {
                // Returns -1 when the item is not in a collection.
                if ( this.ParentCollection != null )
                    return this.ParentCollection.IndexOf( this );

                return -1;
            }
        }

        internal bool IsInEditMode 
        {
            // Reports false when there is no manager or no editor.
            get
            {
                if ( this.ToolbarsManager == null )
                    return false;

                return this.Editor != null && this.Editor.IsInEditMode;
            }
            set
            {
                if ( this.Editor == null )
                    return;

                if ( this.IsInEditMode != value )
                {
                    // To enter edit mode, the tool is activated first, and nothing further happens
                    // if the activation is refused or the tool has no UI element. Edit mode then
                    // begins on the first EmbeddableUIElementBase found beneath the tool's
                    // element. Entering edit mode needs Tool to be non-null whenever Editor is
                    // not.
                    if ( value == true )
                    {
                        // Activate the tool first
                        this.Tool.IsActiveTool = true;

                        // If we could not activate the tool, return
                        if ( this.Tool.IsActiveTool == false )
                            return;

                        UIElement toolUIElement = this.Tool.UIElement;

                        if ( toolUIElement == null )
                            return;

                        // Get the Embeddable element to activate edit mode on
                        if ( toolUIElement != null )
                            toolUIElement = toolUIElement.GetDescendant( typeof( EmbeddableUIElementBase ) );

                        // Activate the element if we got one
                        if ( toolUIElement != null )
                            this.Editor.EnterEditMode( toolUIElement as EmbeddableUIElementBase );
                    }
                    else
                    {
                        // Exits edit mode with the arguments false and true.
                        this.Editor.ExitEditMode( false, true );
                    }
                }
            }
        }

        internal MenuAgentBase MenuAgent
        {
            get
            {
                if ( this.ParentCollection == null )
                    return null;

                // An item outside a collection has no agent, and so ToolbarsManager also returns
                // null.
                return this.ParentCollection.MenuAgent;
            }
        }

        internal MenuItemsCollection ParentCollection
        {
            get { return this.PrimaryCollection as MenuItemsCollection; }
        }

        internal UltraToolbarsManager ToolbarsManager
        {
            get
            {
                if ( this.MenuAgent == null )
                    return null;

                return this.MenuAgent.ToolbarsManager;
            }
        }

        internal UIElement UIElement 
        {
            get 
            {
                if ( this.uiElement != null && this.uiElement.Disposed )
                    this.uiElement = null;

                return this.uiElement;
            }
        }

        #endregion //Internal Properties

        #endregion Properties


        #region Methods

        #region Abstract Methods

        protected internal abstract void DropDown( Control owningControl, Point point, Rectangle exclusionRect, DropDownPosition dropDownPosition,
            bool delay, bool closeIfAlreadyOpen, bool alignRight, bool autocloseDropdown );

        protected abstract UIElement GetMenuUIElement( UIElement parentElement, UIElement previousElement );

        protected internal abstract Type GetMenuUIElementType();

        #endregion //Abstract Methods

        #region Internal Methods

        /// <summary>
        /// Returns silently if the item is detached, the agent's popup control is missing or being
        /// disposed, the item has no element, or the element's control is unusable. The submenu is
        /// anchored at the top-right corner of the item's screen rectangle, opens toward the lower
        /// right, and treats that same rectangle as the area it must not cover.
        /// </summary>
        internal void DropDown( bool delay, bool closeIfAlreadyOpen, bool autocloseDropdown )
        {
            if ( this.ParentCollection == null )
                return;

            PopupControlBase popupControl = this.MenuAgent.PopupControl;

            if ( popupControl == null ||
                    popupControl.IsDisposed ||
                    popupControl.Disposing )
            {
                return;
            }

            UIElement itemElement = this.UIElement;

            if ( itemElement == null )
                return;

            Rectangle clientRect = itemElement.Rect;
            // In XP or 2003 style, the anchor uses the whole popup menu's rectangle at the item's
            // Y, shrunk by 1 pixel on every side, so the submenu lines up with the menu's outer
            // edge. For example, a popup at (0,0,150,300) with the item at Y 40 gives
            // (1,41,148,298), so the anchor's right edge is 149.
            if ( this.ToolbarsManager.IsXpOr2003Style )
            {
                PopupMenuControlUIElement popupMenuControlElement = itemElement.GetAncestor( typeof( PopupMenuControlUIElement ) ) as PopupMenuControlUIElement;
                if ( popupMenuControlElement != null )
                {
                    clientRect = popupMenuControlElement.Rect;
                    clientRect.Y = itemElement.Rect.Y;
                    clientRect.Inflate( -1, -1 );
                }
            }

            Control itemControl = itemElement.Control;
            if ( itemControl == null || itemControl.IsDisposed || itemControl.Disposing )
                return;

            Rectangle screenRect = itemControl.RectangleToScreen( clientRect );

            Rectangle exclusionRect = screenRect;

            this.DropDown( popupControl, new Point( screenRect.Right, screenRect.Top ), exclusionRect, 
                DropDownPosition.LowerRight, delay, closeIfAlreadyOpen, false, autocloseDropdown );
        }

        internal Rectangle GetImageRect( UIElement element )
        {
            return this.MenuAgent.GetImageRect( element, this.DrawAsActive );
        }

        /// <summary>
        /// The cached element is passed in as the previous element so that a subclass can reuse it,
        /// and the returned element becomes the new cache.
        /// </summary>
        internal UIElement GetMenuUIElement( UIElement parentElement )
        {
            this.uiElement = this.GetMenuUIElement( parentElement, this.UIElement );

            return this.uiElement;
        }
        #endregion //Internal Methods

        #region Protected Methods

        /// <summary>
        /// The agent is notified first, and then the element's children are dirtied so that the
        /// item is repainted in its active state.
        /// </summary>
        protected internal virtual void Activate()
        {
            this.MenuAgent.OnMenuItemActivated( this );

            UIElement element = this.UIElement;
            if ( element != null )
                element.DirtyChildElements();
        }

        protected internal virtual void CloseDropDown( bool delay )
        {
            PopupToolBase popupTool = null;
            if ( this.Tool != null )
                popupTool = this.Tool.PopupTool;

            // The drop-down is closed through the popup tool's menu agent, but only when
            // IsMenuAgentCreated reports that the agent exists.
            if ( popupTool != null && popupTool.IsMenuAgentCreated )
                popupTool.MenuAgent.CloseDropDown( delay );
        }

        protected internal virtual void Deactivate()
        {
            this.MenuAgent.OnMenuItemDeactivated( this );

            UIElement element = this.UIElement;
            if ( element != null )
                element.DirtyChildElements();
        }

        protected internal virtual void DisplayCustomizeContextMenu( Point location )
        {
        }

        protected internal virtual void OnClick() 
        {
        }

        protected internal virtual void RepositionDropDown( Point newLocation, Rectangle newExclusionRect )
        {
            // Only a popup item that is currently open passes its new location on to its popup
            // tool.
            if ( this.IsPopup == false || this.IsOpen == false )
                return;

            PopupToolBase popupTool = null;
            if ( this.Tool != null )
                popupTool = this.Tool.PopupTool;

            if ( popupTool != null )
                popupTool.RepositionDropDown( newLocation, newExclusionRect );
        }

        protected internal virtual void ResolveAppearance( ref AppearanceData appearance, ref AppearancePropFlags requestedProps, bool drawAsActive )
        {
        }

        protected internal virtual Size GetTextSize()
        {
            return Size.Empty;
        }

        protected internal virtual Size GetTextSize( AppearanceData appearance )
        {
            return Size.Empty;
        }

        protected internal virtual int IncrementClickCount()
        {
            return 0;
        }

        protected internal virtual void OnMnemonicPressed()
        {
            // By default, pressing a mnemonic behaves like a click.
            this.OnClick();
        }

        protected internal virtual bool ProcessEnterKey() 
        {
            // A non-popup item deactivates and closes every popup before its click runs, while a
            // popup item leaves the menus open. The key is always reported as handled.
            if ( this.IsPopup == false )
            {
                this.Deactivate();
                this.ToolbarsManager.PopupManager.CloseAllPopups();
            }

            this.OnClick();
            return true;
        }

        #endregion //Protected Methods

        #endregion Methods
    }
}

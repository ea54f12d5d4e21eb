/*
 * Drives the add/remove-buttons dropdown that a QuickCustomizeTool opens. GetPopupControl builds
 * an AddRemoveButtonsPopupControl and sizes it from the agent's own items. Images, appearance and
 * animation state are taken from the quick customize tool or from the toolbar or menu that owns
 * it. When the popup closes or a pending drop-down is cancelled, the agent tells the tool to close
 * its add/remove menu. Every item is listed with the add/remove check column, and items that were
 * not recently used are never hidden.
 */
using System;
using System.Drawing;
using System.Windows.Forms;


namespace Infragistics.Win.UltraWinToolbars
{
    internal class AddRemoveButtonsAgent : MenuAgentBase
    {
        private QuickCustomizeTool popupMenuTool = null;

        /// <summary>
        /// popupMenuTool must not be null, because the base constructor call reads its
        /// ToolbarsManager before the field is stored.
        /// </summary>
        public AddRemoveButtonsAgent( QuickCustomizeTool popupMenuTool )
            : base(popupMenuTool.ToolbarsManager)
        {
            this.popupMenuTool = popupMenuTool;
        }

        protected internal override bool EnforceIsVisibleOnMenus
        {
            get { return false; }
        }

        protected internal override PopupControlBase GetPopupControl()
        {
            AddRemoveButtonsPopupControl popupControl = new AddRemoveButtonsPopupControl(this);

            // The size is set before the control is returned, so the popup opens already fitted to
            // the items that CalculateRequiredDropDownSize measures.
            popupControl.Size = this.CalculateRequiredDropDownSize();

            return popupControl;
        }

        protected internal override bool HideNonRecentlyUsedItems
        {
            get { return false; }
        }

        protected internal override Size ImageBaseSize
        {
            get { return this.ToolbarsManager.ImageSizeSmall; }
        }

        protected internal override ImageList ImageList
        {
            get 
            {
                return this.QuickCustomizeTool.ImageList;
            }
        }

        /// <summary>
        /// Office2000 style always animates. Otherwise the value follows the owning toolbar's menu
        /// animation or the owning menu's sub-menu animation, and it falls back to true when the
        /// tool has neither owner.
        /// </summary>
        protected internal override bool IsMenuAnimationActive
        {
            get
            {
                if (ToolbarsManager.Style == ToolbarStyle.Office2000)
                    return true;

                if (this.QuickCustomizeTool.OwnerIsToolbar)
                    return this.QuickCustomizeTool.OwningToolbar.IsMenuAnimationActive;
                else if (this.QuickCustomizeTool.OwnerIsMenu)
                    return this.QuickCustomizeTool.OwningMenu.IsSubMenuAnimationActive;
                else
                    return true;
            }
            // The value is written through to whichever owner exists, even in Office2000 style.
            // With no toolbar or menu owner, the value is dropped.
            set 
            {
                if (this.QuickCustomizeTool.OwnerIsToolbar)
                    this.QuickCustomizeTool.OwningToolbar.IsMenuAnimationActive = value;
                else if (this.QuickCustomizeTool.OwnerIsMenu)
                    this.QuickCustomizeTool.OwningMenu.IsSubMenuAnimationActive = value;
            }
        }

        /// <summary>
        /// When no menu items are visible, the drop-down is refused, so an empty popup is never
        /// shown.
        /// </summary>
        protected internal override bool OkToDropDown
        {
            get { return this.VisibleMenuItemCount != 0; }
        }

        protected internal override void OnPendingDropDownCancelled()
        {
            this.QuickCustomizeTool.CloseAddRemoveButtonsMenu();
        }

        /// <summary>
        /// Sub-menu animation is switched back on before the base close handling runs. The tool is
        /// told to close its add/remove menu only after that handling has finished.
        /// </summary>
        protected internal override void OnPopupClosed(object sender, EventArgs e)
        {
            this.QuickCustomizeTool.IsSubMenuAnimationActive = true;

            base.OnPopupClosed(sender, e);

            this.QuickCustomizeTool.CloseAddRemoveButtonsMenu();
        }

        protected internal override bool ProcessLeftArrowKey()
        {
            // never show child menu for this type of menu

            this.CloseDropDown(false);

            // Returning true marks the key as handled after the drop-down has been closed without
            // delay.
            return true;
        }

        /// <summary>
        /// Popup appearance is resolved against the quick customize tool rather than against any
        /// single item.
        /// </summary>
        protected internal override void ResolveMenuAppearance( ref AppearanceData appearance, ref AppearancePropFlags requestedProps )
        {
            this.ToolbarsManager.ResolvePopupAppearance( this.QuickCustomizeTool, ref appearance, ref requestedProps );
        }
        
        /// <summary>
        /// True, so MenuItemBase.Size adds the check mark width plus 2 pixels to every item in this
        /// menu.
        /// </summary>
        protected internal override bool ShowAddRemoveCheckColumn
        {
            get { return true; }
        }

        protected override bool ShowSupplementalDropShadows
        {
            get { return false; }
        }

        internal QuickCustomizeTool QuickCustomizeTool
        {
            get { return this.popupMenuTool; }
        }
    }
}

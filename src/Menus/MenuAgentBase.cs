using System;
using System.Drawing;
using System.Windows.Forms;

namespace Infragistics.Win.UltraWinToolbars
{
	/// <summary>
	/// Drives one drop down: its menu items, the popup window it shows them in, activation and the keyboard.
	/// </summary>
	internal abstract class MenuAgentBase
	{
		#region Members

		internal const int AUTODROPDOWN_DELAY = 400;

		private UltraToolbarsManager toolbarsManager;
		private MenuItemsCollection menuItems;
		private PopupControlBase popupControl;
		private MenuItemBase activeMenuItem;
		private Rectangle dropDownRect = Rectangle.Empty;
		private bool isOpen;
		private bool isClosing;
		private bool isDropDownHidden;
		private bool isMenuAnimationActive = true;
		private Timer showFullMenusTimer;

		#endregion Members

		#region Constructor

		/// <summary>
		/// Creates the agent for the toolbars manager.
		/// </summary>
		protected MenuAgentBase( UltraToolbarsManager toolbarsManager )
		{
			this.toolbarsManager = toolbarsManager;
		}

		#endregion Constructor

		#region Properties

		internal MenuItemBase ActiveMenuItem
		{
			get { return this.activeMenuItem; }
		}

		internal Rectangle DropDownRect
		{
			get { return this.dropDownRect; }
		}

		internal Size ImageSize
		{
			get { return this.ImageBaseSize; }
		}

		internal bool IsDropDownHidden
		{
			get { return this.isDropDownHidden; }
		}

		internal bool IsOpen
		{
			get { return this.isOpen && this.popupControl != null && !this.popupControl.IsDisposed; }
		}

		internal virtual bool IsSideStripVisible
		{
			get { return false; }
		}

		internal MenuItemsCollection MenuItems
		{
			get
			{
				if ( this.menuItems == null )
					this.menuItems = new MenuItemsCollection( this );

				return this.menuItems;
			}
		}

		internal PopupMenuMetrics Metrics
		{
			get { return this.ToolbarsManager.Metrics; }
		}

		internal PopupControlBase PopupControl
		{
			get { return this.popupControl; }
		}

		internal bool ShowImages
		{
			get { return true; }
		}

		// True when the menu is short and hides items that are not recently used (it then shows the expand button).
		internal bool ShowsExpandButton
		{
			get
			{
				if ( !this.HideNonRecentlyUsedItems )
					return false;

				for ( int i = 0; i < this.MenuItems.Count; i++ )
				{
					MenuItemBase item = this.MenuItems[ i ];

					if ( !item.RecentlyUsed && this.IsMenuItemVisible( item, false ) )
						return true;
				}

				return false;
			}
		}

		internal int SideStripWidth
		{
			get { return this.IsSideStripVisible ? this.Metrics.DefaultSideStripWidth : 0; }
		}

		// True when the menu's tool allows tearing it away: the menu then shows the tear bar at its top.
		internal bool ShowsTearawayStrip
		{
			get
			{
				TearawayToolBase tool = this.PopupTool as TearawayToolBase;
				return tool != null && tool.AllowTearaway;
			}
		}

		internal UltraToolbarsManager ToolbarsManager
		{
			get { return this.toolbarsManager; }
		}

		internal int VisibleMenuItemCount
		{
			get
			{
				int count = 0;

				for ( int i = 0; i < this.MenuItems.Count; i++ )
				{
					if ( this.IsMenuItemVisible( this.MenuItems[ i ], this.HideNonRecentlyUsedItems ) )
						count++;
				}

				return count;
			}
		}

		#endregion Properties

		#region Overridable members

		/// <summary>
		/// Whether the popup's border is left open where it touches its tool; false by default.
		/// </summary>
		protected internal virtual bool DrawInterruptedBorders
		{
			get { return false; }
		}

		/// <summary>
		/// Whether items whose tool is not visible on menus are left out; true by default.
		/// </summary>
		protected internal virtual bool EnforceIsVisibleOnMenus
		{
			get { return true; }
		}

		/// <summary>
		/// Whether items not recently used are hidden (the menu then shows the expand button); false by default.
		/// </summary>
		protected internal virtual bool HideNonRecentlyUsedItems
		{
			get { return false; }
		}

		/// <summary>
		/// The size of the menu items' images; the manager's resolved menu image size by default.
		/// </summary>
		protected internal virtual Size ImageBaseSize
		{
			get { return this.ToolbarsManager.ImageSizeMenuResolved; }
		}

		/// <summary>
		/// The image list of the menu items' images; the manager's resolved menu image list by default.
		/// </summary>
		protected internal virtual ImageList ImageList
		{
			get { return this.ToolbarsManager.ImageListMenuResolved; }
		}

		/// <summary>
		/// Whether the menu is animated when it drops down; true until set otherwise.
		/// </summary>
		protected internal virtual bool IsMenuAnimationActive
		{
			get { return this.isMenuAnimationActive; }
			set { this.isMenuAnimationActive = value; }
		}

		/// <summary>
		/// Whether the menu may drop down now; true by default.
		/// </summary>
		protected internal virtual bool OkToDropDown
		{
			get { return true; }
		}

		/// <summary>
		/// The popup tool whose menu this is; null by default.
		/// </summary>
		protected internal virtual PopupToolBase PopupTool
		{
			get { return null; }
		}

		/// <summary>
		/// Whether the items have a check mark column before their images; false by default.
		/// </summary>
		protected internal virtual bool ShowAddRemoveCheckColumn
		{
			get { return false; }
		}

		/// <summary>
		/// Whether the extra drop shadows are shown: the manager's resolved menu shadows setting.
		/// </summary>
		protected virtual bool ShowSupplementalDropShadows
		{
			get { return this.ToolbarsManager.ShowMenuShadowsResolved; }
		}

		/// <summary>
		/// Called just before the popup is shown: adds it to the manager's open popups.
		/// </summary>
		protected virtual void DropDownBegin()
		{
			this.ToolbarsManager.PopupManager.PopupOpened( this, null );
		}

		/// <summary>
		/// Called when showing the popup failed: removes it from the manager's open popups.
		/// </summary>
		protected virtual void DropDownFailed()
		{
			this.ToolbarsManager.PopupManager.PopupClosed( this, null );
		}

		/// <summary>
		/// Creates the popup window, sized to fit the menu items.
		/// </summary>
		protected internal virtual PopupControlBase GetPopupControl()
		{
			PopupControlBase popup = new PopupControlBase( this );
			popup.Size = this.CalculateRequiredDropDownSize();
			return popup;
		}

		/// <summary>
		/// Called when a drop down is given up because the menu may not drop down; does nothing by default.
		/// </summary>
		protected internal virtual void OnPendingDropDownCancelled()
		{
		}

		/// <summary>
		/// Called after the popup closed: an agent without a popup tool reports the close to the manager.
		/// </summary>
		protected internal virtual void OnPopupClosed( object sender, EventArgs e )
		{
			// Agents of popup tools report the close themselves before calling this.
			if ( this.PopupTool == null )
				this.ToolbarsManager.PopupManager.PopupClosed( this, null );
		}

		/// <summary>
		/// Handles the left arrow key: closes a submenu or passes the key to the owning toolbar; returns true when handled.
		/// </summary>
		protected internal virtual bool ProcessLeftArrowKey()
		{
			PopupToolBase popupTool = this.PopupTool;

			if ( popupTool != null && popupTool.OwnerIsMenu )
			{
				this.CloseDropDown( false );
				return true;
			}

			if ( popupTool != null && popupTool.OwnerIsToolbar )
				return popupTool.OwningToolbar.ProcessNavigationKey( popupTool, Keys.Left );

			return false;
		}

		/// <summary>
		/// Resolves the menu's appearance through the toolbars manager for the popup tool.
		/// </summary>
		protected internal virtual void ResolveMenuAppearance( ref AppearanceData appearance, ref AppearancePropFlags requestedProps )
		{
			this.ToolbarsManager.ResolvePopupAppearance( this.PopupTool, ref appearance, ref requestedProps );
		}

		#endregion Overridable members

		#region Layout

		internal bool IsMenuItemVisible( MenuItemBase menuItem, bool hideNonRecentlyUsed )
		{
			if ( hideNonRecentlyUsed && !menuItem.RecentlyUsed )
				return false;

			if ( this.EnforceIsVisibleOnMenus && menuItem.Tool != null && !menuItem.Tool.IsVisibleOnMenus )
				return false;

			return true;
		}

		internal Size CalculateRequiredDropDownSize()
		{
			int border = this.Metrics.MenuBorderThickness;
			Size size = new Size( 0, 0 );
			bool hide = this.HideNonRecentlyUsedItems;

			for ( int i = 0; i < this.MenuItems.Count; i++ )
			{
				MenuItemBase item = this.MenuItems[ i ];

				if ( !this.IsMenuItemVisible( item, hide ) )
					continue;

				Size itemSize = item.Size;
				size.Width = Math.Max( size.Width, itemSize.Width + this.GetMenuItemWidthDelta( item ) );
				size.Height += itemSize.Height;
			}

			if ( this.ShowsExpandButton )
				size.Height += this.Metrics.MoreItemsChevronHeight;

			if ( this.ShowsTearawayStrip )
				size.Height += this.Metrics.TearawayStripHeight;

			size.Width = Math.Max( size.Width, 40 ) + 2 * border;
			size.Height = Math.Max( size.Height, 4 ) + 2 * border;

			return size;
		}

		// The extra width the item's tool asks for beyond its natural width (tools resized by the user).
		internal int GetMenuItemWidthDelta( MenuItemBase menuItem )
		{
			ToolBase tool = menuItem.Tool;

			if ( tool == null || tool.Editor == null )
				return 0;

			int extra = tool.WidthResolved - menuItem.TextAreaSize.Width;
			return Math.Max( 0, extra );
		}

		internal Rectangle GetImageRect( UIElement element, bool drawAsActive )
		{
			Rectangle rect = element.Rect;
			Size imageSize = this.ImageSize;
			int x = rect.X + this.Metrics.PaddingAroundMenuitem + this.SideStripWidth + ( this.ToolbarsManager.IsXpOr2003Style ? 1 : 0 );

			if ( this.ShowAddRemoveCheckColumn )
				x += this.ToolbarsManager.CheckMarkElementSize.Width + 2;

			x += this.Metrics.MenuitemImagePaddingLeftRight;

			int top = rect.Y;
			MenuItemBase menuItem = element.GetContext( typeof( MenuItemBase ) ) as MenuItemBase;

			if ( menuItem != null && this.HasSeparator( menuItem ) )
				top += this.Metrics.MenuitemSeparatorHeight;

			int y = top + Math.Max( 0, ( rect.Bottom - top - imageSize.Height ) / 2 );

			return new Rectangle( x, y, imageSize.Width, imageSize.Height );
		}

		internal bool HasSeparator( MenuItemBase menuItem )
		{
			return menuItem.IsFirstInGroup &&
				menuItem != this.MenuItems.GetNextMenuItem( null, false, this.HideNonRecentlyUsedItems, false );
		}

		internal MenuItemBase GetMenuItemFromTool( ToolBase tool )
		{
			for ( int i = 0; i < this.MenuItems.Count; i++ )
			{
				MenuItemBase item = this.MenuItems[ i ];

				if ( item.Tool == tool || ( tool != null && item.Tool != null && item.Tool == tool.UnderlyingTool ) )
					return item;
			}

			return null;
		}

		internal void RecalculateDropdownSize()
		{
			if ( !this.IsOpen )
				return;

			Size size = this.popupControl.GetRequiredSize();

			if ( size != this.dropDownRect.Size )
			{
				Rectangle bounds = this.dropDownRect;
				bounds.Size = size;
				this.dropDownRect = PopupControlBase.KeepOnScreen( bounds );
				this.popupControl.SetScreenBounds( this.dropDownRect );
			}

			if ( this.popupControl.ControlElement != null )
				this.popupControl.ControlElement.DirtyChildElements( true );
		}

		internal void RefreshDropShadows()
		{
			if ( this.IsOpen )
				this.popupControl.Invalidate();
		}

		#endregion Layout

		#region Drop down and close up

		internal void DropDown( Control owningControl, Point point, Rectangle exclusionRect, DropDownPosition dropDownPosition,
			bool delay, bool closeIfAlreadyOpen, bool alignRight, bool autocloseDropdown )
		{
			if ( delay )
			{
				this.ToolbarsManager.DropdownCloseupManager.AddDropdownRequest( new DropDownRequest( this, owningControl, point,
					exclusionRect, dropDownPosition, closeIfAlreadyOpen, alignRight, autocloseDropdown ) );
				return;
			}

			if ( this.IsOpen )
			{
				if ( closeIfAlreadyOpen )
					this.CloseDropDown( false );

				return;
			}

			if ( !this.OkToDropDown )
			{
				this.OnPendingDropDownCancelled();
				return;
			}

			PopupToolBase popupTool = this.PopupTool;

			if ( popupTool != null )
			{
				BeforeToolDropdownEventArgs e = new BeforeToolDropdownEventArgs( popupTool, null );
				this.ToolbarsManager.FireEvent( ToolbarEventIds.BeforeToolDropdown, e );

				if ( e.Cancel )
					return;
			}

			PopupControlBase popup = this.GetPopupControl();
			Size size = popup.Size;
			Rectangle bounds = PopupControlBase.CalculateBounds( size, point, exclusionRect, dropDownPosition, alignRight );

			this.popupControl = popup;
			this.dropDownRect = bounds;
			this.activeMenuItem = null;
			this.isDropDownHidden = false;
			this.isOpen = true;

			try
			{
				this.DropDownBegin();
				popup.ShowPopup( owningControl, bounds, exclusionRect );
			}
			catch
			{
				this.isOpen = false;
				this.DropDownFailed();
				this.popupControl = null;
				popup.Dispose();
				throw;
			}

			if ( this.IsMenuAnimationActive && this.ToolbarsManager.MenuAnimationStyle != MenuAnimationStyle.None )
				popup.Animate( this.ToolbarsManager.MenuAnimationStyle );

			DropDownManager.OnPopupOpened( popup );

			if ( this.ShowsExpandButton )
			{
				if ( this.showFullMenusTimer == null )
				{
					this.showFullMenusTimer = new Timer();
					this.showFullMenusTimer.Tick += new EventHandler( this.OnShowFullMenusTimerTick );
				}

				this.showFullMenusTimer.Interval = Math.Max( 1, this.ToolbarsManager.ShowFullMenusDelay );
				this.showFullMenusTimer.Start();
			}

			if ( popupTool != null )
				this.ToolbarsManager.FireEvent( ToolbarEventIds.AfterToolDropdown, new ToolDropdownEventArgs( popupTool, null ) );
		}

		internal void CancelPendingDropDown()
		{
			this.ToolbarsManager.DropdownCloseupManager.CancelPendingDropdownRequest( this );
		}

		internal void CloseDropDown( bool delay )
		{
			if ( delay )
			{
				if ( this.IsOpen )
					this.ToolbarsManager.DropdownCloseupManager.AddCloseupRequest( this );

				return;
			}

			this.CancelPendingDropDown();

			if ( this.showFullMenusTimer != null )
				this.showFullMenusTimer.Stop();

			if ( !this.IsOpen || this.isClosing )
				return;

			this.isClosing = true;

			try
			{
				this.CloseOpenSubmenuTools( null, false );

				// Popups opened above this one, from a toolbar that it hosts, close with it.
				object[] popups = this.ToolbarsManager.PopupControls.ToArray();
				int index = Array.IndexOf( popups, this.popupControl );
				for ( int i = popups.Length - 1; index >= 0 && i > index; i-- )
					( (PopupControlBase)popups[ i ] ).MenuAgent.CloseDropDown( false );

				MenuItemBase active = this.activeMenuItem;
				this.activeMenuItem = null;

				if ( active != null && !active.Disposed )
					active.Deactivate();

				PopupControlBase popup = this.popupControl;

				this.isOpen = false;
				popup.HidePopup();
				DropDownManager.OnPopupClosed( popup );

				this.OnPopupClosed( popup, EventArgs.Empty );

				this.popupControl = null;
				this.isDropDownHidden = false;
				popup.DisposeLater();

				PopupToolBase popupTool = this.PopupTool;

				if ( popupTool != null && popupTool.ToolbarsManager != null )
					this.ToolbarsManager.FireEvent( ToolbarEventIds.AfterToolCloseup, new ToolDropdownEventArgs( popupTool, null ) );
			}
			finally
			{
				this.isClosing = false;
			}
		}

		// Expands the short menus: every open menu then shows all its items.
		internal void ShowFullMenus()
		{
			if ( this.showFullMenusTimer != null )
				this.showFullMenusTimer.Stop();

			if ( !this.ShowsExpandButton )
				return;

			this.ToolbarsManager.HideNonRecentlyUsedItems = false;

			foreach ( PopupControlBase popup in this.ToolbarsManager.PopupControls.ToArray() )
				popup.MenuAgent.RecalculateDropdownSize();

			this.RecalculateDropdownSize();
		}

		private void OnShowFullMenusTimerTick( object sender, EventArgs e )
		{
			if ( this.IsOpen )
				this.ShowFullMenus();
			else
				this.showFullMenusTimer.Stop();
		}

		internal void CloseOpenSubmenuTools( MenuItemBase excludeItem, bool delay )
		{
			for ( int i = 0; i < this.MenuItems.Count; i++ )
			{
				MenuItemBase item = this.MenuItems[ i ];

				if ( item != excludeItem && item.IsPopup && item.IsOpen )
					item.CloseDropDown( delay );
			}
		}

		internal void HideDropDown()
		{
			if ( !this.IsOpen || this.isDropDownHidden )
				return;

			this.isDropDownHidden = true;
			this.popupControl.HidePopup();
		}

		internal void UnHideDropDown()
		{
			if ( !this.IsOpen || !this.isDropDownHidden )
				return;

			this.isDropDownHidden = false;
			this.popupControl.ShowPopup( this.popupControl.OwningControl, this.dropDownRect, this.popupControl.ExclusionRect );
		}

		internal void RepositionDropDown( Point point, Rectangle exclusionRect )
		{
			if ( !this.IsOpen )
				return;

			this.dropDownRect = PopupControlBase.CalculateBounds( this.dropDownRect.Size, point, exclusionRect, DropDownPosition.BelowLeft, false );
			this.popupControl.ExclusionRect = exclusionRect;
			this.popupControl.SetScreenBounds( this.dropDownRect );
		}

		internal void ReInitialize()
		{
			MenuItemBase active = this.activeMenuItem;
			this.activeMenuItem = null;

			if ( active != null && !active.Disposed && active.ParentCollection == this.MenuItems )
				active.Deactivate();

			this.MenuItems.Clear();
		}

		internal void Dispose()
		{
			this.CloseDropDown( false );
			this.CancelPendingDropDown();
			this.MenuItems.Clear();

			if ( this.showFullMenusTimer != null )
			{
				this.showFullMenusTimer.Dispose();
				this.showFullMenusTimer = null;
			}
		}

		#endregion Drop down and close up

		#region Activation

		internal void OnMenuItemActivated( MenuItemBase menuItem )
		{
			if ( this.activeMenuItem != menuItem )
			{
				MenuItemBase previous = this.activeMenuItem;
				this.activeMenuItem = menuItem;

				if ( previous != null && !previous.Disposed )
					previous.Deactivate();
			}

			this.ToolbarsManager.DropdownCloseupManager.CancelPendingDropdownRequest();
			this.CloseOpenSubmenuTools( menuItem, true );

			if ( menuItem.IsOpen && menuItem.Tool != null && menuItem.Tool.PopupTool != null && menuItem.Tool.PopupTool.IsMenuAgentCreated )
				this.ToolbarsManager.DropdownCloseupManager.CancelPendingCloseup( menuItem.Tool.PopupTool.MenuAgent );

			if ( this.popupControl != null )
				this.popupControl.Invalidate();
		}

		internal void OnMenuItemDeactivated( MenuItemBase menuItem )
		{
			if ( this.activeMenuItem == menuItem )
				this.activeMenuItem = null;

			if ( this.popupControl != null )
				this.popupControl.Invalidate();
		}

		#endregion Activation

		#region Keyboard

		internal bool ProcessMnemonic( char charCode )
		{
			MenuItemBase first = null;
			MenuItemBase next = null;
			int matches = 0;
			bool passedActive = this.activeMenuItem == null;
			bool hide = this.HideNonRecentlyUsedItems;

			for ( int i = 0; i < this.MenuItems.Count; i++ )
			{
				MenuItemBase item = this.MenuItems[ i ];

				if ( item == this.activeMenuItem )
					passedActive = true;

				if ( !this.IsMenuItemVisible( item, hide ) || !item.IsMnemonic( charCode ) )
					continue;

				matches++;

				if ( first == null )
					first = item;

				if ( next == null && passedActive && item != this.activeMenuItem )
					next = item;
			}

			if ( matches == 0 )
				return false;

			MenuItemBase target = next != null ? next : first;
			target.Activate();

			if ( matches == 1 )
				target.OnMnemonicPressed();

			return true;
		}

		internal bool ProcessNavigationKey( Keys keyCode )
		{
			bool hide = this.HideNonRecentlyUsedItems;
			MenuItemBase item;

			switch ( keyCode )
			{
				case Keys.Down:
				case Keys.Up:
					bool previous = keyCode == Keys.Up;
					item = this.MenuItems.GetNextMenuItem( this.activeMenuItem, true, hide, previous );

					if ( item == null )
						item = this.MenuItems.GetNextMenuItem( null, true, hide, previous );

					if ( item != null )
						item.Activate();

					return true;

				case Keys.Right:
					item = this.activeMenuItem;

					if ( item != null && item.IsPopup && item.Enabled )
					{
						if ( !item.IsOpen )
							item.DropDown( false, false, true );

						MenuAgentBase subAgent = this.GetSubmenuAgent( item );

						if ( subAgent != null && subAgent.IsOpen && subAgent.ActiveMenuItem == null )
						{
							MenuItemBase first = subAgent.MenuItems.GetNextMenuItem( null, true, subAgent.HideNonRecentlyUsedItems, false );

							if ( first != null )
								first.Activate();
						}

						return true;
					}

					return this.ProcessRightArrowOnRoot();

				case Keys.Left:
					return this.ProcessLeftArrowKey();

				case Keys.Enter:
					if ( this.activeMenuItem != null && this.activeMenuItem.Enabled )
						return this.activeMenuItem.ProcessEnterKey();

					return false;
			}

			return false;
		}

		private bool ProcessRightArrowOnRoot()
		{
			PopupToolBase popupTool = this.PopupTool;

			if ( popupTool != null && popupTool.OwnerIsToolbar )
				return popupTool.OwningToolbar.ProcessNavigationKey( popupTool, Keys.Right );

			return false;
		}

		private MenuAgentBase GetSubmenuAgent( MenuItemBase menuItem )
		{
			if ( menuItem.Tool == null || menuItem.Tool.PopupTool == null || !menuItem.Tool.PopupTool.IsMenuAgentCreated )
				return null;

			return menuItem.Tool.PopupTool.MenuAgent;
		}

		#endregion Keyboard
	}
}

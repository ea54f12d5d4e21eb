/*
 * Runs the customize dialog of a toolbars manager. On Load it restores saved layout and sort
 * settings from the current user's registry, then fills the toolbars, categories and options from
 * the manager; on Closed it commits pending edits before saving those settings back. The tools
 * list is owner-drawn by static helpers that other forms can share, and its entries are grouped by
 * category, with an unassigned category for tools without one. The manager calls in to select
 * toolbars and tools, to report drag start and end, and to ask whether a point lies over an open
 * sub-dialog. The dialog calls back to begin dragging a tool from the list and forwards mouse
 * input while customizing. Design mode shows a property tab and all tools; at run time only tools
 * shown in the customizer, and only user-made toolbars can be renamed or deleted.
 */
using System;
using System.Collections;
using System.Drawing;
using System.Windows.Forms;
using Microsoft.Win32;
using Infragistics.Shared;

namespace Infragistics.Win.UltraWinToolbars
{
	public partial class CustomizeDialog
	{
		#region Initialization

		// adapts the layout to design or run time and loads the lists
		private void InitializeDialogLayout()
		{
			// Design time gets a sizable dialog with the property tabs; at run time the tabs and
			// tools splitter are hidden and the commands panel fills the dialog.
			if ( this.designMode )
			{
				this.FormBorderStyle = FormBorderStyle.Sizable;
				this.ClientSize = new Size( 620, 460 );
				this.MinimumSize = new Size( 520, 400 );
				this.mnuSortCommands.Visible = false;
			}
			else
			{
				this.FormBorderStyle = FormBorderStyle.FixedDialog;
				this.tabProps.Visible = false;
				this.spTools.Visible = false;
				this.pnlCommandsLeft.Dock = DockStyle.Fill;
				this.mnuSortTools.Visible = false;
			}

			this.cmdResetToolbar.Text = this.toolbarsManager.ResetToolbarLiteral;

			// Mono scrolls an owner-drawn variable list by its ItemHeight: give it the rows' height (see ProcessMeasureItem)
			this.lstTools.ItemHeight = Math.Max( this.toolbarsManager.ImageSizeSmall.Height, this.lstTools.Font.Height ) + 4;

			// Every Shortcut value is wrapped so the combo box can show it as text.
			foreach ( Shortcut shortcut in Enum.GetValues( typeof( Shortcut ) ) )
				this.coShortcut.Items.Add( new ShortcutWrapper( shortcut ) );

			foreach ( object style in Enum.GetValues( typeof( MenuAnimationStyle ) ) )
				this.coMenuAnimation.Items.Add( style );

			// Starts in the no-tool-selected state until a tool is picked.
			this.OnToolDeselected();
		}

		private void CustomizeDialog_Load( object sender, System.EventArgs e )
		{
			// Settings are read first because LoadSettingsFromRegistry sets lstTools.Sorted, which
			// must be in place before the lists are filled.
			this.LoadSettingsFromRegistry();

			// Null asks for no particular toolbar to be selected.
			this.LoadToolbarsList( null );
			this.LoadCategoriesList();
			this.LoadOptions();
			this.ProcessImageSizeChange();
		}

		// reads what SaveSettingsToRegistry writes; creating the key lets the save find it
		private void LoadSettingsFromRegistry()
		{
			try
			{
				RegistryKey k = Registry.CurrentUser.CreateSubKey( REG_KEY );
				if ( null == k )
					return;

				// The using block closes the key on every path, including a failed read.
				using ( k )
				{
					if ( this.designMode )
					{
						// Size is restored only when both values exist, and only in design mode,
						// where the dialog is sizable.
						object width = k.GetValue( "DialogWidth" );
						object height = k.GetValue( "DialogHeight" );
						if ( null != width && null != height )
							this.Size = new Size( Convert.ToInt32( width ), Convert.ToInt32( height ) );

						object toolsSplitter = k.GetValue( "ToolsSplitterPosition" );
						if ( null != toolsSplitter )
							this.pnlCommandsLeft.Width = Convert.ToInt32( toolsSplitter );

						object toolbarsSplitter = k.GetValue( "ToolbarsSplitterPosition" );
						if ( null != toolbarsSplitter )
							this.lstToolbars.Width = Convert.ToInt32( toolbarsSplitter );

						object basicProps = k.GetValue( "BasicProps" );
						// A stored true selects the first tab and false selects the second.
						if ( null != basicProps )
							this.tabProps.SelectedIndex = Convert.ToBoolean( basicProps ) ? 0 : 1;

						object sortTools = k.GetValue( "SortTools" );
						if ( null != sortTools )
							this.mnuSortTools.Checked = Convert.ToBoolean( sortTools );
					}
					else
					{
						object sortCommands = k.GetValue( "SortCommands" );
						if ( null != sortCommands )
							this.mnuSortCommands.Checked = Convert.ToBoolean( sortCommands );
					}

					object x = k.GetValue( "DialogX" );
					object y = k.GetValue( "DialogY" );
					if ( null != x && null != y )
					{
						Rectangle bounds = new Rectangle( new Point( Convert.ToInt32( x ), Convert.ToInt32( y ) ), this.Size );
						// Only the top-left corner is checked: a position saved on a screen that
						// is no longer attached is dropped and the default start position is kept.
						if ( SystemInformation.VirtualScreen.Contains( bounds.Location ) )
						{
							this.StartPosition = FormStartPosition.Manual;
							this.Location = bounds.Location;
						}
					}
				}
			}
			catch
			{
				// no op
			}

			// Runs even when the registry read failed, so the list uses the sort flag of the
			// current mode: SortTools in design mode, SortCommands at run time.
			this.lstTools.Sorted = this.designMode ? this.mnuSortTools.Checked : this.mnuSortCommands.Checked;
		}

		private void LoadToolbarsList( UltraToolbar toolbarToSelect )
		{
			// The flag makes lstToolbars_ItemCheck ignore check changes while items are added, so
			// loading does not write Visible back to the toolbars.
			this.loadingToolbarsList = true;
			try
			{
				// BeginUpdate keeps the list from repainting for each added toolbar.
				this.lstToolbars.BeginUpdate();
				this.lstToolbars.Items.Clear();

				foreach ( UltraToolbar toolbar in this.toolbarsManager.Toolbars )
					this.lstToolbars.Items.Add( new ToolbarListWrapper( toolbar ), toolbar.Visible );
			}
			finally
			{
				// In finally, so the flag is cleared and painting resumes even if loading throws.
				this.lstToolbars.EndUpdate();
				this.loadingToolbarsList = false;
			}

			// Selection and button states are set only after the list is complete.
			this.SelectToolbarInToolbarList( toolbarToSelect, true );
			this.UpdateToolbarButtons();
		}

		private void LoadCategoriesList()
		{
			this.coCategories.Items.Clear();
			// The unassigned category is added only when some tool has no category.
			LoadCategoriesIntoControl( this.toolbarsManager, this.coCategories, false, true );

			// Selecting the first category raises coCategories_SelectedIndexChanged, which fills
			// the tools list.
			if ( this.coCategories.Items.Count > 0 )
				this.coCategories.SelectedIndex = 0;
		}

		private void LoadOptions()
		{
			this.chAlwaysShowFullMenus.Checked = this.toolbarsManager.AlwaysShowFullMenus;
			this.chLargeIcons.Checked = this.toolbarsManager.UseLargeImagesOnToolbar;
			this.chShowToolTips.Checked = this.toolbarsManager.ShowToolTips;
			this.chShowShortcuts.Checked = this.toolbarsManager.ShowShortcutsInToolTips;
			// The shortcuts option is enabled only while tooltips are on.
			this.chShowShortcuts.Enabled = this.toolbarsManager.ShowToolTips;
			this.coMenuAnimation.SelectedItem = this.toolbarsManager.MenuAnimationStyle;
		}

		private void CustomizeDialog_Closed( object sender, System.EventArgs e )
		{
			// An edit still in a text box or combo box may not have been committed by its Leave
			// event, so it is applied before settings are saved and the tool is deselected.
			this.UpdateSelectedToolCaption();
			this.UpdateSelectedToolKey();
			this.UpdateSelectedToolCategory( true );
			this.UpdateSelectedToolShortcut( true );

			this.SaveSettingsToRegistry();
			this.OnToolDeselected();
		}

		private void cmdClose_Click( object sender, System.EventArgs e )
		{
			this.Close();
		}

		#endregion Initialization

		#region Properties

		internal ToolBase SelectedTool
		{
			get
			{
				if ( this.lstTools.SelectedIndex < 0 )
					return null;

				// Entries that are not ToolWrapper give null as if nothing were selected.
				ToolWrapper w = this.lstTools.Items[ this.lstTools.SelectedIndex ] as ToolWrapper;
				if ( null == w )
					return null;

				return w.Tool;
			}
		}

		internal bool SelectedToolHasUniqueProps
		{
			get { return CustomizeToolSurrogate.HasUniqueProperties( this.SelectedTool ); }
		}

		internal UltraToolbar SelectedToolbar
		{
			get
			{
				// Null when nothing is selected.
				ToolbarListWrapper w = this.lstToolbars.SelectedItem as ToolbarListWrapper;
				return null != w ? w.Toolbar : null;
			}
		}

		internal PopupMenuTool ToolContextMenu
		{
			get { return this.toolContextMenu; }
		}

		internal Control ToolContextMenuPopupControl
		{
			get
			{
				// Null until CreateToolContextMenu has run and the menu's agent exists, which
				// happens once the menu has been shown.
				if ( null == this.toolContextMenu || !this.toolContextMenu.IsMenuAgentCreated )
					return null;

				return this.toolContextMenu.MenuAgent.PopupControl;
			}
		}

		internal bool IsToolContextMenuOpen
		{
			get { return this.toolContextPopupOpen; }
		}

		#endregion Properties

		#region Static Helpers

		private static IList GetListItems( ListControl control )
		{
			// Only ListBox and ComboBox are handled; any other ListControl fails the cast.
			if ( control is ListBox )
				return ((ListBox)control).Items;

			return ((ComboBox)control).Items;
		}

		internal static void LoadCategoriesIntoControl( UltraToolbarsManager toolbarsManager, ListControl control, bool alwaysAddUnassigned, bool addUnassignedIfUsed )
		{
			IList items = GetListItems( control );

			ArrayList categories = new ArrayList();
			foreach ( string category in toolbarsManager.GetCategories() )
				categories.Add( new CategoryWrapper( category, CategoryType.UserDefined ) );
			// Categories are sorted by CategoryWrapper's own comparison before being added.
			categories.Sort();

			foreach ( CategoryWrapper category in categories )
				items.Add( category );

			// With alwaysAddUnassigned false and addUnassignedIfUsed true, the unassigned entry
			// appears only if at least one tool lacks a category.
			if ( alwaysAddUnassigned || ( addUnassignedIfUsed && GetUnassignedTools( toolbarsManager ).Length > 0 ) )
				items.Add( new CategoryWrapper( SR.GetString( "CustomizeCategoryUnassigned" ), CategoryType.UnassignedCommands ) );
		}

		private static ToolBase[] GetUnassignedTools( UltraToolbarsManager toolbarsManager )
		{
			ArrayList list = new ArrayList();
			ToolsCollectionBase currentTools = toolbarsManager.Tools;

			// Visits Tools and then MergedTools once each: after Tools it moves to MergedTools,
			// and after MergedTools it stops. With MergedTools null, or equal to Tools, the loop
			// ends after one pass.
			while ( null != currentTools )
			{
				foreach ( ToolBase tool in currentTools )
				{
					// A tool hidden by MDI merging is skipped; a null or empty resolved category
					// counts as unassigned.
					if ( !tool.IsHiddenByMdiMerge && ( null == tool.CategoryResolved || tool.CategoryResolved.Length == 0 ) )
						list.Add( tool );
				}

				currentTools = currentTools != toolbarsManager.MergedTools ? toolbarsManager.MergedTools : null;
			}

			return (ToolBase[])list.ToArray( typeof( ToolBase ) );
		}

		internal static void LoadToolsList( UltraToolbarsManager toolbarsManager, ListBox listBox, CategoryWrapper category, bool designMode )
		{
			ToolBase[] tools = category.Type == CategoryType.UnassignedCommands
				? GetUnassignedTools( toolbarsManager )
				: toolbarsManager.GetCategoryTools( category.Text );

			foreach ( ToolBase tool in tools )
			{
				// At run time tools with ShowInCustomizer off are left out; design mode lists
				// every tool and shows its key in the text.
				if ( !designMode && !tool.SharedProps.ShowInCustomizer )
					continue;

				ToolWrapper w = new ToolWrapper( tool );
				w.IncludeKeyInToString = designMode;
				listBox.Items.Add( w );
			}
		}

		// the small image of a tool: an Image, or an index or key into the small image list
		private static void DrawToolImage( UltraToolbarsManager toolbarsManager, ToolBase tool, Graphics g, Rectangle rect )
		{
			// The small image may be an Image, an index or a key into ImageListSmall; any other
			// value, or an index or key not in the list, draws nothing.
			object image = tool.SharedProps.AppearancesSmall.Appearance.Image;
			ImageList imageList = toolbarsManager.ImageListSmall;

			if ( image is Image )
				g.DrawImage( (Image)image, rect );
			else if ( image is int && null != imageList && (int)image >= 0 && (int)image < imageList.Images.Count )
				imageList.Draw( g, rect.X, rect.Y, rect.Width, rect.Height, (int)image );
			else if ( image is string && null != imageList && imageList.Images.IndexOfKey( (string)image ) >= 0 )
				imageList.Draw( g, rect.X, rect.Y, rect.Width, rect.Height, imageList.Images.IndexOfKey( (string)image ) );
		}

		internal static void ProcessMeasureItem( UltraToolbarsManager toolbarsManager, Form form, object sender, MeasureItemEventArgs e )
		{
			ListBox listBox = sender as ListBox;
			if ( null == listBox || e.Index < 0 || e.Index >= listBox.Items.Count )
				return;

			Size imageSize = toolbarsManager.ImageSizeSmall;
			SizeF textSize = e.Graphics.MeasureString( listBox.Items[ e.Index ].ToString(), listBox.Font );

			// Example: a 16x16 image with text measured at 13.2 by 80.4 gives height max(16, 14) +
			// 4 = 20 and width 16 + 8 + 81 = 105.
			e.ItemHeight = Math.Max( imageSize.Height, (int)Math.Ceiling( textSize.Height ) ) + 4;
			e.ItemWidth = imageSize.Width + 8 + (int)Math.Ceiling( textSize.Width );
		}

		internal static void ProcessDrawItem( UltraToolbarsManager toolbarsManager, Form form, object sender, DrawItemEventArgs e )
		{
			ListBox listBox = sender as ListBox;
			if ( null == listBox || e.Index < 0 || e.Index >= listBox.Items.Count )
				return;

			e.DrawBackground();

			object item = listBox.Items[ e.Index ];
			Size imageSize = toolbarsManager.ImageSizeSmall;
			// The image starts 2 pixels in and is centered vertically: a 20-pixel row with a
			// 16-pixel image puts it 2 pixels below the row's top.
			Rectangle imageRect = new Rectangle( e.Bounds.X + 2, e.Bounds.Y + ( e.Bounds.Height - imageSize.Height ) / 2, imageSize.Width, imageSize.Height );

			ToolWrapper w = item as ToolWrapper;
			if ( null != w )
				DrawToolImage( toolbarsManager, w.Tool, e.Graphics, imageRect );

			// Text starts 4 pixels after the image; Max keeps the width at 0 for rows narrower
			// than the image.
			Rectangle textRect = new Rectangle( imageRect.Right + 4, e.Bounds.Y, Math.Max( 0, e.Bounds.Right - imageRect.Right - 4 ), e.Bounds.Height );
			// Selected rows use the highlight text color over the highlight background drawn by
			// DrawBackground.
			Color foreColor = ( e.State & DrawItemState.Selected ) != 0 ? SystemColors.HighlightText : listBox.ForeColor;

			using ( StringFormat sf = new StringFormat() )
			using ( Brush brush = new SolidBrush( foreColor ) )
			{
				sf.LineAlignment = StringAlignment.Center;
				sf.Trimming = StringTrimming.EllipsisCharacter;
				sf.FormatFlags = StringFormatFlags.NoWrap;
				// One line, vertically centered, with an ellipsis when the text does not fit.
				e.Graphics.DrawString( item.ToString(), e.Font, brush, textRect, sf );
			}

			e.DrawFocusRectangle();
		}

		#endregion Static Helpers

		#region Find Helpers

		internal int FindCategoryInListControl( CategoryType categoryType, string categoryText, ListControl control )
		{
			IList items = GetListItems( control );

			for ( int i = 0; i < items.Count; i++ )
			{
				CategoryWrapper w = items[ i ] as CategoryWrapper;
				if ( null == w || w.Type != categoryType )
					continue;

				// User-defined categories match on text, ignoring case under the current culture;
				// other category types match on type alone and the text is ignored.
				if ( categoryType != CategoryType.UserDefined || string.Compare( w.Text, categoryText, true, System.Globalization.CultureInfo.CurrentCulture ) == 0 )
					return i;
			}

			return -1;
		}

		internal int FindToolInListBox( ToolBase tool, ListBox listBox )
		{
			if ( null == tool )
				return -1;

			// A tool instance on a toolbar or menu is found through its root tool, which is what
			// the list holds.
			ToolBase rootTool = null != tool.SharedProps ? tool.SharedProps.RootTool : null;

			for ( int i = 0; i < listBox.Items.Count; i++ )
			{
				ToolWrapper w = listBox.Items[ i ] as ToolWrapper;
				if ( null != w && ( w.Tool == tool || ( null != rootTool && w.Tool == rootTool ) ) )
					return i;
			}

			return -1;
		}

		internal int FindToolbarInToolbarList( UltraToolbar toolbar )
		{
			if ( null == toolbar )
				return -1;

			for ( int i = 0; i < this.lstToolbars.Items.Count; i++ )
			{
				ToolbarListWrapper w = this.lstToolbars.Items[ i ] as ToolbarListWrapper;
				if ( null != w && w.Toolbar == toolbar )
					return i;
			}

			return -1;
		}

		#endregion Find Helpers

		#region Calls From The Manager

		internal void OnToolbarClicked( UltraToolbar toolbar )
		{
			// A toolbar not in the list, such as one added since the list loaded, makes the whole
			// list reload with that toolbar selected.
			int index = this.FindToolbarInToolbarList( toolbar );
			if ( index < 0 )
			{
				this.LoadToolbarsList( toolbar );
				return;
			}

			this.SelectToolbarInToolbarList( toolbar, false );
		}

		internal void OnNewCustomizeToolSelected( ToolBase tool, Point mousePosition )
		{
			// The modify-selection button is usable whenever the manager has a tool, even at run
			// time.
			this.cmdModifySelection.Enabled = null != tool;

			// The tools list follows the customized tool only in design mode and not during a
			// drag.
			if ( null == tool || !this.designMode || this.isDraggingTool )
				return;

			// show the root tool of the customized instance in the tools list
			string category = tool.CategoryResolved;
			// A tool without a resolved category is looked up in the unassigned category; a
			// missing category leaves the list as it is.
			int index = null == category || category.Length == 0
				? this.FindCategoryInListControl( CategoryType.UnassignedCommands, string.Empty, this.coCategories )
				: this.FindCategoryInListControl( CategoryType.UserDefined, category, this.coCategories );

			if ( index < 0 )
				return;

			// Changing the index reloads the tools list through its handler, so it is set only
			// when it differs.
			if ( index != this.coCategories.SelectedIndex )
				this.coCategories.SelectedIndex = index;

			this.SelectToolInToolsList( tool, false );
		}

		internal void DragToolStart()
		{
			this.isDraggingTool = true;
		}

		internal void DragToolEnd()
		{
			// Repaint the toolbar list once the drag has ended.
			this.isDraggingTool = false;
			this.lstToolbars.Invalidate();
		}

		internal bool IsPointInCurrentOpenSubForm( Point point )
		{
			// False when no sub-dialog is open or it has already been disposed.
			return null != this.currentOpenSubForm && !this.currentOpenSubForm.IsDisposed && this.currentOpenSubForm.Bounds.Contains( point );
		}

		#endregion Calls From The Manager

		#region Tool Context Menu

		private void CreateToolContextMenu()
		{
			// A separate manager holds the context menu's tools, so they never join the tools of
			// the manager being customized; it takes the same Style so the menu looks alike.
			this.contextMenuManager = new UltraToolbarsManager();
			this.contextMenuManager.Style = this.toolbarsManager.Style;
			this.contextMenuManager.OptionSets.Add( true, "display_style" );

			this.toolContextMenu = new PopupMenuTool( "tool_context_menu" );

			// Tools and captions are matched by index: tools[i] gets captions[i].
			ToolBase[] tools = new ToolBase[]
			{
				new ButtonTool( "reset" ),
				new ButtonTool( "delete" ),
				new TextBoxTool( "name" ),
				new StateButtonTool( "default_style" ),
				new StateButtonTool( "text_only_always" ),
				new StateButtonTool( "text_only_in_menus" ),
				new StateButtonTool( "image_and_text" ),
				new StateButtonTool( "begin_a_group" ),
				new StateButtonTool( "recently_used" )
			};
			string[] captions = new string[]
			{
				"&Reset", "&Delete", "&Name:", "Defa&ult Style", "&Text Only (Always)",
				"Text &Only (in Menus)", "Image &and Text", "Begin a &Group", "Recently &Used"
			};

			// The popup menu is added to the manager before the tools that will be placed in it.
			this.contextMenuManager.Tools.Add( this.toolContextMenu );

			for ( int i = 0; i < tools.Length; i++ )
			{
				this.contextMenuManager.Tools.Add( tools[ i ] );
				tools[ i ].SharedProps.Caption = captions[ i ];
				tools[ i ].ToolClick += new ToolClickEventHandler( this.OnToolContextMenuClick );

				// Indexes 3 to 6 are the four display-style buttons, from default_style to
				// image_and_text, and they share the display_style option set.
				if ( i >= 3 && i <= 6 )
					((StateButtonTool)tools[ i ]).OptionSetKey = "display_style";

				this.toolContextMenu.Tools.Add( tools[ i ] );
			}

			// groups: reset/delete, name, display styles, group and usage
			this.toolContextMenu.Tools[ 2 ].InstanceProps.IsFirstInGroup = true;
			// Indexes 2, 3 and 7 are name, default_style and begin_a_group, each starting a new
			// group.
			this.toolContextMenu.Tools[ 3 ].InstanceProps.IsFirstInGroup = true;
			this.toolContextMenu.Tools[ 7 ].InstanceProps.IsFirstInGroup = true;

			// Handler runs after the context menu closes up.
			this.toolContextMenu.AfterToolCloseup += new ToolDropdownEventHandler( this.OnToolContextMenuCloseup );
		}

		private void SetContextMenuToolChecked( string key, bool value )
		{
			// Written only when the state differs; keys of non-state tools give null and are
			// ignored.
			StateButtonTool tool = this.toolContextMenu.Tools[ key ] as StateButtonTool;
			if ( null != tool && tool.Checked != value )
				tool.Checked = value;
		}

		internal void DisplayToolContextMenu( ToolBase tool, Point location )
		{
			if ( null == tool )
				return;

			// The menu and its manager are built on first use.
			if ( null == this.contextMenuManager )
				this.CreateToolContextMenu();

			// A menu still open for another tool is closed before it is filled again.
			if ( this.toolContextMenu.IsOpen )
				this.toolContextMenu.CloseDropDown( false );

			// The tool the menu's commands act on.
			this.toolBeingEdited = tool;

			// The flag is true only while the states below are written, and finally clears it even
			// if a write throws.
			this.ignoreToolContextMenuClick = true;
			try
			{
				ToolDisplayStyle displayStyle = tool.DisplayStyleResolved;

				this.SetContextMenuToolChecked( "default_style", displayStyle == ToolDisplayStyle.DefaultForToolType );
				this.SetContextMenuToolChecked( "text_only_always", displayStyle == ToolDisplayStyle.TextOnlyAlways );
				this.SetContextMenuToolChecked( "text_only_in_menus", displayStyle == ToolDisplayStyle.TextOnlyInMenus );
				this.SetContextMenuToolChecked( "image_and_text", displayStyle == ToolDisplayStyle.ImageAndText );
				this.SetContextMenuToolChecked( "begin_a_group", tool.IsFirstInGroupResolved );
				this.SetContextMenuToolChecked( "recently_used", tool.RecentlyUsedResolved );

				TextBoxTool nameTool = (TextBoxTool)this.toolContextMenu.Tools[ "name" ];
				nameTool.Text = tool.CaptionResolved;
				// Both Text and EditValue get the caption, so the name box shows the tool's
				// current caption.
				nameTool.EditValue = tool.CaptionResolved;
			}
			finally
			{
				this.ignoreToolContextMenuClick = false;
			}

			// Enter and Esc go to the menu while it is open
			this.AcceptButton = null;
			this.CancelButton = null;

			// Reported by IsToolContextMenuOpen.
			this.toolContextPopupOpen = true;
			this.contextMenuManager.ShowPopup( this.toolContextMenu.Key, this, location );
		}

		internal void CloseToolContextMenu()
		{
			if ( null != this.toolContextMenu && this.toolContextMenu.IsOpen )
				this.toolContextMenu.CloseDropDown( false );
		}

		private void cmdModifySelection_Click( object sender, System.EventArgs e )
		{
			// Point (0, Height) in button coordinates is its bottom-left corner, so the menu opens
			// right below the button.
			this.DisplayToolContextMenu( this.toolbarsManager.ToolBeingCustomized,
				this.cmdModifySelection.PointToScreen( new Point( 0, this.cmdModifySelection.Height ) ) );
		}

		#endregion Tool Context Menu

		#region Tool List

		private void coCategories_SelectedIndexChanged( object sender, System.EventArgs e )
		{
			// The selected tool is passed so it stays selected if it is in the newly chosen
			// category.
			this.ReloadToolsList( this.SelectedTool, true );
		}

		private void lstTools_SelectedIndexChanged( object sender, System.EventArgs e )
		{
			// Only design mode has a properties pane to update.
			if ( this.designMode )
				this.OnToolSelected();
		}

		private void lstTools_MeasureItem( object sender, MeasureItemEventArgs e )
		{
			ProcessMeasureItem( this.toolbarsManager, this, sender, e );
		}

		private void lstTools_DrawItem( object sender, DrawItemEventArgs e )
		{
			ProcessDrawItem( this.toolbarsManager, this, sender, e );
		}

		private void mnuSort_Click( object sender, System.EventArgs e )
		{
			MenuItem item = (MenuItem)sender;
			// Both sort items share this handler; the clicked item toggles its own check.
			item.Checked = !item.Checked;

			// Taken before Sorted changes, since changing it can reorder the list and drop the
			// selection.
			ToolBase tool = this.SelectedTool;
			this.lstTools.Sorted = item.Checked;
			this.ReloadToolsList( tool, true );
		}

		// a tool is dragged out of the list onto a toolbar or menu by the manager
		private void lstTools_MouseDown( object sender, MouseEventArgs e )
		{
			// A left press on an item records where it started; any other press sets Empty, which
			// means no drag is pending.
			this.toolDragStartPoint = e.Button == MouseButtons.Left && this.lstTools.IndexFromPoint( e.X, e.Y ) >= 0
				? new Point( e.X, e.Y ) : Point.Empty;
		}

		private void lstTools_MouseMove( object sender, MouseEventArgs e )
		{
			// Once the manager is dragging, every move goes to it and the list does nothing else.
			if ( this.isDraggingTool )
			{
				this.toolbarsManager.OnCustomizeDialogMouseMove( e );
				return;
			}

			if ( this.toolDragStartPoint.IsEmpty || e.Button != MouseButtons.Left )
				return;

			Size dragSize = SystemInformation.DragSize;
			// The rectangle is centered on the press: DragSize 4x4 at (50,30) gives (48,28,4,4),
			// and a move outside it starts the drag.
			Rectangle dragRect = new Rectangle( this.toolDragStartPoint.X - dragSize.Width / 2, this.toolDragStartPoint.Y - dragSize.Height / 2, dragSize.Width, dragSize.Height );
			if ( dragRect.Contains( e.X, e.Y ) )
				return;

			int index = this.lstTools.IndexFromPoint( this.toolDragStartPoint );
			// Cleared so one press starts at most one drag.
			this.toolDragStartPoint = Point.Empty;

			ToolWrapper w = index >= 0 ? this.lstTools.Items[ index ] as ToolWrapper : null;
			if ( null != w )
				this.toolbarsManager.OnDragToolBegin( w.Tool );
		}

		private void lstTools_MouseUp( object sender, MouseEventArgs e )
		{
			// Releasing the button always cancels a pending drag start.
			this.toolDragStartPoint = Point.Empty;

			if ( this.isDraggingTool )
				this.toolbarsManager.OnCustomizeDialogMouseUp( e );
		}

		/// <summary>
		/// Passes mouse downs to the manager while it customizes with the mouse.
		/// </summary>
		protected override void OnMouseDown( MouseEventArgs e )
		{
			base.OnMouseDown( e );
			this.toolbarsManager.OnCustomizeDialogMouseDown( e );
		}

		/// <summary>
		/// Passes mouse moves to the manager while it drags or resizes tools.
		/// </summary>
		protected override void OnMouseMove( MouseEventArgs e )
		{
			base.OnMouseMove( e );
			this.toolbarsManager.OnCustomizeDialogMouseMove( e );
		}

		/// <summary>
		/// Passes mouse ups to the manager to end a drag or resize.
		/// </summary>
		protected override void OnMouseUp( MouseEventArgs e )
		{
			base.OnMouseUp( e );
			this.toolbarsManager.OnCustomizeDialogMouseUp( e );
		}

		#endregion Tool List

		#region Tool Properties

		private void OnSubObjectPropChanged( PropChangeInfo propChange )
		{
			ToolBase tool = this.SelectedTool;
			// Edits from other objects, or while the grid shows another object, are ignored.
			if ( null == tool || tool != this.pgTools.SelectedObject )
				return;

			// A box with focus is not overwritten, so the user's typing is kept.
			if ( !this.txtCaption.Focused )
				this.txtCaption.Text = tool.SharedProps.Caption;

			if ( !this.txtKey.Focused )
				this.txtKey.Text = tool.Key;

			this.chEnabled.Checked = tool.SharedProps.Enabled;
			this.chVisible.Checked = tool.SharedProps.Visible;

			// The grid is redrawn only when the user is not editing in it, so an open editor is
			// not disturbed.
			if ( !this.pgTools.ContainsFocus )
				this.pgTools.Refresh();

			// The caption or image drawn in the list may have changed.
			this.lstTools.Invalidate();
		}

		private void txtCaption_TextChanged( object sender, System.EventArgs e )
		{
			// Only typing by the user marks a pending caption edit; text set by code while
			// unfocused does not.
			if ( this.txtCaption.Focused )
				this.activeEditType = ActiveEditType.Caption;
		}

		private void txtCaption_Leave( object sender, System.EventArgs e )
		{
			this.UpdateSelectedToolCaption();
		}

		private void txtCaption_KeyDown( object sender, KeyEventArgs e )
		{
			if ( e.KeyCode == Keys.Enter )
				this.UpdateSelectedToolCaption();
		}

		private void txtKey_TextChanged( object sender, System.EventArgs e )
		{
			if ( this.txtKey.Focused )
				this.activeEditType = ActiveEditType.Key;
		}

		private void txtKey_Leave( object sender, System.EventArgs e )
		{
			this.UpdateSelectedToolKey();
		}

		private void txtKey_KeyDown( object sender, KeyEventArgs e )
		{
			if ( e.KeyCode == Keys.Enter )
				this.UpdateSelectedToolKey();
		}

		private void coCategory_SelectedIndexChanged( object sender, System.EventArgs e )
		{
			// Changes made by code, or while the combo box is not focused, are not treated as user
			// edits.
			if ( this.ignoreCategoryComboIndexChanged || !this.coCategory.Focused )
				return;

			this.activeEditType = ActiveEditType.Category;
			this.UpdateSelectedToolCategory( true );
		}

		private void coCategory_TextUpdate( object sender, System.EventArgs e )
		{
			this.activeEditType = ActiveEditType.Category;
		}

		private void coCategory_Leave( object sender, System.EventArgs e )
		{
			this.UpdateSelectedToolCategory( true );
		}

		private void coShortcut_SelectionChangeCommitted( object sender, System.EventArgs e )
		{
			this.activeEditType = ActiveEditType.Shortcut;
			this.UpdateSelectedToolShortcut( true );
		}

		private void chEnabled_Click( object sender, System.EventArgs e )
		{
			if ( null != this.SelectedTool )
				this.SelectedTool.SharedProps.Enabled = this.chEnabled.Checked;
		}

		private void chVisible_Click( object sender, System.EventArgs e )
		{
			if ( null != this.SelectedTool )
				this.SelectedTool.SharedProps.Visible = this.chVisible.Checked;
		}

		private void opImages_CheckedChanged( object sender, System.EventArgs e )
		{
			this.ProcessImageSizeChange();
		}

		private void imageSelectionControl_ImageChanged( object sender, System.EventArgs e )
		{
			ToolBase tool = this.SelectedTool;
			if ( null == tool )
				return;

			// The first image control sets the small image and the second the large one.
			if ( sender == this.imageSelectionControl1 )
				tool.SharedProps.AppearancesSmall.Appearance.Image = this.imageSelectionControl1.Image;
			else
				tool.SharedProps.AppearancesLarge.Appearance.Image = this.imageSelectionControl2.Image;

			this.lstTools.Invalidate();
		}

		#endregion Tool Properties

		#region Toolbars Tab

		private void lstToolbars_ItemCheck( object sender, ItemCheckEventArgs e )
		{
			if ( this.loadingToolbarsList )
				return;

			ToolbarListWrapper w = this.lstToolbars.Items[ e.Index ] as ToolbarListWrapper;
			// NewValue is the state the item is about to take; the list's own check has not
			// changed yet.
			if ( null != w )
				w.Toolbar.Visible = e.NewValue == CheckState.Checked;
		}

		private void lstToolbars_SelectedIndexChanged( object sender, System.EventArgs e )
		{
			this.UpdateToolbarButtons();
		}

		private void UpdateToolbarButtons()
		{
			UltraToolbar toolbar = this.SelectedToolbar;

			// at run time only the toolbars the user created can be renamed or deleted
			bool userToolbar = null != toolbar && ( this.designMode || !toolbar.IsStockToolbar );
			this.cmdRenameToolbar.Enabled = userToolbar;
			this.cmdDeleteToolbar.Enabled = userToolbar;
			// Any selected toolbar can be reset.
			this.cmdResetToolbar.Enabled = null != toolbar;
		}

		private void cmdNewToolbar_Click( object sender, System.EventArgs e )
		{
			// With three toolbars the proposed name is "Custom 4".
			string name = "Custom " + ( this.toolbarsManager.Toolbars.Count + 1 ).ToString();
			name = ToolbarNameDialog.GetName( this, "New Toolbar", name );
			if ( null == name )
				return;

			try
			{
				string key = name;
				// Taken keys, compared without case, get a number: if "Custom 4" exists the key
				// becomes "Custom 4 2", then "Custom 4 3"; the text stays the name the user typed.
				for ( int i = 2; null != this.FindToolbarByKey( key ); i++ )
					key = name + " " + i.ToString();

				UltraToolbar toolbar = new UltraToolbar( key, this.designMode );
				toolbar.Text = name;
				toolbar.DockedPosition = DockedPosition.Floating;
				// The new toolbar floats 80 pixels above the dialog, clamped to the screen's top
				// edge.
				toolbar.FloatingLocation = new Point( this.Left, Math.Max( 0, this.Top - 80 ) );
				this.toolbarsManager.Toolbars.Add( toolbar );
				this.LoadToolbarsList( toolbar );
			}
			catch ( Exception ex )
			{
				// Any failure adding the toolbar is shown to the user and the list is left as it
				// was.
				MessageBox.Show( this, ex.Message, this.Text, MessageBoxButtons.OK, MessageBoxIcon.Exclamation );
			}
		}

		private UltraToolbar FindToolbarByKey( string key )
		{
			foreach ( UltraToolbar toolbar in this.toolbarsManager.Toolbars )
			{
				if ( string.Compare( toolbar.Key, key, true, System.Globalization.CultureInfo.CurrentCulture ) == 0 )
					return toolbar;
			}

			return null;
		}

		private void cmdRenameToolbar_Click( object sender, System.EventArgs e )
		{
			UltraToolbar toolbar = this.SelectedToolbar;
			if ( null == toolbar )
				return;

			// The current name comes from the list entry's text.
			string name = ToolbarNameDialog.GetName( this, "Rename Toolbar", this.lstToolbars.SelectedItem.ToString() );
			if ( null == name )
				return;

			// Only the text changes; the toolbar keeps its key.
			toolbar.Text = name;
			this.LoadToolbarsList( toolbar );
		}

		private void cmdDeleteToolbar_Click( object sender, System.EventArgs e )
		{
			UltraToolbar toolbar = this.SelectedToolbar;
			if ( null == toolbar )
				return;

			string message = "Delete the '" + this.lstToolbars.SelectedItem.ToString() + "' toolbar?";
			if ( MessageBox.Show( this, message, this.Text, MessageBoxButtons.OKCancel, MessageBoxIcon.Question ) != DialogResult.OK )
				return;

			this.toolbarsManager.Toolbars.Remove( toolbar );
			// The deleted toolbar cannot be selected, so the list reloads with none chosen.
			this.LoadToolbarsList( null );
		}

		private void cmdResetToolbar_Click( object sender, System.EventArgs e )
		{
			UltraToolbar toolbar = this.SelectedToolbar;
			if ( null == toolbar )
				return;

			toolbar.ResetState();
			this.LoadToolbarsList( toolbar );
		}

		#endregion Toolbars Tab

		#region Options Tab

		private void OnOptionChanged( object sender, System.EventArgs e )
		{
			// One handler serves every option control and writes all of them back together.
			this.toolbarsManager.AlwaysShowFullMenus = this.chAlwaysShowFullMenus.Checked;
			this.toolbarsManager.UseLargeImagesOnToolbar = this.chLargeIcons.Checked;
			this.toolbarsManager.ShowToolTips = this.chShowToolTips.Checked;
			this.toolbarsManager.ShowShortcutsInToolTips = this.chShowShortcuts.Checked;
			this.chShowShortcuts.Enabled = this.chShowToolTips.Checked;

			// Without a selected animation style, the manager's value is left as it is.
			if ( null != this.coMenuAnimation.SelectedItem )
				this.toolbarsManager.MenuAnimationStyle = (MenuAnimationStyle)this.coMenuAnimation.SelectedItem;
		}

		private void cmdResetUsageData_Click( object sender, System.EventArgs e )
		{
			this.toolbarsManager.ResetUsageData();
		}

		#endregion Options Tab

		#region New Command

		// creates a tool of a registered type and shows it in the unassigned category
		private void cmdNewCommand_Click( object sender, System.EventArgs e )
		{
			ToolBase tool = NewCommandDialog.CreateTool( this );
			if ( null == tool )
				return;

			// The new tool has no category, so the categories are reloaded to make the unassigned
			// entry appear, and that entry is then selected.
			this.coCategories.Items.Clear();
			LoadCategoriesIntoControl( this.toolbarsManager, this.coCategories, false, true );
			this.coCategories.SelectedIndex = this.FindCategoryInListControl( CategoryType.UnassignedCommands, string.Empty, this.coCategories );
			this.SelectToolInToolsList( tool, false );
		}

		// asks for the type and key of a new tool and adds it to the manager's tools
		private class NewCommandDialog : Form
		{
			private CustomizeDialog owner;
			private ComboBox coType = new ComboBox();
			private TextBox txtKey = new TextBox();
			/// <summary>
			/// Set only after the tool has been added; stays null on cancel.
			/// </summary>
			private ToolBase createdTool = null;

			private NewCommandDialog( CustomizeDialog owner )
			{
				this.owner = owner;

				Label lblType = new Label();
				Label lblKey = new Label();
				Button cmdOK = new Button();
				Button cmdCancel = new Button();

				lblType.Location = new Point( 8, 11 );
				lblType.Size = new Size( 60, 16 );
				lblType.Text = "&Type:";
				this.coType.DropDownStyle = ComboBoxStyle.DropDownList;
				this.coType.Location = new Point( 72, 8 );
				this.coType.Size = new Size( 196, 21 );
				// Sorted so the types appear alphabetically by their text.
				this.coType.Sorted = true;
				this.coType.SelectedIndexChanged += new EventHandler( this.coType_SelectedIndexChanged );
				lblKey.Location = new Point( 8, 39 );
				lblKey.Size = new Size( 60, 16 );
				lblKey.Text = "&Key:";
				this.txtKey.Location = new Point( 72, 36 );
				this.txtKey.Size = new Size( 196, 20 );
				cmdOK.Location = new Point( 112, 66 );
				cmdOK.Size = new Size( 75, 24 );
				cmdOK.Text = "OK";
				cmdOK.Click += new EventHandler( this.cmdOK_Click );
				cmdCancel.DialogResult = DialogResult.Cancel;
				cmdCancel.Location = new Point( 193, 66 );
				cmdCancel.Size = new Size( 75, 24 );
				cmdCancel.Text = "Cancel";

				foreach ( ToolDefinition definition in UltraToolbarsManager.ToolTypes.Values )
				{
					// Custom tool types are always offered; built-in types only when the manager's
					// flag allows.
					if ( definition.IsCustom || owner.toolbarsManager.ShowBuiltInToolTypesInCustomizer )
						this.coType.Items.Add( definition );
				}

				this.AcceptButton = cmdOK;
				this.CancelButton = cmdCancel;
				this.ClientSize = new Size( 276, 98 );
				this.Controls.AddRange( new Control[] { lblType, this.coType, lblKey, this.txtKey, cmdOK, cmdCancel } );
				this.FormBorderStyle = FormBorderStyle.FixedDialog;
				this.MaximizeBox = false;
				this.MinimizeBox = false;
				this.ShowInTaskbar = false;
				this.StartPosition = FormStartPosition.CenterParent;
				this.Text = "New Command";

				// Selecting the first type raises coType_SelectedIndexChanged, which proposes its
				// first free key.
				if ( this.coType.Items.Count > 0 )
					this.coType.SelectedIndex = 0;
			}

			// proposes the type's instance name with the first number that gives a free key
			private void coType_SelectedIndexChanged( object sender, EventArgs e )
			{
				ToolDefinition definition = (ToolDefinition)this.coType.SelectedItem;
				int i = 1;
				// With base name "Base" and "Base1" taken, the proposed key is "Base2".
				while ( this.owner.toolbarsManager.Tools.Exists( definition.InstanceNameBase + i.ToString() ) )
					i++;

				this.txtKey.Text = definition.InstanceNameBase + i.ToString();
			}

			private void cmdOK_Click( object sender, EventArgs e )
			{
				ToolDefinition definition = this.coType.SelectedItem as ToolDefinition;
				if ( null == definition )
					return;

				try
				{
					// Any exception from creating or adding the tool is shown to the user and
					// keeps the dialog open.
					ToolBase tool = definition.ToolProvider.CreateToolInstance( definition.ToolID, this.txtKey.Text );
					// The new tool's caption starts as its key.
					tool.SharedProps.Caption = this.txtKey.Text;
					this.owner.toolbarsManager.Tools.Add( tool );
					this.createdTool = tool;
				}
				catch ( Exception ex )
				{
					MessageBox.Show( this, ex.Message, SR.GetString( "CustomizeToolKeyExistsErrorTitle" ), MessageBoxButtons.OK, MessageBoxIcon.Exclamation );
					return;
				}

				// The dialog closes with OK only after the tool was added.
				this.DialogResult = DialogResult.OK;
			}

			internal static ToolBase CreateTool( CustomizeDialog owner )
			{
				using ( NewCommandDialog dialog = new NewCommandDialog( owner ) )
				{
					// While shown, IsPointInCurrentOpenSubForm reports points over this dialog;
					// finally clears it when the dialog closes.
					owner.currentOpenSubForm = dialog;
					try
					{
						return dialog.ShowDialog( owner ) == DialogResult.OK ? dialog.createdTool : null;
					}
					finally
					{
						owner.currentOpenSubForm = null;
					}
				}
			}
		}

		#endregion New Command

		#region ToolbarNameDialog

		// asks for the name of a new or renamed toolbar
		private class ToolbarNameDialog : Form
		{
			private TextBox txtName = new TextBox();

			private ToolbarNameDialog( string title, string name )
			{
				Label lblName = new Label();
				Button cmdOK = new Button();
				Button cmdCancel = new Button();

				lblName.Location = new Point( 8, 8 );
				lblName.Size = new Size( 260, 16 );
				lblName.Text = "Toolbar &name:";
				this.txtName.Location = new Point( 8, 26 );
				this.txtName.Size = new Size( 260, 20 );
				this.txtName.Text = name;
				// OK closes the dialog through its DialogResult, so no click handler is needed.
				cmdOK.DialogResult = DialogResult.OK;
				cmdOK.Location = new Point( 112, 56 );
				cmdOK.Size = new Size( 75, 24 );
				cmdOK.Text = "OK";
				cmdCancel.DialogResult = DialogResult.Cancel;
				cmdCancel.Location = new Point( 193, 56 );
				cmdCancel.Size = new Size( 75, 24 );
				cmdCancel.Text = "Cancel";

				this.AcceptButton = cmdOK;
				this.CancelButton = cmdCancel;
				this.ClientSize = new Size( 276, 88 );
				this.Controls.AddRange( new Control[] { lblName, this.txtName, cmdOK, cmdCancel } );
				this.FormBorderStyle = FormBorderStyle.FixedDialog;
				this.MaximizeBox = false;
				this.MinimizeBox = false;
				this.ShowInTaskbar = false;
				this.StartPosition = FormStartPosition.CenterParent;
				this.Text = title;
			}

			internal static string GetName( CustomizeDialog owner, string title, string name )
			{
				using ( ToolbarNameDialog dialog = new ToolbarNameDialog( title, name ) )
				{
					owner.currentOpenSubForm = dialog;
					try
					{
						// A blank or whitespace-only name counts as cancelled; otherwise the name
						// is returned trimmed, so "  Tools " gives "Tools".
						if ( dialog.ShowDialog( owner ) != DialogResult.OK || dialog.txtName.Text.Trim().Length == 0 )
							return null;

						return dialog.txtName.Text.Trim();
					}
					finally
					{
						owner.currentOpenSubForm = null;
					}
				}
			}
		}

		#endregion ToolbarNameDialog
	}
}

using System;
using System.Diagnostics;
using System.Drawing;
using System.Drawing.Design;
using System.Windows.Forms;
using System.ComponentModel;
using System.ComponentModel.Design;
using System.Runtime.Remoting.Messaging;
using System.Security.Permissions;
using System.Globalization;
using Microsoft.Win32;
using Infragistics.Win.IGControls;
using Infragistics.Shared;
using Infragistics.Win.UIElements;
using Infragistics.Win;


namespace Infragistics.Win.UltraWinToolbars
{
	/// <summary>
	/// Used to customize tools at runtime.
	/// </summary>
	public partial class CustomizeDialog : System.Windows.Forms.Form
	{
		#region Member Variables

		// settings that are saved to registry
		internal static readonly string REG_KEY = UltraToolbarsManager.REG_KEY + "\\CustomizeDialog";

		#endregion Member Variables

		#region Private Methods

		#region UI Event Handling Routines

		// OnToolListResized
		//
		private void OnToolListResized(object sender, System.EventArgs e)
		{
			// re-draw on, since autosize has caused a state change
			//
			((Control)sender).Refresh();
		}

		// OnToolSelected
		//
		private void OnToolSelected()
		{
			try
			{
				tabProps.SuspendLayout();

				// reset
				//
				OnToolDeselected();

				// remember scroll pos here
				Point p = this.pnlBasicProps.AutoScrollPosition;

				// load the appropriate properties into the tool ui
				//
				if (this.SelectedTool != null)
				{
					// enable editing of tools
					//
					tabProps.Enabled = true;
					pgTools.Enabled = true;
					pgUniqueToolProps.Enabled = true;

					// subscribe to changes in the tool
					//
					this.SelectedTool.SubObjectPropChanged += this.SubObjectPropChangeHandler;

					// load in the tool object into the basic props grid
					// use the shared props
					//
					pgTools.SelectedObject = SelectedTool;

					// load in tool caption
					//
					this.txtCaption.Text  = this.SelectedTool.SharedProps.Caption;
					this.txtKey.Text = this.SelectedTool.Key;

					// check visible and enabled
					//
					chEnabled.Checked = this.SelectedTool.SharedProps.Enabled;
					chVisible.Checked = this.SelectedTool.SharedProps.Visible;

					// set the selected tool type label
					//
					this.lblSelectedToolType.Text = "<Selected tool type: " + SelectedTool.GetType().Name + ">";

					// load in the categories, with 'unassigned' selected as default
					//
					this.coCategory.Items.Clear();
					LoadCategoriesIntoControl( toolbarsManager, coCategory, true, false );
					int uaIndex = -1;
					if( SelectedTool.CategoryResolved == null || SelectedTool.CategoryResolved.Length == 0 )
					{
						uaIndex = FindCategoryInListControl( CategoryType.UnassignedCommands, string.Empty, coCategory );
						ignoreCategoryComboIndexChanged = true;
						coCategory.SelectedIndex = uaIndex;
						ignoreCategoryComboIndexChanged = false;
					}
					else
					{
						uaIndex = FindCategoryInListControl( CategoryType.UserDefined, SelectedTool.CategoryResolved, coCategory );
						ignoreCategoryComboIndexChanged = true;
						coCategory.SelectedIndex = uaIndex;
						ignoreCategoryComboIndexChanged = false;
					}

					// now load in the available shortcuts, with 'none' selected
					//
					SelectEntryInShortcutsList( SelectedTool.SharedProps.Shortcut );
					
					// set up the small image based on the image list being shown
					this.imageSelectionControl1.Initialize( toolbarsManager, toolbarsManager.ImageListSmall, true, SelectedTool.SharedProps.AppearancesSmall.Appearance.Image );
					this.imageSelectionControl2.Initialize( toolbarsManager, toolbarsManager.ImageListLarge, false, SelectedTool.SharedProps.AppearancesLarge.Appearance.Image );

					// Load in the tool specific properties to the third grid as necessary.
					//
					if ( this.SelectedToolHasUniqueProps )
					{
						// load the obj. into the grid
						pgUniqueToolProps.SelectedObject = new CustomizeToolSurrogate( this.SelectedTool );

						// show the grid and label
						this.lblUniqueToolProps.Text = SR.GetString("CustomizeToolPropertiesLiteral");
						this.lblUniqueToolProps.Visible = true;
						this.pgUniqueToolProps.Visible = true;
						if (this.pnlBasicProps.AutoScrollMinSize.Height < this.lblUniqueToolProps.Bottom + 160)
							this.pnlBasicProps.AutoScrollMinSize = new Size(this.pnlBasicProps.AutoScrollMinSize.Width, this.lblUniqueToolProps.Bottom + 160);
					}
					else
					{
						// hide the grid and label
						this.lblUniqueToolProps.Visible = false;
						this.pgUniqueToolProps.Visible = false;
					}

					// restore position
					if( this.pnlBasicProps.AutoScrollPosition.X != p.X || this.pnlBasicProps.AutoScrollPosition.Y != p.Y )
						this.pnlBasicProps.AutoScrollPosition = new Point(-p.X, -p.Y);

					// if the tool is an inherited tool, disable editing
					if( SelectedTool.InheritedResolved == true )
					{
						// disable ctrls
						this.pnlBasicPropsInner.Enabled = false;
						this.lblInheritedToolWarning.Visible = true;
					}
					else
					{
						// enable ctrls
						this.pnlBasicPropsInner.Enabled = true;
						this.lblInheritedToolWarning.Visible = false;

						// bug, property grids show ugly background if not forced to repaint on inherit
						pgUniqueToolProps.Refresh();
					}
				}
			}
			finally
			{
				tabProps.ResumeLayout( );
			}
		}

		// OnToolDeselected
		//
		private void OnToolDeselected()
		{
			// unsubscribe from clicks on property grids
			//
			if( pgTools.SelectedObject != null )
			{
				((ToolBase)pgTools.SelectedObject).SubObjectPropChanged -= this.SubObjectPropChangeHandler;
				pgTools.SelectedObject = null;
				pgUniqueToolProps.SelectedObject = null;
			}

			// reset set label text
			this.lblSelectedToolType.Text = "<Selected tool type: None>";

			// disable edits for all property editing controls
			//
			tabProps.Enabled = false;
		}
		#endregion // UI Event Handling Routines

		#region Tool Property Updates

		// UpdateSelectedToolCaption
		//
		private void UpdateSelectedToolCaption()
		{
			// only commit if the caption is being edited
			//
			if( this.activeEditType == ActiveEditType.Caption )
			{
				if( this.SelectedTool != null )
					this.SelectedTool.SharedProps.Caption = this.txtCaption.Text;

				this.activeEditType = ActiveEditType.None;
			}
		}

		// UpdateSelectedToolCategory
		//
		private void UpdateSelectedToolCategory( bool clearActiveEditType )
		{
			// only commit if the category is being edited
			//
			if( this.activeEditType == ActiveEditType.Category )
			{
				if( this.SelectedTool != null )
				{
					// the 'unassigned' entry maps to an empty category
					//
					if( this.coCategory.Text != SR.GetString("CustomizeCategoryUnassigned") )
						this.SelectedTool.SharedProps.Category = this.coCategory.Text;
					else
						this.SelectedTool.SharedProps.Category = "";
				}

				if( clearActiveEditType )
					this.activeEditType = ActiveEditType.None;
			}
		}

		// UpdateSelectedToolKey
		//
		private void UpdateSelectedToolKey()
		{
			// only commit if the key is being edited
			//
			if( this.activeEditType == ActiveEditType.Key )
			{
				if( this.SelectedTool != null )
				{
					try
					{
						this.SelectedTool.Key = this.txtKey.Text;
					}
					catch
					{
						// the key could not be applied, tell the user
						//
						string message = SR.GetString( "CustomizeToolKeyExistsError", new object[] { this.txtKey.Text } );
						MessageBox.Show( this, message, SR.GetString("CustomizeToolKeyExistsErrorTitle"), MessageBoxButtons.OK, MessageBoxIcon.Exclamation );
					}
				}

				this.activeEditType = ActiveEditType.None;
			}
		}

		// UpdateSelectedToolShortcut
		//
		private void UpdateSelectedToolShortcut( bool clearActiveEditType )
		{
			// only commit if the shortcut is being edited
			//
			if( this.activeEditType == ActiveEditType.Shortcut )
			{
				if( this.SelectedTool != null && this.coShortcut.SelectedIndex > -1 )
				{
					ShortcutWrapper w = this.coShortcut.Items[ this.coShortcut.SelectedIndex ] as ShortcutWrapper;
					if( w != null )
						this.SelectedTool.SharedProps.Shortcut = w.Shortcut;
				}

				if( clearActiveEditType )
					this.activeEditType = ActiveEditType.None;
			}
		}

		#endregion // Tool Property Updates

		#region ToolContextMenu Event Handling

		// OnToolContextMenuClick
		//
		private void OnToolContextMenuClick( object sender, ToolClickEventArgs e )
		{
			// just return if we're ignoring menu clicks
			if( this.ignoreToolContextMenuClick ) return;

			// at least two commands need to be ignored from the generic handler
			//
			// 'reset' just resets the state of the tool back to the 
			// state held in its CustomizedState object on load
			//
			if( e.Tool.Key == "reset" )
			{
				this.toolBeingEdited.ResetState();
			}
				// 'delete'
				//
			else if( e.Tool.Key == "delete" )
			{
				// remove tool from collection
				this.toolBeingEdited.ParentCollection.Remove( this.toolBeingEdited );

				// null out
				toolbarsManager.ToolBeingCustomized = null;
			}

				// toggle display style
				//
			else if( e.Tool.Key == "default_style" || e.Tool.Key == "text_only_always" || e.Tool.Key == "text_only_in_menus" || e.Tool.Key == "image_and_text" )
			{
				System.Diagnostics.Debug.Assert( this.toolBeingEdited.ParentCollection != null, "If we are toggling the display style of a tool, we must have a parent collection!" );

				// default to setting the default style of the tool
				ToolDisplayStyle displayStyle = ToolDisplayStyle.Default;

				if( e.Tool.Key == "default_style" )
					displayStyle = ((StateButtonTool)e.Tool).Checked ? ToolDisplayStyle.DefaultForToolType : displayStyle;

				else if( e.Tool.Key == "text_only_always" )
					displayStyle = ((StateButtonTool)e.Tool).Checked ? ToolDisplayStyle.TextOnlyAlways : displayStyle;

				else if( e.Tool.Key == "text_only_in_menus" )
					displayStyle = ((StateButtonTool)e.Tool).Checked ? ToolDisplayStyle.TextOnlyInMenus : displayStyle;

				else if( e.Tool.Key == "image_and_text" )
					displayStyle = ((StateButtonTool)e.Tool).Checked ? ToolDisplayStyle.ImageAndText : displayStyle;

				if (this.designMode)
				{
					// set in design mode. if the shared setting was not serialized, serialize
					// the instance.
					if (this.toolBeingEdited.SharedProps.DisplayStyle == ToolDisplayStyle.Default)
					{
						if (this.toolBeingEdited.InstanceProps.DisplayStyle == ToolDisplayStyle.Default)
							this.toolBeingEdited.SharedProps.DisplayStyle = displayStyle;
						else
							this.toolBeingEdited.InstanceProps.DisplayStyle = displayStyle;
					}
					else
						this.toolBeingEdited.SharedProps.DisplayStyle = displayStyle; 
				}
				else
					this.toolBeingEdited.CustomizedDisplayStyle = displayStyle;

				if ( this.toolBeingEdited.OwnerIsToolbar && this.toolBeingEdited.OwningToolbar != null )
					this.toolBeingEdited.OwningToolbar.RefreshDockAreaContents( );

			}

				// toggle begin a group
				//
			else if( e.Tool.Key == "begin_a_group" )
			{
				System.Diagnostics.Debug.Assert( this.toolBeingEdited.ParentCollection != null, "If we are toggling the escin a group in a tool, we must have a parent collection!" );

				if (this.designMode)
					this.toolBeingEdited.InstanceProps.IsFirstInGroup = ((StateButtonTool)e.Tool).Checked;
				else
					this.toolBeingEdited.CustomizedIsFirstInGroup = ((StateButtonTool)e.Tool).Checked ? DefaultableBoolean.True : DefaultableBoolean.False;

				if ( this.toolBeingEdited.OwnerIsMenu && this.toolBeingEdited.OwningMenu != null )
					this.toolBeingEdited.OwningMenu.RefreshDropDownContents( );
				else if ( this.toolBeingEdited.OwnerIsToolbar && this.toolBeingEdited.OwningToolbar != null )
					this.toolBeingEdited.OwningToolbar.RefreshDockAreaContents( );
			}

				// toggle recently used
				//
			else if( e.Tool.Key == "recently_used" )
			{
				if (this.designMode)
					this.toolBeingEdited.InstanceProps.RecentlyUsed = ((StateButtonTool)e.Tool).Checked;
				else
					this.toolBeingEdited.CustomizedRecentlyUsed = ((StateButtonTool)e.Tool).Checked ? DefaultableBoolean.True : DefaultableBoolean.False;
			}


			// Force a redraw before calculating the relayout since the tool may have been
			// removed.
			// 
			if ( null != this.toolBeingEdited.UIElement )
				this.toolBeingEdited.UIElement.Parent.DirtyChildElements( true );

			// raise the state changed event
			//
			if( this.OnToolContextMenuClicked != null )
				this.OnToolContextMenuClicked( this, EventArgs.Empty );
		}

		// OnToolContextMenuCloseup
		//
		private void OnToolContextMenuCloseup(object sender, ToolDropdownEventArgs e)
		{
			// first, commit the caption that was entered for the tool
			//
			if (this.designMode)
			{
				// set in design mode. if the shared setting was not serialized, serialize
				// the instance.
				if (this.toolBeingEdited.SharedProps.ShouldSerializeCaption() == false)
				{
					if (this.toolBeingEdited.InstanceProps.ShouldSerializeCaption() == false)
						this.toolBeingEdited.SharedProps.Caption = ((TextBoxTool)this.ToolContextMenu.Tools["name"]).EditValue.ToString();
					else
						this.toolBeingEdited.InstanceProps.Caption = ((TextBoxTool)this.ToolContextMenu.Tools["name"]).EditValue.ToString();
				}
				else
					this.toolBeingEdited.SharedProps.Caption = ((TextBoxTool)this.ToolContextMenu.Tools["name"]).EditValue.ToString();
			}
			else
				this.toolBeingEdited.CustomizedCaption = ((TextBoxTool)this.ToolContextMenu.Tools["name"]).EditValue.ToString();

			// unset flag
			//
			this.toolContextPopupOpen = false;

			// Force a redraw before calculating the relayout since the tool may have been
			// removed.
			// 
			if ( null != this.toolBeingEdited.UIElement )
				this.toolBeingEdited.UIElement.Parent.DirtyChildElements( true );

			// set the ok button back to be the default button
			//
			this.AcceptButton     = this.cmdClose;
			this.CancelButton     = this.cmdClose;

			// raise event
			//
			if( this.OnToolContextMenuClosed != null )
				this.OnToolContextMenuClosed( this, EventArgs.Empty );
		}
		#endregion // ToolContextMenu Event Handling

		// cmdRearrangeCommands_Click
		//
		private void cmdRearrangeCommands_Click(object sender, System.EventArgs e)
		{
			CustomizeDialogRearrangeCommands d = new CustomizeDialogRearrangeCommands( this.toolbarsManager, this );
			this.currentOpenSubForm = d;
			d.ShowDialog(this);
			this.currentOpenSubForm = null;
			d.Dispose();
		}

		/// <summary>
		/// Called to save the settings of the dialog (e.g. to the registry)
		/// </summary>
		private void SaveSettingsToRegistry()
		{
			try
			{
				// asserting should eliminate security exceptions for machines that limit registry access
				RegistryPermission f = new RegistryPermission( RegistryPermissionAccess.Read | RegistryPermissionAccess.Write | RegistryPermissionAccess.Create,
					Registry.CurrentUser.Name );
				f.Assert();

				RegistryKey k = Registry.CurrentUser.OpenSubKey(REG_KEY, true);
				if( k != null )
				{
					// location
					//
					k.SetValue( "DialogX", this.Location.X );
					k.SetValue( "DialogY", this.Location.Y );

					if( designMode )
					{
						// sizes
						//
						k.SetValue( "DialogWidth",  this.Size.Width  );
						k.SetValue( "DialogHeight", this.Size.Height );

						// splitter positions and chosen props tab
						//
						k.SetValue( "ToolsSplitterPosition",    this.spTools.SplitPosition   );
						k.SetValue( "ToolbarsSplitterPosition", this.spToolbars.SplitPosition);
						k.SetValue( "BasicProps",				this.tabProps.SelectedIndex  == 0);

						// sort tools art checked or not
						//
						k.SetValue( "SortTools", this.mnuSortTools.Checked );
					}
					else
					{
						// sort tools art checked or not
						//
						k.SetValue( "SortCommands", this.mnuSortCommands.Checked );
					}

					k.Close();
				}
			}
			catch
			{
				// no op
			}
		}

		/// <summary>
		/// Called to select an entry in the shortcut list control
		/// </summary>
		/// <param name="shortcut"></param>
		private void SelectEntryInShortcutsList( Shortcut shortcut )
		{
			// loop over entries and see if any match the shortcut
			//
			int count = coShortcut.Items.Count;
			for( int i = 0; i < count; i++ )
			{
				// cast to wrapper and check shortcut
				//
				ShortcutWrapper w = coShortcut.Items[ i ] as ShortcutWrapper;
				if( w != null && w.Shortcut == shortcut )
				{
					// we found a match, we are done
					//
					coShortcut.SelectedIndex = i;
					return;
				}
			}

			// default to selecting the first entry (none), we should not get here
			//
			System.Diagnostics.Debug.Fail( "SelectEntryInShortcutsList could not find a combo entry that matched this shortcut - this should never happen!" );
			coShortcut.SelectedIndex = 0;
		}

		/// <summary>
		/// Called to show or hide the small/large image panels (see the small/large options group box).
		/// </summary>
		private void ProcessImageSizeChange()
		{
			// show small or large as appropriate
			//
			if( this.opSmallImages.Checked )
			{
				this.pnlSmallImages.Visible = true;
				this.pnlLargeImages.Visible = false;
			}
			else
			{
				this.pnlSmallImages.Visible = false;
				this.pnlLargeImages.Visible = true;
			}
		}

		/// <summary>
		/// Called to select a tool in the tools list box.
		/// </summary>
		/// <param name="tool">The tool to select</param>
		/// <param name="selectFirstEntryIfNotFound">Whether or not to select the first entry if the tool is not found</param>
		private void SelectToolInToolsList( ToolBase tool, bool selectFirstEntryIfNotFound )
		{
			// first see if the tool is in the current list
			//
			int index = FindToolInListBox( tool, lstTools );

			// now select it, or select the first if not found
			//
			if( index > -1 && index < lstTools.Items.Count )
			{
				// select it
				//
				lstTools.SelectedIndex = index;
			}
			else if( selectFirstEntryIfNotFound && lstTools.Items.Count > 0 )
			{
				lstTools.SelectedIndex = 0;
			}
		}

		/// <summary>
		/// Called to select a toolbar in the toolbars list box.
		/// </summary>
		/// <param name="toolbarToSelect">The toolbar to select</param>
		/// <param name="selectFirstEntryIfNotFound">Whether or not to select the first entry if the toolbar is not found</param>
		private void SelectToolbarInToolbarList( UltraToolbar toolbarToSelect, bool selectFirstEntryIfNotFound )
		{
			// first see if the toolbar is in the current list
			//
			int index = FindToolbarInToolbarList( toolbarToSelect );

			// now select it, or select the first if not found
			//
			if( index > -1 && index < this.lstToolbars.Items.Count )
			{
				// select it
				//
				lstToolbars.SelectedIndex = index;
			}
			else if( selectFirstEntryIfNotFound && this.lstToolbars.Items.Count > 0 )
			{
				lstToolbars.SelectedIndex = 0;
			}
		}

		/// <summary>
		/// Called to remove a tool from the tools list box.
		/// </summary>
		/// <param name="index">The index of the entry to remove</param>
		private void RemoveToolFromList( int index )
		{
			// just remove it
			//
			this.lstTools.Items.RemoveAt( index );
		}

		/// <summary>
		/// Called to reload the tools list from the current category.
		/// </summary>
		/// <param name="toolToSelectAfterLoad">The tool to be selected after the corresponding category is reloaded</param>
		/// <param name="selectFirstToolIfNotFound">Whether or not to select the first tool if the tool specfied is not found</param>
		private void ReloadToolsList( ToolBase toolToSelectAfterLoad, bool selectFirstToolIfNotFound )
		{
			// if selected index < 0, we don't wait for anything
			//
			if( this.coCategories.SelectedIndex < 0 )
				return;

			try
			{
				this.lstTools.BeginUpdate();
				this.lstTools.Items.Clear();

				// reset (since none of the categories could contain the 
				// tool AND we are clearing the list 
				//
				OnToolDeselected();

				// get the selected category
				//
				CategoryWrapper category = this.coCategories.Items[ this.coCategories.SelectedIndex ] as CategoryWrapper;
				if( category == null )
					return;

				// load the tools
				//
				CustomizeDialog.LoadToolsList( toolbarsManager, lstTools, category, this.designMode );
			}
#pragma warning disable 56041
				// BeginUpdate()/EndUpdate() need to be done in a finally block.
				// Also wrapped it in a try-catch so if EndUpdate throws an exception
				// it doesn't get thrown again while propagating up as the stack
				// unwinds.
				//
			finally
			{
				try
				{
					this.lstTools.EndUpdate();
				}
				catch { }
			}
#pragma warning restore 56041

			// select the tool we want
			//
			this.SelectToolInToolsList( toolToSelectAfterLoad, selectFirstToolIfNotFound );
		}

		#endregion // Private Methods

		#region Protected Methods

		/// <summary>
		/// Returns the handler used to listen for property changes of the selected tool.
		/// </summary>
		protected Infragistics.Shared.SubObjectPropChangeEventHandler SubObjectPropChangeHandler
		{
			get
			{
				if( this.subObjectPropChangeHandler == null )
					this.subObjectPropChangeHandler = new Infragistics.Shared.SubObjectPropChangeEventHandler( this.OnSubObjectPropChanged );
				return this.subObjectPropChangeHandler;
			}
		}

		/// <summary>
		/// Returns whether the dialog runs in full trust mode.
		/// </summary>
		protected virtual bool IsFullTrust
		{
			get { return false; }
		}

		#endregion  // Protected Methods

		#region Events

		#region OnToolContextMenuClosed

		/// <summary>
		/// Occurs when tool context menu is unposted.
		/// </summary>
		public event System.EventHandler OnToolContextMenuClosed;

		#endregion OnToolContextMenuClosed

		#region OnToolContextMenuClicked

		/// <summary>
		/// Occurs when user invokes command on tool context menu.
		/// </summary>
		public event System.EventHandler OnToolContextMenuClicked;

		#endregion OnToolContextMenuClicked

		#endregion Events
	}

	#region CustomizeDialogEx

	/// <summary>
	/// A version of the customizing dialog that runs in full trust mode.
	/// </summary>
	internal class CustomizeDialogEx : Infragistics.Win.UltraWinToolbars.CustomizeDialog
	{
		internal CustomizeDialogEx( UltraToolbarsManager toolbarsManager, bool designMode )
			: base( toolbarsManager, designMode )
		{
		}

		protected override bool IsFullTrust
		{
			get { return true; }
		}

	}

	#endregion CustomizeDialogEx

	#region Tool Helpers

	/// <summary>
	/// Helper class for list wrapping of toolbars.
	/// </summary>
	internal class ToolbarListWrapper
	{
		#region Member Variables

		// the toolbar being wrapped
		//
		private UltraToolbar toolbar = null;

		#endregion Member Variables

		/// <summary>
		/// Constructor
		/// </summary>
		/// <param name="toolbar"></param>
		internal ToolbarListWrapper( UltraToolbar toolbar )
		{
			this.toolbar = toolbar;
		}

		#region Properties

		// wrapped toolbar
		//
		internal UltraToolbar Toolbar
		{
			get { return this.toolbar; }
		}
		#endregion Properties

		#region Overrides

		public override string ToString()
		{
			// since we can not include key as a array mkemonic ('&') names, we will strip these
			// out of the string here
			//
			int l = 0;
			string s = toolbar.Text;
			if( s == null || s.Length < 1 )
				s = toolbar.Key;

			while( l < s.Length )
			{
				int index = s.IndexOf( "&", l );
				if( index < 0 )
					break;
				else 
				{
					// strip mnemonic
					//
					if( index < s.Length-1 && s.Substring( index+1, 1 ) != " " )
					{
						s = s.Remove( index, 1 );
						l = index;
					}
					else
						l = index+1;
				}
			}

			// return the string
			//
			return s;
		}

		#endregion // Overrides
	}

	/// <summary>
	/// Helper class for list wrapping of categories.
	/// </summary>
	internal class CategoryWrapper : IComparable
	{
		#region Member Variables

		// the category text
		//
		private string categoryText = string.Empty;

		// type of category
		//
		private CategoryType categoryType = CategoryType.UserDefined;

		#endregion Member Variables

		/// <summary>
		/// Constructor
		/// </summary>
		/// <param name="categoryText"></param>
		/// <param name="categoryType"></param>
		internal CategoryWrapper( string categoryText, CategoryType categoryType )
		{
			this.categoryText = categoryText;
			this.categoryType = categoryType;
		}

		#region Properties

		// category text
		//
		internal string Text
		{
			get { return this.categoryText; }
		}

		// category type
		//
		internal CategoryType Type
		{
			get { return this.categoryType; }
		}
		#endregion Properties

		#region Overrides

		public override string ToString()
		{
			return this.categoryText;
		}
		#endregion Overrides

		#region IComparable

		int IComparable.CompareTo( object obj )
		{
			return string.Compare( this.ToString(), obj.ToString(), false, CultureInfo.CurrentCulture );
		}
		#endregion IComparable
	}

	/// <summary>
	/// Helper class for list wrapping tools.
	/// </summary>
	internal class ToolWrapper : IComparable
	{
		#region Member Variables

		// the tool being wrapped
		//
		private ToolBase tool = null;

		// whether to include the key in tostring impl or not
		//
		private bool includeKeyInToString = false;

		// whether this is a separator or not
		private bool isSeparator = false;

		#endregion Member Variables

		/// <summary>
		/// Constructor
		/// </summary>
		/// <param name="tool"></param>
		internal ToolWrapper( ToolBase tool )
		{
			this.tool = tool;
		}

		internal ToolWrapper( ToolBase tool, bool isSeparator )
		{
			this.tool		= tool;
			this.isSeparator = isSeparator;
		}

		#region Properties

		// get/set the separator status - helper for dragging (so we can tell which tools were dragged to 
		// the right of a separator)
		//
		internal bool IsSeparator
		{
			get { return this.isSeparator; }
			set { this.isSeparator = value; }
		}

		// whether to include the key
		//
		internal bool IncludeKeyInToString
		{
			get { return this.includeKeyInToString; }
			set { this.includeKeyInToString = value; }
		}

		// wrapped tool
		//
		internal ToolBase Tool
		{
			get { return this.tool; }
		}
		#endregion Properties

		#region Overrides

		public override string ToString()
		{
			// since we can not include key as a array mkemonic ('&') names, we will strip these
			// out of the string here
			//
			string s = tool.CustomizerCaptionResolved.Replace( "&", string.Empty );

			// if enabled, include the key in the display string
			//
			if( this.includeKeyInToString )
				s += "  [" + tool.Key + "]";

			// return the string
			//
			return s;
		}
		#endregion Overrides

		#region IComparable

		int IComparable.CompareTo( object obj )
		{
			return string.Compare( this.ToString(), obj.ToString(), false, CultureInfo.CurrentCulture );
		}
		#endregion IComparable
	}

	/// <summary>
	/// Dialog to add new command.
	/// </summary>
	public class CustomizeDialogAddCommand : System.Windows.Forms.Form
	{
		#region Member Variables

		private System.Windows.Forms.ListBox lstCategories;
		private System.Windows.Forms.ListBox lstCommands;
		private Infragistics.Win.IGControls.IGButton cmdOK;
		private Infragistics.Win.IGControls.IGButton cmdCancel;
		private System.Windows.Forms.Label lblChoose;
		private System.Windows.Forms.Label lblCategories;
		private System.Windows.Forms.Label lblCommands;
		private System.ComponentModel.Container components = null;

		private UltraToolbarsManager toolbarsManager = null;

		#endregion Member Variables

		#region Constructor

		/// <summary>
		/// Constructor.
		/// </summary>
		public CustomizeDialogAddCommand( UltraToolbarsManager toolbarsManager )
		{
			InitializeComponent();
			this.toolbarsManager = toolbarsManager;


			this.InitializeDialogStrings();

			this.MaximizeBox = true;
			this.MinimizeBox = true;
			this.ControlBox = true;
			this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
			this.MaximizeBox = false;
			this.MinimizeBox = false;
		}

		#endregion Constructor

		#region Methods

		#region Disposal and Initialization

		protected override void Dispose( bool disposing )
		{
			if( disposing )
			{
				if (components != null) 
				{
					components.Dispose();
				}
			}
			base.Dispose( disposing );
		}

		private void InitializeComponent()
		{
			this.lblChoose = new System.Windows.Forms.Label();
			this.lblCategories = new System.Windows.Forms.Label();
			this.lblCommands = new System.Windows.Forms.Label();
			this.lstCategories = new System.Windows.Forms.ListBox();
			this.lstCommands = new System.Windows.Forms.ListBox();
			this.cmdOK = new Infragistics.Win.IGControls.IGButton();
			this.cmdCancel = new Infragistics.Win.IGControls.IGButton();
			this.SuspendLayout();
			// 
			// lblChoose
			// 
			this.lblChoose.Location = new System.Drawing.Point( 8, 8 );
			this.lblChoose.Name = "lblChoose";
			this.lblChoose.Size = new System.Drawing.Size( 336, 16 );
			this.lblChoose.TabIndex = 0;
			this.lblChoose.Text = "Choose the command to add and click OK";
			// 
			// lblCategories
			// 
			this.lblCategories.Location = new System.Drawing.Point( 8, 32 );
			this.lblCategories.Name = "lblCategories";
			this.lblCategories.Size = new System.Drawing.Size( 136, 16 );
			this.lblCategories.TabIndex = 1;
			this.lblCategories.Text = "Cate&gories:";
			// 
			// lblCommands
			// 
			this.lblCommands.Location = new System.Drawing.Point( 152, 32 );
			this.lblCommands.Name = "lblCommands";
			this.lblCommands.Size = new System.Drawing.Size( 192, 16 );
			this.lblCommands.TabIndex = 1;
			this.lblCommands.Text = "Comman&ds:";
			// 
			// lstCategories
			// 
			this.lstCategories.Location = new System.Drawing.Point( 8, 48 );
			this.lstCategories.Name = "lstCategories";
			this.lstCategories.Size = new System.Drawing.Size( 136, 121 );
			this.lstCategories.TabIndex = 2;
			this.lstCategories.SelectedIndexChanged += new System.EventHandler(this.lstCategories_SelectedIndexChanged);
			// 
			// lstCommands
			// 
			this.lstCommands.DrawMode = System.Windows.Forms.DrawMode.OwnerDrawVariable;
			this.lstCommands.Location = new System.Drawing.Point( 152, 48 );
			this.lstCommands.Name = "lstCommands";
			this.lstCommands.Size = new System.Drawing.Size( 200, 121 );
			this.lstCommands.TabIndex = 2;
			this.lstCommands.MeasureItem += new System.Windows.Forms.MeasureItemEventHandler(this.lstCommands_MeasureItem);
			this.lstCommands.DrawItem += new System.Windows.Forms.DrawItemEventHandler(this.lstCommands_DrawItem);
			// 
			// cmdOK
			// 
			this.cmdOK.DialogResult = System.Windows.Forms.DialogResult.OK;
			this.cmdOK.Location = new System.Drawing.Point( 200, 176 );
			this.cmdOK.Name = "cmdOK";
			this.cmdOK.Size = new System.Drawing.Size( 72, 23 );
			this.cmdOK.TabIndex = 3;
			this.cmdOK.Text = "OK";
			this.cmdOK.Click += new System.EventHandler(this.cmdOK_Click);
			// 
			// cmdCancel
			// 
			this.cmdCancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
			this.cmdCancel.Location = new System.Drawing.Point( 280, 176 );
			this.cmdCancel.Name = "cmdCancel";
			this.cmdCancel.Size = new System.Drawing.Size( 72, 23 );
			this.cmdCancel.TabIndex = 3;
			this.cmdCancel.Text = "Cancel";
			this.cmdCancel.Click += new System.EventHandler(this.cmdCancel_Click);
			// 
			// CustomizeDialogAddCommand
			// 
			this.AcceptButton = this.cmdOK;
			this.AutoScaleBaseSize = new System.Drawing.Size( 5, 14 );
			this.CancelButton = this.cmdCancel;
			this.ClientSize = new System.Drawing.Size( 362, 208 );
			this.ControlBox = false;
			this.Controls.AddRange( new System.Windows.Forms.Control[] {
				 this.cmdOK,
				 this.lstCategories,
				 this.lblCategories,
				 this.lblChoose,
				 this.lblCommands,
				 this.lstCommands,
				 this.cmdCancel
			} );
			this.Font = new System.Drawing.Font( "Tahoma", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((System.Byte) (0)) );
			this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
			this.MaximizeBox = false;
			this.MinimizeBox = false;
			this.Name = "CustomizeDialogAddCommand";
			this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
			this.Text = "Add Command";
			this.Load += new System.EventHandler(this.CustomizeDialogAddCommand_Load);
			this.ResumeLayout( false );

		}
		#endregion Disposal and Initialization

		#region Event Routines
		private void CustomizeDialogAddCommand_Load(object sender, System.EventArgs e)
		{
			// set up the dialog fields.
			this.InitDialogFields();
		}

		private void lstCategories_SelectedIndexChanged(object sender, System.EventArgs e)
		{
			// reload the commands and set the default
			//
			if( this.lstCategories.SelectedIndex < 0 )
				return;

			// clear the commands list
			//
			this.lstCommands.Items.Clear();

			// get the selected category
			//
			CategoryWrapper category = this.lstCategories.Items[ this.lstCategories.SelectedIndex ] as CategoryWrapper;
			if( category == null )
				return;

			// load in tools
			//
			CustomizeDialog.LoadToolsList( this.toolbarsManager, this.lstCommands, category, false );
			if( this.lstCommands.Items.Count > 0 )
				this.lstCommands.SelectedIndex = 0;
		}

		private void lstCommands_MeasureItem(object sender, System.Windows.Forms.MeasureItemEventArgs e)
		{
			CustomizeDialog.ProcessMeasureItem( this.toolbarsManager, this, sender, e );
		}

		private void lstCommands_DrawItem(object sender, System.Windows.Forms.DrawItemEventArgs e)
		{
			CustomizeDialog.ProcessDrawItem( this.toolbarsManager, this, sender, e );
		}

		#endregion // Event Routines

		#region Private Methods

		#region Initialization Routines
		private void cmdOK_Click(object sender, System.EventArgs e)
		{
			this.Close();
		}

		private void cmdCancel_Click(object sender, System.EventArgs e)
		{
			this.Close();
		}

		private void InitDialogFields()
		{
			// load categories and commands in before allowing at all customization
			//
			this.InitCategoriesAndCommandsLists();
		}

		// method to init the fields of the various ui controls to the correct
		// user interface language
		//
		private void InitializeDialogStrings()
		{
			this.Text								= SR.GetString("CustomizeDlgAddCommand_Title");
			this.lblChoose.Text						= SR.GetString("CustomizeDlgAddCommand_Choose");
			this.lblCategories.Text					= SR.GetString("CustomizeDlgAddCommand_Categories");
			this.lblCommands.Text					= SR.GetString("CustomizeDlgAddCommand_Commands");
			this.cmdOK.Text							= SR.GetString("CustomizeDlgAddCommand_OK");
			this.cmdCancel.Text						= SR.GetString("CustomizeDlgAddCommand_Cancel");
		}

		private void InitCategoriesAndCommandsLists()
		{
			// clear
			//
			this.lstCategories.Items.Clear();
			this.lstCommands.Items.Clear();

			// load categories
			//
			CustomizeDialog.LoadCategoriesIntoControl( this.toolbarsManager, this.lstCategories, false, true );

			// default to the first selected index
			//
			this.lstCategories.SelectedIndex = 0;
		}
		#endregion Initialization Routines

		#endregion Private Methods

		#region Internal Methods
		internal ToolBase SelectedTool
		{
			get
			{
				if( lstCommands.SelectedIndex < 0 )
					return null;

				ToolWrapper w = this.lstCommands.Items[ this.lstCommands.SelectedIndex ] as ToolWrapper;
				if( w == null )
					return null;

				return w.Tool;
			}
		}
		#endregion Internal Methods

		#endregion Methods
	}


	#endregion Tool Helpers
}

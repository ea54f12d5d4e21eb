using System;
using System.Drawing;
using System.Windows.Forms;

namespace Infragistics.Win.UltraWinToolbars
{
	public partial class CustomizeDialog
	{
		#region Member Variables

		private UltraToolbarsManager toolbarsManager = null;
		private bool designMode = false;

		// tool whose context menu is shown, and the field being edited on the basic props page
		private ToolBase toolBeingEdited = null;
		private ActiveEditType activeEditType = ActiveEditType.None;

		private Infragistics.Shared.SubObjectPropChangeEventHandler subObjectPropChangeHandler = null;
		private bool ignoreCategoryComboIndexChanged = false;
		private bool ignoreToolContextMenuClick = false;
		private bool toolContextPopupOpen = false;
		private bool loadingToolbarsList = false;
		private bool isDraggingTool = false;
		private Point toolDragStartPoint = Point.Empty;
		private Form currentOpenSubForm = null;

		// the tool context menu lives in a private manager of its own so that its tools
		// keep working while the customized manager is in customize mode
		private UltraToolbarsManager contextMenuManager = null;
		private PopupMenuTool toolContextMenu = null;

		private System.ComponentModel.Container components = null;
		private System.Windows.Forms.TabControl tabMain;
		private System.Windows.Forms.TabPage tabPageToolbars;
		private System.Windows.Forms.TabPage tabPageCommands;
		private System.Windows.Forms.TabPage tabPageOptions;
		private System.Windows.Forms.Panel pnlBottom;
		private System.Windows.Forms.Button cmdClose;

		private System.Windows.Forms.CheckedListBox lstToolbars;
		private System.Windows.Forms.Splitter spToolbars;
		private System.Windows.Forms.Panel pnlToolbarButtons;
		private System.Windows.Forms.Button cmdNewToolbar;
		private System.Windows.Forms.Button cmdRenameToolbar;
		private System.Windows.Forms.Button cmdDeleteToolbar;
		private System.Windows.Forms.Button cmdResetToolbar;

		private System.Windows.Forms.Panel pnlCommandsLeft;
		private System.Windows.Forms.Label lblCategories;
		private System.Windows.Forms.ComboBox coCategories;
		private System.Windows.Forms.Label lblCommands;
		private System.Windows.Forms.ListBox lstTools;
		private System.Windows.Forms.ContextMenu mnuTools;
		private System.Windows.Forms.MenuItem mnuSortTools;
		private System.Windows.Forms.MenuItem mnuSortCommands;
		private System.Windows.Forms.Splitter spTools;
		private System.Windows.Forms.Panel pnlCommandButtons;
		private System.Windows.Forms.Button cmdModifySelection;
		private System.Windows.Forms.Button cmdRearrangeCommands;
		private System.Windows.Forms.Button cmdNewCommand;

		private System.Windows.Forms.TabControl tabProps;
		private System.Windows.Forms.TabPage tabPageBasicProps;
		private System.Windows.Forms.TabPage tabPageAllProps;
		private System.Windows.Forms.PropertyGrid pgTools;
		private System.Windows.Forms.Panel pnlBasicProps;
		private System.Windows.Forms.Panel pnlBasicPropsInner;
		private System.Windows.Forms.Label lblSelectedToolType;
		private System.Windows.Forms.Label lblInheritedToolWarning;
		private System.Windows.Forms.Label lblCaption;
		private System.Windows.Forms.TextBox txtCaption;
		private System.Windows.Forms.Label lblKey;
		private System.Windows.Forms.TextBox txtKey;
		private System.Windows.Forms.Label lblCategory;
		private System.Windows.Forms.ComboBox coCategory;
		private System.Windows.Forms.Label lblShortcut;
		private System.Windows.Forms.ComboBox coShortcut;
		private System.Windows.Forms.CheckBox chEnabled;
		private System.Windows.Forms.CheckBox chVisible;
		private System.Windows.Forms.Label lblImage;
		private System.Windows.Forms.RadioButton opSmallImages;
		private System.Windows.Forms.RadioButton opLargeImages;
		private System.Windows.Forms.Panel pnlSmallImages;
		private System.Windows.Forms.Panel pnlLargeImages;
		private ImageSelectionControl imageSelectionControl1;
		private ImageSelectionControl imageSelectionControl2;
		private System.Windows.Forms.Label lblUniqueToolProps;
		private System.Windows.Forms.PropertyGrid pgUniqueToolProps;

		private System.Windows.Forms.CheckBox chAlwaysShowFullMenus;
		private System.Windows.Forms.CheckBox chLargeIcons;
		private System.Windows.Forms.CheckBox chShowToolTips;
		private System.Windows.Forms.CheckBox chShowShortcuts;
		private System.Windows.Forms.Label lblMenuAnimation;
		private System.Windows.Forms.ComboBox coMenuAnimation;
		private System.Windows.Forms.Button cmdResetUsageData;

		#endregion Member Variables

		#region Constructor

		/// <summary>
		/// Creates the customize dialog for the specified manager.
		/// </summary>
		public CustomizeDialog( UltraToolbarsManager toolbarsManager, bool designMode )
		{
			this.toolbarsManager = toolbarsManager;
			this.designMode = designMode;

			this.InitializeComponent();
			this.InitializeDialogLayout();
		}

		#endregion Constructor

		#region Dispose

		/// <summary>
		/// Clean up any resources being used.
		/// </summary>
		protected override void Dispose( bool disposing )
		{
			if ( disposing )
			{
				if ( null != this.contextMenuManager )
				{
					this.contextMenuManager.Dispose();
					this.contextMenuManager = null;
					this.toolContextMenu = null;
				}

				if ( null != this.components )
					this.components.Dispose();
			}
			base.Dispose( disposing );
		}

		#endregion Dispose

		#region InitializeComponent

		private void InitializeComponent()
		{
			this.components = new System.ComponentModel.Container();
			this.tabMain = new System.Windows.Forms.TabControl();
			this.tabPageToolbars = new System.Windows.Forms.TabPage();
			this.tabPageCommands = new System.Windows.Forms.TabPage();
			this.tabPageOptions = new System.Windows.Forms.TabPage();
			this.pnlBottom = new System.Windows.Forms.Panel();
			this.cmdClose = new System.Windows.Forms.Button();
			this.lstToolbars = new System.Windows.Forms.CheckedListBox();
			this.spToolbars = new System.Windows.Forms.Splitter();
			this.pnlToolbarButtons = new System.Windows.Forms.Panel();
			this.cmdNewToolbar = new System.Windows.Forms.Button();
			this.cmdRenameToolbar = new System.Windows.Forms.Button();
			this.cmdDeleteToolbar = new System.Windows.Forms.Button();
			this.cmdResetToolbar = new System.Windows.Forms.Button();
			this.pnlCommandsLeft = new System.Windows.Forms.Panel();
			this.lblCategories = new System.Windows.Forms.Label();
			this.coCategories = new System.Windows.Forms.ComboBox();
			this.lblCommands = new System.Windows.Forms.Label();
			this.lstTools = new System.Windows.Forms.ListBox();
			this.mnuTools = new System.Windows.Forms.ContextMenu();
			this.mnuSortTools = new System.Windows.Forms.MenuItem();
			this.mnuSortCommands = new System.Windows.Forms.MenuItem();
			this.spTools = new System.Windows.Forms.Splitter();
			this.pnlCommandButtons = new System.Windows.Forms.Panel();
			this.cmdModifySelection = new System.Windows.Forms.Button();
			this.cmdRearrangeCommands = new System.Windows.Forms.Button();
			this.cmdNewCommand = new System.Windows.Forms.Button();
			this.tabProps = new System.Windows.Forms.TabControl();
			this.tabPageBasicProps = new System.Windows.Forms.TabPage();
			this.tabPageAllProps = new System.Windows.Forms.TabPage();
			this.pgTools = new System.Windows.Forms.PropertyGrid();
			this.pnlBasicProps = new System.Windows.Forms.Panel();
			this.pnlBasicPropsInner = new System.Windows.Forms.Panel();
			this.lblSelectedToolType = new System.Windows.Forms.Label();
			this.lblInheritedToolWarning = new System.Windows.Forms.Label();
			this.lblCaption = new System.Windows.Forms.Label();
			this.txtCaption = new System.Windows.Forms.TextBox();
			this.lblKey = new System.Windows.Forms.Label();
			this.txtKey = new System.Windows.Forms.TextBox();
			this.lblCategory = new System.Windows.Forms.Label();
			this.coCategory = new System.Windows.Forms.ComboBox();
			this.lblShortcut = new System.Windows.Forms.Label();
			this.coShortcut = new System.Windows.Forms.ComboBox();
			this.chEnabled = new System.Windows.Forms.CheckBox();
			this.chVisible = new System.Windows.Forms.CheckBox();
			this.lblImage = new System.Windows.Forms.Label();
			this.opSmallImages = new System.Windows.Forms.RadioButton();
			this.opLargeImages = new System.Windows.Forms.RadioButton();
			this.pnlSmallImages = new System.Windows.Forms.Panel();
			this.pnlLargeImages = new System.Windows.Forms.Panel();
			this.imageSelectionControl1 = new ImageSelectionControl();
			this.imageSelectionControl2 = new ImageSelectionControl();
			this.lblUniqueToolProps = new System.Windows.Forms.Label();
			this.pgUniqueToolProps = new System.Windows.Forms.PropertyGrid();
			this.chAlwaysShowFullMenus = new System.Windows.Forms.CheckBox();
			this.chLargeIcons = new System.Windows.Forms.CheckBox();
			this.chShowToolTips = new System.Windows.Forms.CheckBox();
			this.chShowShortcuts = new System.Windows.Forms.CheckBox();
			this.lblMenuAnimation = new System.Windows.Forms.Label();
			this.coMenuAnimation = new System.Windows.Forms.ComboBox();
			this.cmdResetUsageData = new System.Windows.Forms.Button();
			this.tabMain.SuspendLayout();
			this.tabPageToolbars.SuspendLayout();
			this.tabPageCommands.SuspendLayout();
			this.tabPageOptions.SuspendLayout();
			this.pnlBottom.SuspendLayout();
			this.pnlToolbarButtons.SuspendLayout();
			this.pnlCommandsLeft.SuspendLayout();
			this.pnlCommandButtons.SuspendLayout();
			this.tabProps.SuspendLayout();
			this.tabPageBasicProps.SuspendLayout();
			this.tabPageAllProps.SuspendLayout();
			this.pnlBasicProps.SuspendLayout();
			this.pnlBasicPropsInner.SuspendLayout();
			this.pnlSmallImages.SuspendLayout();
			this.pnlLargeImages.SuspendLayout();
			this.SuspendLayout();
			// 
			// tabMain
			// 
			this.tabMain.Controls.AddRange( new System.Windows.Forms.Control[] {
																				   this.tabPageToolbars,
																				   this.tabPageCommands,
																				   this.tabPageOptions} );
			this.tabMain.Dock = System.Windows.Forms.DockStyle.Fill;
			this.tabMain.Name = "tabMain";
			this.tabMain.SelectedIndex = 0;
			this.tabMain.TabIndex = 0;
			// 
			// tabPageToolbars
			// 
			this.tabPageToolbars.Controls.AddRange( new System.Windows.Forms.Control[] {
																						   this.pnlToolbarButtons,
																						   this.spToolbars,
																						   this.lstToolbars} );
			this.tabPageToolbars.Name = "tabPageToolbars";
			this.tabPageToolbars.Padding = new System.Windows.Forms.Padding( 6 );
			this.tabPageToolbars.TabIndex = 0;
			this.tabPageToolbars.Text = "Toolbars";
			// 
			// lstToolbars
			// 
			this.lstToolbars.CheckOnClick = true;
			this.lstToolbars.Dock = System.Windows.Forms.DockStyle.Left;
			this.lstToolbars.IntegralHeight = false;
			this.lstToolbars.Name = "lstToolbars";
			this.lstToolbars.Size = new System.Drawing.Size( 220, 300 );
			this.lstToolbars.TabIndex = 0;
			this.lstToolbars.ItemCheck += new System.Windows.Forms.ItemCheckEventHandler( this.lstToolbars_ItemCheck );
			this.lstToolbars.SelectedIndexChanged += new System.EventHandler( this.lstToolbars_SelectedIndexChanged );
			// 
			// spToolbars
			// 
			this.spToolbars.Dock = System.Windows.Forms.DockStyle.Left;
			this.spToolbars.Name = "spToolbars";
			this.spToolbars.Size = new System.Drawing.Size( 4, 300 );
			this.spToolbars.TabIndex = 1;
			this.spToolbars.TabStop = false;
			// 
			// pnlToolbarButtons
			// 
			this.pnlToolbarButtons.Controls.AddRange( new System.Windows.Forms.Control[] {
																							 this.cmdNewToolbar,
																							 this.cmdRenameToolbar,
																							 this.cmdDeleteToolbar,
																							 this.cmdResetToolbar} );
			this.pnlToolbarButtons.Dock = System.Windows.Forms.DockStyle.Fill;
			this.pnlToolbarButtons.Name = "pnlToolbarButtons";
			this.pnlToolbarButtons.TabIndex = 2;
			// 
			// cmdNewToolbar
			// 
			this.cmdNewToolbar.Location = new System.Drawing.Point( 8, 0 );
			this.cmdNewToolbar.Name = "cmdNewToolbar";
			this.cmdNewToolbar.Size = new System.Drawing.Size( 110, 24 );
			this.cmdNewToolbar.TabIndex = 0;
			this.cmdNewToolbar.Text = "&New...";
			this.cmdNewToolbar.Click += new System.EventHandler( this.cmdNewToolbar_Click );
			// 
			// cmdRenameToolbar
			// 
			this.cmdRenameToolbar.Location = new System.Drawing.Point( 8, 30 );
			this.cmdRenameToolbar.Name = "cmdRenameToolbar";
			this.cmdRenameToolbar.Size = new System.Drawing.Size( 110, 24 );
			this.cmdRenameToolbar.TabIndex = 1;
			this.cmdRenameToolbar.Text = "R&ename...";
			this.cmdRenameToolbar.Click += new System.EventHandler( this.cmdRenameToolbar_Click );
			// 
			// cmdDeleteToolbar
			// 
			this.cmdDeleteToolbar.Location = new System.Drawing.Point( 8, 60 );
			this.cmdDeleteToolbar.Name = "cmdDeleteToolbar";
			this.cmdDeleteToolbar.Size = new System.Drawing.Size( 110, 24 );
			this.cmdDeleteToolbar.TabIndex = 2;
			this.cmdDeleteToolbar.Text = "&Delete";
			this.cmdDeleteToolbar.Click += new System.EventHandler( this.cmdDeleteToolbar_Click );
			// 
			// cmdResetToolbar
			// 
			this.cmdResetToolbar.Location = new System.Drawing.Point( 8, 90 );
			this.cmdResetToolbar.Name = "cmdResetToolbar";
			this.cmdResetToolbar.Size = new System.Drawing.Size( 110, 24 );
			this.cmdResetToolbar.TabIndex = 3;
			this.cmdResetToolbar.Text = "&Reset...";
			this.cmdResetToolbar.Click += new System.EventHandler( this.cmdResetToolbar_Click );
			// 
			// tabPageCommands
			// 
			this.tabPageCommands.Controls.AddRange( new System.Windows.Forms.Control[] {
																						   this.tabProps,
																						   this.spTools,
																						   this.pnlCommandsLeft,
																						   this.pnlCommandButtons} );
			this.tabPageCommands.Name = "tabPageCommands";
			this.tabPageCommands.Padding = new System.Windows.Forms.Padding( 6 );
			this.tabPageCommands.TabIndex = 1;
			this.tabPageCommands.Text = "Commands";
			// 
			// pnlCommandsLeft
			// 
			this.pnlCommandsLeft.Controls.AddRange( new System.Windows.Forms.Control[] {
																						   this.lstTools,
																						   this.lblCommands,
																						   this.coCategories,
																						   this.lblCategories} );
			this.pnlCommandsLeft.Dock = System.Windows.Forms.DockStyle.Left;
			this.pnlCommandsLeft.Name = "pnlCommandsLeft";
			this.pnlCommandsLeft.Size = new System.Drawing.Size( 220, 300 );
			this.pnlCommandsLeft.TabIndex = 0;
			// 
			// lblCategories
			// 
			this.lblCategories.Dock = System.Windows.Forms.DockStyle.Top;
			this.lblCategories.Name = "lblCategories";
			this.lblCategories.Size = new System.Drawing.Size( 220, 18 );
			this.lblCategories.TabIndex = 0;
			this.lblCategories.Text = "Cate&gories:";
			// 
			// coCategories
			// 
			this.coCategories.Dock = System.Windows.Forms.DockStyle.Top;
			this.coCategories.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
			this.coCategories.Name = "coCategories";
			this.coCategories.TabIndex = 1;
			this.coCategories.SelectedIndexChanged += new System.EventHandler( this.coCategories_SelectedIndexChanged );
			// 
			// lblCommands
			// 
			this.lblCommands.Dock = System.Windows.Forms.DockStyle.Top;
			this.lblCommands.Name = "lblCommands";
			this.lblCommands.Size = new System.Drawing.Size( 220, 22 );
			this.lblCommands.TabIndex = 2;
			this.lblCommands.Text = "Comman&ds:";
			this.lblCommands.TextAlign = System.Drawing.ContentAlignment.BottomLeft;
			// 
			// lstTools
			// 
			this.lstTools.ContextMenu = this.mnuTools;
			this.lstTools.Dock = System.Windows.Forms.DockStyle.Fill;
			this.lstTools.DrawMode = System.Windows.Forms.DrawMode.OwnerDrawVariable;
			this.lstTools.IntegralHeight = false;
			this.lstTools.Name = "lstTools";
			this.lstTools.TabIndex = 3;
			this.lstTools.SelectedIndexChanged += new System.EventHandler( this.lstTools_SelectedIndexChanged );
			this.lstTools.MeasureItem += new System.Windows.Forms.MeasureItemEventHandler( this.lstTools_MeasureItem );
			this.lstTools.DrawItem += new System.Windows.Forms.DrawItemEventHandler( this.lstTools_DrawItem );
			this.lstTools.Resize += new System.EventHandler( this.OnToolListResized );
			this.lstTools.MouseDown += new System.Windows.Forms.MouseEventHandler( this.lstTools_MouseDown );
			this.lstTools.MouseMove += new System.Windows.Forms.MouseEventHandler( this.lstTools_MouseMove );
			this.lstTools.MouseUp += new System.Windows.Forms.MouseEventHandler( this.lstTools_MouseUp );
			// 
			// mnuTools
			// 
			this.mnuTools.MenuItems.AddRange( new System.Windows.Forms.MenuItem[] {
																					  this.mnuSortTools,
																					  this.mnuSortCommands} );
			// 
			// mnuSortTools
			// 
			this.mnuSortTools.Index = 0;
			this.mnuSortTools.Text = "&Sort Tools";
			this.mnuSortTools.Click += new System.EventHandler( this.mnuSort_Click );
			// 
			// mnuSortCommands
			// 
			this.mnuSortCommands.Index = 1;
			this.mnuSortCommands.Text = "&Sort Commands";
			this.mnuSortCommands.Click += new System.EventHandler( this.mnuSort_Click );
			// 
			// spTools
			// 
			this.spTools.Dock = System.Windows.Forms.DockStyle.Left;
			this.spTools.Name = "spTools";
			this.spTools.Size = new System.Drawing.Size( 4, 300 );
			this.spTools.TabIndex = 1;
			this.spTools.TabStop = false;
			// 
			// pnlCommandButtons
			// 
			this.pnlCommandButtons.Controls.AddRange( new System.Windows.Forms.Control[] {
																							 this.cmdModifySelection,
																							 this.cmdRearrangeCommands,
																							 this.cmdNewCommand} );
			this.pnlCommandButtons.Dock = System.Windows.Forms.DockStyle.Bottom;
			this.pnlCommandButtons.Name = "pnlCommandButtons";
			this.pnlCommandButtons.Size = new System.Drawing.Size( 400, 34 );
			this.pnlCommandButtons.TabIndex = 3;
			// 
			// cmdModifySelection
			// 
			this.cmdModifySelection.Enabled = false;
			this.cmdModifySelection.Location = new System.Drawing.Point( 0, 8 );
			this.cmdModifySelection.Name = "cmdModifySelection";
			this.cmdModifySelection.Size = new System.Drawing.Size( 130, 24 );
			this.cmdModifySelection.TabIndex = 0;
			this.cmdModifySelection.Text = "&Modify Selection";
			this.cmdModifySelection.Click += new System.EventHandler( this.cmdModifySelection_Click );
			// 
			// cmdRearrangeCommands
			// 
			this.cmdRearrangeCommands.Location = new System.Drawing.Point( 138, 8 );
			this.cmdRearrangeCommands.Name = "cmdRearrangeCommands";
			this.cmdRearrangeCommands.Size = new System.Drawing.Size( 150, 24 );
			this.cmdRearrangeCommands.TabIndex = 1;
			this.cmdRearrangeCommands.Text = "&Rearrange Commands...";
			this.cmdRearrangeCommands.Click += new System.EventHandler( this.cmdRearrangeCommands_Click );
			// 
			// cmdNewCommand
			// 
			this.cmdNewCommand.Location = new System.Drawing.Point( 296, 8 );
			this.cmdNewCommand.Name = "cmdNewCommand";
			this.cmdNewCommand.Size = new System.Drawing.Size( 120, 24 );
			this.cmdNewCommand.TabIndex = 2;
			this.cmdNewCommand.Text = "&New Command...";
			this.cmdNewCommand.Click += new System.EventHandler( this.cmdNewCommand_Click );
			// 
			// tabProps
			// 
			this.tabProps.Controls.AddRange( new System.Windows.Forms.Control[] {
																					this.tabPageBasicProps,
																					this.tabPageAllProps} );
			this.tabProps.Dock = System.Windows.Forms.DockStyle.Fill;
			this.tabProps.Enabled = false;
			this.tabProps.Name = "tabProps";
			this.tabProps.SelectedIndex = 0;
			this.tabProps.TabIndex = 2;
			// 
			// tabPageBasicProps
			// 
			this.tabPageBasicProps.Controls.Add( this.pnlBasicProps );
			this.tabPageBasicProps.Name = "tabPageBasicProps";
			this.tabPageBasicProps.TabIndex = 0;
			this.tabPageBasicProps.Text = "Basic";
			// 
			// tabPageAllProps
			// 
			this.tabPageAllProps.Controls.Add( this.pgTools );
			this.tabPageAllProps.Name = "tabPageAllProps";
			this.tabPageAllProps.TabIndex = 1;
			this.tabPageAllProps.Text = "All Properties";
			// 
			// pgTools
			// 
			this.pgTools.Dock = System.Windows.Forms.DockStyle.Fill;
			this.pgTools.Name = "pgTools";
			this.pgTools.TabIndex = 0;
			this.pgTools.ToolbarVisible = false;
			// 
			// pnlBasicProps
			// 
			this.pnlBasicProps.AutoScroll = true;
			this.pnlBasicProps.AutoScrollMinSize = new System.Drawing.Size( 290, 440 );
			this.pnlBasicProps.Controls.AddRange( new System.Windows.Forms.Control[] {
																						 this.pnlBasicPropsInner,
																						 this.lblInheritedToolWarning,
																						 this.lblSelectedToolType} );
			this.pnlBasicProps.Dock = System.Windows.Forms.DockStyle.Fill;
			this.pnlBasicProps.Name = "pnlBasicProps";
			this.pnlBasicProps.TabIndex = 0;
			// 
			// lblSelectedToolType
			// 
			this.lblSelectedToolType.Location = new System.Drawing.Point( 8, 4 );
			this.lblSelectedToolType.Name = "lblSelectedToolType";
			this.lblSelectedToolType.Size = new System.Drawing.Size( 280, 16 );
			this.lblSelectedToolType.TabIndex = 0;
			// 
			// lblInheritedToolWarning
			// 
			this.lblInheritedToolWarning.ForeColor = System.Drawing.Color.Red;
			this.lblInheritedToolWarning.Location = new System.Drawing.Point( 8, 20 );
			this.lblInheritedToolWarning.Name = "lblInheritedToolWarning";
			this.lblInheritedToolWarning.Size = new System.Drawing.Size( 280, 16 );
			this.lblInheritedToolWarning.TabIndex = 1;
			this.lblInheritedToolWarning.Text = "Inherited tools cannot be modified.";
			this.lblInheritedToolWarning.Visible = false;
			// 
			// pnlBasicPropsInner
			// 
			this.pnlBasicPropsInner.Controls.AddRange( new System.Windows.Forms.Control[] {
																							  this.lblCaption,
																							  this.txtCaption,
																							  this.lblKey,
																							  this.txtKey,
																							  this.lblCategory,
																							  this.coCategory,
																							  this.lblShortcut,
																							  this.coShortcut,
																							  this.chEnabled,
																							  this.chVisible,
																							  this.lblImage,
																							  this.opSmallImages,
																							  this.opLargeImages,
																							  this.pnlSmallImages,
																							  this.pnlLargeImages,
																							  this.lblUniqueToolProps,
																							  this.pgUniqueToolProps} );
			this.pnlBasicPropsInner.Location = new System.Drawing.Point( 0, 38 );
			this.pnlBasicPropsInner.Name = "pnlBasicPropsInner";
			this.pnlBasicPropsInner.Size = new System.Drawing.Size( 290, 400 );
			this.pnlBasicPropsInner.TabIndex = 2;
			// 
			// lblCaption
			// 
			this.lblCaption.Location = new System.Drawing.Point( 8, 7 );
			this.lblCaption.Name = "lblCaption";
			this.lblCaption.Size = new System.Drawing.Size( 70, 16 );
			this.lblCaption.TabIndex = 0;
			this.lblCaption.Text = "Ca&ption:";
			// 
			// txtCaption
			// 
			this.txtCaption.Location = new System.Drawing.Point( 80, 4 );
			this.txtCaption.Name = "txtCaption";
			this.txtCaption.Size = new System.Drawing.Size( 200, 20 );
			this.txtCaption.TabIndex = 1;
			this.txtCaption.TextChanged += new System.EventHandler( this.txtCaption_TextChanged );
			this.txtCaption.Leave += new System.EventHandler( this.txtCaption_Leave );
			this.txtCaption.KeyDown += new System.Windows.Forms.KeyEventHandler( this.txtCaption_KeyDown );
			// 
			// lblKey
			// 
			this.lblKey.Location = new System.Drawing.Point( 8, 33 );
			this.lblKey.Name = "lblKey";
			this.lblKey.Size = new System.Drawing.Size( 70, 16 );
			this.lblKey.TabIndex = 2;
			this.lblKey.Text = "&Key:";
			// 
			// txtKey
			// 
			this.txtKey.Location = new System.Drawing.Point( 80, 30 );
			this.txtKey.Name = "txtKey";
			this.txtKey.Size = new System.Drawing.Size( 200, 20 );
			this.txtKey.TabIndex = 3;
			this.txtKey.TextChanged += new System.EventHandler( this.txtKey_TextChanged );
			this.txtKey.Leave += new System.EventHandler( this.txtKey_Leave );
			this.txtKey.KeyDown += new System.Windows.Forms.KeyEventHandler( this.txtKey_KeyDown );
			// 
			// lblCategory
			// 
			this.lblCategory.Location = new System.Drawing.Point( 8, 59 );
			this.lblCategory.Name = "lblCategory";
			this.lblCategory.Size = new System.Drawing.Size( 70, 16 );
			this.lblCategory.TabIndex = 4;
			this.lblCategory.Text = "C&ategory:";
			// 
			// coCategory
			// 
			this.coCategory.Location = new System.Drawing.Point( 80, 56 );
			this.coCategory.Name = "coCategory";
			this.coCategory.Size = new System.Drawing.Size( 200, 21 );
			this.coCategory.TabIndex = 5;
			this.coCategory.SelectedIndexChanged += new System.EventHandler( this.coCategory_SelectedIndexChanged );
			this.coCategory.TextUpdate += new System.EventHandler( this.coCategory_TextUpdate );
			this.coCategory.Leave += new System.EventHandler( this.coCategory_Leave );
			// 
			// lblShortcut
			// 
			this.lblShortcut.Location = new System.Drawing.Point( 8, 85 );
			this.lblShortcut.Name = "lblShortcut";
			this.lblShortcut.Size = new System.Drawing.Size( 70, 16 );
			this.lblShortcut.TabIndex = 6;
			this.lblShortcut.Text = "S&hortcut:";
			// 
			// coShortcut
			// 
			this.coShortcut.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
			this.coShortcut.Location = new System.Drawing.Point( 80, 82 );
			this.coShortcut.MaxDropDownItems = 16;
			this.coShortcut.Name = "coShortcut";
			this.coShortcut.Size = new System.Drawing.Size( 200, 21 );
			this.coShortcut.TabIndex = 7;
			this.coShortcut.SelectionChangeCommitted += new System.EventHandler( this.coShortcut_SelectionChangeCommitted );
			// 
			// chEnabled
			// 
			this.chEnabled.Location = new System.Drawing.Point( 80, 108 );
			this.chEnabled.Name = "chEnabled";
			this.chEnabled.Size = new System.Drawing.Size( 90, 20 );
			this.chEnabled.TabIndex = 8;
			this.chEnabled.Text = "&Enabled";
			this.chEnabled.Click += new System.EventHandler( this.chEnabled_Click );
			// 
			// chVisible
			// 
			this.chVisible.Location = new System.Drawing.Point( 180, 108 );
			this.chVisible.Name = "chVisible";
			this.chVisible.Size = new System.Drawing.Size( 90, 20 );
			this.chVisible.TabIndex = 9;
			this.chVisible.Text = "&Visible";
			this.chVisible.Click += new System.EventHandler( this.chVisible_Click );
			// 
			// lblImage
			// 
			this.lblImage.Location = new System.Drawing.Point( 8, 136 );
			this.lblImage.Name = "lblImage";
			this.lblImage.Size = new System.Drawing.Size( 70, 16 );
			this.lblImage.TabIndex = 10;
			this.lblImage.Text = "&Image:";
			// 
			// opSmallImages
			// 
			this.opSmallImages.Checked = true;
			this.opSmallImages.Location = new System.Drawing.Point( 80, 133 );
			this.opSmallImages.Name = "opSmallImages";
			this.opSmallImages.Size = new System.Drawing.Size( 90, 20 );
			this.opSmallImages.TabIndex = 11;
			this.opSmallImages.TabStop = true;
			this.opSmallImages.Text = "S&mall";
			this.opSmallImages.CheckedChanged += new System.EventHandler( this.opImages_CheckedChanged );
			// 
			// opLargeImages
			// 
			this.opLargeImages.Location = new System.Drawing.Point( 180, 133 );
			this.opLargeImages.Name = "opLargeImages";
			this.opLargeImages.Size = new System.Drawing.Size( 90, 20 );
			this.opLargeImages.TabIndex = 12;
			this.opLargeImages.Text = "&Large";
			this.opLargeImages.CheckedChanged += new System.EventHandler( this.opImages_CheckedChanged );
			// 
			// pnlSmallImages
			// 
			this.pnlSmallImages.BorderStyle = System.Windows.Forms.BorderStyle.Fixed3D;
			this.pnlSmallImages.Controls.Add( this.imageSelectionControl1 );
			this.pnlSmallImages.Location = new System.Drawing.Point( 8, 158 );
			this.pnlSmallImages.Name = "pnlSmallImages";
			this.pnlSmallImages.Size = new System.Drawing.Size( 272, 92 );
			this.pnlSmallImages.TabIndex = 13;
			// 
			// pnlLargeImages
			// 
			this.pnlLargeImages.BorderStyle = System.Windows.Forms.BorderStyle.Fixed3D;
			this.pnlLargeImages.Controls.Add( this.imageSelectionControl2 );
			this.pnlLargeImages.Location = new System.Drawing.Point( 8, 158 );
			this.pnlLargeImages.Name = "pnlLargeImages";
			this.pnlLargeImages.Size = new System.Drawing.Size( 272, 92 );
			this.pnlLargeImages.TabIndex = 14;
			this.pnlLargeImages.Visible = false;
			// 
			// imageSelectionControl1
			// 
			this.imageSelectionControl1.Dock = System.Windows.Forms.DockStyle.Fill;
			this.imageSelectionControl1.Name = "imageSelectionControl1";
			this.imageSelectionControl1.TabIndex = 0;
			this.imageSelectionControl1.ImageChanged += new System.EventHandler( this.imageSelectionControl_ImageChanged );
			// 
			// imageSelectionControl2
			// 
			this.imageSelectionControl2.Dock = System.Windows.Forms.DockStyle.Fill;
			this.imageSelectionControl2.Name = "imageSelectionControl2";
			this.imageSelectionControl2.TabIndex = 0;
			this.imageSelectionControl2.ImageChanged += new System.EventHandler( this.imageSelectionControl_ImageChanged );
			// 
			// lblUniqueToolProps
			// 
			this.lblUniqueToolProps.Location = new System.Drawing.Point( 8, 258 );
			this.lblUniqueToolProps.Name = "lblUniqueToolProps";
			this.lblUniqueToolProps.Size = new System.Drawing.Size( 272, 16 );
			this.lblUniqueToolProps.TabIndex = 15;
			this.lblUniqueToolProps.Visible = false;
			// 
			// pgUniqueToolProps
			// 
			this.pgUniqueToolProps.HelpVisible = false;
			this.pgUniqueToolProps.Location = new System.Drawing.Point( 8, 276 );
			this.pgUniqueToolProps.Name = "pgUniqueToolProps";
			this.pgUniqueToolProps.Size = new System.Drawing.Size( 272, 120 );
			this.pgUniqueToolProps.TabIndex = 16;
			this.pgUniqueToolProps.ToolbarVisible = false;
			this.pgUniqueToolProps.Visible = false;
			// 
			// tabPageOptions
			// 
			this.tabPageOptions.Controls.AddRange( new System.Windows.Forms.Control[] {
																						  this.chAlwaysShowFullMenus,
																						  this.chLargeIcons,
																						  this.chShowToolTips,
																						  this.chShowShortcuts,
																						  this.lblMenuAnimation,
																						  this.coMenuAnimation,
																						  this.cmdResetUsageData} );
			this.tabPageOptions.Name = "tabPageOptions";
			this.tabPageOptions.TabIndex = 2;
			this.tabPageOptions.Text = "Options";
			// 
			// chAlwaysShowFullMenus
			// 
			this.chAlwaysShowFullMenus.Location = new System.Drawing.Point( 12, 12 );
			this.chAlwaysShowFullMenus.Name = "chAlwaysShowFullMenus";
			this.chAlwaysShowFullMenus.Size = new System.Drawing.Size( 300, 20 );
			this.chAlwaysShowFullMenus.TabIndex = 0;
			this.chAlwaysShowFullMenus.Text = "Always show f&ull menus";
			this.chAlwaysShowFullMenus.Click += new System.EventHandler( this.OnOptionChanged );
			// 
			// chLargeIcons
			// 
			this.chLargeIcons.Location = new System.Drawing.Point( 12, 40 );
			this.chLargeIcons.Name = "chLargeIcons";
			this.chLargeIcons.Size = new System.Drawing.Size( 300, 20 );
			this.chLargeIcons.TabIndex = 1;
			this.chLargeIcons.Text = "&Large icons";
			this.chLargeIcons.Click += new System.EventHandler( this.OnOptionChanged );
			// 
			// chShowToolTips
			// 
			this.chShowToolTips.Location = new System.Drawing.Point( 12, 68 );
			this.chShowToolTips.Name = "chShowToolTips";
			this.chShowToolTips.Size = new System.Drawing.Size( 300, 20 );
			this.chShowToolTips.TabIndex = 2;
			this.chShowToolTips.Text = "Show Screen&Tips on toolbars";
			this.chShowToolTips.Click += new System.EventHandler( this.OnOptionChanged );
			// 
			// chShowShortcuts
			// 
			this.chShowShortcuts.Location = new System.Drawing.Point( 32, 92 );
			this.chShowShortcuts.Name = "chShowShortcuts";
			this.chShowShortcuts.Size = new System.Drawing.Size( 280, 20 );
			this.chShowShortcuts.TabIndex = 3;
			this.chShowShortcuts.Text = "Show s&hortcut keys in ScreenTips";
			this.chShowShortcuts.Click += new System.EventHandler( this.OnOptionChanged );
			// 
			// lblMenuAnimation
			// 
			this.lblMenuAnimation.Location = new System.Drawing.Point( 12, 126 );
			this.lblMenuAnimation.Name = "lblMenuAnimation";
			this.lblMenuAnimation.Size = new System.Drawing.Size( 110, 16 );
			this.lblMenuAnimation.TabIndex = 4;
			this.lblMenuAnimation.Text = "&Menu animations:";
			// 
			// coMenuAnimation
			// 
			this.coMenuAnimation.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
			this.coMenuAnimation.Location = new System.Drawing.Point( 124, 122 );
			this.coMenuAnimation.Name = "coMenuAnimation";
			this.coMenuAnimation.Size = new System.Drawing.Size( 150, 21 );
			this.coMenuAnimation.TabIndex = 5;
			this.coMenuAnimation.SelectionChangeCommitted += new System.EventHandler( this.OnOptionChanged );
			// 
			// cmdResetUsageData
			// 
			this.cmdResetUsageData.Location = new System.Drawing.Point( 12, 158 );
			this.cmdResetUsageData.Name = "cmdResetUsageData";
			this.cmdResetUsageData.Size = new System.Drawing.Size( 160, 24 );
			this.cmdResetUsageData.TabIndex = 6;
			this.cmdResetUsageData.Text = "&Reset my usage data";
			this.cmdResetUsageData.Click += new System.EventHandler( this.cmdResetUsageData_Click );
			// 
			// pnlBottom
			// 
			this.pnlBottom.Controls.Add( this.cmdClose );
			this.pnlBottom.Dock = System.Windows.Forms.DockStyle.Bottom;
			this.pnlBottom.Name = "pnlBottom";
			this.pnlBottom.Size = new System.Drawing.Size( 460, 40 );
			this.pnlBottom.TabIndex = 1;
			// 
			// cmdClose
			// 
			this.cmdClose.Anchor = System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right;
			this.cmdClose.DialogResult = System.Windows.Forms.DialogResult.Cancel;
			this.cmdClose.Location = new System.Drawing.Point( 372, 8 );
			this.cmdClose.Name = "cmdClose";
			this.cmdClose.Size = new System.Drawing.Size( 80, 24 );
			this.cmdClose.TabIndex = 0;
			this.cmdClose.Text = "Close";
			this.cmdClose.Click += new System.EventHandler( this.cmdClose_Click );
			// 
			// CustomizeDialog
			// 
			this.AcceptButton = this.cmdClose;
			this.AutoScaleBaseSize = new System.Drawing.Size( 5, 14 );
			this.CancelButton = this.cmdClose;
			this.ClientSize = new System.Drawing.Size( 460, 400 );
			this.Controls.AddRange( new System.Windows.Forms.Control[] {
																		   this.tabMain,
																		   this.pnlBottom} );
			this.Font = new System.Drawing.Font( "Tahoma", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((System.Byte)(0)) );
			this.KeyPreview = true;
			this.MaximizeBox = false;
			this.MinimizeBox = false;
			this.Name = "CustomizeDialog";
			this.ShowInTaskbar = false;
			this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
			this.Text = "Customize";
			this.Load += new System.EventHandler( this.CustomizeDialog_Load );
			this.Closed += new System.EventHandler( this.CustomizeDialog_Closed );
			this.tabMain.ResumeLayout( false );
			this.tabPageToolbars.ResumeLayout( false );
			this.tabPageCommands.ResumeLayout( false );
			this.tabPageOptions.ResumeLayout( false );
			this.pnlBottom.ResumeLayout( false );
			this.pnlToolbarButtons.ResumeLayout( false );
			this.pnlCommandsLeft.ResumeLayout( false );
			this.pnlCommandButtons.ResumeLayout( false );
			this.tabProps.ResumeLayout( false );
			this.tabPageBasicProps.ResumeLayout( false );
			this.tabPageAllProps.ResumeLayout( false );
			this.pnlBasicProps.ResumeLayout( false );
			this.pnlBasicPropsInner.ResumeLayout( false );
			this.pnlSmallImages.ResumeLayout( false );
			this.pnlLargeImages.ResumeLayout( false );
			this.ResumeLayout( false );
		}

		#endregion InitializeComponent
	}
}

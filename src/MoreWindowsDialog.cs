/*
 * Implements the modal-style "more windows" list for an MDI window list tool: it shows one row per
 * window item of the tool, lets the user pick rows and then activate, close, minimize or arrange
 * windows. On load, InitDialog hides command buttons according to the tool's display styles and
 * tabbed MDI mode, fills the list box, and sets which buttons are enabled. Arrangement buttons
 * delegate straight to the tool, while closing windows reloads the list afterwards. Activation
 * does not switch windows here; it only records the chosen row index, exposed through
 * IndexToActivate, and closes the form.
 */
using System;
using System.Drawing;
using System.Windows.Forms;

namespace Infragistics.Win.UltraWinToolbars
{
	/// <summary>
	/// List box rows are kept in the same order as the tool's ListToolItems, so a row index doubles
	/// as an item index.
	/// </summary>
	internal class MoreWindowsDialog : System.Windows.Forms.Form
	{
		private System.Windows.Forms.Button cmdCloseWindows;
		private System.Windows.Forms.Button cmdTileHorizontally;
		private System.Windows.Forms.Button cmdClose;
		private System.Windows.Forms.Button cmdTileVertically;
		private System.Windows.Forms.Button cmdActivate;
		private System.Windows.Forms.ListBox lstWindows;
		private System.Windows.Forms.Button cmdCascade;
		private System.Windows.Forms.Button cmdArrangeIcons;
		private System.Windows.Forms.Button cmdMinimize;
		/// <summary>
		/// Holds designer components, if any, so Dispose can release them; it stays null unless the
		/// designer assigns it.
		/// </summary>
		private System.ComponentModel.Container components = null;
		private UltraToolbarsManager toolbarsManager = null;
		private MdiWindowListTool mdiWindowListTool = null;
		/// <summary>
		/// Stays -1 unless Activate runs with exactly one row selected, so -1 means no window was
		/// chosen.
		/// </summary>
		private int	indexToActivate			= -1;

		internal MoreWindowsDialog(	UltraToolbarsManager toolbarsManager,
			MdiWindowListTool mdiWindowListTool )
		{
			// Localized strings must be applied after InitializeComponent, otherwise the
			// designer's literal texts would overwrite them.
			this.InitializeComponent();
			this.InitializeDialogStrings();
			this.toolbarsManager = toolbarsManager;
			this.mdiWindowListTool = mdiWindowListTool;

			// We need to do this so that the maximize and minimize buttons are not shown.
			// We are not using the ControlBox because 
			// that property will hide the ctrl button too.
			this.MaximizeBox = true;
			this.MinimizeBox = true;
			this.ControlBox = true;
			this.FormBorderStyle = FormBorderStyle.FixedDialog;
			this.MaximizeBox = false;
			this.MinimizeBox = false;
		}

		/// <summary>
		/// Clean up any resources being used.
		/// </summary>
		protected override void Dispose( bool disposing )
		{
			// Only a managed dispose releases the component container; the finalizer path skips
			// it.
			if( disposing )
			{
				if (this.components != null) 
				{
					this.components.Dispose();
				}
			}
			base.Dispose( disposing );
		}

		#region Designer generated code
		/// <summary>
		/// Required method for Designer support - do not modify 
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{
			this.cmdCloseWindows = new System.Windows.Forms.Button();
			this.cmdTileHorizontally = new System.Windows.Forms.Button();
			this.cmdClose = new System.Windows.Forms.Button();
			this.cmdTileVertically = new System.Windows.Forms.Button();
			this.cmdActivate = new System.Windows.Forms.Button();
			this.lstWindows = new System.Windows.Forms.ListBox();
			this.cmdCascade = new System.Windows.Forms.Button();
			this.cmdArrangeIcons = new System.Windows.Forms.Button();
			this.cmdMinimize = new System.Windows.Forms.Button();
			this.SuspendLayout();
			// 
			// cmdCloseWindows
			// 
			this.cmdCloseWindows.Enabled = false;
			this.cmdCloseWindows.Location = new System.Drawing.Point( 304, 50 );
			this.cmdCloseWindows.Name = "cmdCloseWindows";
			this.cmdCloseWindows.Size = new System.Drawing.Size( 115, 25 );
			this.cmdCloseWindows.TabIndex = 2;
			this.cmdCloseWindows.Text = "&Close Window(s)";
			this.cmdCloseWindows.Click += new System.EventHandler(this.cmdCloseWindows_Click);
			// 
			// cmdTileHorizontally
			// 
			this.cmdTileHorizontally.Enabled = false;
			this.cmdTileHorizontally.Location = new System.Drawing.Point( 304, 121 );
			this.cmdTileHorizontally.Name = "cmdTileHorizontally";
			this.cmdTileHorizontally.Size = new System.Drawing.Size( 115, 25 );
			this.cmdTileHorizontally.TabIndex = 3;
			this.cmdTileHorizontally.Text = "Tile &Horizontally";
			this.cmdTileHorizontally.Click += new System.EventHandler(this.cmdTileHorizontally_Click);
			// 
			// cmdClose
			// 
			this.cmdClose.DialogResult = System.Windows.Forms.DialogResult.Cancel;
			this.cmdClose.Location = new System.Drawing.Point( 304, 249 );
			this.cmdClose.Name = "cmdClose";
			this.cmdClose.Size = new System.Drawing.Size( 115, 25 );
			this.cmdClose.TabIndex = 6;
			this.cmdClose.Text = "C&lose";
			this.cmdClose.Click += new System.EventHandler(this.cmdClose_Click);
			// 
			// cmdTileVertically
			// 
			this.cmdTileVertically.Enabled = false;
			this.cmdTileVertically.Location = new System.Drawing.Point( 304, 150 );
			this.cmdTileVertically.Name = "cmdTileVertically";
			this.cmdTileVertically.Size = new System.Drawing.Size( 115, 25 );
			this.cmdTileVertically.TabIndex = 4;
			this.cmdTileVertically.Text = "Tile &Vertically";
			this.cmdTileVertically.Click += new System.EventHandler(this.cmdTileVertically_Click);
			// 
			// cmdActivate
			// 
			this.cmdActivate.Enabled = false;
			this.cmdActivate.Location = new System.Drawing.Point( 304, 11 );
			this.cmdActivate.Name = "cmdActivate";
			this.cmdActivate.Size = new System.Drawing.Size( 115, 25 );
			this.cmdActivate.TabIndex = 1;
			this.cmdActivate.Text = "&Activate";
			this.cmdActivate.Click += new System.EventHandler(this.cmdActivate_Click);
			// 
			// lstWindows
			// 
			this.lstWindows.IntegralHeight = false;
			this.lstWindows.Location = new System.Drawing.Point( 8, 11 );
			this.lstWindows.Name = "lstWindows";
			this.lstWindows.SelectionMode = System.Windows.Forms.SelectionMode.MultiExtended;
			this.lstWindows.Size = new System.Drawing.Size( 285, 264 );
			this.lstWindows.TabIndex = 0;
			this.lstWindows.DoubleClick += new System.EventHandler(this.lstWindows_DoubleClick);
			this.lstWindows.SelectedIndexChanged += new System.EventHandler(this.lstWindows_SelectedIndexChanged);
			// 
			// cmdCascade
			// 
			this.cmdCascade.Location = new System.Drawing.Point( 304, 179 );
			this.cmdCascade.Name = "cmdCascade";
			this.cmdCascade.Size = new System.Drawing.Size( 115, 25 );
			this.cmdCascade.TabIndex = 5;
			this.cmdCascade.Text = "Casca&de";
			this.cmdCascade.Click += new System.EventHandler(this.cmdCascade_Click);
			// 
			// cmdArrangeIcons
			// 
			this.cmdArrangeIcons.Enabled = false;
			this.cmdArrangeIcons.Location = new System.Drawing.Point( 304, 208 );
			this.cmdArrangeIcons.Name = "cmdArrangeIcons";
			this.cmdArrangeIcons.Size = new System.Drawing.Size( 115, 25 );
			this.cmdArrangeIcons.TabIndex = 5;
			this.cmdArrangeIcons.Text = "Arrange Icons";
			this.cmdArrangeIcons.Click += new System.EventHandler(this.cmdArrangeIcons_Click);
			// 
			// cmdMinimize
			// 
			this.cmdMinimize.Enabled = false;
			this.cmdMinimize.Location = new System.Drawing.Point( 304, 79 );
			this.cmdMinimize.Name = "cmdMinimize";
			this.cmdMinimize.Size = new System.Drawing.Size( 115, 25 );
			this.cmdMinimize.TabIndex = 2;
			this.cmdMinimize.Text = "Minimize Window(s)";
			this.cmdMinimize.Click += new System.EventHandler(this.cmdMinimize_Click);
			// 
			// MoreWindowsDialog
			// 
			this.AcceptButton = this.cmdActivate;
			this.AutoScaleBaseSize = new System.Drawing.Size( 5, 14 );
			this.CancelButton = this.cmdClose;
			this.ClientSize = new System.Drawing.Size( 429, 285 );
			this.ControlBox = false;
			this.Controls.AddRange(new System.Windows.Forms.Control[] {
																		  this.lstWindows,
																		  this.cmdCloseWindows,
																		  this.cmdTileHorizontally,
																		  this.cmdClose,
																		  this.cmdTileVertically,
																		  this.cmdActivate,
																		  this.cmdCascade,
																		  this.cmdArrangeIcons,
																		  this.cmdMinimize} );
			this.Font = new System.Drawing.Font("Tahoma", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((System.Byte)(0)));
			this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
			this.MaximizeBox = false;
			this.MinimizeBox = false;
			this.Name = "MoreWindowsDialog";
			this.Text = "More Windows...";
			this.Load += new System.EventHandler(this.MoreWindowsDialog_Load);
			this.ResumeLayout(false);

		}
		#endregion

		/// <summary>
		/// Replaces each designer caption with a resource string looked up by key, including the
		/// form title, which InitDialog later overwrites with the tool's MoreItemsText.
		/// </summary>
		private void InitializeDialogStrings()
		{
			this.cmdCloseWindows.Text		= Infragistics.Shared.SR.GetString( "MoreWindowsDlgCloseWindows" );
			this.cmdTileHorizontally.Text	= Infragistics.Shared.SR.GetString( "MoreWindowsDlgTileHorz" );
			this.cmdClose.Text				= Infragistics.Shared.SR.GetString( "MoreWindowsDlgClose" );
			this.cmdTileVertically.Text		= Infragistics.Shared.SR.GetString( "MoreWindowsDlgTileVert" );
			this.cmdActivate.Text			= Infragistics.Shared.SR.GetString( "MoreWindowsDlgActivate" );
			this.cmdCascade.Text			= Infragistics.Shared.SR.GetString( "MoreWindowsDlgCascade" );
			this.cmdArrangeIcons.Text		= Infragistics.Shared.SR.GetString( "MoreWindowsDlgArrangeIcons" );
			this.cmdMinimize.Text			= Infragistics.Shared.SR.GetString( "MoreWindowsDlgMinWindows" );
			this.Text						= Infragistics.Shared.SR.GetString( "MoreWindowsDlgMoreWindows" );
		}


		#region Event Handlers

		private void MoreWindowsDialog_Load(object sender, System.EventArgs e)
		{
			this.InitDialog();
		}

		private void cmdClose_Click(object sender, System.EventArgs e)
		{
			this.Close();
		}

		private void cmdActivate_Click(object sender, System.EventArgs e)
		{
			// With zero or several rows selected nothing happens and the dialog stays open, so the
			// recorded index is never ambiguous.
			if( this.lstWindows.SelectedIndices.Count == 1 )
			{
				this.Close();
				this.indexToActivate = this.lstWindows.SelectedIndex;
			}
		}

		private void cmdCloseWindows_Click(object sender, System.EventArgs e)
		{
			System.Windows.Forms.Form form;

			foreach( int selectedIndex in this.lstWindows.SelectedIndices )
			{
				// Relies on row N of the list box matching item N of ListToolItems; items whose
				// Value is not a Form are skipped rather than closed.
				form = this.mdiWindowListTool.ListToolItems[selectedIndex].Value as System.Windows.Forms.Form;
				if( form != null )
					form.Close(); 
			}

			// Refresh the MdiWindowListTool, so they added and removed windows
			// will appear at the top (MRU sorting)
			this.mdiWindowListTool.RefreshWindowList();
			// Reloading after the refresh keeps row indices aligned with the tool's new item
			// order, since closed windows shift every later position.
			this.LoadWindowList();
		}

		private void cmdTileHorizontally_Click(object sender, System.EventArgs e)
		{
			this.mdiWindowListTool.TileWindowsHorizontally();
		}

		private void cmdTileVertically_Click(object sender, System.EventArgs e)
		{
			this.mdiWindowListTool.TileWindowsVertically();
		}

		private void cmdMinimize_Click(object sender, System.EventArgs e)
		{
			this.mdiWindowListTool.MinimizeAllWindows();
		}

		private void cmdCascade_Click(object sender, System.EventArgs e)
		{
			this.mdiWindowListTool.CascadeWindows();
		}

		private void cmdArrangeIcons_Click(object sender, System.EventArgs e)
		{
			this.mdiWindowListTool.ArrangeIcons();
		}

		private void lstWindows_SelectedIndexChanged(object sender, System.EventArgs e)
		{
			this.ResetCommandButtonsEnabledStatus();
		}

		private void lstWindows_DoubleClick(object sender, System.EventArgs e)
		{
			// Double-click reuses the Activate rules, so double-clicking while several rows are
			// selected does nothing.
			this.cmdActivate_Click( this.cmdActivate, new System.EventArgs() );
		}

		#endregion


		private void InitDialog()
		{
			this.Text = this.mdiWindowListTool.MoreItemsText;


			// In tabbed MDI mode every arrangement command is hidden, but Close Window(s) still
			// follows only its display style.
			bool tabbedMdi = this.toolbarsManager.IsTabbedMdi;

			// Show/hide the various command buttons
			//
			if(tabbedMdi || 
				(this.mdiWindowListTool.DisplayArrangeIconsCommand != MdiWindowListCommandDisplayStyle.DisplayOnDialog &&
				 this.mdiWindowListTool.DisplayArrangeIconsCommand != MdiWindowListCommandDisplayStyle.DisplayOnMenuAndDialog))
				this.cmdArrangeIcons.Visible = false;

			// Each command is hidden unless its style is DisplayOnDialog or
			// DisplayOnMenuAndDialog; buttons are only ever hidden here, never shown again.
			if(tabbedMdi || 
				(this.mdiWindowListTool.DisplayCascadeCommand != MdiWindowListCommandDisplayStyle.DisplayOnDialog &&
				 this.mdiWindowListTool.DisplayCascadeCommand != MdiWindowListCommandDisplayStyle.DisplayOnMenuAndDialog))
				this.cmdCascade.Visible = false;

			if(this.mdiWindowListTool.DisplayCloseWindowsCommand != MdiWindowListCommandDisplayStyle.DisplayOnDialog &&
				this.mdiWindowListTool.DisplayCloseWindowsCommand != MdiWindowListCommandDisplayStyle.DisplayOnMenuAndDialog)
				this.cmdCloseWindows.Visible = false;

			if(tabbedMdi || 
				(this.mdiWindowListTool.DisplayTileHorizontalCommand != MdiWindowListCommandDisplayStyle.DisplayOnDialog &&
				 this.mdiWindowListTool.DisplayTileHorizontalCommand != MdiWindowListCommandDisplayStyle.DisplayOnMenuAndDialog))
				this.cmdTileHorizontally.Visible = false;

			if(tabbedMdi || 
				(this.mdiWindowListTool.DisplayTileVerticalCommand != MdiWindowListCommandDisplayStyle.DisplayOnDialog &&
				 this.mdiWindowListTool.DisplayTileVerticalCommand != MdiWindowListCommandDisplayStyle.DisplayOnMenuAndDialog))
				this.cmdTileVertically.Visible = false;

			if(tabbedMdi || 
				(this.mdiWindowListTool.DisplayMinimizeCommand != MdiWindowListCommandDisplayStyle.DisplayOnDialog &&
				 this.mdiWindowListTool.DisplayMinimizeCommand != MdiWindowListCommandDisplayStyle.DisplayOnMenuAndDialog))
				this.cmdMinimize.Visible = false;

			// Load the window list after setting the dialog strings so the item text will be updated.
			//
			this.LoadWindowList();

			// Make sure the Command buttons are enabled/disabled based on the listbox contents and 
			// the selection.
			this.ResetCommandButtonsEnabledStatus();
		}

		private void LoadWindowList()
		{
			this.lstWindows.Items.Clear();

			// Only item text is stored, so the list keeps no link to the items beyond their
			// position.
			foreach( ListToolItem item in this.mdiWindowListTool.ListToolItems )
				this.lstWindows.Items.Add( item.Text );
		}

		private void ResetCommandButtonsEnabledStatus()
		{
			// Enable rules follow the selection count: Activate needs exactly one row, Close
			// Window(s) at least one; for example three selected rows disable Activate but enable
			// Close Window(s).
			if( this.lstWindows.SelectedIndices.Count < 1 )
			{
				this.cmdActivate.Enabled		= false;
				this.cmdCloseWindows.Enabled	= false;
			}
			else
			{
				this.cmdActivate.Enabled		= ( this.lstWindows.SelectedIndices.Count == 1 );
				this.cmdCloseWindows.Enabled	= true;
			}

			bool tabbedMdi = this.toolbarsManager.IsTabbedMdi;

			// Arrangement commands need a non-tabbed layout and at least one listed window; with
			// an empty list all five are disabled even if visible.
			if(tabbedMdi || this.lstWindows.Items.Count < 1 )
			{
				this.cmdTileHorizontally.Enabled= false;
				this.cmdTileVertically.Enabled	= false;
				this.cmdMinimize.Enabled		= false;
				this.cmdArrangeIcons.Enabled	= false;
				this.cmdCascade.Enabled			= false;
			}
			else
			{
				this.cmdTileHorizontally.Enabled= true;
				this.cmdTileVertically.Enabled	= true;
				this.cmdMinimize.Enabled		= true;
				this.cmdArrangeIcons.Enabled	= true;
				this.cmdCascade.Enabled			= true;
			}
		}

		/// <summary>
		/// Read after the dialog closes to learn which list row the user activated, or -1 if none.
		/// </summary>
		internal int	IndexToActivate
		{
			get { return this.indexToActivate; }
		}
	}
}

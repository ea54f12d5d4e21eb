using System;
using System.Drawing;
using System.Windows.Forms;
using Microsoft.Win32;

namespace Infragistics.Win.UltraWinToolbars
{
	/// <summary>
	/// Design time dialog that asks which container a newly added manager docks within when the first
	/// container is already used by another manager.
	/// </summary>
	internal class ResolveDockWithinContainerDialog : System.Windows.Forms.Form
	{
		#region Member Variables

		private System.Windows.Forms.Label lblDescription;
		private System.Windows.Forms.ListBox lstContainers;
		private System.Windows.Forms.CheckBox chDontShowAgain;
		private System.Windows.Forms.Button cmdOK;
		private System.Windows.Forms.Button cmdCancel;
		private System.ComponentModel.Container components = null;

		private UltraToolbarsManager toolbarsManager = null;
		private Control selectedDockWithinContainer = null;

		#endregion Member Variables

		#region Constructor

		internal ResolveDockWithinContainerDialog( UltraToolbarsManager toolbarsManager )
		{
			this.InitializeComponent();
			this.toolbarsManager = toolbarsManager;

			foreach ( Control container in toolbarsManager.GetAvailableContainers() )
				this.lstContainers.Items.Add( new ContainerWrapper( container ) );

			if ( this.lstContainers.Items.Count > 0 )
				this.lstContainers.SelectedIndex = 0;

			this.cmdOK.Enabled = this.lstContainers.Items.Count > 0;
		}

		#endregion Constructor

		#region Disposal and Initialization

		/// <summary>
		/// Clean up any resources being used.
		/// </summary>
		protected override void Dispose( bool disposing )
		{
			if ( disposing )
			{
				if ( null != this.components )
					this.components.Dispose();
			}
			base.Dispose( disposing );
		}

		private void InitializeComponent()
		{
			this.lblDescription = new System.Windows.Forms.Label();
			this.lstContainers = new System.Windows.Forms.ListBox();
			this.chDontShowAgain = new System.Windows.Forms.CheckBox();
			this.cmdOK = new System.Windows.Forms.Button();
			this.cmdCancel = new System.Windows.Forms.Button();
			this.SuspendLayout();
			// 
			// lblDescription
			// 
			this.lblDescription.Location = new System.Drawing.Point( 8, 8 );
			this.lblDescription.Name = "lblDescription";
			this.lblDescription.Size = new System.Drawing.Size( 300, 44 );
			this.lblDescription.TabIndex = 0;
			this.lblDescription.Text = "The form already has a toolbars manager. Choose the container that this toolbars manager docks its toolbars within:";
			// 
			// lstContainers
			// 
			this.lstContainers.IntegralHeight = false;
			this.lstContainers.Location = new System.Drawing.Point( 8, 56 );
			this.lstContainers.Name = "lstContainers";
			this.lstContainers.Size = new System.Drawing.Size( 300, 110 );
			this.lstContainers.TabIndex = 1;
			this.lstContainers.DoubleClick += new System.EventHandler( this.cmdOK_Click );
			// 
			// chDontShowAgain
			// 
			this.chDontShowAgain.Location = new System.Drawing.Point( 8, 172 );
			this.chDontShowAgain.Name = "chDontShowAgain";
			this.chDontShowAgain.Size = new System.Drawing.Size( 300, 20 );
			this.chDontShowAgain.TabIndex = 2;
			this.chDontShowAgain.Text = "&Don't show this dialog again";
			// 
			// cmdOK
			// 
			this.cmdOK.Location = new System.Drawing.Point( 148, 200 );
			this.cmdOK.Name = "cmdOK";
			this.cmdOK.Size = new System.Drawing.Size( 76, 24 );
			this.cmdOK.TabIndex = 3;
			this.cmdOK.Text = "OK";
			this.cmdOK.Click += new System.EventHandler( this.cmdOK_Click );
			// 
			// cmdCancel
			// 
			this.cmdCancel.Location = new System.Drawing.Point( 232, 200 );
			this.cmdCancel.Name = "cmdCancel";
			this.cmdCancel.Size = new System.Drawing.Size( 76, 24 );
			this.cmdCancel.TabIndex = 4;
			this.cmdCancel.Text = "Cancel";
			this.cmdCancel.Click += new System.EventHandler( this.cmdCancel_Click );
			// 
			// ResolveDockWithinContainerDialog
			// 
			this.AcceptButton = this.cmdOK;
			this.AutoScaleBaseSize = new System.Drawing.Size( 5, 14 );
			this.CancelButton = this.cmdCancel;
			this.ClientSize = new System.Drawing.Size( 316, 232 );
			this.Controls.AddRange( new System.Windows.Forms.Control[] {
																		   this.lblDescription,
																		   this.lstContainers,
																		   this.chDontShowAgain,
																		   this.cmdOK,
																		   this.cmdCancel} );
			this.Font = new System.Drawing.Font( "Tahoma", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((System.Byte)(0)) );
			this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
			this.MaximizeBox = false;
			this.MinimizeBox = false;
			this.Name = "ResolveDockWithinContainerDialog";
			this.ShowInTaskbar = false;
			this.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
			this.Text = "DockWithinContainer";
			this.ResumeLayout( false );
		}

		#endregion Disposal and Initialization

		#region Properties

		/// <summary>
		/// Returns the container the user chose, or null when the dialog was cancelled.
		/// </summary>
		internal Control SelectedDockWithinContainer
		{
			get { return this.selectedDockWithinContainer; }
		}

		#endregion Properties

		#region Event Routines

		private void cmdOK_Click( object sender, System.EventArgs e )
		{
			ContainerWrapper w = this.lstContainers.SelectedItem as ContainerWrapper;
			if ( null == w )
				return;

			this.selectedDockWithinContainer = w.Container;
			this.SaveDontShowAgain();
			this.DialogResult = DialogResult.OK;
		}

		private void cmdCancel_Click( object sender, System.EventArgs e )
		{
			this.selectedDockWithinContainer = null;
			this.SaveDontShowAgain();
			this.DialogResult = DialogResult.Cancel;
		}

		// the manager reads this value before showing the dialog
		private void SaveDontShowAgain()
		{
			if ( !this.chDontShowAgain.Checked )
				return;

			try
			{
				using ( RegistryKey k = Registry.CurrentUser.CreateSubKey( UltraToolbarsManager.REG_KEY ) )
				{
					if ( null != k )
						k.SetValue( "SuppressDockWithinContainerResolutionDialog", true );
				}
			}
			catch
			{
				// no op
			}
		}

		#endregion Event Routines

		#region ContainerWrapper

		private class ContainerWrapper
		{
			private Control container;

			internal ContainerWrapper( Control container )
			{
				this.container = container;
			}

			internal Control Container
			{
				get { return this.container; }
			}

			/// <summary>
			/// Returns the container's name (its site's when sited) and its type name in parentheses.
			/// </summary>
			public override string ToString()
			{
				string name = null != this.container.Site ? this.container.Site.Name : this.container.Name;
				return name + " (" + this.container.GetType().Name + ")";
			}
		}

		#endregion ContainerWrapper
	}
}

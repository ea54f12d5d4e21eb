/*
 * Shows the option sets of one collection in a list sorted by key and puts the selected one in a
 * property grid for editing. New opens a second dialog and reloads the list when it returns OK.
 * Remove asks for confirmation, then takes the set out of both the collection and the list and
 * selects a neighbour. The form listens for changes on the selected option set only, swapping
 * handlers whenever the selection moves and unhooking on dispose. It rebuilds the list when that
 * set reports a Serializing notification, with loadingList stopping a rebuild from starting while
 * another runs.
 */
#region Using Directives

using System;
using System.Windows.Forms;
using System.ComponentModel;
using System.Drawing;


using Infragistics.Shared;
using Infragistics.Win.UltraWinToolbars;

#endregion // Using Directives

namespace Infragistics.Win.UltraWinToolbars
{
	/// <summary>
	/// Summary description for OptionSetsCollectionTypeEditorForm.
	/// </summary>
	internal class OptionSetsCollectionTypeEditorForm : System.Windows.Forms.Form
	{
		#region Private Class

		/// <summary>
		/// A private class to hold the optionset. The listbox
		/// will use ToString to display the list so we need to
		/// provide an override for just the OptionSet.Key 
		/// property. In addition, the listbox will be sorted
		/// so we can;t use treenodes to sort alphabetically.
		/// </summary>
		private class OptionSetListEntry
		{
			#region Private Members

			/// <summary>
			/// The wrapped option set. ToString returns its Key, so the listbox displays and sorts
			/// entries by key.
			/// </summary>
			private OptionSet optionSet;

			#endregion // Private Members

			#region Constructor

			internal OptionSetListEntry( OptionSet optionSet )
			{
				this.optionSet = optionSet;
			}

			#endregion // Constructor

			#region Internal Properties

			internal OptionSet OptionSet
			{
				get { return optionSet; }
			}

			#endregion // Internal Properties

			#region Overrides

			#region ToString

			public override string ToString()
			{
				return optionSet.Key;
			}

			#endregion // ToString

			#endregion // Overrides
		}

		#endregion // Private Class

		#region Private Members

		private System.Windows.Forms.Panel panel1;
		private System.Windows.Forms.Panel panel2;
		private System.Windows.Forms.Splitter splitter1;
		private System.Windows.Forms.ListBox liOptionSets;
		private System.Windows.Forms.Button cmdNew;
		private System.Windows.Forms.Button cmdRemove;
		private System.Windows.Forms.Button cmdClose;
		private System.Windows.Forms.Panel panel3;
		private Infragistics.Shared.UltraPropPagePropertyGrid propertyGrid1;
		/// <summary>
		/// Required designer variable.
		/// </summary>
		private System.ComponentModel.Container components = null;

		private OptionSetsCollection	optionSetsCollection	= null;
		/// <summary>
		/// True while LoadOptionSets runs, so nested calls return at once instead of clearing the
		/// list mid-build.
		/// </summary>
		private bool					loadingList				= false;
		/// <summary>
		/// The one option set whose SubObjectPropChanged this form handles. It must be unhooked
		/// before it is replaced and when the form is disposed.
		/// </summary>
		private OptionSet				currentOptionSet		= null;

		#endregion // Private Members

		#region Constructors

		internal OptionSetsCollectionTypeEditorForm(OptionSetsCollection optionSetsCollection)
		{
			//
			// Required for Windows Form Designer support
			//
			InitializeComponent();
			//
			// Retrieving the localized strings:
			//
			this.cmdClose.Text = SR.GetString("OptionSetTypeEditorDlgClose");
			this.cmdNew.Text = SR.GetString("OptionSetTypeEditorDlgNew");
			this.Text = SR.GetString("OptionSetTypeEditorDlgManage");
			this.cmdRemove.Text = SR.GetString("OptionSetTypeEditorDlgRemove");
			// Keep a reference to the underlying collection
			this.optionSetsCollection = optionSetsCollection;

			// Passing null fills the list with nothing preselected.
			this.LoadOptionSets(null);

			// Select the first option set to initialize the property grid
			if (this.liOptionSets.Items.Count > 0)
			{
				// Setting the index raises SelectedIndexChanged, which hooks the set and fills the
				// property grid.
				this.liOptionSets.SelectedIndex = 0;
			}
		}

		#endregion // Constructors

		#region Overrides

		/// <summary>
		/// Clean up any resources being used.
		/// </summary>
		protected override void Dispose( bool disposing )
		{
			if( disposing )
			{
				if (components != null) 
					components.Dispose();

				// Unhooks the handler so the option set stops calling into this disposed form.
				if ( this.currentOptionSet != null )
					this.currentOptionSet.SubObjectPropChanged -= new SubObjectPropChangeEventHandler(this.OnOptionSetPropChanged);

				this.currentOptionSet = null;
			}
			base.Dispose( disposing );
		}

		#endregion // Overrides

		#region Methods

		#region InitializeComponent

		/// <summary>
		/// Designer-generated InitializeComponent
		/// </summary>
		private void InitializeComponent() 
		{
			this.liOptionSets = new System.Windows.Forms.ListBox();
			this.panel1 = new System.Windows.Forms.Panel();
			this.cmdClose = new System.Windows.Forms.Button();
			this.cmdRemove = new System.Windows.Forms.Button();
			this.cmdNew = new System.Windows.Forms.Button();
			this.panel2 = new System.Windows.Forms.Panel();
			this.splitter1 = new System.Windows.Forms.Splitter();
			this.panel3 = new System.Windows.Forms.Panel();
			this.propertyGrid1 = new Infragistics.Shared.UltraPropPagePropertyGrid();

			this.panel1.SuspendLayout();
			this.panel2.SuspendLayout();
			this.panel3.SuspendLayout();
			this.SuspendLayout();

			// 
			// liOptionSets
			// 
			this.liOptionSets.Anchor = ( AnchorStyles.Top
				| AnchorStyles.Bottom
				| AnchorStyles.Left
				| AnchorStyles.Right );
			this.liOptionSets.BorderStyle = BorderStyle.FixedSingle;
			this.liOptionSets.IntegralHeight = false;
			this.liOptionSets.Location = new System.Drawing.Point( 8, 8 );
			this.liOptionSets.Name = "liOptionSets";
			this.liOptionSets.Size = new System.Drawing.Size( 152, 206 );
			this.liOptionSets.TabIndex = 9;
			this.liOptionSets.SelectedIndexChanged += new EventHandler(this.liOptionSets_SelectedIndexChanged);

			// 
			// panel1
			// 
			this.panel1.Controls.AddRange( new System.Windows.Forms.Control[] {
																				  this.cmdClose,
																				  this.cmdRemove,
																				  this.cmdNew} );
			this.panel1.Dock = DockStyle.Bottom;
			this.panel1.Location = new Point( 0, 219 );
			this.panel1.Name = "panel1";
			this.panel1.Size = new System.Drawing.Size( 376, 40 );
			this.panel1.TabIndex = 10;

			// 
			// cmdClose
			// 
			this.cmdClose.Anchor = ( AnchorStyles.Top
				| AnchorStyles.Right );
			this.cmdClose.Location = new System.Drawing.Point( 258, 8 );
			this.cmdClose.Name = "cmdClose";
			this.cmdClose.Size = new System.Drawing.Size( 112, 24 );
			this.cmdClose.TabIndex = 2;
			this.cmdClose.Text = "Close";
			this.cmdClose.Click += new EventHandler(this.cmdClose_Click);

			// 
			// cmdRemove
			// 
			this.cmdRemove.Location = new System.Drawing.Point( 128, 8 );
			this.cmdRemove.Name = "cmdRemove";
			this.cmdRemove.Size = new System.Drawing.Size( 112, 24 );
			this.cmdRemove.TabIndex = 1;
			this.cmdRemove.Text = "Remove...";
			this.cmdRemove.Click += new EventHandler(this.cmdRemove_Click);

			// 
			// cmdNew
			// 
			this.cmdNew.Location = new System.Drawing.Point( 8, 8 );
			this.cmdNew.Name = "cmdNew";
			this.cmdNew.Size = new System.Drawing.Size( 112, 24 );
			this.cmdNew.TabIndex = 0;
			this.cmdNew.Text = "New OptionSet...";
			this.cmdNew.Click += new EventHandler(this.cmdNew_Click);

			// 
			// panel2
			// 
			this.panel2.Controls.AddRange( new System.Windows.Forms.Control[] {
																				  this.liOptionSets} );
			this.panel2.Dock = DockStyle.Left;
			this.panel2.Name = "panel2";
			this.panel2.Size = new System.Drawing.Size( 160, 219 );
			this.panel2.TabIndex = 11;

			// 
			// splitter1
			// 
			this.splitter1.Location = new System.Drawing.Point( 160, 0 );
			this.splitter1.Name = "splitter1";
			this.splitter1.Size = new System.Drawing.Size( 4, 219 );
			this.splitter1.TabIndex = 12;
			this.splitter1.TabStop = false;

			// 
			// panel3
			// 
			this.panel3.Controls.AddRange( new System.Windows.Forms.Control[] {
																				  this.propertyGrid1} );
			this.panel3.Dock = DockStyle.Fill;
			this.panel3.Location = new Point( 164, 0 );
			this.panel3.Name = "panel3";
			this.panel3.Size = new System.Drawing.Size( 212, 219 );
			this.panel3.TabIndex = 13;

			// 
			// propertyGrid1
			// 
			this.propertyGrid1.Anchor = ( AnchorStyles.Top
				| AnchorStyles.Bottom
				| AnchorStyles.Left
				| AnchorStyles.Right );
			this.propertyGrid1.CommandsVisibleIfAvailable = true;
			this.propertyGrid1.LargeButtons = false;
			this.propertyGrid1.LineColor = System.Drawing.SystemColors.ScrollBar;
			this.propertyGrid1.Location = new System.Drawing.Point( 0, 8 );
			this.propertyGrid1.Name = "propertyGrid1";
			this.propertyGrid1.PropertySort = PropertySort.Alphabetical;
			this.propertyGrid1.Size = new System.Drawing.Size( 204, 206 );
			this.propertyGrid1.TabIndex = 14;
			this.propertyGrid1.Text = "propertyGrid1";
			this.propertyGrid1.ToolbarVisible = false;
			this.propertyGrid1.ViewBackColor = System.Drawing.SystemColors.Window;
			this.propertyGrid1.ViewForeColor = System.Drawing.SystemColors.WindowText;

			// 
			// OptionSetsCollectionTypeEditorForm
			// 
			this.AutoScaleBaseSize = new System.Drawing.Size( 5, 13 );
			this.ClientSize = new System.Drawing.Size( 376, 259 );
			this.ControlBox = false;
			this.Controls.AddRange( new System.Windows.Forms.Control[] {
																		   this.panel3,
																		   this.splitter1,
																		   this.panel2,
																		   this.panel1} );
			this.MinimumSize = new System.Drawing.Size( 384, 224 );
			this.Name = "OptionSetsCollectionTypeEditorForm";
			this.ShowInTaskbar = false;
			this.StartPosition = FormStartPosition.CenterParent;
			this.Text = "Manage OptionSets";
			this.panel1.ResumeLayout( false );
			this.panel2.ResumeLayout( false );
			this.panel3.ResumeLayout( false );
			this.ResumeLayout( false );
		}

		#endregion // InitializeComponent

		#endregion // Methods

		#region Event Handlers

		private void cmdNew_Click(object sender, System.EventArgs e)
		{
			OptionSetsCollectionTypeEditorForm2 dialog = new OptionSetsCollectionTypeEditorForm2(this.optionSetsCollection);
			dialog.ShowDialog(this);

			if (dialog.DialogResult == DialogResult.OK)
			{
				// Rebuilds the list and selects the collection's last item, the one most recently
				// appended.
				this.LoadOptionSets( this.optionSetsCollection[ this.optionSetsCollection.Count - 1 ] );
			}

			dialog.Dispose();
		}

		private void liOptionSets_SelectedIndexChanged(object sender, System.EventArgs e)
		{
			// The old set is detached before the new one is attached, so only one set at a time
			// notifies this form.
			if ( this.currentOptionSet != null )
				this.currentOptionSet.SubObjectPropChanged -= new SubObjectPropChangeEventHandler(this.OnOptionSetPropChanged);

			this.currentOptionSet = this.SelectedOptionSet;

			if ( this.currentOptionSet != null )
				this.currentOptionSet.SubObjectPropChanged += new SubObjectPropChangeEventHandler(this.OnOptionSetPropChanged);

			this.propertyGrid1.SelectedObject = this.currentOptionSet;

			// Remove is disabled when nothing is selected or when the selected set is inherited.
			this.cmdRemove.Enabled = this.currentOptionSet != null && this.currentOptionSet.Inherited == false;
		}
		#endregion // Event Handlers

		#region Properties

		#region SelectedOptionSet

		/// <summary>
		/// Returns current optionSet.
		/// </summary>
		private OptionSet SelectedOptionSet
		{
			get 
			{ 
				OptionSetListEntry entry = null;

				if ( this.liOptionSets.SelectedIndex > -1 )
					entry = this.liOptionSets.SelectedItem as OptionSetListEntry;

				if ( entry == null )
					return null;

				return entry.OptionSet;
			}
		}

		#endregion // SelectedOptionSet

		#endregion // Properties

		#region Methods

		#region OnOptionSetPropChanged

		private void OnOptionSetPropChanged( PropChangeInfo propChange)
		{
			// The type test runs before the cast, so property ids of another type cannot make the
			// cast fail. Only Serializing notifications trigger a rebuild, and the rebuild keeps
			// the current selection.
			if ( propChange.PropId is SubObjectBase.NotifyId 
				&& SubObjectBase.NotifyId.Serializing == (SubObjectBase.NotifyId)propChange.PropId )
			{
				this.LoadOptionSets( this.SelectedOptionSet );
			}
		}

		#endregion // OnOptionSetPropChanged

		#region cmdRemove_Click

		private void cmdRemove_Click(object sender, System.EventArgs e)
		{
			OptionSet optionSet = this.SelectedOptionSet;

			if ( optionSet == null )
				return;

			string message = SR.GetString("OptionSetEditorConfirmDelete", optionSet.Key);

			DialogResult result = MessageBox.Show(this, message, SR.GetString("OptionSetEditorConfirmDeleteTitle"), MessageBoxButtons.OKCancel, MessageBoxIcon.Question );

			if ( result == DialogResult.OK )
			{	
				// Removing from the collection also clears OptionSetKey on the set's
				// StateButtonTools. The list entry is removed afterwards.
				this.optionSetsCollection.Remove( optionSet );

				// The index is captured before removal. With 3 items, removing index 1 leaves 2,
				// and 1+1<=2 selects index 1, the next item. Removing index 2 leaves 2, the test
				// 3<=2 fails, and index 1, the last item, is selected. Removing the only item
				// leaves the list empty and selects nothing.
				int currentIndex = this.liOptionSets.SelectedIndex;

				// Remove the optionset from the listbox
				this.liOptionSets.Items.RemoveAt( this.liOptionSets.SelectedIndex );

				// number of items are the same (ie one was deleted) so just select the next item
				if ( currentIndex + 1 <= this.liOptionSets.Items.Count)
				{
					this.liOptionSets.SelectedIndex = currentIndex;
				}
					// deleted object was at the end of the list so select the last item.
				else
				{
					if ( this.liOptionSets.Items.Count > 0)
						this.liOptionSets.SelectedIndex = this.liOptionSets.Items.Count - 1;
				}
			}
		}
		#endregion // cmdRemove_Click

		#region cmdClose_Click

		private void cmdClose_Click(object sender, System.EventArgs e)
		{
			this.Close();
		}

		#endregion // cmdClose_Click

		#region LoadOptionSets

		private void LoadOptionSets( OptionSet selectedOptionSet)
		{
			if ( this.loadingList )
				return;

			this.loadingList = true;

			OptionSetListEntry optionSetListEntry;
			OptionSetListEntry selectedEntry = null;

			try
			{
				this.liOptionSets.BeginUpdate();

				this.liOptionSets.Items.Clear();


				// Sorting is off while adding, so items go in in collection order.
				this.liOptionSets.Sorted = false;

				foreach (OptionSet optionSet in this.optionSetsCollection)
				{
					optionSetListEntry = new OptionSetListEntry( optionSet );
					this.liOptionSets.Items.Add( optionSetListEntry );

					// Matches by reference, so the entry is found even if the list later reorders
					// it.
					if ( optionSet == selectedOptionSet )
						selectedEntry = optionSetListEntry;
				}

				// Turning Sorted on orders the entries by their ToString key. SelectedItem then
				// finds the entry by identity at its sorted position.
				this.liOptionSets.Sorted = true;

				if ( selectedEntry != null )
					this.liOptionSets.SelectedItem = selectedEntry;

			}
			finally
			{
				// wrap this in a try block because it need to run even if an exception gets thrown
				try
				{
					// EndUpdate sits in its own try, so loadingList is reset even if EndUpdate
					// throws.
					this.liOptionSets.EndUpdate();
				}
				catch{}




				this.loadingList = false;
			}
		}

		#endregion // LoadOptionSets

		#endregion // Methods
	}
}

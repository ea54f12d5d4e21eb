/*
 * Design-time support for the toolbars manager. Six verbs are built once, on the first read of
 * Verbs, and each wraps a manager method or opens a dialog, with any exception discarded. Their
 * enabled and checked states are recomputed on every read of Verbs, in Initialize, and whenever
 * the manager reports a change to Tools or DockWithinContainer. The manager whose PropertyChanged
 * event is hooked is kept in previousToolbarsManager, so that subscription can be moved on a later
 * Initialize and removed in Dispose.
 */
using System;
using System.Collections;
using System.Drawing.Design;
using System.ComponentModel.Design;
using System.ComponentModel;
using Infragistics.Shared;
using Infragistics.Win;
using Infragistics.Win.UltraWinToolbars;
using Infragistics.Win.Design;

namespace Infragistics.Win.UltraWinToolbars.Design
{
	/// <summary>
	/// UltraToolbarsManagerDesigner.
	/// </summary>
	public class UltraToolbarsManagerDesigner  : Infragistics.Win.Design.UltraComponentManagerDesigner
	{
		#region Private Members

		// Indicates whether the verbs have been added to the verb collection
		private bool verbsAdded = false;

		// Component Designer Verbs
		DesignerVerb verbCustomize = null;
		/// <summary>
		/// These stay null unless the component is an UltraToolbarsManager; SetVerbsEnabledStatus
		/// tests verbCustomize to see whether they exist.
		/// </summary>
		DesignerVerb verbImportMainMenu = null;
		DesignerVerb verbHideToolbars = null;
		DesignerVerb verbGenerateToolClickCode = null;
		DesignerVerb verbImportToolbarControls = null;
		DesignerVerb verbLoadSaveConfiguration = null;

		// Saved reference to the previous ultratoolbarsmanager that 
		// we attached to.
		UltraToolbarsManager previousToolbarsManager = null;

		#endregion // Private Members

		#region Base Class Overrides
		/// <summary>Returns the design-time verbs supported by the component that is associated with the designer.</summary>
		public override DesignerVerbCollection Verbs
		{
			get
			{
				DesignerVerbCollection verbs = base.Verbs;

				// verbsAdded is set even when the component is not a manager, so creation is tried
				// only once and the verb fields then stay null.
				if (this.verbsAdded == false && verbs != null)
				{
					if (this.Component is UltraToolbarsManager)
					{
						this.verbCustomize =		new DesignerVerb(SR.GetString("DesigntimeVerbCustomize"),			new EventHandler(this.Customize));
						verbs.Add(this.verbCustomize);
					
						this.verbImportMainMenu =	new DesignerVerb(SR.GetString("DesigntimeVerbImportMainMenu"),		new EventHandler(this.ImportMainMenu));
						verbs.Add(this.verbImportMainMenu);

						this.verbImportToolbarControls =	new DesignerVerb(SR.GetString("DesigntimeVerbImportToolbarControls"),		new EventHandler(this.ImportToolbarControls));
						verbs.Add(this.verbImportToolbarControls);
						
						this.verbHideToolbars =		new DesignerVerb(SR.GetString("DesigntimeVerbHideToolbars"),		new EventHandler(this.HideToolbars));
						verbs.Add(this.verbHideToolbars);

						this.verbLoadSaveConfiguration =	new DesignerVerb(SR.GetString("DesigntimeVerbLoadSaveConfiguration"),			new EventHandler(this.LoadSaveConfiguration));
						verbs.Add(this.verbLoadSaveConfiguration);

						this.verbGenerateToolClickCode =	new DesignerVerb(SR.GetString("DesigntimeVerbGenerateToolClickCode"),			new EventHandler(this.GenerateToolClickCode));
						verbs.Add(this.verbGenerateToolClickCode);
					}
						

					this.verbsAdded = true;
				}

				// Ensure the Verbs are properly enabled
				this.SetVerbsEnabledStatus(this.Component as UltraToolbarsManager);


				return verbs;
			}
		}

		/// <summary>
		/// Indicates the collection of other associated components
		/// </summary>
		public override System.Collections.ICollection AssociatedComponents
		{
			get
			{
				// A direct cast, so the component is assumed to be an UltraToolbarsManager; the
				// null check covers only a null component.
				UltraToolbarsManager manager = (UltraToolbarsManager)this.Component;

				if ( manager != null )
				{
					UltraToolbarsDockArea[] areas = manager.GetDockAreas();

					// Dock areas are returned only when the array exists and its first slot is
					// filled; otherwise the base class result is used.
					if ( areas != null && areas[0] != null )
						return areas;

				}

				return base.AssociatedComponents;
			}
		}
		#endregion // Base Class Overrides


		#region Private Methods

		/// <summary>
		/// Each verb handler discards exceptions, so a failing command does not reach the design
		/// host.
		/// </summary>
		private void Customize(object sender, System.EventArgs e)
		{
			try
			{
				// call the Customize method of the control
				((UltraToolbarsManager)this.Component).Customize();
			}
			catch (Exception )
			{
			}
		}

		/// <summary>
		/// Called from <see cref="IDesigner.Dispose"/> method to handle component clean up.
		/// </summary>
		/// <param name="disposing"></param>
		protected override void Dispose(bool disposing)
		{
			// Removes the handler added in Initialize so the manager no longer calls back into
			// this designer.
			if (disposing)
			{
				if (null != this.previousToolbarsManager)
				{
					this.previousToolbarsManager.PropertyChanged -= new PropertyChangedEventHandler(OnManagerPropertyChanged);
					this.previousToolbarsManager = null;
				}
			}

			base.Dispose(disposing);
		}

		private void ImportMainMenu(object sender, System.EventArgs e)
		{
			try
			{
				// call the Import method of the control
				((UltraToolbarsManager)this.Component).ImportMainMenu();
			}
			catch (Exception )
			{
			}
		}

		private void ImportToolbarControls(object sender, System.EventArgs e)
		{
			try
			{
				// call the Import method of the control
				((UltraToolbarsManager)this.Component).ImportToolbarControls();
			}
			catch (Exception )
			{
			}
		}

		/// <summary>
		/// Initializes the designer with the specified component.
		/// </summary>
		/// <param name="component">Component to design</param>
		public override void Initialize(System.ComponentModel.IComponent component)
		{
			base.Initialize (component);

			UltraToolbarsManager manager = component as UltraToolbarsManager;

			// ensure that the verbs are properly enabled
			this.SetVerbsEnabledStatus(manager);

			// If a different component arrives, the old subscription is removed before the new one
			// is added, so one manager never gets the handler twice.
			if (this.previousToolbarsManager != manager)
			{
				if ( this.previousToolbarsManager != null )
					this.previousToolbarsManager.PropertyChanged -= new PropertyChangedEventHandler(OnManagerPropertyChanged);
				this.previousToolbarsManager = manager;

				if ( null != manager )
					manager.PropertyChanged += new PropertyChangedEventHandler(OnManagerPropertyChanged);
			}
		}

		private void HideToolbars(object sender, System.EventArgs e)
		{
			try
			{
				UltraToolbarsManager manager = (UltraToolbarsManager)this.Component;

				// Toggles the setting, then makes the verb's check mark match the new value.
				manager.HideToolbars = !manager.HideToolbars;

				this.verbHideToolbars.Checked = manager.HideToolbars;
			}
			catch (Exception )
			{
			}
		}

		private void LoadSaveConfiguration(object sender, System.EventArgs e)
		{
			try
			{
				UltraToolbarsManager manager = (UltraToolbarsManager)this.Component;

				CustomizeDialogLoadSave customizeDialog = new CustomizeDialogLoadSave(manager);

            	// When DockWithinContainer is set, the dialog is shown modal to that container;
            	// otherwise it has no owner.
            	if ( manager.DockWithinContainer != null )
            		customizeDialog.ShowDialog(manager.DockWithinContainer);
            	else
            		customizeDialog.ShowDialog();

				customizeDialog.Dispose();
			}
			catch (Exception )
			{
			}
		}

		private void GenerateToolClickCode(object sender, System.EventArgs e)
		{
			try
			{
				UltraToolbarsManager manager = (UltraToolbarsManager)this.Component;
				CustomizeDialogGenerateCode customizeDialog = new CustomizeDialogGenerateCode(manager);
				
				if ( manager.DockWithinContainer != null )
            		customizeDialog.ShowDialog(manager.DockWithinContainer);
            	else
            		customizeDialog.ShowDialog();
				customizeDialog.Dispose();
			}
			catch (Exception )
			{
			}
		}

		private void OnManagerPropertyChanged(object sender, PropertyChangedEventArgs e)
		{
			// PropId may hold values of other types, so only PropertyIds values are looked at;
			// Tools changes affect the code-generation verb and DockWithinContainer changes affect
			// the rest.
			if ( e.ChangeInfo.PropId is PropertyIds )
			{
				switch ((PropertyIds)e.ChangeInfo.PropId )
				{
					case PropertyIds.Tools:
					case PropertyIds.DockWithinContainer:
						try
						{
							this.SetVerbsEnabledStatus(this.Component as UltraToolbarsManager);
						}
						catch
						{
						}
						break;
				}
			}
		}

		// Ensures that the verbs are enabled based on the state of the control
		//
		private void SetVerbsEnabledStatus( UltraToolbarsManager toolbarsManager )
		{
			// Returns until Verbs has built the verbs, and always returns when the component is
			// not a manager.
			if ( this.verbCustomize == null )
				return;

			if ( toolbarsManager == null )
				return;

			// Disable certain verbs based on whether or not there is a 
			// DockWithinContainer property set
			//
			if ( toolbarsManager.DockWithinContainer == null )
			{
				this.verbCustomize.Enabled = false;
				this.verbImportMainMenu.Enabled = false;
				this.verbHideToolbars.Enabled = false;
				this.verbImportToolbarControls.Enabled = false;
			}
			else
			{
				this.verbCustomize.Enabled = true;
				// For example, a form with no main menu leaves Import Main Menu disabled even when
				// a container is set.
				this.verbImportMainMenu.Enabled = ( toolbarsManager.FormMainMenu != null );
				this.verbHideToolbars.Enabled = true;
				this.verbImportToolbarControls.Enabled = toolbarsManager.FormToolbarControls != null;
			}

			// Load/save is turned off for an inherited component.
			this.verbLoadSaveConfiguration.Enabled = !this.Inherited;

			this.verbHideToolbars.Checked = toolbarsManager.HideToolbars;

			// Generating click code needs at least one tool, so an empty Tools collection disables
			// it.
			this.verbGenerateToolClickCode.Enabled = toolbarsManager.Tools.Count > 0;

		}



		#endregion // Private Methods
	}
}

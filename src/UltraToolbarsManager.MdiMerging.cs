using System;
using System.Reflection;
using System.Drawing;
using System.Text;
using System.Collections;
using System.ComponentModel;
using System.ComponentModel.Design;
using System.ComponentModel.Design.Serialization;
using System.Drawing.Design;
using System.Drawing.Drawing2D;
using System.Data;
using System.Windows.Forms;
using System.IO;
using System.Runtime.Serialization;
using System.Runtime.Serialization.Formatters;
using System.Runtime.Serialization.Formatters.Binary;
using System.Runtime.Serialization.Formatters.Soap;
using Infragistics.Shared;
using Infragistics.Shared.Serialization;
using Infragistics.Win;
using Infragistics.Win.UltraWinTabs;
using Infragistics.Win.UltraWinToolbars.Design;
using Infragistics.Win.UltraWinToolbars.Serialization;

namespace Infragistics.Win.UltraWinToolbars
{
	#region UltraToolbarsManager

	public partial class UltraToolbarsManager : UltraComponentControlManagerBase,
		IToolsCollectionOwner, IUltraLicensedComponent, System.ComponentModel.IExtenderProvider, System.ComponentModel.ISupportInitialize, System.Windows.Forms.IMessageFilter, IImageListProvider
	{
		#region Private Methods

		#region InternalSetActiveMdiChildManager

		private void InternalSetActiveMdiChildManager( UltraToolbarsManager newActiveMdiChildManager, bool calledFromMdiChildActivate )
		{

			UltraToolbarsManager prevMgr = this.activeMdiChildManager;
			bool success = false;

			// Mark that this uttm control was merged at least once with the ParentManager.. In
			// otherwords, there is an mdi parent form. 
			//
			this.hasBeenMergedAtLeastOnce = true;

			// Call OnFormLoad so that we are guaranteed to hookup the mdi children's toolbars.
			// 
			Form parentForm = this.FindForm();
			Form childWnd = null;
			if ( null != parentForm && parentForm.IsMdiContainer )
			{
				childWnd = parentForm.ActiveMdiChild;
				if ( ! this.formLoadProcessingDone )
					this.OnFormLoad( parentForm, new System.EventArgs() );
			}

			try
			{
				//	End Edit mode if in edit mode (so the value will be transferred to the tool)
				this.ForceExitEditMode();

				// Close all open popups first.
				//
				this.PopupManager.CloseAllPopups( );

				// Since we're already in the middle of switching mdi children, cancel any pending MDI tracking
				// we might have so it doesn't happen again after this switch.
				//
				this.toolbarWithCapture = null;
				
				if ( null != this.activeMdiChildManager )
				{
					// We need to unmerge all the child mgr's stuff only if the main form isn't the
					// child's mdi parent. If the main form is the childs' mdi parent, then it would
					// have either unmerged already when it was deactived or would still be merged 
					// (in the cases where the mdi form doesn't come in and out of focus such as
					// when we are in the property browser or activating other windows using
					// taskmgr etc).
					//
					if ( ! calledFromMdiChildActivate || this.mdiMergeable )
					{

					this.DisconnectMergedTools( );
					// Call ResumeLayout just in case any one of the child control is suspended,
					// we want to give it a chance to resume the layout.
					//
					Form uttmForm = this.activeMdiChildManager.FindForm( );
					if ( null != uttmForm )
						uttmForm.ResumeLayout( true );

					// If that child no longer has an mdi parent, then that means the
					// application opted not to use the child and must have disposed
					// it. Set the MdiParentManager to null.
					//
					if ( null == uttmForm || null == uttmForm.MdiParent )
						this.activeMdiChildManager.InternalSetMdiParentManager( null );

					// Only hide the child's floating toolbars if the child isn't mdi mergeable or
					// our manager isn't either.
					//
					if ( ! this.MdiMergeable || ! this.activeMdiChildManager.MdiMergeable )
							// If the parent is a mdi container, hide all the toolbars. If not,
							// we are switching to a mdi child that is not mergeable.
							//
							this.activeMdiChildManager.ShowFloatingWindows( 
								null == parentForm || ! parentForm.IsMdiContainer );

					// If the child mgr has a dock container (which happens in
					// end-user just runtime scenarios only), then dirty its
					// elements so they get repositioned. 
					//
					if ( null != this.activeMdiChildManager.DockWithinContainer )
						this.activeMdiChildManager.DirtyAllElements( );

					this.activeMdiChildManager = null;

					success = true;
				}
				}
				

				// Activate the new mdi child's UTTM.
				//
				if ( ! calledFromMdiChildActivate )
				{
					this.activeMdiChildManager = newActiveMdiChildManager;
				}
				else
				{
					if ( null != childWnd )
					{
						if ( this.MdiMergeable )
							this.activeMdiChildManager = FromForm( childWnd );
					}
					else
					{
						this.SetNonManagedActiveMdiChildForm( null );
						this.RestoreMenus( );
						if ( null != this.MainMenuBar && null != this.MainMenuBar.UIElement )
							this.MainMenuBar.UIElement.DirtyChildElements( true );

						return;
					}
				}

				// If the control is in the middle of unmerging, the code calls this member with
				// a null value for the new active UTTM. If that is the case, bail out.
				//
				if ( null == this.activeMdiChildManager )
				{
					this.SetNonManagedActiveMdiChildForm( childWnd );
					this.CheckMdiChildWindowState( );
					return;
				}

				// If this control is not mdi mergeable, then we don't want to set the active menu
				// and parent form here because it will be done as a result of the parent form
				// getting activated as a result ofDeactivating the child form. Setting the
				// values here would mean setting them more than once.
				//
				if ( calledFromMdiChildActivate && ! this.activeMdiChildManager.MdiMergeable )
					this.SetNonManagedActiveMdiChildForm( childWnd );

				// At this point, if the newActiveMdiChildManager is the same as the old manager
				// and was not unmerged above, we don't need to do anything.
				//
				if ( this.activeMdiChildManager == prevMgr && ! success )
				{
					this.CheckMdiChildWindowState( );
					return;
				}

				// Set the child's MdiParentManager.
				//
				this.activeMdiChildManager.InternalSetMdiParentManager( this );

				// Check the child window's state so that the min, exit and restore buttons
				// appear in the main menu bar before the tools merged from the child are
				// processed. In otherwords make sure a call to CheckMdiChildWindowState
				// is done before calls to MergeMdiChild(...)
				//
				this.CheckMdiChildWindowState( );

				// Merge the ActiveMdiChildManager's toolbars and tools into our own.
				// 
				this.MergeMdiChild( this.activeMdiChildManager );

				// Only hide the child's floating toolbars if the child isn't mdi mergeable or
				// our manager isn't either.
				//
				if ( calledFromMdiChildActivate )
				{
					if ( ! this.MdiMergeable || ! this.activeMdiChildManager.MdiMergeable )
                        this.activeMdiChildManager.ShowFloatingWindows( true );
				}
				else
					this.activeMdiChildManager.ShowFloatingWindows( false );

				this.activeMdiChildManager.DirtyAllElements( );

				// When we are merged with the activeMdiChildManager check if we have any
				// visible toolbars that are not present anywhere on the form due to
				// us last being merged with some other no longer open child and add them
				// to default dock areas.
				//
				foreach ( UltraToolbar tb in this.Toolbars )
				{
                    if ( tb.VisibleResolved && DockedPosition.Floating == tb.DockedPosition 
                         && null == this.GetFloatingWindow( tb ) )
                        this.AddToolbarToDockArea( tb );
				}

				success = true;
			}
			finally
			{
				// Dirty the child elements so that the elements return the correct caption the next
				// time that they are asked for.
				//
				if ( success )
				{
					this.DirtyChildElements();

					if ( null != this.newMdiChildInitializing && null != this.newMdiChildInitializing.DockWithinContainer )
					{
						// Call ResumeLayout on the dock container (such as a form) before
						// calling ToggleContainerWidth method.
						// 
						this.newMdiChildInitializing.DockWithinContainer.ResumeLayout( true );

						this.ToggleContainerWidth( );

						// Resume redraws after all toolbars have been loaded.
						//
						Form form = this.DockWithinContainer as Form;
						ITabbedMdiManager tabbedMdi = null != form ? Infragistics.Win.UltraWinTabs.MdiParentManager.GetTabbedMdiManager( form ) : null;
						if ( null != tabbedMdi && tabbedMdi.Enabled )
						{
							// With tabbed mdi windows the redraw state is reset asynchronously
							// so that the visible windows get initialized first.
							// 
							this.DockWithinContainer.BeginInvoke( new MethodInvoker( this.ResetDockContainerRedrawState ) );
						}
						else
							this.SetRedraw( true );
					}

					// Call ToggleContainerWidth again asynchronously because sometimes Windows messes up
					// the background after adding some large toolbar.
					//
					if ( null != this.DockWithinContainer && null != childWnd && FormWindowState.Maximized == childWnd.WindowState )
					{
						this.DockWithinContainer.BeginInvoke( new MethodInvoker( this.ToggleContainerWidth ) );
					}
				}

				this.newMdiChildInitializing = null;					
			}
		}

		#endregion InternalSetActiveMdiChildManager

		#region IsDescendantOf

		private bool IsDescendantOf( IntPtr potentialDescendant, IntPtr potentialAncestor )
		{
			Control child = Control.FromHandle( potentialDescendant );
			Control ancestor = Control.FromHandle( potentialAncestor );
			
			if ( null == child || null == ancestor )
				return false;
			
			Control parent = child.Parent;
			while( parent != null && parent.Handle != potentialAncestor )
				parent = parent.Parent;

			return parent != null && parent.Handle == potentialAncestor;
		}

		#endregion IsDescendantOf

		#region LoadHelper

		private void LoadHelper( Stream stream, bool loadAsBinary )
		{
			UltraToolbarsStreamer streamer = null;
			IFormatter formatter = null;
			Form topLevelControl = this.FindForm( );

			if ( null != topLevelControl )
				topLevelControl.SuspendLayout( );

			try
			{

				// Set our private internal flag so we can suppress certain events while
				// loading (like deleting tools from the Tools collection).
				//
				this.loading = true;

				// Reparent ourselves contained controls temporarily so that there are no issues.
				// 
				if ( null != topLevelControl )
					this.ReparentContainedControls( false );

				// Close all open popups first.
				//
				this.PopupManager.CloseAllPopups( );

				this.CloseAllOpenToolbarSubmenus( );

				if (loadAsBinary)
				{
					// Deserialize the toolbar's state with the BinaryFormatter.
					// Set the AssemblyFormat to Simple.
					//

					BinaryFormatter binFormatter = new BinaryFormatter( );
					binFormatter.AssemblyFormat = FormatterAssemblyStyle.Simple;

					formatter = binFormatter;
				}
				else
				{
					// Deserialize the toolbar's state with the SoapFormatter.
					// Set the AssemblyFormat to Simple.
					//

					SoapFormatter soapFormatter = new SoapFormatter( );
					soapFormatter.AssemblyFormat = FormatterAssemblyStyle.Simple;
					
					formatter = soapFormatter;
				}
				
				// Use the custom serialization binder.
				//
				formatter.Binder = new Serialization.Binder( );

				try
				{
					// Try to deserialize a state streamer.
					//
					streamer = formatter.Deserialize( stream ) as UltraToolbarsStreamer;
				}
				catch ( Exception ex )
				{
					// Warn that we couldn't deserialize the savefile.
					//
					throw new ApplicationException( Shared.SR.GetString("LE_V2_Exception_108"), ex  );
				}

				// If we have a streamer, initialize the tools collection and the toolbars
				// collection from the streamer object.
				//
				if ( null != streamer )
				{
					// Remove all of the toolbars from their existing dockareas
					//
					foreach ( UltraToolbar toolbar in this.toolbars )
					{
						// This will remove it from its existing dockarea (if any).
						// 
						this.RemoveToolbarFromDockArea( toolbar );
					}

					// Initialize the tools collection and the toolbars collection
					// from the streamer object.
					//
					InitializeFrom( streamer );
				}

				// Now that all the toolbars and tools are initialized after deserialization, hook them
				// up to each other and to the parent collections.
				//
				HookupDeserializedObjects( );

				// Initialize the member dirty flag.
				//
				this.lastHideToolbarsSetting = ! this.HideToolbarsResolved;

				// Evaluate the toolbar's visibility, which is necessary after loading from the stream.
				//
				this.EvaluateToolbarVisibility( );

				// Finally, cause everything to be repositioned during an OnPaint.
				//
				this.DirtyChildElements( );
			}
			finally
			{
				// Reset our private flag.
				//
				this.loading = false;

				if ( null != topLevelControl )
				{
					// Reparent our contained controls.
					//
					try
					{
						this.ReparentContainedControls( true );
					}
					catch {}

					// Resume the TLC's layout.
					//
					topLevelControl.ResumeLayout( true );
				}
			}
		}

		#endregion LoadHelper

		#region MergeMdiChild

		private void MergeMdiChild( UltraToolbarsManager childToolbarsManager )
		{
			// Phase 1: Merge tools collections.
			// 
			this.MergeMdiChildRootTools( childToolbarsManager );
			// Phase 2: Merge toolbars collections.
			// 
			this.MergeMdiChildToolbars( childToolbarsManager );
			// Phase 3: Merge tools collections within toolbars.
			// 
			this.MergeMdiChildToolbarTools( );
			// Phase 4: Merge tools colletions within popup menu tools. 
			//
			this.MergeMdiChildMenuTools( );

			//  Show the non-visible floating toolbars
			foreach( FloatingToolbarWindowBase floatingToolbarWindow in this.FloatingWindows )
			{
				if ( !floatingToolbarWindow.Visible )
				{
					if ( floatingToolbarWindow.Toolbar.VisibleResolved && floatingToolbarWindow.Toolbar.DockedPosition == DockedPosition.Floating )
						floatingToolbarWindow.ShowNoActivate( );
				}
			}
		}

		#endregion MergeMdiChild

		#region MergeMdiChildRootTools

		// Merge tools collections.
		// 
		private void MergeMdiChildRootTools( UltraToolbarsManager childToolbarsManager )
		{
			// Get the cached root tool lists.
			//
			ArrayList parentList = this.CachedToolsList;
			ArrayList childList  = childToolbarsManager.CachedToolsList;

			ArrayList cleanList = new ArrayList( childList.Count );
			int iChild, jParent;

			iChild = jParent = 0;
			bool idone = false;
			IComparer comparer = new UltraToolbarsManager.ToolListComparer( );

			for ( iChild = 0; iChild < childList.Count; iChild++ )
			{
				ToolBase cTool = childList[iChild] as ToolBase;

				// Advance through the parent while we are smaller
				//
				if ( ! idone && iChild < childList.Count )
				{
					while ( jParent < parentList.Count && 
						comparer.Compare( parentList[jParent], cTool ) < 0 )
					{
						ToolBase _tool = parentList[jParent] as ToolBase;
						if ( _tool is PopupMenuTool )
						{
							( (PopupMenuTool)_tool).IsReplacedByMdiChildMenu = false;
							_tool.InternalSetUnderlyingTool( null );
						}
						_tool.IsHiddenByMdiMerge = false;
						jParent++;
					}
				}

				// Break out of both loops by setting the done flag
				//
				if ( jParent >= parentList.Count ) idone = true;
				// See if the Keys are the same
				//
				if ( ! idone && 0 == comparer.Compare( parentList[jParent], cTool ) )
				{
					ToolBase pTool = parentList[jParent] as ToolBase;
					// Resolve the merge strategy
					//
					MenuMergeType type = ResolveMergeType( pTool, cTool );

					if ( pTool is PopupMenuTool )
					{
						( (PopupMenuTool)pTool).IsReplacedByMdiChildMenu = false;
						pTool.InternalSetUnderlyingTool( null );
					}
					
					switch ( type )
					{
						case MenuMergeType.Add:
							cleanList.Add( cTool );
							pTool.IsHiddenByMdiMerge = false;
							break;
						case MenuMergeType.MergeItems:
							pTool.IsHiddenByMdiMerge = false;
							break;
						case MenuMergeType.Remove:
							pTool.IsHiddenByMdiMerge = true;
							break;
						case MenuMergeType.Replace:
							if ( pTool is PopupMenuTool )
							{
								pTool.IsHiddenByMdiMerge = false;
								((PopupMenuTool)pTool).IsReplacedByMdiChildMenu = true;
								pTool.InternalSetUnderlyingTool( cTool );
							}
							else
							{
								cleanList.Add( cTool );
								pTool.IsHiddenByMdiMerge = true;
							}
							break;
					}
					jParent++;
				}
				// Otherwise do the related merge operation w/o the parent's support
				//
				else
				{
					switch ( cTool.SharedProps.MergeType )
					{
						case MenuMergeType.Add:
						case MenuMergeType.Replace:
						case MenuMergeType.Default:
							cleanList.Add( cTool );
							break;
					}
				}
			}

			// Mark any remaining parent pointers
			//
			if ( ! idone )
			{
				for ( ; jParent < parentList.Count; jParent++ ) 
				{
					ToolBase _tool = parentList[jParent] as ToolBase;
					if ( _tool is PopupMenuTool )
					{
						( (PopupMenuTool)_tool).IsReplacedByMdiChildMenu = false;
						_tool.InternalSetUnderlyingTool( null );
					}
					_tool.IsHiddenByMdiMerge = false;
				}
			}

			//  Cleanup  -------------------------------------------------------
			//
			// Get our cached merged tools list, creating a clone of the original
			// merged tools item. We can't work with it directly as we will be
			// modifying it.
			//
			ArrayList harvest = this.MergedTools.CloneIntoArrayList( );

			// Sort only if there is more than one item
			//
			if ( harvest.Count > 1 ) harvest.Sort( comparer );

			iChild = jParent = 0;
			idone = false;

			// Loop through the child tools list.
			//
			for ( iChild = 0; iChild < cleanList.Count; iChild++ )
			{
				// Advance through the harvest while we are smaller
				//
				if ( ! idone && iChild < cleanList.Count )
				{
					while ( jParent < harvest.Count && 
						comparer.Compare( harvest[jParent], cleanList[iChild] ) < 0 )
					{
						( (ToolBase)harvest[jParent] ).IsHiddenByMdiMerge = true;
						jParent++;
					}
				}

				// Break out of both loops by setting the done flag
				//
				if ( jParent >= harvest.Count ) idone = true;

				// Check the child
				//
				ToolBase cTool = cleanList[iChild] as ToolBase;

				if ( !idone && 0 == comparer.Compare( harvest[jParent], cleanList[iChild] ) )
				{
					// Already exists, so use the clone initializing the existing object.
					//
					ToolBase hTool = harvest[jParent] as ToolBase;
					
					// The actual tool to continue to use will be the Clone we made of the master
					//
					hTool.InternalSetUnderlyingTool( cTool );
					hTool.IsHiddenByMdiMerge = false; 

					// Increment the harvest index to the next item.
					//
					jParent++;
					if ( jParent >= harvest.Count ) idone = true;
				}
				else
				{
					// Create a proxy and merge it into the ui's side
					//
					ToolBase proxy = null;

					if ( cTool is PopupMenuTool )
					{
						proxy = new PopupMenuTool( cTool.Key );
						( (PopupMenuTool)proxy).IsMdiChildMenu = true;
					}
					else
					{
						proxy = new MdiMergePlaceholderTool ( cTool.Key );
					}

					// Bypass the cache resetting mechanism to avoid a
					// performance hit
					//
					this.MergedTools.InternalAdd( proxy );
					// Initialize the shared root tool for the proxy tool.
					//
					proxy.SharedProps.InternalSetRootTool( proxy );
					proxy.InternalSetUnderlyingTool( cTool );
				}
			}

			// Mark any remaining harvest pointers
			//
			if ( ! idone )
			{
				for ( ; jParent < harvest.Count; jParent++ ) 
				{
					( (ToolBase)harvest[jParent] ).IsHiddenByMdiMerge = true;
				}
			}
		}

		#endregion MergeMdiChildRootTools


		#region MergeMdiChildToolbars

		// Merge toolbars collections.
		// 
		private void MergeMdiChildToolbars( UltraToolbarsManager childToolbarsManager )
		{
			// Sort the child toolbars collection so toolbars are added in the order of
			// their dock positions.
			//
			ArrayList childs = new ArrayList( childToolbarsManager.Toolbars );
			if ( childs.Count > 1 )
				childs.Sort( new UltraToolbar.ToolbarDockPositionComparer( ) );

			foreach ( UltraToolbar childToolbar in childs )
			{
				// MainMenuBars don't get merged after the first active mdi child mgr.
				//
				if ( ! childToolbar.IsMainMenuBar && ( ToolbarType.Normal == childToolbar.ToolbarType ) )
				{
					int mgrIndex = this.Toolbars.IndexOf( childToolbar.Key );
					bool mgrMenuBar = mgrIndex >= 0 && this.Toolbars[mgrIndex].IsMainMenuBar;

					// The parent actually has a menu bar already so set the underlying toolbars manager.
					//
					if ( mgrMenuBar && this.Toolbars.Exists( ToolbarsCollection.MDI_CHILD_TOOLBAR_RESERVED_KEY ) )
					{
						UltraToolbar proxy = this.Toolbars[ToolbarsCollection.MDI_CHILD_TOOLBAR_RESERVED_KEY];
						if ( proxy.IsMdiMergeToolbar )
							proxy.InternalSetToolbarSettings( childToolbar.Settings );

						proxy.InternalSetUnderlyingToolbar( childToolbar );
					}
					else
					{
						if ( mgrIndex < 0 || mgrMenuBar )
						{
							UltraToolbar proxy = childToolbar.Clone();
							proxy.IsMdiMergeToolbar = true;

							// Copy the settings
							//
							proxy.InternalSetToolbarSettings( childToolbar.Settings );

							// Make sure that we dock the newly added toolbar upon merge
							//
							proxy.InitialDockPending = true;

							if ( mgrMenuBar )
							{
								// Since the parent already has a main menu bar, change the toolbar key of the
								// cloned toolbar only of the toolbar is a menu bar.
								//
								proxy.Key = ToolbarsCollection.MDI_CHILD_TOOLBAR_RESERVED_KEY;
								this.Toolbars.InternalAdd( proxy, true );
							}
							else
								this.Toolbars.Add( proxy );

							proxy.InternalSetUnderlyingToolbar( childToolbar );
						}
						// Use the parent's definition for this toolbar, but set the underlying toolbars manager.
						//
						else
						{
							UltraToolbar mgrToolbar = this.Toolbars[mgrIndex];

							// Ignore menu bar toolbars since the system menubar's children are direct
							// descendents of the parent's toolbar.
							//
                            if ( ! mgrToolbar.IsMainMenuBar )
                            {
							    if ( mgrToolbar.IsMdiMergeToolbar )
								    mgrToolbar.InternalSetToolbarSettings( childToolbar.Settings );

                                mgrToolbar.InternalSetUnderlyingToolbar( childToolbar ); 
                            }
						}
					}
				}
			}

			// Now set the MainMenuToolbar. We need to change the name since the parent manager will
			// already have a main menu bar with the same name.
			//
			UltraToolbar childMainMenuBar = childToolbarsManager.MainMenuBar;

			if ( null != childMainMenuBar )
			{
				UltraToolbar parentMainMenuBar = this.MainMenuBar;
			
				// Merge the underlying menus.
				//
				if ( null != parentMainMenuBar )
				{
					// There are cases where we don't want the main menu bar of a child mdi form
					// to merge, however this.MainMenuBar.IsHiddenByMdiMerge will be true, so
					// we want to do the following no matter what:
					//
					parentMainMenuBar.IsHiddenByMdiMerge = false;

					// The parent really has a menu bar already.
					//
					if ( parentMainMenuBar.IsMdiMergeToolbar )
						parentMainMenuBar.InternalSetUnderlyingToolbar( childMainMenuBar );
				}
				// We don't have a main menu bar, so create a proxy toolbar with our reserved
				// main menu bar key name.
				//
				else
				{
					UltraToolbar proxy = childMainMenuBar.Clone( );
					proxy.IsMdiMergeToolbar = true;
					proxy.InternalSetToolbarSettings( childMainMenuBar.Settings );

					proxy.Key = ToolbarsCollection.MDI_MAIN_MENU_RESERVED_KEY;
					this.Toolbars.InternalAdd( proxy, true );
					proxy.InternalSetUnderlyingToolbar( childMainMenuBar );
				}
			}

			// Hide or show MdiMergeToolbars that don't have parent equivalents.
			//
			foreach ( UltraToolbar tb in this.Toolbars )
			{
				if ( tb.IsMdiMergeToolbar )
				{
					if ( null == tb.UnderlyingToolbar || tb.UnderlyingToolbar.ToolbarsManager != this.ActiveMdiChildManager )
						tb.IsHiddenByMdiMerge = true;
					else if ( tb.IsHiddenByMdiMerge )
					{
						tb.IsHiddenByMdiMerge = false;
						if ( tb.VisibleResolved )
							this.AddToolbarToDockArea( tb );
					}
				}
			}
		}
		#endregion MergeMdiChildToolbars

		#region MergeMdiChildToolbarTools

		// Merge tools collections within toolbars.
		// 
		private void MergeMdiChildToolbarTools( )
		{
			// Get the main menu bar.
			//
			if ( null != this.MainMenuBar )
			{
				// Only attempt to merge manager underlying managers that were set.
				//
				if ( null != this.ActiveMdiChildManager.MainMenuBar )
					this.MainMenuBar.Tools.MergeMdiChildTools( this.ActiveMdiChildManager.MainMenuBar.Tools );
				else
					this.MainMenuBar.Tools.MergeMdiChildTools( null );

				// Repostition the dirty main menubar.
				//
				UltraToolbarsDockArea dockArea = this.GetToolbarDockArea( this.MainMenuBar );

				if ( null != dockArea )
					dockArea.ReparentContainedControls( this.MainMenuBar, true );
			}

			foreach ( UltraToolbar toolbar in this.Toolbars )
			{
				if ( ! toolbar.IsMainMenuBar )
				{
					// Only attempt to merge manager underlying managers that were set.
					//
					if ( null != toolbar.UnderlyingToolbar )
						toolbar.Tools.MergeMdiChildTools( toolbar.UnderlyingToolbar.Tools );
					else
						toolbar.Tools.MergeMdiChildTools( null );

					// Need to redisplay the tearaway or popup toolbar if any of its
					// children get changed.
					//
					if ( null != toolbar.TearawayToolOwner && null != toolbar.TearawayToolOwner.PopupTool )
					{
						switch ( toolbar.ToolbarType )
						{
							case ToolbarType.Popup:
								toolbar.TearawayToolOwner.PopupTool.ReattachPopupToolbarOnMerge( toolbar );
								break;
							case ToolbarType.Tearaway:
								( (TearawayToolBase)toolbar.TearawayToolOwner.PopupTool ).ReattachTearawayToolbarOnMerge( toolbar );
								break;
						}
					}

					// If this toolbar is visible, dirty its dock area so that it gets repositioned in case
					// it changes size.
					//
					if ( toolbar.VisibleResolved )
					{
						UltraToolbarsDockArea dockArea = this.GetToolbarDockArea( toolbar );

						if ( null != dockArea )
							dockArea.ReparentContainedControls( toolbar, true );
					}
				}
			}
		}
		#endregion MergeMdiChildToolbarTools

		#region MergeMdiChildMenuTools

		/// <summary>
		/// Merge tools colletions within popup menu tools.
		/// </summary>
		private void MergeMdiChildMenuTools( )
		{
			foreach ( ToolBase tool in this.MergedTools )
			{
				if ( tool is PopupMenuTool )
				{
					PopupMenuTool pmt = tool as PopupMenuTool;					
					PopupMenuTool pmt_underlying = tool.UnderlyingTool as PopupMenuTool;

					if ( null != pmt && null != pmt_underlying )					
						pmt.Tools.MergeMdiChildTools( pmt_underlying.Tools );
				}
			}

			foreach ( ToolBase tool in this.Tools )
			{
				if ((tool as PopupMenuTool) != null)
				{
					PopupMenuTool pmt = tool as PopupMenuTool;					
					PopupMenuTool pmt_underlying = null;

					if ( ! pmt.IsHiddenByMdiMerge )
					{
						pmt_underlying = pmt != pmt.UnderlyingTool ? pmt.UnderlyingTool as PopupMenuTool : null;

						if ( null == pmt_underlying )
						{
							// If there's no visible merged tool with the same key, look up
							// the tool by key in the active mdi child manager.
							//
							PopupMenuTool mergedTool = this.MergedTools[ ((IKeyedSubObjectEx)tool).KeyLowercaseInterned, 
								ToolTypeID.GetToolTypeIDFromType( typeof( PopupMenuTool ) )] as PopupMenuTool;

							if ( null == mergedTool || mergedTool.IsHiddenByMdiMerge )
							{
								if ( null != this.ActiveMdiChildManager )
								{
									int tmpIndex = this.ActiveMdiChildManager.Tools.IndexOf( pmt.Key );

									if ( tmpIndex >= 0 )
										pmt_underlying = this.ActiveMdiChildManager.Tools[ tmpIndex ] as PopupMenuTool;
								}
							}
						}						

						if ( null != pmt_underlying && pmt_underlying != pmt )
						{
							MenuMergeType mt = ResolveMergeType( pmt, pmt_underlying );

							if ( MenuMergeType.MergeItems == mt || MenuMergeType.Replace == mt )
							{
								pmt.InternalSetUnderlyingTool( pmt_underlying );
								pmt.Tools.MergeMdiChildTools( pmt_underlying.Tools );
							}
						}
						else
							pmt.Tools.MergeMdiChildTools( null );
					}
				}
			}
		}
		#endregion MergeMdiChildMenuTools

		#region NotifyFloatingWindowsOfToolbarFadeTimerChange

		private void NotifyFloatingWindowsOfToolbarFadeTimerChange( )
		{
			if ( null != this.floatingWindows )
			{
				foreach ( FloatingToolbarWindowBase window in this.floatingWindows )
					window.OnFloatingToolbarFadeTimer( );
			}
		}
		#endregion NotifyFloatingWindowsOfToolbarFadeTimerChange

		#region NotifyToolsOfCustomizeModeChange

		private void NotifyToolsOfCustomizeModeChange( )
		{
			this.NotifyToolsOfCustomizeModeChangeHelper( this.Tools );

			if ( null != this.mergedTools )
				this.NotifyToolsOfCustomizeModeChangeHelper( this.mergedTools );
		}

		private void NotifyToolsOfCustomizeModeChangeHelper( ToolsCollectionBase tools )
		{
			foreach ( ToolBase tool in tools )
			{
				if ( this.customizing )
					tool.OnCustomizeModeBegin( );
				else
					tool.OnCustomizeModeEnd( );

				foreach ( ToolBase toolInstance in tool.SharedProps.ToolInstances )
				{
					if ( this.customizing )
						toolInstance.OnCustomizeModeBegin( );
					else
						toolInstance.OnCustomizeModeEnd( );
				}
			}
		}
		
		#endregion NotifyToolsOfCustomizeModeChange

		#region OnActivationChanged
		private void OnActivationChanged( object sender, DropDownManager.ActivationChangedEventArgs e )
		{
			if ( this.inOnActivationChanged )
				return;
			this.inOnActivationChanged = true;

			try
			{
			}
			finally
			{
				this.inOnActivationChanged = false;
			}
		}
		#endregion OnActivationChanged

		#region OnComponentRemoving

		private void OnComponentRemoving( object sender, ComponentEventArgs e )
		{
			if ( e.Component == this )
			{
				this.UnhookComponentChangeService( );
				// Destroy the docking areas without removing the UIElement and other state.
				//
				this.DestroyDockingAreas( );

				this.UnregisterDockWithinContainer( );

				// Initialize this reference to null after we are done unregistering the dock container.
				//
				this.dockWithinContainer = null;
			}
		}
		#endregion OnComponentRemoving

		#region OnComponentRename

		private void OnComponentRename( object sender, ComponentRenameEventArgs e )
		{
			// If they have renamed the docking container, we need to update the dockarea sites so
			// they stay up to date.
			//
			if ( e.Component == this.dockWithinContainer )
			{
				if ( null == this.dockAreas )
					return;

				for ( int i = 0; i < 4; i++ )
					this.dockAreas[i].Site.Name = string.Format( "_{0}{1}{2}", 
						this.dockWithinContainer.Name,
						DOCK_AREA_NAME_SUFFIX,
						((DockedPosition)i).ToString( ) );
			}

		}
		#endregion OnComponentRename

		/// <summary>
		/// Handles the Popup event of the ContextMenu
		/// </summary>
		private void OnContextMenuPopup(object sender, EventArgs e)
		{

			ContextMenu contextMenu = sender as ContextMenu;
			if (null == contextMenu)
				return;

			NotifyIcon notifyIcon = null;
			Control control = contextMenu.SourceControl;
			string key = null;

			if ( null != control )
			{
				key = this.GetContextMenuUltra(control);

				if (null == key)
				{
					Control parent = control.Parent;
					while ( null != parent )
					{
						key = this.GetContextMenuUltra(parent);
						if (null != key)
							break;

						parent = parent.Parent;
					}
				}
			}
			else
			{
				// look for a NotifyIcon
				// 
				if ( null != this.contextMenuUltras )
				{
					IDictionaryEnumerator enumerator = this.contextMenuUltras.GetEnumerator();

					while (enumerator.MoveNext())
					{
						ContextMenuUltraData data = enumerator.Value as ContextMenuUltraData;

                        if (null != data && 
                            null != data.Menu &&
                            data.Menu == contextMenu)
                        {
                            key = data.Key;
                            control = enumerator.Key as Control;

                            if (null != control)
                                break;

                            notifyIcon = enumerator.Key as NotifyIcon;
                            break; 
                        }
					}
				}
			}
            if ( null == key )
                return;

			try
			{
				if (notifyIcon != null)
				{
					PopupToolBase tool = null;

                    if ( null != key && this.Tools.Exists(key) )
                        tool = this.Tools[key] as PopupToolBase;

					if (tool != null)
					{
						// we need a form to activate
						// 
                        NotifyIconOwnerForm window = new NotifyIconOwnerForm(tool);
						window.ShowInTaskbar = false;
					
						// don't let it activate
						// 
						window.StartPosition = FormStartPosition.Manual;
						window.Location = new Point( -10000, -10000 );

						window.TopMost = true;
						window.Show();
						window.Activate();

						Rectangle clientRect = new Rectangle( Control.MousePosition, new Size(2, 2) );

                        this.ShowPopup(key, Control.MousePosition, null, clientRect, DropDownPosition.TopLeft, window, true);
					}
				}
				else
				{
					// Get the screen-relative location of the context menu
					//
					Point location;
					if (this.contextMenuShiftF10KeyPending)
					{
						Rectangle clientRect = control.ClientRectangle;
						clientRect = control.RectangleToScreen(clientRect);
						location = new Point((clientRect.Left + clientRect.Right) / 2, (clientRect.Top + clientRect.Bottom) / 2);
						this.contextMenuShiftF10KeyPending = false;
					}
					else
						location = Control.MousePosition;

					// Show the popup
					//
                    this.ShowPopup(key, location, control);
				}
			}
			catch
			{
				// Since the ShowPopup method may throw exceptions, then we need to protect against it from this event.
				//
			}
		}

		#region OnDesignerHost_Activated
		/// <summary>
		/// handles the Activated event of the DesignerHost instance
		/// </summary>
		private void OnDesignerHost_Activated(object sender, System.EventArgs e)
		{
		    if (!this.HideToolbarsResolved)
			    this.ShowFloatingWindows( true );
		}
		#endregion OnDesignerHost_Activated

		#region OnDesignerHost_Deactivated
		/// <summary>
		/// handles the Deactivated event of the DesignerHost instance
		/// </summary>
		private void OnDesignerHost_Deactivated(object sender, System.EventArgs e)
		{
			// Always hide the floating windows. This is so that these windows
			// don't remain visible when you click on the properties window or
			// on some other window in the design environment.
			//
			this.ShowFloatingWindows( false );
		}
		#endregion OnDesignerHost_Deactivated
		
		#region OnEditor_AfterEnterEditMode

		private void OnEditor_AfterEnterEditMode(object sender, EventArgs e)
		{
			// Clear this flag because it must currently be true in this case.
			//
			this.editorWantedLastKeyDown = false;

			EmbeddableEditorBase editor = sender as EmbeddableEditorBase;

			if (null == editor)
				return;

			if ( ! editor.IsInEditMode )
			{
				// If editing is not allowed for the editor, then just return
				//
				return;
			}

			if ( ! editor.CanFocus )
			{
				//  sometimes windows needs a null form to focus on, so we need to activate the form
				//  before we can focus the control

				UIElement editorElement = editor.ElementBeingEdited;
				if ( editorElement != null )
				{
					try
					{

						System.Security.Permissions.UIPermission perm = null;
						if ( DisposableObject.HasSamePublicKey( editorElement.Control.GetType() ) )
						{
							perm = new System.Security.Permissions.UIPermission(
								System.Security.Permissions.UIPermissionWindow.AllWindows);
							perm.Assert();
						}

						editorElement.Control.FindForm().Activate();
						editorElement.Control.Focus();
					}
					catch  (Exception )
					{
						// just eat this error because we don't really need to do anything
						// if this fails, its really just a convenience
					}

				}

				// If the editor can't get focus then end edit mode
				//
				if ( ! editor.IsInEditMode )
					return;

			}

			ToolBase tool = editor.ElementBeingEdited.GetContext( typeof( ToolBase ) ) as ToolBase;

			if ( null == tool )
				return;

			FontNameEditor fontNameEditor = editor as FontNameEditor;
			FontListTool fontListTool = tool as FontListTool;

			// Update any FontListTool that is in MRU mode with the current items.
			//
			if ( null != fontListTool && null != fontNameEditor )
				fontNameEditor.MRUList = fontListTool.MruItems.All;

			// Force track mode.
			//
			if ( tool.OwningToolbar != null )
			{
				this.ToolbarWithCapture = tool.OwningToolbar;
			}

			// Flag the tool as active (as well as the toolbar that contains it).
			//
			this.InternalSetActiveTool( tool, true, true );

			// If editing is still allowed, then set the tool being edited
			//
			if ( editor.IsInEditMode )
			{
				// Track the tool being edited.
				//
				this.InternalSetToolBeingEdited( tool );
			}
		}
		#endregion OnEditor_AfterEnterEditMode
		 
		#region OnEditor_AfterCloseup

		private void OnEditor_AfterCloseup(object sender, EventArgs e)
		{
			
			Point p = DropDownManager.ResumeAutoCloseUp();

			EmbeddableEditorBase editor = sender as EmbeddableEditorBase;
			if (null == editor)
			{
				// Close the dropdown control.
				//
				DropDownManager.CloseDropDown( null );

				return;
			}

			// If the close up happened as a result of user clicking in a form that is different
			// than the Form that is containing the editor (and the second form is not a modal
			// dialog), don't close the menu ... this will allow the tool associated with this
			// editor to remain active.
			//
			bool closeDropDownControl = true;
			if (p == Point.Empty)
			{
				closeDropDownControl = false;
			}
			else
			{
				// Get the form that contains our editor
				//
				UIElement editorElement = null;

				try
				{
					editorElement = editor.ElementBeingEdited;

				
					if (editorElement != null)
					{
						Control control = editorElement.Control;
						if (control != null)
						{
							// Get the active form and our form
							//
							Form activeForm   = Form.ActiveForm;
							Form ourForm	  = control.FindForm();

							// Starting with us, walk up the owners
							// 
							Form form = ourForm;
							bool childOfActiveForm = false;
							bool mouseWithinForm = false;
							while (form != null)
							{
								if (form == activeForm)
									childOfActiveForm = true;

								if (form.Bounds.Contains(p))
									mouseWithinForm = true;

								form = form.Owner;
							}

							//  
							// If our form is a child of the active form, and the mouse is still within the 
							// our form, don't close the menu.
							// 
							if (childOfActiveForm)
							{
								if (mouseWithinForm)
									closeDropDownControl = false;
							}
						}
					}
				}
				catch ( Exception )
				{
					// If we got an exceptin, just eat it
					//
				}
			}

			ToolBase tool = editor.ElementBeingEdited.GetContext( typeof( ToolBase ) ) as ToolBase;

			if (closeDropDownControl)
		        // Close the dropdown control.
				//
				DropDownManager.CloseDropDown( null );

			if ( null == tool )
				return;

			this.FireEvent( ToolbarEventIds.AfterToolCloseup, new ToolDropdownEventArgs( tool, null ) );
		}
		#endregion OnEditor_AfterCloseup 


		#region OnEditor_AfterDropdown

		private void OnEditor_AfterDropdown(object sender, EventArgs e)
		{
			EmbeddableEditorBase editor = sender as EmbeddableEditorBase;
			if (null == editor)
				return;

			ToolBase tool = editor.ElementBeingEdited.GetContext( typeof( ToolBase ) ) as ToolBase;

			if ( null == tool )
				return;

			// Temporarily disable the auto-closeup functionailty since we need
			// the control to stay open
			//
			DropDownManager.SuspendAutoCloseUp();

			this.FireEvent( ToolbarEventIds.AfterToolDropdown, new ToolDropdownEventArgs( tool, null ) );

		}

		#endregion OnEditor_AfterDropdown

		#region OnEditor_AfterExitEditMode
		private void OnEditor_AfterExitEditMode(object sender, EventArgs e)
		{
			// Clear this flag because it must currently be true in this case.
			//
			this.editorWantedLastKeyDown = false;


			if (this.ToolBeingEdited != null)
			{

				// Save off the tool being edited's editor before we call PerformExitEditModeTasks
				// since that will clear the tool's editor reference.
				//
				EmbeddableEditorBase editor = this.ToolBeingEdited.Editor;

				// Do necessary processing before clearing the toolBeingEdited property
				//
				this.PerformExitEditModeTasks( );

				// Don't clear the toolBeingEdited while the editor is still in edit mode.
				//
				if ( null == editor || ! editor.IsInEditMode )
					this.InternalSetToolBeingEdited( null );
			}
		}

		#endregion OnEditor_AfterExitEditMode

		#region OnEditor_BeforeDropDown

		private void OnEditor_BeforeDropDown(object sender, CancelEventArgs e)
		{
			// Get the editor and tool.
			//
			EmbeddableEditorBase editor = sender as EmbeddableEditorBase;
			if (null == editor)
				return;


			ToolBase tool = editor.ElementBeingEdited.GetContext( typeof( ToolBase ) ) as ToolBase;

			if ( null == tool )
				return;


			// Raise the event.
			//
			BeforeToolDropdownEventArgs args = new BeforeToolDropdownEventArgs(tool, null);
			this.FireEvent( ToolbarEventIds.BeforeToolDropdown, args );

			// Return results to editor.
			//
			e.Cancel = args.Cancel;
		}
		#endregion OnEditor_BeforeDropDown
		#endregion Private Methods
	}

	#endregion UltraToolbarsManager
}

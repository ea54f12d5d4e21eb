using System;
using System.Diagnostics;
using System.Diagnostics.CodeAnalysis;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.ComponentModel.Design;
using System.Drawing;
using System.Drawing.Design;
using System.Globalization;
using System.Runtime.Serialization.Formatters.Soap;
using System.Security;
using System.Threading;
using System.Windows.Forms;
using System.Windows.Forms.Design;
using System.IO;
using System.Text;
using System.Security.Permissions;
using Infragistics.Shared; 
using Infragistics.Shared.Serialization; 
using Infragistics.Win;
using Infragistics.Win.UltraWinToolbars.Design;

namespace Infragistics.Win.UltraWinToolbars
{
    #region UltraToolbarsManager

    /// <summary>
    /// Represents a tool bar manager control.
    /// </summary>
    public partial class UltraToolbarsManager : Infragistics.Win.UltraComponentControlManagerBase, Infragistics.Shared.IUltraLicensedComponent, System.ComponentModel.ISupportInitialize, IToolsCollectionOwner, IExtenderProvider, IMessageFilter, IImageListProvider
    {
        #region Public Methods
		#region Customize

		/// <summary>
		/// Invokes the customization dialog to allow runtime users to customize the tools that appear within the toolbars.
		/// </summary>
		public void Customize()
		{
			// The dialog cannot be shown when the DockWithinContainer is not set.
			// 
			if ( null == this.DockWithinContainer )
				throw new InvalidOperationException( SR.GetString( "LE_V2_Exception_104" ) );

			// ----------------------------------------------------------------
			try
			{
				this.customizeDialog = this.CreateCustomizeDialog( );
			}
			catch ( Exception )
			{
				// Since the dialog could not be created we cannot continue so just exit out of the function here.
				// 
				BeforeDisplayCustomizeDialogEventArgs badDataArgs = new BeforeDisplayCustomizeDialogEventArgs( null );

				this.FireEvent( ToolbarEventIds.BeforeDisplayCustomizeDialog, badDataArgs );
				return;
			}
			// ----------------------------------------------------------------
			
			if ( null != this.customizeDialog )
			{
				bool dockAreasInCustomizeMode = false;

				// Remember the floatingToolbarFadeDelay so it can be compared afterwards.
				//
				int oldFloatingFadeDelay = this.floatingToolbarFadeDelay;

				this.ForceExitEditMode( );

				try
				{
					this.customizing = true;

					this.RefreshStatusBar( );

					for ( int i = 0; i < 4; i++ )
					{
						if ( null != this.dockAreas[ i ] )
							this.dockAreas[ i ].OnBeginCustomizing( );
					}

					dockAreasInCustomizeMode = true;

					this.NotifyToolsOfCustomizeModeChange( );

					// Make sure that we're not capturing a toolbar.
					//
					this.toolbarWithCapture = null;

					// Make sure that no active tool is set after we close the dialog.
					//
					this.InternalSetActiveTool( null, true, true );

					// Invalidate everything
					this.DirtyChildElements();

					this.customizeDialog.StartPosition = FormStartPosition.CenterParent;
					BeforeDisplayCustomizeDialogEventArgs e = new BeforeDisplayCustomizeDialogEventArgs( this.customizeDialog );
					this.FireEvent( ToolbarEventIds.BeforeDisplayCustomizeDialog, e );

					if ( !e.Cancel )
					{
						try
						{
                            // Hooking the activation changes may fail in a partially trusted environment.
                            //
                            try
                            {
                                SecurityPermission permission = new SecurityPermission(SecurityPermissionFlag.UnmanagedCode);
                                permission.Assert();						

                                DropDownManager.ActivationChanged += new Infragistics.Win.UltraWinToolbars.DropDownManager.ActivationChangedEventHandler(this.OnActivationChanged);

                                CodeAccessPermission.RevertAssert();
                            }
                            catch 
                            {
                            }

							#region Mouse Hook

							MouseHook += new UltraToolbarsManager.MouseHookEventHandler(this.OnMouseHookMessageReceived);

							#endregion // Mouse Hook

							// Check to see if designer host's UIService service is available and if so use that to show 
							// up the UI.
							// 
							System.Windows.Forms.Design.IUIService uiService 
								= this.GetService( typeof( System.Windows.Forms.Design.IUIService ) ) as System.Windows.Forms.Design.IUIService;

							if ( null != uiService )
								uiService.ShowDialog( this.customizeDialog );
							else
								this.customizeDialog.ShowDialog( this.FindContainer( ) );

							this.FireEvent( ToolbarEventIds.AfterCustomizeDialogClosed, new EventArgs( ) );
						}
						finally
						{
                            DropDownManager.ActivationChanged -= new Infragistics.Win.UltraWinToolbars.DropDownManager.ActivationChangedEventHandler(this.OnActivationChanged);

							MouseHook -= new UltraToolbarsManager.MouseHookEventHandler(this.OnMouseHookMessageReceived);
						}
					}
				}
				finally
				{
					// Do this first thing so no editing functionality is enabled prematurely.
					// 
					this.customizing = false;
					this.toolBeingCustomized = null;
					this.menuItemBeingCustomized = null;

					this.customizeDialog = null;

					// Undo whatever we had done in the above.
					//
					if ( dockAreasInCustomizeMode )
					{
						for ( int i = 0; i < 4; i++ )
						{
							if ( null != this.dockAreas[ i ] )
								this.dockAreas[ i ].OnEndCustomizing( );
						}
					}

					this.NotifyToolsOfCustomizeModeChange( );
					// Close any open popup submenus.
					// 
					this.CloseAllOpenToolbarSubmenus( );
					// Invalidate everything
					this.DirtyChildElements();
					this.RefreshStatusBar( );
					
					if ( oldFloatingFadeDelay != this.floatingToolbarFadeDelay && ! this.DesignMode )
					{
						this.CheckFloatingToolbarFadeTimerState( );
						this.NotifyFloatingWindowsOfToolbarFadeTimerChange( );
					}
				}
			}
		}

		#endregion // Customize
		#region FromContainer

		/// <summary>
		/// Returns a reference to the toolbars manager that is managing the specified form (or container control).
		/// </summary>
		/// <param name="container">The Form or container control in which toolbars are bring managed.</param>
		/// <returns>Returns a reference to the toolbars manager that is managing the specified form or ontainer control.</returns>
		public static UltraToolbarsManager FromContainer(System.Windows.Forms.Control container)
		{
			if ( container != null && container.Controls.Count > 0 )
			{
				UltraToolbarsDockArea dockArea = null;

				foreach (Control control in container.Controls)
				{
					dockArea = control as UltraToolbarsDockArea;

					if ( dockArea != null && dockArea.ToolbarsManager != null && dockArea.ToolbarsManager.DockWithinContainer == container )
					{
						return dockArea.ToolbarsManager;
					}	
				}
			}

			return null;
		}

		#endregion // FromContainer
		#region FromForm

		/// <summary>
		/// Returns a reference to the toolbars manager that is managing the specified form.
		/// </summary>
		/// <param name="form">The Form object in which to search for any toolbar managers.</param>
		/// <returns>Returns a reference to the toolbars manager that is managing the specified form.</returns>
		public static UltraToolbarsManager FromForm(Form form)
		{
			return FromContainer(form);
		}

		#endregion // FromForm  
		#region GetCategories

		/// <summary>
		/// Gets a list of the categories that are associated with tools.
		/// </summary>
		/// <returns>Returns a list of the categories that are associated with tools.</returns>
		public string[] GetCategories()
		{
			ArrayList categoriesList = new ArrayList( this.Tools.Count );
			ToolsCollectionBase currentTools = this.Tools;

			while ( currentTools != null )
			{
				foreach ( ToolBase tool in currentTools )
				{
					// Do not return categories of tools that are hidden
					// by the mdi merge process and only consider tools with non-empty category.
					//
					if ( !tool.IsHiddenByMdiMerge && string.Empty != tool.CategoryResolved && !categoriesList.Contains( tool.CategoryResolved ) )
						categoriesList.Add( tool.CategoryResolved );
				}

				currentTools = currentTools != this.MergedTools ? this.MergedTools : null;
			}

			categoriesList.TrimToSize();

			return (string[])categoriesList.ToArray(typeof(string));
		}

		#endregion // GetCategories
		#region GetCategoryTools

		/// <summary>
		/// Returns a list of all the tools in the specified category.
		/// </summary>
		/// <param name="requestedCategory">>Returns a list of all the tools in the specified category.</param>
		/// <returns>Returns a list of all the tools in the specified category.</returns>
		public ToolBase[] GetCategoryTools( string requestedCategory )
		{
			ArrayList categoryToolsList = new ArrayList( this.Tools.Count );
			ToolsCollectionBase currentTools = this.Tools;

			while ( currentTools != null )
			{
				foreach ( ToolBase tool in currentTools )
				{
					// ------------------------------------------------------------------------------
					if ( !tool.IsHiddenByMdiMerge && null != tool.CategoryResolved && tool.CategoryResolved.Length > 0 && 
						tool.CategoryResolved.ToUpper(CultureInfo.CurrentCulture) == 
						requestedCategory.ToUpper(CultureInfo.CurrentCulture) )
						categoryToolsList.Add(tool);
					// ------------------------------------------------------------------------------
				}

				currentTools = currentTools != this.MergedTools ? this.MergedTools : null;
			}
			
			categoryToolsList.TrimToSize();

			return (ToolBase[])categoryToolsList.ToArray(typeof(ToolBase));
		}

		#endregion // GetCategoryTools
        #region GetDockHeight

        /// <summary>
        /// Returns the height of the specified area docked within the container.
        /// </summary>
        /// <param name="dockArea">The specified area to return the height of.</param>
        /// <returns>Returns the height of the dock area.</returns>
        public int GetDockHeight(DockedPosition dockArea)
        {
            if (dockArea == DockedPosition.Floating)
                throw new ArgumentException(SR.GetString("LE_V2_Exception_105"));

            // Return the height of the specified dock area
            //
            Control dock = this.dockAreas[(int)dockArea];
            Debug.Assert(dock != null, "GetDockHeight: dockArea not set!");
            
            return dock.Height;
        }

        #endregion // GetDockHeight
        #region GetDockWidth
        /// <summary>
        /// Returns the width of the specified area docked within the container.
        /// </summary>
        /// <param name="dockArea">The specified area to return the width of.</param>
        /// <returns>Returns the width of the dock area.</returns>
        public int GetDockWidth(DockedPosition dockArea)
        {
            if (dockArea == DockedPosition.Floating)
                throw new ArgumentException(SR.GetString("LE_V2_Exception_106"));

            // Return the width of the specified dock area
            //
            Control dock = this.dockAreas[(int)dockArea];
            Debug.Assert(dock != null, "GetDockWidth: dockArea not set!");
            
            return dock.Width;
        }

        #endregion //GetDockWidth
		#region GetToolThatContainsControl

		/// <summary>
		/// Gets the tool object from one of its tool instances (such as UltraCombo, UltraTextEditor) that contains the specified control. 
		/// </summary>
		/// <param name="containedControl">The contained control for which to return the containing tool.</param>
		/// <returns>The tool from which the specified control is hosted. Note that control may be a part of one of the tool's instances.</returns>
		public ToolBase GetToolThatContainsControl( System.Windows.Forms.Control containedControl )
		{
			if ( null == containedControl )
				throw new ArgumentNullException( SR.GetString( "LER_Exception_13" ) );
						
			ToolBase retTool = null;

			if ( null != this.MdiParentManager && this.IsMdiMerged )
				retTool = this.MdiParentManager.GetToolThatContainsControl( containedControl );

			if ( null != retTool )
				return retTool;

			retTool = this.Tools.GetToolThatContainsControl( containedControl );

			if ( null != retTool )
				return retTool;

			if ( null != this.mergedTools )
				return this.mergedTools.GetToolThatContainsControl( containedControl );
			
			return null;
		}

		#endregion // GetToolThatContainsControl
        #region Load

        /// <summary>
        /// Loads the tools, toolbars, and menus from a stream containing a serialized binary set.
        /// </summary>
        /// <remarks>
        /// <p class="body">This method deserializes a set of tools, toolbars, or menus from an incoming stream and then merges that information into different collections.</p>
        /// </remarks>
        public void LoadFromBinary(Stream stream)
        {
            LoadHelper(stream, true);
        }

		
		/// <summary>
		/// Loads the tools, toolbars, and menus from a stream containing a serialized XML set.
		/// </summary>
		/// <remarks>
		/// <p class="body">This method deserializes a set of tools, toolbars, or menus from an incoming stream and then merges that information into different collections.</p>
		/// </remarks>
		public void LoadFromXml(Stream stream)
		{
			LoadHelper(stream, false);
		}

		#endregion // Load
		#region RegisterCustomToolType

        /// <summary>
        /// Registers a custom tool type.
        /// </summary>
        /// <param name="toolProvider">An IToolProvider implementation that can create instances of tools of the specified type.</param>
        /// <param name="toolID">The guid that should be associated with the provided type.</param>
        /// <param name="customizerDisplayName">The name to be displayed in the tool customization dialog. Cannot be set to null or an empty string.</param>
        /// <param name="instanceNameBase">The default name to assign to new instances of the tool. Cannot be set to null or an empty string.</param>
        /// <returns>A boolean value that determines the success of the operation.</returns>
        /// <remarks>Custom tool classes must derive from ToolBase.</remarks>
        public static bool RegisterCustomToolType(IToolProvider toolProvider, Guid toolID, string customizerDisplayName, string instanceNameBase)
        {
            return UltraToolbarsManager.RegisterToolType( toolProvider, toolID, customizerDisplayName, instanceNameBase, true );
        }

        #endregion // RegisterCustomToolType
		#region ResetState

        /// <summary>
        /// Restores a tool bar to its default state.
        /// </summary>
		public void ResetState() 
		{			
			// Clear out any tool usage data in each tool.
			this.ResetUsageData();

			object [ ] allToolbars = this.Toolbars.All;
			
			// Reset the dimensions and visibility properties in the
			// toolbars and its tools.
			//
			foreach ( UltraToolbar toolbar in allToolbars )
			{
				if ( !toolbar.IsStockToolbar) 
				{
					this.Toolbars.Remove( toolbar ); 
				} 
				else 
				{					 
					toolbar.Tools.ResetCustomizations();
				} 
			}

			foreach ( ToolBase tool in this.Tools )
			{
				tool.ResetState();

				foreach ( ToolBase instance in tool.SharedProps.ToolInstances ) 
				{
					instance.ResetState();
				} 
			}
			
			// Redraw the tool bars with the reset tool bars.
			this.DirtyAllElements();

		} // ResetState
		#endregion // ResetState
		#region ResetToolbarsAndTools

		/// <summary>
		/// Restores a tool bar to its default state.
		/// </summary>
		[EditorBrowsable(EditorBrowsableState.Never) ]
        [Obsolete("The 'ResetToolbarsAndTools' method has been deprecated. Use the 'ResetState' method instead.", false)]
		public void ResetToolbarsAndTools() 
		{			
			// Call the new method.
			this.ResetState();
		} // ResetToolbarsAndTools

		#endregion // ResetToolbarsAndTools
		#region ResetUsageData

		/// <summary>
		/// Resets the usage data for all tools.
		/// </summary>
		public void ResetUsageData() 
		{
			// Clear out any tool usage data in the TOOL and its instances.
			foreach ( ToolBase tool in this.Tools ) 
			{
				tool.ResetClickCount();

				foreach ( ToolBase instance in tool.SharedProps.ToolInstances ) 
				{
					instance.ResetClickCount();
					instance.CustomizedRecentlyUsed = DefaultableBoolean.Default;
				}
			}
		} // ResetUsageData

		#endregion // ResetUsageData
		#region SaveAsBinary

        /// <summary>
        /// Saves the tools, toolbars, and menus to a stream.
        /// </summary>
        public void SaveAsBinary(Stream stream, bool saveCustomizations)
        {
            SaveHelper(stream, true, saveCustomizations);
        }
		
		/// <summary>
		/// Saves the tools, toolbars, and menus to a stream.
		/// </summary>
		public void SaveAsXml(Stream stream, bool saveCustomizations)
		{
			SaveHelper(stream, false, saveCustomizations);
		}

		#endregion // SaveAsBinary
		#region ShowPopup

		/// <summary>
		/// Shows the specified popup tool with its context menu dodwn at the mouse cursor postion.
		/// </summary>
		/// <param name="popupToolKey">Key of the popup tool to be displayed.</param>
		public void ShowPopup( string popupToolKey )
		{
			this.ShowPopup( popupToolKey, Control.MousePosition, (Control)null );
		}

		/// <summary>
		/// Shows the specified popup tool with its context menu dodwn at the specified location.
		/// </summary>
		/// <param name="popupToolKey">Key of the popup tool to be displayed.</param>
		/// <param name="screenPoint">The window-relative point for the root of the popup.</param>
		public void ShowPopup( string popupToolKey, Point screenPoint )
		{
			this.ShowPopup( popupToolKey, screenPoint, (Control)null );
		}

		/// <summary>
		/// Shows the specified popup tool with its context menu dodwn at the mouse cursor postion.
		/// </summary>
		/// <param name="popupToolKey">Key of the popup tool to be displayed.</param>
		/// <param name="owner">Owner control of the popup.</param>
		public void ShowPopup( string popupToolKey, Control owner )
		{
			this.ShowPopup( popupToolKey, owner,  Control.MousePosition );
		}

		/// <summary>
		/// Shows the specified popup tool with its context menu dodwn at the specified location.
		/// </summary>
		/// <param name="popupToolKey">Key of the popup tool to be displayed.</param>
		/// <param name="owner">Owner control of the popup.</param>
		/// <param name="screenPoint">The window-relative point for the root of the popup.</param>
		public void ShowPopup( string popupToolKey, Control owner, Point screenPoint )
		{
			this.ShowPopup( popupToolKey, screenPoint, null, Rectangle.Empty, DropDownPosition.Below, owner );
		}

		/// <summary>
		/// Shows the specified popup tool with its context menu dodwn at the mouse cursor postion.
		/// </summary>
		/// <param name="popupToolKey">Key of the popup tool to be displayed.</param>
		/// <param name="screenPoint">The window-relative point for the root of the popup.</param>
		/// <param name="sourceControl">Source control.</param>
		public void ShowPopup( string popupToolKey, Point screenPoint, Control sourceControl )
		{
			this.ShowPopup( popupToolKey, screenPoint, sourceControl, Rectangle.Empty, DropDownPosition.Below, null );
		}
		
		/// <summary>
		/// Shows the popup tool with its context menu attached.
		/// </summary>
		/// <param name="popupTool">Popup tool to display.</param>
		/// <param name="screenPoint">The window-relative point for the root of the popup. </param>
		/// <param name="exclusionRect">The rectangle excluded from placement and positioning.</param>
		/// <param name="dropdownPosition">The position of the popup relative to the exclusion rectangle.</param>
		/// <param name="sourceControl">Souce control.</param>
		/// <param name="owner">Owner control.</param>
		internal void ShowPopupHelper( PopupToolBase popupTool, Point screenPoint, Rectangle exclusionRect, DropDownPosition dropdownPosition, Control sourceControl, Control owner )
		{
			ShowPopupHelper( popupTool, screenPoint, exclusionRect, dropdownPosition, sourceControl, owner, false );
		}

		internal void ShowPopupHelper( PopupToolBase popupTool, Point screenPoint, Rectangle exclusionRect, DropDownPosition dropdownPosition, Control sourceControl, Control owner, bool alignRight )
		{
			// Reset the toolbar capture because we are about to show the popup
			this.toolbarWithCapture = null;

			// Force exit from the edit mode if any
			this.ForceExitEditMode( );

			// Make sure we deactivate any active tools in the toolbars
			this.InternalSetActiveTool(null, false, true);

			// ---------------------------------------------------------------------
			if ( null == owner )
			{
				if ( null != this.MdiParentManager && this.IsMdiMerged )
					owner = this.MdiParentManager.DockWithinContainer;
				else
					owner = this.DockWithinContainer;

				if ( null == owner )
					owner = sourceControl;

				if ( null == owner )
					throw new InvalidOperationException( SR.GetString( "LE_V2_Exception_120" ) );
			}
			// ---------------------------------------------------------------------

			Rectangle exclusionRectResolved = exclusionRect.IsEmpty ? 
				new Rectangle( screenPoint.X - 1, screenPoint.Y - 1, 1, 1 ) : exclusionRect;
			popupTool.DropDown( owner, screenPoint, exclusionRectResolved, dropdownPosition,
				false, false, alignRight, true, sourceControl ); 
		}

		/// <summary>
		/// Shows the specified popup tool with its context menu attached.
		/// </summary>
		/// <param name="popupToolKey">Key of the popup tool to be displayed.</param>
		/// <param name="screenPoint">The window-relative point for the root of the popup.</param>
		/// <param name="sourceControl">Souce control.</param>
		/// <param name="exclusionRect">The rectangle excluded from placement and positioning.</param>
		/// <param name="dropdownPosition">The position of the popup relative to the exclusion rectangle.</param>
		public void ShowPopup( string popupToolKey, Point screenPoint, Control sourceControl, Rectangle exclusionRect, DropDownPosition dropdownPosition )
		{
			this.ShowPopup( popupToolKey, screenPoint, sourceControl, exclusionRect, dropdownPosition, (Control)null );
		}

		/// <summary>
		/// Shows the specified popup tool with its context menu attached.
		/// </summary>
		/// <param name="popupToolKey">Key of the popup tool to be displayed.</param>
		/// <param name="screenPoint">The window-relative point for the root of the popup.</param>
		/// <param name="sourceControl">Souce control.</param>
		/// <param name="exclusionRect">The rectangle excluded from placement and positioning.</param>
		/// <param name="dropdownPosition">The position of the popup relative to the exclusion rectangle.</param>
		/// <param name="owner">The owner control.</param>
		public void ShowPopup( string popupToolKey, Point screenPoint, Control sourceControl, Rectangle exclusionRect, DropDownPosition dropdownPosition, Control owner )
		{
			this.ShowPopup( popupToolKey, screenPoint, sourceControl, exclusionRect, dropdownPosition, owner, false );
		}

		/// <summary>
		/// Shows the specified popup tool with its context menu attached.
		/// </summary>
		/// <param name="popupToolKey">Key of the popup tool to be displayed.</param>
		/// <param name="screenPoint">The window-relative point for the root of the popup.</param>
		/// <param name="sourceControl">Souce control.</param>
		/// <param name="exclusionRect">The rectangle excluded from placement and positioning.</param>
		/// <param name="dropdownPosition">The position of the popup relative to the exclusion rectangle.</param>
		/// <param name="owner">The owner control.</param>
		/// <param name="alignRight">Whether right edges of the popup and the exclusion rectangle should be alligned when positioning the popup.</param>
		public void ShowPopup( string popupToolKey, Point screenPoint, Control sourceControl, 
			Rectangle exclusionRect, DropDownPosition dropdownPosition, Control owner, bool alignRight )
		{
			if ( null != this.MdiParentManager && this.IsMdiMerged )
			{
				this.MdiParentManager.ShowPopup( popupToolKey, screenPoint, sourceControl, exclusionRect, dropdownPosition, owner, alignRight );
				return;
			}

			ToolBase tool = null;
			int index = this.Tools.IndexOf( popupToolKey );
			if ( index >= 0 )
				tool = this.Tools[ index ];

			if ( null == tool || null == tool.PopupTool )
			{
				if ( null != this.mergedTools )
				{
					string keyLower = string.Intern( popupToolKey.ToLower(CultureInfo.CurrentCulture) );
					for ( int i = 0; i < this.mergedTools.Count; i++ )
					{
						ToolBase ttool = this.mergedTools[ i ];

						if ( object.ReferenceEquals( keyLower, ((IKeyedSubObjectEx)ttool).KeyLowercaseInterned ) && null != ttool.PopupTool )
						{
							tool = ttool;
							break;
						}
					}
				}
			}

			if ( null == tool )
				throw new ArgumentException( SR.GetString( "LER_Exception_11", popupToolKey ) );

			tool.AttachToUnderlyingTool( );

			PopupToolBase popupTool = tool.PopupTool;
			if ( null == popupTool )
				throw new ArgumentException( SR.GetString( "LER_Exception_12", popupToolKey ) );

			this.ShowPopupHelper( popupTool, screenPoint, exclusionRect, dropdownPosition, sourceControl, owner, alignRight );
		}
        #endregion //ShowPopup

		#region ShowToolbarListPopup
		/// <summary>
		/// Shows the toolbar list popup.
		/// </summary>
		/// <param name="screenPoint">The point to show the popup at</param>
		public void ShowToolbarListPopup(Point screenPoint)
		{
			// Let the mdi parent manager handle the popup so that any
			// tools associated with that toolbars manager are properly
			// shown in the toolbar list
			//
			if ( null != this.MdiParentManager && this.IsMdiMerged )
				this.MdiParentManager.ShowToolbarListPopup(screenPoint);
			else
			{
				if ( null != this.toolbarListMenuAgent && this.toolbarListMenuAgent.IsOpen )
					this.toolbarListMenuAgent.CloseDropDown( false );

				BeforeToolbarListDropdownEventArgs e = new BeforeToolbarListDropdownEventArgs( screenPoint );
                this.FireEvent(ToolbarEventIds.BeforeToolbarListDropdown, e);

				if (e.Cancel)
					return;

				// Close all popups before trying to display the toolbar list
				this.PopupManager.CloseAllPopups();

				// Force exit from the edit mode if any
				this.ForceExitEditMode();

				// Reset the toolbar capture because we are about to show the popup
				this.toolbarWithCapture = null;

				// Clear out the menu items before showing the popup. This is needed in case
				// the items haven't changed to keep the scroll position.
				//
				this.ToolbarListMenuAgent.MenuItems.Clear( );

				foreach (UltraToolbar toolbar in this.Toolbars)
				{
					if (toolbar.IsMainMenuBar == false &&
						toolbar.ShowInToolbarList &&
						toolbar.SettingsResolved.AllowHidingResolved &&
						!toolbar.IsHiddenByMdiMerge
						)
					{
						ToolbarListMenuItem tool = new ToolbarListMenuItem(toolbar);
						this.toolbarListMenuAgent.MenuItems.Add(tool);
					}
				}

				bool beginGroup = true;

				// Show the lock toolbar menu item.
				//
				if ( e.ShowLockToolbarsMenuItem )
				{
					this.toolbarListMenuAgent.MenuItems.Add( new LockToolbarsMenuItem( this.toolbarListMenuAgent, beginGroup ) );
					beginGroup = false;
				}

				if ( e.ShowCustomizeMenuItem )
				{
					CustomizeMenuItem customizeMenuItem = new CustomizeMenuItem( this.toolbarListMenuAgent, beginGroup );
					this.toolbarListMenuAgent.MenuItems.Add( customizeMenuItem );
				}

				// Display the toolbar list popup
				this.toolbarListMenuAgent.DropDown( this.DockWithinContainer,
					screenPoint,
					new Rectangle(screenPoint.X - 1, screenPoint.Y - 1, 1, 1),
					DropDownPosition.Below, false, true, false, true );

				// Unset the active tool after the popup closes
				if ( null != this.activeTool )
				{
					UIElement element = this.activeTool.UIElement;
					this.InternalSetActiveTool(null, false, true);

					if ( null != element )
					{
						ButtonToolUIElement buttonElement = element as ButtonToolUIElement;

						if ( null == buttonElement )
							buttonElement = element.GetDescendant( typeof( ButtonToolUIElement ) ) as ButtonToolUIElement;

						if ( null != buttonElement )
							buttonElement.ClearMouseOver();
					}
				}
			}
		}
		#endregion ShowToolbarListPopup

		#region ToolFromPoint
		/// <summary>
		/// Retrieves the tool from a specified position. 
		/// </summary>
		/// <param name="point">A Point expressed in screen coordinates identifying the point to return the tool from.</param>
		/// <returns>The tool at the specified position if there is a tool at that position; otherwise null.</returns>
		public ToolBase ToolFromPoint(Point point)
		{
			try
			{
				// Check first to see if the point is over one of the
				// dock areas
				ControlUIElementBase element = DockAreaElementFromScreenPoint(point);

				if (element != null)
				{
					// Safety check for a disposed handle
					Control ctl = element.Control;

					if (ctl == null || ctl.IsDisposed || ctl.Disposing) 
						return null;

					// convert the point to the dock area's client coords
					Point ptClient = ctl.PointToClient(point);

					UIElement childElement = element.ElementFromPoint(ptClient);

					object o = childElement.GetContext(typeof(ToolBase), true);

					return o as ToolBase;
				}
				else
				{
					ControlUIElementBase popupElement;
					Point ptClient;
					UIElement uiElement;

					foreach (PopupControlBase popup in PopupControls)
					{
						// skip popup control containers that contain dock areas.
						if (popup.Controls.Count == 1 &&
							popup.Controls[0].GetType() == typeof(UltraToolbarsDockArea))
							continue;

						popupElement = popup.ControlElement;

						if (popupElement != null)
						{
							// Safety check for a disposed handle
							Control ctl = popupElement.Control;

							if (ctl == null || ctl.IsDisposed || ctl.Disposing) 
								continue;

							// convert the point to the popup's client coords
							ptClient = ctl.PointToClient(point);

							uiElement = popupElement.ElementFromPoint(ptClient);

							// walk back up to find the menu item
							while (uiElement != null && uiElement.GetType() != typeof(PopupMenuItemUIElement))
								uiElement = uiElement.Parent;

							if (uiElement != null && uiElement.GetType() == typeof(PopupMenuItemUIElement))
								return ((PopupMenuItemUIElement)uiElement).MenuItem.Tool;
						}
					}
				}
			}
			catch
			{
				return null;
			}

			return null;		
		}
		#endregion // ToolFromPoint

		#region ToolbarFromPoint
		/// <summary>
		/// Retrieves the toolbar from a specified position. 
		/// </summary>
		/// <param name="point">A Point expressed in screen coordinates identifying the point to return the tool from.</param>
		/// <returns>The tool at the specified position if there is a tool at that position; otherwise null.</returns>
		public UltraToolbar ToolbarFromPoint( Point point )
		{
			try
			{
				ControlUIElementBase element = this.DockAreaElementFromScreenPoint(point);

				if ( null != element )
				{
					Control ctl = element.Control;
	
					if (ctl == null || ctl.IsDisposed || ctl.Disposing) 
						return null;

					// convert the point to the dock area's client coords
					Point ptClient = ctl.PointToClient(point);
					UIElement childElement = element.ElementFromPoint(ptClient);

					// walk back up to find the toolbar element
					while (childElement != null && childElement.GetType() != typeof(ToolbarUIElement))
						childElement = childElement.Parent;

					if (childElement != null && childElement.GetType() == typeof(ToolbarUIElement))
						return ((ToolbarUIElement)childElement).Toolbar;
				}
			}
			catch
			{
				return null;
			}

			return null;

		}
		#endregion // ToolbarFromPoint

		#region UIElementFromPoint
		/// <summary>
		/// Retrieves the UIElement from a specified position. 
		/// </summary>
		/// <param name="point">A Point expressed in screen coordinates identifying the point to return the element from.</param>
		/// <returns>The UIElement at the specified position if there is an element at that position; otherwise null.</returns>
		public UIElement UIElementFromPoint( Point point )
		{
			try
			{
				Control ctl;
				Point ptClient;

				// Check first to see if the point is over one of the
				// dock areas
				ControlUIElementBase element = this.DockAreaElementFromScreenPoint(point);

				if ( null != element )
				{
					// Safety check for a disposed handle
					ctl = element.Control;

					if (ctl != null && !ctl.IsDisposed && !ctl.Disposing) 
					{
						// convert the point to the dock area's client coords
						ptClient = ctl.PointToClient(point);

						return element.ElementFromPoint(ptClient);
					}
				}

				ControlUIElementBase popupElement;

				foreach (PopupControlBase popup in PopupControls)
				{
					popupElement = popup.ControlElement;

					if (popupElement != null)
					{
						// Safety check for a disposed handle
						ctl = popupElement.Control;

						if (ctl == null || ctl.IsDisposed || ctl.Disposing) 
							continue;

						// convert the point to the popup's client coords
						ptClient = ctl.PointToClient(point);

						UIElement hitElement = popupElement.ElementFromPoint(ptClient);

						if (hitElement != null)
							return hitElement;
					}
				}
			}
			catch
			{
				return null;
			}

			return null;		
		}
		#endregion // UIElementFromPoint

		#region UnRegisterCustomToolType
		
		/// <summary>
		/// Unregisters the tool type provider associated with the specified type.
		/// </summary>
		/// <param name="toolID">The Guid of the type to unregister.</param>
		/// <returns>A boolean value determining the success of the method.</returns>
		public static bool UnRegisterCustomToolType( Guid toolID )
		{
			if ( !UltraToolbarsManager.ToolTypes.Contains( toolID ) )
				return false;

			// Due to other exceptions, an exception
			// may be thrown for our lock monitor
			try
			{
				Monitor.Enter( UltraToolbarsManager.ToolTypes );

				try
				{
					UltraToolbarsManager.ToolTypes.Remove( toolID );
				}
				finally
				{
					Monitor.Exit( UltraToolbarsManager.ToolTypes );
				}
			}
			catch ( Exception e )
			{
				// If we are not at design time, then
				// don't throw the exception, otherwise
				// throw it.
				//
				if ( Application.ExecutablePath == String.Empty )
					throw e;
				else
					return false;
			}
			return true;
		}

		#endregion // UnRegisterCustomToolType
        #endregion // Public Methods

        #region Internal Methods
        internal void ActivateForm()
		{
			Form form = FindForm();
			if ( form == null )
				return;

            try
            {
                // Assert the permission so activating the form works in a partially trusted environment.
                //
                UIPermission permission = new UIPermission(UIPermissionWindow.SafeTopLevelWindows);
                permission.Assert();
            
                form.Activate();
            }
            catch {}
		}

		internal void AddToolbarToDockArea(UltraToolbar toolbar)
		{
			// There's no point in adding the toolbar if we were unable
			// to set it up to dock within a container.
			//
			if ( this.DesignMode && null == this.dockWithinContainer )
			{
				// there's still may be some areas - clear them out
				if ( null != this.dockAreas[ 0 ] ||
					null != this.dockAreas[ 1 ] ||
					null != this.dockAreas[ 2 ] ||
					null != this.dockAreas[ 3 ] )
					this.DestroyDockingAreas();

				return;
			}

			if (toolbar.DockedPosition == DockedPosition.Floating)
			{
				// Reset the docked position and docked row so we make sure we don't
				// loose the floating position. This can happen for example when
				// deserilization loads the the values for these properties after
				// the floating position is set.
				//
				toolbar.ResetToolDockedSettings( );

				if ( this.IsToolbarBeingDragged( toolbar ) && null != this.floatingWindowBeingDragged )
				{
					this.floatingWindowBeingDragged.DockArea.ReparentContainedControls( toolbar, true );

					this.floatingWindowBeingDragged.ShowNoActivate( );	
				}
				else
				{
					FloatingToolbarWindowBase floatingWindow = GetFloatingWindow( toolbar );

					// Check to see if the window already exists
					// 
					if ( floatingWindow == null )
					{
						// Create a new floating toolbar window
						//
						floatingWindow = CreateFloatingToolbarWindow( toolbar );

						if ( floatingWindow != null )
						{
							// Attach to the closed and disposed events of the window
							//
							floatingWindow.Closed += new EventHandler( this.OnFloatingWindowClosed );

							floatingWindow.Disposed += new EventHandler( this.OnFloatingWindowDisposed );

							// Add the window to this manager's FloatingWindows collection
							//
							FloatingWindows.Add( floatingWindow );

							// Call the toolbar dock area window's AddToolbar method
							//
							floatingWindow.DockArea.AddToolbar(toolbar, 0, 0);

							if ( this.IsToolbarBeingDragged( toolbar  ) )
							{
								this.floatingWindowBeingDragged = floatingWindow;
							}

							// Show the window
							//
							floatingWindow.ShowNoActivate();
						}
					}
				}
			}
			else
			{
				// Get the dock area for the current docked position
				int dockAreaIndex = (int)toolbar.DockedPosition;

				// Make sure we don't add toolbars to the dock areas before they are done
				// loading or while initializing, so toolbars don't get un-docked on startup.
				//
				if ( this.dockAreaToolbarsInitialized
					&& null != this.dockAreas[dockAreaIndex] && !this.initializing 
					)
				{
					// Call the toolbar dock area's AddToolbar method
					//
					RowCol rc = this.dockAreas[dockAreaIndex].AddToolbar(toolbar, toolbar.DockedRow, toolbar.DockedColumn);
					
					toolbar.InternalSetDockedRow(rc.Row);
					toolbar.InternalSetDockedColumn(rc.Col);
				}
			}
		}

		internal bool CanControlBeDockWithinContainer( object controlCandidate, bool allowNullControl )
		{
			if ( null == controlCandidate )
				return allowNullControl;

			if ( !( controlCandidate is Control ) )
				return false;

			// Control cannot be docking area.
			if ( controlCandidate is Infragistics.Win.UltraWinDock.IDockingArea )
				return false;

			// Control must be a container control
			//
			if ( !( controlCandidate is IContainerControl ) &&
				!( controlCandidate is ScrollableControl ) )
				return false;

			// The DockWithinContainer cannot be a container that is managed by another manager
			//
			IDesignerHost host = this.DesignerHost;
			if (host != null && !host.Loading && host.Container != null)
			{
				for ( int i = 0; i < host.Container.Components.Count; i++ )
				{
					UltraToolbarsManager manager = host.Container.Components[ i ] as UltraToolbarsManager;
					if ( null != manager && this != manager &&
						manager.DockWithinContainer == controlCandidate )
						return false;
				}
			}

			return true;
		}

		internal void CheckActiveForm()
		{
			try
			{
				if (this.IsFormActive == false)
				{

				// Force exit from the edit mode if any
				ForceExitEditMode();

				// make sure popups are closed
				this.PopupManager.CloseAllPopups();

				
				ShowFloatingWindows(false);

				// Reset the toolbar capture because we are deactivating
				//
				this.ToolbarWithCapture = null;

				// If the active tool is not null then call the method
				// to set the active tool to null
				if ( null != this.activeTool )
					this.InternalSetActiveTool(null, false, false);
				}
			}
			catch ( Exception )
			{
			}

		}

		internal void CheckFloatingToolbarFadeTimerState()
		{
			if ( this.IsDesignMode || !this.Initialized ||
				null != this.mdiParentManager ||
				this.Customizing ||
				this.floatingToolbarFadeDelay < 1 ||
				!this.IsFormActive )
			{
				this.FloatingToolbarFadeTimer.Enabled = false;
				this.NotifyFloatingWindowsOfToolbarFadeTimerChange( );
			}
			else
			{
				this.FloatingToolbarFadeTimer.Enabled = true;
			}               
		}

		internal void CloseAllOpenToolbarSubmenus( )
		{
			foreach ( UltraToolbar toolbar in this.Toolbars )
			{
				toolbar.CloseOpenSubmenuTools( null );
			}
		}
		internal bool CustomizingTool(ToolBase tool)
		{
			return this.Customizing && null != this.ToolBeingCustomized && this.ToolBeingCustomized.Equals( tool );
		}

		internal static Color DarkenColor(Color color)
		{
			return DarkenColor(color, 5);
		}

		internal static Color DarkenColor(Color color, int amount)
		{
			return Color.FromArgb(
				color.A,
				Math.Max(color.R - amount, 0),
				Math.Max(color.G - amount, 0),
				Math.Max(color.B - amount, 0));
		}

		internal void DirtyAllElements()
		{
			this.DirtyChildElements();
		}

		internal void DisplayToolTip(ToolBase tool)
		{
			StringBuilder toolTipString = new StringBuilder();

			toolTipString.Append( tool.ToolTipTextResolved );

			if ( this.ShowShortcutsInToolTips && tool.SharedProps.ShortcutString.Length > 0 )
			{
				toolTipString.Append( " (" );
				toolTipString.Append( tool.SharedProps.ShortcutString );
				toolTipString.Append( ")" );
			}

			if ( toolTipString.Length == 0 )
				return;
			
			this.DisplayToolTip(toolTipString.ToString());
		}

		internal void DisplayToolTip(string text)
		{
			if ( ShowToolTips == false  )
			{
				return;
			}

			if ( text.Length == 0 )
			{
				return;
			}

			// Don't show tool tip if there's an ToolBeingEdited.
			//
			if ( null != this.ToolBeingEdited )
			{
				return;
			}

			string inputText = text;
			inputText.Trim();

			// A text without any spaces gets a right margin of 1.
			//
			if ( text.IndexOf(" " ) < 0 && !text.EndsWith(" ") )
			{
				this.ToolTip.RightMargin = 1;
			}
			else
			{
				this.ToolTip.RightMargin = 0;
			}

			this.ToolTip.ToolTipText = text;        

			this.ToolTip.BackColor = SystemColors.Info;
			this.ToolTip.ForeColor = SystemColors.InfoText;

			this.ToolTip.InitialDelay = 0;
			this.ToolTip.AutoPopDelay = 0;
			this.ToolTip.BorderStyle = ToolTipBorderStyle.FixedSingle;

			Font font = new Font("Tahoma", 8);
			this.ToolTip.Font = font;
			font.Dispose();

			// Try catch up around the set owner as apparently the owner can be set only
			// once for the tool tip component.
			//
			try
			{
				this.ToolTip.Owner = this.DockWithinContainer.FindForm();
			}
			catch { }

			// show the tool tip about 20 pixels below the tool
            Point point = Cursor.Position;
            point.Offset(0, 20);

            this.ToolTip.Show(point);
		}
		internal void DockAreaInitialized(UltraToolbarsDockArea dockArea)
		{
			if (dockArea.DockedPosition != DockedPosition.Floating)
			{
				this.dockAreas[(int)dockArea.DockedPosition] = dockArea;

				if (this.Initializing == false)
					this.AddToolbarsToDockArea(dockArea.DockedPosition);
			}
			else
			{
				// If the manager isn't intialized yet create the cached collection
				// for the floating dock areas
				if ( !this.Initialized &&  null == this.cachedDockAreas)
					this.cachedDockAreas = new ArrayList();
			}
		}

        internal void DragToolCancelled()
        {
            if ( null != this.toolBeingDragged && null != this.toolDragPointInfo )
            {
                this.ToolDragPointInfo.DragCancelled = true;

                this.OnDragToolEnd();
            }
        }

		#endregion Internal Methods
    }
    #endregion // UltraToolbarsManager
}

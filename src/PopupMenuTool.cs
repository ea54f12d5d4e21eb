using System;
using System.ComponentModel;
using System.ComponentModel.Design.Serialization;
using System.Globalization;
using System.Reflection;
using System.Runtime.Serialization;
using Infragistics.Shared;
using Infragistics.Shared.Serialization;

namespace Infragistics.Win.UltraWinToolbars
{
    #region PopupMenuTool Class

    /// <summary>
    /// A simple tool that creates a popup when clicked
    /// </summary>
	[Serializable()]
	[TypeConverter( typeof(PopupMenuTool.PopupMenuToolConverter) )]
    public class PopupMenuTool : TearawayToolBase, System.Runtime.Serialization.ISerializable, IToolsCollectionOwner
    {
        #region Private variables

		// the version of the tool that corresponds to the menu being drop down, if it is shown
        private int dropDownToolsVersion;
		private ToolsCollection tools = null;
		private bool isMdiChildMenu = false;
		private bool isReplacedByMdiChildMenu = false;
        private MenuSettings serializedSettings = null; // Used during deserialization
		private bool initialized = false;

		internal static readonly int DEFAULT_SIDESTRIP_WIDTH = 24;
		internal static readonly int DEFAULT_SIDESTRIP_IMAGE_PADDING = 2;

        #endregion Private variables

        #region Constructor

        /// <summary>
        /// Constructor
        /// </summary>
        /// <param name="key">Key of the tool</param>
        public PopupMenuTool( string key ) : base( key )
        {
        }

		/// <summary>
		/// Constructor - called during deserialization
		/// </summary>
		/// <param name="info">Serialization info</param>
		/// <param name="context">Streaming context</param>
		protected PopupMenuTool( SerializationInfo info, StreamingContext context )
			: base( info, context )
		{

			#region Read the object data

			this.tools = null;
			this.isMdiChildMenu = false;
			this.isReplacedByMdiChildMenu = false;
			this.serializedSettings = null;
			this.initialized = false;

			// Iterate over the serialization info to get all
			// of the values that we need to deserialize
			//
			foreach ( SerializationEntry entry in info )
			{
				switch ( entry.Name )
				{
					case "IsMdiChildMenu":
						this.isMdiChildMenu = (bool)Utils.DeserializeProperty( entry, typeof( bool ), this.isMdiChildMenu );
						break;
					case "Settings":
						// Use serializedSettings and do this after settings has been
						// initialized in Initialize()
						this.serializedSettings = (MenuSettings)Utils.DeserializeProperty( entry, typeof( MenuSettings ), null );
						break;
					case "Tools":
						// Initialize the collection of child Tools
						this.tools = (ToolsCollection)Utils.DeserializeProperty( entry, typeof( ToolsCollection ), null );
						break;
				}
			}
			#endregion //Read the object data
		}

		#region ISerializable Members

		void System.Runtime.Serialization.ISerializable.GetObjectData( SerializationInfo info, StreamingContext context )
		{
			this.GetObjectData( info, context );
		}

		#endregion ISerializable Members

		#endregion Constructor

		#region Implementation of DesignerSerialization

		#region Settings

		/// <summary>
		/// Returns menu settings object for this instance of the tool.
		/// These settings are used to control the appearance and behavior
		/// of the tool when it is displayed on a toolbar.  When this property is accessed
		/// for the root instance of this control, it creates a new instance of
		/// of the Settings object if it has not already been created.
		/// </summary>
		[LocalizedDescription("LD_PopupMenuTool_P_Settings")]
		[LocalizedCategory("LC_Data")]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
		public MenuSettings Settings
		{
			get
			{
				// always use settings from the root tool since they are shared among all
				// instances of this tool.  If the root tool not been initialized (through
				// InitializeFrom), just get the settings from this instance
				if ( this.UnderlyingTool != null && this.UnderlyingTool != this )
				{
					return ((PopupMenuTool)this.UnderlyingTool).Settings;
				}

				return this.ExtraSharedProps.Settings;
			}
		}

		/// <summary>
		/// Returns true if Settings should be serialized.
		/// </summary>
		/// <returns>True if Settings should be serialized.</returns>
		protected bool ShouldSerializeSettings()
		{
			return 
				this.IsRootTool && this.ExtraSharedProps.HasSettings && 
				this.ExtraSharedProps.Settings.ShouldSerialize();
		}

		/// <summary>
		/// Resets Settings to its default setting
		/// </summary>
		[EditorBrowsable(EditorBrowsableState.Never)]
		public void ResetSettings()
		{
			if ( this.ExtraSharedProps.HasSettings )
				this.ExtraSharedProps.Settings.Reset();
		}

		#endregion Settings

		#region SettingsResolved

		/// <summary>
		/// Returns the resolved settings object for this instance of the tool.
		/// These settings are based on the properties set directly on this tool
		/// instance as well as optionally inheriting some of the appearance properties
		/// that were set on the toolbars manager-level 'menu settings' object.
		/// </summary>
		/// <remarks>
		/// <para>Note: You can set properties for this resolved settings object, but the properties will not be persisted as the resolved settings object is automatically created internally any time any of its properties are accessed.</para>
		/// </remarks>
		[Browsable( false )]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		public MenuSettingsResolved SettingsResolved
		{
			get 
			{
				// an mdi child menu uses the resolved settings
				// of its underlying tool
				if ( this.IsMdiChildMenu && this.UnderlyingTool != null )
					return ((PopupMenuTool)this.UnderlyingTool).SettingsResolved;

				return this.ExtraSharedProps.SettingsResolved;
			}
		}

		#endregion SettingsResolved

		#region Tools

		/// <summary>
		/// Returns the collection of tools that are displayed when the popup menu is displayed.
		/// </summary>
		[LocalizedDescription("LD_PopupMenuTool_P_Tools")]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
		[LocalizedCategory("LC_Data")]
		public ToolsCollection Tools
		{
			get
			{
				if ( this.tools == null )
				{
					// create the collection
					this.tools = new ToolsCollection( this );

					// hook into the SubObjectPropChange events so we can propagate
					// appropriate property notifications
					this.tools.SubObjectPropChanged += this.GetSubObjectPropChangeHandler();
				}

				return this.tools;
			}
		}
		/// <summary>
		/// Determines if the Tools property should be serialized.
		/// </summary>
		/// <returns>True if the Tools property should be serialized</returns>
		[EditorBrowsable(EditorBrowsableState.Advanced)]
		protected bool ShouldSerializeTools()
		{
			if ( this.IsRootTool && this.Tools != null && this.Tools.Count > 0 && !this.IsMdiChildMenu )
				return true;

			return false;
		}

		/// <summary>
		/// Resets Tools to its default setting
		/// </summary>
		[EditorBrowsable(EditorBrowsableState.Never)]
		public void ResetTools()
		{
			this.Tools.Clear();
		}

		#endregion Tools

		#region IsMdiChild

		internal bool IsMdiChildMenu
		{
			get
			{
				return isMdiChildMenu || this.IsReplacedByMdiChildMenu;
			}

			set
			{
				this.isMdiChildMenu = value;
			}
		}

		internal bool IsReplacedByMdiChildMenu
		{
			get
			{
				if ( this.IsRootTool )
					return this.isReplacedByMdiChildMenu;
				else
				{
					if (this.SharedProps.RootTool != null)
					{
						PopupMenuTool rootPmt = this.SharedProps.RootTool as PopupMenuTool;
						return rootPmt.isReplacedByMdiChildMenu;
					}
					else return this.isReplacedByMdiChildMenu;
				}		
			}
			set
			{
				isReplacedByMdiChildMenu = value;
			}
		}

		#endregion IsMdiChild

		#endregion Implementation of DesignerSerialization

		#region Overrides

		/// <summary>
		/// Resets <see cref="UltraToolbarsManager.Tools"/> properties which have been changed.
		/// </summary>
		public override void Reset()
		{
			base.Reset();

			this.ResetSettings();
			this.ResetTools();
		}

		#endregion Overrides

		#region Methods

		internal void ResetDropDownVersion()
		{
			// maintain a minumum dcv of -1 so we don't start with a dcv
			// of 0, making it look like nothing changed
			this.dropDownToolsVersion = -1;
		}

		internal void InternalSetTools(ToolsCollection tools)
		{
			if (this.tools != null)
				this.tools.SubObjectPropChanged -= this.GetSubObjectPropChangeHandler();

			this.tools = tools;
			this.tools.SubObjectPropChanged += this.GetSubObjectPropChangeHandler();
			
		}

		/// <summary>
		/// Determines if any other Tool is open on the same menu as this one
		/// </summary>
		/// <param name="excludeTool">The tool to skip when checking</param>
		/// <returns>True if any of the tools on the menu are open (ignoring this one),
		/// otherwise returns false.</returns>
		internal bool IsAnyOtherToolOnMenuActive( PopupMenuTool excludeTool )
		{
			foreach ( ToolBase tool in this.Tools )
			{
				if ( tool.Equals( excludeTool ) )
					continue;

				if ( tool is PopupMenuTool )
				{
					// Use the helper with a flag so we don't recheck the submenus.
					if ( ( (PopupMenuTool)tool ).GetDrawAsActiveHelper( false ) )
						return true;
				}
				else
				if ( tool.DrawAsActive )
					return true;
			}

			return false;
		}

		/// <summary>
		/// Hooks up the shared props for the sub tools and removes any tools not related to this menu.
		/// </summary>
		internal void HookupToolsSharedProps()
		{
			// If we have no manager, we can't get the shared props
			// for the tool so we'll just bail
			//
			if (this.ToolbarsManager==null)
				return;

			for ( int i = 0; i < this.Tools.Count; i++ )
			{
				ToolBase tool = this.Tools[i];

				ToolBase rootTool = this.ToolbarsManager.GetRootTool( tool );

				if ( rootTool != null )
				{
					tool.InternalSetSharedProps( rootTool.SharedProps );

					if (this.IsRootTool == false)
					{
						// Ensure that the matching tool on the root menu refers to the
						// same instance properties as the tool on this menu.
						PopupMenuTool rootPmt = this.SharedProps.RootTool as PopupMenuTool;

						if (rootPmt != null)
						{
							// Only do this when both tools share the same shared props
							// but have different instance props.
							if (rootPmt.Tools[i].SharedProps == tool.SharedProps &&
								rootPmt.Tools[i].InstanceProps != tool.InstanceProps)
							{
								// If the extra instance properties on the same tool in different PopupMenuTool
								// instances are different, instead of modifying one of the instance properties,
								// just share the same instance.
								//
								if (tool.InstanceProps != null &&
									tool.InstanceProps.ShouldSerialize() &&
									rootPmt.Tools[i].InstanceProps.ShouldSerialize() == false)
								{
									rootPmt.Tools[i].InternalSetInstanceProps(tool.InstanceProps);
								}
								else
								{
									tool.InternalSetInstanceProps(rootPmt.Tools[i].InstanceProps);
								}
							}
						}
					}
				}
				else
				{
					Tools.RemoveAt(i);
					--i;
				}
			}

			this.Tools.BumpVersion();
		}

		internal void RefreshDropDownIfToolsWereChanged()
		{
			if ( dropDownToolsVersion != this.Tools.Version )
			{
				RefreshDropDownContents();
				return;
			}
		}

		/// <summary>
		/// Called internally when data needs to be populated before the tool is displayed
		/// </summary>
		protected virtual void OnPopulate( )
		{

		}

		private void AddMenuItemsToAgent( MenuAgentBase menuAgent )
		{
			if ( null == menuAgent )
				return;

			// don't display the menu items for toolbar popup styles
			if ( this.SettingsResolved.PopupStyleResolved != PopupStyle.Menu )
				return;

			OnPopulate();

			menuAgent.MenuItems.Clear();

			for ( int i = 0; i < this.Tools.Count; i++ )
			{
				ToolBase tool = this.Tools[i];

				// create objects from all the standard tools
				if ( !tool.VisibleResolved )
					continue;

				MenuItemBase menuItem;

				// Get the underlying tool in case this is an instance of a mergeable tool
				if ( tool.UnderlyingTool != null &&
					tool.UnderlyingTool is ListTool && 
					!this.ToolbarsManager.Customizing )
				{
					ListTool lt = tool.UnderlyingTool as ListTool;

					// the MdiWindowListTool could have properties set to have 
					// its arrange icons, cascade, close, etc. showing so check for displaying
					// them here
					if ( tool.UnderlyingTool != null && tool.UnderlyingTool is MdiWindowListTool )
					{
						MdiWindowListTool winListTool = tool.UnderlyingTool as MdiWindowListTool;

						// make sure the lit of open windows are updated
						winListTool.RefreshWindowList();

						bool isTabbedMDI = this.ToolbarsManager.IsTabbedMdi;

						int addedWindowListItems = 0;

						// ArrangeIcons
						if ( !isTabbedMDI &&
							(winListTool.DisplayArrangeIconsCommand == MdiWindowListCommandDisplayStyle.DisplayOnMenu ||
							winListTool.DisplayArrangeIconsCommand == MdiWindowListCommandDisplayStyle.DisplayOnMenuAndDialog ) )
						{
							menuItem = new ListToolMenuItem( tool, ListToolMenuItem.ARRANGEICONS_ENTRY );
							
							((ListToolMenuItem)menuItem).ForceFirstInGroup = ( ( addedWindowListItems == 0 ) ? true : false );
							menuAgent.MenuItems.Add( menuItem );

							addedWindowListItems++;
						}

						// Cascade
						if ( !isTabbedMDI &&
							(winListTool.DisplayCascadeCommand == MdiWindowListCommandDisplayStyle.DisplayOnMenu ||
							winListTool.DisplayCascadeCommand == MdiWindowListCommandDisplayStyle.DisplayOnMenuAndDialog ) )
						{
							menuItem = new ListToolMenuItem( tool, ListToolMenuItem.CASCADE_ENTRY );
							
							((ListToolMenuItem)menuItem).ForceFirstInGroup = ( ( addedWindowListItems == 0 ) ? true : false );
							menuAgent.MenuItems.Add( menuItem );

							addedWindowListItems++;
						}

						// CloseWindows
						if ( winListTool.DisplayCloseWindowsCommand == MdiWindowListCommandDisplayStyle.DisplayOnMenu ||
							winListTool.DisplayCloseWindowsCommand == MdiWindowListCommandDisplayStyle.DisplayOnMenuAndDialog )
						{
							menuItem = new ListToolMenuItem( tool, ListToolMenuItem.CLOSEWINDOWS_ENTRY );
							
							((ListToolMenuItem)menuItem).ForceFirstInGroup = ( ( addedWindowListItems == 0 ) ? true : false );
							menuAgent.MenuItems.Add( menuItem );

							addedWindowListItems++;
						}

						// TileHorizontal
						if ( !isTabbedMDI &&
							(winListTool.DisplayTileHorizontalCommand == MdiWindowListCommandDisplayStyle.DisplayOnMenu ||
							winListTool.DisplayTileHorizontalCommand == MdiWindowListCommandDisplayStyle.DisplayOnMenuAndDialog ) )
						{
							menuItem = new ListToolMenuItem( tool, ListToolMenuItem.TILEHORIZONTAL_ENTRY );
							
							((ListToolMenuItem)menuItem).ForceFirstInGroup = ( ( addedWindowListItems == 0 ) ? true : false );
							menuAgent.MenuItems.Add( menuItem );

							addedWindowListItems++;
						}

						// TileVertical
						if ( !isTabbedMDI &&
							(winListTool.DisplayTileVerticalCommand == MdiWindowListCommandDisplayStyle.DisplayOnMenu ||
							winListTool.DisplayTileVerticalCommand == MdiWindowListCommandDisplayStyle.DisplayOnMenuAndDialog ) )
						{
							menuItem = new ListToolMenuItem( tool, ListToolMenuItem.TILEVERTICAL_ENTRY );
							
							((ListToolMenuItem)menuItem).ForceFirstInGroup = ( ( addedWindowListItems == 0 ) ? true : false );
							menuAgent.MenuItems.Add( menuItem );

							addedWindowListItems++;
						}

						// Minimize
						if ( !isTabbedMDI &&
							(winListTool.DisplayMinimizeCommand == MdiWindowListCommandDisplayStyle.DisplayOnMenu ||
							winListTool.DisplayMinimizeCommand == MdiWindowListCommandDisplayStyle.DisplayOnMenuAndDialog ) )
						{
							menuItem = new ListToolMenuItem( tool, ListToolMenuItem.MINIMIZE_ENTRY );
							
							((ListToolMenuItem)menuItem).ForceFirstInGroup = ( ( addedWindowListItems == 0 ) ? true : false );
							menuAgent.MenuItems.Add( menuItem );

							addedWindowListItems++;
						}
					}

					int maxItems = ( ( lt.MaxItemsToDisplay == 0 ) ? lt.ListToolItems.Count : lt.MaxItemsToDisplay );
					int max = System.Math.Min ( maxItems, lt.ListToolItems.Count );

					for ( int j = 0; j < max; j++ )
					{
						menuItem = new ListToolMenuItem( tool, j );
						menuAgent.MenuItems.Add( menuItem );
					}

					if ( lt.ListToolItems.Count > maxItems )
					{
						menuItem = new ListToolMenuItem( tool, ListToolMenuItem.MOREITEMS_ENTRY );
						menuAgent.MenuItems.Add( menuItem );
					}
				}
				else
				{
					menuItem = new ToolMenuItem( tool );
					menuAgent.MenuItems.Add( menuItem );
				}
			}

			// if none of the tools were visible - then we still need to create a dummy item
			if ( this.Tools.Count == 0 || menuAgent.MenuItems.Count == 0 )
			{
				EmptyMenuItem menuItem = new EmptyMenuItem( this );
				menuAgent.MenuItems.Add( menuItem );
			}


			// record the version
			dropDownToolsVersion = Tools.Version;
		}

		// When in a submenu, we want to determine active tool
		// state a little differently.
		//
		private bool GetDrawAsActiveHelper( bool checkOtherTools )
		{
			if ( !this.EnabledResolved )
				return false;

			// A popup tool should not draw as pressed/active if it is dropped
			// down on a toolbar as there will be some overlap with the toolbar itself.
			//
			if ( this.IsOpen && this.OwnerIsToolbar )
				return false;

			if ( this.IsActiveTool )
				return true;

			// If we're on a menu, we should draw the tool as active if
			// the menu it is being shown on is open.
			//
			if ( this.OwnerIsMenu && this.IsOpen )
			{
				// if another tool is active, return false. This one shouldn't be active
				if ( checkOtherTools && this.OwningMenu.IsAnyOtherToolOnMenuActive( this ) )
					return false;

				return true;
			}

			return false;
		}

		#endregion Methods

		#region Base Overrides

		#region CanSetDisplayStyle
		/// <summary>
		/// Returns true if a <see cref="ToolDisplayStyle"/> can be applied to the tool.
		/// </summary>
		[Browsable( false )]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		protected internal override bool CanSetDisplayStyle 
		{ 
			get 
			{ 
				return this.DropDownArrowStyleResolved == DropDownArrowStyle.Segmented;
			}
		}
		#endregion

		#region Clone
		/// <summary>
		/// Creates a clone of the <see cref="UltraWinToolbars.ToolBase"/> derived object
		/// </summary>
		/// <param name="cloneNewInstance">True if the clone should be a new instance of the tool</param>
		/// <returns>A clone of the <see cref="UltraWinToolbars.ToolBase"/> derived object</returns>
		protected internal override ToolBase Clone( bool cloneNewInstance )
		{
			PopupMenuTool newTool = new PopupMenuTool(this.Key);

			newTool.InitializeFrom(this, cloneNewInstance);

			return newTool;
		}
		#endregion Clone

		#region CreateMenuAgent
		/// <summary>
		/// Called internally when the popup menu tool needs a new <see cref="MenuAgentBase"/> derived object
		/// </summary>
		/// <returns>The new menu agent</returns>
		internal override MenuAgentBase CreateMenuAgent( )
		{
			MenuAgentBase menuAgent = new PopupMenuAgent( this );

			if ( this.SettingsResolved.PopupStyleResolved != PopupStyle.Toolbar )
				this.AddMenuItemsToAgent( menuAgent );

			return menuAgent;
		}
		#endregion CreateMenuAgent

		#region DefaultDropDownArrowStyle

		/// <summary>
		/// Returns the default drop down arrow style.
		/// </summary>
		protected override DropDownArrowStyle DefaultDropDownArrowStyle
		{
			get
			{
				return DropDownArrowStyle.Standard;
			}
		}

		#endregion DefaultDropDownArrowStyle

		#region DefaultInstanceDisplaysTextOnToolbars
		/// <summary>
		/// Returns the default value of <see cref="UltraWinToolbars.ToolBase.InstanceDisplaysTextOnToolbars"/>
		/// </summary>
		protected internal override bool DefaultInstanceDisplaysTextOnToolbars
		{
			get
			{
				return this.DropDownArrowStyleResolved != DropDownArrowStyle.Segmented;
			}
		}
		#endregion DefaultInstanceDisplaysTextOnToolbars

		#region DefaultInstanceDisplaysImageOnToolbars
		/// <summary>
		/// Returns the default value of <see cref="UltraWinToolbars.ToolBase.InstanceDisplaysImageOnToolbars"/>
		/// </summary>
		protected internal override bool DefaultInstanceDisplaysImageOnToolbars
		{
			get
			{
				return this.DropDownArrowStyleResolved == DropDownArrowStyle.Segmented;
			}
		}
		#endregion DefaultInstanceDisplaysImageOnToolbars

		#region DefaultMergeType

		/// <summary>
		/// Returns the default merge type, which is <see cref="MenuMergeType.MergeItems"/>
		/// </summary>
		protected internal override MenuMergeType DefaultMergeType
		{
			get
			{
				return MenuMergeType.MergeItems;
			}
		}
		#endregion DefaultMergeType

		#region DrawAsActive

		/// <summary>
		/// Returns true if the tool should be drawn as active (hot-tracked). 
		/// </summary>
		/// <remarks>
		/// <para class="body">If popup tool is on a toolbar and this popup tool is active but its drop-down is closed, the popup tool will draw as active.</para>
		/// <para class="body">If popup tool is on a toolbar and this popup tool is active and its drop-down is open, the popup tool will never draw as active.</para>
		/// <para class="body">If popup tool is on a menu and this popup tool's drop-down is open and at least one of the tools on the popup tool's drop-down is active (regardless if the popup tool's drop-down itself is closed), the popup tool will draw as active.</para>
		/// <para class="body">If popup tool is on a menu and this popup tool's drop-down is open and none of the tools on the popup tool's drop-down is active (regardless if the popup tool's drop-down itself is closed), the popup tool will not draw as active.</para>
		/// </remarks>
		protected internal override bool DrawAsActive 
		{ 
			get 
			{
				return GetDrawAsActiveHelper( true );
			}
		}
		#endregion DrawAsActive

		#region GetObjectData

		/// <summary>
		/// Called by the ISerializable interface to get the serializable data
		/// for the object.
		/// </summary>
		/// <param name="info">Serialization info</param>
		/// <param name="context">Streaming context</param>
		protected override void GetObjectData( SerializationInfo info, StreamingContext context )
		{
			base.GetObjectData( info, context );

			// If there are some properties we'll need to write to the
			// serialization stream
			//

			// Add a Settings serialization entry if needed
			if ( this.ShouldSerializeSettings() )
			{
				Utils.SerializeProperty( info, "Settings", this.Settings );
			}

			// Add a Tools serialization entry if needed
			if ( this.ShouldSerializeTools() )
			{
				Utils.SerializeProperty( info, "Tools", this.tools );
			}

			// Write out the isMdiChildMenu if it is true
			if ( this.isMdiChildMenu )
			{
				Utils.SerializeProperty( info, "IsMdiChildMenu", this.isMdiChildMenu );
			}
		}
		#endregion GetObjectData

		#region Initialize

		/// <summary>
		/// Called internally to initialize the tool after it has been added to a collection. Should not be called directly by the programmer.
		/// </summary>
		/// <param name="parentCollection">The <see cref="UltraWinToolbars.ToolbarBase"/> derived object to which the tool belongs.</param>
		protected internal override void Initialize( ToolsCollectionBase parentCollection )
		{

			base.Initialize( parentCollection );

			if ( this.tools != null && !this.initialized )
			{
				this.initialized = true;

				this.tools.Initialize( this );

				this.tools.SubObjectPropChanged
					+= base.SubObjectPropChangeHandler;

				this.tools.BumpVersion( );
			}

			// Check whether the tools property has been set, if so
			// then bump the counter...
			if ( this.tools != null && this.isMdiChildMenu )
				this.Tools.BumpVersion();

			// Restore the deserialized settings if there are any
			if ( this.serializedSettings != null )
			{
				this.ExtraSharedProps.settings = serializedSettings;

				this.ExtraSharedProps.settings.Initialize( this );

				this.ExtraSharedProps.settings.SubObjectPropChanged
					+= base.SubObjectPropChangeHandler;

				this.serializedSettings = null;
			}
		}

		#endregion Initialize

		#region InitializeFrom

		/// <summary>
		/// Called internally to initialize a tool from another tool - should not be called directly
		/// </summary>
		/// <param name="sourceTool">The source tool</param>
		/// <param name="cloneNewInstance">Whether to clone the object</param>
		protected internal override void InitializeFrom( ToolBase sourceTool, bool cloneNewInstance )
		{
			// This needs to be set before calling the base method
			//
			this.isMdiChildMenu = ((PopupMenuTool)sourceTool).isMdiChildMenu;

			base.InitializeFrom(sourceTool, cloneNewInstance);

			if ( !cloneNewInstance )
			{
				this.ExtraSharedProps.settings = ((PopupMenuTool)sourceTool).ExtraSharedProps.Settings;					

				PopupMenuTool popupMenuSource = sourceTool as PopupMenuTool;

				for ( int i=0; i < popupMenuSource.Tools.Count; i++ )
				{
					this.Tools.Add( popupMenuSource.Tools[i].Clone(true) );
				}
			}
		}
		#endregion InitializeFrom

		#region OnSubObjectPropChanged

		/// <summary>
		/// Invoked when one of the subobjects (e.g. Settings/Tools)
		/// notify of a change.
		/// </summary>
		/// <param name="propChange">Information about the property change</param>
		protected override void OnSubObjectPropChanged( PropChangeInfo propChange )
		{
			// It is important to note that since tools is now a property on the
			// tools which bubbles up from the toolbars, the source will be the toolbar
			// tools collection itself so we also need to check this.tools before
			// delegating the calls to the base

			// check the toolbars.settings
			if ( propChange.Source == this.ExtraSharedProps.Settings )
			{
				// get any changes to popup.style since if
				// that changed, the tool may need to be closed
				PropChangeInfo psInfo = propChange.FindPropId( PropertyIds.PopupStyle );

				if ( psInfo != null )
				{
					// we need to close any dropped down popup tool instances 
					// since they are dropped no more
					foreach ( ToolBase tool in this.SharedProps.ToolInstances )
					{
						PopupMenuTool pmt = tool as PopupMenuTool;

						if ( pmt != null )
							pmt.CloseDropDown();
					}
				}

				this.NotifyPropChange( PropertyIds.MenuSettings, propChange );
			}
			else
			{
				// check for changes on the child tools
				if ( propChange.Source == this.tools )
				{
					this.NotifyPropChange( PropertyIds.Tools, propChange );
				}
				else
				{
					//Delegate to base
					//
					base.OnSubObjectPropChanged(propChange);
				}
			}
		}
		#endregion OnSubObjectPropChanged

		#region RefreshDropDownContents

		/// <summary>
		/// Called when the drop down contents are changed
		/// </summary>
		protected internal override void RefreshDropDownContents( )
		{
			// Exceptions raised while refreshing the contents are ignored.
			//
			try
			{
				if ( this.SettingsResolved.PopupStyleResolved == PopupStyle.Menu )
				{
					this.MenuAgent.ReInitialize();
					this.AddMenuItemsToAgent( this.MenuAgent );

					if ( this.IsOpen )
					{
						this.MenuAgent.RecalculateDropdownSize();
						this.MenuAgent.PopupControl.ControlElement.DirtyChildElements( true );
						this.MenuAgent.PopupControl.Update( );
					}
				}
				else
				{
					if ( this.IsOpen )
					{
						PopupMenuAgent agent = this.MenuAgent as PopupMenuAgent;
						if ( agent != null )
						{
							this.MenuAgent.ReInitialize();
							agent.RefreshContentsForPopupStyleToolbar();
						}
					}
				}
			}
			catch // eat the exception
			{
			}
		}
		#endregion RefreshDropDownContents

		/// <summary>
		/// Fills the new tearaway toolbar with instances of the menu's tools.
		/// </summary>
		protected override void OnTearawayToolbarCreated( )
		{
			foreach ( ToolBase tool in this.Tools )
				this.TearawayToolbar.Tools.AddHelper( tool.CloneForMenuInstance( ), false, -1 );
		}

		#region ShouldDisplayToolTip

		/// <summary>
		/// Returns true if the a tooltip should be associated with this item, which is the case only when the drop down arrow is segmented
		/// </summary>
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        [Browsable(false)]
		public override bool ShouldDisplayToolTip
		{
			get
			{
				return this.DropDownArrowStyleResolved == DropDownArrowStyle.Segmented;
			}
		}

		#endregion ShouldDisplayToolTip

		#endregion Base Overrides

		#region IToolsCollectionOwner
		bool IToolsCollectionOwner.AllowDuplicateKeysInCollection( ToolsCollectionBase toolsCollection )
		{
			// Currently tools collection always allows duplicate keys
			return true;
		}

		bool IToolsCollectionOwner.AllowEmptyKeysInCollection( ToolsCollectionBase toolsCollection )
		{
			// Currently tools collection doesn't allow empty keys.
			return false;
		}

		bool IToolsCollectionOwner.CloneToolsWhenAddedToCollection( ToolsCollectionBase toolsCollection )
		{
			// We need to clone the tools added to the collection as they
			// are children and should have a reference back to their owner
			//
			return true;
		}

		PopupMenuTool.PopupMenuToolExtraSharedProps ExtraSharedProps
		{
			get
			{
				if ( this.GetExtraSharedProps( base.ExtraSharedPropsCount ) == null )
				{
					PopupMenuTool.PopupMenuToolExtraSharedProps value = new PopupMenuTool.PopupMenuToolExtraSharedProps( this );
					this.SetExtraSharedProps( value, base.ExtraSharedPropsCount );
				}

				return (PopupMenuTool.PopupMenuToolExtraSharedProps)this.GetExtraSharedProps( base.ExtraSharedPropsCount );
			}
		}

		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        [Browsable(false)]
		protected override int ExtraSharedPropsCount
		{
			get { return base.ExtraSharedPropsCount + 1; }
		}

		bool IToolsCollectionOwner.CollectionIsReadOnly( ToolsCollectionBase toolsCollection )
		{
			return false;
		}

		UltraToolbarsManager IToolsCollectionOwner.ToolbarsManager
		{
			get{ return this.ToolbarsManager; }
		}

		object IToolsCollectionOwner.Object
		{
			get{ return this; }
		}


		void IToolsCollectionOwner.OnToolAddedToCollection( ToolBase tool, ToolsCollectionBase toolsCollection )
		{
		}

		void IToolsCollectionOwner.OnToolRemovedFromCollection( ToolBase tool, ToolsCollectionBase toolsCollection )
		{
		}

		bool IToolsCollectionOwner.CanAddType( Type type, ToolsCollectionBase toolsCollection )
		{
			return type.IsSubclassOf( typeof( ToolBase ) );
		}
		#endregion IToolsCollectionOwner

		/// <summary>
		/// Converts a <see cref="PopupMenuTool"/> to an <see cref="InstanceDescriptor"/>
		/// </summary>
		/// <remarks>
		/// <p class="body">The instance descriptor creates a new instance using the constructor which accepts the tool key.</p>
		///</remarks>
		public class PopupMenuToolConverter : ExpandableObjectConverter
		{
			/// <summary>
			/// Returns true if the converter can convert to the specified type.
			/// </summary>
			public override bool CanConvertTo( ITypeDescriptorContext context, Type destinationType )
			{
				if ( destinationType == typeof( InstanceDescriptor ) )
					return true;

				return base.CanConvertTo( context, destinationType );
			}

			/// <summary>
			/// Converts the tool to the specified type.
			/// </summary>
			public override object ConvertTo( ITypeDescriptorContext context, CultureInfo culture, object value, Type destinationType )
			{
				if ( destinationType == typeof( InstanceDescriptor ) )
				{
					ConstructorInfo ctor = typeof( PopupMenuTool ).GetConstructor( new Type[] { typeof( string ) } );
					PopupMenuTool tool = (PopupMenuTool)value;

					return new InstanceDescriptor( ctor, new object[] { tool.Key }, false );
				}

				return base.ConvertTo( context, culture, value, destinationType );
			}
		}

		private class PopupMenuToolExtraSharedProps : SubObjectBase
		{
			private PopupMenuTool owningTool = null;
			internal MenuSettings settings = null;
			private MenuSettingsResolved settingsResolved = null;

			internal PopupMenuToolExtraSharedProps( PopupMenuTool owningTool )
			{
				this.owningTool = owningTool;
			}

			internal MenuSettings Settings
			{
				get
				{
					if ( this.settings == null )
					{
						this.settings = new MenuSettings( this.owningTool );
						this.settings.SubObjectPropChanged += this.owningTool.GetSubObjectPropChangeHandler();
					}

					return this.settings;
				}
			}

			internal bool HasSettings
			{
				get { return this.settings != null; }
			}

			internal MenuSettingsResolved SettingsResolved
			{
				get
				{
					if ( this.settingsResolved == null )
						this.settingsResolved = new MenuSettingsResolved( this.owningTool );

					return this.settingsResolved;
				}
			}
		}
    }

    #endregion PopupMenuTool Class
}

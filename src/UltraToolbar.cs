using System;
using System.Collections;
using System.ComponentModel;
using System.ComponentModel.Design.Serialization;
using System.Diagnostics;
using System.Drawing;
using System.Reflection;
using System.Runtime.Serialization;
using System.Runtime.Serialization.Formatters;
using System.Runtime.Serialization.Formatters.Binary;
using System.Security.Permissions;
using System.Windows.Forms;
using System.Text;	
using Infragistics.Shared;
using Infragistics.Shared.Serialization;
using Infragistics.Win;
using Infragistics.Win.Layout;
using Infragistics.Win.UltraWinToolbars;

namespace Infragistics.Win.UltraWinToolbars
{
	/// <summary>
	/// Toolbar
	/// </summary>
	[Serializable()]
	[TypeConverter(typeof(UltraToolbar.ToolbarConverter))]
	public partial class UltraToolbar : KeyedSubObjectBase, 
		ISerializable, 
		IToolsCollectionOwner
	{
        #region Private Vars

		private int dockedColumn = -1;
		private int dockedRow = -1;
		private int dockedColumnSnapShot = -1;
		private int dockedRowSnapShot = -1;
		private int targetPositionInDockedRowSnapShot = -1;
		private int targetPositionInDockedRow = 0;
		private Point floatingLocation = Point.Empty;
		private Size floatingSize = Size.Empty;
		private bool isMainMenuBar = false;
		private bool isStockToolbar = true;
		private bool showInToolbarList = true;
		private bool visible = true;
		private bool bumpedToolsOnly = false;
		private bool toolsHaveBeenBumped = false;
		private bool menuAnimationActive = true;
		private bool autoDropDownMode = false;
		private string text = String.Empty;
		private ToolsCollection tools = null;
		private UltraToolbar[] rootToolbars = null;
		private UltraToolbar mainRootToolbar = null;
		private ToolBase tearawayToolOwner = null;
		private QuickCustomizeTool quickCustomizeTool = null;
		private DockedPosition dockedPosition = DockedPosition.Top;
		private DockedPosition positionWhenLastDocked = DockedPosition.Floating;
		private int dockedColumnWhenLastDocked = -1;
		private int dockedRowWhenLastDocked = -1;
		private ToolbarSettings toolbarSettings = null;
		private ToolbarSettingsResolved toolbarSettingsResolved = null;
		private ToolbarType toolbarType = ToolbarType.Standard;

		private bool isHiddenByMdiMerge = false;
		private bool isMdiMergeToolbar = false;
		private UltraToolbar underlyingToolbar = null;
		
		private SystemActionTool closeWindowTool = null;
		private SystemActionTool restoreWindowTool = null;
		private SystemActionTool minimizeWindowTool = null;
		private bool initialDockPending = false;
		private bool inherited = false;

		private static Hashtable propertyMap = null;

		internal static readonly int GRABHANDLE_PADDING = 3;
		internal static readonly int GRABHANDLE_PADDING_AFTER = 4;
		internal static readonly int MORETOOLS_BUTTON_WIDTH = 10;
		internal static readonly int DEFAULT_TOOL_SPACING = 0;
		internal static readonly int VERTICAL_SEPARATOR_WIDTH = 6;
		internal static readonly int HORIZONTAL_SEPARATOR_HEIGHT = 5;
		// Between the close button and the minimize button add a small gap.
		//
		internal static readonly int CloseButtonExtraPadding = 2;

        #endregion Private Vars

		#region Constructors

		/// <summary>
		/// Constructor
		/// </summary>
		/// <param name="key">Unique collection key</param>
		public UltraToolbar( string key )
		{
			base.Key = key;
		}

		/// <summary>
		/// Constructor
		/// </summary>
		/// <param name="key">Unique collection key</param>
		///	<param name="isStockToolbar">Used to provide a few features that
		///	we want available that we don't want exposed to the public</param>
		internal UltraToolbar( string key, bool isStockToolbar )
		{
			base.Key = key;
			this.isStockToolbar = isStockToolbar;
		}

		internal UltraToolbar( string key, ToolBase tearawayToolOwner, ToolbarType toolbarType )
		{
			base.Key = key;
			this.tearawayToolOwner = tearawayToolOwner;
			this.dockedPosition = DockedPosition.Floating;
			this.visible = false;
			this.toolbarType = toolbarType;
		}

        
		internal UltraToolbar( UltraToolbar mainRootToolbar, UltraToolbar[] rootToolbars )
		{
			this.mainRootToolbar = mainRootToolbar;
			this.rootToolbars = rootToolbars;

			this.dockedPosition = DockedPosition.Floating;
            this.bumpedToolsOnly = true;
			this.toolbarType = ToolbarType.Popup;            

			foreach ( UltraToolbar rootToolbar in rootToolbars )
				foreach ( ToolBase tool in rootToolbar.Tools )
					if ( tool.BumpedFromToolbar && tool.IsVisible( false ) )
						this.Tools.AddHelper( tool.CloneForMenuInstance(), false, -1 );
		}
        #endregion Constructors



		#region Protected Constructors

        /// <summary>
        /// Called during deserialization to initialize the object with 
        /// the serialized data.
        /// </summary>
        /// <param name="info">SerializationInfo</param>
        /// <param name="context">StreamingContext</param>
		protected UltraToolbar( SerializationInfo info, StreamingContext context )
        {
            #region Deserialization

			// map the serialized property names to ids
			if (UltraToolbar.propertyMap == null)
			{
				Hashtable map = new Hashtable( 42, 0.5f ); 

				map.Add( "DockedColumn", 0 );
				map.Add( "DockedPosition", 1 );
				map.Add( "DockedColumnWhenLastDocked", 2 );
				map.Add( "DockedRow", 3 );
				map.Add( "DockedRowWhenLastDocked", 4 );
				map.Add( "FloatingLocation", 5 );
				map.Add( "FloatingSize", 6 );
				map.Add( "IsMainMenuBar", 7 );
				map.Add( "IsMdiMergeToolbar", 8 ); 
				map.Add( "IsStockToolbar", 9 );
				map.Add( "Key", 10 ); 
				map.Add( "PositionWhenLastDocked", 11 );
				map.Add( "Settings", 12 );
				map.Add( "ShowInToolbarList", 13 );
				map.Add( "Tag", 14 ); 
				map.Add( "TearawayToolOwner", 15 ); 
				map.Add( "Text", 16 );
				map.Add( "ToolbarType", 17 ); 
				map.Add( "Tools", 18 );   
				map.Add( "Visible", 19 ); 

				UltraToolbar.propertyMap = map;
			}

			
			#region Reset Members

			this.dockedColumn = -1;
			this.dockedRow = -1;
            this.dockedColumnSnapShot = -1;
            this.dockedRowSnapShot = -1;
            this.targetPositionInDockedRowSnapShot = -1;
			this.targetPositionInDockedRow = 0;
			this.floatingLocation = Point.Empty;
			this.floatingSize = Size.Empty;
			this.isMainMenuBar = false;
			this.isStockToolbar = true;
			this.showInToolbarList = true;
			this.visible = true;
			this.bumpedToolsOnly = false;
			this.toolsHaveBeenBumped = false;
			this.menuAnimationActive = true;
			this.autoDropDownMode = false;
			this.text = String.Empty;
			this.tools = null;
			this.rootToolbars = null;
			this.mainRootToolbar = null;
			this.tearawayToolOwner = null;
			this.quickCustomizeTool = null;
			this.dockedPosition = DockedPosition.Top;
			this.positionWhenLastDocked = DockedPosition.Floating;
			this.dockedColumnWhenLastDocked = -1;
			this.dockedRowWhenLastDocked = -1;
			this.toolbarSettings = null;
			this.toolbarSettingsResolved = null;
			this.toolbarType = ToolbarType.Standard;

			this.isHiddenByMdiMerge = false;
			this.isMdiMergeToolbar = false;
			this.underlyingToolbar = null;
	
			this.closeWindowTool = null;
			this.restoreWindowTool = null;
			this.minimizeWindowTool = null;
			this.initialDockPending = false;
            this.inherited = false;

			#endregion // Reset Members

			// Enumerate over the SerializationInfo, applying the changes to the object
			//
			SerializationInfoEnumerator e = info.GetEnumerator();

			while ( e.MoveNext() )
			{
				SerializationEntry entry = e.Current;

				if ( null == entry.Name )
					continue;

				object propertyId = UltraToolbar.propertyMap[entry.Name];

				if ( null == propertyId )
					continue;

				switch ( (int)propertyId )
				{
					case 0:
						this.dockedColumn = (int)Utils.DeserializeProperty( entry, typeof( int ), this.dockedColumn );
						break;
					case 1:
						this.dockedPosition = (DockedPosition)Utils.DeserializeProperty( entry, typeof( DockedPosition ), this.dockedPosition );
						break;
					case 2:
						this.dockedColumnWhenLastDocked = (int)Utils.DeserializeProperty( entry, typeof( int ), this.dockedColumnWhenLastDocked );
						break;
					case 3:
						this.dockedRow = (int)Utils.DeserializeProperty( entry, typeof( int ), this.dockedRow );
						break;
					case 4:
						this.dockedRowWhenLastDocked = (int)Utils.DeserializeProperty( entry, typeof( int ), this.dockedRowWhenLastDocked );
						break;
					case 5:
						this.floatingLocation = (Point)Utils.DeserializeProperty( entry, typeof( Point ), this.floatingLocation );
						break;
					case 6:
						this.floatingSize = (Size)Utils.DeserializeProperty( entry, typeof( Size ), this.floatingSize );
						break;
					case 7:
						this.isMainMenuBar = (bool)Utils.DeserializeProperty( entry, typeof( bool ), this.isMainMenuBar );
						break;
					case 8:
						this.isMdiMergeToolbar = (bool)Utils.DeserializeProperty( entry, typeof( bool ), this.isMdiMergeToolbar );
						break;
					case 9:
						this.isStockToolbar = (bool)Utils.DeserializeProperty( entry, typeof( bool ), this.isStockToolbar );
						break;
					case 10:
						this.Key = (string)Utils.DeserializeProperty( entry, typeof( string ), this.Key );
						break;
					case 11:
						this.positionWhenLastDocked = (DockedPosition)Utils.DeserializeProperty( entry, typeof( DockedPosition ), this.positionWhenLastDocked );
						break;
					case 12:
						this.toolbarSettings = (ToolbarSettings)Utils.DeserializeProperty( entry, typeof( ToolbarSettings ), null );
						break;
					case 13:
						this.showInToolbarList = (bool)Utils.DeserializeProperty( entry, typeof( bool ), this.showInToolbarList );
						break;
					case 14:
						base.DeserializeTag( entry );
						break;
					case 15:
						this.tearawayToolOwner = (ToolBase)Utils.DeserializeProperty( entry, typeof( ToolBase ), null );
						break;
					case 16:
						this.text = (string)Utils.DeserializeProperty( entry, typeof( string ), this.text );
						break;
					case 17:
						this.toolbarType = (ToolbarType)Utils.DeserializeProperty( entry, typeof( ToolbarType ), this.toolbarType );
						break;
					case 18:
						this.tools = (ToolsCollection)Utils.DeserializeProperty( entry, typeof( ToolsCollection ), null );
						break;
					case 19:
						this.visible = (bool)Utils.DeserializeProperty( entry, typeof( bool ), this.visible );
						break;                                                                           

					default:
						break;
				}
			}

			#endregion // Deserialization
		}
        #endregion // Protected Constructors

        #region ISerializable Members

		/// <summary>
		/// Method needed to implement ISerializable. For internal use only.
		/// </summary>
		/// <param name="info">SerializationInfo</param>
		/// <param name="context">StreamingContext</param>
		void System.Runtime.Serialization.ISerializable.GetObjectData( SerializationInfo info, StreamingContext context )
		{

			#region Serialization

			info.AssemblyName = "Infragistics.Win.UltraWinToolbars";

			// only serialize the properties that should be persisted
			if ( this.ShouldSerializeDockedColumn() )
				Utils.SerializeProperty( info, "DockedColumn", this.dockedColumn );

			if ( this.ShouldSerializeDockedPosition() )
				Utils.SerializeProperty( info, "DockedPosition", this.dockedPosition );
 
			if ( this.ShouldSerializeDockedRow() )
				Utils.SerializeProperty( info, "DockedRow", this.dockedRow );

			if ( this.ShouldSerializeFloatingLocation() )
				Utils.SerializeProperty( info, "FloatingLocation", this.floatingLocation );
 
			if ( this.ShouldSerializeFloatingSize() )
				Utils.SerializeProperty( info, "FloatingSize", this.floatingSize );
 
			if ( this.ShouldSerializeIsMainMenuBar() )
				Utils.SerializeProperty( info, "IsMainMenuBar", this.isMainMenuBar );

			if ( this.isMdiMergeToolbar )
				Utils.SerializeProperty( info, "IsMdiMergeToolbar", this.isMdiMergeToolbar );
        
			if ( !this.isStockToolbar )
                Utils.SerializeProperty( info, "IsStockToolbar", this.isStockToolbar );

			Utils.SerializeProperty( info, "Key", this.Key );
 
			if ( this.positionWhenLastDocked != DockedPosition.Floating )
			{
				Utils.SerializeProperty( info, "PositionWhenLastDocked", this.positionWhenLastDocked );
				Utils.SerializeProperty( info, "DockedRowWhenLastDocked", this.dockedRowWhenLastDocked );
				Utils.SerializeProperty( info, "DockedColumnWhenLastDocked", this.dockedColumnWhenLastDocked );
			}

			if ( this.ShouldSerializeSettings() )
				Utils.SerializeProperty( info, "Settings", this.toolbarSettings );

			if ( this.ShouldSerializeShowInToolbarList() )
				Utils.SerializeProperty( info, "ShowInToolbarList", this.showInToolbarList );

			if ( null != this.tearawayToolOwner )
				Utils.SerializeProperty( info, "TearawayToolOwner", this.tearawayToolOwner );

			if ( this.ShouldSerializeText() )
				Utils.SerializeProperty( info, "Text", this.text );

			if ( this.toolbarType != ToolbarType.Standard )
				Utils.SerializeProperty( info, "ToolbarType", this.toolbarType );

			if ( this.ShouldSerializeTools() )
				Utils.SerializeProperty( info, "Tools", this.tools );

			if ( this.ShouldSerializeVisible() )
				Utils.SerializeProperty( info, "Visible", this.visible ); 

			base.SerializeTag( info );

			#endregion // Serialization
		}
		#endregion // ISerializable Members

		#region Public properties

		/// <summary>
		/// Sets the column of the toolbar. Default is -1 which means add to the last
		/// column
		/// </summary>
		[
		LocalizedDescription("LD_UltraToolbar_P_DockedColumn")
		,LocalizedCategory("LC_Data")
		]
		public int DockedColumn
		{
			get
			{
				return this.dockedColumn;
			}
			set
			{
				if ( value != this.dockedColumn )
				{
					this.VerifyCanBeModified( );

					this.dockedColumn = value;

					if ( null != this.ToolbarsManager )
						this.Reposition( this.DockedPosition, this.DockedRow, this.DockedColumn );

					this.NotifyPropChange( PropertyIds.DockedColumn );
				}
			}
		}

		/// <summary>
		/// Returns a boolean value indicating whether the Column property should be persisted
		/// </summary>
		protected internal bool ShouldSerializeDockedColumn()
		{
			return ( -1 != this.DockedColumn );
		}

		/// <summary>
		/// Resets the DockedColumn property to its default value of -1
		/// </summary>
		[EditorBrowsable( EditorBrowsableState.Never )]
		public void ResetDockedColumn()
		{
			this.DockedColumn = -1;
		}

		/// <summary>
		/// Sets toolbars position. Default is DockedPosition.Top
		/// </summary>
		[
		LocalizedDescription("LD_UltraToolbar_P_DockedPosition")
		,LocalizedCategory("LC_Appearance")
		]
		public DockedPosition DockedPosition
		{
			get
			{
				return this.dockedPosition;
			}
			set
			{
				if ( value != this.dockedPosition )
				{
					this.VerifyCanBeModified( );

					// if the dockedPosition changes, close any open submenus
					//
					if ( null != this.ToolbarsManager )
						this.CloseOpenSubmenuTools( null );

					SetDockedPosition( value );
				}
			}
		}

		/// <SUMMARY>
		/// Returns a boolean value indicating whether the DockedPosition property should be persisted
		/// </SUMMARY>
		protected internal bool ShouldSerializeDockedPosition()
		{
			return ( DockedPosition.Top != this.DockedPosition );
		}

		/// <SUMMARY>
		/// Resets the DockedPosition property to its default value of DockedPosition.Top
		/// </SUMMARY>
		[EditorBrowsable( EditorBrowsableState.Never )]
		public void ResetDockedPosition()
		{
			this.DockedPosition = DockedPosition.Top;
		}

		/// <summary>
		/// Gets the row of the toolbar. Default is -1 which means add to the last row.
		/// </summary>
		[
		LocalizedDescription("LD_UltraToolbar_P_DockedRow")
		,LocalizedCategory("LC_Data")
		]
		public int DockedRow
		{
			get
			{
				return this.dockedRow;
			}
			set
			{
				if ( value != this.dockedRow )
				{
					this.VerifyCanBeModified( );

					this.dockedRow = value;

					if ( null != this.ToolbarsManager )
						this.Reposition( this.DockedPosition, this.DockedRow, this.DockedColumn );

					this.NotifyPropChange( PropertyIds.DockedRow );
				}
			}
		}

		/// <summary>
		/// Returns a boolean value indicating whether the Row property should be persisted
		/// </summary>
		protected internal bool ShouldSerializeDockedRow()
		{
			return ( -1 != this.DockedRow );
		}

		/// <summary>
		/// Resets the DockedRow property to its default value of -1
		/// </summary>
		[EditorBrowsable( EditorBrowsableState.Never )]
		public void ResetDockedRow()
		{
			this.DockedRow = -1;
		}

		/// <summary>
		/// Gets/sets the point (in screen co-ordinates) where the toolbar is placed when floating.
		/// </summary>
		[
		LocalizedDescription("LD_UltraToolbar_P_FloatingLocation")
		,LocalizedCategory("LC_Appearance")
		]
		public Point FloatingLocation
		{
			get
			{
				return this.floatingLocation;
			}
			set
			{
				if( value != this.floatingLocation )
				{
					this.VerifyCanBeModified( );

					this.floatingLocation = value;
					this.NotifyPropChange( PropertyIds.FloatingLocation );
				}
			}
		}

		/// <summary>
		/// Returns a boolean value indicating whether the FloatingLocation property should be persisted
		/// </summary>
		protected internal bool ShouldSerializeFloatingLocation()
		{
			return !( ( 0 == this.floatingLocation.X ) && ( 0 == this.floatingLocation.Y ) );
		}

		/// <summary>
		/// Resets the FloatingLocation property to its default value of Point.Empty
		/// </summary>
		[EditorBrowsable( EditorBrowsableState.Never )]
		public void ResetFloatingLocation()
		{
			this.VerifyCanBeModified( );

			this.floatingLocation.X = 0;
			this.floatingLocation.Y = 0;

		}

		/// <summary>
		/// Gets/sets the size of the toolbar when floating.
		/// </summary>
		[
		LocalizedDescription("LD_UltraToolbar_P_FloatingSize")
		,LocalizedCategory("LC_Appearance")
		]
		public Size FloatingSize
		{
			get
			{
				return this.floatingSize;
			}
			set
			{
				if( value != this.floatingSize )
				{
					this.VerifyCanBeModified( );

					this.floatingSize = value;
					this.NotifyPropChange( PropertyIds.FloatingSize );
				}
			}
		}

		/// <summary>
		/// Returns a boolean value indicating whether the FloatingSize property should be persisted
		/// </summary>
		protected internal bool ShouldSerializeFloatingSize()
		{
			return !( ( 0 == this.floatingSize.Width ) && ( 0 == this.floatingSize.Height ) );
		}

		/// <summary>
		/// Resets the FloatingSize property to its default value of Size.Empty
		/// </summary>
		[EditorBrowsable( EditorBrowsableState.Never )]
		public void ResetFloatingSize()
		{
			this.VerifyCanBeModified( );

			this.floatingSize.Width = 0;
			this.floatingSize.Height = 0;

		}

		/// <summary>
		/// Gets the Height resulting from the current toolbar settings and arrangement of tools.
		/// </summary>
		[Browsable(false)]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		public int Height
		{
            get
			{
				ToolbarSettingsResolved settingsResolved = this.SettingsResolved;
				
				if ( DockedPosition.Floating != this.dockedPosition && null != this.ToolbarsManager )
				{
					if ( this.ToolbarsManager.Customizing || this.IsMainMenuBar )
					{
						UltraToolbarsDockArea dockArea = this.ToolbarsManager.GetToolbarDockArea( this );
						if ( null != dockArea )
						{
							UltraToolbar.ToolAreaInformation info = UltraToolbar.ToolAreaInformation.FromToolbar( this, dockArea.ClientRectangle );
							return info.ToolbarMetrics.Size.Height;
						}
					}
				}

                int height = 0;

				if ( DockedPosition.Floating != this.DockedPosition )
				{
					UIElementBorderWidths borderWidths = DrawUtility.CalculateBorderWidths( settingsResolved.BorderStyleDockedResolved, Border3DSide.Top | Border3DSide.Bottom );
					
					height += borderWidths.Top + borderWidths.Bottom;
				}
			return height +
				this.MaxToolHeight +
				settingsResolved.PaddingTopResolved +
				settingsResolved.PaddingBottomResolved;
			}
		}

		/// <summary>
		/// Gets the reference to this toolbar in the ParentCollection.
		/// </summary>
		[Browsable(false)]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		[MergableProperty(false)]
		public int Index
		{
			get
			{
				if ( null != this.ToolbarsManager )
					return this.ToolbarsManager.Toolbars.IndexOf( this );

				return -1;
			}
		}

		/// <summary>
		/// Sets whether the toolbar is the main menu bar
		/// </summary>
		[
		LocalizedCategory("LC_Appearance")
		,LocalizedDescription("LD_UltraToolbar_P_IsMainMenuBar")
		]
		public bool IsMainMenuBar
		{
			get
			{
				return this.isMainMenuBar;
			}
			set
			{
				// Setting the MainMenuBar isn't allowed if this toolbars manager is MdiMerged.
				//
				if ( null != this.ToolbarsManager 
					&& this.ToolbarsManager.Initialized 
					&& this.ToolbarsManager.IsMdiMerged )
					throw new InvalidOperationException( SR.GetString("LE_V2_Exception_52") );

				if ( value != this.isMainMenuBar )
				{
					this.VerifyCanBeModified( );

					if ( value && null != this.ToolbarsManager
						&& null != this.ToolbarsManager.MainMenuBar )
						throw new InvalidOperationException( SR.GetString("LE_V2_Exception_53") );

					this.isMainMenuBar = value;

					if ( this.IsMainMenuBar )
					{
						this.visible = true; // make sure the main menu is always visible
					}

					if ( value && null != this.ToolbarsManager )
						this.Reposition( this.DockedPosition, this.DockedRow, this.DockedColumn );

					this.NotifyPropChange( PropertyIds.IsMainMenuBar );
					
				}
			}
		}

		/// <summary>
		/// Resets the IsMainMenuBar property to its default value of false
		/// </summary>
		[EditorBrowsable( EditorBrowsableState.Never )]
		public void ResetIsMainMenuBar()
		{
			this.IsMainMenuBar = false;
		}

		/// <summary>
		/// Boolean value indicating whether the toolbar is stock or not.
		/// </summary>
		[Browsable(false)]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		public bool IsStockToolbar
		{
			get
			{
				return this.isStockToolbar;
			}
		}

		/// <summary>
		/// Gets/sets the unique key for the item in the collection
		/// </summary>
		[
		LocalizedDescription("LD_UltraToolbar_P_Key")
		,LocalizedCategory("LC_Data")
		]
		[MergableProperty(false)]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		public override string Key
		{
			get
			{
				return base.Key;
			}
			set
			{
				if ( !this.Key.Equals( value ) )
				{
					if ( null != this.ToolbarsManager && !this.ToolbarsManager.IsDesignMode )
						throw new NotSupportedException( SR.GetString("LE_V2_Exception_54") );

					this.VerifyCanBeModified( );

					base.Key = value;
					this.NotifyPropChange( PropertyIds.Key );
				}
			}
		}

        /// <summary>
        /// Determines whether the Key property should be persisted
        /// </summary>
		public override bool ShouldSerializeKey()
		{
			// Always return false to avoid persisting the key.
			//
			return false;
		}


		/// <summary>
		/// Gets the owning ToolbarsCollection.
		/// </summary>
		[Browsable(false)]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		public ToolbarsCollection ParentCollection
		{
			get
			{
				return (ToolbarsCollection)this.PrimaryCollection;
			}
		}

		/// <summary>
		/// Settings that determine the appearance of the toolbar.
		/// </summary>
		[
		LocalizedDescription("LD_UltraToolbar_P_Settings")
		,LocalizedCategory("LC_Data")
		,DesignerSerializationVisibility( DesignerSerializationVisibility.Content )
		]
		public ToolbarSettings Settings
		{
			get
			{
				if ( null == this.toolbarSettings )
				{
					this.toolbarSettings = new ToolbarSettings( this );
					this.toolbarSettings.SubObjectPropChanged += this.SubObjectPropChangeHandler;
				}
				return this.toolbarSettings;
			}
		}

		/// <summary>
		/// Returns a boolean value indicating whether the Settings property should be persisted
		/// </summary>
		protected bool ShouldSerializeSettings()
		{
			return null != this.toolbarSettings && this.toolbarSettings.ShouldSerialize();
		}

		/// <summary>
		/// Resets the Settings property to its default value of null
		/// </summary>
		[EditorBrowsable( EditorBrowsableState.Never )]
		public void ResetSettings()
		{
			this.toolbarSettings = null;
		}

		/// <summary>
		/// Gets the ToolbarSettingsResolved object which is the merged result of the ToolbarSettings object and the ToolbarsManager's Settings object.
		/// </summary>
		[Browsable(false)]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		public ToolbarSettingsResolved SettingsResolved
		{
			get
			{
				if ( null == this.toolbarSettingsResolved )
					this.toolbarSettingsResolved = new ToolbarSettingsResolved( this );

				return this.toolbarSettingsResolved;
			}
		}

		/// <summary>
		/// Gets/sets whether or not the Toolbar is displayed in the Toolbar list box for the ToolbarsManager. Default is True.
		/// </summary>
		[
		LocalizedDescription("LD_UltraToolbar_P_ShowInToolbarList")
		,LocalizedCategory("LC_Appearance")
		]
		public bool ShowInToolbarList
		{
			get
			{
				return this.showInToolbarList;
			}
			set
			{
				if ( value != this.showInToolbarList )
				{
					this.VerifyCanBeModified( );

					this.showInToolbarList = value;

					this.NotifyPropChange( PropertyIds.ShowInToolbarList );
				}
			}
		}

		/// <summary>
		/// Returns a boolean value indicating whether the ShowInToolbarList property should be persisted
		/// </summary>
		protected bool ShouldSerializeShowInToolbarList()
		{
			bool defValue = true;
			return this.showInToolbarList != defValue;
		}

		/// <summary>
		/// Resets the ShowInToolbarList property to its default value of true
		/// </summary>
		[EditorBrowsable( EditorBrowsableState.Never )]
		public void ResetShowInToolbarList()
		{
			this.ShowInToolbarList = true;
		}

		/// <summary>
		/// Returns the Tool object which when clicked on generated this toolbar being displayed.
		/// </summary>
		[Browsable(false)]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		public ToolBase TearawayToolOwner
		{
			get
			{
				return this.tearawayToolOwner;
			}
		}

		/// <summary>
		/// Gets or sets text associated with the toolbar.
		/// </summary>
		[
		LocalizedDescription("LD_UltraToolbar_P_Text")
		,Localizable(true)
		,LocalizedCategory("LC_Data")
		]
		public string Text
		{
			get
			{
				return this.text;
			}
			set
			{
				if ( this.text != value )
				{
					this.VerifyCanBeModified( );

					this.text = value;
					this.NotifyPropChange( PropertyIds.Text );
				}
			}
		}

		/// <summary>
		/// Returns a boolean value indicating whether the Text property should be persisted
		/// </summary>
		[EditorBrowsable( EditorBrowsableState.Never )]
		protected internal bool ShouldSerializeText()
		{
			return String.Empty != this.Text;
		}

		/// <summary>
		/// Resets the Text property to its default value of String.Empty
		/// </summary>
		[EditorBrowsable( EditorBrowsableState.Never )]
		public void ResetText()
		{
			this.Text = String.Empty;
		}

		/// <summary>
		/// Gets the owning UltraToolbarsManager control.
		/// </summary>
		[Browsable(false)]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		public UltraToolbarsManager ToolbarsManager
		{
			get
			{
				if ( null != this.ParentCollection )
					return this.ParentCollection.ToolbarsManager;
				else if ( null != this.TearawayToolOwner )
					return this.TearawayToolOwner.ToolbarsManager;
				else if ( null != this.rootToolbars )
					return this.rootToolbars[0].ToolbarsManager;

				return null;
			}
		}

		/// <summary>
		/// The ToolsCollection containing all the Tools for this toolbar. 
		/// </summary>
		[
		LocalizedDescription("LD_UltraToolbar_P_Tools")
		,LocalizedCategory("LC_Data")
		,DesignerSerializationVisibility( DesignerSerializationVisibility.Content )
		]
		public ToolsCollection Tools
		{
			get
			{
				if ( null == this.tools )
				{
					this.tools = new ToolsCollection( this );
					this.tools.SubObjectPropChanged += this.SubObjectPropChangeHandler;
				}
				return this.tools;
			}
		}

		/// <summary>
		/// Returns a boolean value indicating whether the Tools property should be persisted
		/// </summary>
		protected bool ShouldSerializeTools()
		{
			return null != this.tools && this.tools.Count > 0;
		}

		/// <summary>
		/// Resets the Tools property to its default value of null
		/// </summary>
		[EditorBrowsable( EditorBrowsableState.Never )]
		public void ResetTools()
		{
			if ( null != this.tools )
				this.tools.Clear();
		}

		/// <summary>
		/// Returns a reference to the UIElement. If the toolbar is not visible, 
		/// then this property returns null.
		/// </summary>
		[Browsable(false)]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		public UIElement UIElement
		{
			get
			{
				return this.ToolbarsManager.GetUIElement( typeof( ToolbarUIElement ), this );
			}
		}

		/// <summary>
		/// Returns/sets whether the toolbar is visible. 
		/// </summary>
		[
		LocalizedDescription("LD_UltraToolbar_P_Visible")
		,LocalizedCategory("LC_Appearance")
		]
		public bool Visible
		{
			get
			{
				return this.visible;
			}
			set
			{
				this.VerifyCanBeModified( );

				this.InternalSetVisible( value, true );
			}
		}

		/// <summary>
		/// Returns a boolean value indicating whether the Visible property should be persisted
		/// </summary>
		protected bool ShouldSerializeVisible()
		{
			bool defValue = true;
			return this.visible != defValue;
		}

		/// <summary>
		/// Resets the Visible property to its default value of true
		/// </summary>
		[EditorBrowsable( EditorBrowsableState.Never )]
		public void ResetVisible()
		{
			this.Visible = true;
		}

		/// <summary>
		/// Gets the resolved visibility of the toolbar.
		/// </summary>
		[Browsable(false)]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		public bool VisibleResolved
		{
			get
			{
				if ( this.inherited && DockedPosition.Floating == this.DockedPosition 
					&& this.ToolbarsManager.IsDesignMode )
					return false;

				if ( this.IsHiddenByMdiMerge )
					return false;

				if ( this.IsMdiMergeToolbar && null == this.UnderlyingToolbar )
					return false;

				if ( null != this.tearawayToolOwner )
				{
					if ( this.tearawayToolOwner.IsMdiMergeTool && null == this.tearawayToolOwner.UnderlyingTool )
						return false;
					if ( this.tearawayToolOwner.IsControlContainer && null == this.tearawayToolOwner.Control )
						return false;
				}

				return this.Visible;
			}
		}

		/// <summary>
		/// Gets the underlying toolbar in case this is an Mdi merged toolbar. 
		/// </summary>
		[Browsable(false)]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		public UltraToolbar UnderlyingToolbar
		{
			get
			{
				return this.underlyingToolbar;
			}
		}

		/// <summary>
		/// Gets the Width resulting from the current toolbar settings and arrangement of tools.
		/// </summary>
		[Browsable(false)]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		public int Width
		{
			get
			{
				if ( this.tools == null || this.tools.Count < 1 )
					return this.MinimumWidth;

				ToolbarSettingsResolved settingsResolved = this.SettingsResolved;

				int toolSpacing = settingsResolved.ToolSpacingResolved;
				
				int width = 0;
				for ( int j = 0; j < this.tools.Count; j++ )
				{
					ToolBase tool = this.tools[j];

					if ( tool.VisibleResolved )
					{
						width += tool.WidthResolved;

						if ( j > 0 )
						{
							if ( tool.IsFirstInGroupResolved )
								width += UltraToolbar.VERTICAL_SEPARATOR_WIDTH;
							else
								width += toolSpacing;
						}
					}
				}

				width += GrabHandleWidth;
				width += SystemMenuToolSize.Width;
				width += QuickCustomizeToolWidth;
				width += settingsResolved.PaddingLeftResolved;
				width += settingsResolved.PaddingRightResolved;
                if ( this.GrabHandleWidth > 0 )
                    width += GRABHANDLE_PADDING_AFTER;
 
				if ( ToolbarStyle.Office2000 == this.ToolbarsManager.Style )
					width += 2;

				if ( DockedPosition.Floating != this.DockedPosition )
				{
					UIElementBorderWidths borderWidths = DrawUtility.CalculateBorderWidths( this.SettingsResolved.BorderStyleDockedResolved, Border3DSide.Right | Border3DSide.Left );

					width += 1 + borderWidths.Left + borderWidths.Right;
				}

				return width;
			}
		}

		#endregion // Public properties

		#region Internal Properties

		internal bool AutoDropDownMode
		{
			get
			{
				return this.autoDropDownMode;
			}
			set
			{
				this.autoDropDownMode = value;
			}
		}

		internal bool BumpedToolsOnly
		{
			get
			{
				return this.bumpedToolsOnly;
			}
		}

		internal SystemActionTool CloseWindowTool
		{
			get
			{
				if ( !this.IsMainMenuBar )
					return null;

				if ( null == this.ToolbarsManager.SystemMenu )
					return null;
				
				if ( null == this.closeWindowTool )
					this.closeWindowTool = new SystemActionTool( "", this, (int)SysCommands.SC_CLOSE, false, null );

				return this.closeWindowTool;
			}
		}

		internal int GrabHandleWidth
		{
			get
			{
				if ( this.ToolbarsManager.LockToolbars || DockedPosition.Floating == this.dockedPosition
					|| GrabHandleStyle.None == this.SettingsResolved.GrabHandleStyleResolved )
					return 0;

				return 5;
			}
		}

		internal bool HasCapture
		{
			get
			{
				return object.Equals( this.ToolbarsManager.ToolbarWithCapture, this );
			}
		}

        internal bool Inherited
		{
			get
			{
				return this.inherited;
			}
			set
			{
				this.inherited = value;
			}
		}

		internal bool InitialDockPending
		{
			get
			{
				return this.initialDockPending;
			}
			set
			{
				this.initialDockPending = value;
			}
		}

		internal bool IsAnyToolOpen
		{
			get
			{
				if ( null != this.quickCustomizeTool && this.quickCustomizeTool.IsOpen )
					return true;

				if ( this.ShowSystemMenu && null != this.ToolbarsManager.SystemMenu && this.ToolbarsManager.SystemMenu.IsOpen )
					return true;

				foreach ( ToolBase tool in this.Tools )
				{
					if ( null != tool.PopupTool && tool.PopupTool.IsOpen )
						return true;
				}

				return false;
			}
		}

		/// <summary>
		/// Returns a boolean indicating whether the toolbar is hidden as a result of an MDI merge. 
		/// </summary>
		protected internal virtual bool IsHiddenByMdiMerge
		{
			get
			{
				// If this item has been cloned into some mdi merge toolbar but 
				// no parent forms in which it belongs ever had the focus, then 
				// hide it.
				//
				if ( this.isMdiMergeToolbar && null == this.underlyingToolbar )
					return true;

				if ( this.isHiddenByMdiMerge )
					return true;

				if ( null != this.tearawayToolOwner && this.tearawayToolOwner.IsHiddenByMdiMerge )
					return true;

				if ( null != this.ToolbarsManager && null != this.ToolbarsManager.MdiParentManager )
					return true;

				return false;
			}
			set
			{
				Debug.Assert( !( value && null != this.UnderlyingToolbar ) );

				this.isHiddenByMdiMerge = value;
			}
		}

		internal bool IsMdiMergeToolbar
		{
			get
			{
				return this.isMdiMergeToolbar;
			}
			set
			{
				this.isMdiMergeToolbar = value;
			}
		}

		internal bool IsMenuAnimationActive
		{
			get
			{
				return this.menuAnimationActive;
			}
			set
			{
				this.menuAnimationActive = value;
			}
		}

		internal bool IsVertical
		{
			get
			{
				return DockedPosition.Left == this.DockedPosition ||
					   DockedPosition.Right == this.DockedPosition;
			}
		}

        internal UltraToolbar MainRootToolbar
		{
			get
			{
				return this.mainRootToolbar;
			}
		}

		internal SystemActionTool MinimizeWindowTool
		{
			get
			{
				if ( null == this.ToolbarsManager ) 
					return null;

				if ( !this.IsMainMenuBar )
					return null;

				if ( null == this.ToolbarsManager.SystemMenu )
					return null;
                
				if ( null == this.ToolbarsManager.ActiveMdiChildForm || 
					!( this.ToolbarsManager.ActiveMdiChildForm.MinimizeBox || this.ToolbarsManager.ActiveMdiChildForm.MaximizeBox ) )
					return null;

				if ( null == this.minimizeWindowTool )
					this.minimizeWindowTool = new SystemActionTool( "", this, (int)SysCommands.SC_MINIMIZE, false, null );

				return this.minimizeWindowTool;
			}
		}

		internal int MinimumWidth
		{
			get
			{
				int minimumWidth = 0;
				ToolbarSettingsResolved settingsResolved = this.SettingsResolved;

				int maxToolPriority = 0;
				if ( null != this.tools && this.tools.Count > 0 )
				{
					for ( int i = 0; i < this.tools.Count; i++ )
					{
						ToolBase tool = this.tools[i];
						if ( tool.VisibleResolved )
						{
							if ( 0 == minimumWidth || maxToolPriority < tool.SharedProps.Priority )
							{
								maxToolPriority = tool.SharedProps.Priority;
								minimumWidth = tool.WidthResolved;
							}
						}
					}
				}

				if ( 0 == minimumWidth )
					minimumWidth += ToolBase.DEFAULT_MIN_TOOL_WIDTH;

                minimumWidth += this.QuickCustomizeToolWidth;
				minimumWidth += this.GrabHandleWidth;
				minimumWidth += settingsResolved.PaddingLeftResolved;
				minimumWidth += settingsResolved.PaddingRightResolved;

				if ( ToolbarStyle.Office2000 == this.ToolbarsManager.Style )
					minimumWidth += 2;

				return minimumWidth;
			}
		}

		internal DockedPosition PositionWhenLastDocked
		{
			get
			{
				return this.positionWhenLastDocked;
			}
		}

		internal QuickCustomizeTool QuickCustomizeTool
		{
			get
			{
				if ( null == this.quickCustomizeTool )
					this.quickCustomizeTool = new QuickCustomizeTool( this );

				return this.quickCustomizeTool;
			}
		}

		internal int QuickCustomizeToolWidth
		{
			get
			{
				if ( !this.ShowQuickCustomizeTool 
					|| DockedPosition.Floating == this.DockedPosition )
					return 0;

				return this.QuickCustomizeTool.CalculateLogicalSizeOfToolInstance().Width;
			}
		}

		/// <summary>
		/// Returns the minimum height for the quick customization tool taking into account
		/// whether the tool is shown and if the toolbar is floating
		/// </summary>
		internal int QuickCustomizeToolMinHeight
		{
			get
			{
				if(!this.ShowQuickCustomizeTool || DockedPosition.Floating == this.DockedPosition )
					return 0;

				return 22;
			}
		}

		internal SystemActionTool RestoreWindowTool
		{
			get
			{
				if ( null == this.ToolbarsManager ) 
					return null;

				if ( !this.IsMainMenuBar )
					return null;

				if ( null == this.ToolbarsManager.SystemMenu )
					return null;
                
				if ( null == this.ToolbarsManager.ActiveMdiChildForm || 
					!( this.ToolbarsManager.ActiveMdiChildForm.MinimizeBox || this.ToolbarsManager.ActiveMdiChildForm.MaximizeBox ) )
					return null;

				if ( null == this.restoreWindowTool )
					this.restoreWindowTool = new SystemActionTool( "", this, (int)SysCommands.SC_RESTORE, false, null );

				return this.restoreWindowTool;
			}
		}

		internal UltraToolbar[] RootToolbars
		{
			get
			{
				return this.rootToolbars;
			}
		}

		internal bool ShowQuickCustomizeTool
		{
			get
			{
				// don't show it when in customize mode unless the style is Office2003
				
				if ( null != this.ToolbarsManager && this.ToolbarsManager.Customizing
					&& ToolbarStyle.Office2003 != this.ToolbarsManager.Style )
					return false;

				// if it's a teraway tool and the toolbar contains a single popup tool (not 
				// a menu item), then don't show the button since it won't do anything.
				//
				if ( null != this.tearawayToolOwner && 1 == this.Tools.Count
					&& null != this.Tools[0].UnderlyingTool 
					&& this.Tools[0].UnderlyingTool is PopupControlContainerToolBase )
					return false;

				// don't allow the user to customize the toolbar when part
				// of a pick list
				if ( null != this.rootToolbars )
					return false;

				if ( !this.SettingsResolved.AllowCustomizeResolved || !this.ToolbarsManager.ShowQuickCustomizeButton )
				{
					if ( this.DockedPosition == DockedPosition.Floating || !this.toolsHaveBeenBumped )
						return false;
				}

				if ( !this.IsMainMenuBar )
					return true;

				// If it is a main menu bar, only show the quick customize button in 2003 and Xp styles.
				// 
				return this.ToolbarsManager.IsXpOr2003Style 
					&& DockedPosition.Floating != this.DockedPosition;
			}
		}

		internal bool ShowSystemMenu
		{
			get
			{
				if ( this.ToolbarsManager.Customizing 
					|| !this.IsMainMenuBar 
					|| null == this.ToolbarsManager.ActiveMdiChildForm )
					return false;

				return null != this.ToolbarsManager.SystemMenu;
			}
		}

		internal Size SystemMenuToolSize
		{
			get
			{
				if ( !this.ShowSystemMenu )
					return Size.Empty;

				return this.ToolbarsManager.SystemMenu.CalculateLogicalSizeOfToolInstance();
			}
		}

		internal int TargetPositionInDockedRow
		{
			get
			{
				return this.targetPositionInDockedRow;
			}
			set
			{
				this.targetPositionInDockedRow = value;
			}
		}

		internal int MaxToolHeight
		{
			get
			{
				int height = 0;
				foreach ( ToolBase tool in this.Tools )
					if ( tool.VisibleResolved )
						height = Math.Max( height, tool.Height );

				if ( 0 == height )
					return Math.Max( this.QuickCustomizeToolMinHeight, ToolBase.DEFAULT_TOOL_HEIGHT );

				return Math.Max( this.QuickCustomizeToolMinHeight, height );
			}
		}

		internal bool ToolsHaveBeenBumped
		{
			get
			{
				return this.toolsHaveBeenBumped;
			}
		}

		internal ToolbarType ToolbarType
		{
			get
			{
				return this.toolbarType;
			}
		}

		#endregion // Internal Properties

		#region Public Methods

		/// <summary>
        /// Repositions the toolbar to the specified docked position and docked row
		/// </summary>
		/// <param name="newDockPosition">This toolbar's dock position after the operation</param>
		/// <param name="newDockedRow">This toolbar's dock row after the operation</param>
		public void Reposition( DockedPosition newDockPosition, int newDockedRow )
		{
			this.ToolbarsManager.RepositionToolbar( this, newDockPosition, newDockedRow, -1, true );
		}

		/// <summary>
        /// Repositions the toolbar to the specified docked position and docked row
		/// </summary>
		/// <param name="newDockPosition">This toolbar's dock position after the operation</param>
        /// <param name="newDockedRow">This toolbar's dock row after the operation</param>
		/// <param name="newDockedColumn">This toolbar's dock column after the operation</param>
		public void Reposition( DockedPosition newDockPosition, int newDockedRow, int newDockedColumn )
		{
			this.ToolbarsManager.RepositionToolbar( this, newDockPosition, newDockedRow, newDockedColumn, false );
		}

		/// <summary>
		/// Resets the toolbar's properties
		/// </summary>
		public void Reset()
		{
			this.ResetDockedColumn();
			this.ResetDockedPosition();
			this.ResetDockedRow();
			this.ResetFloatingLocation();
			this.ResetFloatingSize();
			this.ResetIsMainMenuBar();
			this.ResetShowInToolbarList();
			base.ResetTag();
			this.ResetText();
			this.ResetVisible();
		}

		/// <summary>
		/// Resets the ToolbarState of the toolbar and its associated Tools
		/// </summary>
		public void ResetState( )                  
		{
			if(null != this.ToolbarsManager)
			{
				CancelableToolbarEventArgs e = new CancelableToolbarEventArgs(this);

				this.ToolbarsManager.FireEvent( ToolbarEventIds.BeforeToolbarReset, e );

				if ( e.Cancel )
					return;
			}

			this.Tools.ResetCustomizations();

			if( null != this.ToolbarsManager && this.UIElement != null )
				this.UIElement.Parent.DirtyChildElements();

			if(null != this.ToolbarsManager)
				this.ToolbarsManager.FireEvent( ToolbarEventIds.AfterToolbarReset, new ToolbarEventArgs(this) );
		}

		#endregion // Public Methods

		#region Protected Methods

		/// <summary>
		/// Called when a sub object notifies that its property has been changed.
		/// </summary>
		protected override void OnSubObjectPropChanged( Infragistics.Shared.PropChangeInfo propChange )
		{
			if ( propChange.Source == this.toolbarSettings )
			{
				this.NotifyPropChange( PropertyIds.ToolbarSettings, propChange );
			}
			else if ( propChange.Source == this.tools )
			{
				this.NotifyPropChange( PropertyIds.Tools, propChange );
			}
		}

        #endregion // Protected Methods

        #region Base Class Overrides

		/// <summary>
        /// Returns a string that represents this UltraToolbar object
		/// </summary>
		public override string ToString()
		{
			StringBuilder sb = new StringBuilder();
			
			String key = this.Key;
			if ( null != key && key.Length > 0 )
			{
				sb.Append( "[" );
				sb.Append( this.Key );
				sb.Append( "] - " );
			}
			
			sb.Append( this.Text );
			
			if ( this.IsMainMenuBar )
				sb.Append( " (main menu)" );
			
			return sb.ToString();
		}
        #endregion // Base Class Overrides

    }
}

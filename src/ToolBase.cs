using System;
using System.ComponentModel;
using System.Drawing;
using System.Drawing.Design;
using System.Drawing.Imaging;
using System.Runtime.CompilerServices;
using System.Runtime.Serialization;
using System.Text;
using System.Resources;
using System.Windows.Forms;
using System.Windows.Forms.Design;
using System.Reflection;
using System.ComponentModel.Design;
using System.ComponentModel.Design.Serialization;
using System.Security.Permissions;

using Infragistics.Shared;
using Infragistics.Shared.Serialization;
using TypeConverter = System.ComponentModel.TypeConverter;
using Tools=Infragistics.Win.UltraWinToolbars;
using KeyNotFoundException = System.Collections.Generic.KeyNotFoundException;

namespace Infragistics.Win.UltraWinToolbars
{
#region ToolBase Class

/// <summary>
/// Abstract base class for all of the <see cref="Tools.ToolBase"/> classes.
/// </summary>
[TypeConverter( typeof( ExpandableObjectConverter ) )]
public abstract class ToolBase : KeyedSubObjectBase, IComparable
{
	#region Constants

	internal static readonly int DEFAULT_MIN_TOOL_WIDTH				= 16;
    internal static readonly int DEFAULT_TOOL_WIDTH                 = 16;
    internal static readonly int DEFAULT_TOOL_HEIGHT                = 16;
	internal static readonly int DEFAULT_IMAGE_PADDING				= 2;
	internal static readonly int DEFAULT_TEXT_PADDING               = 1;
    internal static readonly int DEFAULT_BORDER_WIDTH               = 1;

	internal static readonly object TOOLEVENT_AFTERTOOLACTIVATE		= new object( );
	internal static readonly object TOOLEVENT_AFTERTOOLCLOSEUP		= new object( );
	internal static readonly object TOOLEVENT_AFTERTOOLDROPDOWN		= new object( );
	internal static readonly object TOOLEVENT_AFTERTOOLDEACTIVATE	= new object( );
	internal static readonly object TOOLEVENT_BEFORETOOLACTIVATE	= new object( );
	internal static readonly object TOOLEVENT_BEFORETOOLDROPDOWN	= new object( );
	internal static readonly object TOOLEVENT_TOOLCLICK				= new object( );
	internal static readonly object TOOLEVENT_TOOLDOUBLECLICK		= new object( );
	internal static readonly object TOOLEVENT_TOOLKEYDOWN			= new object( );
	internal static readonly object TOOLEVENT_TOOLKEYPRESS			= new object( );
	internal static readonly object TOOLEVENT_TOOLKEYUP				= new object( );
	internal static readonly object TOOLEVENT_TOOLVALUECHANGED		= new object( );

	/// <summary>
	/// Phases in which the appearance of a tool gets resolved.
	/// </summary>
	protected internal enum AppearanceResolutionPhase
	{
		Initial,
		HotTrack,
		Pressed,
		Tool,
		ToolOwner,
		Final,
	}

	#endregion // Constants

	#region Member Variables

		private int underlyingToolOwnerOccurrence;

		private bool underlyingToolOwnerIsMenu = false;

    private SharedProps             sharedProps                     = null;
    private InstanceProps           instanceProps                   = null;
    private ToolBase                clonedFromTool                  = null;
    private int                     springWidth                     = 0;
    private object                  editValue                       = null;
    private ToolBase                attachedParentTool              = null;
    private KeyedSubObjectsCollectionBase parentCollection          = null;
    private bool                    toolTipDisplayed                = false;
    
	private DefaultableBoolean		customizedIsFirstInGroup		= DefaultableBoolean.Default;

	private DefaultableBoolean		customizedRecentlyUsed			= DefaultableBoolean.Default;
    
	private DefaultableBoolean      customizedVisible				= DefaultableBoolean.Default;
    private string                  customizedCaption				= string.Empty;
    private ToolDisplayStyle        customizedDisplayStyle			= ToolDisplayStyle.Default;
    private ToolBase                underlyingTool					= null;
    private ToolTypeID              underlyingToolTypeID			= null;
    private string                  underlyingToolOwnerKey			= null;

		private int cachedOwnerOccurrence;

    private int                     cachedOwnerIndex				= -1;
    
	private bool                    isHiddenByMdiMerge              = false;

    private string                  captionAsToolTip                = null;
    private string                  captionAsToolTipSource          = null;

    // We need to hide the control when the tool is bumped.
    //
    private bool					bumpedFromToolbar				= false;

	private int clickCount = 0;

	// We need to set the OwnerIndex and OwnerOccurrence to the cached values while
	// cloning and to the actual values while un-cloning.
	//
	private bool					isCloningForMenuInstance		= false;

	private bool					mergeAsChildTool				= false;

	private bool					inherited						= false;

	private int						index							= -1;

	#endregion // Member Variables

	#region Constructor

	/// <summary>
	/// Constructor
	/// </summary>
	/// <param name="key">Key</param>
	protected ToolBase( string key )
	{
		// Key must be not empty.
		if ( ( null == key || key.Length < 1 ) && ! this.IsSpecialTool )
			throw new ArgumentNullException( SR.GetString("LE_V2_Exception_64") );

		base.Key     = key;
	}
	#endregion // Constructor

	#region IComparable Implementation

	int IComparable.CompareTo( object obj )
	{
		return this.CompareTo( obj as ToolBase );
	}

	/// <summary>
	/// Determines where this tool should be placed relative to another tool of the same type while sorting a tools collection. 
	/// <seealso cref="ToolBase.SharedProps"/> <seealso cref="ToolSharedProps"/> 
	/// <seealso cref="ToolBase.InstanceProps"/> <seealso cref="ToolInstanceProps"/> 
	/// </summary>
	/// <returns>
	/// Less than 0 if this tool goes behind the specified tool.<br />
	/// 0 If both tools are at the same place.<br />
	/// Greater than 0 if this tool goes after the specified tool.
	/// </returns>
	protected virtual int CompareTo( ToolBase tool )
	{
		if ( null == tool )
			return 1;

		if ( tool == this )
			return 0;

		int toolPriority	= tool.SharedProps.Priority;
		int thisPriority	= this.SharedProps.Priority;

		int toolClickCount = 0;
		int thisClickCount = 0;

		if ( null != tool.InstanceProps ) 
			toolClickCount = tool.ClickCount;

		if ( null != this.InstanceProps )
			thisClickCount = this.ClickCount;

		if ( thisClickCount < toolClickCount  ) 
			return -1;
		
		if ( thisClickCount > toolClickCount  ) 
			return 1;

		if ( thisPriority < toolPriority  ) 
			return -1;
		
		if ( thisPriority > toolPriority  ) 
			return 1;

		return tool.Index > this.Index ? 1 : -1;
	}
	#endregion // IComparable Implementation
	
	#region ISerializable Implementation
	
	/// <summary>
	/// Initializes a new instance of this type; Called by the runtime as part of deserialization. 
	/// </summary>
	/// <param name="info">SerializationInfo</param>
	/// <param name="context">StreamingContext</param> 
	protected ToolBase( SerializationInfo info,
		StreamingContext context ) 
	{
		for ( SerializationInfoEnumerator en = info.GetEnumerator( );
			en.MoveNext( ); ) 
		{
			SerializationEntry entry = en.Current;
			string name = entry.Name;

			#region switch ( name )
			switch ( name )
			{
				case "InstanceProps":
					this.instanceProps = 
						Utils.DeserializeProperty( 
						entry, 
						typeof( InstanceProps ),
						 this.instanceProps ) as InstanceProps;
					break;
				case "CustomizedCaption":
					this.customizedCaption = 
						Utils.DeserializeProperty( 
						entry, 
						typeof( String ),
						 this.customizedCaption ) as String;
					break;
				case "CustomizedDisplayStyle":
					this.customizedDisplayStyle = 
						(Tools.ToolDisplayStyle) Utils.DeserializeProperty( 
						entry, 
						typeof( ToolDisplayStyle ),
						this.customizedDisplayStyle );
					break;
				case "CustomizedIsFirstInGroup":
					this.customizedIsFirstInGroup = 
						(DefaultableBoolean) Utils.DeserializeProperty( 
						entry, 
						typeof( DefaultableBoolean ),
						this.customizedIsFirstInGroup );
					break;
				case "CustomizedRecentlyUsed":
					this.customizedRecentlyUsed = 
						(DefaultableBoolean) Utils.DeserializeProperty( 
						entry, 
						typeof( DefaultableBoolean ),
						this.customizedRecentlyUsed );
					break;
				case "CustomizedVisible":
					this.customizedVisible = 
						(DefaultableBoolean) Utils.DeserializeProperty( 
						entry, 
						typeof( DefaultableBoolean ),
						this.customizedVisible );
					break;
				case "Key":
					base.Key = 
						Utils.DeserializeProperty( 
						entry, 
						typeof( String ),
						base.Key ) as String;
					break;
				case "SharedProps":
					this.sharedProps = 
						Utils.DeserializeProperty( 
						entry, 
						typeof( SharedProps ),
						 this.sharedProps ) as SharedProps;
					break;
				case "Tag":
					this.DeserializeTag( entry );
					break;
				case "UnderlyingToolTypeID":
					string underlyingToolTypeID = 
						Utils.DeserializeProperty( 
						entry, 
						typeof( String ),
						null ) as String;
				
					if ( null != underlyingToolTypeID )
						this.underlyingToolTypeID =
							ToolTypeID.GetToolTypeIDFromString( underlyingToolTypeID );
					break;

				case "UnderlyingToolOwnerIsMenu":
					this.underlyingToolOwnerIsMenu =
						(bool)Utils.DeserializeProperty( entry, typeof( bool ), this.underlyingToolOwnerIsMenu );
					break;

				case "UnderlyingToolOwnerOccurrence":
					this.underlyingToolOwnerOccurrence =
						(int)Utils.DeserializeProperty( entry, typeof( int ), this.underlyingToolOwnerOccurrence );
					break;

				case "UnderlyingToolOwnerKey":
					this.underlyingToolOwnerKey =
						Utils.DeserializeProperty( entry, typeof( string ), this.underlyingToolOwnerKey ) as string;
					break;
			}
			#endregion // switch ( name )
		}
	}

	/// <summary>
	/// See <see cref="System.Runtime.Serialization.ISerializable"/> for more information.
	/// </summary>
	/// <param name="info"></param>
	/// <param name="context"></param>
	protected virtual void GetObjectData(  SerializationInfo info,
		StreamingContext context  ) 
	{
		info.AssemblyName	= "Infragistics.Win.UltraWinToolbars";

		if ( this.ShouldSerializeInstanceProps() )
			Utils.SerializeProperty( info, "InstanceProps", this.instanceProps );

		// The key is settable via the design time.
		//
		Utils.SerializeProperty( info, "Key", this.Key );

		if ( this.ShouldSerializeSharedProps()  )
			Utils.SerializeProperty( info, "SharedProps", this.sharedProps );
		
		// See if we have any tag that needs serialization/deserialziation.
		//
		this.SerializeTag( info );

		if ( this.ShouldSerializeCustomizedCaption() )
			Utils.SerializeProperty( info, "CustomizedCaption", this.CustomizedCaption );

		if ( this.ShouldSerializeCustomizedDisplayStyle() )
			Utils.SerializeProperty( info, "CustomizedDisplayStyle", this.CustomizedDisplayStyle );

		if ( this.ShouldSerializeCustomizedIsFirstInGroup() )
			Utils.SerializeProperty( info, "CustomizedIsFirstInGroup", this.CustomizedIsFirstInGroup );
		
		if ( this.ShouldSerializeCustomizedRecentlyUsed() )
			Utils.SerializeProperty( info, "CustomizedRecentlyUsed", this.CustomizedRecentlyUsed );

		if ( this.ShouldSerializeCustomizedVisible() )
			Utils.SerializeProperty( info, "CustomizedVisible", this.CustomizedVisible );
		
		if ( null != this.underlyingToolTypeID )
		{
			Utils.SerializeProperty( info, "UnderlyingToolTypeID", this.underlyingToolTypeID.ToString( ) );

			Utils.SerializeProperty( info, "UnderlyingToolOwnerIsMenu", this.underlyingToolOwnerIsMenu );
			Utils.SerializeProperty( info, "UnderlyingToolOwnerOccurrence", this.underlyingToolOwnerOccurrence );
		}

		if ( this.underlyingToolOwnerKey != string.Empty && null != this.underlyingToolOwnerKey )
			Utils.SerializeProperty( info, "UnderlyingToolOwnerKey", this.underlyingToolOwnerKey );
	}
	#endregion // ISerializable Implementation

	#region Base Class Overrides

	/// <summary>
	/// Called when the object is added to a collection.
	/// </summary>
	/// <param name="collection">Collection to which the item has been added.</param>
	protected override void OnAddedToCollection( KeyedSubObjectsCollectionBase collection )
	{
		ToolsCollectionBase tbxCollection = collection as ToolsCollectionBase;
		if ( null != tbxCollection )
		{
			if ( tbxCollection.OwnerIsToolbarsManager || tbxCollection.OwnerIsPopupMenu || tbxCollection.OwnerIsToolbar )
			{
				base.OnAddedToCollection( collection );
				this.parentCollection = collection;
			}
		}
	}

	/// <summary>
	/// Returns a string that represents the current object.
	/// </summary>
	/// <returns>A String representation of ToolBase with the Key of this tool and the short type name of this tool.</returns>
	public override string ToString()
	{
		StringBuilder sb = new StringBuilder();
		if ( this.Key != null && this.Key.Length > 0 )
		{
			sb.Append( "[" );
			sb.Append( this.Key );
			sb.Append( "] - " );
		}

		sb.Append( this.GetType().Name );

		return sb.ToString(); 
	}

	/// <summary>
	/// Called when the object is removed from collection.
	/// </summary>
	/// <param name="collection"></param>
	protected override void OnRemovedFromCollection( KeyedSubObjectsCollectionBase collection )
	{
		base.OnRemovedFromCollection( collection );
		
		if ( collection == this.parentCollection )
			this.parentCollection = null;
	}
	#endregion // Base Class Overrides

		#region AllowMultipleInstancesResolved
	/// <summary>
	/// Gets the corresponding tool's resolved value.
	/// </summary>
	/// <remarks><p class="body">Determines whether multiple instances on the popup menu or toolbar can be created for the underlying tool of this tool. If false and there already is an instance of the underlying tool on the popup menu or toolbar, then another instance will not be created.</p></remarks>
	/// <seealso cref="ToolBase.Index"/>
	/// <seealso cref="UltraToolbar.Visible"/> <seealso cref="UltraToolbar"/> <seealso cref="DefaultableBoolean"/>
	[ Browsable( false ), DesignerSerializationVisibility( DesignerSerializationVisibility.Hidden ) ]
	public bool AllowMultipleInstancesResolved 
	{
		get
		{	
			return null != this.UnderlyingTool &&
				this.UnderlyingTool.SharedProps.AllowMultipleInstances;
		}
	}
		#endregion // AllowMultipleInstancesResolved

	#region AttachedParentTool

	/// <summary>
	/// Returns the tool that this tool is attached to.
	/// </summary>
	/// <remarks>
	/// <p class="body">The AttachedParentTool proeprty provides access to the tool the tool is attached to. This only applies to MDI merged tools.</p>
	/// </remarks>
	[ EditorBrowsable( EditorBrowsableState.Never ) ]
	[ DesignerSerializationVisibility( DesignerSerializationVisibility.Hidden ) ]
	[ Browsable( false ) ]
	public ToolBase AttachedParentTool
	{
		get
		{
			return this.attachedParentTool;
		}
	}
		#endregion // AttachedParentTool

	#region CaptionResolved
	/// <summary>
	/// Caption of the tool that this instance refers to.
	/// </summary>
	[ DesignerSerializationVisibility( DesignerSerializationVisibility.Hidden ) ]
	[ Browsable( false ) ]
	public string CaptionResolved
	{
		get
		{
			// If the caption was customized then return the customized caption.
			//
			if ( this.ShouldSerializeCustomizedCaption( ) )
				return this.CustomizedCaption;

			if( this.UnderlyingTool != null &&
				this.UnderlyingTool.instanceProps != null &&
				this.UnderlyingTool.instanceProps.ShouldSerializeCaption( ) )
				return this.UnderlyingTool.instanceProps.Caption;


			if ( null != this.UnderlyingTool && 
				this.UnderlyingTool.SharedProps.ShouldSerializeCaption( ) )
				return this.UnderlyingTool.SharedProps.Caption;

			return string.Empty;
		}
	}
	#endregion // CaptionResolved
	
	#region CustomizerCaptionResolved
	/// <summary>
	/// Resolved value of the tool's customizer caption.
	/// </summary>
	[ DesignerSerializationVisibility( DesignerSerializationVisibility.Hidden ) ]
	[ Browsable( false ) ]
	public string CustomizerCaptionResolved
	{
		get
		{
			if ( null != this.UnderlyingTool && this.UnderlyingTool.SharedProps.ShouldSerializeCustomizerCaption( ) )
				return this.UnderlyingTool.SharedProps.CustomizerCaption;

			string caption = string.Empty;
			if ( null != this.UnderlyingTool )
				caption = this.UnderlyingTool.CaptionResolved;

			if ( caption != null && caption.Length > 0 )
				return caption;

			return this.Key;
		}
	}
	#endregion // CustomizerCaptionResolved

	#region CustomizerDescriptionResolved
	/// <summary>
	/// Resolved value of the tool's customizer description.
	/// </summary>
	[ DesignerSerializationVisibility( DesignerSerializationVisibility.Hidden ) ]
	[ Browsable( false ) ]
	public string CustomizerDescriptionResolved
	{
		get
		{
			if ( null != this.UnderlyingTool )
				return this.UnderlyingTool.SharedProps.CustomizerDescription;

			return string.Empty;
		}
	}
	#endregion // CustomizerDescriptionResolved

	#region DisplayStyleResolved

	/// <summary>
	/// Gets the resolved display style of the tool.
	/// </summary>
	[ Browsable( false ) ]
	[ DesignerSerializationVisibility( DesignerSerializationVisibility.Hidden ) ]
	public ToolDisplayStyle DisplayStyleResolved
	{
		get
		{
			if ( this.ShouldSerializeCustomizedDisplayStyle( ) )
				return this.CustomizedDisplayStyle;

			if ( null != this.UnderlyingTool && null != this.UnderlyingTool.instanceProps &&
				this.UnderlyingTool.instanceProps.ShouldSerializeDisplayStyle( ) )
				return this.UnderlyingTool.instanceProps.DisplayStyle;

			if ( null != this.UnderlyingTool && this.UnderlyingTool.SharedProps.ShouldSerializeDisplayStyle( ) )
				return this.UnderlyingTool.SharedProps.DisplayStyle;

			if ( null != this.UnderlyingTool )
			{
				if ( this.UnderlyingTool.OwnerIsToolbar )
				{
					UltraToolbar toolbar = (UltraToolbar)this.UnderlyingTool.Owner;
					return toolbar.SettingsResolved.ToolDisplayStyleResolved;
				}

				if ( this.UnderlyingTool.OwnerIsMenu )
				{
					PopupMenuTool menu = (PopupMenuTool)this.UnderlyingTool.Owner;
					return menu.SettingsResolved.ToolDisplayStyleResolved;
				}
			}

			return ToolDisplayStyle.DefaultForToolType;
		}
	}
	#endregion // DisplayStyleResolved

	#region DefaultSize

	/// <summary>
	/// Returns the default size of this tool specified in pixels.
	/// </summary>
	/// <remarks>
	/// <p class="body">This property specifies the default width of tool in pixels. Determines this tool's default width when the tool's display style is ImageAndText or TextOnly. This only applies to tools that support width.</p>
	/// <seealso cref="ToolDisplayStyle"/>
	/// <seealso cref="ToolBase.WidthResolved"/>
	/// <seealso cref="ButtonTool"/>
	/// </remarks>
	[ Browsable( false ) ]
	[ DesignerSerializationVisibility( DesignerSerializationVisibility.Hidden ) ]
	public virtual System.Drawing.Size DefaultSize
	{
		get
		{
			return new System.Drawing.Size( DEFAULT_TOOL_WIDTH, DEFAULT_TOOL_HEIGHT );
		}
	}
		#endregion // DefaultSize

	#region EnabledResolved

	/// <summary>
	/// Determines if the tool is enabled or not.
	/// </summary>
	/// <remarks>
	/// <ul class="body">
	/// <li>
	/// <p class="body">Disables the tool when set False. Tools that are disabled are still visible but can not be accessed.  Use the Visible property to make a tool inaccessible.</p>
	/// <p class="body">This property affects all instances of this tool.</p>
	/// <seealso cref="ToolBase.InstanceProps"/>
	/// <seealso cref="ToolInstanceProps.Enabled"/>
	/// </li>
	/// </ul>
	/// </remarks>
	[ Browsable( false ) ]
	[ DesignerSerializationVisibility( DesignerSerializationVisibility.Hidden ) ]
	public bool EnabledResolved
	{
		get
		{
			if ( null == this.UnderlyingTool )
				return false;

			// We don't want to use this.UnderlyingTool for system action tools.
			//
			if ( this is SystemActionTool )
				return ((SystemActionTool)this).Enabled;

			if ( ! this.UnderlyingTool.SharedProps.Enabled )
				return false;

			// A control container tool's control may get removed from the toolbars
			// manager while in dev environment. We need to disable the tool.
			//
			if ( this.IsControlContainer && null != this.ToolbarsManager && ! this.ToolbarsManager.IsDesignMode && null == this.Control )
				return false;

			return null != this.ToolbarsManager && this.ToolbarsManager.Enabled;
		}
	}
		#endregion // EnabledResolved

	#region Height

	/// <summary>
	/// Height, in pixels, of the ToolBase.
	/// </summary>
	[ Browsable( false ) ]
	[ DesignerSerializationVisibility( DesignerSerializationVisibility.Hidden ) ]	
	public int Height
	{
		get
		{
			return this.CalculateLogicalSizeOfToolInstance( ).Height;
		}
	}
		#endregion // Height

	#region Index
	/// <summary>
	/// Returns the position of this tool within its parent <see cref="ToolBase.ParentCollection"/>.
	/// </summary>
	[ Browsable( false ) ]
	[ MergableProperty( false ) ]
	[ DesignerSerializationVisibility( DesignerSerializationVisibility.Hidden ) ]
	public int Index
	{
		get
		{
			if ( null != this.parentCollection )
			{
				// Use the index cache as opposed to always calling IndexOf.
				//
				if ( this.index >= 0 && this.index < this.parentCollection.Count && this == this.parentCollection.GetItem( this.index ) )
					return this.index;

				this.index = this.parentCollection.IndexOf( this );
				return this.index;
			}

			return -1;
		}
	}
	#endregion // Index

	#region InstanceProps

	/// <summary>
	/// Returns the <see cref="ToolInstanceProps"/> object that contains properties that apply only to the current instance of the tool. NOTE: Get accessor will create the object if it does not already exist. Use the ShouldSerializeInstanceProps method if you do not want to create the object unnecessarily.
	/// </summary>
	/// <remarks>
	/// <p class="body">Returns the ToolInstanceProps object that contains properties that apply only to the current instance of the tool.</p>
	/// <seealso cref="ToolBase.ShouldSerializeInstanceProps()"/>
	/// </remarks>
	[ LocalizedDescription("LD_ToolBase_P_InstanceProps") ]
	[ LocalizedCategory("LC_Data") ]
	[ DesignerSerializationVisibility( DesignerSerializationVisibility.Content ) ]
	public InstanceProps InstanceProps
	{
		get
		{
			// Root tools don't have instance props, unless their underlying tool is a popup menu tool.
			//
			if ( this.IsRootTool && ! ( this.UnderlyingTool is PopupMenuTool ) )
			{
				this.instanceProps = null;
				return null;
			}

			if ( null == this.instanceProps ) 
			{
				this.instanceProps = new InstanceProps( this );
				this.instanceProps.SubObjectPropChanged += new SubObjectPropChangeEventHandler( this.SubObjectPropChangeHandler );
			}

			return this.instanceProps;
		}
	}

		/// <summary>
		/// See <see cref="ToolBase.InstanceProps"/> for more information.
		/// </summary>
		protected bool ShouldSerializeInstanceProps( ) 
		{
			// Don't disable instance props on popup menu tools.
			// 
			if ( this.IsRootTool && ! ( this is PopupMenuTool ) )
				return false;

			if ( null == this.instanceProps )
				return false;

			// Instance props shared with the tool that this was cloned from are serialized there.
			//
			if ( null != this.clonedFromTool && object.ReferenceEquals( this.clonedFromTool.instanceProps, this.instanceProps ) )
				return false;

			return this.instanceProps.ShouldSerialize( );
		}
		
		/// <summary>
		/// See <see cref="ToolBase.InstanceProps"/> for more information.
		/// </summary>
		[ EditorBrowsable( EditorBrowsableState.Advanced ) ]
		public void ResetInstanceProps()
		{
			if ( null != this.instanceProps )
			{
				this.instanceProps.Reset( );
				this.instanceProps.SubObjectPropChanged -= new SubObjectPropChangeEventHandler( this.SubObjectPropChangeHandler );
			}
		}
		#endregion // InstanceProps

	#region IsActiveTool

	/// <summary>
	/// Determines if this tool is the active tool.
	/// </summary>
	/// <remarks>
	/// <p class="body">You use this property to get/set whether this tool is active or not. You can set this propert to true to activate this tool. If you set this property to false and if this tool were activated, this tool will be deactivated.</p>
	/// <seealso cref="UltraToolbarsManager.ActiveTool"/>
	/// </remarks>
	[ DesignerSerializationVisibility( DesignerSerializationVisibility.Hidden ) ]
	[ Browsable( false ) ]
	public bool IsActiveTool
	{
		get
		{
			UltraToolbarsManager manager = this.ToolbarsManagerInControl;

			// The active tool could be a cloned instance, so check its underlying tool as well.
			//
			return null != manager && null != manager.ActiveTool && 
				( manager.ActiveTool == this || manager.ActiveTool.UnderlyingTool == this );
		}
		set
		{
			// See if this tool is hooked into a toolbars manager.
			//
			if ( null == this.ToolbarsManagerInControl )
				throw new InvalidOperationException( SR.GetString("LE_V2_Exception_43") );

			// Activate ourselves in the toolbars manager if we need to be made active.
			// Otherwise clear the active tool.
			//
			if ( value )
				this.ToolbarsManager.ActiveTool = this;
			else
				this.ToolbarsManager.ActiveTool = null;
		}
	}
		#endregion // IsActiveTool

	#region IsFirstInGroupResolved

		/// <summary>
		/// Gets the resolved value of the corresponding tool's property.
		/// </summary>
		/// <remarks>
		/// <p class="body">This method determines whether the tool instance toolbar area is first in the group. Forces a separator bar to be displayed before this tool instance.</p>
		/// </remarks>
		[ Browsable( false ) ]
		[ DesignerSerializationVisibility( DesignerSerializationVisibility.Hidden ) ]
		public bool IsFirstInGroupResolved 
		{
			get
			{
				if ( this.ShouldSerializeCustomizedIsFirstInGroup( ) )
					return DefaultableBoolean.True == this.CustomizedIsFirstInGroup;

				return null != this.instanceProps && this.instanceProps.IsFirstInGroup;
			}
		}
		#endregion // IsFirstInGroupResolved

	#region IsRootTool
	/// <summary>
	/// Determines if this tool is hooked into the tools collection of a toolbars manager.
	/// </summary>
	[ Browsable( false ) ]
	[ DesignerSerializationVisibility( DesignerSerializationVisibility.Hidden ) ]
	public bool IsRootTool 
	{
		get
		{
			// If the parent collection's owner is the tools manager then this tool
			// is a root tool.
			//
			return null != this.ParentCollection && this.ParentCollection.OwnerIsToolbarsManager;
		}
	}

		#endregion // IsRootTool

	#region Key

	/// <summary>
	/// Returns or sets the tool's unique ID. This property sets the unique ID for this tool.
	/// </summary>
	/// <remarks>
	/// <ul class="body">
	/// <li>
	/// <p class="body">This property sets the unique ID for this tool. The name or key of the specific tool owned by the UltraToolbarsManager object. The key specified is used as the name for the .NET component this tool represents at design time.</p>
	/// </li>
	/// </ul>
	/// </remarks>
	[ LocalizedDescription("LD_ToolBase_P_Key") ]
	[ LocalizedCategory("LC_Data") ]
	[ MergableProperty( false ) ]
	public override string Key
	{
		get
		{
			return base.Key;
		}
		set
		{
			// Key can not be empty for tools.
			//
			if ( null == value || string.Empty == value || value.Length < 1 )
				throw new ArgumentNullException(SR.GetString("LE_V2_Exception_64"));

			// If we are not in design mode, then the tool's key can only be set through initialization.
			//
			if ( null != this.ToolbarsManager && ! this.ToolbarsManager.IsDesignMode )			
				throw new NotSupportedException( SR.GetString("LE_V2_Exception_54") );

			if ( ! this.Key.Equals( value ) )
			{
				this.VerifyCanBeModified( );

				ToolBase rootTool = this.SharedProps.RootTool;
				if ( null != rootTool && null != this.ToolbarsManager )
					this.ToolbarsManager.Tools.ValidateKeyChange( rootTool, value );

				base.Key = value;

				if ( null != rootTool )
				{
					// If this is not a root tool (ie. a tool in popup menu or a toolbar),
					// then we need to change the root tool's key by calling InternalSetKey
					// which bypasses the Key setter.
					//
					if ( ! this.IsRootTool )
						rootTool.InternalSetKey( value );

                    ToolEnumerator toolInstances = this.SharedProps.ToolInstances.GetEnumerator( );

                    while ( toolInstances.MoveNext( ) )
					{
						ToolBase tool = toolInstances.Current;
						tool.InternalSetKey( value );
					}
				}

				this.NotifyPropChange(PropertyIds.Key);
			}
		}
	}

	/// <summary>
	/// The key is never serialized at the tool level.
	/// </summary>
	public override bool ShouldSerializeKey()
	{
		return false;
	}
		#endregion // Key

	#region MaxWidthResolved

	/// <summary>
	/// Returns the maximum width of this tool in pixels.
	/// </summary>
	/// <remarks>
	/// <p class="body">This property specifies the maximum size, in pixels, that this tool can be. This only applies to tools that support width.</p>
	/// </remarks>
	[ Browsable( false ) ]
	[ DesignerSerializationVisibility( DesignerSerializationVisibility.Hidden ) ]
	public int MaxWidthResolved
	{
		get
		{
			if ( null != this.UnderlyingTool && null != this.UnderlyingTool.instanceProps && 
				this.UnderlyingTool.instanceProps.ShouldSerializeMaxWidth( ) )
				return this.UnderlyingTool.instanceProps.MaxWidth;

			if ( null != this.UnderlyingTool && this.UnderlyingTool.SharedProps.ShouldSerializeMaxWidth( ) )
				return this.UnderlyingTool.SharedProps.MaxWidth;

			return 0;
		}
	}
		#endregion // MaxWidthResolved

	#region MinWidthResolved

    /// <summary>
    /// Gets the resolved minimum width of the tool in pixels. 
    /// </summary>
    /// <remarks>
    /// <p class="body">Returns the minimum size in pixels that this tool can be.</p>
    /// </remarks>
    [ Browsable( false ) ]
    [ DesignerSerializationVisibility( DesignerSerializationVisibility.Hidden ) ]
    public  int MinWidthResolved
	{
		get
		{
			if ( null != this.UnderlyingTool && null != this.UnderlyingTool.instanceProps && 
				this.UnderlyingTool.instanceProps.ShouldSerializeMinWidth( ) )
				return this.UnderlyingTool.instanceProps.MinWidth;

			if ( null != this.UnderlyingTool && this.UnderlyingTool.SharedProps.ShouldSerializeMinWidth( ) )
				return this.UnderlyingTool.SharedProps.MinWidth;

			return this.MinimumSize.Width;
		}
	}
		#endregion // MinWidthResolved

	#region MinimumSize

	/// <summary>
	/// Returns the minimum size with which the button can be sized.
	/// </summary>
	[ Browsable( false ) ]
	[ DesignerSerializationVisibility( DesignerSerializationVisibility.Hidden ) ]
	public virtual System.Drawing.Size MinimumSize
	{
		get
		{
            return new System.Drawing.Size( DEFAULT_TOOL_WIDTH, DEFAULT_TOOL_HEIGHT );
		}
	}
		#endregion // MinimumSize

	#region Owner

	/// <summary>
	/// Returns the object that owns the tool.
	/// </summary>
	/// <remarks>
	/// This property returns the corresponding popup menu, toolbar, toolbar manager, or null.
	/// </remarks>
	[ DesignerSerializationVisibility( DesignerSerializationVisibility.Hidden ) ]
	[ Browsable( false ) ]
	public object Owner 
	{
		get
		{
			if ( null != this.attachedParentTool )
				return this.attachedParentTool.Owner;
			
			if ( null != this.ParentCollectionOwner )
				return this.ParentCollectionOwner;

			if ( this is SystemActionTool )
				return ((SystemActionTool)this).OwnerInternal;

			if ( this is SystemMenuTool )
				return ((SystemMenuTool)this).OwnerInternal;

			if ( null != this.ParentCollection )
				return this.ParentCollection.Owner;
			
			return null;
		}
	}
		#endregion // Owner

	#region OwnerIsMenu
	/// <summary>
	/// Determines if the tool's owner is a menu.
	/// </summary>
	[ Browsable( false ) ]
	[ DesignerSerializationVisibility( DesignerSerializationVisibility.Hidden ) ]
	public bool OwnerIsMenu
	{
		get
		{
			return this.Owner is PopupMenuTool;
		}
	}
		#endregion // OwnerIsMenu

	#region OwnerIsNull
	/// <summary>
	/// Determines if this tool is owned by a tools manager, a popup menu or a toolbar.
	/// </summary>
	[ Browsable( false ) ]
	[ DesignerSerializationVisibility( DesignerSerializationVisibility.Hidden ) ]
	public bool OwnerIsNull
	{
		get
		{
			return null == this.Owner;
		}
	}
		#endregion // OwnerIsNull

	#region OwnerIsToolbar
	/// <summary>
	/// Determines if the tool's owner is a toolbar.
	/// </summary>
	[ Browsable( false ) ]
	[ DesignerSerializationVisibility( DesignerSerializationVisibility.Hidden ) ]
	public bool OwnerIsToolbar
	{
		get
		{
			return this.Owner is UltraToolbar;
		}
	}
		#endregion // OwnerIsToolbar

	#region OwnerIsToolbarsManager
	/// <summary>
	/// Determines if this tool is hooked into a tools manager.
	/// </summary>
	[ Browsable( false ) ]
	[ DesignerSerializationVisibility( DesignerSerializationVisibility.Hidden ) ]	
	public bool OwnerIsToolbarsManager
	{
		get
		{
			return this.Owner is UltraToolbarsManager;
        }
    }
		#endregion // OwnerIsToolbarsManager

	#region OwningMenu
	/// <summary>
	/// Returns the menu this tool instance belongs to.
	/// </summary>
	/// <remarks>
	/// <p class="body">This property returns the corresponding menu if this tool is hooked into a menu. If this tool isn't hooked into a menu, then this property returns null.</p>
	/// <seealso cref="ToolBase.Owner"/> <seealso cref="ToolBase.OwningToolbar"/>
	/// <seealso cref="ToolsCollectionBase.ToolbarsManager"/>
	/// </remarks>
	[ Browsable( false ) ]
	[ DesignerSerializationVisibility( DesignerSerializationVisibility.Hidden ) ]
	public PopupMenuTool OwningMenu
	{
		get
		{
			return this.Owner as PopupMenuTool;
		}
	}
		#endregion // OwningMenu

	#region OwningToolbar
	/// <summary>
	/// Returns the toolbar that this tool instance belongs to.
	/// </summary>
	/// <remarks>
	/// <p class="body">This property returns the corresponding toolbar if this tool is hooked into a toolbar. If this tool isn't hooked into a toolbar, then this property returns null.</p>
	/// <seealso cref="ToolBase.Owner"/> <seealso cref="ToolBase.OwningMenu"/>
	/// <seealso cref="ToolsCollectionBase.ToolbarsManager"/>
	/// </remarks>
	[ Browsable( false ) ]
	[ DesignerSerializationVisibility( DesignerSerializationVisibility.Hidden ) ]
	public UltraToolbar OwningToolbar
	{
		get
		{
			return this.Owner as UltraToolbar;
		}
	}
		#endregion // OwningToolbar

	#region ParentCollection

	/// <summary>
	/// Returns the ToolsCollection collection this tool is in.
	/// </summary>
	[ DesignerSerializationVisibility( DesignerSerializationVisibility.Hidden ) ]
	[ Browsable( false ) ]
	public ToolsCollectionBase ParentCollection
	{
		get
		{
			return (ToolsCollectionBase)this.parentCollection;
		}
	}
	#endregion // ParentCollection

	#region RecentlyUsedResolved

	/// <summary>
	/// Gets the corresponding tool's resolved value.
	/// </summary>
	/// <remarks>
	/// <p class="body">Determines whether this tool instance has been used recently. If RecentlyUsed is False, this tool instance will disappear when ToolbarsManager.ShowFullMenusAfterDelay is True.</p>
	/// </remarks>
	/// <seealso cref="UltraToolbarsManager.ShowFullMenusAfterDelay"/>
	[ Browsable( false ) ]
	[ DesignerSerializationVisibility( DesignerSerializationVisibility.Hidden ) ]
	public bool RecentlyUsedResolved
	{
		get
		{
			if ( this.ShouldSerializeCustomizedRecentlyUsed( ) )
				return DefaultableBoolean.True == this.CustomizedRecentlyUsed;

			return null == this.UnderlyingTool || null == this.UnderlyingTool.instanceProps 
				|| this.UnderlyingTool.instanceProps.RecentlyUsed || this.UnderlyingTool.ClickCount > 0;
		}
	}
		#endregion // RecentlyUsedResolved

	#region SharedProps

	/// <summary>
	/// Returns the instance of the ToolSharedProps that contains the static properties that apply to either this tool or all of it's instances. 
	/// </summary>
	/// <remarks>
	/// <ul class="body">
	/// <li>
	/// <p class="body">Returns the instance of the ToolSharedProps object that contains the static properties that apply to either this tool or all of it's instances, ie. it contains the properties that pertain to all the instances of this tool.</p>
	/// </li>
	/// </ul>
	/// </remarks>
	[ LocalizedDescription("LD_ToolBase_P_SharedProps") ]
	[ LocalizedCategory("LC_Data") ]
	[ DesignerSerializationVisibility( DesignerSerializationVisibility.Content ) ]
	public SharedProps SharedProps
	{
		get
		{
			if ( null == this.sharedProps )
			{
				this.sharedProps = new SharedProps( );
				this.sharedProps.SubObjectPropChanged += new SubObjectPropChangeEventHandler( this.SubObjectPropChangeHandler );

				this.OnCreateSharedProps( );
			}

			return this.sharedProps;
		}
	}

		/// <summary>
		/// See <see cref="ToolBase.SharedProps"/> for more information.
		/// </summary>
		protected bool ShouldSerializeSharedProps( ) 
		{
			return this.IsRootTool && null != this.sharedProps && this.sharedProps.ShouldSerialize( );
		}

		/// <summary>
		/// See <see cref="ToolBase.SharedProps"/> for more information.
		/// </summary>
		[ EditorBrowsable( EditorBrowsableState.Advanced ) ]
		public void ResetSharedProps()
		{
			if ( null != this.sharedProps )
			{
				this.sharedProps.Reset( );
				this.sharedProps.SubObjectPropChanged -= new SubObjectPropChangeEventHandler( this.SubObjectPropChangeHandler );
			}
		}
		#endregion // SharedProps

	#region ShortcutResolved

		/// <summary>
		/// Gets the resolved shortcut for the corresponding tool.
		/// </summary>
		/// <remarks>
		/// <ul class="body">
		/// <li>
		/// <p class="body">Shortcut that was assigned to this tool.  Used to activate the tool directly without going through a menu.  Not applicable for Separator, Label or PopupMenu tools.</p>
		/// </li>
		/// </ul>
		/// </remarks>
		[ Browsable( false ) ]
		[ DesignerSerializationVisibility( DesignerSerializationVisibility.Hidden ) ]
		public Shortcut ShortcutResolved
		{
			get
			{
				if ( this.SharedProps.IsShortcutCustomized )
					return this.SharedProps.CustomizedShortcut;

				if ( null == this.UnderlyingTool )
					return Shortcut.None;

				if ( this.UnderlyingTool != this )
					return this.UnderlyingTool.ShortcutResolved;

				return this.SharedProps.Shortcut;
			}
		}
		#endregion // ShortcutResolved

	#region SpringResolved
		/// <summary>
		/// Gets the resolved value of the corresponding tool's property.
		/// </summary>
		/// <remarks>
		/// <p class="body">Causes the tool to be expanded to fill unused space in a toolbar. More than one tool can have Spring set to true. In that case the unused space is evenly allocated among all the tools that have Spring set to True.
		/// <seealso cref="DefaultableBoolean"/> 
		/// <seealso cref="ToolBase.WidthResolved"/> 
		/// <seealso cref="ToolBase.CanSetToolWidth"/> 
		/// </p>
		/// </remarks>
		[ Browsable( false ) ]
		[ DesignerSerializationVisibility( DesignerSerializationVisibility.Hidden ) ]
		public bool SpringResolved
		{
			get
			{
				if ( this.ToolbarsManager.Customizing  )
					return false;

				// Tools whose width can't be set don't spring.
				// 
				if ( ! this.CanSetToolWidth )
					return false;

				if ( null != this.instanceProps && this.instanceProps.ShouldSerializeSpring() ) 
				{
					if ( ! this.instanceProps.Spring )
						return false;
					else 
						return true;
				} 
				else 
					return this.SharedProps.Spring;
				}
			}
		#endregion // SpringResolved

	#region ToolbarsManager

	/// <summary>
	/// Returns the instance of the UltraToolbarsManager hosting this tool.
	/// </summary>
	[ DesignerSerializationVisibility( DesignerSerializationVisibility.Hidden ) ]
	[ Browsable( false ) ]
	public UltraToolbarsManager ToolbarsManager
	{
		get
		{
			if ( this is SystemActionTool || this is SystemMenuTool )
				if ( this.OwnerIsToolbar )
					return this.OwningToolbar.ToolbarsManager;
				else
					return this.OwningMenu.ToolbarsManager;

			if ( null != this.ParentCollection )
				return this.ParentCollection.ToolbarsManager;

			return null;
		}
	}
		#endregion // ToolbarsManager

	#region ToolbarsManagerInControl

		/// <summary>
		/// Returns the tool's tools manager that's in control. This can be different from the ToolbarsManager property 
		/// for toolbars and tools, when the mutiple-document-interface mode is Merge and a secondary tools manager is in 
		/// control. The ToolbarsManagerInControl property returns the manager that's in control, whereas ToolbarsManager
		/// property returns the tools manager that the tool or toolbar is hooked into.
		/// </summary>
		internal UltraToolbarsManager ToolbarsManagerInControl 
		{
			get 
			{
                UltraToolbarsManager manager = null;

                if (this.attachedParentTool != null)
                    manager = this.attachedParentTool.ToolbarsManager;

                if (manager == null)
                    manager = this.ToolbarsManager;

                if (manager == null)
                    return null;

				if( manager.MdiParentManager != null && manager.IsMdiMerged )
					return manager.MdiParentManager;
				
				return manager;
			}
		}
		#endregion // ToolbarsManagerInControl

	#region ToolTipTextResolved

	/// <summary>
	/// Gets the resolved value of the corresponding tool's property.
	/// </summary>
	/// <remarks>
	/// <p class="body">This method determines the text that is displayed in the ToolTip for the corresponding tool.</p>
	/// </remarks>
	[ Browsable( false ) ]
	[ DesignerSerializationVisibility( DesignerSerializationVisibility.Hidden ) ]	
	public string ToolTipTextResolved
	{
		get
		{
			if ( this is QuickCustomizeTool )
				return this.ToolbarsManager.QuickCustomizeToolTipText;

			if ( this is SystemMenuTool )
				return string.Empty;

			if ( null != this.UnderlyingTool && this.UnderlyingTool.SharedProps.ShouldSerializeToolTipText() )
				return this.UnderlyingTool.SharedProps.ToolTipText;
			string caption = this.CaptionResolved;
			if ( null == caption || caption.Length < 1 ) 
				return caption;

			if ( null != this.captionAsToolTip && object.ReferenceEquals( caption, this.captionAsToolTipSource ) )
				return this.captionAsToolTip;

			this.captionAsToolTipSource = caption;

			int idx = caption.IndexOf('&');

			if (idx < 0)
			{
				return this.captionAsToolTip = caption;
			}
			try
			{
				int ampCount = 1;
				int nIdx = idx;
				int[] indexes = new int[caption.Length/2+1];
				indexes[0] = idx;

				while (nIdx < caption.Length-2
					&& ((idx = caption.IndexOf('&', nIdx+2)) > nIdx )
					)
				{
					indexes[ampCount] = idx;
					nIdx = idx;
					ampCount++;
				}

				StringBuilder sb = new StringBuilder(caption.Length + 1);
				for (int i = 0; i < ampCount; i++)
				{
					if (i == 0 && indexes[i] > 0)
						sb.Append(caption.Substring(0, indexes[i]));

					if ( i == ampCount-1 )
					{
						if ( indexes[i] + 1 < caption.Length )
							sb.Append(caption.Substring(indexes[i] + 1));
					}
					else
					{
						sb.Append(caption.Substring(indexes[i] + 1, indexes[i + 1] -  (1 + indexes[i])));
					}
				}

				this.captionAsToolTip = sb.ToString();
			}
			catch
			{
				this.captionAsToolTip = caption;
			}

			return this.captionAsToolTip;
		}
	}
		#endregion // ToolTipTextResolved

	#region UIElement
	/// <summary>
	/// Gets the UI element associated with the corresponding tool.
	/// </summary>
	/// <remarks>
	/// <p class="body">Returns the element that is used to display the tool.  This is a read-only property or may have no value if the tool is hidden or has been removed from the bar.
	/// </p>
	/// <seealso cref="UltraToolbarsManager.UIElement"/>
	/// <seealso cref="UltraToolbar.UIElement"/>
	/// </remarks>
	[ Browsable( false ) ]
	[ DesignerSerializationVisibility( DesignerSerializationVisibility.Hidden ) ]
	public UIElement UIElement
	{
		get
		{
			if ( null == this.ToolbarsManager )
				return null;

			if ( this.OwnerIsMenu )
				return this.ToolbarsManager.GetUIElement( typeof(PopupMenuItemUIElement), this );
			
			if ( this.OwnerIsToolbar )
                return this.ToolbarsManager.GetUIElement( this.GetToolbarUIElementType( ), this );
		
			return null;
		}
	}
		#endregion // UIElement

	#region UnderlyingTool
	/// <summary>
	/// Returns the instance of the tool that this is a clone of. 
	/// </summary>
	/// <remarks>
	/// <p class="body">This property returns the reference to the tool that this tool refers to.</p>
	/// <seealso cref="ToolBase.InstanceProps"/> <seealso cref="ToolInstanceProps"/> 
	/// <seealso cref="ToolBase.SharedProps"/>
	/// </remarks>
	[ Browsable( false ) ]
	[ DesignerSerializationVisibility( DesignerSerializationVisibility.Hidden ) ]
	public virtual ToolBase UnderlyingTool
	{
		get 
		{
			if ( this is PopupMenuTool )
			{
				if ( ! ((PopupMenuTool)this).IsMdiChildMenu )
					return this;

				if ( ! IsRootTool && null != this.sharedProps && null != this.sharedProps.RootTool )
					return this.sharedProps.RootTool.UnderlyingTool;
			}

			if ( null == this.underlyingTool )
			{
				ToolsCollectionBase.MergeToolData mergeToolData = base.Tag as ToolsCollectionBase.MergeToolData;
				if ( null != mergeToolData )
					return mergeToolData.ChildTool;

				// A placeholder tool without an underlying tool has none.
				//
				if( ! ( this is MdiMergePlaceholderTool ) )
					return this;
			}

			return underlyingTool;
		}
	}

		#region UnderlyingToolRaw

		// Once you set a tool's underlying tool to some other tool, you can't get back
		// to the original tool (because we override the UnderlyingTool property).
		//
		internal ToolBase UnderlyingToolRaw 
		{
			get
			{
				if ( this is PopupMenuTool && ! this.IsRootTool && null != this.sharedProps && null != this.sharedProps.RootTool )
					return this.sharedProps.RootTool.underlyingTool;

				return underlyingTool;
			}
		}

		#endregion // UnderlyingToolRaw

	#region UnderlyingToolOwnerOccurence

		internal int UnderlyingToolOwnerOccurrence
		{
			get
			{
				return this.underlyingToolOwnerOccurrence;
			}
		}

	#endregion // UnderlyingToolOwnerOccurence

	#region UnderlyingToolTypeID

		internal ToolTypeID UnderlyingToolTypeID 
		{
			get
			{
				// If there's no underlying tool, just return null
				if (this.underlyingToolTypeID == null)
				{
					if (null == this.UnderlyingTool)
						return null;
					this.underlyingToolTypeID = ToolTypeID.GetToolTypeIDFromType(this.UnderlyingTool.GetType());
				}

				return this.underlyingToolTypeID;
			}
		}

		#endregion // UnderlyingToolTypeID

	#endregion // UnderlyingTool

	#region VisibleResolved

	/// <summary>
	/// Determines if the tool is visible or not.
	/// </summary>
	/// <remarks>
	/// <ul class="body">
	/// <li>
	/// <p class="body">Hides the tool when set False. If both the Visible property and the Visible property of the toolbar on which this tool is displayed are true, then the tool is displayed if there is room on the toolbar. If the tool's Visible is true, but the toolbar's Visible is set False, then the tool will not be displayed.</p>
	/// <p class="body">This property affects all instances of this tool.</p>
	/// <seealso cref="UltraToolbar.Visible"/> 
	/// <seealso cref="UltraToolbar"/> <seealso cref="ToolBase.InstanceProps"/> 
	/// <seealso cref="ToolInstanceProps"/>
	/// </li>
	/// </ul>
	/// </remarks>
	[ Browsable( false ) ]
	[ DesignerSerializationVisibility( DesignerSerializationVisibility.Hidden ) ]
	public bool VisibleResolved
	{
		get 
		{
			return this.IsVisible( true );
		}
	}

	// Checks if the tool is visible ignoring the bumped from toolbar state.
	// 
	internal bool VisibleWhenFloating
	{
		get 
		{
			return this.IsVisible( false );
		}
	}
		#endregion // VisibleResolved

	#region WidthResolved

	/// <summary>
	/// Returns the width of this tool specified in pixels.
	/// </summary>
	/// <remarks>
	/// <p class="body">This property specifies the width of tool in pixels. Determines this tool's width when the tool's display style is ImageAndText or TextOnly. This only applies to tools that support width.</p>
	/// <seealso cref="ToolDisplayStyle"/>
	/// <seealso cref="ToolBase.DefaultSize"/>
	/// <seealso cref="ButtonTool"/>
	/// </remarks>
	[ Browsable( false ) ]
	[ DesignerSerializationVisibility( DesignerSerializationVisibility.Hidden ) ]
	public int WidthResolved
	{
		get
		{
			if( null != this.UnderlyingTool )
			{
				ToolBase oldParentTool = null;
				try
				{
					oldParentTool = this.AttachToUnderlyingTool( );

					if ( this.UnderlyingTool.CanSetToolWidth )
					{
						int width = 0;

						if ( this.UnderlyingTool.SpringWidth > 0 )
							width = this.UnderlyingTool.SpringWidth;
						else if ( null != this.UnderlyingTool.instanceProps && this.UnderlyingTool.instanceProps.ShouldSerializeWidth( ) ) 
							width = this.UnderlyingTool.instanceProps.Width;
						else if ( this.UnderlyingTool.SharedProps.ShouldSerializeWidth( ) ) 
							width = this.UnderlyingTool.SharedProps.Width;

						if ( width > 0 )
							return Math.Max( width, this.UnderlyingTool.MinimumSize.Width );
					}
                    
					// In case none of the widths were set return the tool instance logical width.
					// 
					return this.UnderlyingTool.CalculateLogicalSizeOfToolInstance().Width;
				}
				finally
				{
					if ( null != oldParentTool )
						oldParentTool.AttachToUnderlyingTool( );
				}
			}

			return 0;
		}
	}
		#endregion // WidthResolved

	#region Internal Properties

		#region AlignRightOnToolbar

		internal bool AlignRightOnToolbar
		{
			get
			{
				return this is SystemActionTool;
			}
		}

		#endregion // AlignRightOnToolbar

		#region BumpedFromToolbar

	/// <summary>
    /// Internal property used for docking support. This property returns true if the tool is bumped from a toolbar. Setting this property moves the bumped tool's corresponding control off the display area.
	/// </summary>
	/// <seealso cref="VisibleResolved"/>
	internal bool BumpedFromToolbar 
	{
		get
		{
			return this.bumpedFromToolbar;
		}
		set
		{
			if ( value != this.bumpedFromToolbar )
			{
				this.bumpedFromToolbar = value;

				// We need to hide the control when the tool is bumped.
				//
				if ( value && this.OwnerIsToolbar && this.UnderlyingTool is ControlContainerTool && null != this.Control && object.ReferenceEquals( this.ToolWithContainedControl, this ) )
					this.Control.Location = new Point( -10000, -10000 );
			}
		}
	}
		#endregion // BumpedFromToolbar

		#region CategoryResolved

	/// <summary>
	/// Returns the resolved category of the tool. This is same as SharedProps.Category if it's not a mdi merge tool or 
	/// it's a mdi merge tool but there is no underlying tool. Otherwise it returns the underlying tool's SharedProps.Category.
	/// </summary>
	internal string CategoryResolved
	{
		get
		{
			if ( this is MdiMergePlaceholderTool )
			{
				return null != this.underlyingTool ? this.underlyingTool.SharedProps.Category : string.Empty;
			}
			else if ( this is PopupMenuTool && this.IsMdiMergeTool
				&& null != this.underlyingTool
				)
			{
				return this.underlyingTool.SharedProps.Category;
			}
			
			return this.SharedProps.Category;
		}
	}

		#endregion // CategoryResolved

		#region ClickCount
		internal int ClickCount 
		{
			get
			{
				return this.clickCount;
			}
		}
		#endregion // ClickCount

		#region ClonedFromTool
		internal ToolBase ClonedFromTool
		{
			get
			{
				return this.clonedFromTool;
			}
		}
		#endregion // ClonedFromTool

	#region CustomizedCaption
	internal string CustomizedCaption 
	{
		get
		{
			return this.customizedCaption;
		}
		set
		{
			this.customizedCaption = value;
		}
	}
	
	internal bool ShouldSerializeCustomizedCaption( )
	{
		return this.customizedCaption != null && this.customizedCaption != string.Empty;
	}
		#endregion // CustomizedCaption

	#region CustomizedDisplayStyle
	internal ToolDisplayStyle CustomizedDisplayStyle 
	{
		get
		{
			return this.customizedDisplayStyle;
		}
		set
		{
			this.customizedDisplayStyle = value;
		}
	}
	
	internal bool ShouldSerializeCustomizedDisplayStyle( )
	{
		return this.customizedDisplayStyle != ToolDisplayStyle.Default;
	}
		#endregion // CustomizedDisplayStyle

		#region CustomizedIsFirstInGroup
		internal DefaultableBoolean CustomizedIsFirstInGroup 
		{
			get
			{
				return this.customizedIsFirstInGroup;
			}
			set
			{
				this.customizedIsFirstInGroup = value;
			}
		}
	
		internal bool ShouldSerializeCustomizedIsFirstInGroup( )
		{
			return this.customizedIsFirstInGroup != DefaultableBoolean.Default;
		}
		#endregion // CustomizedIsFirstInGroup

		#region CustomizedRecentlyUsed
		internal DefaultableBoolean CustomizedRecentlyUsed 
		{
			get
			{
				return this.customizedRecentlyUsed;
			}
			set
			{
				this.customizedRecentlyUsed = value;
			}
		}
	
		internal bool ShouldSerializeCustomizedRecentlyUsed( )
		{
			return this.customizedRecentlyUsed != DefaultableBoolean.Default;
		}
		#endregion // CustomizedRecentlyUsed

	#region CustomizedVisible
	internal DefaultableBoolean CustomizedVisible 
	{
		get
		{
			return this.customizedVisible;
		}
		set
		{
			if (this.customizedVisible != value)
			{
				this.customizedVisible = value;

				this.ToolbarsManager.DirtyAllElements();

				// notify the derived tools when the visibility has changed
				//
				this.OnVisibleChanged();
			}
		}
	}
	internal bool ShouldSerializeCustomizedVisible( )
	{
		return this.customizedVisible !=DefaultableBoolean.Default;
	}
	#endregion // CustomizedVisible

		#region DrawAsActive
		/// <summary>
		/// Determines whether the tool is drawn as active.
		/// </summary>
		protected internal virtual bool DrawAsActive
		{
			get
			{
				// If the tool is not enabled, then return false.
				//
				if ( ! this.EnabledResolved )
					return false;

				if ( this is Tools.SystemMenuTool )
					return this.OwnerIsMenu;

				return this.IsActiveTool;
			}
		} 
		#endregion // DrawAsActive

		#region ImageList
		internal ImageList ImageList
		{
			get
			{
				if ( this.IsMdiMergeTool && null != this.UnderlyingToolRaw )
				{
					ToolBase oldParentTool = null;
					try
					{
						oldParentTool = this.AttachToUnderlyingTool( );
						return this.UnderlyingToolRaw.ImageList;
					}
					finally
					{
						if ( null != oldParentTool )
							oldParentTool.AttachToUnderlyingTool( );
					}
				}

				object owner = this.Owner;
				if ( owner is PopupMenuTool )
					return this.ToolbarsManager.ImageListMenuResolved;
				else if ( owner is UltraToolbar )
					return this.ToolbarsManager.ImageListToolbarResolved;
				
				// For system menu tools since the Owner is not valid.
				if ( this is PopupMenuTool )
					return this.ToolbarsManager.ImageListMenuResolved;

				return null;
			}
		}
		#endregion // ImageList

	#region Inherited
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
		#endregion // Inherited

		#region InheritedResolved

	internal bool InheritedResolved 
	{
		get 
		{
			if ( null != this.sharedProps && null != this.sharedProps.RootTool )
				return this.sharedProps.RootTool.Inherited;

			return this.inherited;
		}
	}

		#endregion // InheritedResolved

	#region IsFirstVisibleTool
	internal bool IsFirstVisibleTool
	{
		get
		{
			if ( ! this.VisibleResolved )
				return false;

			if ( null != this.ParentCollection )
			{
				for ( int i = 0; i < this.ParentCollection.Count; i++ )
				{
					ToolBase tool = this.ParentCollection[i];
					if ( tool.VisibleResolved )
						return object.ReferenceEquals( tool, this );
				}
			}

			return false;
		}
	} 
		#endregion // IsFirstVisibleTool

	#region IsHiddenByMdiMerge
	/// <summary>
	/// Determines whether the tool is hidden by the MDI merge.
	/// </summary>
	protected internal virtual bool IsHiddenByMdiMerge
	{
		get
		{
			// Tools on tearaway toolbars aren't hidden.
			//
			if ( this.isHiddenByMdiMerge )
			{
				if ( ! this.OwnerIsToolbar || this.OwningToolbar.ToolbarType != ToolbarType.Tearaway )
					return true;
			}

			// Check to see if the root tool is hidden as well.
			// 
			if ( this.IsRootTool )
				return this.isHiddenByMdiMerge;

			return null != this.sharedProps	&& null != this.sharedProps.RootTool && this.sharedProps.RootTool.isHiddenByMdiMerge;
		}
		set
		{
			this.isHiddenByMdiMerge = value;
		}
	}
		#endregion // IsHiddenByMdiMerge

	#region IsSpecialTool
	internal bool IsSpecialTool
	{
		get
		{
			return this is QuickCustomizeTool || this is SystemActionTool || this is SystemMenuTool;
		}
	}
		#endregion // IsSpecialTool

	#region InstanceDisplaysImage

	/// <summary>
	/// Whether a particular tool instance displays an image.
	/// </summary>
	/// <remarks>
	/// <p class="body">Gets the resolved value for DisplayStyle.</p>
	/// </remarks>
    [EditorBrowsable(EditorBrowsableState.Advanced)]
    [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
    [Browsable( false ) ]
	public bool InstanceDisplaysImage
	{
		get
		{

			ToolBase tool;
			if ( null != this.UnderlyingTool )
				tool = this.UnderlyingTool;
			else
				tool = this;

			// Segmented arrow display style needs to be taken into account while resolving whether the
			// instance displays the image or text.
			// 
			if ( this.OwnerIsToolbar && this.IsVertical )
			{
				PopupToolBase popupTool = this.PopupTool;
				if ( null != popupTool && popupTool.DisplayDropDownArrowSegmented )
					return true;
			}

			switch ( this.DisplayStyleResolved ) 
			{
				case ToolDisplayStyle.TextOnlyAlways:
					return false;
				case ToolDisplayStyle.ImageAndText:
					return true;
				case ToolDisplayStyle.TextOnlyInMenus:
					if ( this.OwnerIsMenu )
						return false;
					break;
				case ToolDisplayStyle.ImageOnlyOnToolbars:
					if ( this.OwnerIsToolbar )
						return true;
					break;
			}

			if ( this.OwnerIsMenu )
				return tool.DefaultInstanceDisplaysImageOnMenus;
			else if ( this.OwnerIsToolbar )
				return tool.DefaultInstanceDisplaysImageOnToolbars;
			else
				return false;
		}
	}
		#endregion // InstanceDisplaysImage

	#region InstanceDisplaysText

	/// <summary>
	/// Whether a particular tool instance displays text.
	/// </summary>
	/// <remarks>
	/// <p class="body">Gets the resolved value for DisplayStyle.</p>
	/// </remarks>
	[EditorBrowsable(EditorBrowsableState.Advanced)]
    [DesignerSerializationVisibility( DesignerSerializationVisibility.Hidden ) ]
	[Browsable( false ) ]
	public bool InstanceDisplaysText
	{
		get
		{
			ToolBase tool;
			if ( null != this.UnderlyingTool )
				tool = this.UnderlyingTool;
			else
				tool = this;

			// Segmented arrow display style needs to be taken into account while resolving whether the
			// instance displays the image or text.
			// 
			if ( this.OwnerIsToolbar && this.IsVertical )
			{
				PopupToolBase popupTool = this.PopupTool;
				if ( null != popupTool && popupTool.DisplayDropDownArrowSegmented && this.InstanceDisplaysImage )
					return false;
			}

			switch ( this.DisplayStyleResolved ) 
			{
				case ToolDisplayStyle.TextOnlyAlways:
				case ToolDisplayStyle.ImageAndText:
					return true;
				case ToolDisplayStyle.ImageOnlyOnToolbars:
					if ( this.OwnerIsToolbar )
						return false;
					break;
			}

			if ( this.OwnerIsMenu )
				return tool.DefaultInstanceDisplaysTextOnMenus;
			else if ( this.OwnerIsToolbar )
				return tool.DefaultInstanceDisplaysTextOnToolbars;
			else
				return false;
		}
	}
		#endregion // InstanceDisplaysText

		#region IsMdiMergeTool

	internal bool IsMdiMergeTool 
	{
		get 
		{
			if ( this is MdiMergePlaceholderTool )
				return true;
			
			return this is PopupMenuTool && ((PopupMenuTool)this).IsMdiChildMenu;
        }
	}

		#endregion // IsMdiMergeTool

	#region IsVertical

	/// <summary>
	/// Determines whether this tool is on a vertical toolbar or not.
	/// </summary>
	internal bool IsVertical
	{
		get
		{
			return this.OwnerIsToolbar && ((UltraToolbar)this.Owner).IsVertical;
		}
	}
		#endregion // IsVertical

	#region MergeAsChildTool
	internal bool MergeAsChildTool
	{
		get
		{
			ToolsCollectionBase.MergeToolData mergeToolData = base.Tag as ToolsCollectionBase.MergeToolData;
			if ( null != mergeToolData )
				return null == mergeToolData.ParentTool;

			return this.mergeAsChildTool;
		}
		set
		{
			this.mergeAsChildTool = value;
		}
	}
		#endregion // MergeAsChildTool

	#region MergeOrderResolved
	internal int MergeOrderResolved
	{
		get
		{
			if ( null != this.UnderlyingTool && this.UnderlyingTool != this )
				return this.UnderlyingTool.MergeOrderResolved;

			return this.SharedProps.MergeOrder;
		}
	}
		#endregion // MergeOrderResolved

		#region MergeTypeResolved
	internal MenuMergeType MergeTypeResolved
	{
		get
		{
			if ( null != this.UnderlyingTool && this.UnderlyingTool != this )
				return this.UnderlyingTool.MergeTypeResolved;

			return this.SharedProps.MergeType;
		}
	}
		#endregion // MergeTypeResolved

		#region OwnerIndex

		internal int OwnerIndex
		{
			get
			{
				ToolsCollectionBase.MergeToolData mergeToolData = base.Tag as ToolsCollectionBase.MergeToolData;
				if ( null != mergeToolData )
				{
					if ( null != mergeToolData.ParentTool )
						return mergeToolData.ParentTool.OwnerIndex;
					else
						return mergeToolData.ChildTool.OwnerIndex;
				}

				if ( this.cachedOwnerIndex < 0 )
				{
					if ( this.IsRootTool )
						return -1;

					return this.Index;
				}

				return this.cachedOwnerIndex;
			}
		}
		#endregion // OwnerIndex

		#region OwnerOccurrence

	internal int OwnerOccurrence
	{
		get
		{
			if ( 0 == cachedOwnerOccurrence )
			{
				if ( this.IsMdiMergeTool && null != this.UnderlyingToolRaw )
				{
					return this.UnderlyingToolRaw.OwnerOccurrence;
				}
				else if ( null != this.ParentCollection )
				{
					return this.ParentCollection.GetOccurrenceNumber( this );
				}
			}
			
			return this.cachedOwnerOccurrence;
		}
	}

	#endregion // OwnerOccurrence

		#region OwnerSettings

		internal object OwnerSettings
		{
			get
			{
				if ( this.OwnerIsMenu )
					return this.OwningMenu.Settings;
				
				if ( this.OwnerIsToolbar ) 
				{
					if ( this.ToolbarsManagerInControl.Style == ToolbarStyle.Office2000 )
						return this.OwningToolbar.Settings;
					
					if ( ToolbarType.MainMenu == this.OwningToolbar.ToolbarType
						|| ToolbarType.Tearaway == this.OwningToolbar.ToolbarType )
						return this.OwningToolbar.Settings;

					PopupMenuTool popupTool = null;
					if ( null != this.OwningToolbar.TearawayToolOwner )
						popupTool = this.OwningToolbar.TearawayToolOwner.UnderlyingTool as PopupMenuTool;

					if ( null != popupTool )
						return popupTool.Settings;
				}

				return null;
			}
		}

		#endregion // OwnerSettings

	#region ParentCollectionOwner

	/// <summary>
	/// Returns the owner of the parent collection.
	/// </summary>
	protected internal object ParentCollectionOwner
	{
		get
		{
			if ( null == this.ParentCollection ) 
				return null;
				
			return this.ParentCollection.Owner;
		}
	}
		#endregion // ParentCollectionOwner

	#region PopupTool
	internal PopupToolBase PopupTool 
	{
		get
		{
			// If this is the popup tool itself, directly return it.
			// 
			if ( this is PopupMenuTool )
				return this as PopupToolBase;

			return this.UnderlyingTool as PopupToolBase;
		}
	}
		#endregion // PopupTool

		#region SpringWidth
		internal int SpringWidth
		{
			get
			{
				if ( this.OwnerIsToolbar && this.SpringResolved ) 
					return this.springWidth;
				else
					return 0;
			}
			set
			{
				this.springWidth = value;
			}
		}
		#endregion // SpringWidth

		#region UltimateOwner
	/// <summary>
	/// UltimateOwner property used for accessing the tool owner's tool settings.
	/// </summary>
	/// <remarks>
	/// Returns the toolbar or the top level popup tool.
	/// </remarks>
    protected internal object UltimateOwner
	{
		get
		{
			object owner = this.Owner;

			while ( null != owner )
			{
				PopupMenuTool popupTool = owner as PopupMenuTool;

				// If the owner is a popup tool, walk up to the top level popup tool.
				// 
				if ( null != popupTool )
				{
					if ( null == popupTool.Owner )
						return popupTool;

					owner = popupTool.Owner;
				}
				else if ( owner is UltraToolbar )
					return owner;
				else
					break;
			}

			return owner;
		}
	}
		#endregion // UltimateOwner

	#endregion // Internal Properties

	#region Virtual Properties

		#region ExtraSharedPropsCount
		/// <summary>
		/// Returns the number of extra shared props.
		/// This number doesn't include the base shared props.
		/// </summary>
		[ Browsable( false ) ]
		[ DesignerSerializationVisibility( DesignerSerializationVisibility.Hidden ) ]
		protected virtual int ExtraSharedPropsCount
		{
			get
			{
				return 0;
			}
		}
		#endregion // ExtraSharedPropsCount		
	#endregion // Virtual Properties

    #region Abstract Properties

		#region CanActivate

	/// <summary>
	/// Gets whether the tool can be clicked by the user.
	/// </summary>
	[ Browsable( false ) ]
	[ DesignerSerializationVisibility( DesignerSerializationVisibility.Hidden ) ]
	public virtual bool CanActivate
	{
		get
		{
			return EnabledResolved;
		}
	}
		#endregion // CanActivate
	#endregion // Abstract Properties

	#region Virtual Methods

		#region CanSetDisplayStyle

	/// <summary>
	/// Gets value that indicates whether the display style can be changed.
	/// </summary>
	protected internal virtual bool CanSetDisplayStyle
	{
		get
		{
			return false;
		}
	}
		#endregion // CanSetDisplayStyle

		#region CanSetToolWidth
		
	/// <summary>
	/// Gets value that indicates whether the width can be changed.
	/// </summary>
	protected internal virtual bool CanSetToolWidth
	{
		get
		{
			return false;
		}
	}
		#endregion // CanSetToolWidth

	#region Control
	/// <summary>
	/// Specifies the control associated with this tool. Specifies the control associated with this tool and is identified by the key of the tool.
	/// </summary>
	[ DesignerSerializationVisibility( DesignerSerializationVisibility.Hidden ) ]
	[EditorBrowsable( EditorBrowsableState.Advanced )]
	[ Browsable( false ) ]
	public virtual System.Windows.Forms.Control Control 
	{
		get
		{
			return null;
		}
		set
		{
			throw new NotSupportedException( SR.GetString("LE_V2_Exception_66") );
		}
	}
		#endregion // Control

	#region DefaultAllowMultipleInstances
	/// <summary>
	/// Returns whether this tool instance can appear more than once on the popup menu tool or toolbar.
	/// </summary>
	protected internal virtual bool DefaultAllowMultipleInstances
	{
		get
		{
			return true;
		}
	}
		#endregion // DefaultAllowMultipleInstances

	#region DefaultBackColor
	/// <summary>
	/// Returns the default back color of the tool.
	/// </summary>
	protected internal virtual Color DefaultBackColor 
	{
		get
		{
			if ( ToolbarsManagerInControl.Style == ToolbarStyle.XP && null != this.OwningToolbar && ! this.OwningToolbar.IsMainMenuBar )
				return UltraToolbarsManager.LightenColor( this.ToolbarsManagerInControl.DefaultBackColor );
			else if ( ToolbarsManagerInControl.Style == ToolbarStyle.Office2003 && null != this.OwningToolbar && ! this.OwningToolbar.IsMainMenuBar )
				return Color.Transparent;

			return this.ToolbarsManagerInControl.DefaultBackColor;
		}
	}
		#endregion // DefaultBackColor

	#region DefaultForeColor
	/// <summary>
	/// Returns the default fore color of the tool.
	/// </summary>
	protected internal virtual Color DefaultForeColor 
	{
		// Return the ForeColor from the tools manager.
		//
		get{ return this.ToolbarsManagerInControl.DefaultForeColor; }
	}
		#endregion // DefaultForeColor

	#region DefaultImage
	/// <summary>
	/// Returns the default image of the tool.
	/// </summary>
	protected internal virtual Image DefaultImage 
	{
		get
		{
			// Return the default image from the tools manager as opposed to the tool.
			//
			return this.ToolbarsManager.GetDefaultButtonBitmap( );
		}
	}
		#endregion // DefaultImage

	#region DefaultInstanceDisplaysImageOnMenus
	/// <summary>
	/// For internal use only.
	/// </summary>	
	protected internal virtual bool DefaultInstanceDisplaysImageOnMenus 
	{
		get
		{
			return true;
		}
	}
		#endregion // DefaultInstanceDisplaysImageOnMenus

	#region DefaultInstanceDisplaysImageOnToolbars
	/// <summary>
	/// For internal use only.
	/// </summary>	
	protected internal virtual bool DefaultInstanceDisplaysImageOnToolbars 
	{
		get
		{
			return true;
		}
	}
		#endregion // DefaultInstanceDisplaysImageOnToolbars

	#region DefaultInstanceDisplaysTextOnMenus
	/// <summary>
	/// For internal use only.
	/// </summary>	
	protected internal virtual bool DefaultInstanceDisplaysTextOnMenus 
	{
		get
		{
			return true;
		}
	}
		#endregion // DefaultInstanceDisplaysTextOnMenus

	#region DefaultInstanceDisplaysTextOnToolbars
	/// <summary>
	/// For internal use only.
	/// </summary>	
	protected internal virtual bool DefaultInstanceDisplaysTextOnToolbars 
	{
		get
		{
			return false;
		}
	}
		#endregion // DefaultInstanceDisplaysTextOnToolbars

	#region DefaultMergeType
	/// <summary>
	/// Returns the default merge type of the tool.
	/// </summary>
	protected internal virtual MenuMergeType DefaultMergeType
	{
		get
		{
			return MenuMergeType.Replace;
		}
	}
		#endregion // DefaultMergeType

	#region DefaultTextHAlign
	/// <summary>
	/// Returns the default horizontal alignment of the text.
	/// </summary>
	protected internal virtual HAlign DefaultTextHAlign
	{
		get
		{
			return HAlign.Center;
		}
	}
		#endregion // DefaultTextHAlign

	#region Editor
	/// <summary>
	/// Returns the embeddable editor associated with tool that implements IValueField (or <b>null</b>
	/// if the tool doesn't have an associated editor).
	/// </summary>
	protected internal virtual Infragistics.Win.EmbeddableEditorBase Editor
	{
		get
		{
			return null;
		}
	}
		#endregion // Editor

	#region EditType
	/// <summary>
	/// Returns the type of the EditValue.
	/// </summary>
	protected internal virtual System.Type EditType 
	{
		get
		{
			return typeof( string );
		}
	}
		#endregion // EditType

    #region EditValue
	/// <summary>
	/// Returns or sets the edit value for this tool.
	/// </summary>
	protected internal virtual object EditValue 
	{
		get
		{
			return this.editValue;
		}
		set
		{
			this.editValue = value;
		}
	}
        #endregion // EditValue

	#region InternalSetToolWithContainedControl
	/// <summary>
	/// Sets the internal ToolWithContainedControl property.
	/// </summary>
	[ EditorBrowsable( EditorBrowsableState.Never )]
	protected internal virtual void InternalSetToolWithContainedControl( ToolBase tool )
	{
		throw new NotSupportedException( SR.GetString("LE_V2_Exception_66") );
	}
		#endregion // InternalSetToolWithContainedControl

	#region IsControlContainer
	/// <summary>
	/// Determines if this tool is a control container.
	/// </summary>
	[ DesignerSerializationVisibility( DesignerSerializationVisibility.Hidden ) ]
	[EditorBrowsable( EditorBrowsableState.Advanced)]
	[ Browsable( false ) ]
	public virtual bool IsControlContainer {
		get { return false; }
	}
		#endregion // IsControlContainer

	#region IsContainedControlShared
	/// <summary>
	/// Returns true if the control associated with this tool is also within other tools.
	/// </summary>
	protected internal virtual bool IsContainedControlShared 
	{
		get
		{
			return false;
		}
	}
		#endregion // IsContainedControlShared

	#region IsEditValueNullable
	/// <summary>
	/// Returns whether the EditValue can be set to null.
	/// </summary>
	protected internal virtual bool IsEditValueNullable
	{
		get
		{
			return true;
		}
	}
		#endregion // IsEditValueNullable

	#region IsPressed
	/// <summary>
	/// Determines whether the tool is pressed. When this property is set to true,
	/// the tool appears in its pressed state. For example, StateButtonTool.Checked 
	/// corresponds to this property.
	/// </summary>
	protected internal virtual bool IsPressed
	{
		get
		{
			return false;
		}
	}
		#endregion // IsPressed

	#region IsVisibleOnMenus
	/// <summary>
	/// Returns whether the tool is visible on menus.
	/// </summary>
	protected internal virtual bool IsVisibleOnMenus 
	{
		get
		{
			return true;
		}
	}
		#endregion // IsVisibleOnMenus

	#region IsVisibleOnToolbars
	/// <summary>
	/// Returns whether this tool is visible on a toolbar.
	/// </summary>
	protected internal virtual bool IsVisibleOnToolbars 
	{
		get
		{
			return true;
		}
	}
		#endregion // IsVisibleOnToolbars

	#region IsVisibleOnVerticalToolbars
	/// <summary>
	/// Returns whether this tool is visible on a vertical toolbar.
	/// </summary>
	protected internal virtual bool IsVisibleOnVerticalToolbars 
	{
		get
		{
			return true;
		}
	}
		#endregion // IsVisibleOnVerticalToolbars

		#region SetToolWithContainedControl
	internal void SetToolWithContainedControl( bool takeControlOwnership, UltraToolbarsDockArea dockArea )
	{
		if ( null == this.UnderlyingTool || ! this.UnderlyingTool.IsControlContainer )
			throw new NotSupportedException( SR.GetString("LE_V2_Exception_66") );

		ToolBase newUnderlyingTool;

		if ( takeControlOwnership )
            newUnderlyingTool = this.ToolbarsManager.InternalSetToolWithControlHelper( this, this.SharedProps.RootTool, dockArea );
		else
			newUnderlyingTool = this.ToolbarsManager.InternalSetToolWithControlHelper( null, this.SharedProps.RootTool, dockArea );

		if ( this.IsContainedControlShared )
			this.InternalSetToolWithContainedControl( newUnderlyingTool );
	}
		#endregion // SetToolWithContainedControl

	#region ShouldDisplayToolTip
	/// <summary>
	/// Determines if we should display tooltip.
	/// </summary>
	[ Browsable( false ), DesignerSerializationVisibility( DesignerSerializationVisibility.Hidden ) ]
	public virtual bool ShouldDisplayToolTip
	{
		get
		{
			return true;
		}
	}
		#endregion // ShouldDisplayToolTip

		#region ShouldSerializeWidthProperties

	/// <summary>
	/// Returns true if this tool supports width properties such as CanSetToolWidth, 
	/// SpringResolved, Spring, SpringWidth, WidthResolved, Width etc...
	/// By default it returns the value of CanSetToolWidth.
	/// </summary>
    protected internal virtual bool ShouldSerializeWidthProperties
    {
        get
        {
            return this.CanSetToolWidth;
        }
    }
    
    #endregion

	#region ToolWithContainedControl
	/// <summary>
	/// Returns the tool that contins the control pointed to by this tool. By default(on the base class),
	/// it returns null.
	/// </summary>
	protected internal virtual ToolBase ToolWithContainedControl
	{
		get
		{
			return null;
		}
	}
		#endregion // ToolWithContainedControl

    #endregion
    
    #region Public Methods

	#region AttachToUnderlyingTool
	/// <summary>
	/// Attaches this tool instance to the underlying resolved MDI merge tool chain.
	/// </summary>
	/// <returns>Returns back the old parent tool.</returns>
	[ EditorBrowsable( EditorBrowsableState.Never ) ]
	public ToolBase AttachToUnderlyingTool( )
	{
		if ( this.IsMdiMergeTool && null != this.UnderlyingToolRaw )
			return this.UnderlyingToolRaw.InternalAttach( this );

		return null;
	}
		#endregion // AttachToUnderlyingTool
	#region Reset
    /// <summary>
	/// Resets the shared and instance props and the tag of the tool.
	/// </summary>
	/// <remarks>
	/// This method invokes ResetInstanceProps, ResetSharedProps and ResetTag.
	/// <seealso cref="ToolBase.ResetInstanceProps()"/>
	/// <seealso cref="ToolBase.ResetSharedProps()"/>
	/// </remarks>
	public virtual void Reset()
	{
		this.ResetInstanceProps();
		this.ResetSharedProps();

		// must be called after its properties are reset
		this.ResetTag();
	}
		#endregion // Reset

	#region ResetState
	/// <summary>
	/// Resets the state of the tool.
	/// </summary>
	public void ResetState()
	{
		this.customizedCaption			= null;
		this.customizedDisplayStyle		= ToolDisplayStyle.Default;
		this.customizedIsFirstInGroup	= DefaultableBoolean.Default;
		this.customizedRecentlyUsed		= DefaultableBoolean.Default;
		this.customizedVisible			= DefaultableBoolean.Default;

		if ( this is PopupMenuTool )
			((PopupMenuTool)this).Tools.ResetCustomizations( );
	}
		#endregion // ResetState
	
	#region ResolveAppearance

	/// <summary>
	/// Returns the appearance based on the state of the UIElement.
	/// </summary>
	/// <param name="appearance">Reference to an AppearanceData structure to be populated with the resolved appearance.</param>
	public void ResolveAppearance( ref AppearanceData appearance )
	{
		AppearancePropFlags flags = AppearancePropFlags.AllRenderingProps;
		this.ResolveAppearance( ref appearance, ref flags );
	}

	/// <summary>
	/// Returns the resolved appearance properties of the element.
	/// </summary>
	/// <param name="appearance">Reference to an AppearanceData structure to be populated with the resolved appearance.</param>
	/// <param name="requestedProps">Specifies which appearance properties to resolve.</param>
	public void ResolveAppearance( ref AppearanceData appearance, ref AppearancePropFlags requestedProps )
	{
		this.ResolveAppearance( false, ref appearance, ref requestedProps );
	}

	/// <summary>
	/// Returns the resolved appearance properties of the element.
	/// </summary>
	/// <param name="editArea">True if resolving an editing region, false otherwise.</param>
	/// <param name="appearance">Reference to an AppearanceData structure to be populated with the resolved appearance.</param>
	/// <param name="requestedProps">Specifies which appearance properties to resolve.</param>
	public void ResolveAppearance( bool editArea, ref AppearanceData appearance, ref AppearancePropFlags requestedProps )
	{
		this.ResolveAppearance( editArea, ref appearance, ref requestedProps, this.DrawAsActive, this.IsPressed );
	}

	/// <summary>
	/// Returns the resolved appearance properties of the element.
	/// </summary>
	/// <param name="appearance">Reference to an AppearanceData structure to be populated with the resolved appearance.</param>
	/// <param name="requestedProps">Specifies which appearance properties to resolve.</param>
	/// <param name="drawAsActive">True if the resolution should behave as if the tool is in hot track.</param>
	/// <param name="drawAsPressed">True if the resolution should behave as if the tool is pressed.</param>
    public void ResolveAppearance( ref AppearanceData appearance, ref AppearancePropFlags requestedProps, bool drawAsActive, bool drawAsPressed )
	{
		this.ResolveAppearance( false, ref appearance, ref requestedProps, drawAsActive, drawAsPressed );
	}

	/// <summary>
	/// Returns the resolved appearance properties of the element.
	/// </summary>
	/// <param name="editArea">True if resolving an editing region, false otherwise.</param>
	/// <param name="appearance">Reference to an AppearanceData structure to be populated with the resolved appearance.</param>
	/// <param name="requestedProps">Specifies which appearance properties to resolve.</param>
	/// <param name="drawAsActive">True if the resolution should behave as if the tool is in hot track.</param>
	/// <param name="drawAsPressed">True if the resolution should behave as if the tool is pressed.</param>
	public void ResolveAppearance( bool editArea, ref AppearanceData appearance, ref AppearancePropFlags requestedProps,
		bool drawAsActive, bool drawAsPressed )
	{
		if ( null == this.ToolbarsManager )
			return; // No changes

		object menuSettings = null;
		bool   resolvingAsMenu = false;

		// Use the toolbar's settings for the toolbars that are not on popup menus.
		//
		menuSettings = this.OwnerSettings as MenuSettings;
		if ( null != menuSettings || this.OwnerIsToolbar && null != this.OwningToolbar.RootToolbars )
		{
			// Group toolbars don't have their settings initialized, so they are not resolved as menus.
			//
			if ( this.OwnerIsToolbar && null == this.OwningToolbar.RootToolbars && this.ToolbarsManagerInControl.IsXpOr2003Style )
			{
				// In XP or 2003 style, apply the menu appearance resolution only to the back color.
				// 
				if ( 0L != ( (long)requestedProps & (long)AppearancePropFlags.BackColor ) )
				{
					AppearancePropFlags tmpFlags = AppearancePropFlags.BackColor;
					this.ResolveAppearanceHelper( true, editArea, ref appearance, ref tmpFlags, drawAsActive, drawAsPressed, this.ToolbarsManager.UseLargeImagesOnMenuResolved  );
					if ( AppearancePropFlags.Empty == tmpFlags )
						requestedProps = requestedProps & ~AppearancePropFlags.BackColor;
				}
			}
			else
				resolvingAsMenu = null != menuSettings;
		}

		if ( AppearancePropFlags.Empty != requestedProps )
			this.ResolveAppearanceHelper( resolvingAsMenu, editArea, ref appearance, ref requestedProps, drawAsActive, drawAsPressed, resolvingAsMenu
				? this.ToolbarsManager.UseLargeImagesOnMenuResolved
				: this.ToolbarsManager.UseLargeImagesOnToolbarResolved );
	}
		#endregion // ResolveAppearance
		#endregion // Public Methods

	#region Internal Methods

		#region CachePositionInOwner
	/// <summary>
	/// Should be called only when tools are attached within this function on a menu.
	/// </summary>
	internal void CachePositionInOwner( )
	{
		this.cachedOwnerIndex = this.Index;
		this.cachedOwnerOccurrence = 0;
		this.cachedOwnerOccurrence = this.OwnerOccurrence;
	}
		#endregion // CachePositionInOwner

	#region CalculateLogicalSizeOfToolInstance
	/// <summary>
	/// Returns the logical size of the tool or instanceProps.
	/// </summary>
    protected internal virtual System.Drawing.Size CalculateLogicalSizeOfToolInstance()
	{
		return this.DefaultSize;
	}
		#endregion // CalculateLogicalSizeOfToolInstance

		#region CalculateLogicalSizeOfToolInstanceAsButton

	/// <summary>
	/// Returns the logical size of the tool for the tool functioning as a button.
	/// </summary>
	internal System.Drawing.Size CalculateLogicalSizeOfToolInstanceAsButton( )
	{
		Size imageSize = new Size( 0, 0 );

		if ( this.OwnerIsToolbar )
		{
			UltraToolbar toolbar = this.OwningToolbar;

			if ( toolbar.IsVertical ) 
			{
				imageSize.Width = this.ToolbarsManager.ImageSizeToolbarResolved.Height;
				imageSize.Height = this.ToolbarsManager.ImageSizeToolbarResolved.Width;
			} 
			else 
			{
				imageSize.Width = this.ToolbarsManager.ImageSizeToolbarResolved.Width;
				imageSize.Height = this.ToolbarsManager.ImageSizeToolbarResolved.Height;
			} 

			int width =  Math.Max( this.DefaultSize.Width, imageSize.Width ) 
				+ DEFAULT_IMAGE_PADDING * 2 + DEFAULT_BORDER_WIDTH * 2;
				
			int height = Math.Max( this.DefaultSize.Height, imageSize.Height ) 
				+ DEFAULT_IMAGE_PADDING * 2 + DEFAULT_BORDER_WIDTH * 2;

			return new Size( width, height );
		}
		else
			return this.DefaultSize;
	}
		#endregion // CalculateLogicalSizeOfToolInstanceAsButton

		#region CloneForMenuInstance

	/// <summary>
	/// This method is used when using clone new instances mode in order to create a clone
	/// to be used in a popup menu.
	/// </summary>
	internal ToolBase CloneForMenuInstance( )
	{
		this.isCloningForMenuInstance = true;
		ToolBase clonedTool = null;

		try 
		{
			clonedTool = this.Clone( true );

			// Make the cloned tool's hidden by MDI merge state the same as that of this tool.
			//
			clonedTool.isHiddenByMdiMerge = this.isHiddenByMdiMerge;
		} 
		finally
		{
			this.isCloningForMenuInstance = false;
		}

		return clonedTool;
	}
		#endregion // CloneForMenuInstance

	#region DirtyOwnerElements
	// Dirties the elements of the dock area or the popup menu that owns this tool.
	// 
	internal void DirtyOwnerElements( )
	{
		UltraToolbarsManager manager = this.ToolbarsManager;
		if ( null == manager )
			return;

		if ( this.OwnerIsToolbar )
		{
			if ( this.IsSpecialTool && this.OwningToolbar.DockedPosition == DockedPosition.Floating )
			{
				FloatingToolbarWindowBase window = manager.GetFloatingWindow( this.OwningToolbar );
				if ( null != window )
				{
					// Invalidate the child elements and force a redraw of the window surface.
					//
					window.UIElement.DirtyChildElements( );
				}
			}
			else
			{
				UIElement elemToInvalidate = manager.GetUIElement( typeof( ToolbarUIElement ), this.Owner );
				if ( elemToInvalidate != null )
				{
					elemToInvalidate.DirtyChildElements();
				}
			}
		}
		else if ( this.OwnerIsMenu )
		{
			UIElement elemToInvalidate = manager.GetUIElement( typeof( PopupMenuItemAreaUIElement ), this.Owner );
			if ( elemToInvalidate != null )
			{
				elemToInvalidate.DirtyChildElements();
			}
		}
	}
		#endregion // DirtyOwnerElements

		#region DisplayToolTip

	/// <summary>
	/// Shows the tool-tip. This method is invoked by the UltraToolbarManager.
	/// </summary>
	internal void DisplayToolTip()
	{
		// Don't show tool tips while a popup menu tool is open.
		//
		if ( this.ToolbarsManagerInControl.ToolbarListMenuAgent.IsOpen )
			return;

		// While a tool is in edit mode we don't want to display tool tips.
		//
		if ( null != this.ToolbarsManagerInControl.ToolBeingEdited )
			return;

		if( false == toolTipDisplayed
			&& this.ToolbarsManager.ImmediateToolTipDisplayMode
			)
		{
			this.ToolbarsManager.DisplayToolTip( this );
			toolTipDisplayed = true;
		}
	}
		#endregion // DisplayToolTip

	#region EnterEditMode
    // Returns whether editing was entered.
    //
	internal bool EnterEditMode()
	{
		if ( null == this.Editor )
			return false;

		UIElement elem = this.UIElement;
		if ( null != elem )
			elem = elem.GetDescendant( typeof( EmbeddableUIElementBase ) ) as EmbeddableUIElementBase;

		if ( null != elem )
		{
			this.Editor.EnterEditMode( elem as EmbeddableUIElementBase );

			return this.Editor.IsInEditMode;
		}

        return false;
	}
        #endregion // EnterEditMode

	#region GetSubObjectPropChangeHandler
	internal SubObjectPropChangeEventHandler GetSubObjectPropChangeHandler()
	{
		return this.SubObjectPropChangeHandler;
	}
		#endregion // GetSubObjectPropChangeHandler

	#region CallNotifyPropChange

	/// <summary>
	/// Calls NotifyPropChange with the specified property id.
	/// </summary>
	protected internal void CallNotifyPropChange( Enum propId )
	{
		this.NotifyPropChange( propId );
	}
		#endregion // CallNotifyPropChange

		#region GetColorRemapTable
	/// <summary>
	/// Returns the color map table used to make the image transparent.
	/// </summary>
	protected internal virtual ColorMap[] GetColorRemapTable( object image, bool isOnToolbar ) 
	{
		if ( null != this.ToolbarsManager )
			return this.ToolbarsManager.GetTransparentColorMapTable( image, isOnToolbar );
		else
			return null;
	}
		#endregion // GetColorRemapTable

	#region GetTextSize

	internal Size GetTextSize( )
	{
		AppearanceData appearance = new AppearanceData( );
		AppearancePropFlags propFlags = 
			AppearancePropFlags.FontData | 
			AppearancePropFlags.FontSize | 
			AppearancePropFlags.FontBold | 
			AppearancePropFlags.FontItalic |
			AppearancePropFlags.FontName | 
			AppearancePropFlags.FontStrikeout | 
			AppearancePropFlags.FontUnderline;

		// It should be resolved as non-menu since it is for
		// determining the size of the button.
		//
		this.ResolveAppearance( false, ref appearance, ref propFlags, false, false );

		Size s = this.GetTextSize( appearance );
		return s;
	}

	internal Size GetTextSize( AppearanceData appearance )
	{
		return this.ToolbarsManager.MeasureString( appearance, null, this.CaptionResolved );
	}
		#endregion // GetTextSize

		#region HideToolTip

	/// <summary>
	/// Hides the tool-tip. This method is invoked by the UltraToolbarManager.
	/// </summary>
	internal void HideToolTip()
	{
		if( this.toolTipDisplayed )
		{
			this.ToolbarsManager.HideToolTip();
			this.toolTipDisplayed = false;
		}
	}
		#endregion // HideToolTip

	#region IncrementClickCount
	internal int IncrementClickCount( )
	{
		if ( this.OwnerIsToolbar && this.OwningToolbar.RootToolbars != null && null != this.ClonedFromTool && null != this.ClonedFromTool.InstanceProps )
		{
			int retVal = this.ClonedFromTool.IncrementClickCount( );

			UltraToolbar toolbar = this.ClonedFromTool.OwningToolbar;
			if ( null != toolbar )
			{
				UltraToolbarsDockArea dockArea = this.ToolbarsManager.GetToolbarDockArea( toolbar );
				if ( null != dockArea )
					dockArea.MakeRoomJustClickedTool( this.ClonedFromTool );
			}

			return retVal;
		}
		
		return ++this.clickCount;
	}
		#endregion // IncrementClickCount

		#region Initialize
	/// <summary>
	/// Bind this instance to a parent collection.
	/// </summary>
	/// <param name="parentCollection"></param>
	protected internal virtual void Initialize( ToolsCollectionBase parentCollection )
	{						  
		this.parentCollection = parentCollection;

		if ( null != this.sharedProps && this.IsRootTool ) 
		{
			this.sharedProps.Initialize( this );

			// Only the root tools hook into the shared props notifications.
            // 
            this.sharedProps.SubObjectPropChanged += this.SubObjectPropChangeHandler;
		}
		
		if ( null != this.instanceProps ) 
		{
			this.instanceProps.Initialize( this );

            this.instanceProps.SubObjectPropChanged += this.SubObjectPropChangeHandler;
        }
	}
		#endregion // Initialize

		#region InitializeFrom
	/// <summary>
	/// Inherit settings from another tool.
	/// </summary>
	/// <param name="sourceTool">The source tool reference.</param>
	/// <param name="cloneNewInstance">Whether the tool was cloned to create a new instance.</param>
	protected internal virtual void InitializeFrom( ToolBase sourceTool, bool cloneNewInstance )
	{
		this.clonedFromTool = sourceTool;

		if ( cloneNewInstance )
		{
			this.underlyingTool = sourceTool.underlyingTool;
			this.underlyingToolTypeID = sourceTool.underlyingToolTypeID;

			this.underlyingToolOwnerIsMenu 
				= sourceTool.underlyingToolOwnerIsMenu;
			this.underlyingToolOwnerKey 
				= sourceTool.underlyingToolOwnerKey;
			this.underlyingToolOwnerOccurrence 
				= sourceTool.underlyingToolOwnerOccurrence;
		}

		if ( cloneNewInstance )
			this.InternalSetSharedProps( sourceTool.SharedProps );
		else
			this.InternalSetSharedProps( sourceTool.SharedProps.Clone( this ) );

		// While cloning for a menu instance the instance props are shared.
		//
		if ( sourceTool.isCloningForMenuInstance )
			this.InternalSetInstanceProps( sourceTool.InstanceProps );
		else if ( null != sourceTool.instanceProps )
		{
			this.InternalSetInstanceProps( sourceTool.InstanceProps.Clone( this ) );
		}
	}
		#endregion // InitializeFrom

		#region InternalAttach
	internal ToolBase InternalAttach( ToolBase parentTool )
	{
		ToolBase retVal = this.attachedParentTool;
		this.attachedParentTool = parentTool;

		return retVal;
	}

	internal void InternalDetach( )
	{
		this.attachedParentTool = null;
	}
		#endregion // InternalAttach

		#region InternalSetInstanceProps
	internal void InternalSetInstanceProps( InstanceProps instanceProps )
	{
		this.instanceProps = instanceProps;
	}
		#endregion // InternalSetInstanceProps

		#region InternalSetUnderlyingTool
	internal void InternalSetUnderlyingTool( ToolBase underlyingMdiChildTool )
	{
		// Don't unhook the underlying tool if it's the tool this tool is already hooked into.
		//
		if ( object.ReferenceEquals( underlyingMdiChildTool, this.underlyingTool ) )
			return;

		if ( this is PopupMenuTool && ! this.IsRootTool )
			return;

		ToolTypeID toolTypeId;

		if ( null == underlyingMdiChildTool ) 
		{
			// If this is a root tool then we have to unhook the child tools from their underlying
			// tools as well.
			//
			if ( ! ( this is PopupMenuTool ) && this.IsRootTool )
			{
				ToolEnumerator childTools = this.SharedProps.ToolInstances.GetEnumerator( );
				while ( childTools.MoveNext( ) )
				{
					ToolBase childTool = childTools.Current;
					if ( ! childTool.IsRootTool )
						childTool.InternalSetUnderlyingTool( null );
				}
			}
		} 
		else 
		{
			if ( underlyingMdiChildTool.ToolbarsManager != this.ToolbarsManager.ActiveMdiChildManager )
				return;

			toolTypeId = ToolTypeID.GetToolTypeIDFromType( underlyingMdiChildTool.GetType( ) );

			if ( null != this.underlyingToolTypeID && this.underlyingToolTypeID != toolTypeId )
				return;

			this.underlyingToolTypeID = toolTypeId;
		}

		this.UnhookUnderlyingTool( );
		this.underlyingTool = underlyingMdiChildTool;

		if ( null != this.underlyingTool )
		{
			if ( this.IsRootTool  )
			{
				// When this root tool gets a new underlying tool, the child tools that are hooked into
				// its shared props need to verify their underlying tools. This only applies to toolbars.
				//
				if ( ! ( this is PopupMenuTool ) )
				{
					ToolEnumerator childTools = this.SharedProps.ToolInstances.GetEnumerator( );
					while ( childTools.MoveNext( ) )
					{
						ToolBase childTool = childTools.Current;
						if ( ! childTool.IsRootTool && childTool.IsMdiMergeTool )
							childTool.VerifyUnderlyingToolOnMerge( );
					}
				}
			}
			else
			{
				// When we are dealing with the underlying tool of a child tool, we need to link it up to the right 
				// shared props.
				//
				if ( this.IsMdiMergeTool )
				{
					ToolBase tmpTool = this.ToolbarsManager.MergedTools[ ((IKeyedSubObjectEx)this.underlyingTool).KeyLowercaseInterned, this.UnderlyingToolTypeID ];
					if ( null != tmpTool )
						this.InternalSetSharedProps( tmpTool.SharedProps );

					// Re-attach the underlying tool if it's not attached.
					// 
					if ( null == this.underlyingTool.AttachedParentTool ) 
					{
						AttachToUnderlyingTool( );
					}
					this.InternalSetInstanceProps( this.underlyingTool.instanceProps );
				}
			}
		}

		this.HookUnderlyingTool( );
	}
		#endregion // InternalSetUnderlyingTool

		#region InternalSetKey
	internal void InternalSetKey( string key )
	{
		base.Key = key;
	}
		#endregion // InternalSetKey
		
		#region InternalSetSharedProps
	internal void InternalSetSharedProps( SharedProps sharedProps )
	{
		if ( ! object.ReferenceEquals( this.sharedProps, sharedProps ) ) 
		{
			this.sharedProps = sharedProps;
                    
			// Add this tool to the tool instances of the shared props without duplicates.
			// 
			if ( this.sharedProps.ToolInstances.IndexOf( this ) < 0 )
				this.sharedProps.ToolInstances.AddHelper( this, false, -1 );
		}

		if ( null != this.UnderlyingTool && this.UnderlyingTool is PopupMenuTool && !this.IsMdiMergeTool )
		{
			// If this is a root tool, just pass on the tools.
			//
			if ( this.IsRootTool )
				((PopupMenuTool)this).HookupToolsSharedProps( );

			return;
		}

		// Populate the tool with contained control if this is a control
		// container tool.
		//
		if ( this.OwnerIsToolbar )
		{
			ControlContainerTool ctrlTool = this.UnderlyingTool as ControlContainerTool;
			if ( null != ctrlTool && null == ctrlTool.ToolWithContainedControl )
			{
				UltraToolbarsDockArea dockArea = this.ToolbarsManager.GetToolbarDockArea( this.OwningToolbar );
				if ( null != dockArea )
					this.SetToolWithContainedControl( true, dockArea );
			}
		}
	}
		#endregion // InternalSetSharedProps

		#region IsMnemonic

	/// <summary>
	/// Returns true if input char is a mnemonic.
	/// </summary>
	/// <param name="charCode">Input keyboard char.</param>
	/// <returns>True for mnemonic char, false otherwise.</returns>
	internal bool IsMnemonic( char charCode )
	{
		if ( ! this.EnabledResolved || null == this.InstanceProps 
			|| ! this.InstanceDisplaysText || ! this.VisibleResolved )
			return false;

		return System.Windows.Forms.Control.IsMnemonic( charCode, this.CaptionResolved );
	}
		#endregion // IsMnemonic

		#region IsSameLogicalTool

	/// <summary>
	/// Determines if the supplied tool is the same type as this tool and
	/// points to the same SharedProps.
	/// </summary>
	internal bool IsSameLogicalTool( ToolBase toolToCompare )
	{
		if ( null == toolToCompare )
			return false;

		if ( this.ToolbarsManager != toolToCompare.ToolbarsManager )
			return false;

		if ( this.GetType( ) != toolToCompare.GetType( ) )
			return false;

		if ( this.UnderlyingToolTypeID != toolToCompare.UnderlyingToolTypeID )
			return false;

		// If the underlying tool type ids are same and the shared props are same
		// then return true.
		//
		return object.ReferenceEquals( this.sharedProps, toolToCompare.sharedProps );
	}
		#endregion // IsSameLogicalTool

		#region IsShortcutKey

	/// <summary>
	/// Checks whether the key matches the tool's shortcut.
	/// </summary>
	internal bool IsShortcutKey(int keyCode, Keys modifierKeys)
	{
		Shortcut toolShortcut = this.ShortcutResolved;

		if ( toolShortcut == Shortcut.None || ! this.EnabledResolved )
			return false;
				
		if ( (modifierKeys & (Keys)toolShortcut) != modifierKeys )
			return false;

		// remove the modifier keys and then check if the key part of the
		// shortcut matches the keycode
		//
		toolShortcut &= ~(Shortcut)modifierKeys;

		return (int)toolShortcut == keyCode;
	}
		#endregion // IsShortcutKey

		#region IsVisible

	internal bool IsVisible( bool considerBumpedStatus )
	{
		if ( this.IsMdiMergeTool && null == this.UnderlyingToolRaw )
			return false;
		if ( this.IsHiddenByMdiMerge )
			return false;

		if ( ! this.IsVisibleOnToolbars && this.OwnerIsToolbar )
			return false;

		if ( this.ToolbarsManager.Customizing )
			return true;

		if ( DefaultableBoolean.False == this.CustomizedVisible )
			return false;

		if ( DefaultableBoolean.True == this.CustomizedVisible )
			return ! considerBumpedStatus || ! this.BumpedFromToolbar;

		if ( this.UnderlyingTool != null && this.UnderlyingTool.InstanceProps != null )
		{
			// When the toolbar is vertical don't show tools that are not visible on vertical
			// toolbars.
			//
			if ( this.UnderlyingTool.OwnerIsToolbar && this.UnderlyingTool.OwningToolbar.IsVertical
				&& ! this.UnderlyingTool.IsVisibleOnVerticalToolbars )
				return false;

			if ( this.UnderlyingTool.instanceProps.ShouldSerializeVisible( ) &&
				DefaultableBoolean.False == this.UnderlyingTool.instanceProps.Visible )
				return false;
		}

		if ( null != this.UnderlyingTool )
		{
			if ( this.UnderlyingTool.SharedProps.ShouldSerializeVisible( ) && 
				false == this.UnderlyingTool.SharedProps.Visible )
				return false;

			if ( considerBumpedStatus )
				return ! this.BumpedFromToolbar;
		}

		return true;
	}
		#endregion // IsVisible


    #region OnActivate
	
    /// <summary>
    /// Called when the tool gets activated.
    /// </summary>
    protected internal virtual void OnActivate() { }
    #endregion // OnActivate

    #region OnCustomizeModeBegin
    /// <summary>
    /// Called when the customize mode begins.
    /// </summary>
    protected internal virtual void OnCustomizeModeBegin() { }
    #endregion // OnCustomizeModeBegin

    #region OnCustomizeModeEnd
    /// <summary>
    /// Called when the customize mode ends.
    /// </summary>
    protected internal virtual void OnCustomizeModeEnd() { }
    #endregion // OnCustomizeModeEnd

    #region OnDeactivate

    /// <summary>
    /// Called when the tool gets deactivated.
    /// </summary>
	protected internal virtual void OnDeactivate() 
	{
        // Deactivate the tool editor if tool was in edit mode.
        //
        if ( null != this.Editor && this.Editor.IsInEditMode )
        {
			// check the edit control context to make sure this tool was the
			// one being edited
			ToolBase oldEditControlContext = 
				this.Editor.ElementBeingEdited.GetContext(typeof(ToolBase)) as ToolBase;

			if (oldEditControlContext == this)
			{
				this.Editor.ExitEditMode( true, true );
			}
        }

		// Dirty the ui element of the tool when it gets deactivated.
		//
		this.DirtyOwnerElements( );
    }
    #endregion // OnDeactivate

    #region OnEnterKeyPressed
    /// <summary>
    /// For internal use only.
    /// </summary>    
    protected internal virtual bool OnEnterKeyPressed()
	{
        return false;
    }
        #endregion // OnEnterKeyPressed

		#region OnMnemonicPressed
		/// <summary>
		/// Called when mnemonic is pressed on the tool caption.
		/// </summary>
		protected internal virtual bool OnMnemonicPressed( )
		{
			if ( this is PopupMenuTool && ! ( (PopupMenuTool)this ).DisplayDropDownArrowSegmented
				&& this.ToolbarsManager.ActiveTool != this )
			{
				// Activate the tool first.
				//
				this.ToolbarsManager.InternalSetActiveTool( this, true, true );

				// If we were unable to activate the tool, return false.
				//
				if ( this.ToolbarsManager.ActiveTool != this )
					return false;

				if ( this.OwnerIsToolbar )
					this.ToolbarsManager.ToolbarWithCapture = this.OwningToolbar;
			}

			// Fire the ToolClick event (and subsequently perform tool's action).
			//
			this.OnToolClick( );

			return true;
		}
		#endregion // OnMnemonicPressed

    #region OnReAddedToCollection
    // The tool can be removed from the Tools collection and re-added.
    // 
    internal void OnReAddedToCollection(KeyedSubObjectsCollectionBase collection)
    {
        if (null == this.parentCollection)
        {
            this.OnAddedToCollection(collection);
        }
    }
    #endregion // OnReAddedToCollection

    #region OnSelectionChanged

	/// <summary>
	/// Invoked when the collection of selected tools changes.
	/// </summary>
	protected internal virtual void OnSelectionChanged()
	{
		// Since tool selection doesn't raise any event, we need to update the tool's
		// value here.
		//
		if ( null != this.Editor && this.Editor.IsInEditMode )
		{
			ToolBase context = this.Editor.ElementBeingEdited.GetContext( typeof(ToolBase) ) as ToolBase;
			if ( context == this )
			{
				try
				{
					this.EditValue = this.Editor.Value;
				}
				catch {}
			}
		}
	}
		#endregion // OnSelectionChanged

    #region OnShortcutKeyPressed
    /// <summary>
    /// For internal use only.
    /// </summary>    
    protected internal virtual void OnShortcutKeyPressed()
	{
		// We need to call the OnShortcutKeyPressed on the underlying mdi merge tool.
		//
		if ( this.IsMdiMergeTool && null != this.UnderlyingToolRaw )
		{
			this.AttachToUnderlyingTool( );
			this.UnderlyingToolRaw.OnShortcutKeyPressed( );
			return;
		}

		this.ToolbarsManager.FireEvent( ToolbarEventIds.ToolClick,
			new ToolClickEventArgs( this, null ) );
    }
        #endregion // OnShortcutKeyPressed

    #region OnToolClick

    /// <summary>
	/// For internal use only.
	/// </summary>
    protected internal virtual void OnToolClick()
	{
		// We need to call the OnToolClick on the underlying mdi merge tool.
		//
		if ( this.IsMdiMergeTool && null != this.UnderlyingToolRaw )
		{
			this.AttachToUnderlyingTool( );
			this.UnderlyingToolRaw.OnToolClick( );
			return;
		}

		this.ToolbarsManager.FireEvent( ToolbarEventIds.ToolClick,
			new ToolClickEventArgs( this, null ) );
    }

        #endregion // OnToolClick

	#region OnValueChanged

	/// <summary>
	/// Invoked when the value changes in the edit control.
	/// </summary>
	protected internal virtual void OnValueChanged()
	{
		if ( null != this.Editor && this.Editor.IsInEditMode )
		{
			ToolBase context = this.Editor.ElementBeingEdited.GetContext( typeof(ToolBase) ) as ToolBase;
			if ( context == this )
			{
				if ( this.UnderlyingTool is ComboBoxTool )
				{
					ComboBoxTool cmbTool = this.UnderlyingTool as ComboBoxTool;
					cmbTool.InternalSetText( this.Editor.CurrentEditText );

					cmbTool.Value = this.Editor.Value;
				}
				else
					this.EditValue = this.Editor.Value;
			}
		}
	}
        #endregion // OnValueChanged

	#region ResetCachePositionInOwner
	internal void ResetCachePositionInOwner( )
	{
		this.cachedOwnerIndex = -1;
		this.cachedOwnerOccurrence = 0;
	}
		#endregion // ResetCachePositionInOwner
	
	#region ResetClickCount
	internal void ResetClickCount( ) 
	{
		this.clickCount = 0;
	}
		#endregion // ResetClickCount

	#region ResolveAppearanceHelper

	internal void ResolveAppearanceHelper( bool resolveAsMenu, bool editArea, ref AppearanceData appearance, ref AppearancePropFlags requestedProps,
		bool drawAsActive, bool drawAsPressed, bool largeImages )
	{
		ToolbarSettings toolbarSettings = null;
		MenuSettings menuSettings = null;
		if ( resolveAsMenu )
			menuSettings = this.OwnerSettings as MenuSettings;
		else if ( this.OwnerIsToolbar )
			toolbarSettings = this.OwningToolbar.Settings;

		if ( resolveAsMenu && null == menuSettings )
		{
			this.ToolbarsManager.ResolvePopupItemAppearance( null, ref appearance, ref requestedProps, drawAsActive );			
		}
		else if ( null == this.UnderlyingTool )
		{			
			if ( this.OwnerIsToolbar && ! resolveAsMenu )
			{
				this.ToolbarsManager.ResolveToolbarAppearance( this.OwningToolbar, ref appearance, ref requestedProps );
			}
			else
			{
				this.ToolbarsManager.ResolvePopupItemAppearance( null, ref appearance, ref requestedProps, drawAsActive );						
			}
		}
		else
		{
			ToolBase oldParentTool = null;
			// Attach to the underlying mdi merge tool so we can get info for underlying tool.
			if ( this.IsMdiMergeTool )
				oldParentTool = this.AttachToUnderlyingTool( );

			try
			{
				// Extract out the image flag and add it back before the tool owner phase.
				//
				AppearancePropFlags imageFlags = requestedProps & AppearancePropFlags.Image;
				requestedProps &= ~AppearancePropFlags.Image;


				if ( AppearancePropFlags.Empty != requestedProps )
					this.UnderlyingTool.ResolveAppearancePhase( AppearanceResolutionPhase.Initial,
						this.ToolbarsManager, menuSettings, toolbarSettings, ref appearance, ref requestedProps, editArea,
						drawAsActive, drawAsPressed, largeImages );
				if ( drawAsActive && AppearancePropFlags.Empty != requestedProps )
					this.UnderlyingTool.ResolveAppearancePhase( AppearanceResolutionPhase.HotTrack,
						this.ToolbarsManager, menuSettings, toolbarSettings, ref appearance, ref requestedProps, editArea,
						drawAsActive, drawAsPressed, largeImages );
				if ( drawAsPressed && AppearancePropFlags.Empty != requestedProps )
					this.UnderlyingTool.ResolveAppearancePhase( AppearanceResolutionPhase.Pressed,
						this.ToolbarsManager, menuSettings, toolbarSettings, ref appearance, ref requestedProps, editArea,
						drawAsActive, drawAsPressed, largeImages );

				if ( AppearancePropFlags.Empty != requestedProps )
					this.UnderlyingTool.ResolveAppearancePhase( AppearanceResolutionPhase.Tool,
						this.ToolbarsManager, menuSettings, toolbarSettings, ref appearance, ref requestedProps, editArea,
						drawAsActive, drawAsPressed, largeImages );

				requestedProps = requestedProps | imageFlags;
				if ( AppearancePropFlags.Empty != requestedProps )
					this.UnderlyingTool.ResolveAppearancePhase( AppearanceResolutionPhase.ToolOwner,
						this.ToolbarsManager, menuSettings, toolbarSettings, ref appearance, ref requestedProps, editArea,
						drawAsActive, drawAsPressed, largeImages );

				// Do this once more, for the ultimate fallback position.
				//
				if ( AppearancePropFlags.Empty != requestedProps )
					this.UnderlyingTool.ResolveAppearancePhase( AppearanceResolutionPhase.Final,
						this.ToolbarsManager, menuSettings, toolbarSettings, ref appearance, ref requestedProps, editArea,
						drawAsActive, drawAsPressed, largeImages );
			}
			finally
			{
				if ( null != oldParentTool )
					oldParentTool.AttachToUnderlyingTool( );
			}
		}
	}
		#endregion // ResolveAppearanceHelper

	#region VerifyCanBeModified

	/// <summary>
	/// Verifies whether the state of this tool can be modified or not based on the state of it's shared props,
	/// the root shared props, and the tools manager.
	/// </summary>
	protected internal void VerifyCanBeModified( )
	{
		// Inherited tools can't be modified while the tools manager is in design mode, since
		// the tool they are inherited from won't be around at serialization.
		//
		if ( this.InheritedResolved && null != this.ToolbarsManager && this.ToolbarsManager.IsDesignMode )
		{
			throw new NotSupportedException( SR.GetString("LE_V2_Exception_113" ) );
		}
	}
		#endregion // VerifyCanBeModified

	#region VerifyUnderlyingToolOnMerge
	internal bool VerifyUnderlyingToolOnMerge( ) 
	{
		if ( null == this.ToolbarsManager || null == this.ToolbarsManager.ActiveMdiChildManager )
			return false;

		if ( ! this.IsMdiMergeTool )
			return true;

		if ( null != underlyingTool && underlyingTool.ToolbarsManager == this.ToolbarsManager.ActiveMdiChildManager )
			return true;

		ToolBase targetTool = null;

		// If the tool is on a popup menu or a toolbar, look it up by the owner key and the occurrence.
		//
		if ( null == underlyingToolOwnerKey ) 
		{
			int index = this.ToolbarsManager.ActiveMdiChildManager.Tools.IndexOf( this.Key );
			if ( index < 0 )
				return false;

			targetTool = this.ToolbarsManager.ActiveMdiChildManager.Tools[ index ];
		} 
		else 
		{
			ToolsCollection toolColl = null;
			if ( this.underlyingToolOwnerIsMenu ) 
			{
				int index = this.ToolbarsManager.ActiveMdiChildManager.Tools.IndexOf( this.underlyingToolOwnerKey );
				if ( index < 0 )
					return false;

				PopupMenuTool popupTool = this.ToolbarsManager.ActiveMdiChildManager.Tools[ index ] as PopupMenuTool;
				if ( null == popupTool )
					return false;

				toolColl = popupTool.Tools;
			} 
			else 
			{
				int index = this.ToolbarsManager.ActiveMdiChildManager.Toolbars.IndexOf( this.underlyingToolOwnerKey );
				if ( index < 0 )
					return false;

				toolColl = this.ToolbarsManager.ActiveMdiChildManager.Toolbars[ index ].Tools;
			}

			targetTool = toolColl.GetOccurrenceOfTool( ((IKeyedSubObjectEx)this).KeyLowercaseInterned, this.underlyingToolOwnerOccurrence );
		}

		if ( null == targetTool )
			return false;

		if ( ToolTypeID.GetToolTypeIDFromType( targetTool.GetType( ) ) != this.underlyingToolTypeID )
			return false;

		if ( null != this.underlyingTool )
			this.underlyingTool.SubObjectPropChanged -= new SubObjectPropChangeEventHandler( this.SubObjectPropChangeHandler );

		this.underlyingTool = targetTool;
		this.HookUnderlyingTool( );

		return true;
	}
		#endregion // VerifyUnderlyingToolOnMerge

	#endregion // Internal Methods

	#region Protected Methods

		#region CachedInstanceIDInfo
    
	private void CacheInstanceIDInfo( )
	{
		// The per occurrence information is already known.
		//
		if ( null != underlyingToolOwnerKey )
			return;

		// Cache off the owner key and occurrence information if this tool has an underlying
		// tool which has instance props.
		//
		if ( null != this.underlyingTool && ! this.underlyingTool.IsRootTool &&
			null != this.underlyingTool.InstanceProps ) 
		{
			object parentOwner = this.underlyingTool.ParentCollectionOwner;
			if ( ! ( parentOwner is UltraToolbar ) && ! ( parentOwner is PopupMenuTool ) )
				return;

			this.underlyingToolOwnerIsMenu = ! ( parentOwner is UltraToolbar );
			ToolsCollection toolsColl;
			if ( this.underlyingToolOwnerIsMenu ) 
			{
				this.underlyingToolOwnerKey = ((IKeyedSubObjectEx)parentOwner).KeyLowercaseInterned;
				toolsColl = ( (PopupMenuTool)parentOwner ).Tools;
			} 
			else 
			{
				this.underlyingToolOwnerKey = ((IKeyedSubObjectEx)parentOwner).KeyLowercaseInterned;
				toolsColl = ( (UltraToolbar)parentOwner ).Tools;
			}

			this.underlyingToolOwnerOccurrence = toolsColl.GetOccurrenceNumber( this.underlyingTool );
		}
	}
		#endregion // CachedInstanceIDInfo

		#region HookUnderlyingTool
	private void HookUnderlyingTool( )
	{
		if ( null != this.underlyingTool ) 
		{
			// Hook in to all notifications from the underlying tool.
			//
			this.underlyingTool.SubObjectPropChanged += new SubObjectPropChangeEventHandler( this.SubObjectPropChangeHandler );

			this.CacheInstanceIDInfo( );
		}
	}
		#endregion // HookUnderlyingTool

		#region ResolveToolLevelAppearanceHelper

	private void ResolveToolLevelAppearanceHelper( AppearanceResolutionPhase phase,
		ref AppearanceData appearance, ref AppearancePropFlags requestedProps,
		bool largeImages, bool onMenu )
	{

		if ( null != this.InstanceProps && AppearancePropFlags.Empty != requestedProps )
			this.InstanceProps.MergeAppearance( phase, ref appearance, ref requestedProps, 
				largeImages, onMenu, ! onMenu  );
		if ( AppearancePropFlags.Empty != requestedProps )
			this.SharedProps.MergeAppearance( phase, ref appearance, ref requestedProps, 
				largeImages, onMenu, ! onMenu );
		if ( null != this.InstanceProps && AppearancePropFlags.Empty != requestedProps )
			this.InstanceProps.MergeAppearance( phase, ref appearance, ref requestedProps, 
				largeImages, false, false );
		if ( AppearancePropFlags.Empty != requestedProps )
			this.SharedProps.MergeAppearance( phase, ref appearance, ref requestedProps, 
				largeImages, false, false );

		// Fall back to the small images.
		if (largeImages && AppearancePropFlags.Empty != requestedProps)
			this.ResolveToolLevelAppearanceHelper(phase, ref appearance, ref requestedProps, 
				false, onMenu );
	}
		#endregion // ResolveToolLevelAppearanceHelper

		#region ResolveAppearancePhase

	/// <summary>
	/// Resolves the appearance of the tool for the specified phase.
	/// </summary>
	/// <param name="phase">Phase of the appearance resolution.</param>
	/// <param name="manager">Toolbars manager.</param>
	/// <param name="menuSettings">Settings of the owning menu or null.</param>
	/// <param name="toolbarSettings">Settings of the owning toolbar or null.</param>
	/// <param name="appearance">Appearance to be populated.</param>
	/// <param name="requestedProps">Appearance properties to resolve.</param>
	/// <param name="editArea">True if resolving an editing region.</param>
	/// <param name="drawAsActive">True if the tool is in hot track.</param>
	/// <param name="drawAsPressed">True if the tool is pressed.</param>
	/// <param name="largeImages">True if large images are used.</param>
	protected virtual void ResolveAppearancePhase( AppearanceResolutionPhase phase, UltraToolbarsManager manager,
		MenuSettings menuSettings, ToolbarSettings toolbarSettings, ref AppearanceData appearance,
		ref AppearancePropFlags requestedProps, bool editArea, bool drawAsActive, bool drawAsPressed, bool largeImages )
	{
		bool onMenu = null != menuSettings;

		switch ( phase )
		{
			#region Initial
			case AppearanceResolutionPhase.Initial:
				if ( editArea )
				{
					if ( null != menuSettings )
					{
						if ( menuSettings.HasEditAppearance )
							menuSettings.EditAppearance.MergeData( ref appearance, ref requestedProps );
						if ( manager.MenuSettings.HasEditAppearance )
							manager.MenuSettings.EditAppearance.MergeData( ref appearance, ref requestedProps );
					}
					else if ( null != toolbarSettings )
					{
						if ( toolbarSettings.HasEditAppearance )
							toolbarSettings.EditAppearance.MergeData( ref appearance, ref requestedProps );
						if ( manager.ToolbarSettings.HasEditAppearance )
							manager.ToolbarSettings.EditAppearance.MergeData( ref appearance, ref requestedProps );
					}

					if ( 0 != ( requestedProps & AppearancePropFlags.BackColor ) && ! appearance.HasPropertyBeenSet( AppearancePropFlags.BackColor ) )
					{
						appearance.BackColor = SystemColors.Window;
						requestedProps &= ~AppearancePropFlags.BackColor;
					}

					if ( 0 != ( requestedProps & AppearancePropFlags.BackGradientStyle ) )
					{
						appearance.BackGradientStyle = GradientStyle.None;
						requestedProps &= ~AppearancePropFlags.BackGradientStyle;
					}

					if ( 0 != ( requestedProps & AppearancePropFlags.ImageHAlign ) && ! appearance.HasPropertyBeenSet( AppearancePropFlags.ImageHAlign ) )
					{
						appearance.ImageHAlign = HAlign.Left;
						requestedProps &= ~AppearancePropFlags.ImageHAlign;
					}

					this.ResolveToolLevelAppearanceHelper( AppearanceResolutionPhase.Tool, ref appearance, ref requestedProps, largeImages, onMenu );

					if ( 0 != ( requestedProps & AppearancePropFlags.ForeColor ) && ! appearance.HasPropertyBeenSet( AppearancePropFlags.ForeColor ) )
					{
						appearance.ForeColor = SystemColors.WindowText;
						requestedProps &= ~AppearancePropFlags.ForeColor;
					}

					if ( 0 != ( requestedProps & AppearancePropFlags.BorderColor ) && ! appearance.HasPropertyBeenSet( AppearancePropFlags.BorderColor ) )
					{
						appearance.BorderColor = SystemColors.WindowFrame;
						requestedProps &= ~AppearancePropFlags.BorderColor;
					}

					if ( 0 != ( requestedProps & AppearancePropFlags.TextHAlign ) && ! appearance.HasPropertyBeenSet( AppearancePropFlags.TextHAlign ) )
					{
						appearance.TextHAlign = HAlign.Left;
						requestedProps &= ~AppearancePropFlags.TextHAlign;
					}
				}
				else if ( null != menuSettings && manager.Style == ToolbarStyle.Office2000 && ! drawAsActive
					&& ! manager.AlwaysShowFullMenus && null != this.InstanceProps && ! this.RecentlyUsedResolved
					&& 0 != ( requestedProps & AppearancePropFlags.BackColor ) )
				{
					// Tools that were not used recently are shown with a lighter back color.
					//
					appearance.BackColor = SystemColors.ControlLight;
					requestedProps &= ~AppearancePropFlags.BackColor;
				}
				break;
			#endregion // Initial

			#region HotTrack
			case AppearanceResolutionPhase.HotTrack:
				this.ResolveToolLevelAppearanceHelper( phase, ref appearance, ref requestedProps, largeImages, onMenu );

				if ( null != menuSettings )
				{
					if ( menuSettings.HasHotTrackAppearance )
						menuSettings.HotTrackAppearance.MergeData( ref appearance, ref requestedProps );
					if ( manager.MenuSettings.HasHotTrackAppearance )
						manager.MenuSettings.HotTrackAppearance.MergeData( ref appearance, ref requestedProps );

					if ( this.ToolbarsManager.Style == ToolbarStyle.Office2003 && 0 != ( requestedProps & AppearancePropFlags.BackColor )
						&& ! appearance.HasPropertyBeenSet( AppearancePropFlags.BackColor ) )
					{
						appearance.BackColor = Office2003Colors.HighlightPopupMenuItem;
						requestedProps &= ~AppearancePropFlags.BackColor;
					}
				}
				else if ( null != toolbarSettings )
				{
					if ( toolbarSettings.HasHotTrackAppearance )
						toolbarSettings.HotTrackAppearance.MergeData( ref appearance, ref requestedProps );
					if ( manager.ToolbarSettings.HasHotTrackAppearance )
						manager.ToolbarSettings.HotTrackAppearance.MergeData( ref appearance, ref requestedProps );

					if ( manager.Style == ToolbarStyle.Office2003 )
					{
						if ( 0 != ( requestedProps & AppearancePropFlags.BackColor ) && ! appearance.HasPropertyBeenSet( AppearancePropFlags.BackColor ) )
						{
							if ( this is PopupToolBase )
							{
								if ( ((PopupToolBase)this).IsOpen )
									appearance.BackColor = Office2003Colors.PopupMenuToolOpenGradientLight;
								else
									appearance.BackColor = Office2003Colors.HighlightNotPressedGradientLight;
							}
							else if ( this is StateButtonTool )
							{
								if ( ((StateButtonTool)this).Checked )
									appearance.BackColor = Office2003Colors.HighlightPressedGradientLight;
								else
									appearance.BackColor = Office2003Colors.HighlightNotPressedGradientLight;
							}
							else if ( this is TextBoxTool )
								appearance.BackColor = Color.Transparent;
							else
								appearance.BackColor = Office2003Colors.HighlightNotPressedGradientLight;

							requestedProps &= ~AppearancePropFlags.BackColor;
						}

						if ( 0 != ( requestedProps & AppearancePropFlags.BackColor2 ) && ! appearance.HasPropertyBeenSet( AppearancePropFlags.BackColor2 ) )
						{
							if ( this is PopupToolBase )
							{
								if ( ((PopupToolBase)this).IsOpen )
									appearance.BackColor2 = Office2003Colors.PopupMenuToolOpenGradientDark;
								else
									appearance.BackColor2 = Office2003Colors.HighlightNotPressedGradientDark;
							}
							else if ( this is StateButtonTool )
							{
								if ( ((StateButtonTool)this).Checked )
									appearance.BackColor2 = Office2003Colors.HighlightPressedGradientDark;
								else
									appearance.BackColor2 = Office2003Colors.HighlightNotPressedGradientDark;
							}
							else
								appearance.BackColor2 = Office2003Colors.HighlightNotPressedGradientDark;

							requestedProps &= ~AppearancePropFlags.BackColor2;
						}

						if ( 0 != ( requestedProps & AppearancePropFlags.BackGradientStyle ) && ! appearance.HasPropertyBeenSet( AppearancePropFlags.BackGradientStyle ) )
						{
							if ( this is TextBoxTool )
								appearance.BackGradientStyle = GradientStyle.None;
							else if ( this is PopupToolBase )
							{
								if ( null != this.OwningToolbar && this.OwningToolbar.IsVertical )
								{
									if ( ((PopupToolBase)this).IsOpen )
										appearance.BackGradientStyle = GradientStyle.Vertical;
									else
										appearance.BackGradientStyle = GradientStyle.Horizontal;
								}
								else
									appearance.BackGradientStyle = GradientStyle.Vertical;
							}
							else if ( null != this.OwningToolbar && this.OwningToolbar.IsVertical )
								appearance.BackGradientStyle = GradientStyle.Horizontal;
							else
								appearance.BackGradientStyle = GradientStyle.Vertical;

							requestedProps &= ~AppearancePropFlags.BackGradientStyle;
						}
					}
				}
				break;
			#endregion // HotTrack

			#region Pressed
			case AppearanceResolutionPhase.Pressed:
				this.ResolveToolLevelAppearanceHelper( phase, ref appearance, ref requestedProps, largeImages, onMenu );

				if ( null != menuSettings )
				{
					if ( menuSettings.HasPressedAppearance )
						menuSettings.PressedAppearance.MergeData( ref appearance, ref requestedProps );
					if ( manager.MenuSettings.HasPressedAppearance )
						manager.MenuSettings.PressedAppearance.MergeData( ref appearance, ref requestedProps );
				}
				else
				{
					if ( null != toolbarSettings )
					{
						if ( toolbarSettings.HasPressedAppearance )
							toolbarSettings.PressedAppearance.MergeData( ref appearance, ref requestedProps );
						if ( manager.ToolbarSettings.HasPressedAppearance )
							manager.ToolbarSettings.PressedAppearance.MergeData( ref appearance, ref requestedProps );

						if ( manager.Style == ToolbarStyle.Office2003 )
						{
							if ( 0 != ( requestedProps & AppearancePropFlags.BackColor ) && ! appearance.HasPropertyBeenSet( AppearancePropFlags.BackColor ) )
							{
								if ( drawAsActive )
									appearance.BackColor = Office2003Colors.HighlightPressedGradientLight;
								else
									appearance.BackColor = Office2003Colors.PressedGradientLight;

								requestedProps &= ~AppearancePropFlags.BackColor;
							}

							if ( 0 != ( requestedProps & AppearancePropFlags.BackColor2 ) && ! appearance.HasPropertyBeenSet( AppearancePropFlags.BackColor2 ) )
							{
								if ( drawAsActive )
									appearance.BackColor2 = Office2003Colors.HighlightPressedGradientDark;
								else
									appearance.BackColor2 = Office2003Colors.PressedGradientDark;

								requestedProps &= ~AppearancePropFlags.BackColor2;
							}

							if ( 0 != ( requestedProps & AppearancePropFlags.BackGradientStyle ) && ! appearance.HasPropertyBeenSet( AppearancePropFlags.BackGradientStyle ) )
							{
								if ( null != this.OwningToolbar && this.OwningToolbar.IsVertical )
									appearance.BackGradientStyle = GradientStyle.Horizontal;
								else
									appearance.BackGradientStyle = GradientStyle.Vertical;

								requestedProps &= ~AppearancePropFlags.BackGradientStyle;
							}
						}
					}

					if ( manager.Style == ToolbarStyle.XP && 0 != ( requestedProps & AppearancePropFlags.BackColor )
						&& ! appearance.HasPropertyBeenSet( AppearancePropFlags.BackColor ) )
					{
						if ( drawAsActive )
							appearance.BackColor = XPItemColor.HighlightMouseOver;
						else
							appearance.BackColor = XPItemColor.HighlightStateToolPressed;

						requestedProps &= ~AppearancePropFlags.BackColor;
					}
				}
				break;
			#endregion // Pressed

			#region Tool
			case AppearanceResolutionPhase.Tool:
				if ( drawAsActive )
				{
					if ( manager.IsXpOr2003Style )
					{
						if ( 0 != ( requestedProps & AppearancePropFlags.BackColor ) )
						{
							appearance.BackColor = XPItemColor.HighlightMouseOver;
							requestedProps &= ~AppearancePropFlags.BackColor;
						}

						if ( 0 != ( requestedProps & AppearancePropFlags.BackGradientStyle ) )
						{
							appearance.BackGradientStyle = GradientStyle.None;
							requestedProps &= ~AppearancePropFlags.BackGradientStyle;
						}

						if ( 0 != ( requestedProps & AppearancePropFlags.BorderColor ) )
						{
							if ( this.ToolbarsManager.Style == ToolbarStyle.Office2003 )
								appearance.BorderColor = Office2003Colors.ToolBorder;
							else
								appearance.BorderColor = XPItemColor.HighlightBorder;

							requestedProps &= ~AppearancePropFlags.BorderColor;
						}
					}
					else if ( null != menuSettings )
					{
						if ( 0 != ( requestedProps & AppearancePropFlags.BackColor ) )
						{
							appearance.BackColor = SystemColors.Highlight;
							requestedProps &= ~AppearancePropFlags.BackColor;
						}

						if ( 0 != ( requestedProps & AppearancePropFlags.ForeColor ) )
						{
							appearance.ForeColor = SystemColors.HighlightText;
							requestedProps &= ~AppearancePropFlags.ForeColor;
						}

						if ( 0 != ( requestedProps & AppearancePropFlags.BackGradientStyle ) )
						{
							appearance.BackGradientStyle = GradientStyle.None;
							requestedProps &= ~AppearancePropFlags.BackGradientStyle;
						}
					}
				}

				this.ResolveToolLevelAppearanceHelper( phase, ref appearance, ref requestedProps, largeImages, onMenu );
				break;
			#endregion // Tool

			#region ToolOwner
			case AppearanceResolutionPhase.ToolOwner:
				if ( null != menuSettings )
				{
					if ( menuSettings.HasToolAppearance )
						menuSettings.ToolAppearance.MergeData( ref appearance, ref requestedProps );
					if ( menuSettings.HasAppearance )
						menuSettings.Appearance.MergeData( ref appearance, ref requestedProps );
				}
				else if ( null != toolbarSettings )
				{
					if ( toolbarSettings.HasToolAppearance )
						toolbarSettings.ToolAppearance.MergeData( ref appearance, ref requestedProps );

					// The toolbar's background shows through the tools.
					//
					if ( 0 != ( requestedProps & AppearancePropFlags.BackColor ) )
					{
						appearance.BackColor = Color.Transparent;
						requestedProps &= ~AppearancePropFlags.BackColor;
					}

					if ( 0 != ( requestedProps & AppearancePropFlags.BackGradientStyle ) )
					{
						appearance.BackGradientStyle = GradientStyle.None;
						requestedProps &= ~AppearancePropFlags.BackGradientStyle;
					}

					if ( 0 != ( requestedProps & AppearancePropFlags.BackHatchStyle ) )
					{
						appearance.BackHatchStyle = BackHatchStyle.None;
						requestedProps &= ~AppearancePropFlags.BackHatchStyle;
					}

					if ( 0 != ( requestedProps & AppearancePropFlags.ImageBackground ) )
					{
						appearance.ImageBackground = null;
						requestedProps &= ~AppearancePropFlags.ImageBackground;
					}

					if ( toolbarSettings.HasAppearance )
						toolbarSettings.Appearance.MergeData( ref appearance, ref requestedProps );
				}
				break;
			#endregion // ToolOwner

			#region Final
			case AppearanceResolutionPhase.Final:
				if ( null != menuSettings )
				{
					if ( manager.MenuSettings.HasToolAppearance )
						manager.MenuSettings.ToolAppearance.MergeData( ref appearance, ref requestedProps );
					if ( manager.MenuSettings.HasAppearance )
						manager.MenuSettings.Appearance.MergeData( ref appearance, ref requestedProps );
				}
				else
				{
					if ( manager.ToolbarSettings.HasToolAppearance )
						manager.ToolbarSettings.ToolAppearance.MergeData( ref appearance, ref requestedProps );
					if ( manager.ToolbarSettings.HasAppearance )
						manager.ToolbarSettings.Appearance.MergeData( ref appearance, ref requestedProps );
				}

				if ( manager.HasAppearance )
					manager.Appearance.MergeData( ref appearance, ref requestedProps );

				if ( 0 != ( requestedProps & AppearancePropFlags.BackColor ) && ! appearance.HasPropertyBeenSet( AppearancePropFlags.BackColor ) )
				{
					if ( null != menuSettings )
					{
						if ( manager.Style == ToolbarStyle.XP )
							appearance.BackColor = XPItemColor.MenuDroppedBackColor;
						else if ( manager.Style == ToolbarStyle.Office2003 )
							appearance.BackColor = Office2003Colors.MenuDroppedBackColor;
						else if ( drawAsActive )
							appearance.BackColor = SystemColors.Highlight;
						else
							appearance.BackColor = SystemColors.Control;
					}
					else
						appearance.BackColor = this.DefaultBackColor;

					requestedProps &= ~AppearancePropFlags.BackColor;
				}

				if ( 0 != ( requestedProps & AppearancePropFlags.ForeColor ) && ! appearance.HasPropertyBeenSet( AppearancePropFlags.ForeColor ) )
				{
					if ( null != menuSettings && manager.Style == ToolbarStyle.Office2000 && drawAsActive )
						appearance.ForeColor = SystemColors.HighlightText;
					else
						appearance.ForeColor = this.DefaultForeColor;

					requestedProps &= ~AppearancePropFlags.ForeColor;
				}

				if ( 0 != ( requestedProps & AppearancePropFlags.BorderColor ) && ! appearance.HasPropertyBeenSet( AppearancePropFlags.BorderColor ) )
				{
					if ( this.ToolbarsManager.Style == ToolbarStyle.Office2003 )
						appearance.BorderColor = Office2003Colors.ToolBorder;
					else
						appearance.BorderColor = manager.DefaultForeColor;

					requestedProps &= ~AppearancePropFlags.BorderColor;
				}

				if ( 0 != ( requestedProps & AppearancePropFlags.ImageHAlign ) && ! appearance.HasPropertyBeenSet( AppearancePropFlags.ImageHAlign ) )
				{
					appearance.ImageHAlign = HAlign.Center;
					requestedProps &= ~AppearancePropFlags.ImageHAlign;
				}

				if ( 0 != ( requestedProps & AppearancePropFlags.ImageVAlign ) && ! appearance.HasPropertyBeenSet( AppearancePropFlags.ImageVAlign ) )
				{
					appearance.ImageVAlign = VAlign.Middle;
					requestedProps &= ~AppearancePropFlags.ImageVAlign;
				}

				if ( 0 != ( requestedProps & AppearancePropFlags.TextHAlign ) && ! appearance.HasPropertyBeenSet( AppearancePropFlags.TextHAlign ) )
				{
					if ( null != menuSettings )
						appearance.TextHAlign = HAlign.Left;
					else
						appearance.TextHAlign = this.DefaultTextHAlign;

					requestedProps &= ~AppearancePropFlags.TextHAlign;
				}

				if ( 0 != ( requestedProps & AppearancePropFlags.TextVAlign ) && ! appearance.HasPropertyBeenSet( AppearancePropFlags.TextVAlign ) )
				{
					appearance.TextVAlign = VAlign.Middle;
					requestedProps &= ~AppearancePropFlags.TextVAlign;
				}
				break;
			#endregion // Final
		}
	}
		#endregion // ResolveAppearancePhase
	
    #region UnhookUnderlyingTool
	private void UnhookUnderlyingTool( )
	{
		if ( null == this.underlyingTool )
			return;

		// Call SetToolWithContainedControl on this tool first which will unhook
		// the control.
		//
		if ( this.underlyingTool.IsControlContainer && this.underlyingTool.IsContainedControlShared )
			this.SetToolWithContainedControl( false, null );

		this.underlyingTool.SubObjectPropChanged -= new SubObjectPropChangeEventHandler( this.SubObjectPropChangeHandler );
		this.underlyingTool = null;
	}
		#endregion // UnhookUnderlyingTool

	#endregion //Protected Methods	

	#region Non-Public Members

    #region OnAfterToolActivate
    /// <summary>
    /// Fires events for the tool and its instances.
    /// </summary>
    /// <param name="e">Event arguments.<seealso cref="ToolEventArgs"/></param>
    protected internal virtual void OnAfterToolActivate(ToolEventArgs e)
	{
		if ( null == e )
			throw new ArgumentException( SR.GetString( "LE_V2_Exception_95" ) );

		if ( null != this.SharedProps )
        {
			ToolEventHandler eventHandler = (ToolEventHandler)this.SharedProps.Events[ TOOLEVENT_AFTERTOOLACTIVATE ];
			if ( null != eventHandler )
				eventHandler(this, e);
		}
	}
	#endregion // OnAfterToolActivate

    #region OnAfterToolCloseup
    /// <summary>
    /// Fires events for the tool and its instances.
    /// </summary>
    /// <param name="e">Event arguments.<seealso cref="ToolEventArgs"/></param>
    protected internal virtual void OnAfterToolCloseup(ToolDropdownEventArgs e)
	{
		if ( null == e )
			throw new ArgumentException( SR.GetString( "LE_V2_Exception_95" ) );

		if ( null != this.SharedProps )
        {
			ToolDropdownEventHandler eventHandler = (ToolDropdownEventHandler)this.SharedProps.Events[ TOOLEVENT_AFTERTOOLCLOSEUP ];
			if ( null != eventHandler )
				eventHandler(this, e);
		}
	}
	#endregion // OnAfterToolCloseup

    #region OnAfterToolDeactivate
    /// <summary>
    /// Fires events for the tool and its instances.
    /// </summary>
    /// <param name="e">Event arguments.<seealso cref="ToolEventArgs"/></param>
    protected internal virtual void OnAfterToolDeactivate(ToolEventArgs e)
	{
		if ( null == e )
			throw new ArgumentException( SR.GetString( "LE_V2_Exception_95" ) );

		if ( null != this.SharedProps )
        {
			ToolEventHandler eventHandler = (ToolEventHandler)this.SharedProps.Events[ TOOLEVENT_AFTERTOOLDEACTIVATE ];
			if ( null != eventHandler )
				eventHandler(this, e);
		}
	}
	#endregion // OnAfterToolDeactivate

    #region OnAfterToolDropdown
    /// <summary>
    /// Fires events for the tool and its instances.
    /// </summary>
    /// <param name="e">Event arguments.<seealso cref="ToolEventArgs"/></param>
    protected internal virtual void OnAfterToolDropdown(ToolDropdownEventArgs e)
	{
		if ( null == e )
			throw new ArgumentException( SR.GetString( "LE_V2_Exception_95" ) );

		if ( null != this.SharedProps )
        {
			ToolDropdownEventHandler eventHandler = (ToolDropdownEventHandler)this.SharedProps.Events[ TOOLEVENT_AFTERTOOLDROPDOWN ];
			if ( null != eventHandler )
				eventHandler(this, e);
		}
	}
	#endregion // OnAfterToolDropdown

    #region OnBeforeToolActivate
    /// <summary>
    /// Fires events for the tool and its instances.
    /// </summary>
    /// <param name="e">Event arguments.<seealso cref="ToolEventArgs"/></param>
    protected internal virtual void OnBeforeToolActivate(CancelableToolEventArgs e)
	{
		if ( null == e )
			throw new ArgumentException( SR.GetString( "LE_V2_Exception_95" ) );

		if ( null != this.SharedProps )
        {
			CancelableToolEventHandler eventHandler = (CancelableToolEventHandler)this.SharedProps.Events[ TOOLEVENT_BEFORETOOLACTIVATE ];
			if ( null != eventHandler )
				eventHandler(this, e);
		}
	}
	#endregion // OnBeforeToolActivate

    #region OnBeforeToolDropdown
    /// <summary>
    /// Fires events for the tool and its instances.
    /// </summary>
    /// <param name="e">Event arguments.<seealso cref="ToolEventArgs"/></param>
    protected internal virtual void OnBeforeToolDropdown(BeforeToolDropdownEventArgs e)
	{
		if ( null == e )
			throw new ArgumentException( SR.GetString( "LE_V2_Exception_95" ) );

		if ( null != this.SharedProps )
        {
			BeforeToolDropdownEventHandler eventHandler = (BeforeToolDropdownEventHandler)this.SharedProps.Events[ TOOLEVENT_BEFORETOOLDROPDOWN ];
			if ( null != eventHandler )
				eventHandler(this, e);
		}
	}
	#endregion // OnBeforeToolDropdown

    #region OnToolClick
    /// <summary>
    /// Fires events for the tool and its instances.
    /// </summary>
    /// <param name="e">Event arguments.<seealso cref="ToolEventArgs"/></param>
    protected internal virtual void OnToolClick(ToolClickEventArgs e)
	{
		if ( null == e )
			throw new ArgumentException( SR.GetString( "LE_V2_Exception_95" ) );

		if ( null != this.SharedProps )
        {
			ToolClickEventHandler eventHandler = (ToolClickEventHandler)this.SharedProps.Events[ TOOLEVENT_TOOLCLICK ];
			if ( null != eventHandler )
				eventHandler(this, e);
		}
	}
	#endregion // OnToolClick

    #region OnToolDoubleClick
    /// <summary>
    /// Fires events for the tool and its instances.
    /// </summary>
    /// <param name="e">Event arguments.<seealso cref="ToolEventArgs"/></param>
    protected internal virtual void OnToolDoubleClick(ToolEventArgs e)
	{
		if ( null == e )
			throw new ArgumentException( SR.GetString( "LE_V2_Exception_95" ) );

		if ( null != this.SharedProps )
        {
			ToolEventHandler eventHandler = (ToolEventHandler)this.SharedProps.Events[ TOOLEVENT_TOOLDOUBLECLICK ];
			if ( null != eventHandler )
				eventHandler(this, e);
		}
	}
	#endregion // OnToolDoubleClick

    #region OnToolKeyDown
    /// <summary>
    /// Fires events for the tool and its instances.
    /// </summary>
    /// <param name="e">Event arguments.<seealso cref="ToolEventArgs"/></param>
    protected internal virtual void OnToolKeyDown(ToolKeyEventArgs e)
	{
		if ( null == e )
			throw new ArgumentException( SR.GetString( "LE_V2_Exception_95" ) );

		if ( null != this.SharedProps ) 
            {
			ToolKeyEventHandler eventHandler = (ToolKeyEventHandler)this.SharedProps.Events[ TOOLEVENT_TOOLKEYDOWN ];
			if ( null != eventHandler )
				eventHandler(this, e);
		}
	}
	#endregion // OnToolKeyDown

    #region OnToolKeyPress
    /// <summary>
    /// Fires events for the tool and its instances.
    /// </summary>
    /// <param name="e">Event arguments.<seealso cref="ToolEventArgs"/></param>
    protected internal virtual void OnToolKeyPress(ToolKeyPressEventArgs e)
	{
		if ( null == e )
			throw new ArgumentException( SR.GetString( "LE_V2_Exception_95" ) );

		if ( null != this.SharedProps ) 
            {
			ToolKeyPressEventHandler eventHandler = (ToolKeyPressEventHandler)this.SharedProps.Events[ TOOLEVENT_TOOLKEYPRESS ];
			if ( null != eventHandler )
				eventHandler(this, e);
		}
	}

    #endregion // OnToolKeyPress

    #region OnToolKeyUp
    /// <summary>
    /// Fires events for the tool and its instances.
    /// </summary>
    /// <param name="e">Event arguments.<seealso cref="ToolEventArgs"/></param>
    protected internal virtual void OnToolKeyUp(ToolKeyEventArgs e)
	{
		if ( null == e )
			throw new ArgumentException( SR.GetString( "LE_V2_Exception_95" ) );

		if ( null != this.SharedProps) 		
        {
			ToolKeyEventHandler eventHandler = (ToolKeyEventHandler)this.SharedProps.Events[ TOOLEVENT_TOOLKEYUP ];
			if ( null != eventHandler )
				eventHandler(this, e);
		}
	}
	#endregion // OnToolKeyUp

	#region OnToolValueChanged
    /// <summary>
    /// Fires events for the tool and its instances.
    /// </summary>
    /// <param name="e">Event arguments.<seealso cref="ToolEventArgs"/></param>
    protected internal virtual void OnToolValueChanged(ToolEventArgs e)
	{
		if ( null == e )
			throw new ArgumentException( SR.GetString( "LE_V2_Exception_95" ) );

		if ( null != this.SharedProps )
        {
			ToolEventHandler eventHandler = (ToolEventHandler)this.SharedProps.Events[ TOOLEVENT_TOOLVALUECHANGED ];
			if ( null != eventHandler )
				eventHandler(this, e);
		}
	}
		#endregion // OnToolValueChanged

	#region Events

	/// <summary>
	/// Occurs after the tool has been activated.
	/// </summary>
	[ LocalizedDescription("LD_UltraToolbarsManager_E_AfterToolActivate") ]
	public event ToolEventHandler AfterToolActivate
	{
		add
		{
			if ( null != this.SharedProps )
				this.SharedProps.Events.AddHandler( TOOLEVENT_AFTERTOOLACTIVATE, value );
		}
		remove
		{
			if ( null != this.SharedProps )
				this.SharedProps.Events.RemoveHandler( TOOLEVENT_AFTERTOOLACTIVATE, value );
		}
	}

	/// <summary>
	/// Occurs after the tool has closed up.
	/// </summary>
	[ LocalizedDescription("LD_UltraToolbarsManager_E_AfterToolCloseup") ]
	public event ToolDropdownEventHandler AfterToolCloseup
	{
		add
		{
			if ( null != this.SharedProps )
				this.SharedProps.Events.AddHandler( TOOLEVENT_AFTERTOOLCLOSEUP, value );
		}
		remove
		{
			if ( null != this.SharedProps )
				this.SharedProps.Events.RemoveHandler( TOOLEVENT_AFTERTOOLCLOSEUP, value );
		}
	}

	/// <summary>
	/// Occurs after the tool has been deactivated.
	/// </summary>
	[ LocalizedDescription("LD_UltraToolbarsManager_E_AfterToolDeactivate") ]
	public event ToolEventHandler AfterToolDeactivate
	{
		add
		{
			if ( null != this.SharedProps )
				this.SharedProps.Events.AddHandler( TOOLEVENT_AFTERTOOLDEACTIVATE, value );
		}
		remove
		{
			if ( null != this.SharedProps )
				this.SharedProps.Events.RemoveHandler( TOOLEVENT_AFTERTOOLDEACTIVATE, value );
		}
	}

	/// <summary>
	/// Occurs after the tool has dropped down.
	/// </summary>
	[ LocalizedDescription("LD_UltraToolbarsManager_E_AfterToolDropdown") ]
	public event ToolDropdownEventHandler AfterToolDropdown
	{
		add
		{
			if ( null != this.SharedProps )
				this.SharedProps.Events.AddHandler( TOOLEVENT_AFTERTOOLDROPDOWN, value );
		}
		remove
		{
			if ( null != this.SharedProps )
				this.SharedProps.Events.RemoveHandler( TOOLEVENT_AFTERTOOLDROPDOWN, value );
		}
	}

	/// <summary>
	/// Occurs before the tool is activated.
	/// </summary>
	[ LocalizedDescription("LD_UltraToolbarsManager_E_BeforeToolActivate") ]
	public event CancelableToolEventHandler BeforeToolActivate
	{
		add
		{
			if ( null != this.SharedProps )
				this.SharedProps.Events.AddHandler( TOOLEVENT_BEFORETOOLACTIVATE, value );
		}
		remove
		{
			if ( null != this.SharedProps )
				this.SharedProps.Events.RemoveHandler( TOOLEVENT_BEFORETOOLACTIVATE, value );
		}
	}

	/// <summary>
	/// Occurs before the tool drops down.
	/// </summary>
	[ LocalizedDescription("LD_UltraToolbarsManager_E_BeforeToolDropdown") ]
	public event BeforeToolDropdownEventHandler BeforeToolDropdown
	{
		add
		{
			if ( null != this.SharedProps )
				this.SharedProps.Events.AddHandler( TOOLEVENT_BEFORETOOLDROPDOWN, value );
		}
		remove
		{
			if ( null != this.SharedProps )
				this.SharedProps.Events.RemoveHandler( TOOLEVENT_BEFORETOOLDROPDOWN, value );
		}
	}

	/// <summary>
	/// Occurs when the tool is clicked.
	/// </summary>
	[ LocalizedDescription("LD_UltraToolbarsManager_E_ToolClick") ]
	public event ToolClickEventHandler ToolClick
	{
		add
		{
			if ( null != this.SharedProps )
				this.SharedProps.Events.AddHandler( TOOLEVENT_TOOLCLICK, value );
		}
		remove
		{
			if ( null != this.SharedProps )
				this.SharedProps.Events.RemoveHandler( TOOLEVENT_TOOLCLICK, value );
		}
	}

	/// <summary>
	/// Occurs when the tool is double clicked.
	/// </summary>
	[ LocalizedDescription("LD_UltraToolbarsManager_E_ToolDoubleClick") ]
	public event ToolEventHandler ToolDoubleClick
	{
		add
		{
			if ( null != this.SharedProps )
				this.SharedProps.Events.AddHandler( TOOLEVENT_TOOLDOUBLECLICK, value );
		}
		remove
		{
			if ( null != this.SharedProps )
				this.SharedProps.Events.RemoveHandler( TOOLEVENT_TOOLDOUBLECLICK, value );
		}
	}

	/// <summary>
	/// Occurs when a key is pressed down while the tool has the input focus.
	/// </summary>
	[ LocalizedDescription("LD_UltraToolbarsManager_E_ToolKeyDown") ]
	public event ToolKeyEventHandler ToolKeyDown
	{
		add
		{
			if ( null != this.SharedProps )
				this.SharedProps.Events.AddHandler( TOOLEVENT_TOOLKEYDOWN, value );
		}
		remove
		{
			if ( null != this.SharedProps )
				this.SharedProps.Events.RemoveHandler( TOOLEVENT_TOOLKEYDOWN, value );
		}
	}

	/// <summary>
	/// Occurs when a key is pressed while the tool has the input focus.
	/// </summary>
	[ LocalizedDescription("LD_UltraToolbarsManager_E_ToolKeyPress") ]
	public event ToolKeyPressEventHandler ToolKeyPress
	{
		add
		{
			if ( null != this.SharedProps )
				this.SharedProps.Events.AddHandler( TOOLEVENT_TOOLKEYPRESS, value );
		}
		remove
		{
			if ( null != this.SharedProps )
				this.SharedProps.Events.RemoveHandler( TOOLEVENT_TOOLKEYPRESS, value );
		}
	}

	/// <summary>
	/// Occurs when a key is released while the tool has the input focus.
	/// </summary>
	[ LocalizedDescription("LD_UltraToolbarsManager_E_ToolKeyUp") ]
	public event ToolKeyEventHandler ToolKeyUp
	{
		add
		{
			if ( null != this.SharedProps )
				this.SharedProps.Events.AddHandler( TOOLEVENT_TOOLKEYUP, value );
		}
		remove
		{
			if ( null != this.SharedProps )
				this.SharedProps.Events.RemoveHandler( TOOLEVENT_TOOLKEYUP, value );
		}
	}

	/// <summary>
	/// Occurs when the value of the tool changes.
	/// </summary>
	[ LocalizedDescription("LD_UltraToolbarsManager_E_ToolValueChanged") ]
	public event ToolEventHandler ToolValueChanged
	{
		add
		{
			if ( null != this.SharedProps )
				this.SharedProps.Events.AddHandler( TOOLEVENT_TOOLVALUECHANGED, value );
		}
		remove
		{
			if ( null != this.SharedProps )
				this.SharedProps.Events.RemoveHandler( TOOLEVENT_TOOLVALUECHANGED, value );
		}
	}

	#endregion // Events

    #region OnCreateSharedProps

    /// <summary>
    /// Called when the shared props object gets created.
    /// </summary>
    protected internal virtual void OnCreateSharedProps()
	{
	}
		#endregion // OnCreateSharedProps

    #region OnSubObjectPropChanged

    /// <summary>
    /// Called when a sub object's property has changed.
    /// </summary>
    /// <param name="propChange"><see cref="PropChangeInfo"/> object.</param>
    protected override void OnSubObjectPropChanged(PropChangeInfo propChange)
	{
		if ( propChange.Source == this.sharedProps )
		{
			this.NotifyPropChange( PropertyIds.SharedProps, propChange );
			return;
		}

		if ( propChange.Source == this.instanceProps )
        {
			this.NotifyPropChange( PropertyIds.InstanceProps, propChange );
			return;
        }
	}

		#endregion // OnSubObjectPropChanged

    #region OnVisibleChanged

    /// <summary>
    /// Called when the tool becomes visible or hidden.
    /// </summary>
    protected internal virtual void OnVisibleChanged()
	{
	}
		#endregion // OnVisibleChanged

	#region GetToolbarUIElement
	
	/// <summary>
	/// Returns the appropriate UI element for the tool placed on a toolbar.
	/// </summary>
	/// <param name="parentElement">Parent element for the element to be created.</param>
	/// <param name="previousElement">Sibling element prior to the one to be created.</param>
	/// <param name="drawAsActive">Whether the element is highlighted or not.</param>
	/// <param name="drawAsPressed">Whether the element is pressed or not.</param>
	/// <remarks><p class="body">This method is used by the framework of the control. This method is not meant to be called directly.</p>
	/// <p class="body">It is used to help the framework display the UI element.</p></remarks>
	protected internal UIElement GetToolbarUIElement( UIElement parentElement, UIElement previousElement, bool drawAsActive, bool drawAsPressed )
	{
		if ( this is MdiMergePlaceholderTool )
		{
			if ( null != this.UnderlyingTool )
			{
				ToolBase oldParentTool = null;
				try
				{
					oldParentTool = this.AttachToUnderlyingTool( );
					return this.UnderlyingTool.GetToolbarUIElement( this, parentElement, previousElement, drawAsActive, drawAsPressed );
				}
				finally
				{
					if ( null != oldParentTool )
						oldParentTool.AttachToUnderlyingTool( );
				}
			}

			return null;
		}
		
        return this.GetToolbarUIElement( this, parentElement, previousElement, drawAsActive, drawAsPressed );
	}
        #endregion // GetToolbarUIElement

    #region GetToolbarUIElement

    /// <summary>
    /// Returns the appropriate UI element for the tool placed on a toolbar.
    /// </summary>
    /// <param name="tool">Tool reference.</param>
    /// <param name="parentElement">Parent element for the element to be created.</param>
    /// <param name="previousElement">Sibling element prior to the one to be created.</param>
    /// <param name="drawAsActive">Whether the element is highlighted or not.</param>
    /// <param name="drawAsPressed">Whether the element is pressed or not.</param>
    /// <remarks><p class="body">This method is used by the framework of the control. This method is not meant to be called directly.</p>
    /// <p class="body">It is used to help the framework display the UI element.</p></remarks>
    protected virtual UIElement GetToolbarUIElement( ToolBase tool,
        UIElement parentElement, UIElement previousElement,
        bool drawAsActive, bool drawAsPressed )
    {
        return null;
    }
        #endregion // GetToolbarUIElement

	#region GetVerticalToolbarUIElement
	
	/// <summary>
	/// Called when creating the UI element for the tool when the tool is attached to a vertically-docked toolbar.
	/// </summary>
	/// <param name="parentElement">Parent element for the element to be created.</param>
	/// <param name="previousElement">Sibling element prior to the one to be created.</param>
	/// <param name="drawAsActive">Whether the element is highlighted or not.</param>
	/// <param name="drawAsPressed">Whether the element is pressed or not.</param>
	/// <remarks><p class="body">This method is used by the framework of the control. This method is not meant to be called directly.</p>
	/// <p class="body">It is used to help the framework display the UI element.</p></remarks>
	protected internal UIElement GetVerticalToolbarUIElement( UIElement parentElement, UIElement previousElement, bool drawAsActive, bool drawAsPressed )
	{
		if ( this is MdiMergePlaceholderTool )
		{
			if ( null != this.UnderlyingTool )
			{
				ToolBase oldParentTool = null;
				try
				{
					oldParentTool = this.AttachToUnderlyingTool( );
					return this.UnderlyingTool.GetVerticalToolbarUIElement( this, parentElement, previousElement, drawAsActive, drawAsPressed );
				}
				finally
				{
					if ( null != oldParentTool )
						oldParentTool.AttachToUnderlyingTool( );
				}
			}

			return null;
		}
		
		return this.GetVerticalToolbarUIElement( this, parentElement, previousElement, drawAsActive, drawAsPressed );
	}
        #endregion // GetVerticalToolbarUIElement

        #region GetVerticalToolbarUIElement
        /// <summary>
        /// Called when creating the UI element for the tool when the tool is attached to a vertically-docked toolbar.
        /// </summary>
        /// <param name="tool">Tool reference.</param>
        /// <param name="parentElement">Parent element for the element to be created.</param>
        /// <param name="previousElement">Sibling element prior to the one to be created.</param>
        /// <param name="drawAsActive">Whether the element is highlighted or not.</param>
        /// <param name="drawAsPressed">Whether the element is pressed or not.</param>
        /// <remarks><p class="body">This method is used by the framework of the control. This method is not meant to be called directly.</p>
        /// <p class="body">It is used to help the framework display the UI element. By default it returns the element for a horizontal toolbar.</p></remarks>
        protected virtual UIElement GetVerticalToolbarUIElement(ToolBase tool,
            UIElement parentElement, UIElement previousElement,
            bool drawAsActive, bool drawAsPressed)
        {
            return this.GetToolbarUIElement(tool, parentElement, previousElement, drawAsActive, drawAsPressed);
        }

        #endregion // GetVerticalToolbarUIElement

		#region GetToolbarUIElementType & GetVerticalToolbarUIElementType

	/// <summary>
	/// Returns the type of the UI element created. Used internally to fetch the UI element
	/// from the UltraToolbarsManager.UIElements by calling the appropriate GetToolUIElement
	/// method.
	/// </summary>
	protected internal abstract System.Type GetToolbarUIElementType( );

	/// <summary>
	/// Returns the type of the UI element created. Used internally to fetch the UI element
	/// from the UltraToolbarsManager.UIElements by calling the appropriate GetToolUIElement
	/// method. This calls GetToolbarUIElementType by default.
	/// </summary>
	protected internal virtual System.Type GetVerticalToolbarUIElementType( )
	{
		return this.GetToolbarUIElementType( );
	}
		#endregion // GetToolbarUIElementType & GetVerticalToolbarUIElementType
		
		#region Shallow Clone

	/// <summary>
	/// Clones this object.
	/// </summary>
	/// <param name="cloneNewInstance">Whether this tool instance has been cloned to create a new instance.</param>
	protected internal abstract ToolBase Clone( bool cloneNewInstance );

		#endregion

	#region ExtraSharedProps Helpers

		#region GetExtraSharedProps

		/// <summary>
		/// Helper function to access Shared properties object.
		/// </summary>
		/// <param name="extraSharedPropsIndex">Index of the extra shared properties object to retreive.</param>
		/// <returns></returns>
		protected object GetExtraSharedProps( int extraSharedPropsIndex )
		{
			return this.SharedProps.GetExtraSharedProps( extraSharedPropsIndex, this.ExtraSharedPropsCount );
		} 
		#endregion // GetExtraSharedProps

		#region SetExtraSharedProps

		/// <summary>
		/// Helper function to set the shared properties object.
		/// </summary>
		/// <param name="extraSharedProps"></param>
		/// <param name="extraSharedPropsIndex"></param>
		protected void SetExtraSharedProps( object extraSharedProps, int extraSharedPropsIndex )
		{
			this.SharedProps.SetExtraSharedProps( extraSharedProps, extraSharedPropsIndex, this.ExtraSharedPropsCount );
		} 
		#endregion // SetExtraSharedProps
	#endregion // ExtraSharedProps Helpers

	#endregion // Non-Public Members

}
#endregion ToolBase Class

}

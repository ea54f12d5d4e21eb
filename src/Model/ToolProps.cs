using System;
using System.ComponentModel;
using System.Runtime.Serialization;
using Infragistics.Shared;
using Infragistics.Shared.Serialization;

namespace Infragistics.Win.UltraWinToolbars
{
	#region ToolAppearances

	/// <summary>
	/// The appearances of a tool for one image size: normal, hot-tracked and pressed.
	/// </summary>
	[Serializable]
	[TypeConverter( typeof( ExpandableObjectConverter ) )]
	public class ToolAppearances : SubObjectBase, ISerializable
	{
		private AppearanceHolder appearance;
		private AppearanceHolder hotTrackAppearance;
		private AppearanceHolder pressedAppearance;
		private AppearancesCollection collection;

		/// <summary>
		/// Creates an empty set of appearances.
		/// </summary>
		public ToolAppearances()
		{
		}

		/// <summary>
		/// Reads the appearances from serialized data.
		/// </summary>
		protected ToolAppearances( SerializationInfo info, StreamingContext context )
		{
			foreach ( SerializationEntry entry in info )
			{
				switch ( entry.Name )
				{
					case "Appearance":
						this.appearance = this.Hook( (AppearanceHolder)Utils.DeserializeProperty( entry, typeof( AppearanceHolder ), null ) );
						break;
					case "HotTrackAppearance":
						this.hotTrackAppearance = this.Hook( (AppearanceHolder)Utils.DeserializeProperty( entry, typeof( AppearanceHolder ), null ) );
						break;
					case "PressedAppearance":
						this.pressedAppearance = this.Hook( (AppearanceHolder)Utils.DeserializeProperty( entry, typeof( AppearanceHolder ), null ) );
						break;
				}
			}
		}

		void ISerializable.GetObjectData( SerializationInfo info, StreamingContext context )
		{
			info.AssemblyName = "Infragistics.Win.UltraWinToolbars";

			if ( this.appearance != null && this.appearance.ShouldSerialize() )
				Utils.SerializeProperty( info, "Appearance", this.appearance );
			if ( this.hotTrackAppearance != null && this.hotTrackAppearance.ShouldSerialize() )
				Utils.SerializeProperty( info, "HotTrackAppearance", this.hotTrackAppearance );
			if ( this.pressedAppearance != null && this.pressedAppearance.ShouldSerialize() )
				Utils.SerializeProperty( info, "PressedAppearance", this.pressedAppearance );
		}

		/// <summary>
		/// The appearance of the tool.
		/// </summary>
		public AppearanceBase Appearance
		{
			get { return this.GetHolder( ref this.appearance ).Appearance; }
			set { this.GetHolder( ref this.appearance ).Appearance = value; }
		}

		/// <summary>
		/// The appearance of the tool while the mouse is over it.
		/// </summary>
		public AppearanceBase HotTrackAppearance
		{
			get { return this.GetHolder( ref this.hotTrackAppearance ).Appearance; }
			set { this.GetHolder( ref this.hotTrackAppearance ).Appearance = value; }
		}

		/// <summary>
		/// The appearance of the tool while it is pressed.
		/// </summary>
		public AppearanceBase PressedAppearance
		{
			get { return this.GetHolder( ref this.pressedAppearance ).Appearance; }
			set { this.GetHolder( ref this.pressedAppearance ).Appearance = value; }
		}

		/// <summary>
		/// Returns true if any appearance is set.
		/// </summary>
		public bool ShouldSerialize()
		{
			return ( this.appearance != null && this.appearance.ShouldSerialize() )
				|| ( this.hotTrackAppearance != null && this.hotTrackAppearance.ShouldSerialize() )
				|| ( this.pressedAppearance != null && this.pressedAppearance.ShouldSerialize() );
		}

		/// <summary>
		/// Drops all appearances.
		/// </summary>
		public void Reset()
		{
			if ( this.appearance != null )
				this.appearance.Reset();
			if ( this.hotTrackAppearance != null )
				this.hotTrackAppearance.Reset();
			if ( this.pressedAppearance != null )
				this.pressedAppearance.Reset();

			this.NotifyPropChange( PropertyIds.Appearance );
		}

		internal void Initialize( AppearancesCollection collection )
		{
			this.collection = collection;

			if ( this.appearance != null )
				this.appearance.Collection = collection;
			if ( this.hotTrackAppearance != null )
				this.hotTrackAppearance.Collection = collection;
			if ( this.pressedAppearance != null )
				this.pressedAppearance.Collection = collection;
		}

		internal ToolAppearances Clone()
		{
			ToolAppearances clone = new ToolAppearances();
			clone.collection = this.collection;

			if ( this.appearance != null )
				clone.appearance = clone.Hook( this.appearance.Clone() );
			if ( this.hotTrackAppearance != null )
				clone.hotTrackAppearance = clone.Hook( this.hotTrackAppearance.Clone() );
			if ( this.pressedAppearance != null )
				clone.pressedAppearance = clone.Hook( this.pressedAppearance.Clone() );

			return clone;
		}

		// Merges the appearance that belongs to the phase into the data.
		internal void MergeAppearance( ToolBase.AppearanceResolutionPhase phase, ref AppearanceData data, ref AppearancePropFlags requestedProps )
		{
			AppearanceHolder holder = null;

			switch ( phase )
			{
				case ToolBase.AppearanceResolutionPhase.HotTrack:
					holder = this.hotTrackAppearance;
					break;
				case ToolBase.AppearanceResolutionPhase.Pressed:
					holder = this.pressedAppearance;
					break;
				case ToolBase.AppearanceResolutionPhase.Tool:
					holder = this.appearance;
					break;
			}

			if ( holder != null && holder.HasAppearance )
				holder.Appearance.MergeData( ref data, ref requestedProps );
		}

		private AppearanceHolder GetHolder( ref AppearanceHolder holder )
		{
			if ( holder == null )
			{
				holder = this.Hook( new AppearanceHolder() );
				holder.Collection = this.collection;
			}

			return holder;
		}

		private AppearanceHolder Hook( AppearanceHolder holder )
		{
			if ( holder != null )
				holder.SubObjectPropChanged += this.SubObjectPropChangeHandler;

			return holder;
		}

		/// <summary>
		/// Reports a change of one of the appearances.
		/// </summary>
		protected override void OnSubObjectPropChanged( PropChangeInfo propChange )
		{
			this.NotifyPropChange( PropertyIds.Appearance, propChange );
		}
	}

	#endregion ToolAppearances

	#region ToolPropsBase

	/// <summary>
	/// Base of the property objects of a tool: caption, display style, widths and appearances.
	/// </summary>
	[Serializable]
	public abstract class ToolPropsBase : SubObjectBase
	{
		private string caption = string.Empty;
		private ToolDisplayStyle displayStyle = ToolDisplayStyle.Default;
		private int width;
		private int minWidth;
		private int maxWidth;
		private ToolAppearances appearancesSmall;
		private ToolAppearances appearancesLarge;

		/// <summary>
		/// Creates the properties with their defaults.
		/// </summary>
		protected ToolPropsBase()
		{
		}

		/// <summary>
		/// Reads the common properties from serialized data.
		/// </summary>
		protected ToolPropsBase( SerializationInfo info, StreamingContext context )
		{
			foreach ( SerializationEntry entry in info )
			{
				switch ( entry.Name )
				{
					case "Caption":
						this.caption = (string)Utils.DeserializeProperty( entry, typeof( string ), this.caption );
						break;
					case "DisplayStyle":
						this.displayStyle = (ToolDisplayStyle)Utils.DeserializeProperty( entry, typeof( ToolDisplayStyle ), this.displayStyle );
						break;
					case "Width":
						this.width = (int)Utils.DeserializeProperty( entry, typeof( int ), this.width );
						break;
					case "MinWidth":
						this.minWidth = (int)Utils.DeserializeProperty( entry, typeof( int ), this.minWidth );
						break;
					case "MaxWidth":
						this.maxWidth = (int)Utils.DeserializeProperty( entry, typeof( int ), this.maxWidth );
						break;
					case "AppearancesSmall":
						this.appearancesSmall = this.HookAppearances( (ToolAppearances)Utils.DeserializeProperty( entry, typeof( ToolAppearances ), null ) );
						break;
					case "AppearancesLarge":
						this.appearancesLarge = this.HookAppearances( (ToolAppearances)Utils.DeserializeProperty( entry, typeof( ToolAppearances ), null ) );
						break;
					case "Tag":
						this.DeserializeTag( entry );
						break;
				}
			}
		}

		/// <summary>
		/// Writes the common properties that are set.
		/// </summary>
		protected void GetObjectData( SerializationInfo info, StreamingContext context )
		{
			info.AssemblyName = "Infragistics.Win.UltraWinToolbars";

			if ( this.ShouldSerializeCaption() )
				Utils.SerializeProperty( info, "Caption", this.caption );
			if ( this.ShouldSerializeDisplayStyle() )
				Utils.SerializeProperty( info, "DisplayStyle", this.displayStyle );
			if ( this.ShouldSerializeWidth() )
				Utils.SerializeProperty( info, "Width", this.width );
			if ( this.ShouldSerializeMinWidth() )
				Utils.SerializeProperty( info, "MinWidth", this.minWidth );
			if ( this.ShouldSerializeMaxWidth() )
				Utils.SerializeProperty( info, "MaxWidth", this.maxWidth );
			if ( this.ShouldSerializeAppearancesSmall() )
				Utils.SerializeProperty( info, "AppearancesSmall", this.appearancesSmall );
			if ( this.ShouldSerializeAppearancesLarge() )
				Utils.SerializeProperty( info, "AppearancesLarge", this.appearancesLarge );

			this.SerializeTag( info );
		}

		#region Abstract/virtual members

		/// <summary>
		/// The tool the properties belong to.
		/// </summary>
		protected internal abstract ToolBase Tool { get; }

		/// <summary>
		/// The toolbars manager of the tool.
		/// </summary>
		protected internal abstract UltraToolbarsManager ToolbarsManager { get; }

		/// <summary>
		/// Binds the properties to the tool.
		/// </summary>
		protected internal virtual void Initialize( ToolBase tool )
		{
			UltraToolbarsManager manager = tool == null ? null : tool.ToolbarsManager;
			AppearancesCollection appearances = manager == null ? null : manager.Appearances;

			if ( this.appearancesSmall != null )
				this.appearancesSmall.Initialize( appearances );
			if ( this.appearancesLarge != null )
				this.appearancesLarge.Initialize( appearances );
		}

		/// <summary>
		/// Returns true if any property differs from its default.
		/// </summary>
		protected internal virtual bool ShouldSerialize()
		{
			return this.ShouldSerializeCaption() || this.ShouldSerializeDisplayStyle() || this.ShouldSerializeWidth()
				|| this.ShouldSerializeMinWidth() || this.ShouldSerializeMaxWidth()
				|| this.ShouldSerializeAppearancesSmall() || this.ShouldSerializeAppearancesLarge();
		}

		/// <summary>
		/// Resets the properties to their defaults.
		/// </summary>
		public virtual void Reset()
		{
			this.ResetCaption();
			this.ResetDisplayStyle();
			this.ResetWidth();
			this.ResetMinWidth();
			this.ResetMaxWidth();
			this.ResetAppearancesSmall();
			this.ResetAppearancesLarge();
			this.ResetTag();
		}

		#endregion Abstract/virtual members

		#region Caption

		/// <summary>
		/// The text shown for the tool.
		/// </summary>
		[LocalizedCategory( "LC_Appearance" )]
		[Localizable( true )]
		public string Caption
		{
			get { return this.caption; }
			set
			{
				if ( value == null )
					value = string.Empty;

				if ( value != this.caption )
				{
					this.VerifyCanBeModified();
					this.caption = value;
					this.NotifyPropChange( PropertyIds.Caption );
				}
			}
		}

		/// <summary>
		/// Returns true if the caption is set.
		/// </summary>
		public bool ShouldSerializeCaption()
		{
			return this.caption != null && this.caption.Length > 0;
		}

		/// <summary>
		/// Clears the caption.
		/// </summary>
		public void ResetCaption()
		{
			this.Caption = string.Empty;
		}

		#endregion Caption

		#region DisplayStyle

		/// <summary>
		/// Whether the tool shows its image, its text or both.
		/// </summary>
		[LocalizedCategory( "LC_Appearance" )]
		public ToolDisplayStyle DisplayStyle
		{
			get { return this.displayStyle; }
			set
			{
				if ( value != this.displayStyle )
				{
					if ( !Enum.IsDefined( typeof( ToolDisplayStyle ), value ) )
						throw new InvalidEnumArgumentException( "DisplayStyle", (int)value, typeof( ToolDisplayStyle ) );

					this.VerifyCanBeModified();
					this.displayStyle = value;
					this.NotifyPropChange( PropertyIds.DisplayStyle );
				}
			}
		}

		/// <summary>
		/// Returns true if the display style is set.
		/// </summary>
		public bool ShouldSerializeDisplayStyle()
		{
			return this.displayStyle != ToolDisplayStyle.Default;
		}

		/// <summary>
		/// Resets the display style to Default.
		/// </summary>
		public void ResetDisplayStyle()
		{
			this.DisplayStyle = ToolDisplayStyle.Default;
		}

		#endregion DisplayStyle

		#region Width, MinWidth, MaxWidth

		/// <summary>
		/// The width of the tool in pixels (0 = the tool's own width).
		/// </summary>
		[LocalizedCategory( "LC_Appearance" )]
		public int Width
		{
			get { return this.width; }
			set { this.SetWidth( ref this.width, value, PropertyIds.Width ); }
		}

		/// <summary>
		/// Returns true if the width is set.
		/// </summary>
		public bool ShouldSerializeWidth()
		{
			return this.width > 0;
		}

		/// <summary>
		/// Clears the width.
		/// </summary>
		public void ResetWidth()
		{
			this.Width = 0;
		}

		/// <summary>
		/// The smallest width of the tool in pixels (0 = none).
		/// </summary>
		[LocalizedCategory( "LC_Appearance" )]
		public int MinWidth
		{
			get { return this.minWidth; }
			set { this.SetWidth( ref this.minWidth, value, PropertyIds.MinWidth ); }
		}

		/// <summary>
		/// Returns true if the minimum width is set.
		/// </summary>
		public bool ShouldSerializeMinWidth()
		{
			return this.minWidth > 0;
		}

		/// <summary>
		/// Clears the minimum width.
		/// </summary>
		public void ResetMinWidth()
		{
			this.MinWidth = 0;
		}

		/// <summary>
		/// The largest width of the tool in pixels (0 = none).
		/// </summary>
		[LocalizedCategory( "LC_Appearance" )]
		public int MaxWidth
		{
			get { return this.maxWidth; }
			set { this.SetWidth( ref this.maxWidth, value, PropertyIds.MaxWidth ); }
		}

		/// <summary>
		/// Returns true if the maximum width is set.
		/// </summary>
		public bool ShouldSerializeMaxWidth()
		{
			return this.maxWidth > 0;
		}

		/// <summary>
		/// Clears the maximum width.
		/// </summary>
		public void ResetMaxWidth()
		{
			this.MaxWidth = 0;
		}

		private void SetWidth( ref int field, int value, PropertyIds id )
		{
			if ( value < 0 )
				throw new ArgumentOutOfRangeException( id.ToString(), value, SR.GetString( "LE_V2_Exception_98" ) );

			if ( value != field )
			{
				this.VerifyCanBeModified();
				field = value;
				this.NotifyPropChange( id );
			}
		}

		#endregion Width, MinWidth, MaxWidth

		#region Appearances

		/// <summary>
		/// The appearances used with small images.
		/// </summary>
		[LocalizedCategory( "LC_Appearance" )]
		[DesignerSerializationVisibility( DesignerSerializationVisibility.Content )]
		public ToolAppearances AppearancesSmall
		{
			get
			{
				if ( this.appearancesSmall == null )
					this.appearancesSmall = this.CreateAppearances();

				return this.appearancesSmall;
			}
		}

		/// <summary>
		/// Returns true if a small appearance is set.
		/// </summary>
		public bool ShouldSerializeAppearancesSmall()
		{
			return this.appearancesSmall != null && this.appearancesSmall.ShouldSerialize();
		}

		/// <summary>
		/// Drops the small appearances.
		/// </summary>
		public void ResetAppearancesSmall()
		{
			if ( this.appearancesSmall != null )
				this.appearancesSmall.Reset();
		}

		/// <summary>
		/// The appearances used with large images.
		/// </summary>
		[LocalizedCategory( "LC_Appearance" )]
		[DesignerSerializationVisibility( DesignerSerializationVisibility.Content )]
		public ToolAppearances AppearancesLarge
		{
			get
			{
				if ( this.appearancesLarge == null )
					this.appearancesLarge = this.CreateAppearances();

				return this.appearancesLarge;
			}
		}

		/// <summary>
		/// Returns true if a large appearance is set.
		/// </summary>
		public bool ShouldSerializeAppearancesLarge()
		{
			return this.appearancesLarge != null && this.appearancesLarge.ShouldSerialize();
		}

		/// <summary>
		/// Drops the large appearances.
		/// </summary>
		public void ResetAppearancesLarge()
		{
			if ( this.appearancesLarge != null )
				this.appearancesLarge.Reset();
		}

		private ToolAppearances CreateAppearances()
		{
			ToolAppearances appearances = this.HookAppearances( new ToolAppearances() );
			UltraToolbarsManager manager = this.ToolbarsManager;
			appearances.Initialize( manager == null ? null : manager.Appearances );
			return appearances;
		}

		private ToolAppearances HookAppearances( ToolAppearances appearances )
		{
			if ( appearances != null )
				appearances.SubObjectPropChanged += this.SubObjectPropChangeHandler;

			return appearances;
		}

		// Merges the appearance of the phase into the data; onMenu/onToolbar ask for menu- or toolbar-only appearances, which these properties do not have.
		internal void MergeAppearance( ToolBase.AppearanceResolutionPhase phase, ref AppearanceData appearance, ref AppearancePropFlags requestedProps, bool largeImages, bool onMenu, bool onToolbar )
		{
			if ( onMenu || onToolbar )
				return;

			ToolAppearances appearances = largeImages ? this.appearancesLarge : this.appearancesSmall;
			if ( appearances != null )
				appearances.MergeAppearance( phase, ref appearance, ref requestedProps );
		}

		// Merges the tool's own image, which the tool's appearance resolution leaves to the owner phases: instance props
		// before shared props, large images before small ones.
		internal static void MergeToolImage( ToolBase tool, ref AppearanceData appearance, ref AppearancePropFlags requestedProps )
		{
			ToolBase underlying = tool.UnderlyingTool;
			AppearancePropFlags flags = requestedProps & AppearancePropFlags.Image;
			if ( underlying == null || tool.ToolbarsManager == null || flags == AppearancePropFlags.Empty )
				return;

			bool largeImages = tool.OwnerSettings is MenuSettings ? tool.ToolbarsManager.UseLargeImagesOnMenuResolved : tool.ToolbarsManager.UseLargeImagesOnToolbarResolved;
			for ( int large = largeImages ? 1 : 0; large >= 0; large-- )
			{
				if ( underlying.InstanceProps != null )
					underlying.InstanceProps.MergeAppearance( ToolBase.AppearanceResolutionPhase.Tool, ref appearance, ref flags, large == 1, false, false );
				underlying.SharedProps.MergeAppearance( ToolBase.AppearanceResolutionPhase.Tool, ref appearance, ref flags, large == 1, false, false );
			}

			requestedProps = requestedProps & ~AppearancePropFlags.Image | flags;
		}

		/// <summary>
		/// Reports a change of the appearances.
		/// </summary>
		protected override void OnSubObjectPropChanged( PropChangeInfo propChange )
		{
			this.NotifyPropChange( PropertyIds.Appearance, propChange );
		}

		#endregion Appearances

		#region Helpers

		/// <summary>
		/// Throws if the tool may not be changed now (an inherited tool at design time).
		/// </summary>
		protected internal void VerifyCanBeModified()
		{
			ToolBase tool = this.Tool;
			if ( tool != null )
				tool.VerifyCanBeModified();
		}

		internal void InitializeFrom( ToolPropsBase source )
		{
			this.caption = source.caption;
			this.displayStyle = source.displayStyle;
			this.width = source.width;
			this.minWidth = source.minWidth;
			this.maxWidth = source.maxWidth;
			this.appearancesSmall = source.appearancesSmall == null ? null : this.HookAppearances( source.appearancesSmall.Clone() );
			this.appearancesLarge = source.appearancesLarge == null ? null : this.HookAppearances( source.appearancesLarge.Clone() );
		}

		#endregion Helpers
	}

	#endregion ToolPropsBase

	#region InstanceProps

	/// <summary>
	/// Properties of one instance of a tool (on one toolbar or menu).
	/// </summary>
	[Serializable]
	[TypeConverter( typeof( ExpandableObjectConverter ) )]
	public sealed class InstanceProps : ToolPropsBase, ISerializable
	{
		private ToolBase tool;
		private DefaultableBoolean visible = DefaultableBoolean.Default;
		private bool isFirstInGroup;
		private bool recentlyUsed = true;
		private bool spring;

		/// <summary>
		/// Creates the instance properties of the tool.
		/// </summary>
		public InstanceProps( ToolBase tool )
		{
			this.tool = tool;
		}

		private InstanceProps( SerializationInfo info, StreamingContext context ) : base( info, context )
		{
			foreach ( SerializationEntry entry in info )
			{
				switch ( entry.Name )
				{
					case "Visible":
						this.visible = (DefaultableBoolean)Utils.DeserializeProperty( entry, typeof( DefaultableBoolean ), this.visible );
						break;
					case "IsFirstInGroup":
						this.isFirstInGroup = (bool)Utils.DeserializeProperty( entry, typeof( bool ), this.isFirstInGroup );
						break;
					case "RecentlyUsed":
						this.recentlyUsed = (bool)Utils.DeserializeProperty( entry, typeof( bool ), this.recentlyUsed );
						break;
					case "Spring":
						this.spring = (bool)Utils.DeserializeProperty( entry, typeof( bool ), this.spring );
						break;
				}
			}
		}

		void ISerializable.GetObjectData( SerializationInfo info, StreamingContext context )
		{
			base.GetObjectData( info, context );

			if ( this.ShouldSerializeVisible() )
				Utils.SerializeProperty( info, "Visible", this.visible );
			if ( this.ShouldSerializeIsFirstInGroup() )
				Utils.SerializeProperty( info, "IsFirstInGroup", this.isFirstInGroup );
			if ( this.ShouldSerializeRecentlyUsed() )
				Utils.SerializeProperty( info, "RecentlyUsed", this.recentlyUsed );
			if ( this.ShouldSerializeSpring() )
				Utils.SerializeProperty( info, "Spring", this.spring );
		}

		/// <summary>
		/// The tool the properties belong to.
		/// </summary>
		protected internal override ToolBase Tool
		{
			get { return this.tool; }
		}

		/// <summary>
		/// The toolbars manager of the tool.
		/// </summary>
		protected internal override UltraToolbarsManager ToolbarsManager
		{
			get { return this.tool == null ? null : this.tool.ToolbarsManager; }
		}

		/// <summary>
		/// Binds the properties to the tool.
		/// </summary>
		protected internal override void Initialize( ToolBase tool )
		{
			this.tool = tool;
			base.Initialize( tool );
		}

		/// <summary>
		/// Whether this instance is shown (Default follows the shared Visible).
		/// </summary>
		[LocalizedCategory( "LC_Appearance" )]
		public DefaultableBoolean Visible
		{
			get { return this.visible; }
			set
			{
				if ( value != this.visible )
				{
					this.VerifyCanBeModified();
					this.visible = value;
					this.NotifyPropChange( PropertyIds.Visible );
				}
			}
		}

		/// <summary>
		/// Returns true if Visible is set.
		/// </summary>
		public bool ShouldSerializeVisible()
		{
			return this.visible != DefaultableBoolean.Default;
		}

		/// <summary>
		/// Whether a separator is drawn before this instance.
		/// </summary>
		[LocalizedCategory( "LC_Appearance" )]
		public bool IsFirstInGroup
		{
			get { return this.isFirstInGroup; }
			set
			{
				if ( value != this.isFirstInGroup )
				{
					this.VerifyCanBeModified();
					this.isFirstInGroup = value;
					this.NotifyPropChange( PropertyIds.IsFirstInGroup );
				}
			}
		}

		/// <summary>
		/// Returns true if IsFirstInGroup is set.
		/// </summary>
		public bool ShouldSerializeIsFirstInGroup()
		{
			return this.isFirstInGroup;
		}

		/// <summary>
		/// Whether the instance counts as recently used (always shown on short menus).
		/// </summary>
		[LocalizedCategory( "LC_Behavior" )]
		public bool RecentlyUsed
		{
			get { return this.recentlyUsed; }
			set
			{
				if ( value != this.recentlyUsed )
				{
					this.recentlyUsed = value;
					this.NotifyPropChange( PropertyIds.RecentlyUsed );
				}
			}
		}

		/// <summary>
		/// Returns true if RecentlyUsed is cleared.
		/// </summary>
		public bool ShouldSerializeRecentlyUsed()
		{
			return !this.recentlyUsed;
		}

		/// <summary>
		/// Whether this instance fills the unused space of its toolbar.
		/// </summary>
		[LocalizedCategory( "LC_Behavior" )]
		public bool Spring
		{
			get { return this.spring; }
			set
			{
				if ( value != this.spring )
				{
					this.VerifyCanBeModified();
					this.spring = value;
					this.NotifyPropChange( PropertyIds.Spring );
				}
			}
		}

		/// <summary>
		/// Returns true if Spring is set.
		/// </summary>
		public bool ShouldSerializeSpring()
		{
			return this.spring;
		}

		/// <summary>
		/// Returns true if any property differs from its default.
		/// </summary>
		protected internal override bool ShouldSerialize()
		{
			return base.ShouldSerialize() || this.ShouldSerializeVisible() || this.ShouldSerializeIsFirstInGroup()
				|| this.ShouldSerializeRecentlyUsed() || this.ShouldSerializeSpring();
		}

		/// <summary>
		/// Resets the properties to their defaults.
		/// </summary>
		public override void Reset()
		{
			base.Reset();
			this.Visible = DefaultableBoolean.Default;
			this.IsFirstInGroup = false;
			this.RecentlyUsed = true;
			this.Spring = false;
		}

		internal InstanceProps Clone( ToolBase tool )
		{
			InstanceProps clone = new InstanceProps( tool );
			clone.InitializeFrom( this );
			clone.visible = this.visible;
			clone.isFirstInGroup = this.isFirstInGroup;
			clone.recentlyUsed = this.recentlyUsed;
			clone.spring = this.spring;
			return clone;
		}
	}

	#endregion InstanceProps
}

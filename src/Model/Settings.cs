using System;
using System.Collections;
using System.ComponentModel;
using System.Runtime.Serialization;
using Infragistics.Shared;
using Infragistics.Shared.Serialization;

namespace Infragistics.Win.UltraWinToolbars
{
	#region SettingsBase

	/// <summary>
	/// Base of the settings objects: keeps the values that are set and the appearances, and serializes them.
	/// </summary>
	[Serializable]
	public abstract class SettingsBase : SubObjectBase, ISerializable
	{
		private Hashtable values = new Hashtable();
		private Hashtable holders = new Hashtable();
		private AppearancesCollection appearances;
		private bool forceSerialization;

		/// <summary>
		/// Creates settings with nothing set.
		/// </summary>
		protected SettingsBase()
		{
		}

		/// <summary>
		/// Reads the settings from serialized data.
		/// </summary>
		protected SettingsBase( SerializationInfo info, StreamingContext context )
		{
			foreach ( SerializationEntry entry in info )
			{
				if ( entry.Name == "Tag" )
					this.DeserializeTag( entry );
				else if ( entry.Value is AppearanceHolder )
					this.holders[ entry.Name ] = this.Hook( (AppearanceHolder)entry.Value );
				else if ( entry.Value != null )
					this.values[ entry.Name ] = entry.Value;
			}
		}

		void ISerializable.GetObjectData( SerializationInfo info, StreamingContext context )
		{
			info.AssemblyName = "Infragistics.Win.UltraWinToolbars";

			foreach ( DictionaryEntry entry in this.values )
				Utils.SerializeProperty( info, (string)entry.Key, entry.Value );

			foreach ( DictionaryEntry entry in this.holders )
			{
				AppearanceHolder holder = (AppearanceHolder)entry.Value;
				if ( holder.ShouldSerialize() )
					Utils.SerializeProperty( info, (string)entry.Key, holder );
			}

			this.SerializeTag( info );
		}

		internal bool ForceSerialization
		{
			get { return this.forceSerialization; }
			set { this.forceSerialization = value; }
		}

		/// <summary>
		/// Returns true if any setting or appearance is set.
		/// </summary>
		public bool ShouldSerialize()
		{
			if ( this.values.Count > 0 )
				return true;

			foreach ( AppearanceHolder holder in this.holders.Values )
			{
				if ( holder.ShouldSerialize() )
					return true;
			}

			return false;
		}

		/// <summary>
		/// Clears all settings and appearances.
		/// </summary>
		public void Reset()
		{
			this.values.Clear();

			foreach ( AppearanceHolder holder in this.holders.Values )
				holder.Reset();

			this.NotifyPropChange( PropertyIds.Appearance );
		}

		internal void Initialize( UltraToolbarsManager manager )
		{
			this.InitializeAppearances( manager.Appearances );
		}

		internal void InitializeAppearances( AppearancesCollection appearances )
		{
			this.appearances = appearances;

			foreach ( AppearanceHolder holder in this.holders.Values )
				holder.Collection = appearances;
		}

		internal bool IsSet( string name )
		{
			return this.values.ContainsKey( name );
		}

		internal object GetValue( string name, object defaultValue )
		{
			object value = this.values[ name ];
			if ( value is string && defaultValue is Enum )
				return Enum.Parse( defaultValue.GetType(), (string)value );

			return value == null ? defaultValue : value;
		}

		internal void SetValue( string name, object value, object defaultValue, PropertyIds id )
		{
			if ( object.Equals( this.GetValue( name, defaultValue ), value ) )
				return;

			if ( object.Equals( value, defaultValue ) )
				this.values.Remove( name );
			else
				this.values[ name ] = value;

			this.NotifyPropChange( id );
		}

		/// <summary>
		/// The appearance of the toolbar or menu.
		/// </summary>
		public AppearanceBase Appearance { get { return this.GetAppearance( "Appearance" ); } set { this.SetAppearance( "Appearance", value ); } }

		/// <summary>
		/// True if Appearance is set.
		/// </summary>
		[Browsable( false )]
		public bool HasAppearance { get { return this.IsAppearanceSet( "Appearance" ); } }

		/// <summary>
		/// The appearance of the edit area of its tools.
		/// </summary>
		public AppearanceBase EditAppearance { get { return this.GetAppearance( "EditAppearance" ); } set { this.SetAppearance( "EditAppearance", value ); } }

		/// <summary>
		/// True if EditAppearance is set.
		/// </summary>
		[Browsable( false )]
		public bool HasEditAppearance { get { return this.IsAppearanceSet( "EditAppearance" ); } }

		/// <summary>
		/// The appearance of the tool under the mouse.
		/// </summary>
		public AppearanceBase HotTrackAppearance { get { return this.GetAppearance( "HotTrackAppearance" ); } set { this.SetAppearance( "HotTrackAppearance", value ); } }

		/// <summary>
		/// True if HotTrackAppearance is set.
		/// </summary>
		[Browsable( false )]
		public bool HasHotTrackAppearance { get { return this.IsAppearanceSet( "HotTrackAppearance" ); } }

		/// <summary>
		/// The appearance of a pressed tool.
		/// </summary>
		public AppearanceBase PressedAppearance { get { return this.GetAppearance( "PressedAppearance" ); } set { this.SetAppearance( "PressedAppearance", value ); } }

		/// <summary>
		/// True if PressedAppearance is set.
		/// </summary>
		[Browsable( false )]
		public bool HasPressedAppearance { get { return this.IsAppearanceSet( "PressedAppearance" ); } }

		/// <summary>
		/// The appearance of the tools.
		/// </summary>
		public AppearanceBase ToolAppearance { get { return this.GetAppearance( "ToolAppearance" ); } set { this.SetAppearance( "ToolAppearance", value ); } }

		/// <summary>
		/// True if ToolAppearance is set.
		/// </summary>
		[Browsable( false )]
		public bool HasToolAppearance { get { return this.IsAppearanceSet( "ToolAppearance" ); } }

		internal AppearanceBase GetAppearance( string name )
		{
			AppearanceHolder holder = (AppearanceHolder)this.holders[ name ];
			if ( holder == null )
			{
				holder = this.Hook( new AppearanceHolder() );
				holder.Collection = this.appearances;
				this.holders[ name ] = holder;
			}

			return holder.Appearance;
		}

		internal void SetAppearance( string name, AppearanceBase appearance )
		{
			this.GetAppearance( name );
			( (AppearanceHolder)this.holders[ name ] ).Appearance = appearance;
			this.NotifyPropChange( PropertyIds.Appearance );
		}

		internal bool IsAppearanceSet( string name )
		{
			AppearanceHolder holder = (AppearanceHolder)this.holders[ name ];
			return holder != null && holder.HasAppearance;
		}

		private AppearanceHolder Hook( AppearanceHolder holder )
		{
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

	#endregion SettingsBase

	#region ToolbarSettings

	/// <summary>
	/// Settings of a toolbar, or (on the manager) of all toolbars; unset values fall back to the manager's, then to the defaults.
	/// </summary>
	[Serializable]
	[TypeConverter( typeof( ExpandableObjectConverter ) )]
	public class ToolbarSettings : SettingsBase
	{
		/// <summary>
		/// Creates the settings of the toolbar.
		/// </summary>
		public ToolbarSettings( UltraToolbar toolbar )
		{
		}

		/// <summary>
		/// Creates the settings of all toolbars of the manager.
		/// </summary>
		public ToolbarSettings( UltraToolbarsManager manager )
		{
		}

		/// <summary>
		/// Reads the settings from serialized data.
		/// </summary>
		protected ToolbarSettings( SerializationInfo info, StreamingContext context ) : base( info, context )
		{
		}

		internal void Initialize( UltraToolbar toolbar )
		{
			this.InitializeAppearances( toolbar.ToolbarsManager == null ? null : toolbar.ToolbarsManager.Appearances );
		}

		#region Appearances

		/// <summary>
		/// The appearance of the toolbar while docked.
		/// </summary>
		public AppearanceBase DockedAppearance { get { return this.GetAppearance( "DockedAppearance" ); } set { this.SetAppearance( "DockedAppearance", value ); } }

		/// <summary>
		/// True if DockedAppearance is set.
		/// </summary>
		[Browsable( false )]
		public bool HasDockedAppearance { get { return this.IsAppearanceSet( "DockedAppearance" ); } }

		/// <summary>
		/// The appearance of the toolbar while floating.
		/// </summary>
		public AppearanceBase FloatingAppearance { get { return this.GetAppearance( "FloatingAppearance" ); } set { this.SetAppearance( "FloatingAppearance", value ); } }

		/// <summary>
		/// True if FloatingAppearance is set.
		/// </summary>
		[Browsable( false )]
		public bool HasFloatingAppearance { get { return this.IsAppearanceSet( "FloatingAppearance" ); } }

		#endregion Appearances

		#region Values

		/// <summary>
		/// Whether the toolbar may be docked at the top.
		/// </summary>
		public DefaultableBoolean AllowDockTop { get { return (DefaultableBoolean)this.GetValue( "AllowDockTop", DefaultableBoolean.Default ); } set { this.SetValue( "AllowDockTop", value, DefaultableBoolean.Default, PropertyIds.AllowDockTop ); } }

		/// <summary>
		/// Whether the toolbar may be docked at the bottom.
		/// </summary>
		public DefaultableBoolean AllowDockBottom { get { return (DefaultableBoolean)this.GetValue( "AllowDockBottom", DefaultableBoolean.Default ); } set { this.SetValue( "AllowDockBottom", value, DefaultableBoolean.Default, PropertyIds.AllowDockBottom ); } }

		/// <summary>
		/// Whether the toolbar may be docked at the left.
		/// </summary>
		public DefaultableBoolean AllowDockLeft { get { return (DefaultableBoolean)this.GetValue( "AllowDockLeft", DefaultableBoolean.Default ); } set { this.SetValue( "AllowDockLeft", value, DefaultableBoolean.Default, PropertyIds.AllowDockLeft ); } }

		/// <summary>
		/// Whether the toolbar may be docked at the right.
		/// </summary>
		public DefaultableBoolean AllowDockRight { get { return (DefaultableBoolean)this.GetValue( "AllowDockRight", DefaultableBoolean.Default ); } set { this.SetValue( "AllowDockRight", value, DefaultableBoolean.Default, PropertyIds.AllowDockRight ); } }

		/// <summary>
		/// Whether the toolbar may float.
		/// </summary>
		public DefaultableBoolean AllowFloating { get { return (DefaultableBoolean)this.GetValue( "AllowFloating", DefaultableBoolean.Default ); } set { this.SetValue( "AllowFloating", value, DefaultableBoolean.Default, PropertyIds.AllowFloating ); } }

		/// <summary>
		/// Whether the user may hide the toolbar.
		/// </summary>
		public DefaultableBoolean AllowHiding { get { return (DefaultableBoolean)this.GetValue( "AllowHiding", DefaultableBoolean.Default ); } set { this.SetValue( "AllowHiding", value, DefaultableBoolean.Default, PropertyIds.AllowHiding ); } }

		/// <summary>
		/// Whether the user may customize the toolbar.
		/// </summary>
		public DefaultableBoolean AllowCustomize { get { return (DefaultableBoolean)this.GetValue( "AllowCustomize", DefaultableBoolean.Default ); } set { this.SetValue( "AllowCustomize", value, DefaultableBoolean.Default, PropertyIds.AllowCustomize ); } }

		/// <summary>
		/// Whether the docked toolbar fills its whole row.
		/// </summary>
		public DefaultableBoolean FillEntireRow { get { return (DefaultableBoolean)this.GetValue( "FillEntireRow", DefaultableBoolean.Default ); } set { this.SetValue( "FillEntireRow", value, DefaultableBoolean.Default, PropertyIds.FillEntireRow ); } }

		/// <summary>
		/// How the tools show image and text.
		/// </summary>
		public ToolDisplayStyle ToolDisplayStyle { get { return (ToolDisplayStyle)this.GetValue( "ToolDisplayStyle", ToolDisplayStyle.Default ); } set { this.SetValue( "ToolDisplayStyle", value, ToolDisplayStyle.Default, PropertyIds.ToolDisplayStyle ); } }

		/// <summary>
		/// How the grab handle is drawn.
		/// </summary>
		public GrabHandleStyle GrabHandleStyle { get { return (GrabHandleStyle)this.GetValue( "GrabHandleStyle", GrabHandleStyle.Default ); } set { this.SetValue( "GrabHandleStyle", value, GrabHandleStyle.Default, PropertyIds.GrabHandleStyle ); } }

		/// <summary>
		/// The border of the docked toolbar; unset uses the style's border.
		/// </summary>
		public UIElementBorderStyle BorderStyleDocked { get { return (UIElementBorderStyle)this.GetValue( "BorderStyleDocked", (UIElementBorderStyle)( -1 ) ); } set { this.SetValue( "BorderStyleDocked", value, (UIElementBorderStyle)( -1 ), PropertyIds.BorderStyleDocked ); } }

		/// <summary>
		/// Space above the tools in pixels (-1 = default).
		/// </summary>
		public int PaddingTop { get { return (int)this.GetValue( "PaddingTop", -1 ); } set { this.SetValue( "PaddingTop", value, -1, PropertyIds.PaddingTop ); } }

		/// <summary>
		/// Space below the tools in pixels (-1 = default).
		/// </summary>
		public int PaddingBottom { get { return (int)this.GetValue( "PaddingBottom", -1 ); } set { this.SetValue( "PaddingBottom", value, -1, PropertyIds.PaddingBottom ); } }

		/// <summary>
		/// Space left of the tools in pixels (-1 = default).
		/// </summary>
		public int PaddingLeft { get { return (int)this.GetValue( "PaddingLeft", -1 ); } set { this.SetValue( "PaddingLeft", value, -1, PropertyIds.PaddingLeft ); } }

		/// <summary>
		/// Space right of the tools in pixels (-1 = default).
		/// </summary>
		public int PaddingRight { get { return (int)this.GetValue( "PaddingRight", -1 ); } set { this.SetValue( "PaddingRight", value, -1, PropertyIds.PaddingRight ); } }

		/// <summary>
		/// Space between tools in pixels (-1 = default).
		/// </summary>
		public int ToolSpacing { get { return (int)this.GetValue( "ToolSpacing", -1 ); } set { this.SetValue( "ToolSpacing", value, -1, PropertyIds.ToolSpacing ); } }

		#endregion Values
	}

	#endregion ToolbarSettings

	#region ToolbarSettingsResolved

	/// <summary>
	/// The settings a toolbar uses: its own, else the manager's, else the defaults.
	/// </summary>
	public class ToolbarSettingsResolved
	{
		private UltraToolbar toolbar;

		/// <summary>
		/// Creates the resolved settings of the toolbar.
		/// </summary>
		public ToolbarSettingsResolved( UltraToolbar toolbar )
		{
			this.toolbar = toolbar;
		}

		private ToolbarSettings ManagerSettings
		{
			get { return this.toolbar.ToolbarsManager == null ? null : this.toolbar.ToolbarsManager.ToolbarSettings; }
		}

		private object Resolve( string name, object defaultValue )
		{
			if ( this.toolbar.Settings.IsSet( name ) )
				return this.toolbar.Settings.GetValue( name, defaultValue );

			ToolbarSettings managerSettings = this.ManagerSettings;
			if ( managerSettings != null && managerSettings.IsSet( name ) )
				return managerSettings.GetValue( name, defaultValue );

			return defaultValue;
		}

		private bool ResolveBool( string name, bool defaultValue )
		{
			DefaultableBoolean value = (DefaultableBoolean)this.Resolve( name, DefaultableBoolean.Default );
			return value == DefaultableBoolean.Default ? defaultValue : value == DefaultableBoolean.True;
		}

		/// <summary>
		/// Whether the user may customize the toolbar.
		/// </summary>
		public bool AllowCustomizeResolved { get { return this.ResolveBool( "AllowCustomize", true ); } }

		/// <summary>
		/// Whether the toolbar may be docked at the top.
		/// </summary>
		public bool AllowDockTopResolved { get { return this.ResolveBool( "AllowDockTop", true ); } }

		/// <summary>
		/// Whether the toolbar may be docked at the bottom.
		/// </summary>
		public bool AllowDockBottomResolved { get { return this.ResolveBool( "AllowDockBottom", true ); } }

		/// <summary>
		/// Whether the toolbar may be docked at the left.
		/// </summary>
		public bool AllowDockLeftResolved { get { return this.ResolveBool( "AllowDockLeft", true ); } }

		/// <summary>
		/// Whether the toolbar may be docked at the right.
		/// </summary>
		public bool AllowDockRightResolved { get { return this.ResolveBool( "AllowDockRight", true ); } }

		/// <summary>
		/// Whether the toolbar may float.
		/// </summary>
		public bool AllowFloatingResolved { get { return this.ResolveBool( "AllowFloating", true ); } }

		/// <summary>
		/// Whether the user may hide the toolbar.
		/// </summary>
		public bool AllowHidingResolved { get { return this.ResolveBool( "AllowHiding", !this.toolbar.IsMainMenuBar ); } }

		/// <summary>
		/// Whether the docked toolbar fills its whole row (the main menu bar does by default).
		/// </summary>
		public bool FillEntireRowResolved { get { return this.ResolveBool( "FillEntireRow", this.toolbar.IsMainMenuBar ); } }

		/// <summary>
		/// How the tools show image and text.
		/// </summary>
		public ToolDisplayStyle ToolDisplayStyleResolved
		{
			get
			{
				ToolDisplayStyle value = (ToolDisplayStyle)this.Resolve( "ToolDisplayStyle", ToolDisplayStyle.Default );
				return value == ToolDisplayStyle.Default ? ToolDisplayStyle.DefaultForToolType : value;
			}
		}

		/// <summary>
		/// How the grab handle is drawn (none for toolbars of popups).
		/// </summary>
		public GrabHandleStyle GrabHandleStyleResolved
		{
			get
			{
				GrabHandleStyle value = (GrabHandleStyle)this.Resolve( "GrabHandleStyle", GrabHandleStyle.Default );
				if ( value != GrabHandleStyle.Default )
					return value;

				ToolbarType type = this.toolbar.ToolbarType;
				return type == ToolbarType.Popup || type == ToolbarType.Tearaway ? GrabHandleStyle.None : GrabHandleStyle.Default;
			}
		}

		/// <summary>
		/// The border of the docked toolbar.
		/// </summary>
		public UIElementBorderStyle BorderStyleDockedResolved
		{
			get
			{
				UIElementBorderStyle value = (UIElementBorderStyle)this.Resolve( "BorderStyleDocked", (UIElementBorderStyle)( -1 ) );
				if ( (int)value >= 0 )
					return value;

				UltraToolbarsManager manager = this.toolbar.ToolbarsManager;
				if ( manager != null && manager.Style == ToolbarStyle.Office2000 && !this.toolbar.IsMainMenuBar )
					return UIElementBorderStyle.RaisedSoft;

				return UIElementBorderStyle.None;
			}
		}

		/// <summary>
		/// Space above the tools in pixels.
		/// </summary>
		public int PaddingTopResolved { get { return this.ResolveInt( "PaddingTop", 1 ); } }

		/// <summary>
		/// Space below the tools in pixels.
		/// </summary>
		public int PaddingBottomResolved { get { return this.ResolveInt( "PaddingBottom", 1 ); } }

		/// <summary>
		/// Space left of the tools in pixels.
		/// </summary>
		public int PaddingLeftResolved { get { return this.ResolveInt( "PaddingLeft", 1 ); } }

		/// <summary>
		/// Space right of the tools in pixels.
		/// </summary>
		public int PaddingRightResolved { get { return this.ResolveInt( "PaddingRight", 1 ); } }

		/// <summary>
		/// Space between tools in pixels.
		/// </summary>
		public int ToolSpacingResolved { get { return this.ResolveInt( "ToolSpacing", 0 ); } }

		private int ResolveInt( string name, int defaultValue )
		{
			int value = (int)this.Resolve( name, -1 );
			return value < 0 ? defaultValue : value;
		}
	}

	#endregion ToolbarSettingsResolved

	#region MenuSettings

	/// <summary>
	/// Settings of a popup menu, or (on the manager) of all menus; unset values fall back to the manager's, then to the defaults.
	/// </summary>
	[Serializable]
	[TypeConverter( typeof( ExpandableObjectConverter ) )]
	public class MenuSettings : SettingsBase
	{
		/// <summary>
		/// Creates the settings of the popup menu.
		/// </summary>
		public MenuSettings( PopupMenuTool popupMenu )
		{
		}

		/// <summary>
		/// Creates the settings of all menus of the manager.
		/// </summary>
		public MenuSettings( UltraToolbarsManager manager )
		{
		}

		/// <summary>
		/// Reads the settings from serialized data.
		/// </summary>
		protected MenuSettings( SerializationInfo info, StreamingContext context ) : base( info, context )
		{
		}

		internal void Initialize( PopupMenuTool popupMenu )
		{
			this.InitializeAppearances( popupMenu.ToolbarsManager == null ? null : popupMenu.ToolbarsManager.Appearances );
		}

		#region Appearances

		/// <summary>
		/// The appearance of the strip along the images.
		/// </summary>
		public AppearanceBase SideStripAppearance { get { return this.GetAppearance( "SideStripAppearance" ); } set { this.SetAppearance( "SideStripAppearance", value ); } }

		/// <summary>
		/// True if SideStripAppearance is set.
		/// </summary>
		[Browsable( false )]
		public bool HasSideStripAppearance { get { return this.IsAppearanceSet( "SideStripAppearance" ); } }

		#endregion Appearances

		#region Values

		/// <summary>
		/// Whether the menu is shown as a menu or as a toolbar.
		/// </summary>
		public PopupStyle PopupStyle { get { return (PopupStyle)this.GetValue( "PopupStyle", PopupStyle.Menu ); } set { this.SetValue( "PopupStyle", value, PopupStyle.Menu, PropertyIds.PopupStyle ); } }

		/// <summary>
		/// How the items show image and text.
		/// </summary>
		public ToolDisplayStyle ToolDisplayStyle { get { return (ToolDisplayStyle)this.GetValue( "ToolDisplayStyle", ToolDisplayStyle.Default ); } set { this.SetValue( "ToolDisplayStyle", value, ToolDisplayStyle.Default, PropertyIds.ToolDisplayStyle ); } }

		#endregion Values
	}

	#endregion MenuSettings

	#region MenuSettingsResolved

	/// <summary>
	/// The settings a popup menu uses: its own, else the manager's, else the defaults.
	/// </summary>
	public class MenuSettingsResolved
	{
		private PopupMenuTool popupMenu;

		/// <summary>
		/// Creates the resolved settings of the popup menu.
		/// </summary>
		public MenuSettingsResolved( PopupMenuTool popupMenu )
		{
			this.popupMenu = popupMenu;
		}

		private object Resolve( string name, object defaultValue )
		{
			MenuSettings own = this.popupMenu.Settings;
			if ( own != null && own.IsSet( name ) )
				return own.GetValue( name, defaultValue );

			UltraToolbarsManager manager = this.popupMenu.ToolbarsManager;
			if ( manager != null && manager.MenuSettings.IsSet( name ) )
				return manager.MenuSettings.GetValue( name, defaultValue );

			return defaultValue;
		}

		/// <summary>
		/// Whether the menu is shown as a menu or as a toolbar.
		/// </summary>
		public PopupStyle PopupStyleResolved
		{
			get { return (PopupStyle)this.Resolve( "PopupStyle", PopupStyle.Menu ); }
		}

		/// <summary>
		/// How the items show image and text.
		/// </summary>
		public ToolDisplayStyle ToolDisplayStyleResolved
		{
			get
			{
				ToolDisplayStyle value = (ToolDisplayStyle)this.Resolve( "ToolDisplayStyle", ToolDisplayStyle.Default );
				return value == ToolDisplayStyle.Default ? ToolDisplayStyle.DefaultForToolType : value;
			}
		}
	}

	#endregion MenuSettingsResolved
}

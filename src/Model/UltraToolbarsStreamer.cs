using System;
using System.Drawing;
using System.Reflection;
using System.Runtime.Serialization;
using Infragistics.Shared.Serialization;

namespace Infragistics.Win.UltraWinToolbars
{
	/// <summary>
	/// The root object of a saved toolbars configuration: writes the manager's settings and reads them back into its fields.
	/// </summary>
	[Serializable]
	public class UltraToolbarsStreamer : ISerializable
	{
		/// <summary>
		/// The manager's Appearance.
		/// </summary>
		public AppearanceHolder appearanceHolder;
		/// <summary>
		/// The manager's Appearances.
		/// </summary>
		public AppearancesCollection appearances;
		/// <summary>
		/// The manager's DockAreaAppearance.
		/// </summary>
		public AppearanceHolder dockAreaAppearanceHolder;
		/// <summary>
		/// The manager's DockAreaVerticalAppearance.
		/// </summary>
		public AppearanceHolder dockAreaVerticalAppearanceHolder;
		/// <summary>
		/// The manager's AlwaysShowFullMenus.
		/// </summary>
		public bool alwaysShowFullMenus;
		/// <summary>
		/// The manager's FloatingToolbarFadeDelay.
		/// </summary>
		public int floatingToolbarFadeDelay = 0;
		/// <summary>
		/// The manager's ImageTransparentColor.
		/// </summary>
		public Color imageTransparentColor = Color.Transparent;
		/// <summary>
		/// The manager's LockToolbars.
		/// </summary>
		public bool lockToolbars;
		/// <summary>
		/// The manager's MdiMergeable.
		/// </summary>
		public bool mdiMergeable = true;
		/// <summary>
		/// The manager's MenuAnimationStyle.
		/// </summary>
		public MenuAnimationStyle menuAnimationStyle = MenuAnimationStyle.None;
		/// <summary>
		/// The manager's MenuSettings.
		/// </summary>
		public MenuSettings menuSettings;
		/// <summary>
		/// The manager's MergedTools.
		/// </summary>
		public MergedToolsCollection mergedTools;
		/// <summary>
		/// The manager's OptionSets.
		/// </summary>
		public OptionSetsCollection optionSets;
		/// <summary>
		/// The manager's ShowFontNamesInFont.
		/// </summary>
		public bool showFontNamesInFont = true;
		/// <summary>
		/// The manager's ShowFullMenusDelay.
		/// </summary>
		public int showFullMenusDelay = 5000;
		/// <summary>
		/// The manager's ShowMenuShadows.
		/// </summary>
		public DefaultableBoolean showMenuShadows = DefaultableBoolean.Default;
		/// <summary>
		/// The manager's ShowQuickCustomizeButton.
		/// </summary>
		public bool showQuickCustomizeButton = true;
		/// <summary>
		/// The manager's ShowShortcutsInToolTips.
		/// </summary>
		public bool showShortcutsInToolTips;
		/// <summary>
		/// The manager's ShowToolTips.
		/// </summary>
		public bool showToolTips = true;
		/// <summary>
		/// The manager's Style.
		/// </summary>
		public ToolbarStyle style = ToolbarStyle.OfficeXP;
		/// <summary>
		/// The manager's Toolbars.
		/// </summary>
		public ToolbarsCollection toolbars;
		/// <summary>
		/// The manager's Tools.
		/// </summary>
		public RootToolsCollection tools;
		/// <summary>
		/// The manager's UseLargeImagesOnMenu.
		/// </summary>
		public bool useLargeImagesOnMenu;
		/// <summary>
		/// The manager's UseLargeImagesOnToolbar.
		/// </summary>
		public bool useLargeImagesOnToolbar;

		[NonSerialized]
		private UltraToolbarsManager manager;

		/// <summary>
		/// Creates the streamer that writes the manager.
		/// </summary>
		public UltraToolbarsStreamer( UltraToolbarsManager manager )
		{
			this.manager = manager;
		}

		/// <summary>
		/// Reads a saved configuration into the fields.
		/// </summary>
		protected UltraToolbarsStreamer( SerializationInfo info, StreamingContext context )
		{
			foreach ( SerializationEntry entry in info )
			{
				switch ( entry.Name )
				{
					case "Appearance":
						this.appearanceHolder = entry.Value as AppearanceHolder;
						break;
					case "Appearances":
						this.appearances = entry.Value as AppearancesCollection;
						break;
					case "DockAreaAppearance":
						this.dockAreaAppearanceHolder = entry.Value as AppearanceHolder;
						break;
					case "DockAreaVerticalAppearance":
						this.dockAreaVerticalAppearanceHolder = entry.Value as AppearanceHolder;
						break;
					case "AlwaysShowFullMenus":
						this.alwaysShowFullMenus = (bool)Utils.DeserializeProperty( entry, typeof( bool ), this.alwaysShowFullMenus );
						break;
					case "FloatingToolbarFadeDelay":
						this.floatingToolbarFadeDelay = (int)Utils.DeserializeProperty( entry, typeof( int ), this.floatingToolbarFadeDelay );
						break;
					case "ImageTransparentColor":
						this.imageTransparentColor = (Color)Utils.DeserializeProperty( entry, typeof( Color ), this.imageTransparentColor );
						break;
					case "LockToolbars":
						this.lockToolbars = (bool)Utils.DeserializeProperty( entry, typeof( bool ), this.lockToolbars );
						break;
					case "MdiMergeable":
						this.mdiMergeable = (bool)Utils.DeserializeProperty( entry, typeof( bool ), this.mdiMergeable );
						break;
					case "MenuAnimationStyle":
						this.menuAnimationStyle = (MenuAnimationStyle)Utils.DeserializeProperty( entry, typeof( MenuAnimationStyle ), this.menuAnimationStyle );
						break;
					case "MenuSettings":
						this.menuSettings = entry.Value as MenuSettings;
						break;
					case "MergedTools":
						this.mergedTools = entry.Value as MergedToolsCollection;
						break;
					case "OptionSets":
						this.optionSets = entry.Value as OptionSetsCollection;
						break;
					case "ShowFontNamesInFont":
						this.showFontNamesInFont = (bool)Utils.DeserializeProperty( entry, typeof( bool ), this.showFontNamesInFont );
						break;
					case "ShowFullMenusDelay":
						this.showFullMenusDelay = (int)Utils.DeserializeProperty( entry, typeof( int ), this.showFullMenusDelay );
						break;
					case "ShowMenuShadows":
						this.showMenuShadows = (DefaultableBoolean)Utils.DeserializeProperty( entry, typeof( DefaultableBoolean ), this.showMenuShadows );
						break;
					case "ShowQuickCustomizeButton":
						this.showQuickCustomizeButton = (bool)Utils.DeserializeProperty( entry, typeof( bool ), this.showQuickCustomizeButton );
						break;
					case "ShowShortcutsInToolTips":
						this.showShortcutsInToolTips = (bool)Utils.DeserializeProperty( entry, typeof( bool ), this.showShortcutsInToolTips );
						break;
					case "ShowToolTips":
						this.showToolTips = (bool)Utils.DeserializeProperty( entry, typeof( bool ), this.showToolTips );
						break;
					case "Style":
						this.style = (ToolbarStyle)Utils.DeserializeProperty( entry, typeof( ToolbarStyle ), this.style );
						break;
					case "Toolbars":
						this.toolbars = entry.Value as ToolbarsCollection;
						break;
					case "Tools":
						this.tools = entry.Value as RootToolsCollection;
						break;
					case "UseLargeImagesOnMenu":
						this.useLargeImagesOnMenu = (bool)Utils.DeserializeProperty( entry, typeof( bool ), this.useLargeImagesOnMenu );
						break;
					case "UseLargeImagesOnToolbar":
						this.useLargeImagesOnToolbar = (bool)Utils.DeserializeProperty( entry, typeof( bool ), this.useLargeImagesOnToolbar );
						break;
				}
			}
		}

		void ISerializable.GetObjectData( SerializationInfo info, StreamingContext context )
		{
			this.manager.SerializationHelper( info, context );
		}
	}
}

namespace Infragistics.Win.UltraWinToolbars.Serialization
{
	/// <summary>
	/// Maps the type names of a saved configuration to the types of this library, whatever assembly name was recorded.
	/// </summary>
	public class Binder : SerializationBinder
	{
		/// <summary>
		/// Creates the binder.
		/// </summary>
		public Binder()
		{
		}

		/// <summary>
		/// Returns the type with the name from this assembly, else from the named or any loaded assembly; null lets the formatter decide.
		/// </summary>
		public override Type BindToType( string assemblyName, string typeName )
		{
			Type type = typeof( Binder ).Assembly.GetType( typeName, false );
			if ( type != null )
				return type;

			type = Type.GetType( typeName + ", " + assemblyName, false );
			if ( type != null )
				return type;

			foreach ( Assembly assembly in AppDomain.CurrentDomain.GetAssemblies() )
			{
				type = assembly.GetType( typeName, false );
				if ( type != null )
					return type;
			}

			return null;
		}
	}
}

/*
 * Sets up the toolbars manager's shared and per-instance state. The static constructor runs once
 * before any instance is used and fills the static dock-area suffix, registry key path, floating
 * caption font, tool-type identifiers, event keys and the shared tool provider. The instance
 * constructor does four things in order. It allocates four dock-area slots and two bitmap caches
 * sized by CachedBitmapIndex.NextIndex, and assigns default option values. It then attaches the
 * menu settings change handler, calls Initialize, and subscribes to theme changes. The container
 * overload runs the parameterless constructor first and only then registers the instance with the
 * container.
 */
#region Namespaces

using System;
using System.Drawing;
using System.ComponentModel;
using Infragistics.Win;

#endregion Namespaces

namespace Infragistics.Win.UltraWinToolbars
{
	public partial class UltraToolbarsManager
	{
		#region Constructors

		/// <summary>
		/// Assigns the static identifiers, event keys and the built-in tool types.
		/// </summary>
		static UltraToolbarsManager()
		{
			DOCK_AREA_NAME_SUFFIX			= "_Toolbars_Dock_Area_";
			REG_KEY							= "Software\\UltraToolbarsManager";
			FloatingCaptionFont				= SystemFonts.SmallCaptionFont;

			// Fixed Guid constants are assigned to the static tool-type identifier fields, so
			// every instance sees the same value for each tool type.
			BUTTON_TOOLID					= new Guid("bb35709b-dbc9-4b24-b4df-0da92ae21a1a");
			COMBOBOX_TOOLID					= new Guid("d738927a-78a9-4a3f-8ce4-85da1d28147a");
			CONTROLCONTAINER_TOOLID			= new Guid("975f437b-886a-413d-9236-58ac7e61c4e3");
			FONTLIST_TOOLID					= new Guid("13cacd0b-ccb8-4d16-baf8-37f748f71233");
			LABEL_TOOLID					= new Guid("931dc8df-f492-4e7c-9023-c9829940bfeb");
			LIST_TOOLID						= new Guid("745fd401-66ea-4f1d-be91-fd3e1b6e29c6");
			MDIWINDOWLIST_TOOLID			= new Guid("31ed1fa3-57e6-492f-9178-8d0a6f5e6205");
			POPUPCOLORLIST_TOOLID			= new Guid("356a118a-9bb1-4c41-b294-dad5c6910eab");
			POPUPCONTROLCONTAINER_TOOLID	= new Guid("ba2a5eae-d09d-4cb2-ab30-6238a6945b2e");
			POPUPMENU_TOOLID				= new Guid("4b12bb41-cb24-4c93-a1de-8ddff2e0ec7a");
			STATEBUTTON_TOOLID				= new Guid("8cdae0f8-d810-4f91-8b05-5ce2ad6ea119");
			TEXTBOX_TOOLID					= new Guid("bf1f7a7e-6ee3-4f4b-9617-cf3110d28ccd");

			// Each event key is a distinct new object, so keys compare only by reference and no
			// two keys can be equal.
			EVENT_AFTERCOMPONENTRESET			= new object();
			EVENT_AFTERCUSTOMIZEDIALOGCLOSED	= new object();
			EVENT_AFTERTOOLACTIVATE				= new object();
			EVENT_AFTERTOOLCLOSEUP				= new object();
			EVENT_AFTERTOOLDROPDOWN				= new object();
			EVENT_AFTERTOOLDEACTIVATE			= new object();
			EVENT_AFTERTOOLBARRESET				= new object();
			EVENT_BEFORECOMPONENTRESET			= new object();
			EVENT_BEFOREDISPLAYCUSTOMIZEDIALOG	= new object();
			EVENT_BEFOREDISPLAYMOREITEMSDIALOG	= new object();
			EVENT_BEFORETOOLACTIVATE			= new object();
			EVENT_BEFORETOOLBARLISTDROPDOWN		= new object();
			EVENT_BEFORETOOLBARRESET			= new object();
			EVENT_BEFORETOOLDROPDOWN			= new object();
			EVENT_TEARAWAYTOOLBARCREATED		= new object();
			EVENT_TOOLBARMODIFIED				= new object();
			EVENT_TOOLCLICK						= new object();
			EVENT_TOOLDOUBLECLICK				= new object();
			EVENT_TOOLKEYDOWN					= new object();
			EVENT_TOOLKEYPRESS					= new object();
			EVENT_TOOLKEYUP						= new object();
			EVENT_TOOLVALUECHANGED				= new object();
			EDITOR_EVENT_KEYDOWN				= new object();
			EDITOR_EVENT_KEYPRESS				= new object();
			EDITOR_EVENT_KEYUP					= new object();

			// Stored in a static field, so a single ToolProvider instance is shared by every
			// manager.
			UltraToolbarsManager.toolProvider = new ToolProvider();
		}

		/// <summary>
		/// Creates a toolbars manager.
		/// </summary>
		public UltraToolbarsManager()
		{
			// Four dock-area slots. OnDragToolbarBegin skips null entries, so a slot that has not
			// been filled is tolerated there.
			this.dockAreas					= new UltraToolbarsDockArea[4];
			// Both caches take CachedBitmapIndex.NextIndex as their length, so each enum value
			// below NextIndex has a slot in both arrays.
			this.cachedBitmaps				= new Image[ (int)CachedBitmapIndex.NextIndex ];
			this.cachedBitmapStreams		= new System.IO.Stream[ (int)CachedBitmapIndex.NextIndex ];
			this.randomNumber				= new Random();
			this.floatingWindows			= new System.Collections.ArrayList( 10 );

			this.floatingToolbarFadeDelay	= 0;
			this.allowToolbarCaptureRelease	= true;
			this.hideNonRecentlyUsedItems	= true;
			this.imageSizeSmall				= new Size(16, 16);
			this.imageSizeLarge				= new Size(32, 32);
			this.imageTransparentColor		= Color.Transparent;
			this.mdiMergeable				= true;
			this.menuAnimationStyle			= MenuAnimationStyle.None;
			this.showFontNamesInFont		= true;
			this.showFullMenusDelay			= 5000;
			this.showMenuShadows			= DefaultableBoolean.Default;
			this.showQuickCustomizeButton	= true;
			this.showToolTips				= true;
			this.style						= ToolbarStyle.OfficeXP;

			this.menuSettings				= new MenuSettings( this );
			this.menuSettings.SubObjectPropChanged += this.SubObjectPropChangeHandler;

			this.Initialize();
			// ThemeChanged is a static event, so its delegate keeps this instance reachable for as
			// long as the handler stays attached.
			XPThemes.ThemeChanged += new EventHandler(this.OnThemeChanged);
		}

		/// <summary>
		/// Creates a toolbars manager and adds it to the container.
		/// </summary>
		public UltraToolbarsManager(IContainer container) : this()
		{
			// By this point this() has completed, so the container receives a fully constructed
			// manager. A null container sets the field and then throws a NullReferenceException at
			// Add.
			this.container = container;
			container.Add( this );
		}

		#endregion Constructors
	}
}

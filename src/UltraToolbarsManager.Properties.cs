using System;
using System.ComponentModel;
using System.ComponentModel.Design;
using System.Drawing;
using System.Drawing.Design;
using System.Reflection;
using System.Windows.Forms;
using System.Windows.Forms.Design;
using Infragistics.Shared;
using Infragistics.Win;
using Infragistics.Win.UltraWinToolbars;
using Infragistics.Win.UltraWinToolbars.Design;
namespace Infragistics.Win.UltraWinToolbars
{
	/// <summary>
	/// Manages the toolbars of an application.  It manages the menus, buttons, 
	/// menus, stateic toolbars and docked or floating toolbars.
	/// </summary>
	public partial class UltraToolbarsManager : UltraComponentControlManagerBase, IUltraLicensedComponent, ISupportInitialize, IToolsCollectionOwner, IExtenderProvider, System.Windows.Forms.IMessageFilter, IImageListProvider			
	{
		#region Properties

		#region Appearance

		#region FloatingToolbarFadeDelay

		/// <summary>
		/// Returns or sets a value indicating the delay (in milliseconds) before a floating toolbar
		/// will start to fade in or out.
		/// </summary>
		[LocalizedDescription("LD_UltraToolbarsManager_P_FloatingToolbarFadeDelay") ]
		[LocalizedCategory("LC_Appearance")]
		public int FloatingToolbarFadeDelay
		{
			get
			{
				return this.floatingToolbarFadeDelay;
			}

			set
			{
				if ( value != this.floatingToolbarFadeDelay )
				{
					if ( value < 0 )
						throw new ArgumentOutOfRangeException( SR.GetString("LE_V2_Exception_97"),
							SR.GetString("LE_V2_Exception_98") );

					this.floatingToolbarFadeDelay = value;

					this.NotifyPropChange( PropertyIds.FloatingToolbarFadeDelay );

					this.CheckFloatingToolbarFadeTimerState();
				}
			}
		}

		internal protected bool ShouldSerializeFloatingToolbarFadeDelay()
		{
			return this.floatingToolbarFadeDelay != 0;
		}

		/// <summary>
		/// Resets <b>FloatingToolbarFadeDelay</b> back to its default value 0.
		/// </summary>
		[EditorBrowsable( EditorBrowsableState.Advanced )]
		public void ResetFloatingToolbarFadeDelay()
		{
			this.FloatingToolbarFadeDelay = 0;
		}

		#endregion FloatingToolbarFadeDelay

		#region HideToolbars

		/// <summary>
		/// Returns or sets a value indicating whether the Ultratoolbars in the form are visible.
		/// </summary>
		[DesignerSerializationVisibility( DesignerSerializationVisibility.Visible )]
		[EditorBrowsable( EditorBrowsableState.Never )]
		[Browsable(false)]
		[LocalizedDescription("LD_UltraToolbarsManager_P_HideToolbars") ]
		public bool HideToolbars
		{
			get
			{
				return this.hideToolbars;
			}

			set
			{
				if ( value != this.hideToolbars && this.DesignMode )
				{
					this.hideToolbars = value;
					this.EvaluateToolbarVisibility();

					IComponentChangeService changeSvc = this.GetService(typeof(IComponentChangeService)) as IComponentChangeService;
						
					// Check to see whether IComponentChangeService is available
					//	
					if (changeSvc != null)
					{
						changeSvc.OnComponentChanged(this, null, null, null);
					}
				}
			}
		}

		/// <summary>
		/// Resets <b>HideToolbars</b> back to its default value .
		/// </summary>
		[EditorBrowsable( EditorBrowsableState.Never )]
		public virtual void ResetHideToolbars()
		{
			this.hideToolbars = false;
		}

		#endregion HideToolbars

		#region ImageListSmall

		/// <summary>
		/// Returns or sets the image list for images displayed on toolbar items.
		/// </summary>
		[DesignerSerializationVisibility( DesignerSerializationVisibility.Visible )]
		[LocalizedDescription("LD_UltraToolbarsManager_P_ImageListSmall") ]
		[LocalizedCategory("LC_Behavior")]
		public System.Windows.Forms.ImageList ImageListSmall
		{
			get
			{
				return this.imageListSmall;
			}

			set
			{
				if ( value != this.imageListSmall )
				{
					this.imageListSmall = value;

					this.NotifyPropChange( PropertyIds.ImageListSmall );
				}
			}
		}
		/// <summary>
		/// Returns a boolean indicating whether the ImageListSmall property should be serialized.
		/// </summary>
		[EditorBrowsable( EditorBrowsableState.Never )]
		protected bool ShouldSerializeImageListSmall()
		{
			return ( null != this.imageListSmall );
		}

		/// <summary>
		/// Resets <b>ImageListSmall</b> back to its default value (null).
		/// </summary>
		[EditorBrowsable( EditorBrowsableState.Never )]
		public virtual void ResetImageListSmall()
		{
			this.imageListSmall = null;
		}

		#endregion ImageListSmall

		#region ImageListLarge

		/// <summary>
		/// Returns or sets the image list for the large images displayed on toolbar items.
		/// </summary>
		[DesignerSerializationVisibility( DesignerSerializationVisibility.Visible )]
		[LocalizedDescription("LD_UltraToolbarsManager_P_ImageListLarge") ]
		[LocalizedCategory("LC_Behavior")]
		public System.Windows.Forms.ImageList ImageListLarge
		{
			get
			{
				return this.imageListLarge;
			}

			set
			{
				if ( value != this.imageListLarge )
				{
					this.imageListLarge = value;

					this.NotifyPropChange( PropertyIds.ImageListLarge );
				}
			}
		}

		/// <summary>
		/// Returns a boolean indicating whether the ImageListLarge property should be serialized.
		/// </summary>
		[EditorBrowsable( EditorBrowsableState.Never )]
		protected bool ShouldSerializeImageListLarge()
		{
			return ( null != this.imageListLarge );
		}

		/// <summary>
		/// Resets <b>ImageListLarge</b> back to its default value (null).
		/// </summary>
		[EditorBrowsable( EditorBrowsableState.Never )]
		public virtual void ResetImageListLarge()
		{
			this.imageListLarge = null;
		}

		#endregion ImageListLarge

		#region ImageListMenuResolved

		/// <summary>
		/// Returns the ImageList that will be used to display images on menus.
		/// </summary>
		[Browsable(false)]
		[DesignerSerializationVisibility( DesignerSerializationVisibility.Hidden )]
		public System.Windows.Forms.ImageList ImageListMenuResolved
		{
			get
			{
				if ( null != this.MdiParentManager && this.IsMdiMerged )
				{
					if (this.MdiParentManager.UseLargeImagesOnMenu)
					{
						if (null != this.ImageListLarge && this.ImageListLarge.Images.Count > 0)
							return this.ImageListLarge;

						return this.ImageListSmall;
					}					
					else
					{
						if (null != this.ImageListSmall && this.ImageListSmall.Images.Count > 0)
							return this.ImageListSmall;

						return this.ImageListLarge;
					}
				}

				if ( this.UseLargeImagesOnMenu )
				{
					if (null != this.ImageListLarge && this.ImageListLarge.Images.Count > 0)
						return this.ImageListLarge;

					return this.ImageListSmall;
				}					
				else
				{
					if (null != this.ImageListSmall && this.ImageListSmall.Images.Count > 0)
						return this.ImageListSmall;

					return this.ImageListLarge;
				}
			}
		}

		#endregion ImageListMenuResolved

		#region ImageListToolbarResolved

		/// <summary>
		/// Returns the ImageList that will be used to display images on toolbars.
		/// </summary>
		[DesignerSerializationVisibility( DesignerSerializationVisibility.Hidden )]
		[Browsable(false)]
		public System.Windows.Forms.ImageList ImageListToolbarResolved
		{
			get
			{
				if ( null != this.MdiParentManager && this.IsMdiMerged )
				{
					if (this.MdiParentManager.UseLargeImagesOnToolbar)
					{
						if (null != this.ImageListLarge && this.ImageListLarge.Images.Count > 0)
							return this.ImageListLarge;

						return this.ImageListSmall;
					}					
					else
					{
						if (null != this.ImageListSmall && this.ImageListSmall.Images.Count > 0)
							return this.ImageListSmall;

						return this.ImageListLarge;
					}
				}

				if ( this.UseLargeImagesOnToolbar )
				{
					if (null != this.ImageListLarge && this.ImageListLarge.Images.Count > 0)
						return this.ImageListLarge;

					return this.ImageListSmall;
				}					
				else
				{
					if (null != this.ImageListSmall && this.ImageListSmall.Images.Count > 0)
						return this.ImageListSmall;

					return this.ImageListLarge;
				}
			}
		}

		#endregion ImageListToolbarResolved

		#region ImageSizeLarge

		/// <summary>
		/// Returns or sets the size of larges images on menu and toolbar items.
		/// </summary>
		[LocalizedDescription("LD_UltraToolbarsManager_P_ImageSizeLarge") ]
		[LocalizedCategory("LC_Appearance")]
		public System.Drawing.Size ImageSizeLarge
		{
			get
			{
				return this.imageSizeLarge;
			}

			set
			{
				if ( value != this.imageSizeLarge )
				{
					this.imageSizeLarge = value;

					this.NotifyPropChange( PropertyIds.ImageSizeLarge );
				}
			}
		}

		/// <summary>
		/// Returns a boolean indicating whether the ImageSizeLarge property should be serialized.
		/// </summary>
		internal protected bool ShouldSerializeImageSizeLarge()
		{
			return ( this.imageSizeLarge != new Size(32,32));
		}

		/// <summary>
		/// Resets <b>ImageSizeLarge</b> back to its default value, Size(32,32).
		/// </summary>
		[EditorBrowsable( EditorBrowsableState.Advanced )]
		public void ResetImageSizeLarge()
		{
			this.ImageSizeLarge = new Size(32,32);
		}

		#endregion ImageSizeLarge

		#region ImageSizeSmall

		/// <summary>
		/// Returns or sets the size of small images on menu and toolbar items.
		/// </summary>
		[LocalizedDescription("LD_UltraToolbarsManager_P_ImageSizeSmall") ]
		[LocalizedCategory("LC_Appearance")]
		public System.Drawing.Size ImageSizeSmall
		{
			get
			{
				return this.imageSizeSmall;
			}

			set
			{
				if ( value != this.imageSizeSmall )
				{
					this.imageSizeSmall = value;

					this.NotifyPropChange( PropertyIds.ImageSizeSmall );
				}
			}
		}

		/// <summary>
		/// Returns a boolean indicating whether the ImageSizeSmall property should be serialized.
		/// </summary>
		internal protected bool ShouldSerializeImageSizeSmall()
		{
			return ( this.imageSizeSmall != new Size(16,16));
		}

		/// <summary>
		/// Resets <b>ImageSizeSmall</b> back to its default value, Size(16,16).
		/// </summary>
		[EditorBrowsable( EditorBrowsableState.Advanced )]
		public void ResetImageSizeSmall()
		{
			this.ImageSizeSmall = new Size(16,16);
		}

		#endregion ImageSizeSmall

		#region ImageSizeMenuResolved

		/// <summary>
		/// Returns the size of the images that will be displayed on menu items.
		/// </summary>
		[Browsable(false)]
		[DesignerSerializationVisibility( DesignerSerializationVisibility.Hidden )]
		public System.Drawing.Size ImageSizeMenuResolved
		{
			get
			{
				if ( null != this.MdiParentManager && this.IsMdiMerged )
				{
					return this.MdiParentManager.ImageSizeMenuResolved;
				}

				if ( this.UseLargeImagesOnMenu )
				{
					return this.ImageSizeLarge;
				}			
				else
				{
					return this.ImageSizeSmall;
				}
			}
		}

		#endregion ImageSizeMenuResolved

		#region ImageSizeToolbarResolved

		/// <summary>
		/// Returns the size of the images that will be displayed on toolbar items.
		/// </summary>
		[DesignerSerializationVisibility( DesignerSerializationVisibility.Hidden )]
		[Browsable(false)]
		public System.Drawing.Size ImageSizeToolbarResolved
		{
			get
			{
				if ( null != this.MdiParentManager && this.IsMdiMerged )
				{
					return this.MdiParentManager.ImageSizeToolbarResolved;
				}

				if ( this.UseLargeImagesOnToolbar )
				{
					return this.ImageSizeLarge;
				}			
				else
				{
					return this.ImageSizeSmall;
				}
			}
		}

		#endregion ImageSizeToolbarResolved

		#region ImageTransparentColor

		/// <summary>
		/// Returns or sets the transparency color for the images on menu and toolbar items.
		/// </summary>
		[LocalizedDescription("LD_UltraToolbarsManager_P_ImageTransparentColor") ]
		[LocalizedCategory("LC_Appearance")]
		public System.Drawing.Color ImageTransparentColor
		{
			get
			{
				return this.imageTransparentColor;
			}

			set
			{
				if ( value != this.imageTransparentColor )
				{
					this.imageTransparentColor = value;

					this.NotifyPropChange( PropertyIds.ImageTransparentColor );
				}
			}
		}

		/// <summary>
		/// Returns a boolean indicating whether the ImageTransparentColor property should be serialized.
		/// </summary>
		internal protected bool ShouldSerializeImageTransparentColor()
		{
			return ( this.imageTransparentColor != Color.Transparent);
		}

		/// <summary>
		/// Resets <b>ImageTransparentColor</b> back to its default value Color.Transparent.
		/// </summary>
		[EditorBrowsable( EditorBrowsableState.Advanced )]
		public void ResetImageTransparentColor()
		{
			this.ImageTransparentColor = Color.Transparent;
		}

		#endregion ImageTransparentColor

		#region LockToolbars

		/// <summary>
		/// Returns or sets a value indicating whether toolbars may be docked or undocked.
		/// </summary>
		[LocalizedDescription("LD_UltraToolbarsManager_P_LockToolbars") ]
		[LocalizedCategory("LC_Behavior")]
		public bool LockToolbars
		{
			get
			{
				return this.lockToolbars;
			}

			set
			{
				if ( value != this.lockToolbars )
				{
					this.lockToolbars = value;

					this.NotifyPropChange( PropertyIds.LockToolbars );
				}
			}
		}

		/// <summary>
		/// Resets <b>LockToolbars</b> back to its default value false.
		/// </summary>
		[EditorBrowsable( EditorBrowsableState.Advanced )]
		public void ResetLockToolbars()
		{
			this.LockToolbars = false;
		}

		#endregion LockToolbars

		#region MdiMergeable

		/// <summary>
		/// Returns or sets a value indicating whether this manager can merge with the MDI ultratoolbarsmanager.
		/// </summary>
		[LocalizedDescription("LD_UltraToolbarsManager_P_MdiMergeable") ]
		[LocalizedCategory("LC_Behavior")]
		public bool MdiMergeable
		{
			get
			{
				return this.mdiMergeable;
			}

			set
			{
				if ( value != this.mdiMergeable )
				{
					if ( this.Initialized && this.hasBeenMergedAtLeastOnce == true )
						throw new InvalidOperationException( SR.GetString("LER_Exception_14") );

					this.mdiMergeable = value;

					this.NotifyPropChange( PropertyIds.MdiMergeable );
				}
			}
		}

		/// <summary>
		/// Returns a boolean indicating whether the MdiMergeable property should be serialized.
		/// </summary>
		protected bool ShouldSerializeMdiMergeable()
		{
			return ( true != this.mdiMergeable );
		}

		/// <summary>
		/// Resets <b>MdiMergeable</b> back to its default value true.
		/// </summary>
		[EditorBrowsable( EditorBrowsableState.Advanced )]
		public void ResetMdiMergeable()
		{
			this.MdiMergeable = true;
		}

		#endregion MdiMergeable

		#region MdiParentManager

		/// <summary>
		/// Returns or sets the ultratoolbarsmanager whose tools will be merged with the tools on this one when this form is the active MDI child.
		/// </summary>
		[DesignerSerializationVisibility( DesignerSerializationVisibility.Hidden )]
		[Browsable(false)]
		public UltraToolbarsManager MdiParentManager
		{
			get {return this.mdiParentManager;}

			set
			{
				if ( value != this.mdiParentManager )
				{
					// make sure they aren't setting this one to itself
					//
					if ( value == this )
						throw new InvalidOperationException( SR.GetString("LE_V2_Exception_119") );
					else if ( this.mdiMergeable == true )
						throw new InvalidOperationException( SR.GetString("LE_V2_Exception_118") );
					// if we already have a manager disconnect from it before reconnecting to another
					//
					if ( null != this.mdiParentManager )
					{
						if ( this.mdiParentManager.MdiMergeable == true )
							throw new InvalidOperationException( SR.GetString("LE_V2_Exception_118") );

						this.mdiParentManager.ActiveMdiChildManager = null;
					}

					if ( value != null )
						value.ActiveMdiChildManager = this;
				}
			}
		}

		#endregion MdiParentManager

		#region MenuAnimationStyle

		/// <summary>
		/// Returns or sets the animation style for menus. Can be set to Slide, Unfold, or None.
		/// </summary>
		[LocalizedDescription("LD_UltraToolbarsManager_P_MenuAnimationStyle") ]
		[LocalizedCategory("LC_Appearance")]
		public MenuAnimationStyle MenuAnimationStyle
		{
			get
			{
				return this.menuAnimationStyle;
			}

			set
			{
				if ( value != this.menuAnimationStyle )
				{
					if ( !Enum.IsDefined( typeof( MenuAnimationStyle ), value ) )
						throw new System.ComponentModel.InvalidEnumArgumentException( SR.GetString("LE_V2_Exception_99") );

					this.menuAnimationStyle = value;

					this.NotifyPropChange( PropertyIds.MenuAnimationStyle );
				}
			}
		}

		/// <summary>
		/// Returns a value indicating whether the MenuAnimationStyle should be serialized.
		/// </summary>
		internal protected bool ShouldSerializeMenuAnimationStyle()
		{
			return ( this.menuAnimationStyle != MenuAnimationStyle.None );
		}

		/// <summary>
		/// Resets <b>MenuAnimationStyle</b> back to the default MenuAnimationStyle.None value.
		/// </summary>
		[EditorBrowsable( EditorBrowsableState.Advanced )]
		public void ResetMenuAnimationStyle()
		{
			this.MenuAnimationStyle = MenuAnimationStyle.None;
		}

		#endregion MenuAnimationStyle

		#region MenuSettings

		/// <summary>
		/// Returns the object that manages the settings for menus.
		/// </summary>
		[LocalizedDescription("LD_UltraToolbarsManager_P_MenuSettings") ]
		[LocalizedCategory("LC_Data")]
		[DesignerSerializationVisibility( DesignerSerializationVisibility.Content )]
		public MenuSettings MenuSettings
		{
			get
			{
				if ( null == this.menuSettings )
				{
					this.menuSettings = new MenuSettings( this );
					this.menuSettings.SubObjectPropChanged += this.SubObjectPropChangeHandler;
				}

				return this.menuSettings;
			}
		}

		/// <summary>
		/// Returns a boolean indicating whether the MenuSettings property should be serialized.
		/// </summary>
		protected bool ShouldSerializeMenuSettings()
		{
			return ( this.MenuSettings.ShouldSerialize() || this.menuSettings.ForceSerialization );
		}

		/// <summary>
		/// Resets <b>MenuSettings</b> back to its default value.
		/// </summary>
		[EditorBrowsable( EditorBrowsableState.Advanced )]
		public void ResetMenuSettings()
		{
			if ( null != this.menuSettings )
				this.menuSettings.Reset();
		}

		#endregion MenuSettings

		#region MergedTools

		/// <summary>
		/// Returns a collection of tools that will be merged with the tools of the manager
		/// that wants to be merged. This collection also allows you to set a tools visibility. When the
		///  tool is not visible it will not be merged.
		/// </summary>
		[DesignerSerializationVisibility( DesignerSerializationVisibility.Content )]
		[LocalizedDescription("LD_UltraToolbarsManager_P_MergedTools") ]
		[LocalizedCategory("LC_Data")]
		[Browsable(false)]
		public MergedToolsCollection MergedTools
		{
			get
			{
				if ( null == this.mergedTools )
				{
					this.mergedTools = new MergedToolsCollection( this );
					this.mergedTools.SubObjectPropChanged += this.SubObjectPropChangeHandler;
				}

				return this.mergedTools;
			}
		}

		/// <summary>
		/// Returns a boolean indicating whether the MergedTools property should be serialized.
		/// </summary>
		[EditorBrowsable( EditorBrowsableState.Never )]
		protected bool ShouldSerializeMergedTools()
		{
			return ( null != this.mergedTools && this.mergedTools.Count > 0 );
		}

		/// <summary>
		/// Resets <b>MergedTools</b> back to its default value (an empty collection).
		/// </summary>
		[EditorBrowsable( EditorBrowsableState.Never )]
		public virtual void ResetMergedTools()
		{
			if( null != this.mergedTools )
			{
				this.mergedTools.SubObjectPropChanged -= this.SubObjectPropChangeHandler;

				this.mergedTools = null;
			}
		}

		#endregion MergedTools

		#region OptionSets

		/// <summary>
		/// Returns a collection of OptionSet objects.
		/// </summary>
		[DesignerSerializationVisibility( DesignerSerializationVisibility.Content )]
		[Editor( typeof(Infragistics.Win.UltraWinToolbars.Design.OptionSetsCollectionTypeEditor), typeof(System.Drawing.Design.UITypeEditor))]
		[LocalizedDescription("LD_UltraToolbarsManager_P_OptionSets") ]
		[LocalizedCategory("LC_Data")]
		public OptionSetsCollection OptionSets
		{
			get
			{
				if ( null == this.optionSets )
				{
					this.optionSets = new OptionSetsCollection( this );
					this.optionSets.SubObjectPropChanged += this.SubObjectPropChangeHandler;
				}

				return this.optionSets;
			}
		}
		/// <summary>
		/// Returns a boolean indicating whether the OptionSets property should be serialized.
		/// </summary>
		[EditorBrowsable( EditorBrowsableState.Never )]
		protected bool ShouldSerializeOptionSets()
		{
			return (
				null != this.optionSets &&
				this.optionSets.Count > 0 );
		}

		/// <summary>
		/// Resets <b>OptionSets</b> back to its default value (an empty collection).
		/// </summary>
		[EditorBrowsable( EditorBrowsableState.Never )]
		public virtual void ResetOptionSets()
		{
			if( null != this.optionSets )
			{
				if ( this.DesignMode && this.hasInheritedOptionSets )
				{
					for( int i = 0; i < this.optionSets.Count; i++ )
					{
						if ( !this.optionSets[i].Inherited )
						{
							this.optionSets.RemoveAt( i );
							--i;
						}
					}
				}
				else
					this.optionSets.Clear();
			}
		}

		#endregion OptionSets

		#region ShowFontNamesInFont

		/// <summary>
		/// Returns or sets a value indicating whether font names will be drawn in their own font in the font editor dropdown.
		/// </summary>
		[LocalizedDescription("LD_UltraToolbarsManager_P_ShowFontNamesInFont") ]
		[LocalizedCategory("LC_Behavior")]
		public bool ShowFontNamesInFont
		{
			get
			{
				return this.showFontNamesInFont;
			}

			set
			{
				if ( value != this.showFontNamesInFont )
				{
					this.showFontNamesInFont = value;

					if ( null != this.fontEditor )
						this.fontEditor.ShowFontNamesInFont = value;

					this.NotifyPropChange( PropertyIds.ShowFontNamesInFont );
				}
			}
		}

		/// <summary>
		/// Returns a boolean indicating whether the ShowFontNamesInFont property should be serialized.
		/// </summary>
		protected bool ShouldSerializeShowFontNamesInFont()
		{
			return ( true != this.showFontNamesInFont );
		}

		/// <summary>
		/// Resets <b>ShowFontNamesInFont</b> back to its default value true.
		/// </summary>
		[EditorBrowsable( EditorBrowsableState.Advanced )]
		public void ResetShowFontNamesInFont()
		{
			this.ShowFontNamesInFont = true;
		}

		#endregion ShowFontNamesInFont

		#region ShowFullMenusDelay

		/// <summary>
		/// Returns or sets a value indicating the amount of time in milliseconds until the full set of menus are displayed when using personalized menus.
		/// </summary>
		[LocalizedDescription("LD_UltraToolbarsManager_P_ShowFullMenusDelay") ]
		[LocalizedCategory("LC_Appearance")]
		public int ShowFullMenusDelay
		{
			get
			{
				return this.showFullMenusDelay;
			}

			set
			{
				if ( value != this.showFullMenusDelay )
				{
					if ( value < 0 )
						throw new ArgumentOutOfRangeException( SR.GetString("LE_V2_Exception_100"),
							SR.GetString("LE_V2_Exception_98") );

					this.showFullMenusDelay = value;

					this.NotifyPropChange( PropertyIds.ShowFullMenusDelay );
				}
			}
		}

		internal protected bool ShouldSerializeShowFullMenusDelay()
		{
			return this.showFullMenusDelay != 5000;
		}

		/// <summary>
		/// Resets <b>ShowFullMenusDelay</b> back to 5000.
		/// </summary>
		[EditorBrowsable( EditorBrowsableState.Advanced )]
		public void ResetShowFullMenusDelay()
		{
			this.ShowFullMenusDelay = 5000;
		}

		#endregion ShowFullMenusDelay

		#region ShowMenuShadows

		/// <summary>
		/// Returns or sets a value indicating whether menus may have shadows.
		/// </summary>
		[LocalizedDescription("LD_UltraToolbarsManager_P_ShowMenuShadows") ]
		[LocalizedCategory("LC_Appearance")]
		public DefaultableBoolean ShowMenuShadows
		{
			get
			{
				return this.showMenuShadows;
			}

			set
			{
				if ( value != this.showMenuShadows )
				{
					this.showMenuShadows = value;

					this.NotifyPropChange( PropertyIds.ShowMenuShadows );
				}
			}
		}

		/// <summary>
		/// Returns a boolean indicating whether the ShowMenuShadows property should be serialized.
		/// </summary>
		protected bool ShouldSerializeShowMenuShadows()
		{
			return ( DefaultableBoolean.Default != this.showMenuShadows );
		}

		/// <summary>
		/// Resets <b>ShowMenuShadows</b> back to its default value Default.
		/// </summary>
		[EditorBrowsable( EditorBrowsableState.Advanced )]
		public void ResetShowMenuShadows()
		{
			this.ShowMenuShadows = DefaultableBoolean.Default;
		}

		#endregion ShowMenuShadows

		#region ShowMenuShadowsResolved

		/// <summary>
		/// Returns a value indicating whether menus should be drawn with shadows. This will return the 
		/// appropriate value whether ShowMenuShadows has been explicitly set or not.
		/// </summary>
		[DesignerSerializationVisibility( DesignerSerializationVisibility.Hidden )]
		[Browsable(false)]
		public bool ShowMenuShadowsResolved
		{
			get
			{
				if ( this.Customizing )
					return false;

				switch( this.showMenuShadows )
				{
					case DefaultableBoolean.Default:
						return this.IsXpOr2003Style;
					case DefaultableBoolean.False:
						return false;
					case DefaultableBoolean.True:
						return true;
				}

				return false;
			}
		}

		#endregion ShowMenuShadowsResolved

		#region ShowQuickCustomizeButton

		/// <summary>
		/// Returns or sets a value indicating whether the quick customize button will be displayed on the menus.
		/// </summary>
		[LocalizedDescription("LD_UltraToolbarsManager_P_ShowQuickCustomizeButton") ]
		[LocalizedCategory("LC_Behavior")]
		public bool ShowQuickCustomizeButton
		{
			get
			{
				return this.showQuickCustomizeButton;
			}

			set
			{
				if ( value != this.showQuickCustomizeButton )
				{
					this.showQuickCustomizeButton = value;

					this.NotifyPropChange( PropertyIds.ShowQuickCustomizeButton );
				}
			}
		}

		/// <summary>
		/// Returns a boolean indicating whether the ShowQuickCustomizeButton property should be serialized.
		/// </summary>
		protected bool ShouldSerializeShowQuickCustomizeButton()
		{
			return ( true != this.showQuickCustomizeButton );
		}

		/// <summary>
		/// Resets <b>ShowQuickCustomizeButton</b> back to its default value true.
		/// </summary>
		[EditorBrowsable( EditorBrowsableState.Advanced )]
		public void ResetShowQuickCustomizeButton()
		{
			this.ShowQuickCustomizeButton = true;
		}

		#endregion ShowQuickCustomizeButton

		#region ShowShortcutsInToolTips

		/// <summary>
		/// Returns or sets a value indicating whether shortcut keys will be displayed in the toolbar item tool tips.
		/// </summary>
		[LocalizedDescription("LD_UltraToolbarsManager_P_ShowShortcutsInToolTips") ]
		[LocalizedCategory("LC_Behavior")]
		public bool ShowShortcutsInToolTips
		{
			get
			{
				return this.showShortcutsInToolTips;
			}

			set
			{
				if ( value != this.showShortcutsInToolTips )
				{
					this.showShortcutsInToolTips = value;

					this.NotifyPropChange( PropertyIds.ShowShortcutsInToolTips );
				}
			}
		}

		/// <summary>
		/// Resets <b>ShowShortcutsInToolTips</b> back to its default value false.
		/// </summary>
		[EditorBrowsable( EditorBrowsableState.Advanced )]
		public void ResetShowShortcutsInToolTips()
		{
			this.ShowShortcutsInToolTips = false;
		}

		#endregion ShowShortcutsInToolTips

		#region ShowToolTips

		/// <summary>
		/// Returns or sets a value indicating whether tooltips will be displayed on toolbar items. 
		/// </summary>
		[LocalizedDescription("LD_UltraToolbarsManager_P_ShowToolTips") ]
		[LocalizedCategory("LC_Behavior")]
		public bool ShowToolTips
		{
			get
			{
				return this.showToolTips;
			}

			set
			{
				if ( value != this.showToolTips )
				{
					this.showToolTips = value;

					this.NotifyPropChange( PropertyIds.ShowToolTips );
				}
			}
		}

		/// <summary>
		/// Returns a boolean indicating whether the ShowToolTips property should be serialized.
		/// </summary>
		protected bool ShouldSerializeShowToolTips()
		{
			return ( true != this.showToolTips );
		}

		/// <summary>
		/// Resets <b>ShowToolTips</b> back to its default value true.
		/// </summary>
		[EditorBrowsable( EditorBrowsableState.Advanced )]
		public void ResetShowToolTips()
		{
			this.ShowToolTips = true;
		}

		#endregion ShowToolTips

		#region Style

		/// <summary>
		/// Returns or set a value designating the style of the toolbars. Applies an 
		/// overall appearance (look and feel) to the toolbars.
		/// </summary>
		[LocalizedDescription("LD_UltraToolbarsManager_P_Style") ]
		[LocalizedCategory("LC_Appearance")]
		public ToolbarStyle Style
		{
			get
			{
				return this.style;
			}

			set
			{
				if ( value != this.style )
				{
					if ( !Enum.IsDefined( typeof( ToolbarStyle ), value ) )
						throw new System.ComponentModel.InvalidEnumArgumentException( SR.GetString("LE_V2_Exception_101") );

					this.style = value;

					this.NotifyPropChange( PropertyIds.Style );
				}
			}
		}

		/// <summary>
		/// Returns a boolean indicating whether the Style property should be serialized.
		/// </summary>
		protected internal bool ShouldSerializeStyle()
		{
			return ( this.style != ToolbarStyle.OfficeXP );
		}

		/// <summary>
		/// Resets <b>Style</b> back to its default value OfficeXP.
		/// </summary>
		[EditorBrowsable( EditorBrowsableState.Advanced )]
		public void ResetStyle()
		{
			this.Style = ToolbarStyle.OfficeXP;
		}

		#endregion Style

		#region Toolbars

		/// <summary>
		/// Returns a collection of toolbar objects that are managed by this ultratoolbarsmanager.
		/// </summary>
		[LocalizedDescription("LD_UltraToolbarsManager_P_Toolbars") ]
		[LocalizedCategory("LC_Data")]
		[DesignerSerializationVisibility( DesignerSerializationVisibility.Content )]
		public ToolbarsCollection Toolbars
		{
			get
			{
				if ( null == this.toolbars )
				{
					this.toolbars = new ToolbarsCollection( this );
					this.toolbars.SubObjectPropChanged += this.SubObjectPropChangeHandler;
				}

				return this.toolbars;
			}
		}

		/// <summary>
		/// Returns a boolean indicating whether the Toolbars property should be serialized.
		/// </summary>
		[EditorBrowsable( EditorBrowsableState.Never )]
		protected bool ShouldSerializeToolbars()
		{
			return (
				null != this.toolbars &&
				this.toolbars.Count > 0 );
		}

		/// <summary>
		/// Resets <b>Toolbars</b> back to its default value (an empty collection).
		/// </summary>
		[EditorBrowsable( EditorBrowsableState.Never )]
		public virtual void ResetToolbars()
		{
			if ( null != this.toolbars )
			{
				if ( this.DesignMode && this.hasInheritedToolbars )
				{
					for( int i = 0; i < this.toolbars.Count; i++ )
					{
						if ( !this.toolbars[i].Inherited )
						{
							this.toolbars.RemoveAt( i );
							--i;
						}
					}
				}
				else
					this.toolbars.Clear();
			}
		}

		#endregion Toolbars

		#region ToolbarSettings

		/// <summary>
		/// Returns the object that manages the settings for toolbars.
		/// </summary>
		[LocalizedDescription("LD_UltraToolbarsManager_P_ToolbarSettings") ]
		[LocalizedCategory("LC_Data")]
		[DesignerSerializationVisibility( DesignerSerializationVisibility.Content )]
		public ToolbarSettings ToolbarSettings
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
		/// Returns a boolean indicating whether the ToolbarSettings property should be serialized.
		/// </summary>
		protected bool ShouldSerializeToolbarSettings()
		{
			return ( this.ToolbarSettings.ShouldSerialize() || this.toolbarSettings.ForceSerialization );
		}

		/// <summary>
		/// Resets <b>ToolbarSettings</b> back to its default value.
		/// </summary>
		[EditorBrowsable( EditorBrowsableState.Advanced )]
		public void ResetToolbarSettings()
		{
			if ( null != this.toolbarSettings )
				this.toolbarSettings.Reset();
		}

		#endregion ToolbarSettings
		#endregion Appearance

		#region Behavior

		#region DockWithinContainer

		/// <summary>
		/// Returns or sets the Control that is analagous to a border of a form. 
		/// This is used to determine Border and Fill docking controls.
		/// </summary>
		[TypeConverter( typeof(DockWithinContainerConverter) ), LocalizedDescription("LD_UltraToolbarsManager_P_DockWithinContainer") ]
		[LocalizedCategory("LC_Behavior")]
		public System.Windows.Forms.Control DockWithinContainer
		{
			get
			{
				return this.dockWithinContainer;
			}

			set
			{
				if ( value != this.dockWithinContainer )
				{
					if (this.containerSetOnAncestorForm)
						throw new NotSupportedException(SR.GetString("LE_V2_Exception_112")); 

					if (null!=value)
					{
						try
						{
							this.VerifyNotAlreadyManaged(value);
						}
						catch  
						{
							// Don't throw an exception at design time
							//
							if ( this.DesignMode )
								return;

							throw;

						}
					}
				
					if (null!=this.dockWithinContainer)
					{
						// make sure edit mode is turned off
						//
						if ( !this.DesignMode )
							this.ForceExitEditMode( );
						
						this.UnhookFormEvents();
						this.DestroyDockingAreas();
						this.UnregisterDockWithinContainer();
						this.dockWithinContainer = null;
					}

					this.InitializeDockWithinContainer( value );

					if ( this.Initialized && null != value )
					{
						this.CheckForFillControl( value );
						this.CreateDockingAreas( value );
					}

					this.CheckIfMdiClientSubclasserNeeded( this.FindForm() );

					this.NotifyPropChange( PropertyIds.DockWithinContainer );

					if ( null != value )
						this.AddMessageFilter();
					else
						this.RemoveMessageFilter();
				}
			}
		}

		/// <summary>
		/// Returns a value indicating whether the DockWithinContainer property should be serialized.
		/// </summary>
		[EditorBrowsable( EditorBrowsableState.Never )]
		protected bool ShouldSerializeDockWithinContainer()
		{
			return ( null != this.dockWithinContainer );
		}

		/// <summary>
		/// Resets <b>DockWithinContainer</b> back to null.
		/// </summary>
		[EditorBrowsable( EditorBrowsableState.Advanced )]
		public void ResetDockWithinContainer()
		{
			if ( null != this.dockWithinContainer )
			{
				this.DockWithinContainer = null;
			}
		}

		#endregion DockWithinContainer

		#region EventManager

		/// <summary>
		/// Returns the object that manages the events on ultratoolbarsmanager.
		/// </summary>
		[Browsable(false)]
		[DesignerSerializationVisibility( DesignerSerializationVisibility.Hidden )]
		public ToolbarsEventManager EventManager
		{
			get
			{
				if ( null == this.eventManager )
					this.eventManager = new ToolbarsEventManager( this );

				return this.eventManager;
			}
		}

		#endregion EventManager

		#endregion Behavior
		#endregion Properties
	}
}

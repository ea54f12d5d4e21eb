/*
 * Resolves default appearance values for toolbars, popup menus, popup menu items, side strips and
 * menu check marks. It does this by merging explicit appearance layers from the most specific
 * owner down to manager-wide settings, then filling whatever is still requested from the current
 * ToolbarStyle. Every resolver takes AppearanceData and AppearancePropFlags by ref, and both
 * MergeData and the default branches clear a flag once its property is filled. That means later
 * layers never overwrite earlier ones, and the caller learns which properties stayed unresolved.
 * The manager also acts as an extender provider that maps controls and NotifyIcon instances to
 * context menu keys held in ContextMenuUltras. It routes change notifications from its sub-objects
 * to NotifyPropChange, copies state onto stored MDI merge toolbars, and sets the key, read-only
 * and cloning rules for the tool collections it owns.
 */
#region Using directives
using Infragistics.Shared;
using Infragistics.Win;
using System;
using System.Drawing;
using System.ComponentModel;
using System.ComponentModel.Design;
using System.ComponentModel.Design.Serialization;
using System.Windows.Forms;
using System.Runtime.CompilerServices;
using Infragistics.Win.UltraWinToolbars.Design;
using Infragistics.Shared.Serialization;
using System.Collections.Generic;

#endregion // Using directives
namespace Infragistics.Win.UltraWinToolbars
{
    /// <summary>
	/// Hosts toolbars and provides support for their non-visual data such as images, shortcut keys, named tools and styles.
	/// </summary>
	public partial class UltraToolbarsManager : 
        UltraComponentControlManagerBase, 
        IUltraLicensedComponent, 
        System.ComponentModel.ISupportInitialize,
        IToolsCollectionOwner,
        IExtenderProvider,
        System.Windows.Forms.IMessageFilter, 
        IImageListProvider
        
	{
        // extenders

        #region GetContextMenuUltra

        [TypeConverter(typeof(ContextMenuUltraConverter))]
        [LocalizedCategory("LC_Behavior")]
        [LocalizedDescription("LD_UltraToolbarsManager_M_GetContextMenuUltra")]
        [DefaultValue((string)null)]
        public string GetContextMenuUltra(System.ComponentModel.Component component)
        {
            // Components that were never given a menu, or whose menu was cleared through
            // SetContextMenuUltra, report null, which matches the declared DefaultValue.
            if (!this.ContextMenuUltras.Contains(component))
                return null;

            // ContextMenuUltras holds ContextMenuUltraData entries keyed by the component itself;
            // only the stored key string is returned, never the ContextMenu instance held
            // alongside it.
            return ((ContextMenuUltraData)this.ContextMenuUltras[component]).Key;
        }

        #endregion GetContextMenuUltra   

        #region SetContextMenuUltra

        /// <summary>
        /// Associates a component with a menu key, replaces an existing key, or removes the
        /// association. At run time a new association creates one ContextMenu per component whose
        /// Popup event is routed to OnContextMenuPopup.
        /// </summary>
        public void SetContextMenuUltra(System.ComponentModel.Component component, string menuKey)
        {
            if (component == null)
                throw new ArgumentNullException();

            // CanExtend accepts only Control and NotifyIcon instances, so any other component type
            // is rejected with ArgumentException before any entry is touched.
            if (!((IExtenderProvider)this).CanExtend(component))            
                throw new ArgumentException("component");

            // A null, empty or NoneLiteral key counts as removal. For example, passing an empty
            // string for a component that has no entry changes nothing, because neither the update
            // branch nor the add branch below runs.
            bool removeTool = (menuKey == null || menuKey.Length == 0 || menuKey == NoneLiteral);

            ContextMenuUltraData data = null;

            if (this.ContextMenuUltras.Contains(component))
                data = (ContextMenuUltraData)this.ContextMenuUltras[component];

            // An existing entry is either removed or only has its key replaced; when just the key
            // changes, the same ContextMenu stays attached to the component and no new menu is
            // created.
            if (data != null)
            {
                if (removeTool)
                {
                    // The entry is removed first, so GetContextMenuUltra returns null for this
                    // component from here on.
                    this.ContextMenuUltras.Remove(component);

					// Unhook the popup
					if ( data.Menu != null )
					{
						// The Popup handler is detached before Dispose so the manager keeps no
						// subscription on a menu it has just destroyed.
						data.Menu.Popup -= new EventHandler( this.OnContextMenuPopup );
						data.Menu.Dispose();
					}
                }
                else
                {
                    data.Key = menuKey;
                }
            }
            else if (!removeTool)
            {

                // In design mode no ContextMenu is created, so the new entry stores a null menu,
                // null is assigned to the component, and only the key is kept.
                ContextMenu contextMenu = null;

                if (!this.IsDesignMode)
                {
                    contextMenu = new ContextMenu();
					contextMenu.Popup += new EventHandler( this.OnContextMenuPopup );
				}
                
                // The entry is added before the menu is assigned to the component, so the key
                // stays recorded even if the assignment below throws and the exception is
                // swallowed.
                this.ContextMenuUltras.Add(component, new ContextMenuUltraData(menuKey, contextMenu));               
                
                try
                {
                    // Control and NotifyIcon each expose their own ContextMenu property with no
                    // shared base declaring it, hence the two separate casts.
                    if (component is System.Windows.Forms.Control)
                        ((System.Windows.Forms.Control)component).ContextMenu = contextMenu;                    
                    else if (component is System.Windows.Forms.NotifyIcon)
                        ((System.Windows.Forms.NotifyIcon)component).ContextMenu = contextMenu;
                }
                catch
                {
                }
            }
        }

        #endregion SetContextMenuUltra

        #region CanExtend

        /// <summary>
        /// A NotifyIcon is a Component but not a Control, so it needs its own check; every Control
        /// is accepted and everything else is refused.
        /// </summary>
        bool IExtenderProvider.CanExtend(object extendee)
		{
            if (extendee is System.Windows.Forms.NotifyIcon)
                return true;

            if (!(extendee is System.Windows.Forms.Control))
                return false;			

			return true;
		}

		#endregion CanExtend

		#region ResolveToolbarAppearance

		/// <summary>
		/// Resolves the default toolbar appearance based on the settings of this manager as well as one associated toolbar in case there are any appearance settings on the toolbar.
		/// </summary>
		/// <param name="toolbar">The toolbar associated with the appearance from which defaults may be resolved. May be null.</param>
		/// <param name="appearance">AppearanceData structure which will hold the resolved properties.</param>
		/// <param name="requestedProps">AppearancePropFlags indicating the properties requested. This may be updated by this method to indicate those properties that were not resolved by the call. </param>
		public void ResolveToolbarAppearance( UltraToolbar toolbar, ref AppearanceData appearance, ref AppearancePropFlags requestedProps )
		{
			// These defaults apply when no toolbar is passed, so the style-based defaults below
			// then behave as they would for a standard toolbar that is not the main menu bar.
			ToolbarType toolbarType	= ToolbarType.Standard;
			bool isMainMenuBar		= false;
			
			if ( toolbar != null )
			{
				toolbarType			= toolbar.ToolbarType;
				isMainMenuBar		= toolbar.IsMainMenuBar;

				// Layers merge from most to least specific: the toolbar's floating or docked
				// appearance, the toolbar's Settings.Appearance, the manager's ToolbarSettings
				// floating or docked appearance, ToolbarSettings.Appearance, then the manager
				// Appearance. MergeData clears each flag it fills, so the first layer that sets a
				// property wins.
				if ( toolbar.DockedPosition == DockedPosition.Floating )
				{
					// If we are being called for a tearaway popup then we
					// should call ResolvePopupAppearance.  This allows the
					// origin popupMenu settings to be propagated to the 
					// tearaway popup menu for consistency with how XP or
					// built-in appearences are inherited.
					//
					if ( toolbarType == ToolbarType.Popup && 
						( toolbar.TearawayToolOwner != null ||
						  toolbar.RootToolbars != null ) )
					{
						// A floating popup that came from a tearaway or has root toolbars takes
						// its whole appearance from the popup resolver. The early return skips
						// every toolbar layer and every toolbar default below.
						this.ResolvePopupAppearance( toolbar.TearawayToolOwner, 
							ref appearance,
							ref requestedProps );
						return;
					}
					else
					{
						// Get floating settings from the root's owner
						if ( toolbar.Settings.HasFloatingAppearance )
							toolbar.Settings.FloatingAppearance.MergeData( ref appearance, ref requestedProps );
					}
				}
				else
				{
					// Get docked settings from the root's owner
					if ( toolbar.Settings.HasDockedAppearance )
						toolbar.Settings.DockedAppearance.MergeData( ref appearance, ref requestedProps );
				}
		
				// Get appearance from the root's owner.
				if ( toolbar.Settings.HasAppearance )
					toolbar.Settings.Appearance.MergeData( ref appearance, ref requestedProps );

				// Get settings from the toolbar manager
				//            
				if ( toolbar.DockedPosition == DockedPosition.Floating )
				{
					if ( this.ToolbarSettings.HasFloatingAppearance )
						this.ToolbarSettings.FloatingAppearance.MergeData( ref appearance, ref requestedProps );
				}
				else
				{
					if ( this.ToolbarSettings.HasDockedAppearance )
						this.ToolbarSettings.DockedAppearance.MergeData( ref appearance, ref requestedProps );
				} 
			}

			// The manager-level layers are merged even when toolbar is null, so a call without a
			// toolbar still honours ToolbarSettings.Appearance and Appearance before falling back
			// to the defaults.
			if ( this.ToolbarSettings.HasAppearance )
				this.ToolbarSettings.Appearance.MergeData( ref appearance, ref requestedProps );

			if ( this.HasAppearance )
				this.Appearance.MergeData( ref appearance, ref requestedProps );

			// The back color default depends on style and toolbar kind. In the XP and Office2003
			// styles, popups get the dropped menu color. In the Office2003 style, a main menu bar
			// gets MainMenuBarGradientDark, a tearaway owned by a PopupControlContainerToolBase
			// gets FloatingControlContainerToolbar, and other toolbars get ToolbarGradientLight.
			if ( ( requestedProps & AppearancePropFlags.BackColor ) != 0 &&
				!appearance.HasPropertyBeenSet(AppearancePropFlags.BackColor ))
			{
				if ( this.IsXpOr2003Style && toolbarType == ToolbarType.Popup )
				{
					if ( this.Style == ToolbarStyle.XP )
						appearance.BackColor = XPItemColor.MenuDroppedBackColor;
					else
						appearance.BackColor = Office2003Colors.MenuDroppedBackColor;
				}
				else
				if ( this.Style == ToolbarStyle.Office2003 )
				{
					if ( isMainMenuBar )
						appearance.BackColor = Office2003Colors.MainMenuBarGradientDark;
					else
					if ( toolbarType == ToolbarType.Tearaway && 
						toolbar.TearawayToolOwner != null &&
						toolbar.TearawayToolOwner is PopupControlContainerToolBase )
						appearance.BackColor = Office2003Colors.FloatingControlContainerToolbar;
					else
						appearance.BackColor = Office2003Colors.ToolbarGradientLight;
				}
				else
				if ( this.Style == ToolbarStyle.XP && !isMainMenuBar )
				{
					// Lighten the default back color so we have contast with the dock
					// area background which is in this style the same as the control background
					appearance.BackColor = LightenColor( this.DefaultBackColor );
				}
				else
					appearance.BackColor = this.DefaultBackColor;
					
				// Clearing the flag marks the back color as settled, so no later step and no
				// caller resolves it again.
				requestedProps &= ~AppearancePropFlags.BackColor;

				// The 3D border base is only defaulted inside the back color branch, so it falls
				// to DefaultBackColor only when the back color was also unresolved; otherwise its
				// flag stays set for the caller.
				if ( ( requestedProps & AppearancePropFlags.BorderColor3DBase ) != 0 &&
					!appearance.HasPropertyBeenSet( AppearancePropFlags.BorderColor3DBase ))
				{
					appearance.BorderColor3DBase = this.DefaultBackColor;
					requestedProps &= ~AppearancePropFlags.BorderColor3DBase;
				}
			}

			// The second gradient color, gradient style and gradient alignment are defaulted only
			// in the Office2003 style. They are never defaulted for a tearaway hosted by a
			// PopupControlContainerToolBase, which receives no gradient defaults here.
			if ( ( requestedProps & AppearancePropFlags.BackColor2 ) != 0 &&
				!appearance.HasPropertyBeenSet(AppearancePropFlags.BackColor2 ) &&
				this.Style == ToolbarStyle.Office2003)
			{
				if ( toolbarType != ToolbarType.Tearaway || toolbar.TearawayToolOwner == null ||
					 !( toolbar.TearawayToolOwner is PopupControlContainerToolBase ) )
				{
					if ( isMainMenuBar )
					{
                        // A vertical main menu bar gets no second gradient color, so its flag
                        // stays set and the caller learns the property was not resolved.
                        if (!toolbar.IsVertical)
                        {
                            appearance.BackColor2 = Office2003Colors.MainMenuBarGradientLight;
                            requestedProps &= ~AppearancePropFlags.BackColor2;
                        } 
					}
					else
					{
						appearance.BackColor2 = Office2003Colors.ToolbarGradientDark;
						requestedProps &= ~AppearancePropFlags.BackColor2;
					}	
				}
			}

			if ( ( requestedProps & AppearancePropFlags.BackGradientStyle ) != 0 &&
				!appearance.HasPropertyBeenSet( AppearancePropFlags.BackGradientStyle ) &&
				this.Style == ToolbarStyle.Office2003)
			{
				if ( toolbarType != ToolbarType.Tearaway || toolbar.TearawayToolOwner == null ||
					!( toolbar.TearawayToolOwner is PopupControlContainerToolBase ) )
				{
					// Gradient direction follows orientation. A horizontal main menu bar and any
					// vertical toolbar use Horizontal, while other toolbars, including a call with
					// a null toolbar, use Vertical. A vertical main menu bar is left unresolved.
					if ( isMainMenuBar )
					{
						if ( !toolbar.IsVertical )
						{
							appearance.BackGradientStyle = GradientStyle.Horizontal;
							requestedProps &= ~AppearancePropFlags.BackGradientStyle;
						}
					}
					else
					if ( toolbar != null && toolbar.IsVertical )
					{
						appearance.BackGradientStyle = GradientStyle.Horizontal;
						requestedProps &= ~AppearancePropFlags.BackGradientStyle;
					}
					else
					{
						appearance.BackGradientStyle = GradientStyle.Vertical;
						requestedProps &= ~AppearancePropFlags.BackGradientStyle;
					}
				}
				
			}

			if ( ( requestedProps & AppearancePropFlags.BackGradientAlignment ) != 0 &&
				!appearance.HasPropertyBeenSet( AppearancePropFlags.BackGradientAlignment ) &&
				this.Style == ToolbarStyle.Office2003)
			{
				if ( toolbarType != ToolbarType.Tearaway || toolbar.TearawayToolOwner == null ||
					!( toolbar.TearawayToolOwner is PopupControlContainerToolBase ) )
				{
					// Main menu bars align their gradient to the form, while other toolbars align
					// it to their own element; a vertical main menu bar again stays unresolved.
					if ( isMainMenuBar )
					{
						if ( !toolbar.IsVertical )
						{
							appearance.BackGradientAlignment = GradientAlignment.Form;
							requestedProps &= ~AppearancePropFlags.BackGradientAlignment;
						}
					}
					else
					{
						appearance.BackGradientAlignment = GradientAlignment.Element;
						requestedProps &= ~AppearancePropFlags.BackGradientAlignment;
					}
				}
				
			}

			// Fore color has no style-specific default: any toolbar whose layers did not set it
			// uses DefaultForeColor.
			if ( ( requestedProps & AppearancePropFlags.ForeColor ) != 0 &&
				!appearance.HasPropertyBeenSet(AppearancePropFlags.ForeColor ))
			{
				appearance.ForeColor = this.DefaultForeColor;
				requestedProps &= ~AppearancePropFlags.ForeColor;
			}
		}
		#endregion ResolveToolbarAppearance        

		#region ResolvePopupAppearance

		/// <summary>
		/// Resolves the default popup menu or background of the expanded popup area appearance based on the settings of this manager as well as one associated <see cref="ToolBase"/> in case there are any appearance settings on it.
		/// </summary>
		/// <param name="popupTool">The associated popup tool from which defaults may be resolved. May be null.</param>
		/// <param name="appearance">AppearanceData structure which will hold the resolved properties.</param>
		/// <param name="requestedProps">AppearancePropFlags indicating the properties requested. This may be updated by this method to indicate those properties that were not resolved by the call. </param>
		public void ResolvePopupAppearance( ToolBase popupTool, ref AppearanceData appearance, ref AppearancePropFlags requestedProps )
		{
			// Check to see if we should use the popup tools settings
			if ( popupTool != null )
			{
				// UnderlyingTool is checked first, so a popup container tool uses only its
				// PopupAppearance and never menu settings; only when that cast fails is the tool
				// tried as a PopupMenuTool.
				PopupControlContainerToolBase popupContainer = popupTool.UnderlyingTool as PopupControlContainerToolBase;

				if ( popupContainer != null )
				{
					if ( popupContainer.HasPopupAppearance )
						popupContainer.PopupAppearance.MergeData( ref appearance, ref requestedProps );
				}
				else
				{
					PopupMenuTool popupMenu = popupTool as PopupMenuTool;

					if ( popupMenu != null && popupMenu.Settings.HasAppearance )
						popupMenu.Settings.Appearance.MergeData( ref appearance, ref requestedProps );
				}
			}

			// The manager's MenuSettings appearance is merged after the tool's own layer, so
			// per-tool settings take precedence over manager-wide ones.
			if ( this.MenuSettings.HasAppearance )
				this.MenuSettings.Appearance.MergeData( ref appearance, ref requestedProps );

			// Allow appearance to control the colors and picture of
			// popups. If backcolor is not set default it, otherwise allow it
			// to be overriden
			//
			if ( ( requestedProps & AppearancePropFlags.BackColor ) != 0 &&
				!appearance.HasPropertyBeenSet( AppearancePropFlags.BackColor ))
			{
				// Office2000 and any other style that is neither XP nor Office2003 fall back to
				// SystemColors.Control for the popup background.
				if ( this.Style == ToolbarStyle.XP )
					appearance.BackColor = XPItemColor.MenuDroppedBackColor;
				else if ( this.Style == ToolbarStyle.Office2003 )
					appearance.BackColor = Office2003Colors.MenuDroppedBackColor;
				else
					appearance.BackColor = SystemColors.Control;

				requestedProps &= ~AppearancePropFlags.BackColor;
			}

			if ( ( requestedProps & AppearancePropFlags.ForeColor ) != 0 &&
				!appearance.HasPropertyBeenSet( AppearancePropFlags.ForeColor ))
			{
				// Popup text defaults to the system menu text color in every style.
				appearance.ForeColor = SystemColors.MenuText;
				requestedProps &= ~AppearancePropFlags.ForeColor;
			}

			// Allow appearance to control the colors and picture of
			// popups. If bordercolor is not set default it, otherwise allow it
			// to be overriden
			//
			if ( ( requestedProps & AppearancePropFlags.BorderColor ) != 0 &&
				!appearance.HasPropertyBeenSet( AppearancePropFlags.BorderColor ))
			{
				// Outside the XP and Office2003 styles the popup border borrows DefaultForeColor.
				if ( this.Style == ToolbarStyle.XP )
					appearance.BorderColor = XPItemColor.MenuDroppedBorder;
				else
				if ( this.Style == ToolbarStyle.Office2003 )
					appearance.BorderColor = Office2003Colors.PopupMenuBorder;
				else
					appearance.BorderColor = DefaultForeColor;

				requestedProps &= ~AppearancePropFlags.BorderColor;
			}

			// By default images are centered, and text is left aligned and vertically centered,
			// unless a layer above already set these properties.
			if ( ( requestedProps & AppearancePropFlags.ImageHAlign ) != 0 &&
				!appearance.HasPropertyBeenSet( AppearancePropFlags.ImageHAlign ))
			{
				appearance.ImageHAlign = HAlign.Center;
				requestedProps &= ~AppearancePropFlags.ImageHAlign;
			}

			if ( ( requestedProps & AppearancePropFlags.ImageVAlign ) != 0 &&
				!appearance.HasPropertyBeenSet( AppearancePropFlags.ImageVAlign ))
			{
				appearance.ImageVAlign = VAlign.Middle;
				requestedProps &= ~AppearancePropFlags.ImageVAlign;
			}

			if ( ( requestedProps & AppearancePropFlags.TextHAlign ) != 0 &&
				!appearance.HasPropertyBeenSet( AppearancePropFlags.TextHAlign ))
			{
				appearance.TextHAlign = HAlign.Left;
				requestedProps &= ~AppearancePropFlags.TextHAlign;
			}

			if ( ( requestedProps & AppearancePropFlags.TextVAlign ) != 0 &&
				!appearance.HasPropertyBeenSet( AppearancePropFlags.TextVAlign ))
			{
				appearance.TextVAlign = VAlign.Middle;
				requestedProps &= ~AppearancePropFlags.TextVAlign;
			}
		}
		#endregion ResolvePopupAppearance

		#region ResolvePopupItemAppearance

		/// <summary>
		/// Resolves the default tool appearance for the items of a popup menu based on the settings of this manager as well as one associated <see cref="PopupToolBase"/> in case there are any appearance settings on it.
		/// </summary>
		/// <param name="popupTool">The popup tool with which the items are associated from which defaults may be resolved. May be null.</param>
		/// <param name="appearance">AppearanceData structure which will hold the resolved properties.</param>
		/// <param name="requestedProps">AppearancePropFlags indicating the properties requested. This may be updated by this method to indicate those properties that were not resolved by the call. </param>
		/// <param name="drawAsActive">True if the item is drawn as active (e.g. mouse is over it)</param>
		public void ResolvePopupItemAppearance( PopupToolBase popupTool, ref AppearanceData appearance, ref AppearancePropFlags requestedProps, bool drawAsActive )
		{
			// Only a PopupMenuTool carries MenuSettings, so any other popup tool type contributes
			// no tool-specific layers here.
			PopupMenuTool popupMenu = null;

			// Check to see if we should use the popup tools settings
			if ( popupTool != null )
				popupMenu = popupTool as PopupMenuTool;

			// Only check the popup menu if it is known
			// to be a menu by type
			//
			if ( drawAsActive )
			{
				// When the item is active, the hot track layers are merged first so they outrank
				// the ToolAppearance layers merged afterwards.
				if ( popupMenu != null && popupMenu.Settings.HasHotTrackAppearance )
					popupMenu.Settings.HotTrackAppearance.MergeData( ref appearance, ref requestedProps );

				if ( this.MenuSettings.HasHotTrackAppearance )
					this.MenuSettings.HotTrackAppearance.MergeData( ref appearance, ref requestedProps );

				// In the XP and Office2003 styles an active item gets a style-specific highlight
				// back color, no gradient, and XPItemColor.HighlightBorder as its border in both
				// styles; fore color is left for the later layers.
				if ( this.IsXpOr2003Style )
				{
					// These active defaults test only the requested flag, not HasPropertyBeenSet,
					// so they depend on MergeData having cleared the flags of properties that a
					// hot track layer supplied.
					if ( ( requestedProps & AppearancePropFlags.BackColor ) != 0 )
					{
						if ( this.Style == ToolbarStyle.XP )
							appearance.BackColor = XPItemColor.HighlightMouseOver;
						else
							appearance.BackColor = Office2003Colors.HighlightPopupMenuItem;

						requestedProps &= ~AppearancePropFlags.BackColor;
					}

					if ( ( requestedProps & AppearancePropFlags.BackGradientStyle ) != 0 )
					{
                        appearance.BackGradientStyle = GradientStyle.None;
						requestedProps &= ~AppearancePropFlags.BackGradientStyle;
					}

					if ( ( requestedProps & AppearancePropFlags.BorderColor ) != 0 )
					{
						appearance.BorderColor = XPItemColor.HighlightBorder;
						requestedProps &= ~AppearancePropFlags.BorderColor;
					}
				}
				else
				{
					// Other styles use the system highlight pair, SystemColors.Highlight behind
					// SystemColors.HighlightText, and set no border default for active items.
					if ( ( requestedProps & AppearancePropFlags.BackColor ) != 0 )
					{
						appearance.BackColor = SystemColors.Highlight;
						requestedProps &= ~AppearancePropFlags.BackColor;
					}

					if ( ( requestedProps & AppearancePropFlags.ForeColor ) != 0 )
					{
						appearance.ForeColor = SystemColors.HighlightText;
						requestedProps &= ~AppearancePropFlags.ForeColor;
					}

					if ( ( requestedProps & AppearancePropFlags.BackGradientStyle ) != 0 )
					{
						appearance.BackGradientStyle = GradientStyle.None;
						requestedProps &= ~AppearancePropFlags.BackGradientStyle;
					}
				}
			}

			// ToolAppearance layers apply whether or not the item is active; for an active item
			// they only fill what the hot track layers and highlight defaults left requested.
			if ( popupMenu != null && popupMenu.Settings.HasToolAppearance )
				popupMenu.Settings.ToolAppearance.MergeData( ref appearance, ref requestedProps );

			// After the manager's ToolAppearance, any flags still set fall through to
			// ResolvePopupAppearance with the same popup tool, so items take the popup's
			// background, border and alignment defaults. An empty flag set returns early at either
			// check.
			if ( this.MenuSettings.HasToolAppearance )
				this.MenuSettings.ToolAppearance.MergeData( ref appearance, ref requestedProps );

			// If nothing to resolve then return now
			if ( requestedProps == 0 )
				return;

			// Now resolve the standard popup menu properties
			//
			this.ResolvePopupAppearance( popupTool, ref appearance, ref requestedProps );

			// If nothing to resolve then return now
			if ( requestedProps == 0 )
				return;

			if ( ( requestedProps & AppearancePropFlags.BackColor ) != 0 &&
				!appearance.HasPropertyBeenSet( AppearancePropFlags.BackColor ))
			{
				if ( this.Style == ToolbarStyle.XP )
					appearance.BackColor = XPItemColor.MenuDroppedBackColor;
				else
				if ( this.Style == ToolbarStyle.Office2003 )
					appearance.BackColor = Office2003Colors.MenuDroppedBackColor;
				else
					appearance.BackColor = SystemColors.Control;

				requestedProps &= ~AppearancePropFlags.BackColor;
			}

			if ( ( requestedProps & AppearancePropFlags.ForeColor ) != 0 &&
				!appearance.HasPropertyBeenSet( AppearancePropFlags.ForeColor ))
			{
				appearance.ForeColor = SystemColors.MenuText;
				requestedProps &= ~AppearancePropFlags.ForeColor;
			}

			if ( ( requestedProps & AppearancePropFlags.BorderColor ) != 0 &&
				!appearance.HasPropertyBeenSet( AppearancePropFlags.BorderColor ))
			{
				if ( this.Style == ToolbarStyle.XP )
					appearance.BorderColor = XPItemColor.MenuDroppedBorder;
				else
				if ( this.Style == ToolbarStyle.Office2003 )
					appearance.BorderColor = Office2003Colors.PopupMenuBorder;
				else
					appearance.BorderColor = this.DefaultForeColor;

				requestedProps &= ~AppearancePropFlags.BorderColor;
			}

			if ( ( requestedProps & AppearancePropFlags.ImageHAlign ) != 0 &&
				!appearance.HasPropertyBeenSet( AppearancePropFlags.ImageHAlign ))
			{
				appearance.ImageHAlign = HAlign.Center;
				requestedProps &= ~AppearancePropFlags.ImageHAlign;
			}

			if ( ( requestedProps & AppearancePropFlags.ImageVAlign ) != 0 &&
				!appearance.HasPropertyBeenSet( AppearancePropFlags.ImageVAlign ))
			{
				appearance.ImageVAlign = VAlign.Middle;
				requestedProps &= ~AppearancePropFlags.ImageVAlign;
			}

			if ( ( requestedProps & AppearancePropFlags.TextHAlign ) != 0 &&
				!appearance.HasPropertyBeenSet( AppearancePropFlags.TextHAlign ))
			{
				appearance.TextHAlign = HAlign.Left;
				requestedProps &= ~AppearancePropFlags.TextHAlign;
			}

			if ( ( requestedProps & AppearancePropFlags.TextVAlign ) != 0 &&
				!appearance.HasPropertyBeenSet( AppearancePropFlags.TextVAlign ))
			{
				appearance.TextVAlign = VAlign.Middle;
				requestedProps &= ~AppearancePropFlags.TextVAlign;
			}
		}
		#endregion ResolvePopupItemAppearance

		#region ResolveSideStripAppearance

		/// <summary>
		/// Resolves the default side strip appearance of a popup menu based on the settings of this manager as well as one associated <see cref="PopupMenuTool"/> in case there are any appearance settings on it.
		/// </summary>
		/// <param name="popupMenu">The popup menu with which the side stip is associated from which defaults may be resolved. May be null.</param>
		/// <param name="appearance">AppearanceData structure which will hold the resolved properties.</param>
		/// <param name="requestedProps">AppearancePropFlags indicating the properties requested. This may be updated by this method to indicate those properties that were not resolved by the call. </param>
		public void ResolveSideStripAppearance( PopupMenuTool popupMenu, ref AppearanceData appearance, ref AppearancePropFlags requestedProps )
		{
			// Check to see if we should use the popup menu's settings
			if ( popupMenu != null && popupMenu.Settings.HasSideStripAppearance )
				popupMenu.Settings.SideStripAppearance.MergeData( ref appearance, ref requestedProps );

			// Side strip defaults follow the active item look: SystemColors.Highlight behind
			// HighlightText, with image and text centered horizontally and anchored to the bottom.
			if ( this.MenuSettings.HasSideStripAppearance )
				this.MenuSettings.SideStripAppearance.MergeData( ref appearance, ref requestedProps );

			if ( ( requestedProps & AppearancePropFlags.BackColor ) != 0 &&
				!appearance.HasPropertyBeenSet( AppearancePropFlags.BackColor ))
			{
				appearance.BackColor = SystemColors.Highlight;
				requestedProps &= ~AppearancePropFlags.BackColor;
			}

			if ( ( requestedProps & AppearancePropFlags.ForeColor ) != 0 &&
				!appearance.HasPropertyBeenSet( AppearancePropFlags.ForeColor ))
			{
				appearance.ForeColor = SystemColors.HighlightText;
				requestedProps &= ~AppearancePropFlags.ForeColor;
			}

			if ( ( requestedProps & AppearancePropFlags.ImageHAlign ) != 0 &&
				!appearance.HasPropertyBeenSet( AppearancePropFlags.ImageHAlign ))
			{
				appearance.ImageHAlign = HAlign.Center;
				requestedProps &= ~AppearancePropFlags.ImageHAlign;
			}

			if ( ( requestedProps & AppearancePropFlags.ImageVAlign ) != 0 &&
				!appearance.HasPropertyBeenSet( AppearancePropFlags.ImageVAlign ))
			{
				appearance.ImageVAlign = VAlign.Bottom;
				requestedProps &= ~AppearancePropFlags.ImageVAlign;
			}

			if ( ( requestedProps & AppearancePropFlags.TextHAlign ) != 0 &&
				!appearance.HasPropertyBeenSet( AppearancePropFlags.TextHAlign ))
			{
				appearance.TextHAlign = HAlign.Center;
				requestedProps &= ~AppearancePropFlags.TextHAlign;
			}

			if ( ( requestedProps & AppearancePropFlags.TextVAlign ) != 0 &&
				!appearance.HasPropertyBeenSet( AppearancePropFlags.TextVAlign ))
			{
				appearance.TextVAlign = VAlign.Bottom;
				requestedProps &= ~AppearancePropFlags.TextVAlign;
			}

			// Anything still requested is resolved from the popup menu itself, but only when that
			// menu is owned by a menu or a toolbar; otherwise the remaining flags stay set for the
			// caller.
			if ( requestedProps != 0 )
			{
				// Resolve the remaining properties from the popup menu itself
				if ( popupMenu != null && ( popupMenu.OwnerIsMenu || popupMenu.OwnerIsToolbar ) )
					popupMenu.ResolveAppearance( ref appearance,
						ref requestedProps,
						false,
						false );
			}
		
		}
		#endregion ResolveSideStripAppearance

		#region ResolveMenuItemCheckMarkAppearance

		/// <summary>
		/// Resolves the default menu check mark appearance of a <see cref="PopupMenuTool"/> tool or a <see cref="ButtonToolBase"/> tool.
		/// </summary>
		/// <param name="popupMenuTool">The popup tool using the menu appearance or <b>null</b> if the appearance is for an <see cref="ButtonToolBase"/></param>
		/// <param name="appearance">AppearanceData structure which will hold the resolved properties.</param>
		/// <param name="requestedProps">AppearancePropFlags indicating the properties requested. This may be updated by this method to indicate those properties that were not resolved by the call. </param>
		/// <param name="drawAsActive">True if the button is in hottrack state or is otherwise drawn as pressed.</param>
		public void ResolveMenuItemCheckMarkAppearance( PopupMenuTool popupMenuTool, ref AppearanceData appearance, ref AppearancePropFlags requestedProps, bool drawAsActive )
		{
			// With no popup tool, menuSettings stays null and only the manager-level MenuSettings
			// layers take part.
			MenuSettings menuSettings			= null;	

			if ( popupMenuTool != null )
				menuSettings			= popupMenuTool.Settings;

			// Only merge in the hot track appearances when the item is drawn
			// as active and the style is not Office2000.
			if ( drawAsActive && this.Style != ToolbarStyle.Office2000)
			{
				if ( menuSettings != null && menuSettings.HasHotTrackAppearance )
					menuSettings.HotTrackAppearance.MergeData( ref appearance, ref requestedProps );
				if ( this.MenuSettings.HasHotTrackAppearance )
					this.MenuSettings.HotTrackAppearance.MergeData( ref appearance, ref requestedProps );
			}
        
			// Second check menuSettings
			if ( menuSettings != null && menuSettings.HasPressedAppearance )
				menuSettings.PressedAppearance.MergeData( ref appearance, ref requestedProps );
			if ( this.MenuSettings.HasPressedAppearance )
				this.MenuSettings.PressedAppearance.MergeData( ref appearance, ref requestedProps );

			// The tool's PressedAppearance is merged in every state, after any hot track layers.
			// In the XP and Office2003 styles the check mark then gets a state-dependent back
			// color, no gradient and a style border, and the method returns so the classic
			// defaults below never apply.
			if ( this.IsXpOr2003Style )
			{
				if ( ( requestedProps & AppearancePropFlags.BackColor ) != 0 )
				{
					if ( this.Style == ToolbarStyle.XP )
					{
						// For example, in the XP style an active check mark uses
						// HighlightMouseOver and an inactive one uses HighlightStateToolPressed;
						// the Office2003 style switches between MenuItemCheckmarkHighlight and
						// MenuItemCheckmark.
						if ( drawAsActive )
							appearance.BackColor = XPItemColor.HighlightMouseOver;
						else
							appearance.BackColor = XPItemColor.HighlightStateToolPressed;
					}
					else
					{
						if ( drawAsActive )
							appearance.BackColor = Office2003Colors.MenuItemCheckmarkHighlight;
						else
							appearance.BackColor = Office2003Colors.MenuItemCheckmark;
					}
					requestedProps &= ~AppearancePropFlags.BackColor;
				}

				if ( ( requestedProps & AppearancePropFlags.BackGradientStyle ) != 0 )
				{
					appearance.BackGradientStyle = GradientStyle.None;
					requestedProps &= ~AppearancePropFlags.BackGradientStyle;
				}


				if ( ( requestedProps & AppearancePropFlags.BorderColor ) != 0 )
				{
					if ( this.Style == ToolbarStyle.XP )
						appearance.BorderColor = Infragistics.Shared.XPItemColor.HighlightBorder;
					else
						appearance.BorderColor = Office2003Colors.ToolBorder;

					requestedProps &= ~AppearancePropFlags.BorderColor;
				}

				// Returning here leaves BorderColor3DBase, BackColor2 and BackHatchStyle requested
				// in these styles whenever no layer set them.
				return;
			}


			// Classic styles draw the check mark on the control color, with a 3D border base of
			// the same color and no gradient.
			if ( ( requestedProps & AppearancePropFlags.BackColor ) != 0 )
			{
				appearance.BackColor = SystemColors.Control;
				requestedProps &= ~AppearancePropFlags.BackColor;
			}

			if ( ( requestedProps & AppearancePropFlags.BorderColor3DBase ) != 0 )
			{
				appearance.BorderColor3DBase = SystemColors.Control;
				requestedProps &= ~AppearancePropFlags.BorderColor3DBase;
			}

			if ( ( requestedProps & AppearancePropFlags.BackGradientStyle ) != 0 )
			{
				appearance.BackGradientStyle = GradientStyle.None;
				requestedProps &= ~AppearancePropFlags.BackGradientStyle;
			}

			// An inactive check mark gets a Percent50 hatch with white as the second color over
			// the control color; when the item is active, no hatch or second color is defaulted.
			if ( !drawAsActive )
			{
				if ( ( requestedProps & AppearancePropFlags.BackColor2 ) != 0 )
				{
					appearance.BackColor2 = Color.White;

					requestedProps &= ~AppearancePropFlags.BackColor2;
				}

				if ( ( requestedProps & AppearancePropFlags.BackHatchStyle ) != 0 )
				{
					appearance.BackHatchStyle = BackHatchStyle.Percent50;
					requestedProps &= ~AppearancePropFlags.BackHatchStyle;
				}
 
			}

		}

		#endregion ResolveMenuItemCheckMarkAppearance

		#region OnSubObjectPropChanged

		/// <summary>
		/// Method invoked when a property on a sub object has changed.
		/// </summary>
		/// <param name="propChangeInfo">PropChangeInfo object that describes the path to the object where the change occurred</param>
		protected virtual void OnSubObjectPropChanged( PropChangeInfo propChangeInfo )
		{
			// Notifications are ignored until Initialized is true, so changes made before that
			// neither dirty child elements nor raise property change events.
			if ( this.Initialized )
			{
                // Child elements are dirtied for every source, even one that matches none of the
                // branches below and raises no notification.
                this.DirtyChildElements();

				// Sources are compared by reference in a first-match chain, and each known
				// sub-object is forwarded under its own property id. Appearance holders are only
				// compared when the matching Has property reports them present, which avoids
				// touching a holder that was never created.
				if ( propChangeInfo.Source == this.toolbarSettings )
				{
					this.NotifyPropChange( PropertyIds.ToolbarSettings, propChangeInfo );
				}
				else if ( propChangeInfo.Source == this.menuSettings )
				{
					this.NotifyPropChange( PropertyIds.MenuSettings, propChangeInfo );
				}
				else if ( this.HasAppearance && propChangeInfo.Source == this.appearanceHolder.RootAppearance )
				{
					this.NotifyPropChange( PropertyIds.Appearance, propChangeInfo );
				}
				else if ( propChangeInfo.Source == this.appearances )
				{
					this.NotifyPropChange( PropertyIds.Appearances, propChangeInfo );
				}
				else if ( this.HasDockAreaAppearance && propChangeInfo.Source == this.dockAreaAppearanceHolder.RootAppearance )
				{
					this.NotifyPropChange( PropertyIds.DockAreaAppearance, propChangeInfo );
				}
				else if ( this.HasDockAreaVerticalAppearance && propChangeInfo.Source == this.dockAreaVerticalAppearanceHolder.RootAppearance )
				{
					this.NotifyPropChange( PropertyIds.DockAreaVerticalAppearance, propChangeInfo );
				}
				else if ( propChangeInfo.Source == this.toolbars )
				{
					// The Toolbars notification is raised first, and only then is any floating
					// window for the changed toolbar moved.
					this.NotifyPropChange( PropertyIds.Toolbars, propChangeInfo );

					// Move to the current location of the floating toolbar when a new
					// location is set on the stored toolbar but it doesn't create a toolbar
					// instance or associated window.
					//
					PropChangeInfo childPropChangeInfo = propChangeInfo.FindPropId( PropertyIds.FloatingLocation );
					// For example, if a stored toolbar's FloatingLocation changes while its
					// floating window is open, the first window whose Toolbar is that same
					// instance moves to the new location. If no such window exists, nothing moves.
					if ( null != childPropChangeInfo )
					{
						UltraToolbar toolbar = childPropChangeInfo.Source as UltraToolbar;
						if ( null != toolbar )
						{
							foreach ( FloatingToolbarWindowBase window in this.floatingWindows )
							{
								if ( window.Toolbar == toolbar )
								{
									window.Location = toolbar.FloatingLocation;
									break;
								}
							}
						}
					}
				}
				else if ( propChangeInfo.Source == this.tools )
				{
					 this.NotifyPropChange( PropertyIds.Tools, propChangeInfo );
				}
				else if ( propChangeInfo.Source == this.optionSets )
				{
					this.NotifyPropChange( PropertyIds.OptionSets, propChangeInfo );
				}
				else if ( propChangeInfo.Source == this.mergedTools )
				{
					this.NotifyPropChange( PropertyIds.MergedTools, propChangeInfo );
				}
			}
		}

		/// <summary>
		/// The SubObjectPropChangeEventHandler that this manager will use to be notified of changes to the properties of its sub objects
		/// </summary>
		protected Infragistics.Shared.SubObjectPropChangeEventHandler SubObjectPropChangeHandler
		{
			get
			{
				// The delegate is created on first access and then reused for every later access
				// of this property.
				if ( this.subObjectPropChangeHandler == null )
				{
					this.subObjectPropChangeHandler = new Infragistics.Shared.SubObjectPropChangeEventHandler( this.OnSubObjectPropChanged );
				}

				return this.subObjectPropChangeHandler;
			}
		}
		#endregion OnSubObjectPropChanged

		#region ChildToolbarPropChangeHandler

        /// <summary>
		/// The SubObjectPropChangeEventHandler that this manager will use to be notified of changes to the properties of stored child toolbars
		/// </summary>
		protected internal Infragistics.Shared.SubObjectPropChangeEventHandler ChildToolbarPropChangeHandler
		{
			get
			{
				// The delegate is created on first access and cached the same way as the
				// sub-object handler, so every caller receives one shared instance.
				if ( this.childToolbarPropChangeHandler == null )
				{
					this.childToolbarPropChangeHandler = new Infragistics.Shared.SubObjectPropChangeEventHandler( this.OnChildToolbarPropChanged );
				}

				return this.childToolbarPropChangeHandler;
			}
		}

        /// <summary>
        /// Method invoked when a property on a stored ultratoolbar has changed.
        /// </summary>
        /// <param name="propChangeInfo">PropChangeInfo object that describes the path to the object where the change occurred</param>
        protected internal virtual void OnChildToolbarPropChanged(PropChangeInfo propChangeInfo)
        {
            // As with sub-object changes, nothing is copied until Initialized is true.
            if (this.Initialized)
            {
                // Only exact UltraToolbar instances pass this type comparison; a subclass of
                // UltraToolbar is ignored.
                if (propChangeInfo.Source.GetType() == typeof(UltraToolbar))
                {
                    UltraToolbar toolbar = propChangeInfo.Source as UltraToolbar;

                    if (toolbar != null)
                    {
                        // check to see if this toolbar is one of the child toolbars stored
                        // in the store manager.
                        //
                        int storeIndex = this.Toolbars.IndexOf(toolbar.Key);

                        // Make sure we have a valid toolbar and that it's
                        // currently using the ToolBarsMerge MDI Store
                        //
                        if (storeIndex >= 0 && this.Toolbars[storeIndex].IsMdiMergeToolbar)
                        {
                            // The stored toolbar is looked up by key, and changed layout, text and
                            // visibility values are copied onto it only when it is an MDI merge
                            // toolbar. Floating location, size and visibility go through the
                            // Internal setters rather than the public properties, and any property
                            // id not listed is ignored.
                            switch ((PropertyIds)propChangeInfo.PropId)
                            {
                                // stored child Toolbars are no longer required to record values
                                // for these properties
                                //
                                case PropertyIds.ToolTipText:
                                case PropertyIds.IsMainMenuBar:
                                    break;

                                case PropertyIds.DockedColumn:
                                    this.Toolbars[storeIndex].DockedColumn = toolbar.DockedColumn;
                                    break;

                                case PropertyIds.DockedPosition:
                                    this.Toolbars[storeIndex].DockedPosition = toolbar.DockedPosition;
                                    break;

                                case PropertyIds.DockedRow:
                                    this.Toolbars[storeIndex].DockedRow = toolbar.DockedRow;
                                    break;

                                case PropertyIds.FloatingLocation:
                                    this.Toolbars[storeIndex].InternalSetFloatingLocation(toolbar.FloatingLocation);
                                    break;

                                case PropertyIds.FloatingSize:
                                    this.Toolbars[storeIndex].InternalSetFloatingSize(toolbar.FloatingSize);
                                    break;

                                case PropertyIds.ShowInToolbarList:
                                    this.Toolbars[storeIndex].ShowInToolbarList = toolbar.ShowInToolbarList;
                                    break;

                                case PropertyIds.Text:
                                    this.Toolbars[storeIndex].Text = toolbar.Text;
                                    break;

                                case PropertyIds.Visible:
                                    this.Toolbars[storeIndex].InternalSetVisible(toolbar.Visible, false);
                                    break;

                                default:
                                    break;
                            }
                        }
                    }
                }
            }
        }
		#endregion ChildToolbarPropChangeHandler

        #region IToolsCollectionOwner Members

        /// <summary>
        /// Both owner members return the manager itself, which owns its tool collections directly.
        /// </summary>
        UltraToolbarsManager IToolsCollectionOwner.ToolbarsManager
        {
            get
            {
                return this;
            }
        }

        object IToolsCollectionOwner.Object
        {
            get 
            {
                return this;
            }
        }

        void IToolsCollectionOwner.OnToolRemovedFromCollection(
            ToolBase tool,
            ToolsCollectionBase toolsCollection)
        {
            // Removing a state button tool also removes it from the option set named by its
            // OptionSetKey; an empty key, or a key with no matching option set, does nothing.
            StateButtonTool stateButtonTool = tool as StateButtonTool;

            // Remove the state button tool from all option sets it is associated with.
            if (stateButtonTool != null &&
                stateButtonTool.OptionSetKey != string.Empty &&
                this.OptionSets.Exists(stateButtonTool.OptionSetKey))
            {
                OptionSet optionSet = this.OptionSets[stateButtonTool.OptionSetKey];
                optionSet.Tools.Remove(stateButtonTool);
            }
        }

        /// <summary>
        /// Every collection this manager owns requires a non-empty key.
        /// </summary>
        bool IToolsCollectionOwner.AllowEmptyKeysInCollection(ToolsCollectionBase toolsCollection)
        {
            return false;
        }

        bool IToolsCollectionOwner.AllowDuplicateKeysInCollection(ToolsCollectionBase toolsCollection)
        {
            // These are exact type checks. Root tools must have unique keys, and merged tools may
            // repeat keys, so two merged entries can share one key. Any other collection type,
            // including subclasses of these two, disallows duplicates.
            if (toolsCollection.GetType() == typeof(RootToolsCollection))
                return false;
            else if (toolsCollection.GetType() == typeof(MergedToolsCollection))
                return true;

            return false;
        }

        /// <summary>
        /// Tools are stored as the instances passed in; none of the owned collections clones a tool
        /// on add.
        /// </summary>
        bool IToolsCollectionOwner.CloneToolsWhenAddedToCollection(ToolsCollectionBase toolsCollection)
        {
            return false;
        }

        /// <summary>
        /// Only the root tools collection can be changed; merged collections and every other
        /// collection type report read-only.
        /// </summary>
        bool IToolsCollectionOwner.CollectionIsReadOnly(ToolsCollectionBase toolsCollection)
        {
            if (toolsCollection.GetType() == typeof(RootToolsCollection))
                return false;

            return true;
        }

        /// <summary>
        /// Adding a tool needs no extra work; only removal has a side effect, on option sets.
        /// </summary>
        void IToolsCollectionOwner.OnToolAddedToCollection(
            ToolBase tool,
            ToolsCollectionBase toolsCollection)
        {

        }

		#endregion IToolsCollectionOwner Members
        
		#region IImageListProvider Members
		
		System.Windows.Forms.ImageList IImageListProvider.ImageList
		{
			get 
			{
				// The small image list wins whenever it holds at least one image; otherwise the
				// large list is returned. For example, an empty small list with a filled large
				// list yields the large list.
				if ( this.imageListSmall != null && this.imageListSmall.Images.Count > 0 )
					return this.imageListSmall;
					
				return this.imageListLarge;
			}
		}
		#endregion // IImageListProvider Members
    }
}

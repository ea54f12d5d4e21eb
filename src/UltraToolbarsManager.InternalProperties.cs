/*
 * Holds the toolbars manager's property layer: the public Tools collection and two large-image
 * switches with their designer Reset/ShouldSerialize pairs, plus many internal and private
 * accessors that the rest of the manager reads. Most accessors create their object on first read
 * and store it in a field, so later reads return the same editor, timer, cursor, metrics object or
 * list. UseLargeImagesOnMenuResolved, UseLargeImagesOnToolbarResolved, PopupManager,
 * ToolBeingEdited and ToolbarWithCapture hand off to the MDI parent manager when this manager is
 * linked to one, so a merged child form shares the parent's state. Flags feed into each other:
 * HideNonRecentlyUsedItems and SystemMenu read Customizing, and ToolWithFocus only reports the
 * active tool while a toolbar holds capture.
 */
using System;
using System.ComponentModel;
using Infragistics.Shared;

namespace Infragistics.Win.UltraWinToolbars
{
    public partial class UltraToolbarsManager : UltraComponentControlManagerBase, Infragistics.Shared.IUltraLicensedComponent, IToolsCollectionOwner, System.ComponentModel.ISupportInitialize, System.ComponentModel.IExtenderProvider, System.Windows.Forms.IMessageFilter, IImageListProvider
    {
        #region Properties

        #region Tools

        /// <summary>
        /// Returns the collection of tools.
        /// </summary>
        [LocalizedDescription("LD_UltraToolbarsManager_P_Tools")]
        [LocalizedCategory("LC_Data")]
        [DesignerSerializationVisibility( DesignerSerializationVisibility.Content )]
        public RootToolsCollection Tools
        {
            // Creates the collection on first read with this manager as owner and hooks
            // SubObjectPropChanged only at that moment, so property changes inside the tools reach
            // SubObjectPropChangeHandler and the handler is never attached twice.
            get
            {
                if ( this.tools == null )
                {
					
                    this.tools = new RootToolsCollection( this );
					
                    this.tools.SubObjectPropChanged  += this.SubObjectPropChangeHandler;						
                }

                return this.tools; 
            }
        }
		

        /// <summary>
        /// Follows the designer ShouldSerialize convention and reads the field rather than the
        /// Tools property, so asking whether to serialize never creates an empty collection as a
        /// side effect.
        /// </summary>
        [EditorBrowsable( EditorBrowsableState.Never )]
        protected bool ShouldSerializeTools( )
        {
            // Serialization is wanted only when the collection exists and holds at least one tool;
            // a missing or empty collection returns false.
            if ( null != this.tools && this.tools.Count > 0 )
                return true;
			
            return false;
        }
		
        /// <summary>
        /// Resets Tools to its default value.
        /// </summary>
        [EditorBrowsable( EditorBrowsableState.Never )]
        public virtual void ResetTools( )
        {
            // If we are at design time and we have inherited the tools from an inherited base form,
            // then only remove the tools that we added to this manager and not the ones that were
            // deserialized as a result of being inherited.
            //
            if ( null != this.tools )
            {
                // At design time, when tools came from an inherited base form, only the tools
                // added on this form are removed and the inherited ones stay; otherwise the whole
                // collection is cleared.
                if ( this.DesignMode && this.hasInheritedTools )
                {
                    for ( int i = 0; i < this.tools.Count; i++ )
                        if ( !this.tools[i].Inherited )
                        {
                            // Removing shifts the later tools down one slot, so the index is
                            // stepped back to examine the tool that now occupies slot i. For tools
                            // [A inherited, B, C] the loop removes B at 1, steps back to 0, then
                            // sees C at 1 and removes it, leaving [A].
                            this.tools.RemoveAt( i );
                            i--;
                        }
                }
                else
                    this.tools.Clear( );
            }
        }
		

        #endregion //Tools

        #region UseLargeImagesOnMenu

        /// <summary>
        /// Returns or sets a value that indicates if large images are displayed for menu commands. The default is False.
        /// </summary>
        /// <remarks><p class="body">When this property is set to True, larger versions of tool images will be displayed in menus.</p></remarks>
        [LocalizedDescription("LD_UltraToolbarsManager_P_UseLargeImagesOnMenu")]
        [LocalizedCategory("LC_Behavior")]
        public bool UseLargeImagesOnMenu
        {
            get	
            { return this.useLargeImagesOnMenu; }
			
            // Assigning the current value does nothing: the cache is not cleared and no change
            // notification is raised.
            set	
            { 
                if ( value != this.useLargeImagesOnMenu )
                {
                    this.useLargeImagesOnMenu = value;

                    // The bitmap cache is emptied before NotifyPropChange runs, so any handler
                    // that reacts to the notification already sees an empty cache.
                    this.ClearBitmapCache( );

                    this.NotifyPropChange( PropertyIds.UseLargeImagesOnMenu );
                }
            }
        }
		

        /// <summary>
        /// Resets UseLargeImagesOnMenu to its default value.
        /// </summary>
        [EditorBrowsable( EditorBrowsableState.Advanced )]
        public void ResetUseLargeImagesOnMenu()
        {
            // Goes through the property setter, so a reset that actually changes the value also
            // clears the bitmap cache and raises the change notification.
            this.UseLargeImagesOnMenu = false;
        }
        #endregion //UseLargeImagesOnMenu

        #region UseLargeImagesOnToolbar

        /// <summary>
        /// Returns or sets a value that indicates if large images are displayed for toolbar commands. The default is False.
        /// </summary>
        /// <remarks><p class="body">When this property is set to True, larger versions of tool images will be displayed on toolbars.</p></remarks>
        [LocalizedDescription("LD_UltraToolbarsManager_P_UseLargeImagesOnToolbar")]
        [LocalizedCategory("LC_Behavior")]
        public bool UseLargeImagesOnToolbar
        {
            get	
            {
                return this.useLargeImagesOnToolbar; 
            }
			
            set	
            { 
                // Same pattern as UseLargeImagesOnMenu: only a real change clears the bitmap cache
                // and then notifies listeners.
                if ( value != this.useLargeImagesOnToolbar )
                {
                    this.useLargeImagesOnToolbar = value;

                    this.ClearBitmapCache( );

                    this.NotifyPropChange( PropertyIds.UseLargeImagesOnToolbar );
                }
            }
        }
		

        /// <summary>
        /// Resets UseLargeImagesOnToolbar to its default value.
        /// </summary>
        [EditorBrowsable( EditorBrowsableState.Advanced )]
        public void ResetUseLargeImagesOnToolbar()
        {
            // Routed through the setter for the same side effects as assigning false directly.
            this.UseLargeImagesOnToolbar = false;
        }
        #endregion //UseLargeImagesOnToolbar

        #region ShowBuiltInToolTypesInCustomizer

        /// <summary>
        /// Always true here; being virtual, a derived manager can override it to hide the built-in
        /// tool types in the customizer.
        /// </summary>
        protected internal virtual bool ShowBuiltInToolTypesInCustomizer
        {
            get { return true; }
        }

        #endregion //ShowBuiltInToolTypesInCustomizer

        #region Internal Properties

        #region ActiveMdiChildForm

        /// <summary>
        /// Yields a child only when the docking container is a Form; any other container type, or
        /// no active MDI child, gives null.
        /// </summary>
        internal System.Windows.Forms.Form ActiveMdiChildForm
        {
            get
            {
                System.Windows.Forms.Form parent = this.DockWithinContainer as System.Windows.Forms.Form;

                return null == parent ? null : parent.ActiveMdiChild;
            }
        }

        #endregion //ActiveMdiChildForm

        #region AllowToolbarCaptureRelease

        /// <summary>
        /// Plain flag that ToolbarWithCapture's setter checks before letting capture be released to
        /// null.
        /// </summary>
        internal bool AllowToolbarCaptureRelease
        {
            get { return this.allowToolbarCaptureRelease; }
            set { this.allowToolbarCaptureRelease = value; }
        }

        #endregion //AllowToolbarCaptureRelease

        #region CheckMarkBitmap

        /// <summary>
        /// Fetched by cached-bitmap index through GetCachedBitmap instead of being drawn on each
        /// read.
        /// </summary>
        internal System.Drawing.Image CheckMarkBitmap
        {
            get { return this.GetCachedBitmap( CachedBitmapIndex.CheckMark ); }
        }
		
        #endregion //CheckMarkBitmap

        #region CheckMarkElementSize

        /// <summary>
        /// A fixed size; a new Size value is built on each read.
        /// </summary>
        internal System.Drawing.Size CheckMarkElementSize
        {
            get{ return new System.Drawing.Size( 21, 20 ); }
        }
        #endregion //CheckMarkElementSize

        #region CloseWindowBitmap

        internal System.Drawing.Image CloseWindowBitmap
        {
            get { return this.GetCachedBitmap( CachedBitmapIndex.CloseWindow ); }
        }
		
        #endregion //CloseWindowBitmap

        #region CloseWindowTooltip

        /// <summary>
        /// The close-window tooltip comes from a static cache on SystemActionTool that every
        /// manager shares; once it holds a value, the system menu is never read again.
        /// </summary>
        internal string CloseWindowTooltip
        {
            get
            {
                string val = Infragistics.Win.UltraWinToolbars.SystemActionTool.CachedCloseWindowTooltip;
                if ( null != val )
                    return val;

                try
                {
                    // Reading the native system menu is an unmanaged call, so unmanaged-code
                    // permission is asserted first.
                    new System.Security.Permissions.SecurityPermission( System.Security.Permissions.SecurityPermissionFlag.UnmanagedCode ).Assert( );

                    // The system menu handle is read from the form hosting this manager; passing
                    // false requests the existing menu without resetting it.
                    System.IntPtr hSysMenu = Infragistics.Win.UltraWinToolbars.NativeWindowMethods.GetSystemMenuApi( this.FindForm( ).Handle, false );
                    if ( hSysMenu != System.IntPtr.Zero )
                    {
                        // A SystemMenuTool is built on the first toolbar and populated from the
                        // native menu. The result is then read back from the shared cache, so this
                        // getter returns non-null only if populating the menu stored a value
                        // there.
                        SystemMenuTool systemMenu = new SystemMenuTool( this.Toolbars[0], hSysMenu );
                        systemMenu.PopuplateMenu( false );
                    }
                }
                catch ( System.Exception ) { }

                // Any exception above is swallowed, such as no hosting form or no toolbars, and
                // whatever the cache holds is returned, which can still be null.
                return SystemActionTool.CachedCloseWindowTooltip;
            }
        }

        #endregion // CloseWindowTooltip

        #region ComboEditor

        internal EditorWithCombo ComboEditor
        {
            get
            { 
                // The combo editor is created once and its events are hooked only at creation, so
                // handlers are not added twice.
                if ( null == this.editorWithCombo )
                {
                    this.editorWithCombo = new EditorWithCombo();
                    this.HookEditorEvents( this.editorWithCombo );
                }

                return this.editorWithCombo; 
            }
        }
        #endregion //ComboEditor

        #region CurrentPopupControl

        internal PopupControlBase CurrentPopupControl
        {
            get
            {
                // Treats PopupControls as a stack whose newest popup is the last entry. It returns
                // null when the list was never created or is empty, and also when the last entry
                // is not a PopupControlBase.
                if ( null == this.popupControls || this.popupControls.Count < 1 )
                    return null;

                return this.popupControls[ this.popupControls.Count - 1 ] as PopupControlBase;
            }
        }

        #endregion //CurrentPopupControl

        #region CustomizeDialog

        internal CustomizeDialog CustomizeDialog
        {
            get
            {
                // Returns the field directly; null whenever no customize dialog is attached to
                // this manager.
                return this.customizeDialog;
            }
        }

        #endregion //CustomizeDialog

        #region CustomizeDialogHasCapture

        internal bool CustomizeDialogHasCapture
        {
            get
            {
                return this.customizeDialogHasCapture;
            }
        }

        #endregion //CustomizeDialogHasCapture

        #region ToolDragPointInfo

        internal ToolDragPointInfo ToolDragPointInfo
        {
            get
            {
                // Created on first read and kept for the life of the manager.
                if ( null == this.toolDragPointInfo )
                    this.toolDragPointInfo = new ToolDragPointInfo();

                return this.toolDragPointInfo;
            }
        }

        #endregion //ToolDragPointInfo

        #region CustomizeToolCopyCursor

        internal System.Windows.Forms.Cursor CustomizeToolCopyCursor
        {
            get
            {
                if ( this.customizeToolCopyCursor == null )
                {
                    System.Type type = typeof(UltraToolbarsManager);
                    // The cursor is loaded from an assembly manifest resource whose name is scoped
                    // by the namespace of UltraToolbarsManager.
                    System.IO.Stream resourceStream = type.Module.Assembly.GetManifestResourceStream( type, "CustomizeToolCopy.cur" );

                    // If the resource is missing the field stays null, this getter returns null,
                    // and the lookup is tried again on the next read.
                    if ( resourceStream != null )
                    {
                        this.customizeToolCopyCursor = new System.Windows.Forms.Cursor( resourceStream );

                        // The stream is closed as soon as the Cursor has been built from it; the
                        // Cursor is cached, the stream is not.
                        resourceStream.Close();						
                    }
                }

                return this.customizeToolCopyCursor;
            }
        }

        #endregion //CustomizeToolCopyCursor

        #region CustomizeToolMoveCursor

        internal System.Windows.Forms.Cursor CustomizeToolMoveCursor
        {
            get
            {
                if ( this.customizeToolMoveCursor == null )
                {
                    System.Type type = typeof(UltraToolbarsManager);
                    // Same lazy resource load as the copy cursor, using the move cursor resource;
                    // the result is cached after the first successful load.
                    System.IO.Stream resourceStream = type.Module.Assembly.GetManifestResourceStream( type, "CustomizeToolMove.cur" );

                    if ( resourceStream != null )
                    {
                        this.customizeToolMoveCursor = new System.Windows.Forms.Cursor( resourceStream );

                        resourceStream.Close();						
                    }
                }

                return this.customizeToolMoveCursor;
            }
        }

        #endregion //CustomizeToolMoveCursor

        #region CustomizeToolNoDropCursor

        internal System.Windows.Forms.Cursor CustomizeToolNoDropCursor
        {
            get
            {
                if ( this.customizeToolNoDropCursor == null )
                {
                    System.Type type = typeof(UltraToolbarsManager);
                    // Loads the no-drop cursor the same way; null is returned while the resource
                    // cannot be found.
                    System.IO.Stream resourceStream = type.Module.Assembly.GetManifestResourceStream( type, "CustomizeToolNoDrop.cur" );

                    if ( resourceStream != null )
                    {
                        this.customizeToolNoDropCursor = new System.Windows.Forms.Cursor( resourceStream );

                        resourceStream.Close();						
                    }
                }

                return this.customizeToolNoDropCursor;
            }
        }

        #endregion //CustomizeToolNoDropCursor

        #region CustomizeToolResizeCursorEW
        internal System.Windows.Forms.Cursor CustomizeToolResizeCursorEW
        {
            get
            {
                if ( this.customizeToolResizeCursorEW == null )
                {
                    System.Type type = typeof(UltraToolbarsManager);
                    // East-west resize cursor, loaded once from its embedded resource and then
                    // reused.
                    System.IO.Stream resourceStream = type.Module.Assembly.GetManifestResourceStream( type, "CustomizeToolResizeEW.cur" );

                    if ( resourceStream != null )
                    {
                        this.customizeToolResizeCursorEW = new System.Windows.Forms.Cursor( resourceStream );

                        resourceStream.Close();						
                    }
                }

                return this.customizeToolResizeCursorEW;
            }
        }
        #endregion //CustomizeToolResizeCursorEW

        #region CustomizeToolResizeCursorNS
		
        internal System.Windows.Forms.Cursor CustomizeToolResizeCursorNS
        {
            get
            {
                if ( this.customizeToolResizeCursorNS == null )
                {
                    System.Type type = typeof(UltraToolbarsManager);
                    // North-south resize cursor, same lazy load and cache as the other customize
                    // cursors.
                    System.IO.Stream resourceStream = type.Module.Assembly.GetManifestResourceStream( type, "CustomizeToolResizeNS.cur" );

                    if ( resourceStream != null )
                    {
                        this.customizeToolResizeCursorNS = new System.Windows.Forms.Cursor( resourceStream );

                        resourceStream.Close();						
                    }
                }

                return this.customizeToolResizeCursorNS;
            }
        }
		
        #endregion //CustomizeToolResizeCursorNS

        #region Customizing

        /// <summary>
        /// Gets a value that determines whether the manager is currently in customization mode.
        /// </summary>
        internal bool Customizing
        {
            get 
            {
                return this.customizing;
            }
            // Besides storing the flag, this value makes HideNonRecentlyUsedItems read false and
            // makes SystemMenu return null while it is true.
            set
            {
                this.customizing = value;
            }
        }
		
        #endregion //Customizing

        #region DefaultBackColor

        internal System.Drawing.Color DefaultBackColor
        {
            get
            {			
                // Uses the docking container's colors when a container is set and otherwise falls
                // back to the system control background color.
                return null != this.dockWithinContainer ? this.dockWithinContainer.BackColor : System.Drawing.SystemColors.Control ; 
            }
        }
        #endregion //DefaultBackColor

        #region DefaultForeColor

        internal System.Drawing.Color DefaultForeColor
        {
            get
            {			
                // Same fallback rule as DefaultBackColor, using the container's ForeColor or the
                // system control text color.
                return null != this.dockWithinContainer ? this.dockWithinContainer.ForeColor : System.Drawing.SystemColors.ControlText; 
            }
        }
        #endregion //DefaultForeColor

        #region DefaultToolBarPadding

        internal int DefaultToolBarPadding
        {
            get
            {
                // Office2000 and Office2003 give 1; OfficeXP and any other style give 0.
                switch ( this.Style )
                {
                    case ToolbarStyle.Office2000: return 1;
                    case ToolbarStyle.OfficeXP: return 0;
                    case ToolbarStyle.Office2003: return 1;
                    default: return 0;
                }
            }
        }
        #endregion //DefaultToolBarPadding

        #region DesignerHost

        internal System.ComponentModel.Design.IDesignerHost DesignerHost
        {
            get
            {
                // Obtained from GetService; the result is null whenever no designer host service
                // is available.
                return this.GetService( typeof(System.ComponentModel.Design.IDesignerHost ) ) as System.ComponentModel.Design.IDesignerHost;
            }
        }
        #endregion //DesignerHost

        #region DesignerEventService

        internal System.ComponentModel.Design.IDesignerEventService DesignerEventService
        {
            get
            {
                // Same service lookup as DesignerHost, for the designer event service; null when
                // unavailable.
                return this.GetService( typeof( System.ComponentModel.Design.IDesignerEventService ) ) as System.ComponentModel.Design.IDesignerEventService;
            }
        }
        #endregion //DesignerEventService

        #region DropdownCloseupManager

        internal DropdownCloseupManager DropdownCloseupManager
        {
            get
            {
                // Created on first read with this manager passed in, then reused.
                if ( null == this.dropdownCloseupManager )
                    this.dropdownCloseupManager = new DropdownCloseupManager( this );

                return this.dropdownCloseupManager; 
            }
        }

        #endregion //DropdownCloseupManager

        #region EmbeddableEditorOwner

        internal Infragistics.Win.EmbeddableEditorOwnerBase EmbeddableEditorOwner
        {
            get
            {
                // Exposed as the base owner type, while the instance stored in the field is an
                // EditorOwner built around this manager.
                if ( null == this.editorOwner )
                    this.editorOwner = new EditorOwner( this );

                return this.editorOwner;
            }
        }
        #endregion //EmbeddableEditorOwner

        #region FloatingToolbarCaptionHeight

        internal int FloatingToolbarCaptionHeight
        {
            get
            {			
                // The caption font's text height is measured only while the stored height is below
                // 1 and is then kept. The sample "Wy" spans both a tall capital and a descender.
                if ( this.floatingCaptionFontTextHeight < 1 )
                {
                    System.Drawing.Size textSize = this.MeasureString( new Infragistics.Win.AppearanceData(), FloatingCaptionFont, "Wy" );
                    this.floatingCaptionFontTextHeight = textSize.Height;
                }

                int captionHeight = this.floatingCaptionFontTextHeight;
			
                // Adds 4 pixels in OfficeXP and Office2003 styles and 1 in other styles. With a
                // measured text height of 13 the caption is 17 in XP or 2003 and 14 in Office2000.
                if ( this.IsXpOr2003Style )
                    captionHeight += 4;
                else
                    captionHeight++;

                return captionHeight;
            }
        }
		
        #endregion //FloatingToolbarCaptionHeight

        #region FloatingToolbarCloseButtonBitmap

        internal System.Drawing.Image FloatingToolbarCloseButtonBitmap
        {
            // Uses the same cached-bitmap index as CloseWindowBitmap, so both accessors return the
            // same image.
            get { return this.GetCachedBitmap( CachedBitmapIndex.CloseWindow ); }
        }
		
        #endregion //FloatingToolbarCloseButtonBitmap

        #region FloatingToolbarFadeTimer

        internal System.Windows.Forms.Timer FloatingToolbarFadeTimer
        {
            get
            {
                if ( null == this.floatingToolbarFadeTimer )
                {
                    // The timer is created disabled, with its Tick routed to
                    // OnFloatingToolbarFadeTimer, so it does nothing until a caller enables it.
                    this.floatingToolbarFadeTimer = Infragistics.Win.Utilities.CreateTimer();
                    this.floatingToolbarFadeTimer.Tick += new System.EventHandler(this.OnFloatingToolbarFadeTimer);
                    this.floatingToolbarFadeTimer.Enabled = false;
                }

                // The interval is reset on every read, so a changed fade delay takes effect the
                // next time the timer is fetched, and it is clamped to at least 250 ms. A delay of
                // 100 gives 250; a delay of 400 gives 400.
                this.floatingToolbarFadeTimer.Interval = Math.Max( 250, this.floatingToolbarFadeDelay );

                return this.floatingToolbarFadeTimer;
            }
        }
		
        #endregion //FloatingToolbarFadeTimer

        #region FloatingWindowBeingDragged

        internal FloatingToolbarWindowBase FloatingWindowBeingDragged
        {
            get
            {
                return this.floatingWindowBeingDragged;
            }
        }
        #endregion //FloatingWindowBeingDragged

        #region FloatingWindows

        internal System.Collections.ArrayList FloatingWindows
        {
            get
            {
                // Created on first read with an initial capacity of 10; the capacity is only a
                // starting size and does not limit the list.
                if ( null == this.floatingWindows )
                    this.floatingWindows = new System.Collections.ArrayList( 10 );

                return this.floatingWindows;
            }
        }
        #endregion //FloatingWindows

        #region FontEditor

        internal FontNameEditor FontEditor
        {
            get
            { 
                if ( null == this.fontEditor )
                {
                    this.fontEditor = new FontNameEditor();
                    this.HookEditorEvents( this.fontEditor );

                    // The font-name display setting is copied only when the editor is created;
                    // changes made to ShowFontNamesInFont later are not copied here.
                    this.fontEditor.ShowFontNamesInFont = this.ShowFontNamesInFont;
                }

                return this.fontEditor; 
            }
        }
        #endregion //FontEditor

        #region FormMainMenu

        internal System.Windows.Forms.MainMenu FormMainMenu
        {
            get
            {
                try
                {
                    // Scans the components of this manager's container and returns the first
                    // MainMenu found, or null if there is none.
                    foreach ( System.ComponentModel.IComponent component in this.Container.Components )
                    {
                        System.Windows.Forms.MainMenu mainMenu = component as System.Windows.Forms.MainMenu;

                        if ( null != mainMenu )
                            return mainMenu;
                    }
                }
                catch ( Exception )
                {
                    // Any exception during the scan, for example when there is no container, gives
                    // null rather than propagating.
                    return null;
                }

                return null;
            }
        }
		
        #endregion //FormMainMenu

        #region FormToolbarControls

        internal System.Windows.Forms.ToolBar[] FormToolbarControls
        {
            get
            {
                try
                {
                    // Without a hosting form there is nothing to search, so null is returned.
                    System.Windows.Forms.Form form = this.FindForm();

                    if (form == null)
                        return null;

                    System.Collections.ArrayList list = new System.Collections.ArrayList( 5 );

                    // GetToolbarControls fills the list from the form's controls; the result is
                    // null when it adds nothing.
                    this.GetToolbarControls( list, form.Controls );

                    // ArrayList.ToArray with a type throws InvalidCastException if any entry is
                    // not a ToolBar; that exception is caught below and also gives null.
                    if ( 0 < list.Count )
                        return list.ToArray( typeof(System.Windows.Forms.ToolBar) ) as System.Windows.Forms.ToolBar[];
                }
                catch ( Exception )
                {
                    return null;
                }

                return null;
            }
        }
        #endregion //FormToolbarControls

        #region HideNonRecentlyUsedItems

        /// <summary>
        /// Returns or sets a value that determines if menus are currently showing short version.
        /// </summary>
        /// <seealso cref="AlwaysShowFullMenus"/>
        internal bool HideNonRecentlyUsedItems
        {
            get 
            {
                // Menus show every item while AlwaysShowFullMenus is set or customization is
                // running, whatever the stored flag says.
                if ( this.AlwaysShowFullMenus || this.Customizing )
                    return false;

                return this.hideNonRecentlyUsedItems;
            }
            set 
            {
                // The setter stores the value even while the getter is forced to false, so the
                // stored value applies again once both overriding conditions clear.
                this.hideNonRecentlyUsedItems = value;
            }
        }
        #endregion //HideNonRecentlyUsedItems

        #region HideToolbarsResolved

        internal bool HideToolbarsResolved
        {
            get
            {
                // At design time the HideToolbars setting is returned directly, without any MDI
                // checks.
                if ( this.DesignMode )
                    return this.HideToolbars;

                // Only applicable to MDI forms.
                System.Windows.Forms.Form form = this.FindForm();

                // At run time the answer is true only when this manager docks inside the form
                // itself, that form is an MDI child, a parent manager exists, and the two are
                // merged; every other case gives false.
                if ( null != form && form == this.DockWithinContainer )
                    return null != form.MdiParent
                        && null != this.MdiParentManager
                        && this.IsMdiMerged;
                else
                    return false;
            }
        }
		
        #endregion //HideToolbarsResolved

        #region ImmediateToolTipDisplayMode

        internal bool ImmediateToolTipDisplayMode
        {
            get 
            {
                return this.immediateToolTipDisplayMode;
            }
            set 
            {
                // Turning the mode off does not change the field here; it only starts the delay
                // timer at 10 ms, whose Tick goes to ToolTipDisplayModeDelayTimerExpired. Until
                // something else changes the field, the getter keeps reporting the old value.
                if ( value == false )
                {
                    this.ToolTipDisplayModeDelayTimer.Interval = 10;
                    this.ToolTipDisplayModeDelayTimer.Enabled = true;
                }
                else
                {
                    // Turning the mode on takes effect at once and shows the active tool's tooltip
                    // straight away, except when that tool is a PopupMenuTool.
                    this.immediateToolTipDisplayMode = value;

                    if ( null != this.ActiveTool && !( this.ActiveTool is PopupMenuTool ) )
                        this.ActiveTool.DisplayToolTip();
                }
            }
        }
        #endregion //ImmediateToolTipDisplayMode

        #region Initialized

        internal bool Initialized
        {
            // Always the inverse of the initializing field read by Initializing.
            get {return ! this.initializing;}
        }
		
        #endregion //Initialized

        #region Initializing

        internal bool Initializing
        {
            get {return this.initializing;}
        }
		
        #endregion //Initializing

        #region IsInherited

        internal bool IsInherited
        {
            get
            {
                // The designer inheritance service is only obtainable through GetService; without
                // it, which is the usual case outside a designer, the result is false.
                System.ComponentModel.Design.IInheritanceService service = this.GetService( typeof( System.ComponentModel.Design.IInheritanceService ) ) as System.ComponentModel.Design.IInheritanceService;				

                if ( service != null )
                {
                    System.ComponentModel.InheritanceAttribute attribute = service.GetInheritanceAttribute( this );

                    // Only an exact match with InheritanceAttribute.Inherited counts;
                    // InheritanceAttribute.Equals compares inheritance levels, so a read-only
                    // inherited component gives false.
                    if ( attribute != null
                        && attribute.Equals( System.ComponentModel.InheritanceAttribute.Inherited ) )
                        return true;
                        
                }
					

                return false;
            }
        }
        #endregion //IsInherited

        #region IsMdiMerged

        internal bool IsMdiMerged
        {
            get
            {
                // Either link counts: a manager is merged both when it is a child linked to a
                // parent manager and when it is a parent with an active child manager.
                if ( this.mdiParentManager != null || this.activeMdiChildManager != null )
                    return true;

                return false;
            }
        }
        #endregion //IsMdiMerged

        #region IsTabbedMdi

        internal bool IsTabbedMdi
        {
            get
            {
                // A merged child reports whatever its parent manager reports.
                if ( null != this.mdiParentManager )
                    return this.mdiParentManager.IsTabbedMdi;

                System.Windows.Forms.Form form = this.FindForm( );

                // Otherwise the hosting form must be an MDI container and have a tabbed MDI
                // manager that is enabled; any missing piece gives false.
                if ( null == form || !form.IsMdiContainer )
                    return false;

                Infragistics.Win.UltraWinTabs.ITabbedMdiManager tabbedMdiManager = 
                    Infragistics.Win.UltraWinTabs.MdiParentManager.GetTabbedMdiManager( form );

                return null != tabbedMdiManager && tabbedMdiManager.Enabled;
            }
        }
        #endregion //IsTabbedMdi

        #region IsXpOr2003Style

        internal bool IsXpOr2003Style
        {
            get
            {
                // True for exactly the OfficeXP and Office2003 styles; Office2000 and any other
                // style give false.
                return Infragistics.Win.UltraWinToolbars.ToolbarStyle.OfficeXP == this.Style || Infragistics.Win.UltraWinToolbars.ToolbarStyle.Office2003 == this.Style;
            }
        }
        #endregion //IsXpOr2003Style

        #region LeftButtonDownOnMenuItem

        internal bool LeftButtonDownOnMenuItem
        {
            get { return this.leftButtonDownOnMenuItem; }
            // Plain stored flag with no side effects on set.
            set { this.leftButtonDownOnMenuItem = value; }
        }
        #endregion //LeftButtonDownOnMenuItem

        #region Loading

        internal bool Loading
        {
            get {return this.loading;}
        }
		
        #endregion //Loading

        #region MainMenuBar

        /// <summary>
        /// Returns the form's main menu.
        /// </summary>
        internal UltraToolbar MainMenuBar
        {
            get
            {
                // Returns the first toolbar, in Toolbars order, that reports itself as the main
                // menu bar, or null when none does.
                foreach ( UltraToolbar tb in this.Toolbars )
                    if ( tb.IsMainMenuBar )
                        return tb;

                return null;
            }
        }
        #endregion //MainMenuBar

        #region MaximizeWindowBitmap

        internal System.Drawing.Image MaximizeWindowBitmap
        {
            get { return this.GetCachedBitmap( CachedBitmapIndex.MaximizeWindow ); }
        }
		
        #endregion //MaximizeWindowBitmap

        #region MenuAnimationEnabled

        internal bool MenuAnimationEnabled
        {
            get { return this.menuAnimationEnabled; }
            // Plain stored flag with no side effects on set.
            set { this.menuAnimationEnabled = value; }
        }
        #endregion //MenuAnimationEnabled

        #region MenuExpandButton2003

        internal System.Drawing.Image MenuExpandButton2003
        {
            get
            {
                // Drawn once at the size given by Metrics and cached; later size changes in
                // Metrics do not redraw it while the field is set.
                if ( null == this.menuExpandButton2003 )
                {
                    System.Drawing.Bitmap image = new System.Drawing.Bitmap( this.Metrics.MenuExpandButton2003Size.Width,
                        this.Metrics.MenuExpandButton2003Size.Height );

                    System.Drawing.Graphics graph = System.Drawing.Graphics.FromImage( image );

                    System.Drawing.Rectangle rect = new System.Drawing.Rectangle( new System.Drawing.Point( 0, 0 ), this.Metrics.MenuExpandButton2003Size );
					
                    // The gradient ellipse is built around a square whose side is the rectangle's
                    // diagonal plus 2. For a 16 by 16 size the diagonal is about 22.6, truncated
                    // to 22 and plus 2 gives 24, so the rectangle is inflated by 4 on every side.
                    double diag = Math.Sqrt( (double)rect.Width * (double)rect.Width +  (double)rect.Height * (double)rect.Height );
                    int diagCeiling = (int)diag + 2;

                    System.Drawing.Rectangle containingRect = rect;
                    containingRect.Inflate( ( diagCeiling - rect.Width ) / 2, ( diagCeiling - rect.Height ) / 2 );

                    // Draw the gradient background.
                    //
                    System.Drawing.Drawing2D.GraphicsPath path = new System.Drawing.Drawing2D.GraphicsPath( );
                    // Only the inner rectangle is filled, so the part of the larger gradient
                    // ellipse outside the image bounds never shows.
                    path.AddEllipse( containingRect );
                    System.Drawing.Drawing2D.PathGradientBrush lgb = new System.Drawing.Drawing2D.PathGradientBrush( path );
                    lgb.CenterColor = Office2003Colors.MenuExpandButtonGradientLight;
                    lgb.SurroundColors = new System.Drawing.Color[] { Office2003Colors.MenuExpandButtonGradientDark };
                    System.Drawing.Point centerPoint = new System.Drawing.Point( rect.Left + rect.Width / 2, rect.Top + rect.Height / 2 );
                    // Moves the gradient center a quarter of the width and height toward the top
                    // left; with a 16 by 16 size the center moves from (8, 8) to (4, 4).
                    centerPoint.Offset( -( rect.Width / 2 / 2 ), -( rect.Height / 2 / 2 ) );
                    lgb.CenterPoint = centerPoint;
                    // The original smoothing mode is restored after the anti-aliased fill, so the
                    // chevrons drawn next use the previous mode.
                    System.Drawing.Drawing2D.SmoothingMode origSmoothingMode = graph.SmoothingMode;
                    graph.SmoothingMode = System.Drawing.Drawing2D.SmoothingMode.AntiAlias;
                    graph.FillEllipse( lgb, rect );
                    graph.SmoothingMode = origSmoothingMode;
                    lgb.Dispose( );

                    // Draw double chevron.
                    //
                    System.Drawing.Point expandPoint = new System.Drawing.Point( 6, 5 );
                    // Draws two chevrons 4 pixels apart, starting at (6, 5). Each is a line to (8,
                    // 7) and back up to (10, 5), drawn a second time one pixel lower to thicken
                    // it; the second chevron starts at (6, 9).
                    for ( int i = 0; i < 2; i++ )
                    {
                        System.Drawing.Point p = expandPoint;
                        System.Drawing.Point p2 = expandPoint;
                        p2.Offset( 2, 2 );
                        System.Drawing.Point p3 = expandPoint;
                        p3.Offset( 4, 0 );

                        graph.DrawLine( System.Drawing.Pens.Black, p, p2 );
                        graph.DrawLine( System.Drawing.Pens.Black, p2, p3 );

                        p.Offset( 0, 1 );
                        p2.Offset( 0, 1 );
                        p3.Offset( 0, 1 );

                        graph.DrawLine( System.Drawing.Pens.Black, p, p2 );
                        graph.DrawLine( System.Drawing.Pens.Black, p2, p3 );

                        expandPoint.Offset( 0, 4 );
                    }

                    // The Graphics object is disposed before the bitmap is stored; the bitmap
                    // itself is kept as the cached image.
                    graph.Dispose();
                    this.menuExpandButton2003 = image;
                }

                return this.menuExpandButton2003;
            }
        }
        #endregion //MenuExpandButton2003

        #region MenuFont

        internal System.Drawing.Font MenuFont
        {
            get 
            {
                // The system menu font is read once and kept, so later changes to the system menu
                // font are not seen while the field is set.
                if ( null == this.menuFont )
                    this.menuFont = System.Windows.Forms.SystemInformation.MenuFont;

                return this.menuFont;
            }
        }
        #endregion // MenuFont

        #region Metrics

        internal PopupMenuMetrics Metrics
        {
            get
            {
                if ( null == this.metrics )
                {
                    // Created on first read with this manager and reused; MenuExpandButton2003
                    // takes its size from here.
                    this.metrics = new PopupMenuMetrics( this );
                }

                return this.metrics;
            }
        }
        #endregion //Metrics

        #region MinimizeWindowBitmap

        internal System.Drawing.Image MinimizeWindowBitmap
        {
            get { return this.GetCachedBitmap( CachedBitmapIndex.MinimizeWindow ); }
        }
		
        #endregion //MinimizeWindowBitmap

        #region NoneLiteral

        internal static string NoneLiteral
        {
            get
            {
                // Uses the localized "NoneLiteral" text when it is non-empty and falls back to the
                // fixed "(none)" when it is null or empty.
                string text = Infragistics.Shared.SR.GetString( "NoneLiteral" );

                if ( null != text && text.Length > 0 )
                    return text;

                return "(none)";
            }
        }
        #endregion //NoneLiteral

        #region NewMdiChildInitializing

        internal UltraToolbarsManager NewMdiChildInitializing
        {
            get 
            {
                // Returns the field directly; this file never assigns it.
                return this.newMdiChildInitializing;
            }
        }
        #endregion //NewMdiChildInitializing

        #region PopupControls

        internal System.Collections.ArrayList PopupControls
        {
            get
            {
                // Created on first read with an initial capacity of 5; CurrentPopupControl treats
                // its last entry as the newest popup.
                if ( null == this.popupControls )
                    this.popupControls = new System.Collections.ArrayList( 5 );

                return this.popupControls;
            }
        }
        #endregion //PopupControls

        #region PopupManager

        internal PopupManager PopupManager
        {
            get
            {
                // A merged child uses its parent's popup manager, so the child never creates its
                // own while merged.
                if ( null != this.MdiParentManager && this.IsMdiMerged )
                    return this.MdiParentManager.PopupManager;

                if ( null == this.popupManager )
                    this.popupManager = new PopupManager( this );

                return this.popupManager;
            }
        }
        #endregion //PopupManager

        #region ProcessingSysCommand

        internal bool ProcessingSysCommand
        {
            get { return this.processingSysCommand; }
            set { this.processingSysCommand = value; }
        }
        #endregion //ProcessingSysCommand

        #region QuickCustomizeToolTipText

        internal string QuickCustomizeToolTipText
        {
            get
            {
                // Office2000 takes one localized string; every other style takes the XP string.
                return ToolbarStyle.Office2000 == this.Style
                    ? Infragistics.Shared.SR.GetString("QuickCustomizeToolTip2000")
                    : Infragistics.Shared.SR.GetString("QuickCustomizeToolTipXP");
            }
        }
        #endregion //QuickCustomizeToolTipText

        #region RestoreBitmap

        internal System.Drawing.Image RestoreWindowBitmap
        {
            // Returned by cached-bitmap index, like the other window-button bitmaps.
            get { return this.GetCachedBitmap( CachedBitmapIndex.RestoreWindow ); }
        }
		
        #endregion //RestoreBitmap

        #region SettingsSequence

        internal int SettingsSequence 
        {
            // Read-only here; the value is only exposed, not changed, in this file.
            get {return this.settingsSequence;}
        }
        #endregion //SettingsSequence

        #region SystemMenu

        internal SystemMenuTool SystemMenu
        {
            get
            {
                // No system menu is offered while customizing.
                if ( this.Customizing )
                    return null;

                System.Windows.Forms.Form form = this.ActiveMdiChildForm;

                if ( null == form )
                    return null;

                // A child with no control box, minimize box or maximize box gets no system menu;
                // when any one of them is shown, the stored field is returned, which may itself be
                // null.
                if ( !form.ControlBox && !form.MinimizeBox && !form.MaximizeBox )
                    return null;

                return this.systemMenu;
            }
        }
		
        #endregion //SystemMenu

        #region TextEditor

        internal EditorWithText TextEditor
        {
            get
            { 
                if ( null == this.textEditor )
                {
                    this.textEditor = new EditorWithText();

                    // Events are hooked only once, when the text editor is created.
                    this.HookEditorEvents( this.textEditor );
                }

                return this.textEditor; 
            }
        }
        #endregion //TextEditor

        #region ToolbarListMenuAgent

        internal ToolbarListMenuAgent ToolbarListMenuAgent
        {
            get
            {
                // Created on first read with this manager and reused.
                if ( null == this.toolbarListMenuAgent )
                    this.toolbarListMenuAgent = new ToolbarListMenuAgent( this );

                return this.toolbarListMenuAgent;
            }
        }
        #endregion //ToolbarListMenuAgent

        #region ToolBeingCustomized

        internal ToolBase ToolBeingCustomized
        {
            get 
            {
                return this.toolBeingCustomized;
            }
            set 
            {
                ToolBase oldValue = this.toolBeingCustomized;

                this.toolBeingCustomized = value;

                // Both the new and the previous tool's elements are invalidated so each is redrawn
                // with its current selected state.
                if ( null != this.toolBeingCustomized && null != this.toolBeingCustomized.UIElement )
                    this.toolBeingCustomized.UIElement.Invalidate( true );

                if ( null != oldValue && null != oldValue.UIElement )
                    oldValue.UIElement.Invalidate( true );

                // The customize dialog, when present, is told about the new selection along with
                // the current screen mouse position, including when the value is null.
                if ( null != this.customizeDialog ) 
                    this.customizeDialog.OnNewCustomizeToolSelected( value, System.Windows.Forms.Control.MousePosition );
            }
        }
        #endregion //ToolBeingCustomized

        #region ToolBeingDragged

        internal ToolBase ToolBeingDragged
        {
            get
            {
                return this.toolBeingDragged;
            }
        }
        #endregion //ToolBeingDragged

        #region ToolBeingEdited

        internal ToolBase ToolBeingEdited
        {
            get
            {
                // A merged child reports the tool being edited in its parent manager rather than
                // its own field.
                if ( null != this.MdiParentManager && this.IsMdiMerged )
                    return this.MdiParentManager.ToolBeingEdited;
                else
                    return this.toolBeingEdited;
            }
        }
        #endregion //ToolBeingEdited

        #region ToolBeingResized

        internal ToolBase ToolBeingResized
        {
            get
            {
                return this.toolBeingResized;
            }
        }
        #endregion //ToolBeingResized

        #region ToolbarToolWithFocus

        internal ToolBase ToolbarToolWithFocus
        {
            get
            {
                // Starts at the focused tool and walks up through owning menus until it reaches a
                // tool owned by a toolbar. A button inside a submenu of a toolbar menu resolves to
                // that top menu tool.
                ToolBase tool = this.ToolWithFocus;

                while ( null != tool )
                {
                    // A tool owned by neither a toolbar nor a menu ends the walk with null.
                    if ( tool.OwnerIsToolbar )
                        return tool;
                    else if ( !tool.OwnerIsMenu )
                        return null;

                    tool = tool.OwningMenu;
                }

                return null;
            }
        }
        #endregion //ToolbarToolWithFocus

        #region ToolbarWithCapture

        internal UltraToolbar ToolbarWithCapture
        {
            get 
            {
                // Whenever a parent manager is linked, the parent's capture toolbar is used for
                // reading and writing, without the IsMdiMerged check that other accessors apply.
                return null != this.mdiParentManager 
                    ? this.mdiParentManager.ToolbarWithCapture
                    : this.toolbarWithCapture;
            }
            set 
            {
                if ( null != this.mdiParentManager )
                {
                    this.mdiParentManager.ToolbarWithCapture = value;
                    return;
                }

                // Releasing capture, that is assigning null, is ignored unless
                // AllowToolbarCaptureRelease is set.
                if ( null == value && !this.AllowToolbarCaptureRelease )
                    return;

                if ( null == value )
                {
                    // On release, menus go back to hiding non-recently-used items, and the toolbar
                    // that held capture has menu animation switched back on and closes its open
                    // submenus.
                    this.HideNonRecentlyUsedItems = true;

                    if ( null != this.toolbarWithCapture )
                    {
                        this.toolbarWithCapture.IsMenuAnimationActive = true;
                        this.toolbarWithCapture.CloseOpenSubmenuTools( null );
                    }
                }
                else if ( null != value.RootToolbars )
                    return;
				
                this.toolbarWithCapture = value;

                if ( null != this.toolbarWithCapture )
                {
                    // A toolbar that takes capture starts with auto drop-down mode off.
                    this.toolbarWithCapture.AutoDropDownMode = false;
                }
            }
        }

        #endregion //ToolbarWithCapture

        #region ToolWithFocus

        internal ToolBase ToolWithFocus
        {
            get
            {
                // A tool being edited always counts as focused, even when no toolbar holds
                // capture.
                if ( null != this.toolBeingEdited )
                    return this.toolBeingEdited;

                // Otherwise the active tool counts only while some toolbar holds capture; without
                // capture the result is null.
                if ( null == this.toolbarWithCapture )
                    return null;

                return this.activeTool;
            }
        }
        #endregion ToolWithFocus

        #region ToolTip

        internal ToolTip ToolTip
        {
            get
            {
                // Built around whichever docking container is set at first read; later container
                // changes do not rebuild it.
                if ( null == this.toolTip )
                    this.toolTip = new ToolTip( this.DockWithinContainer );

                return this.toolTip;
            }
        }
        #endregion //ToolTip

        #region ToolTypes

        internal static System.Collections.Hashtable ToolTypes
        {
            get
            {
                // Static, so one table is shared by every manager instance; it is created on first
                // read with an initial capacity of 15.
                if ( null == UltraToolbarsManager.toolTypes )
                    UltraToolbarsManager.toolTypes = new System.Collections.Hashtable(15);

                return UltraToolbarsManager.toolTypes;
            }
        }

        #endregion //ToolTypes

        #region UseLargeImagesOnMenuResolved

        internal bool UseLargeImagesOnMenuResolved
        {
            get
            {
                // A merged child follows the parent's resolved menu setting, and so on up the
                // chain; otherwise its own UseLargeImagesOnMenu applies.
                if ( null != this.MdiParentManager && this.IsMdiMerged )
                    return this.MdiParentManager.UseLargeImagesOnMenuResolved;
                else
                    return this.UseLargeImagesOnMenu;
            }
        }
        #endregion //UseLargeImagesOnMenuResolved

        #region UseLargeImagesOnToolbarResolved

        internal bool UseLargeImagesOnToolbarResolved
        {
            get
            {
                // Same resolution as the menu setting, for toolbar images.
                if ( null != this.MdiParentManager && this.IsMdiMerged )
                    return this.MdiParentManager.UseLargeImagesOnToolbarResolved;
                else
                    return this.UseLargeImagesOnToolbar;
            }
        }
        #endregion //UseLargeImagesOnToolbarResolved

        #endregion //Internal Properties

        #region Private Properties

        #region CachedToolsList

        private System.Collections.ArrayList CachedToolsList
        {
            get
            {
                // The sorted copy is rebuilt only when the Tools collection's Version differs from
                // the version recorded at the last rebuild; otherwise the same list instance is
                // returned to every caller.
                if ( this.cachedToolsVersion != this.Tools.Version )
                {
                    this.cachedTools = new System.Collections.ArrayList( this.Tools.Count );
				
                    foreach( ToolBase tool in this.Tools )
                    {
                        this.cachedTools.Add( tool );
                    }

                    // The copy is sorted with ToolListComparer, and the version is recorded only
                    // after sorting finishes.
                    this.cachedTools.Sort( new ToolListComparer( ) );
					
                    this.cachedToolsVersion = this.Tools.Version;
                }

                return this.cachedTools;
            }
        }
        #endregion //CachedToolsList

        #region ContextMenuUltras

        private System.Collections.Hashtable ContextMenuUltras
        {
            get
            {
                if ( null == this.contextMenuUltras )
                {
                    // Created on first read and then reused for the life of the manager.
                    this.contextMenuUltras = new System.Collections.Hashtable();
                }
                return this.contextMenuUltras;
            }
        }
        #endregion //ContextMenuUltras

        #region ToolTipDisplayModeDelayTimer

        private System.Windows.Forms.Timer ToolTipDisplayModeDelayTimer
        {
            get
            {
                if ( this.toolTipDisplayModeDelayTimer == null )
                {
                    // Created disabled with its Tick wired to ToolTipDisplayModeDelayTimerExpired;
                    // the ImmediateToolTipDisplayMode setter sets the interval and enables it.
                    this.toolTipDisplayModeDelayTimer = Infragistics.Win.Utilities.CreateTimer();
                    this.toolTipDisplayModeDelayTimer.Enabled = false;
                    this.toolTipDisplayModeDelayTimer.Tick += new System.EventHandler( this.ToolTipDisplayModeDelayTimerExpired );
                }

                return this.toolTipDisplayModeDelayTimer;
            }
        }
        #endregion //ToolTipDisplayModeDelayTimer

        #endregion //Private Properties

        #endregion //Properties
	}
}

using System;
using Infragistics.Shared;
using Infragistics.Win;
using Infragistics.Win.Design;
using Infragistics.Win.UltraWinToolbars.Design;
using Infragistics.Shared.Serialization;

using System.Runtime.Serialization; // for SerializationInfo, StreamingContext etc
using System.Resources; // for ResourceManager 
using System.Globalization; // for RightToLeft
using Microsoft.Win32;
using System.Collections; // for IList and Arraylist 
using System.Drawing; // for Graphics
using System.ComponentModel; // for NotifyPropChange and PropChange event args and TypeConverters
using System.Drawing.Design;// for UITypeEditors
using System.Diagnostics; // for Debug.Assert
using System.Windows.Forms; // for various
using System.Reflection; // For Reflection.Missing.Value
using System.Threading; // for the Thread Object
using System.Security.Permissions;  // for SecurityPermission attributes
using Infragistics.Win.UltraWinToolbars.Serialization; // for serialization

namespace Infragistics.Win.UltraWinToolbars
{
	/// <summary>
	/// This object forms the base class for tools that are immediate children of the ToolbarsManager or children of ToolsCollections other than MenuToolsCollection. The popup. Not to be serialized.
	/// </summary>
	public abstract class PopupToolBase : ToolBase
	{
		#region Private Vars

		private bool submenuAnimationActive = true;
		private MenuAgentBase menuAgent = null;
		private UltraToolbar popupToolbar = null;

		private PopupToolExtraSharedProps serializedProps = null;

		#endregion // Private Vars
		
		#region Constructor
		/// <summary>
		/// Constructor. Initializes a new instance of the popup tool with the specified key.
		/// </summary>
		/// <param name="key">The member of the Tools collection that uniquely identifies this popup tool</param>
		protected PopupToolBase( string key ) : base(key) 
		{ 
						
		}
		#endregion
		
		#region Constructor 2
		/// <summary>
		/// Constructor for use in the serialization/deserialization of a Toolbars Manager.
		/// </summary>
		/// <param name="info"></param>
		/// <param name="context"></param>
		protected PopupToolBase(SerializationInfo info, StreamingContext context) : base(info, context)
		{
			foreach (SerializationEntry entry in info)
			{
				switch (entry.Name)
				{
					case "DropDownArrowStyle":
						this.SerializedProps.dropDownArrowStyle = (DropDownArrowStyle)Utils.DeserializeProperty(entry, typeof(DropDownArrowStyle), this.SerializedProps.dropDownArrowStyle);
						break;
				}
			}
		}
		#endregion
		
		#region CalculateLogicalSizeOfToolInstance

		internal protected override Size CalculateLogicalSizeOfToolInstance()
		{
			// Do any special sizing here

			if (this.OwnerIsToolbar)
			{
				Size imageSize = Size.Empty;
				Size textSize	= Size.Empty;

				Size arrowSize = Size.Empty;

				UltraToolbar owningToolbar = this.OwningToolbar;

				// Added DropDownArrowStyle property which allows to display the drop down arrow like a segmented button 
				//
				// -----------------------------------------------------------------------
				if ( this.DisplayDropDownArrow )
					arrowSize = ToolbarsManager.GetArrowBitmap( ArrowUIElement.ArrowOrientation.Down, 
						ToolbarsManager.UseLargeImagesOnToolbarResolved ? ArrowUIElement.ArrowSize.Large : ArrowUIElement.ArrowSize.Small ).Size;

				if ( this.DisplayDropDownArrowSegmented || ( this.InstanceDisplaysImage && ! this.InstanceDisplaysText ) )
				{
					Size buttonSize = ButtonTool.CalculateLogicalSizeOfToolInstanceHelper( this );

					if ( this.DisplayDropDownArrow )
						buttonSize.Width += arrowSize.Width + 2 * ToolBase.DEFAULT_IMAGE_PADDING;

					if ( owningToolbar.IsVertical )
						buttonSize = new Size( buttonSize.Height, buttonSize.Width );

					return buttonSize;
				}
				// -----------------------------------------------------------------------

				if ( this.InstanceDisplaysImage )
				{
					if ( owningToolbar.IsVertical )
					{
						imageSize.Width		= this.ToolbarsManager.ImageSizeToolbarResolved.Height;
						imageSize.Height	= this.ToolbarsManager.ImageSizeToolbarResolved.Width;
					}
					else
					{
						imageSize.Width		= this.ToolbarsManager.ImageSizeToolbarResolved.Width;
						imageSize.Height	= this.ToolbarsManager.ImageSizeToolbarResolved.Height;
					}
				}
				if ( this.InstanceDisplaysText )
				{
					textSize = this.GetTextSize();
				}

				// Return to the caller the sum of the Size passed and twice the
				// horizontal and vertical image padding (so the image fits nicely) and
				// twice the border width.

				int logicalWidth = Math.Max(DefaultSize.Width, imageSize.Width + textSize.Width) + 2 * DEFAULT_IMAGE_PADDING + 2 * DEFAULT_BORDER_WIDTH;
				int logicalHeight = Math.Max(DefaultSize.Height, textSize.Height) + 2 * DEFAULT_IMAGE_PADDING + 2 * DEFAULT_BORDER_WIDTH;

				// Added code to compensate for the additional space needed to display the drop
				// down arrow.
				//
				if ( this.DisplayDropDownArrow )
					logicalWidth += arrowSize.Width + 2 * ToolBase.DEFAULT_IMAGE_PADDING;

				return new Size( logicalWidth, logicalHeight );
			}
			else if ( this.OwnerIsNull )
			{
				return this.DefaultSize;
			}

			return this.DefaultSize;
		}

		#endregion // CalculateLogicalSizeOfToolInstance
		
		#region CanSetDisplayStyle
		/// <summary>
		/// This member overrides the default and always returns true.
		/// </summary>
		[ Browsable( false ), DesignerSerializationVisibility( DesignerSerializationVisibility.Hidden ) ]
		protected internal override bool CanSetDisplayStyle 
		{ 
			get
			{
				return true; 
			}
		}
		#endregion CanSetDisplayStyle

		#region DrawAsActive
		/// <summary>
		/// Returns false while the drop down of a tool on a toolbar is open; otherwise returns the base class value.
		/// </summary>
		protected internal override bool DrawAsActive
		{
			get
			{
				if ( this.IsOpen && this.OwnerIsToolbar )
					return false;

				return base.DrawAsActive;
			}
		}
		#endregion DrawAsActive

		#region GetObjectData
		/// <summary>
		/// Used in the serialization of a Floating ToolbarsManager.
		/// </summary>
		/// <param name="info"></param>
		/// <param name="context"></param>
		protected override void GetObjectData(SerializationInfo info, StreamingContext context)
		{
			base.GetObjectData(info, context);

			if (this.ShouldSerializeDropDownArrowStyle())
				Utils.SerializeProperty(info, "DropDownArrowStyle", this.DropDownArrowStyle);
		}
		#endregion
		#region GetToolbarUIElement
		/// <summary>
		/// Retrieves the UI Element that is used to display the tool within the various instances of the tool.
		/// </summary>
		/// <param name="tool">The ToolBase instance the UIElement is being retrieved for.</param>
		/// <param name="parentElement">The parent UIElement that the new element is to be contained within</param>
		/// <param name="previousElement">An existing UIElement that the method can reuse if possible. This argument can be null.</param>
		/// <param name="drawAsActive">Whether or not this tool is Drawn as Active</param>
		/// <param name="drawAsPressed">Whether or not this tool is Drawn as Pressed</param>
		/// <returns>The new UIElement from the passed in parent representing the display of the tool within the ToolbarsManager.</returns>
		protected override UIElement GetToolbarUIElement(ToolBase tool, UIElement parentElement, UIElement previousElement, bool drawAsActive, bool drawAsPressed)
		{
			PopupToolUIElement element = null;

			if (null != previousElement && previousElement.GetType() == typeof(PopupToolUIElement) )
			{
				element = previousElement as PopupToolUIElement;
			}

			if ( null == element )	
			{	
				element = new PopupToolUIElement(parentElement, tool);
			}
			else
			{	
				element.InitializeElement( tool );
			}
			

			return element;
		}
		#endregion 
		
		#region GetToolbarUIElementType
		/// <summary>
	    /// Returns the type of the ui element used by this tool in Toolbars to display itself.
		/// </summary>
		/// <returns>The type of the ui element displayed by this tool in Toolbars</returns>
		protected internal override System.Type GetToolbarUIElementType()
		{
			return typeof( PopupToolUIElement );
		}
		#endregion //GetToolbarUIElementType
		
		#region Initialize
		/// <summary>
		/// Initializes the object from a parent collection (e.g. ToolsCollection) 
		/// </summary>
        /// <param name="parentCollection"></param>
		protected internal override void Initialize(ToolsCollectionBase parentCollection)
		{			
			base.Initialize(parentCollection);

			if (null != this.serializedProps)
			{
				this.ExtraSharedProps.DropDownArrowStyle = this.serializedProps.dropDownArrowStyle;
				this.serializedProps = null;
			}
		}
		#endregion Initialize

		#region InitializeFrom
		/// <summary>
		/// Called to initialize the properties of the ToolBase instance from another ToolBase instance. 
		/// </summary>
		/// <param name="sourceTool">The source ToolBase instance to initialize the properties from</param>
		/// <param name="cloneNewInstance">If this method is being called by Clone, the new ToolBase instance being initialized indicates whether or not to initialize shared properties or simply leave the new instance's shared properties at their defaults.</param>
		protected internal override void InitializeFrom (ToolBase sourceTool, bool cloneNewInstance)
		{
			base.InitializeFrom( sourceTool, cloneNewInstance );

			PopupToolBase tool = sourceTool as PopupToolBase;
			if (!cloneNewInstance)
			{
				this.ExtraSharedProps.dropDownArrowStyle = ((PopupToolBase)sourceTool).ExtraSharedProps.DropDownArrowStyle;
			}
		}
		#endregion //InitializeFrom

		#region OnEnterKeyPressed
		/// <summary>
		/// Called when the ENTER key is pressed when the tool instance has an IsActive value of true. The method returns true if the key has been handled.
		/// </summary>
		/// <returns>true = key handled, false = key not handled</returns>
		protected internal override bool	OnEnterKeyPressed()
		{
			// If the ENTER key is pressed we are going to respond like the tool has been clicked

			this.OnToolClick();
			return true;
		}
		
		#region OnToolClick
		/// <summary>
		/// Called when the tool is selected
		/// </summary>
		protected internal override void OnToolClick()
		{
			// If we are displaying the button segmented, then act like an ordinary button tool.
			//
			// --------------------------------------------------------------------------------------
			if ( DropDownArrowStyle.Segmented == this.DropDownArrowStyleResolved && this.OwnerIsToolbar )
			{
				base.OnToolClick( );
				return;
			}
			// --------------------------------------------------------------------------------------

			if (!this.IsOpen && this.EnabledResolved )
			{
				this.DropDown( false );

				// If this popup tool is in a menu tool and no menu item is active yet,
				// activate the first one.
				//
				if ( this.OwnerIsMenu && this.MenuAgent.IsOpen && null == this.MenuAgent.ActiveMenuItem )
				{
					MenuItemBase nextMenuItem = this.MenuAgent.MenuItems.GetNextMenuItem( 
						null, true, this.MenuAgent.HideNonRecentlyUsedItems, false );
					if ( null != nextMenuItem )
						nextMenuItem.Activate( );
				}
			}
		}
		#endregion
		#endregion OnEnterKeyPressed
		
		#region ResolveAppearance
		/// <summary>
		/// Resolves the appearance for the specified phase. While the drop down of a tool on a toolbar is open in an XP or Office 2003 style, the border color is resolved to the drop down border color.
		/// </summary>
        /// <param name="phase">The resolution phase</param>
        /// <param name="manager">The UltraToolbarsManager</param>
        /// <param name="menuSettings">The menu settings</param>
        /// <param name="toolbarSettings">The toolbar settings</param>
        /// <param name="appearance">Appearance reference to be modified</param>
        /// <param name="requestedProps">Properties that are requested</param>
        /// <param name="editArea">Indicates whether the appearance is for an editable element like the text area in a combo</param>
        /// <param name="drawAsActive">Indicates whether the tool has to be drawn as active</param>
        /// <param name="drawAsPressed">Indicates whether the tool has to be drawn as pressed</param>
        /// <param name="largeImages">Indicates whether large or small images are being used in the UltraToolbarsManager</param>
		protected override void ResolveAppearancePhase( ToolBase.AppearanceResolutionPhase phase, UltraToolbarsManager manager, MenuSettings menuSettings, ToolbarSettings toolbarSettings, ref AppearanceData appearance, ref AppearancePropFlags requestedProps, bool editArea, bool drawAsActive, bool drawAsPressed, bool largeImages )
		{
			if ( AppearanceResolutionPhase.ToolOwner == phase &&
				0 != ( requestedProps & AppearancePropFlags.BorderColor ) &&
				this.OwnerIsToolbar && this.IsOpen && manager.IsXpOr2003Style )
			{
				if (ToolbarStyle.Default == manager.Style )
					appearance.BorderColor = XPItemColor.MenuDroppedBorder;
				else
					appearance.BorderColor = Office2003Colors.PopupMenuBorder;

				requestedProps &= ~AppearancePropFlags.BorderColor;
			}

			base.ResolveAppearancePhase( phase, manager, menuSettings, toolbarSettings, ref appearance, ref requestedProps, editArea, drawAsActive, drawAsPressed, largeImages );
		}
		#endregion //ResolveAppearance

		#region Public Properties
		
		#region DropDownArrowStyle

		/// <summary>
		/// Determines how the drop down arrow will appear on toolbars.
		/// </summary>
		/// <remarks>
		/// <p class="body">The value DropDownArrowStyle.Default indicates that the tool's default drop down arrow style is used.</p>
		/// </remarks>
		/// <seealso cref="PopupToolBase.DropDownArrowStyleResolved"/>
		[ LocalizedCategory("LC_Appearance"), LocalizedDescription("LD_PopupToolBase_P_DropDownArrowStyle") ]
		public DropDownArrowStyle DropDownArrowStyle
		{
			get{ return this.ExtraSharedProps.DropDownArrowStyle; }
			set{ this.ExtraSharedProps.DropDownArrowStyle = value; }
		}

		#region ShouldSerializeDropDownArrowStyle

		/// <summary>
		/// Used for serializing PopupToolBase.DropDownArrowStyle
		/// </summary>
		protected internal bool ShouldSerializeDropDownArrowStyle()
		{
			return this.IsRootTool && this.DropDownArrowStyle != this.DefaultDropDownArrowStyle;
		}
		#endregion ShouldSerializeDropDownArrowStyle

		#region ResetDropDownArrowStyle

		/// <summary>
		/// Resets the DropDownArrowStyle property to its default value.
		/// </summary>
		[ EditorBrowsable( EditorBrowsableState.Advanced ) ]
		public void ResetDropDownArrowStyle()
		{
			this.DropDownArrowStyle = this.DefaultDropDownArrowStyle;
		}
		#endregion ResetDropDownArrowStyle	
	
		#endregion //DropDownArrowStyle

		#region DropDownArrowStyleResolved

		/// <summary>
		/// Returns a resolved DropDownArrowStyle enum value.
		/// </summary>
		/// <seealso cref="PopupToolBase.DropDownArrowStyle"/>
		[ Browsable( false ), DesignerSerializationVisibility( DesignerSerializationVisibility.Hidden ) ]
		public DropDownArrowStyle DropDownArrowStyleResolved
		{
			get
			{
				// For MDI merge popuptools return the setting specified on the underlying tool.
				//
				if ( this is PopupMenuTool && this.IsMdiMergeTool && null != this.UnderlyingTool && this != this.UnderlyingTool )
					return ((PopupToolBase)this.UnderlyingTool).DropDownArrowStyleResolved;

				if ( DropDownArrowStyle.Default == this.ExtraSharedProps.DropDownArrowStyle )
					return this.DefaultDropDownArrowStyle;

				return this.ExtraSharedProps.DropDownArrowStyle;
			}
		}
		#endregion // DropDownArrowStyleResolved
		#endregion

		#region Private/Internal Properties

		#region IsOpen
		/// <summary>
		/// Returns true if the popup portion (drop down) of the tool is in an open state.
		/// </summary>
		/// <seealso cref="ClosePopup"/>
		/// <seealso cref="ShowPopup"/>
		/// <seealso cref="ShowPopup(Point)"/>
		/// <seealso cref="ShowPopup(Point,Control)"/>
		/// <seealso cref="ShowPopup(Point,Rectangle,DropDownPosition)"/>
		/// <seealso cref="ShowPopup(Point,Rectangle,DropDownPosition,Control)"/>
		[ Browsable( false ) ]
		public bool IsOpen
		{
			get
			{ 
				if ( null == this.menuAgent )
					return false;

				return this.menuAgent.IsOpen;
			}
		}
		#endregion // IsOpen

		internal bool DisplayDropDownArrow
		{
			get
			{
				// Arrow should not be drawn as part of a split button for an mdi menu merge tool
				// when it's in the main menu bar.
				// 
				if ( null != this.UnderlyingTool && this.UnderlyingTool is PopupMenuTool
					&& null != this.InstanceProps && null != this.OwningToolbar
					&& this.OwningToolbar.IsMainMenuBar )
					return DropDownArrowStyle.Segmented == this.DropDownArrowStyleResolved;

				return DropDownArrowStyle.None != this.DropDownArrowStyleResolved;
			}
		}

		internal bool DisplayDropDownArrowSegmented
		{
			get
			{
				return this.DisplayDropDownArrow && DropDownArrowStyle.Segmented == this.DropDownArrowStyleResolved;
			}
		}

		internal DropDownLocation DropDownLocation
		{
			get
			{
				if ( !this.IsOpen )
					throw new InvalidOperationException( Shared.SR.GetString("LE_V2_Exception_36") );

				Rectangle boundsRelatedToControl = new Rectangle();
        UIElement el = this.UIElement;

				if ( null != el )
				{
					Control control = el.Control;

					if ( null != control && !control.IsDisposed && !control.Disposing )
						boundsRelatedToControl = control.RectangleToScreen( el.Rect );
				}

				if ( this.OwnerIsToolbar )
				{
					if ( this.OwningToolbar.IsVertical )
					{
						if ( this.MenuAgent.DropDownRect.Left < boundsRelatedToControl.Left )
							return DropDownLocation.Left;
						else
							return DropDownLocation.Right;						
					}
					else
					{
						if ( this.MenuAgent.DropDownRect.Bottom < boundsRelatedToControl.Bottom )
							return DropDownLocation.Above;
						else
							return DropDownLocation.Below;
					}
				}
				else if ( this.OwnerIsMenu )
				{
					if ( this.MenuAgent.DropDownRect.Left < boundsRelatedToControl.Left )
						return DropDownLocation.Left;
					else
						return DropDownLocation.Right;
				}
				else
					Debug.Assert( false ); // unhandled owner
		
				return DropDownLocation.Right;
			}
		}

		internal bool IsMenuAgentCreated
		{
			get { return null != this.menuAgent; }
		}

		internal bool IsSubMenuAnimationActive
		{
			get{ return this.submenuAnimationActive; }
			set{ this.submenuAnimationActive = value; }
		}

		#region MenuAgent

		internal MenuAgentBase MenuAgent
		{
			get
			{
				if ( null == this.menuAgent )
					this.menuAgent = this.CreateMenuAgent();

				return this.menuAgent;
			}
		}
		#endregion // MenuAgent

		#region PopupToolbar
		internal UltraToolbar PopupToolbar
		{
			get
			{
				if ( this.popupToolbar == null || this.popupToolbar.Disposed || null == this.popupToolbar.ToolbarsManager )
				{
					if ( this.ToolbarsManagerInControl == null )
						throw new InvalidOperationException(Shared.SR.GetString("LE_V2_Exception_37"));

					this.popupToolbar = new UltraToolbar( string.Empty, null != this.AttachedParentTool ? this.AttachedParentTool : this, ToolbarType.Popup );
					OnPopupToolbarCreated( );
				}
		
				return this.popupToolbar;
			}
		}
		#endregion // PopupToolbar

		#endregion //Private/Internal Properties

		#region Private properties

		#region SerializedProps

		private PopupToolExtraSharedProps SerializedProps
		{
			get 
			{ 
				if ( null == this.serializedProps )
					this.serializedProps = new PopupToolExtraSharedProps( this );

				return this.serializedProps; 
			}
		}
		#endregion // SerializedProps
		
		#endregion // Private Properties

		#region Internal Methods

		#region CloseDropDown

		internal void CloseDropDown( )
		{
			this.CloseDropDown( false );
		}

		internal void CloseDropDown( bool delay )
		{
			if ( null != this.menuAgent )
				this.menuAgent.CloseDropDown( delay );
		}

		#endregion // CloseDropDown	
    
		#region DropDown

		#region DropDown(0)

		internal void DropDown()
		{
			this.DropDown( false );
		}

		#endregion // DropDown(0)
		
		#region DropDown(1)
		
		internal void DropDown( bool delay )
		{
			if ( this.IsRootTool )
				throw new InvalidOperationException( Shared.SR.GetString("LE_V2_Exception_38") );
					
			if ( this.OwnerIsMenu )
			{ 
				if ( !this.OwningMenu.IsOpen )
					throw new InvalidOperationException( Shared.SR.GetString("LE_V2_Exception_39") );

			}
			else if ( this.OwnerIsToolbar )
			{ 
				if ( !this.OwningToolbar.VisibleResolved )
					throw new InvalidOperationException( Shared.SR.GetString("LE_V2_Exception_40") );
			}
			else
				throw new InvalidOperationException( Shared.SR.GetString("LE_V2_Exception_41") );

			if ( !this.EnabledResolved )
				throw new InvalidOperationException( Shared.SR.GetString("LE_V2_Exception_42") );

			if ( this.IsOpen )
				return;

            UIElement el = this.UIElement;

			if ( el == null )
				return;

			Control controlOfUI = el.Control;

			if ( null == controlOfUI || controlOfUI.IsDisposed || controlOfUI.Disposing )
				return;

			Control owningControl = null;
			Point point			  = Point.Empty;
			DropDownPosition dropDownPosition = DropDownPosition.BelowRight;
			Rectangle boundsRelatedToControl = controlOfUI.RectangleToScreen( el.Rect );

			if ( this.OwnerIsMenu )
			{
				owningControl = this.OwningMenu.MenuAgent.PopupControl;
				point = new Point( boundsRelatedToControl.Right, boundsRelatedToControl.Top );
				dropDownPosition = DropDownPosition.RightBottom;
			}
			else
			{
				if ( this.OwningToolbar.IsVertical )
				{
					dropDownPosition = DropDownPosition.BelowRight;
					point = new Point( boundsRelatedToControl.X, boundsRelatedToControl.Top );
				}
				else
				{
					dropDownPosition = DropDownPosition.BelowLeft;
					point = new Point( boundsRelatedToControl.X, boundsRelatedToControl.Bottom );
				}

				//	if floating toolbar
				if ( this.OwningToolbar.ToolbarType == ToolbarType.Floating )
					owningControl = this.ToolbarsManager.DockWithinContainer;
				else
					owningControl = el.Control;	
			}
			
			this.DropDown( owningControl, point, boundsRelatedToControl, dropDownPosition, delay, false, false, true, null );
		}
		#endregion // DropDown(1)
		
		#region DropDown(9)
		internal void DropDown( Control owningControl, 
			Point point, Rectangle exclusionRect, DropDownPosition dropDownPosition, 
			bool delay, bool closeIfAlreadyOpen, bool alignRight, bool autocloseDropdown, Control sourceControl )
		{
			if ( null == this.menuAgent )
				this.menuAgent = this.CreateMenuAgent( );
			else
				this.RefreshDropDownContents( );
			
			if ( null == this.menuAgent )
				return;
			
			if ( this.menuAgent is PopupToolAgentBase )
				((PopupToolAgentBase)this.menuAgent).InternalSetSourceControl( sourceControl );
            
			this.menuAgent.DropDown( owningControl, point, exclusionRect, dropDownPosition, delay, closeIfAlreadyOpen, alignRight, autocloseDropdown );
		}
		#endregion // DropDown(9)

		#endregion // DropDown

		#region RefreshDropDownContents

		/// <summary>
		/// This method is called internally when the tool's popup is opened. This can be useful if you want to refresh the tool's popup contents every time the contents are about to be displayed. This method does nothing by default (unless overridden by a derived class).
		/// </summary>
		protected internal virtual void RefreshDropDownContents( )
		{
		}

		#endregion // RefreshDropDownContents

		#region ReattachPopupToolbarOnMerge

		internal void ReattachPopupToolbarOnMerge( UltraToolbar toolbar )
		{
			// we have to use the same popup toolbar to preserve the open/closed state of any 
			// child popuptools of our tool
			this.popupToolbar = toolbar;
		}

		#endregion // ReattachPopupToolbarOnMerge

		#region RepositionDropDown
		internal void RepositionDropDown( Point newLocation, Rectangle newExclusionRect )
		{
			if ( ! this.IsOpen )
				return;

			this.MenuAgent.RepositionDropDown( newLocation, newExclusionRect );
		}
		#endregion // RepositionDropDown
		
		#endregion // Internal Methods
		
		#region Public Methods

		#region ClosePopup
		/// <summary>
		/// Closes the popup if it is open.
		/// </summary>
		/// <seealso cref="IsOpen"/>
		/// <seealso cref="ShowPopup"/>
		/// <seealso cref="ShowPopup(Point)"/>
		/// <seealso cref="ShowPopup(Point,Control)"/>
		/// <seealso cref="ShowPopup(Point,Rectangle,DropDownPosition)"/>
		/// <seealso cref="ShowPopup(Point,Rectangle,DropDownPosition,Control)"/>
		public void ClosePopup()
		{
			// if this tool is the immediate tool then close 
			// the instanced tools first.
			if ( null != this.AttachedParentTool )
			{
                foreach (ToolBase instance in this.AttachedParentTool.SharedProps.ToolInstances)
                {
					if (instance != null )
					{
						PopupToolBase popupInstance = instance.UnderlyingTool as PopupToolBase;

						if (popupInstance.IsOpen)
							popupInstance.CloseDropDown();
					}
				}
			}
			
            foreach (PopupToolBase childTool in this.SharedProps.ToolInstances)
            {
                if (childTool != null && childTool.IsOpen)
                    childTool.CloseDropDown();
            }

			if ( this.IsOpen )
				this.CloseDropDown();
		}
		#endregion
		
		#region Reset

		/// <summary>
		/// Resets the properties of this instance to their default values during form initialization. Also, clears any storage that been set.
		/// </summary>
		public override void Reset()
		{
			base.Reset();

			this.ResetDropDownArrowStyle();
		}
		#endregion // Reset

		#region ShowPopup

		/// <summary>
		/// Opens the tool's popup using Control.MousePosition for the point.
		/// </summary>
		/// <seealso cref="ClosePopup"/>
		/// <seealso cref="IsOpen"/>
		public void ShowPopup()
		{
			this.ShowPopup( Control.MousePosition );
		
		}

		/// <summary>
		/// Opens the tool's popup using the screen coordinate provided.
		/// </summary>
		/// <param name='screenPoint'>The screen coordinate at which to display the popup.</param>
		/// <seealso cref="ClosePopup"/>
		/// <seealso cref="IsOpen"/>
		public void ShowPopup( System.Drawing.Point screenPoint )
		{
			if (this.ToolbarsManager == null )
				throw new InvalidOperationException(Shared.SR.GetString("LE_V2_Exception_43"));
    
			this.ToolbarsManager.ShowPopupHelper( this, screenPoint, Rectangle.Empty, 
				DropDownPosition.RightBottom, null, null );
		}
        
		/// <summary>
		/// Opens the tool's popup using the screen coordinate provided.
		/// </summary>
		/// <param name='screenPoint'>The screen coordinate at which to display the popup.</param>
		/// <param name='owner'>The control owner responsible for dispatching mouse wheel events to the ToolbarsManager. The control must be embedded in the size bounds of this UltraToolbarsManager, must not have child windows, and must take keyboard focus.</param>
		/// <seealso cref="ClosePopup"/>
		/// <seealso cref="IsOpen"/>
		public void ShowPopup( System.Drawing.Point screenPoint, Control owner )
		{
			if (this.ToolbarsManager == null )
				throw new InvalidOperationException(Shared.SR.GetString("LE_V2_Exception_43"));
    
			this.ToolbarsManager.ShowPopupHelper( this, screenPoint, Rectangle.Empty, 
				DropDownPosition.RightBottom, null, owner );
		}

		/// <summary>
		/// Opens the tool's popup using the screen rectangle and position options provided.
		/// </summary>
		/// <param name='screenPoint'>The screen coordinate at which to display the popup.</param>
		/// <param name='exclusionRect'>The screen rectangle to be avoided when automatically correcting the popup location due to popup bounds or working area bounds.</param>
		/// <param name='dropdownPosition'>Indicates the desired location relative to the point location of the popup.</param>
		/// <seealso cref="ClosePopup"/>
		/// <seealso cref="IsOpen"/>
		public void ShowPopup( System.Drawing.Point screenPoint, Rectangle exclusionRect, 
			DropDownPosition dropdownPosition )
		{
			if (this.ToolbarsManager == null )
				throw new InvalidOperationException(Shared.SR.GetString("LE_V2_Exception_43"));
    
			this.ToolbarsManager.ShowPopupHelper( this, screenPoint, exclusionRect, dropdownPosition,
				null, null );
		}

		/// <summary>
		/// Opens the tool's popup using the screen rectangle and position options provided.
		/// </summary>
		/// <param name='screenPoint'>The screen coordinate at which to display the popup.</param>
		/// <param name='exclusionRect'>The screen rectangle to be avoided when automatically correcting the popup location due to popup bounds or working area bounds.</param>
		/// <param name='dropdownPosition'>Indicates the desired location relative to the point location of the popup.</param>
		/// <param name='owner'>The control owner responsible for dispatching mouse wheel events to the ToolbarsManager. The control must be embedded in the size bounds of this UltraToolbarsManager, must not have child windows, and must take keyboard focus.</param>
		/// <seealso cref="ClosePopup"/>
		/// <seealso cref="IsOpen"/>		
		public void ShowPopup( System.Drawing.Point screenPoint, Rectangle exclusionRect, DropDownPosition dropdownPosition, System.Windows.Forms.Control owner )
		{
			if (this.ToolbarsManager == null )
				throw new InvalidOperationException(Shared.SR.GetString("LE_V2_Exception_43"));
    
			this.ToolbarsManager.ShowPopupHelper( this, screenPoint, exclusionRect, dropdownPosition,
				null, owner );
		}
		#endregion // ShowPopup

		#endregion // Public Methods

		#region Virtual Methods
		/// <summary>
		/// Abstract method that returns a MenuAgentBase derived class instance
		/// </summary>
		/// <returns>MenuAgent instances are used internally by the tool to manage the drop down of the tool and thus causing the creation of the tool's child tools (e.g. in the DropDownMenuTool).</returns>
		/// <remarks>This method is used internally to instantiate a tool-appropriate MenuAgent instance.</remarks>
		internal abstract MenuAgentBase	CreateMenuAgent();

		/// <summary>
		/// Called after the popup toolbar for the tool has been created.
		/// </summary>
		protected virtual void OnPopupToolbarCreated()
		{
		}
		#endregion // Virtual Methods

		#region Non-Public Properties

		#region DefaultDropDownArrowStyle

		/// <summary>
		/// Returns the tools default drop down style.
		/// </summary>
		protected abstract DropDownArrowStyle DefaultDropDownArrowStyle{ get; }

		#endregion // DefaultDropDownArrowStyle	
	
		#endregion // Non-Public Properties

		#region Overridden Properties

		#region ExtraSharedPropsCount
		/// <summary>
		/// Returns the number of storages that need to be created for the extra shared properties on this tool. This returns one more than the base class, for the storage used by this class.
		/// </summary>
		[ DesignerSerializationVisibility( DesignerSerializationVisibility.Hidden ), Browsable( false ) ]
		protected override int ExtraSharedPropsCount
		{
			get { return base.ExtraSharedPropsCount + 1; }
		}
		#endregion ExtraSharedPropsCount

		#region ExtraSharedProps

		private PopupToolExtraSharedProps ExtraSharedProps
		{
			get
			{
				if ( this.GetExtraSharedProps( base.ExtraSharedPropsCount ) == null )
				{
					PopupToolExtraSharedProps newProps = new PopupToolExtraSharedProps( this );
					this.SetExtraSharedProps( newProps, base.ExtraSharedPropsCount );
				}

				return (PopupToolExtraSharedProps)this.GetExtraSharedProps( base.ExtraSharedPropsCount );
			}
		}
		#endregion // ExtraSharedProps

		#endregion //Overridden Properties
		
		#region PopupToolExtraSharedProps

		private class PopupToolExtraSharedProps : SubObjectBase
		{	
			private PopupToolBase owningTool = null;

			internal DropDownArrowStyle dropDownArrowStyle;

			internal PopupToolExtraSharedProps( PopupToolBase owningTool) 
			{
				this.owningTool = owningTool;
				this.dropDownArrowStyle = owningTool.DefaultDropDownArrowStyle;
			}

			#region DropDownArrowStyle
			internal DropDownArrowStyle DropDownArrowStyle
			{
				get{ return this.dropDownArrowStyle; }
				set
				{
					if ( value != this.dropDownArrowStyle )
					{
						owningTool.VerifyCanBeModified( );

						if ( !Enum.IsDefined( typeof(DropDownArrowStyle), value ) )
							throw new InvalidEnumArgumentException(Shared.SR.GetString("LE_V2_Exception_44"));

						this.dropDownArrowStyle = value;

						owningTool.CallNotifyPropChange( PropertyIds.DropDownArrowStyle );
					}
				}
			}
			#endregion // DropDownArrowStyle
		}
		#endregion // PopupToolExtraSharedProps
	}
}

#region Using directives
using System;
using System.Drawing;
using Infragistics.Shared;
using Infragistics.Shared.Serialization;
using System.ComponentModel;
using System.Runtime.Serialization;
#endregion // Using directives

namespace Infragistics.Win.UltraWinToolbars
{
	/// <summary>
	/// Base class for PopupColorPickerTool. An object whose instances are used to display a popup control.
	/// </summary>
	/// <remarks>
	/// <p class="body">This class is an abstract base class for tools which contain controls.</p>
	/// <seealso cref="UltraToolbarsManager"/>
	/// <seealso cref="TearawayToolBase"/>
	/// </remarks>
	public abstract class PopupControlContainerToolBase : TearawayToolBase
	{
		#region Private Variables

		private AppearanceHolder serializedPopupAppearanceHolder = null;

		#endregion // Private Variables

		#region Constructor

		/// <summary>
		/// Creates an instance of the PopupControlContainerToolBase class.
		/// </summary>
		/// <param name="key">The unique tool key. The key cannot be Empty or null (or Nothing in VB.Net).</param>
		protected PopupControlContainerToolBase( string key ) : base( key ) 
		{
		}

		#endregion // Constructor

		#region Deserialization Constructor


		/// <summary>
		/// Initializes a new instance of the PopupControlContainerToolBase class with serialization data taken from the specified streaming context.
		/// </summary>
		/// <param name="info">An object that holds information required to serialize or deserialize an object.</param>
		/// <param name="context">An object that defines the source and destination of a serialized stream.</param>
		///	<remarks>
		///	<p class="body">This constructor is called when the object is being deserialized.</p>
		///	</remarks>
		protected PopupControlContainerToolBase(SerializationInfo info, StreamingContext context)
			: base(info, context)
		{
			foreach (SerializationEntry serializationEntry in info)
			{
				switch (serializationEntry.Name)
				{
					case "PopupAppearance":
						this.serializedPopupAppearanceHolder = (AppearanceHolder)Utils.DeserializeProperty(serializationEntry, typeof(AppearanceHolder), this.serializedPopupAppearanceHolder);
						break;
				}
			}
		}

		#endregion // Deserialization Constructor

		#region Base Class Overrides

		#region CalculateLogicalSizeOfToolInstance
		
		/// <summary>
		/// Calculates the logical size of the tool based on its settings.
		/// </summary>
		/// <remarks>
		/// <p class="body">This method returns a Size 0x0 if the tool's IsVisibleOnRuntime parameter is false.</p>
		/// </remarks>		
        ///<returns>Returns the logical size of the instance of the tool.</returns> 
		protected internal override Size CalculateLogicalSizeOfToolInstance()
		{
			if ( this.ShowAsDropDownControl )
			{
				UltraToolbar owningToolbar = this.OwningToolbar;
				if ( owningToolbar.TearawayToolOwner != null )
				{
					if ( this.Control != null )
					{
						if ( owningToolbar.IsVertical )
							return new Size( this.Control.Size.Height, this.Control.Size.Width );
						// Return the size of the referenced popup control.
						return this.Control.Size;
					}

					return this.DefaultSize;
				}
			}

			return base.CalculateLogicalSizeOfToolInstance ();
		}
		#endregion CalculateLogicalSizeOfToolInstance

		#region CreateMenuAgent

		/// <summary>
		/// Function used by the UltraToolbarsManager to create a helper object for the menu tool
		/// </summary>
		internal override MenuAgentBase CreateMenuAgent( )
		{
			// since we display the control on the toolbar itself, use the toolbar
			// to provide the common functionality present on the toolbar
			//
			return new PopupControlContainerAgent( this.AttachedParentTool != null ? this.AttachedParentTool : this );
		}

		#endregion CreateMenuAgent

		#region DefaultDropDownArrowStyle

		/// <summary>
		/// Returns the preferred drop down arrow for tools of this type.
		/// </summary>
		protected override DropDownArrowStyle DefaultDropDownArrowStyle
		{
			get 
			{ 
				return DropDownArrowStyle.Segmented;
			}
		}

		#endregion DefaultDropDownArrowStyle

		#region GetObjectData

		/// <summary>
		/// Adds the data needed to serialize the object.
		/// </summary>
		/// <param name="info">SerializationInfo for this object.</param>
		/// <param name="context">StreamingContext for this object.</param>
		protected override void GetObjectData( SerializationInfo info, StreamingContext context )
		{
			base.GetObjectData( info, context );

			if ( this.ShouldSerializePopupAppearance() )
				Utils.SerializeProperty( info, "PopupAppearance", this.ExtraSharedProps.popupAppearanceHolder );
		}

		#endregion // GetObjectData

		#region GetToolbarUIElement

		/// <summary>
		/// This method is used to test or resolve the current tool as the specified element type.
		/// </summary>
		/// <param name="tool">The tool used for resolution.</param>
		/// <param name="parentElement">The UIElement to test against.</param>
		/// <param name="previousElement">An element used to seed the method's logic. If supplied the method attempts to return the 
		/// the same element. The target element is supplied if the mouse is hovering over the tool and will remain true until 
		/// the mouse leaves the tool element.</param>
		/// <param name="drawAsActive">Indicates whether the element is to be resolved in an active state.</param>		
		/// <param name="drawAsPressed">Indicates whether the element is to be resolved in a pressed state.</param>
		/// <returns>Returns the element if the tool is resolved and null if the tool is not or cannot be represented as the specified element.</returns>
		protected override UIElement GetToolbarUIElement( ToolBase tool,
			UIElement parentElement,
			UIElement previousElement,
			bool drawAsActive,
			bool drawAsPressed )
		{			
			if ( this.ShowAsDropDownControl )
			{
				ControlContainerUIElement controlElement = null;

				if ( previousElement != null 
					&& previousElement.GetType( ) == typeof( ControlContainerUIElement )
					)
					controlElement = previousElement as ControlContainerUIElement;

				if ( controlElement == null )
					controlElement = new ControlContainerUIElement( parentElement, tool, this.Control );
				else
					controlElement.InitializeElement( tool, this.Control );

				return controlElement;
			}			

			return base.GetToolbarUIElement( tool, parentElement, previousElement, drawAsActive, drawAsPressed );
		}

		#endregion GetToolbarUIElement

		#region GetToolbarUIElementType
		
		/// <summary>
		/// This method is used to get the type of element used by a ToolBase object when it is resolved within an element.
		/// </summary>
		/// <returns>Returns the type of element used by the tool when it is resolved within an element.</returns>
		protected internal override Type GetToolbarUIElementType( )
		{
			if ( this.ShowAsDropDownControl )
				return typeof( ControlContainerUIElement );

			return base.GetToolbarUIElementType( );
		}
		#endregion GetToolbarUIElementType

		#region Initialize

		/// <summary>
		/// Initializes a tool after it is constructed or deserialized. For internal use only.
		/// </summary>
		/// <param name="parentCollection">The collection which 'owns' this tool.</param>
		protected internal override void Initialize( ToolsCollectionBase parentCollection )
		{
			base.Initialize( parentCollection );

			// restore the appearance holder so that it has a reference to the 
			// manager(s) appearance collection
			if ( this.serializedPopupAppearanceHolder != null )
			{
				this.ExtraSharedProps.popupAppearanceHolder = this.serializedPopupAppearanceHolder;
				this.ExtraSharedProps.popupAppearanceHolder.SubObjectPropChanged += this.SubObjectPropChangeHandler;
				
				// release the reference
				this.serializedPopupAppearanceHolder = null;
			}

			if ( this.ToolbarsManager != null && this.ExtraSharedProps.popupAppearanceHolder != null )
				this.ExtraSharedProps.popupAppearanceHolder.Collection = this.ToolbarsManager.Appearances;
		}

		#endregion Initialize

		#region IsControlContainer

		/// <summary>
		/// Returns whether the tool contains a control or not
		/// </summary>
		public override bool IsControlContainer
		{
			get { return true; }
		}

		#endregion IsControlContainer

		#region OnPopupToolbarCreated

		/// <summary>
		/// Called when that pop up toolbar is created. This is called before the initialize is called.
		/// </summary>
		/// <remarks>
		/// <p class="note"><b>Note: </b>If you override this, make sure to <B>call the base class' method from
		/// within your overridden one.</B></p>
		/// </remarks>
		protected override void OnPopupToolbarCreated()
		{
			// data picker tools cannot be docked
			this.PopupToolbar.Settings.AllowDockTop = DefaultableBoolean.False;
			this.PopupToolbar.Settings.AllowDockBottom = DefaultableBoolean.False;
			this.PopupToolbar.Settings.AllowDockLeft = DefaultableBoolean.False;
			this.PopupToolbar.Settings.AllowDockRight = DefaultableBoolean.False;
		}

		#endregion // OnPopupToolbarCreated

		#region OnSubObjectPropChanged

		/// <summary>
		/// Called when the value of a property on a subobject changes.
		/// </summary>
		/// <param name="propChange">Infragistics.Shared.PropChangeInfo specifying details about the change such as the object that changed and the property on the object that changed.</param>
		protected override void OnSubObjectPropChanged( PropChangeInfo propChange )
		{
			// if the appearance holder exists and the object that fired the notification
			//  is part of the tool's appearance holder - route it to the tool
			if ( this.HasPopupAppearance && 
				 propChange.Source == this.ExtraSharedProps.popupAppearanceHolder.RootAppearance )
				this.NotifyPropChange( PropertyIds.PopupAppearance, propChange );
			else
				base.OnSubObjectPropChanged( propChange );
		}

		#endregion // OnSubObjectPropChanged

		#region OnTearawayToolbarCreated

		/// <summary>
		/// Called when that tearaway toolbar is created. This is called before the Initialize is called.
		/// </summary>
		/// <remarks>
		/// <p class="note"><b>Note: </b>If you override this, make sure to <B>call the base class' method from
		/// within your overridden one.</B></p>
		/// </remarks>
		protected override void OnTearawayToolbarCreated()
		{
			// data picker tools cannot be docked
			this.TearawayToolbar.Settings.AllowDockTop = DefaultableBoolean.False;
			this.TearawayToolbar.Settings.AllowDockBottom = DefaultableBoolean.False;
			this.TearawayToolbar.Settings.AllowDockLeft = DefaultableBoolean.False;
			this.TearawayToolbar.Settings.AllowDockRight = DefaultableBoolean.False;
		}

		#endregion // OnTearawayToolbarCreated

		#endregion // Base Class Overrides

		#region Properties

		#region Public Properties

		#region PopupAppearance

		/// <summary>
		/// Returns or sets the appearance used for the dropdown portion of the tool
		/// </summary>
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Visible)]
		[LocalizedCategory("LC_Appearance")]
		[LocalizedDescription("LD_PopupControlContainerToolBase_P_PopupAppearance")]
		public AppearanceBase PopupAppearance
		{
			get { return this.ExtraSharedProps.PopupAppearance; }
			set
			{
				this.ExtraSharedProps.PopupAppearance = value;
			}
		}

		#endregion // PopupAppearance

		#endregion // Public Properties

		#region Protected Properties

		#region HasPopupAppearance

		/// <summary>
		/// Returns a boolean value indicating if this tool has been allocated to store an appearance
		/// different from the manager or toolbar. Typically used at design-time for code-dom serialization.
		/// </summary>
		[Browsable(false)]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		public bool HasPopupAppearance
		{
			get { return this.ExtraSharedProps.HasPopupAppearance; }
		}

		#endregion // HasPopupAppearance		

		#region ExtraSharedPropsCount

		/// <summary>
		/// Returns the count of the number of extra shared properties provided by the tool
		/// </summary>
		[Browsable(false)]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		protected override int ExtraSharedPropsCount
		{
			get
			{
				return base.ExtraSharedPropsCount + 1;
			}
		}

		#endregion ExtraSharedPropsCount

		#endregion // Protected Properties

		#region Private Properties
		
		#region ShowAsDropDownControl

		/// <summary>
		/// Returns true if the tool is to be shown in a dropdown popup window.
		/// </summary>
		private bool ShowAsDropDownControl
		{
			get
			{
				if ( this.OwnerIsToolbar == true )
				{
					if ( this.OwningToolbar.TearawayToolOwner != null )
					{
						if ( this.OwningToolbar.TearawayToolOwner is PopupMenuTool )
							return false;

						if ( this.OwningToolbar.ToolbarType == ToolbarType.Tearaway ||
							this.OwningToolbar.TearawayToolOwner.OwnerIsToolbarsManager || 
							this.OwningToolbar.TearawayToolOwner is MdiMergePlaceholderTool )
							return true;
					}
				}

				return false;
			}
		}

		#endregion // ShowAsDropDownControl

		#region ExtraSharedProps

		private PopupControlContainerToolBaseSharedProps ExtraSharedProps
		{
			get
			{
				if ( this.GetExtraSharedProps( base.ExtraSharedPropsCount ) == null )
				{
					var sharedProps = new PopupControlContainerToolBaseSharedProps( this );

					this.SetExtraSharedProps( sharedProps, base.ExtraSharedPropsCount );
				}

				return (PopupControlContainerToolBaseSharedProps)this.GetExtraSharedProps( base.ExtraSharedPropsCount );
			}
		}

		#endregion ExtraSharedProps

		#endregion // Private Properties

		#endregion // Properties

		#region Methods

		#region Public Methods

		#region Reset

		/// <summary>
		/// Resets the tool properties.
		/// </summary>
		public override void Reset()
		{
			base.Reset();

			this.ResetPopupAppearance();
		}

		#endregion // Reset

		#region ResetPopupAppearance

		/// <summary>
		/// Resets the popup appearance to the default value.
		/// </summary>
		/// <seealso cref="PopupAppearance"/>
		[EditorBrowsable( EditorBrowsableState.Advanced )]
		public void ResetPopupAppearance()
		{
			this.ExtraSharedProps.ResetPopupAppearance();
		}

		#endregion ResetPopupAppearance

		#endregion // Public Methods

		#region Private Methods

		#region ShouldSerializePopupAppearance

		/// <summary>
		/// Indicates if the PopupAppearance property should be persisted.
		/// </summary>
		/// <returns>True if the tool is not shared and the appearance has been modified.</returns>
		protected bool ShouldSerializePopupAppearance()
		{
			return this.IsRootTool && this.ExtraSharedProps.ShouldSerializePopupAppearance();
		}

		#endregion ShouldSerializePopupAppearance		

		#endregion Private Methods

		#endregion // Methods		
		
		#region PopupControlContainerToolBaseSharedProps nested class
		
		private class PopupControlContainerToolBaseSharedProps : SubObjectBase
		{
			#region Private Members

			private PopupControlContainerToolBase owningTool = null;

			#endregion // Private Members
				
			#region Constructor

			internal PopupControlContainerToolBaseSharedProps( PopupControlContainerToolBase owningTool )
			{
				this.owningTool = owningTool;
			}

			#endregion // Constructor

			#region Internal Members

			
			#region PopupAppearance
			
			internal AppearanceHolder popupAppearanceHolder = null;

			internal AppearanceBase PopupAppearance
			{
				get 
				{
					if ( this.popupAppearanceHolder == null )
					{
						this.popupAppearanceHolder = new AppearanceHolder();
						this.popupAppearanceHolder.SubObjectPropChanged += this.owningTool.SubObjectPropChangeHandler;
					}

					if ( this.owningTool.ToolbarsManager != null )
						this.popupAppearanceHolder.Collection = this.owningTool.ToolbarsManager.Appearances;

					return this.popupAppearanceHolder.Appearance;
				}
				set
				{
					if ( this.popupAppearanceHolder == null ||
						 this.popupAppearanceHolder.HasAppearance == false ||
						 value != this.popupAppearanceHolder.Appearance )
					{
						if ( this.popupAppearanceHolder == null )
						{
							this.popupAppearanceHolder = new AppearanceHolder();
							this.popupAppearanceHolder.SubObjectPropChanged += this.owningTool.SubObjectPropChangeHandler;
						}

						if ( this.owningTool.ToolbarsManager != null )
							this.popupAppearanceHolder.Collection = this.owningTool.ToolbarsManager.Appearances;

						this.popupAppearanceHolder.Appearance = value;

						this.owningTool.CallNotifyPropChange( PropertyIds.PopupAppearance );
					}
				}
			}

			#endregion PopupAppearance
		
			#region HasPopupAppearance

			internal bool HasPopupAppearance
			{
				get
				{
					return this.popupAppearanceHolder != null && this.popupAppearanceHolder.HasAppearance;
				}
			}

			#endregion HasPopupAppearance

			#region ShouldSerializePopupAppearance

			internal bool ShouldSerializePopupAppearance()
			{
				return this.HasPopupAppearance && this.popupAppearanceHolder.ShouldSerialize();
			}

			#endregion ShouldSerializePopupAppearance

			#region ResetPopupAppearance

			internal void ResetPopupAppearance()
			{
				if ( this.HasPopupAppearance )
				{
					this.popupAppearanceHolder.Reset();
					this.owningTool.CallNotifyPropChange( PropertyIds.PopupAppearance );
				}
			}

			#endregion ResetPopupAppearance

			#endregion Internal Members
		}

		#endregion // PopupControlContainerToolBaseSharedProps nested class
	}
}

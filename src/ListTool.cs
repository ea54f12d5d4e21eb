using System;
using System.Drawing;
using System.Xml.Serialization;
using System.ComponentModel;
using System.Runtime.Serialization;
using Infragistics.Shared;
using System.Data;
using Infragistics.Shared.Serialization;

namespace Infragistics.Win.UltraWinToolbars
{
    /// <summary>
	/// A bulletined list from which the user can choose an item.
	/// </summary>
	[ Serializable() ]
	[ TypeConverter( typeof( ListTool.ListToolConverter ) )]
	public class ListTool : ToolBase, ISerializable
	{
        #region Private Members

		private ListToolExtraSharedProps serializedProps = null;

		private int itemToResolve = -1;

        #endregion Private Members

        #region Constructor

		/// <summary>
		/// Initializes a new instance of the ListTool class.
		/// </summary>
		/// <param name="key">The key that uniquely identifies the tool in the ToolsCollection.</param>
		public ListTool( string key ) : base( key )		
		{
		}

		#endregion Constructor

		#region Deserialization Constructor
	
		/// <summary>
		/// Deserialization constructor.
		/// </summary>
		/// <param name="info">The SerializationInfo containing the data to deserialize this
		/// instance.</param>
		/// <param name="context">The StreamingContext containing the context information 
		/// for the deserialization of this instance.</param>
		protected ListTool( SerializationInfo info, StreamingContext context ) : base( info, context )
		{
			this.serializedProps = null;
			this.itemToResolve = -1;

			foreach( SerializationEntry serEntry in info )
			{
				switch ( serEntry.Name )
				{
					case "ListToolItems":

						this.SerializedProps.listToolItems = 
							(Infragistics.Win.UltraWinToolbars.ListToolItemsCollection)Utils.DeserializeProperty( serEntry, typeof(Infragistics.Win.UltraWinToolbars.ListToolItemsCollection), null );
						break;

					case "MaxItemsToDisplay":

						this.SerializedProps.maxItemsToDisplay = 
							(int)Utils.DeserializeProperty( serEntry, typeof(int), this.MaxItemsToDisplay );

						break;

					case "MoreItemsText":

						this.SerializedProps.moreItemsText = 
							(string)Utils.DeserializeProperty( serEntry, typeof(string), this.MoreItemsText );

						break;

					case "DisplayCheckmark":

						this.SerializedProps.displayCheckmark = 
							(bool)Utils.DeserializeProperty(serEntry, typeof(bool), this.DisplayCheckmark);

						break;
				}
			}
		}

		#endregion Deserialization Constructor

		#region ISerializable.GetObjectData

		void System.Runtime.Serialization.ISerializable.GetObjectData( System.Runtime.Serialization.SerializationInfo info, System.Runtime.Serialization.StreamingContext context )
		{
			this.GetObjectData( info, context );
		}

		#endregion //ISerializable.GetObjectData	
    
		#region DisplayCheckmark

		/// <summary>
		/// Determines whether a checkmark is displayed next to the items when they are displayed as menu items or not.
		/// </summary>
		[LocalizedDescription("LD_ListTool_P_DisplayCheckmark")]
		[LocalizedCategory("LC_Appearance")]
		public bool DisplayCheckmark
		{
			get 
			{
				return this.ExtraSharedProps.DisplayCheckmark;
			}
			set 
			{
				this.ExtraSharedProps.DisplayCheckmark = value;
			}
		}

		/// <summary>
		/// Returns true if the DisplayCheckmark property should be persisted.
		/// </summary>
		protected bool ShouldSerializeDisplayCheckmark()
		{
			bool defaultVal = true; 

			return this.IsRootTool && ( DisplayCheckmark != defaultVal );
		}

		/// <summary>
		/// Resets the DisplayCheckmark property back to its default value.
		/// </summary>
		/// <remarks><seealso cref="DisplayCheckmark"/></remarks>
		[EditorBrowsable( EditorBrowsableState.Advanced )]
		public void ResetDisplayCheckmark( )
		{
			this.DisplayCheckmark = true;
		}
		#endregion // DisplayCheckmark

		#region ListToolItems
		/// <summary>
		/// Returns or sets the collection of ListToolItems that define the contents of the List tool.
		/// </summary>
		/// <remarks>
		/// <para class="body">Use ListToolItems to define the ListToolItems for a ListTool contained in an UltraToolbar.</para>
		/// </remarks>
		[LocalizedDescription("LD_ListTool_P_ListToolItems")]
		[LocalizedCategory("LC_Data")]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
		public ListToolItemsCollection ListToolItems
		{
			get
			{	
				return this.ExtraSharedProps.ListToolItems;
			}
		}

		/// <summary>
		/// Returns true if the ListToolItems property should be persisted.
		/// </summary>
		[ EditorBrowsable( EditorBrowsableState.Never ) ]
		protected virtual bool ShouldSerializeListToolItems()
		{
			return (
				this.IsRootTool &&
				null != this.ListToolItems &&
				this.ListToolItems.Count > 0 );
		}

		/// <summary>
		/// Resets the ListToolItems property back to its default value.
		/// </summary>
		/// <remarks><seealso cref="ListToolItems"/></remarks>
		[EditorBrowsable( EditorBrowsableState.Advanced )]
		public void ResetListToolItems( )
		{
			this.VerifyCanBeModified();

			this.ExtraSharedProps.ListToolItems.Clear();
		}
		#endregion // ListToolItems

		#region MaxItemsToDisplay
		/// <summary>
		/// Returns or sets the maximum number of rows visible in the ListTool when displayed on a toolbar. The dropdown portion of the tool displays ListToolItems with related settings.
		/// </summary>
		/// <remarks>
		/// <para class="body">Use MaxItemsToDisplay to set the maximum number of rows the ListTool displays within its dropdown list box.</para>
		/// </remarks>
		[LocalizedCategory("LC_Appearance")]
		[LocalizedDescription("LD_ListTool_P_MaxItemsToDisplay")]
		public int MaxItemsToDisplay
		{
			get 
			{
				return this.ExtraSharedProps.MaxItemsToDisplay;
			}
			set 
			{
				this.ExtraSharedProps.MaxItemsToDisplay = value;
			}
		}

		/// <summary>
		/// Returns true if the MaxItemsToDisplay property should be persisted.
		/// </summary>
		protected bool ShouldSerializeMaxItemsToDisplay()
		{
			// Return IsRootTool rather than checking
			// IsInToolCollection so that items that are deleted
			// do not have this serialized
			// 
			return (this.IsRootTool && this.MaxItemsToDisplay != 0);
		}

		/// <summary>
		/// Resets the MaxItemsToDisplay property back to its default value.
		/// </summary>
		/// <remarks><seealso cref="MaxItemsToDisplay"/></remarks>
		[EditorBrowsable( EditorBrowsableState.Advanced )]
		public void ResetMaxItemsToDisplay( )
		{
			this.MaxItemsToDisplay = 0;
		}
		#endregion // MaxItemsToDisplay

		#region MoreItemsText
		/// <summary>
		/// Returns or sets the appended text at the end of the ListToolItems. 
		/// </summary>
		/// <remarks>
		/// <para class="body">To remind the user that there are more items in the list than those which are visible, the List tool displays MoreItemsText at the end of the ListToolItems collection as a hint to the user that they can continue scrolling through the list. Use MoreItemsText to change the default text to suit the context of the toolbar.</para>
		/// </remarks>
		[LocalizedDescription("LD_ListTool_P_MoreItemsText")]
		[LocalizedCategory("LC_Data")]
		public string MoreItemsText
		{
			get 
			{
				return this.ExtraSharedProps.MoreItemsText;
			}
			set 
			{
				this.ExtraSharedProps.MoreItemsText = value;
			}
		}

		/// <summary>
		/// Returns true if the MoreItemsText property should be persisted.
		/// </summary>
		[EditorBrowsable( EditorBrowsableState.Advanced )]
		protected bool ShouldSerializeMoreItemsText()
		{
			return this.IsRootTool && (this.MoreItemsText != this.DefaultMoreItemsText);
		}

		/// <summary>
		/// Resets the MoreItemsText property back to its default value.
		/// </summary>
		/// <remarks><seealso cref="MoreItemsText"/></remarks>
		[EditorBrowsable( EditorBrowsableState.Advanced )]
		public void ResetMoreItemsText( )
		{
			this.MoreItemsText = this.DefaultMoreItemsText;
		}
		#endregion // MoreItemsText

		#region SelectedItem
		/// <summary>
		/// Returns the selected item in the list.
		/// </summary>
		[Browsable( false )]
		[DesignerSerializationVisibility( DesignerSerializationVisibility.Hidden )]
		public ListToolItem SelectedItem
		{
			get
			{

				if ( this.SelectedItemIndex > -1 && this.SelectedItemIndex < this.ListToolItems.Count )
				{
					return ListToolItems[ this.SelectedItemIndex ];
				}
				else
				{
					this.SelectedItemIndex = -1;
					return null;
				}
			}
		}
		#endregion // SelectedItem

		#region SelectedItemIndex
		/// <summary>
		/// Returns or sets the index of the item in the ListToolItems collection that is currently selected.
		/// </summary>
		/// <remarks>
		/// Returns or sets the index of the item in the ListToolItems collection that is currently selected. Use in code to specify the currently selected list item.
		/// </remarks>
		[Browsable( false )]
		[DesignerSerializationVisibility( DesignerSerializationVisibility.Hidden )]
		public virtual int SelectedItemIndex
		{
			get
			{
				// The SelectedItemIndex proptery is
				// really a shared property and this 
				// property gets the value from the
                // extra shared props of the tool
				//
				return this.ExtraSharedProps.SelectedItemIndex;
			}
			set
			{
				// If we shoud display the checkmark
				// toggle the index when the same
				// value is set
				//
				if (this.DisplayCheckmark)
				{
					if (this.ExtraSharedProps.SelectedItemIndex == value)
						this.ExtraSharedProps.SelectedItemIndex = -1;
					else
						this.ExtraSharedProps.SelectedItemIndex = value;
				}
				else
				{
					this.ExtraSharedProps.SelectedItemIndex = value;
				}

				// Don't fire ToolClick when the collection is loading.
				//
				if ( null != this.ToolbarsManager && 
					this.ToolbarsManager.Initialized &&
					value > -1 && value < this.ListToolItems.Count )
				{
					ToolClickEventArgs e = 
						new ToolClickEventArgs( this, this.ListToolItems[ value ] );
					this.ToolbarsManager.FireEvent( ToolbarEventIds.ToolClick, e );
				}
			}
		}
		#endregion // SelectedItemIndex

		#region DefaultMoreItemsText
		/// <summary>
		/// Returns a locaized Default MoreItemsText string.
		/// </summary>
		internal protected virtual string DefaultMoreItemsText
		{
			get 
			{
				return SR.GetString("MoreItemsPrompt");
			}
		}
		#endregion DefaultMoreItemsText

		#region IsListItemsCollectionReadOnly
		/// <summary>
		/// Specifies whether the ListToolItemsCollection is read-only, i.e. items cannot be added, removed or cleared. 
		/// </summary>
		internal protected virtual bool IsListItemsCollectionReadOnly
		{
			get
			{
				return false;
			}
		}
		#endregion //IsListItemsCollectionReadOnly

		#region SerializedProps

		private ListToolExtraSharedProps SerializedProps
		{
			get
			{
				if ( null == this.serializedProps )
					this.serializedProps = new ListToolExtraSharedProps( this );

				return this.serializedProps;
			}
		}
		#endregion // SerializedProps

		#region Methods

		#region Private/Internal Methods

		#region Reset
        /// <summary>
		/// Resets all properties of the ListTool to their default values.
		/// </summary>
		public override void Reset()
		{
			// call the base class implementation first
			// 
			base.Reset();

            this.ResetListToolItems();
			this.ResetMaxItemsToDisplay();
			this.ResetMoreItemsText();
			this.ResetDisplayCheckmark();
		}
		#endregion Reset

        #region ResolveAppearance(int listItemIndex, ref AppearanceData appearance, ref AppearancePropFlags requestedProps, bool drawAsActive, bool drawAsPressed)
        /// <summary>
		/// Resolves the appearance that will be applied to the row which we want to draw with appearance.
		/// </summary>
		/// <param name="listItemIndex">Index of the list item to resolve the appearance for.</param>
		/// <param name="appearance">Reference argument.  The passed in object should be one just created with the default constructor.  This method will then fill in the properties that it is resolving.</param>
		/// <param name="requestedProps">Reference argument, Specifies the properties you want resolved.  It is recommended that you just pass in AppearancePropFlags.AllRenderingPositioned.</param>
		/// <param name="drawAsActive">Specifies if the item is active</param>
		/// <param name="drawAsPressed">Specifies whether the item in pressed state</param>
		public void ResolveAppearance(int listItemIndex, ref AppearanceData appearance, ref AppearancePropFlags requestedProps, bool drawAsActive, bool drawAsPressed)
		{
			this.itemToResolve = listItemIndex;

			this.ResolveAppearance(ref appearance, ref requestedProps, drawAsActive, drawAsPressed);

			this.itemToResolve = -1;
		}
		#endregion ResolveAppearance(int listItemIndex, ref AppearanceData appearance, ref AppearancePropFlags requestedProps, bool drawAsActive, bool drawAsPressed)

		#endregion Private/Internal Methods

		#region Protected Methods
		
		#region Clone
		/// <summary>
		/// Called to retrieve a clone (copy) of the tool. 
		/// </summary>
		/// <remarks>
		/// <p class="body">This protected method is overridden in derived classes 
		/// to return an instance of that particular tool class. It is called internally
		/// within the UltraWinToolbars infrastructure to copy properties from a PropertySettings 
		/// object to the ToolSettings object.</p>
		/// </remarks>
		/// <param name="cloneNewInstance">True if a new instance of the derived tool is required, 
		/// or false if an instance has already been created and this call therefore requires only
		/// a copy of the tool's properties.</param>
		protected internal override ToolBase Clone( bool cloneNewInstance )
		{
			ListTool newTool = new ListTool( this.Key );
			newTool.InitializeFrom( this, cloneNewInstance );
			return newTool;
		}
		#endregion Clone

		#region GetObjectData
		/// <summary>
		/// Overriden.  Serializes the object.
		/// </summary>
		/// <param name="info">The SerializationInfo containing the data to serialize this
		/// instance.</param>
		/// <param name="context">The StreamingContext containing the context information 
		/// for the serialization of this instance.</param>
		protected override void GetObjectData( SerializationInfo info, StreamingContext context )
		{
			// give the base class a chance to serialize its part
			// 
			base.GetObjectData( info, context );
				
			// serialize 'ListToolItems'
			//
			if ( this.ShouldSerializeListToolItems() )				
				Utils.SerializeProperty( info, "ListToolItems", this.ListToolItems );

			// serialize 'MaxItemsToDisplay' property
			// 
			if ( this.ShouldSerializeMaxItemsToDisplay() )
				Utils.SerializeProperty( info, "MaxItemsToDisplay", this.MaxItemsToDisplay );

			// serialize 'MoreItemsText'
			// 
			if ( this.ShouldSerializeMoreItemsText() )
				Utils.SerializeProperty( info, "MoreItemsText", this.MoreItemsText );

			// serialize 'DisplayCheckmark'
			//
			if ( this.ShouldSerializeDisplayCheckmark() )
				Utils.SerializeProperty( info, "DisplayCheckmark", this.DisplayCheckmark );
		}
		#endregion GetObjectData

		#region GetToolbarUIElementType
		/// <summary>
		/// Called to retrieve the type of the ToolbarUIElement that will
		/// be created for this tool.
		/// </summary>
		protected internal override Type GetToolbarUIElementType()
		{
			return null;
		}
		#endregion // GetToolbarUIElementType

		#region Initialize
		/// <summary>
		/// Called after the tool has been added to a ToolsCollection
		/// </summary>
		/// <param name="parentCollection">The ToolsCollection to which the tool was added</param>
		protected internal override void Initialize(ToolsCollectionBase parentCollection)
		{
			base.Initialize(parentCollection);

			if (null != serializedProps)
			{
				this.ExtraSharedProps.maxItemsToDisplay = serializedProps.maxItemsToDisplay;
				this.ExtraSharedProps.moreItemsText = serializedProps.moreItemsText;

				if (null != this.serializedProps.listToolItems)
				{
					this.ExtraSharedProps.listToolItems = serializedProps.listToolItems;
					
					this.ExtraSharedProps.listToolItems.Initialize(this);
					this.ExtraSharedProps.listToolItems.SubObjectPropChanged +=
						this.SubObjectPropChangeHandler;
				}

				this.ExtraSharedProps.displayCheckmark = this.serializedProps.displayCheckmark;

				this.serializedProps = null;
			}
		}
		#endregion Initialize

		#region InitializeFrom
		/// <summary>
		/// Called to initialize a tool from a source tool. 
		/// </summary>
		/// <param name="sourceTool">The tool that is to be used as the source of the initialization.</param>
		/// <param name="cloneNewInstance">True if this is being called as part of a cloning operation.</param>
		protected internal override void InitializeFrom(ToolBase sourceTool, bool cloneNewInstance)
		{
			base.InitializeFrom(sourceTool, cloneNewInstance);

			if (!cloneNewInstance)
			{
				// This method is expected to be only call after the instance has
				// been initialized via the Initialize() method. Since we are initializing
				// this instance from the specified source tool, we expect this instance
				// to be initialized.
				
				this.ExtraSharedProps.maxItemsToDisplay =           ((ListTool)sourceTool).ExtraSharedProps.MaxItemsToDisplay;
				this.ExtraSharedProps.moreItemsText =               ((ListTool)sourceTool).ExtraSharedProps.MoreItemsText;
				this.ExtraSharedProps.displayCheckmark =            ((ListTool)sourceTool).ExtraSharedProps.DisplayCheckmark;
 
				for (int i = 0; i < ((ListTool)sourceTool).ExtraSharedProps.ListToolItems.Count; i++)
					this.ExtraSharedProps.ListToolItems.Add(((ListTool)sourceTool).ExtraSharedProps.ListToolItems[i].Clone());
			}
		}
		#endregion InitializeFrom

		#region IsVisibleOnToolbars
		/// <summary>
		/// Called to determine if the tool should be visible on toolbars.
		/// </summary>
		/// <remarks>
		/// <p class="body">This property returns a boolean value that is used
		/// internally by the UltraToolbarsManager to determine if the tool is
		/// visible. Whether a tool is visible or not on toolbars is based on
		/// many different factors including the the instance properties of the tool
		/// as well as the state of the associated ToolbarsManager. This property is a
		/// read-only property since there is no public API for making a tool visible
		/// or hidden.</p>
		/// <p class="body">In the implementation of this method, tool classes which require
		/// custom visiblity logic should override this member and implement the visiblity
		/// logic and return a boolean value descibing the visiblity state. If the tool class
		/// has no custom visiblity logic then the base class implementation should be called
		/// and the value returned to the caller.</p>
		/// </remarks>
		protected internal override bool IsVisibleOnToolbars
		{
			get
			{
				return false;
			}
		}
		#endregion IsVisibleOnToolbars

		#region OnSubObjectPropChanged
		/// <summary>
		/// Called when a SubObject property has changed.
		/// </summary>
		protected override void OnSubObjectPropChanged( PropChangeInfo propChange)
		{
			if (propChange.Source == this.ExtraSharedProps.listToolItems)
			{
				if (null != this.SharedProps)
				{
					// iterate over each instance of this tool and reset its dropdown
					//
					foreach (ToolBase toolInst in this.SharedProps.ToolInstances)
					{
						if (toolInst.OwnerIsMenu)
							toolInst.OwningMenu.ResetDropDownVersion();
					}
				}

				this.NotifyPropChange( PropertyIds.ListToolItems, propChange );
				return;
			}

			base.OnSubObjectPropChanged( propChange );
		}
		#endregion OnSubObjectPropChanged

		#region ResolveAppearancePhase
		/// <summary>
		/// Called to resolve the appearance properties.
		/// </summary>
		/// <param name="phase">An enumeration of the phase in the resolution process with values of First, Tool, Style, and Default.</param>
		/// <param name="manager">A reference to the UltraToolbarsManager the tool belongs to.</param>
		/// <param name="menuSettings">A refrence to the MenuSettings object related to the tool. This value can be null if the tool is not on a menu.</param>
		/// <param name="toolbarSettings">A reference to the ToolbarSettings object related to the tool.</param>
		/// <param name="appearance">A reference to the AppearanceData object that describes the resolved appearance. This is a reference object so you can set what you want resolved.</param>
		/// <param name="requestedProps">A reference the AppearancePropFlags which describe the properties to be resolved. This is a reference object so you can specify what you what resolved.</param>
		/// <param name="editArea">True if the item is being used in an editing area.</param>
		/// <param name="drawAsActive">True if the tool should be drawn as Active. Remember that Active does not mean the tool is currently being hovered over with the mouse.</param>
		/// <param name="drawAsPressed">True if the tool should be drawn as Pressed.</param>
		/// <param name="largeImages">Should the large images be drawn</param>
		protected override void ResolveAppearancePhase( 
			ToolBase.AppearanceResolutionPhase phase,
			UltraToolbarsManager manager, 
			Infragistics.Win.UltraWinToolbars.MenuSettings menuSettings, 
			Infragistics.Win.UltraWinToolbars.ToolbarSettings toolbarSettings,
			ref AppearanceData appearance, 
			ref AppearancePropFlags requestedProps, 
			bool editArea, 
			bool drawAsActive, 
			bool drawAsPressed, 
			bool largeImages )
		{
			if (ToolBase.AppearanceResolutionPhase.Tool == phase)
			{
				if (drawAsActive)
				{
					if ( manager.IsXpOr2003Style )
					{
						if (0 != (requestedProps & AppearancePropFlags.BackColor))
						{
							if ( manager.Style == ToolbarStyle.XP )
								appearance.BackColor = XPItemColor.HighlightMouseOver;
							else
								appearance.BackColor = Office2003Colors.HighlightPopupMenuItem;
							requestedProps = requestedProps & ~AppearancePropFlags.BackColor;
						}
						if (0 != (requestedProps & AppearancePropFlags.BackGradientStyle))
						{
							appearance.BackGradientStyle = GradientStyle.Vertical;
							requestedProps = requestedProps & ~AppearancePropFlags.BackGradientStyle;
						}
						if (0 != (requestedProps & AppearancePropFlags.BorderColor))
						{
							appearance.BorderColor = XPItemColor.HighlightBorder;
							requestedProps = requestedProps & ~AppearancePropFlags.BorderColor;
						}
					}
					else if (null != menuSettings)
					{
						if (0 != (requestedProps & AppearancePropFlags.BackColor))
						{
							appearance.BackColor = System.Drawing.SystemColors.Highlight;
							requestedProps = requestedProps & ~AppearancePropFlags.BackColor;
						}
						if (0 != (requestedProps & AppearancePropFlags.ForeColor))
						{
							appearance.ForeColor = System.Drawing.SystemColors.HighlightText;
							requestedProps = requestedProps & ~AppearancePropFlags.ForeColor;
						}
						if (0 != (requestedProps & AppearancePropFlags.BackGradientStyle))
						{
							appearance.BackGradientStyle = GradientStyle.Vertical;
							requestedProps = requestedProps & ~AppearancePropFlags.BackGradientStyle;
						}
					}
				}

				if ( this.itemToResolve >= 0 && this.itemToResolve < this.ListToolItems.Count )
				{
					ListToolItem listToolItem = this.ListToolItems[ this.itemToResolve ];

					if ( null != listToolItem && listToolItem.HasAppearance )
						listToolItem.Appearance.MergeData( ref appearance, ref requestedProps );
				}

			}
			base.ResolveAppearancePhase(phase, manager, menuSettings, toolbarSettings, 
				ref appearance, ref requestedProps, editArea, drawAsActive, drawAsPressed, largeImages);
		}
		#endregion ResolveAppearancePhase

		#endregion Protected Methods

		#endregion Methods	
    
		#region ExtraSharedProps

		/// <summary>
		/// Returns the number of extra shared property objects used by the tool.
		/// </summary>
		[Browsable( false )]
		[DesignerSerializationVisibility( DesignerSerializationVisibility.Hidden )]
		protected override int ExtraSharedPropsCount
		{
			get
			{
				return base.ExtraSharedPropsCount + 1;
			}
		}

		private ListToolExtraSharedProps ExtraSharedProps
		{
			get
			{
				if ( null == this.GetExtraSharedProps( base.ExtraSharedPropsCount ) )
				{
					ListToolExtraSharedProps extraProps = new ListToolExtraSharedProps( this );
					this.SetExtraSharedProps( extraProps, base.ExtraSharedPropsCount );
				}

				return (ListToolExtraSharedProps)this.GetExtraSharedProps( base.ExtraSharedPropsCount );
			}
		}

		private class ListToolExtraSharedProps : SubObjectBase
		{
			internal string moreItemsText;
			private ListTool owningTool = null;

			internal ListToolItemsCollection listToolItems = null;
			private int selectedItemIndex = -1;
			internal int maxItemsToDisplay = 0;
			internal bool displayCheckmark = true;

			internal ListToolExtraSharedProps(ListTool owningTool)
			{
				this.owningTool = owningTool;
				this.moreItemsText = this.owningTool.DefaultMoreItemsText;
			}

			#region DisplayCheckmark
			internal bool DisplayCheckmark
			{
				get { return this.displayCheckmark; }
				set
				{
					if (value != this.displayCheckmark)
					{
						this.owningTool.VerifyCanBeModified();

						this.displayCheckmark = value;

						this.owningTool.CallNotifyPropChange(PropertyIds.DisplayCheckmark);
					}
				}
			}
			#endregion // DisplayCheckmark

			#region ListToolItems
			internal ListToolItemsCollection ListToolItems
			{
				get
				{
					if ( null == this.listToolItems )
					{
						this.listToolItems = new ListToolItemsCollection(this.owningTool);

						this.listToolItems.SubObjectPropChanged += this.owningTool.GetSubObjectPropChangeHandler();
					}

					return this.listToolItems;
				}
			}
			#endregion ListToolItems

			#region MaxItemsToDisplay
			internal int MaxItemsToDisplay
			{
				get 
				{
					return this.maxItemsToDisplay;
				}
				set 
				{
					if (value != this.maxItemsToDisplay)
					{						
						this.owningTool.VerifyCanBeModified();

						this.maxItemsToDisplay = value;

						this.owningTool.CallNotifyPropChange(PropertyIds.MaxItemsToDisplay);
					}
				}
			}
			#endregion // MaxItemsToDisplay

			#region MoreItemsText
			/// <summary>
			/// Specifies the text to be placed at the end of the ListToolItems
			/// </summary>
			public string MoreItemsText
			{
				get 
				{
					return this.moreItemsText;
				}
				set 
				{
					if (this.moreItemsText!= value)
					{
						this.owningTool.VerifyCanBeModified();
						this.moreItemsText = value;
						this.owningTool.CallNotifyPropChange(PropertyIds.MoreItemsText);
					}
				}
			}
			#endregion MoreItemsText

			#region SelectedItemIndex
			/// <summary>
			/// Returns or sets the index of the selected item
			/// </summary>
			internal int SelectedItemIndex
			{
				get
				{	
					if ( this.selectedItemIndex > this.ListToolItems.Count - 1 )
						this.selectedItemIndex = this.ListToolItems.Count - 1;

					return this.selectedItemIndex;				
				}
				set
				{
					if ( value != this.selectedItemIndex )
					{
						this.owningTool.VerifyCanBeModified();

						if ( value < 0 )
							value = -1;

						if ( value > this.ListToolItems.Count - 1 )
							throw new ArgumentOutOfRangeException( SR.GetString( "LE_V2_Exception_11" ) );
						
						this.selectedItemIndex = value;					
					}
				}
			}
			#endregion SelectedItemIndex
		}

		#endregion ExtraSharedProps	
 
		#region ListToolConverter Class
		/// <summary>
		/// Type converter that allows a ListTool to be converted to an InstanceDescriptor for code generation.
		/// </summary>
		public class ListToolConverter : ExpandableObjectConverter
		{
			public override bool CanConvertTo(ITypeDescriptorContext context, Type destinationType)
			{


				// to convert to source code
				//
				if( destinationType == typeof( System.ComponentModel.Design.Serialization.InstanceDescriptor ) )
					return true;

				return base.CanConvertTo(context, destinationType);
			}

			public override object ConvertTo(ITypeDescriptorContext context, System.Globalization.CultureInfo culture, object value, Type destinationType)
			{


				// to convert to source code
				//
				if( destinationType == typeof( System.ComponentModel.Design.Serialization.InstanceDescriptor ) )
				{
					// generated code example:
					//
					//		UltraToolbarsManager1.Tools.AddRange(new Infragistics.Win.UltraWinToolbars.ToolBase[] {
					//			new Infragistics.Win.UltraWinToolbars.ListTool("ListTool1")});


					System.Reflection.ConstructorInfo ctor = 
						typeof( ListTool ).GetConstructor( new Type[] { typeof( string ) } );

					ListTool listTool = (ListTool)value;

					return new System.ComponentModel.Design.Serialization.InstanceDescriptor( ctor, new object[] { listTool.Key }, false );
				}

				return base.ConvertTo(context, culture, value, destinationType);
			}

		}
		#endregion ListToolConverter Class
    }
}

using System;
using System.Text;
using System.ComponentModel;
using System.Runtime.Serialization;
using Infragistics.Shared;
using Infragistics.Shared.Serialization;

namespace Infragistics.Win.UltraWinToolbars
{
    /// <summary>
	/// Represents a single item in the list of a ListTool.
	/// </summary>
	[ Serializable() ]
	[ TypeConverter( typeof( ListToolItem.ListToolItemConverter ) )]
	public class ListToolItem : KeyedSubObjectBase, ISerializable
	{
		private AppearanceHolder appearanceHolder = null;

		private bool isChecked = false;

		private string text = string.Empty;

		private object itemValue = null;

		/// <summary>
		/// Initializes a new instance of the ListToolItem class.
		/// </summary>
		public ListToolItem()
		{
		}

		/// <summary>
		/// Initializes a new instance of the ListToolItem class.
		/// </summary>
		public ListToolItem( string key ) : base(key)
		{
		}

		/// <summary>
		/// Initializes a new instance of the <see cref="ListToolItem"/> class using the specified key, text, and checked state.
		/// </summary>
		/// <param name="key">Unique identifier for the tool.</param>
		/// <param name="text">The item text.</param>
		/// <param name="isChecked">The checked state.</param>
		public ListToolItem( string key, string text, bool isChecked ) : base(key)
		{
			this.text = text;
			this.isChecked = isChecked;
		}

		#region Deserialization constructor
		/// <summary>
		/// Deserialization constructor.
		/// </summary>
		/// <param name="info">The SerializationInfo containing the data to deserialize this
		/// instance.</param>
		/// <param name="context">The StreamingContext containing the context information 
		/// for the deserialization of this instance.</param>
		protected ListToolItem( SerializationInfo info, StreamingContext context )
		{
			// go through the elements in the serialization info and
			// init members from the deserialized values
			// 
			foreach( SerializationEntry serEntry in info )
			{
				// depending on the name of the current serialized member,
				// cast the value object to a member field
				// 
				switch ( serEntry.Name )
				{
					case "Appearance":

						this.appearanceHolder = 
							(AppearanceHolder)Utils.DeserializeProperty( serEntry, 
							typeof(AppearanceHolder), this.appearanceHolder );

						break;
					
					case "Key":

						this.Key = 
							(string)Utils.DeserializeProperty( serEntry, 
							typeof(string), this.Key );

						break;

					case "Tag":
						
						// Use the new native .Net serialization
						//
						this.DeserializeTag( serEntry );

						break;

					case "Text":

						this.text = 
							(string)Utils.DeserializeProperty( serEntry, 
							typeof(string), this.text );

						break;

					case "Value":
						
						this.itemValue = Utils.DeserializeObjectProperty( serEntry );

						break;
				}
			}
		}
		#endregion Deserialization constructor

		#region ISerializable.GetObjectData
		void System.Runtime.Serialization.ISerializable.GetObjectData( SerializationInfo info, StreamingContext context )
		{
			// Set the AssemblyName property on the serialization info from this
			// assembly.
			//
			info.AssemblyName = "Infragistics.Win.UltraWinToolbars";

			// serialize Appearance
			// 
			if ( this.ShouldSerializeAppearance( ) )
				Utils.SerializeProperty( info, "Appearance", this.appearanceHolder );

			// serialize Key
			// 
			if ( this.ShouldSerializeKey( ) )
				Utils.SerializeProperty( info, "Key", this.Key );

			this.SerializeTag( info );

			// serialize Text
			// 
			if ( this.ShouldSerializeText( ) )
				Utils.SerializeProperty( info, "Text", this.text );

			// serialize Value
			// 
			if ( this.ShouldSerializeValue( ) )
				Utils.SerializeObjectProperty( info, "Value", this.itemValue );
		}
		#endregion ISerializable.GetObjectData

		#region OnSubObjectPropChanged

		/// <summary>
		/// Called when a SubObject property has changed and allows the derived class to take some action before the parent PropertyChanged event. This method is also called when a PropertyChanged event is fired from a SubObject contained in a list.
		/// </summary>
		/// <param name="propChange">Information about the original source of the notification.</param>
		protected override void OnSubObjectPropChanged( PropChangeInfo propChange)
		{	
			if ( this.HasAppearance && 
				this.appearanceHolder.RootAppearance == propChange.Source )
			{	
				this.NotifyPropChange( PropertyIds.Appearance, propChange );
				return;
			}
		}
		#endregion OnSubObjectPropChanged

		#region ToString
		/// <summary>
		/// Returns the string representation of the object.
		/// </summary>
		public override string ToString() 
		{
			StringBuilder sb = new StringBuilder( );

			bool bAddSpace = false;

			if ( this.text != null && this.text.Length > 0 )
			{
				sb.Append( this.text );
				bAddSpace = true;
			}

			string key = this.Key;
            
			if ( key != null && key.Length > 0 )
			{
				if ( bAddSpace )
					sb.Append( " - [" );
				else
					sb.Append( "[" );

				sb.Append( this.Key );
				sb.Append( "]" );
			}
			else
			{
				sb.Append( " " );
			}

			return sb.ToString();
		}
		#endregion ToString

		#region Appearance
		/// <summary>
		/// Returns or sets the appearance of the tool.
		/// </summary>
		[LocalizedDescription("LD_ListToolItem_P_Appearance")]
		[LocalizedCategory("LC_Appearance")]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Visible)]
		public AppearanceBase Appearance
		{
			get
			{

				if ( null == this.appearanceHolder )
				{ 
					this.appearanceHolder = new AppearanceHolder();

					this.appearanceHolder.SubObjectPropChanged += 
						this.SubObjectPropChangeHandler;
				}
				if ( null != this.ToolbarsManager )
					this.appearanceHolder.Collection = this.ToolbarsManager.Appearances;
				return this.appearanceHolder.Appearance;
			}
			set 
			{
				// check if the appearance object currently exists
				// and also if the new value is being set
				// 
				if ( null == this.appearanceHolder || !this.appearanceHolder.HasAppearance ||
					value != this.appearanceHolder.Appearance )
				{
					if ( null == this.appearanceHolder )
					{ 
						this.appearanceHolder = new AppearanceHolder();

						this.appearanceHolder.SubObjectPropChanged += 
							this.SubObjectPropChangeHandler;
					}
					if ( null != this.ToolbarsManager )
						this.appearanceHolder.Collection = this.ToolbarsManager.Appearances;
					//set the new instance
					// 
					this.appearanceHolder.Appearance = value;
					
					// notify listeners of changes
					// 
					this.NotifyPropChange(PropertyIds.Appearance );
				}
			}
		}

		/// <summary>
		/// Returns true if an appearance exists.
		/// </summary>
		[Browsable(false)]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		public bool HasAppearance
		{
			get
			{
				return this.appearanceHolder != null && 
					this.appearanceHolder.HasAppearance;
			}
		}

		/// <summary>
		/// Returns true if the Appearance property should be persisted.
		/// </summary>
		protected bool ShouldSerializeAppearance( )
		{
			return this.HasAppearance && this.appearanceHolder.ShouldSerialize();
		}

		/// <summary>
		/// Resets the Appearance property to its default value.
		/// </summary>
		[EditorBrowsable(EditorBrowsableState.Advanced)]
		public void ResetAppearance()
		{
			if ( this.HasAppearance )
			{
				// no need to remove the property change handler since
				// it is needed when the appearance was dirtied in the
				// first place.
				// 
				this.appearanceHolder.Reset();
					
				this.NotifyPropChange(PropertyIds.Appearance );
			}
		}
		#endregion Appearance

		#region Index
		/// <summary>
		/// Returns the index of the current item in the ListToolItemsCollection
		/// </summary>
		[MergableProperty(false)]
		[Browsable(false)]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		public int Index
		{
			get 
			{ 
				if ( null != this.ParentCollection )
					return this.ParentCollection.IndexOf( this );

				return -1;
			}
		}
		#endregion Index

		#region Key
		/// <summary>
		/// Returns or sets the key used to reference this tool within the specified <see cref="ListToolItemsCollection">collection</see>.
		/// </summary>
		/// <remarks>
		/// <para class="body"><b>Key</b> is used to reference this tool within the containing <see cref="ListToolItemsCollection">collection</see>, such as within code or markup, to identify the item. Use <b>Key</b> with the <b>Index</b> property to retrieve a reference to an item in the collection.</para>
		/// </remarks>
		[LocalizedDescription("LD_ListToolItem_P_Key")]
		[LocalizedCategory("LC_Data")]
		[MergableProperty(false)]
		public override  string Key
		{
			get
			{
				return base.Key;
			}
			set
			{
				base.Key = value;
			}
		}

		/// <summary>
		/// Returns true if Key should be persisted.
		/// </summary>
		public override bool ShouldSerializeKey()
		{
			return this.Key.Length > 0;
		}

		/// <summary>
		/// Resets the Key property to it's default state
		/// </summary>
		[EditorBrowsable(EditorBrowsableState.Advanced)]
		public override void ResetKey()
		{
			this.Key = string.Empty;
		}
		#endregion Key

		#region ParentCollection
		/// <summary>
		/// Returns the ListToolItemsCollection to which this instance belongs. Returns null if the instance does not belong to any collection.
		/// </summary>
		[ Browsable( false ) ]
		[ DesignerSerializationVisibility( DesignerSerializationVisibility.Hidden ) ]
		public ListToolItemsCollection ParentCollection
		{
			get
			{
				return (ListToolItemsCollection)this.PrimaryCollection;
			}
		}
		#endregion // ParentCollection

		#region Text
		/// <summary>
		/// Returns or sets the Text that will be displayed on the tool.
		/// </summary>
		/// <remarks>
		/// <para class="body">Use <b>Text</b> to set text displayed within a <see cref="ListTool"/> that contains a collection of ListToolItem elements.</para>
		/// </remarks>
		[Localizable( true )]
		[LocalizedDescription("LD_ListToolItem_P_Text")]
		[LocalizedCategory("LC_Data")]
		public string Text
		{
			get 
			{
				return this.text;
			}
			set 
			{
				if ( this.text != value )
				{
					this.text = value;
					this.NotifyPropChange( PropertyIds.Text );
				}
			}
		}

		/// <summary>
		/// Returns true if the Text property should be persisted.
		/// </summary>
		[EditorBrowsable( EditorBrowsableState.Advanced ) ]
		protected internal bool ShouldSerializeText()
		{
			return this.text != string.Empty;
		}

		/// <summary>
		/// Resets the Text property back to its default value.
		/// </summary>
		/// <remarks><seealso cref="Text"/></remarks>
		[EditorBrowsable( EditorBrowsableState.Advanced )]
		public void ResetText( )
		{
			this.Text = string.Empty;
		}
		#endregion Text

		#region ToolbarsManager

		/// <summary>
		/// Returns the UltraToolbarsManager associated with this collection. Returns NULL if collection is not associated with a UltraToolbarsManager.
		/// </summary>
		[ Browsable( false ) ]
		[ DesignerSerializationVisibility( DesignerSerializationVisibility.Hidden ) ]
		public UltraToolbarsManager ToolbarsManager
		{
			get
			{
				if ( null != this.ParentCollection )
					return this.ParentCollection.ToolbarsManager;

				return null;
			}
		}
		#endregion // ToolbarsManager

		#region Value
		/// <summary>
		/// Returns or sets a value associated with the item.
		/// </summary>
		[ Editor( typeof( PrimitiveTypeUITypeEditor ), typeof( System.Drawing.Design.UITypeEditor ) ) ]
		[ LocalizedCategory("LC_Data") ]
		[ LocalizedDescription("LD_ListToolItem_P_Value") ]
		[ TypeConverter( typeof( PrimitiveTypeConverter ) ) ]
		public object Value
		{
			get
			{
				return this.itemValue;
			}
			set
			{
				if ( this.itemValue != value )
				{
					this.itemValue = value;
					this.NotifyPropChange( PropertyIds.Value );
				}
			}
		}

		/// <summary>
		/// Returns true if the Value property should be persisted.
		/// </summary>
		[ EditorBrowsable( EditorBrowsableState.Advanced ) ]
		protected internal bool ShouldSerializeValue()
		{
			return this.itemValue != null;
		}

		/// <summary>
		/// Resets the Value property back to its default value.
		/// </summary>
		/// <remarks><seealso cref="Value"/></remarks>
		[ EditorBrowsable( EditorBrowsableState.Advanced ) ]
		public void ResetValue( )
		{
			this.Value = null;
		}
		#endregion // Value

		#region Public Methods

		/// <summary>
		/// Resets the Appearance, Tag, Text and Value properties of the tool to their default values.
		/// </summary>
		public void Reset()
		{
			this.ResetAppearance();
			this.ResetTag();
			this.ResetText();
			this.ResetValue();
		}
		#endregion Public Methods

		#region Internal Methods

		internal ListToolItem Clone()
		{
			ListToolItem newItem = new ListToolItem( this.Key, this.text, this.isChecked );

			if ( null != this.appearanceHolder )
				newItem.appearanceHolder = this.appearanceHolder.Clone();

			newItem.itemValue = this.itemValue;

			return newItem;
		}

		internal void Initialize( ListToolItemsCollection parentCollection )
		{
			if ( null != this.appearanceHolder )
			{
				this.appearanceHolder.SubObjectPropChanged += this.SubObjectPropChangeHandler;
				if ( null != parentCollection && null != parentCollection.ToolbarsManager )
					this.appearanceHolder.Collection = parentCollection.ToolbarsManager.Appearances;
			}
		}
		#endregion Internal Methods

		#region ListToolItemConverter Class

		/// <summary>
		/// Type converter that allows a ListToolItem to be converted to an InstanceDescriptor for code generation.
		/// </summary>
		public class ListToolItemConverter : ExpandableObjectConverter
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
					//		new Infragistics.Win.UltraWinToolbars.ListToolItem("ListToolItem1")
					// 

					ListToolItem listToolItem = (ListToolItem)value;

					if (listToolItem.Key != null && listToolItem.Key != String.Empty)
					{
						System.Reflection.ConstructorInfo ctor = 
							typeof( ListToolItem ).GetConstructor( new Type[] { typeof( string ) } ); 

						return new System.ComponentModel.Design.Serialization.InstanceDescriptor( ctor, new object[] { listToolItem.Key }, false );
					}
					else
					{
						System.Reflection.ConstructorInfo ctor = 
							typeof( ListToolItem ).GetConstructor( new Type[] { } ); 

						return new System.ComponentModel.Design.Serialization.InstanceDescriptor( ctor, new object[] { }, false );
					}

				}

				return base.ConvertTo(context, culture, value, destinationType);
			}

		}
		#endregion ListToolItemConverter Class
	}
}

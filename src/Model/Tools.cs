using System;
using System.ComponentModel;
using System.ComponentModel.Design.Serialization;
using System.Drawing;
using System.Globalization;
using System.Reflection;
using System.Runtime.Serialization;
using System.Windows.Forms;
using Infragistics.Shared;
using Infragistics.Shared.Serialization;

namespace Infragistics.Win.UltraWinToolbars
{
	#region KeyedToolConverter

	/// <summary>
	/// Base of the tool converters: converts a tool to an InstanceDescriptor over its class's constructor that takes the key.
	/// </summary>
	public abstract class KeyedToolConverter : ExpandableObjectConverter
	{
		private Type toolType;

		/// <summary>
		/// Creates the converter for the tool class.
		/// </summary>
		protected KeyedToolConverter( Type toolType )
		{
			this.toolType = toolType;
		}

		/// <summary>
		/// Returns true for InstanceDescriptor.
		/// </summary>
		public override bool CanConvertTo( ITypeDescriptorContext context, Type destinationType )
		{
			if ( destinationType == typeof( InstanceDescriptor ) )
				return true;

			return base.CanConvertTo( context, destinationType );
		}

		/// <summary>
		/// Converts the tool to an InstanceDescriptor that creates it with its key.
		/// </summary>
		public override object ConvertTo( ITypeDescriptorContext context, CultureInfo culture, object value, Type destinationType )
		{
			if ( destinationType == typeof( InstanceDescriptor ) )
			{
				ConstructorInfo ctor = this.toolType.GetConstructor( new Type[] { typeof( string ) } );

				return new InstanceDescriptor( ctor, new object[] { ( (ToolBase)value ).Key }, false );
			}

			return base.ConvertTo( context, culture, value, destinationType );
		}
	}

	#endregion KeyedToolConverter

	#region ButtonTool

	/// <summary>
	/// A tool that is clicked like a button.
	/// </summary>
	[Serializable]
	[TypeConverter( typeof( ButtonTool.ButtonToolConverter ) )]
	public class ButtonTool : ToolBase, ISerializable
	{
		/// <summary>
		/// Creates a button tool with the key.
		/// </summary>
		public ButtonTool( string key ) : base( key )
		{
		}

		/// <summary>
		/// Creates the tool from serialized data.
		/// </summary>
		protected ButtonTool( SerializationInfo info, StreamingContext context ) : base( info, context )
		{
		}

		void ISerializable.GetObjectData( SerializationInfo info, StreamingContext context )
		{
			this.GetObjectData( info, context );
		}

		/// <summary>
		/// Button tools may set their display style.
		/// </summary>
		protected internal override bool CanSetDisplayStyle
		{
			get { return true; }
		}

		/// <summary>
		/// Returns a copy of the tool.
		/// </summary>
		protected internal override ToolBase Clone( bool cloneNewInstance )
		{
			ButtonTool clone = new ButtonTool( this.Key );
			clone.InitializeFrom( this, cloneNewInstance );
			return clone;
		}

		/// <summary>
		/// Returns the size of the button (image, caption and padding).
		/// </summary>
		protected internal override Size CalculateLogicalSizeOfToolInstance()
		{
			return ButtonTool.CalculateLogicalSizeOfToolInstanceHelper( this );
		}

		/// <summary>
		/// Returns the element type of the tool on toolbars.
		/// </summary>
		protected internal override Type GetToolbarUIElementType()
		{
			return typeof( ButtonToolUIElement );
		}

		/// <summary>
		/// Returns (reusing the previous one when it fits) the element of the tool on a toolbar.
		/// </summary>
		protected override UIElement GetToolbarUIElement( ToolBase tool, UIElement parentElement, UIElement previousElement, bool drawAsActive, bool drawAsPressed )
		{
			return ButtonTool.GetButtonElement( tool, parentElement, previousElement );
		}

		internal static UIElement GetButtonElement( ToolBase tool, UIElement parentElement, UIElement previousElement )
		{
			ButtonToolUIElement element = previousElement as ButtonToolUIElement;

			if ( element == null || element.GetType() != typeof( ButtonToolUIElement ) || element.Parent != parentElement )
				element = new ButtonToolUIElement( parentElement, tool, UIElementButtonType.Standard );
			else
				element.InitializeElement( tool );

			return element;
		}

		// The size of a button showing the tool's image and/or caption on its toolbar.
		internal static Size CalculateLogicalSizeOfToolInstanceHelper( ToolBase tool )
		{
			if ( !tool.OwnerIsToolbar )
				return tool.DefaultSize;

			UltraToolbar toolbar = tool.OwningToolbar;
			Size imageSize = Size.Empty;
			Size textSize = Size.Empty;

			bool hasImage = false;
			if ( tool.InstanceDisplaysImage )
			{
				AppearanceData appearance = new AppearanceData();
				AppearancePropFlags flags = AppearancePropFlags.Image;
				ToolPropsBase.MergeToolImage( tool, ref appearance, ref flags );
				tool.ResolveAppearance( ref appearance, ref flags, false, false );
				hasImage = null != appearance.Image && null != appearance.GetImage( tool.ImageList );
			}

			if ( hasImage )
				imageSize = tool.ToolbarsManager.ImageSizeToolbarResolved;

			// The element shows the caption of a tool without an image whatever its display style.
			if ( tool.InstanceDisplaysText || !hasImage )
				textSize = tool.GetTextSize();

			int length = imageSize.Width + textSize.Width;
			if ( imageSize.Width > 0 && textSize.Width > 0 )
				length += ToolBase.DEFAULT_IMAGE_PADDING;

			int width = Math.Max( tool.DefaultSize.Width, length ) + 2 * ToolBase.DEFAULT_IMAGE_PADDING + 2 * ToolBase.DEFAULT_BORDER_WIDTH;
			int height = Math.Max( tool.DefaultSize.Height, Math.Max( imageSize.Height, textSize.Height ) ) + 2 * ToolBase.DEFAULT_IMAGE_PADDING + 2 * ToolBase.DEFAULT_BORDER_WIDTH;

			return new Size( width, height );
		}

		/// <summary>
		/// Converts the tool to an InstanceDescriptor over the constructor that takes the key, for designer code.
		/// </summary>
		public class ButtonToolConverter : KeyedToolConverter
		{
			/// <summary>
			/// Creates the converter for ButtonTool.
			/// </summary>
			public ButtonToolConverter() : base( typeof( ButtonTool ) )
			{
			}
		}
	}

	#endregion ButtonTool

	#region StateButtonTool

	/// <summary>
	/// A button that stays checked or unchecked; in an option set only one tool is checked at a time.
	/// </summary>
	[Serializable]
	[TypeConverter( typeof( StateButtonTool.StateButtonToolConverter ) )]
	public class StateButtonTool : ButtonTool
	{
		private StateButtonToolExtraSharedProps serializedProps;

		/// <summary>
		/// Creates a state button tool with the key.
		/// </summary>
		public StateButtonTool( string key ) : base( key )
		{
		}

		/// <summary>
		/// Creates the tool from serialized data.
		/// </summary>
		protected StateButtonTool( SerializationInfo info, StreamingContext context ) : base( info, context )
		{
			foreach ( SerializationEntry entry in info )
			{
				switch ( entry.Name )
				{
					case "Checked":
						this.SerializedProps.isChecked = (bool)Utils.DeserializeProperty( entry, typeof( bool ), false );
						break;
					case "OptionSetKey":
						this.SerializedProps.optionSetKey = (string)Utils.DeserializeProperty( entry, typeof( string ), string.Empty );
						break;
				}
			}
		}

		/// <summary>
		/// Writes the tool's data.
		/// </summary>
		protected override void GetObjectData( SerializationInfo info, StreamingContext context )
		{
			base.GetObjectData( info, context );

			if ( this.IsRootTool && this.Checked )
				Utils.SerializeProperty( info, "Checked", true );
			if ( this.IsRootTool && this.OptionSetKey.Length > 0 )
				Utils.SerializeProperty( info, "OptionSetKey", this.OptionSetKey );
		}

		private StateButtonToolExtraSharedProps SerializedProps
		{
			get
			{
				if ( this.serializedProps == null )
					this.serializedProps = new StateButtonToolExtraSharedProps();

				return this.serializedProps;
			}
		}

		private StateButtonToolExtraSharedProps ExtraSharedProps
		{
			get
			{
				if ( this.GetExtraSharedProps( base.ExtraSharedPropsCount ) == null )
					this.SetExtraSharedProps( new StateButtonToolExtraSharedProps(), base.ExtraSharedPropsCount );

				return (StateButtonToolExtraSharedProps)this.GetExtraSharedProps( base.ExtraSharedPropsCount );
			}
		}

		/// <summary>
		/// One more extra shared props object than the base.
		/// </summary>
		protected override int ExtraSharedPropsCount
		{
			get { return base.ExtraSharedPropsCount + 1; }
		}

		/// <summary>
		/// Whether the tool is checked; checking it unchecks the other tools of its option set.
		/// </summary>
		[LocalizedCategory( "LC_Behavior" )]
		public bool Checked
		{
			get { return this.ExtraSharedProps.isChecked; }
			set
			{
				if ( value == this.Checked )
					return;

				OptionSet optionSet = this.OptionSet;

				if ( !value && optionSet != null && !optionSet.AllowAllUp )
					return;

				this.ExtraSharedProps.isChecked = value;

				if ( value && optionSet != null )
				{
					foreach ( ToolBase tool in optionSet.Tools )
					{
						StateButtonTool other = tool as StateButtonTool;
						if ( other != null && other.SharedProps != this.SharedProps && other.Checked )
						{
							other.ExtraSharedProps.isChecked = false;
							other.OnCheckedChanged();
						}
					}
				}

				this.OnCheckedChanged();
			}
		}

		private void OnCheckedChanged()
		{
			this.NotifyPropChange( PropertyIds.Checked );

			UltraToolbarsManager manager = this.ToolbarsManager;
			if ( manager != null )
			{
				manager.DirtyAllElements();

				if ( manager.Initialized )
					manager.FireEvent( ToolbarEventIds.ToolValueChanged, new ToolEventArgs( this ) );
			}
		}

		/// <summary>
		/// The key of the manager's option set the tool belongs to (empty for none).
		/// </summary>
		[LocalizedCategory( "LC_Behavior" )]
		public string OptionSetKey
		{
			get { return this.ExtraSharedProps.optionSetKey; }
			set
			{
				if ( value == null )
					value = string.Empty;

				if ( value == this.OptionSetKey )
					return;

				UltraToolbarsManager manager = this.ToolbarsManager;
				ToolBase root = this.SharedProps.RootTool == null ? this : this.SharedProps.RootTool;

				OptionSet oldSet = this.OptionSet;
				if ( oldSet != null )
					oldSet.Tools.Remove( root );

				this.ExtraSharedProps.optionSetKey = value;

				if ( manager != null && value.Length > 0 && manager.OptionSets.Exists( value ) )
				{
					OptionSet newSet = manager.OptionSets[ value ];
					if ( !newSet.Tools.Contains( root ) )
						newSet.Tools.Add( root );

					if ( this.Checked )
					{
						this.ExtraSharedProps.isChecked = false;
						this.Checked = true;
					}
				}

				this.NotifyPropChange( PropertyIds.OptionSetKey );
			}
		}

		private OptionSet OptionSet
		{
			get
			{
				UltraToolbarsManager manager = this.ToolbarsManager;
				string key = this.OptionSetKey;

				if ( manager == null || key.Length == 0 || !manager.OptionSets.Exists( key ) )
					return null;

				return manager.OptionSets[ key ];
			}
		}

		/// <summary>
		/// The tool looks pressed while it is checked.
		/// </summary>
		protected internal override bool IsPressed
		{
			get { return this.Checked; }
		}

		/// <summary>
		/// Toggles the tool (within its option set's rules) and raises ToolClick.
		/// </summary>
		protected internal override void OnToolClick()
		{
			if ( !this.IsMdiMergeTool )
				this.Checked = !this.Checked;

			base.OnToolClick();
		}

		/// <summary>
		/// Takes over the serialized state once the tool has its shared props, and joins the option set its key names.
		/// </summary>
		protected internal override void Initialize( ToolsCollectionBase parentCollection )
		{
			base.Initialize( parentCollection );

			if ( this.serializedProps != null )
			{
				this.ExtraSharedProps.isChecked = this.serializedProps.isChecked;
				this.ExtraSharedProps.optionSetKey = this.serializedProps.optionSetKey;
				this.serializedProps = null;
			}

			UltraToolbarsManager manager = this.ToolbarsManager;
			int index = null != manager && this.IsRootTool ? manager.OptionSets.IndexOf( this.OptionSetKey ) : -1;
			if ( index >= 0 && !manager.OptionSets[ index ].Tools.Exists( this.Key ) )
				manager.OptionSets[ index ].Tools.Add( this );
		}

		/// <summary>
		/// Copies the state of the source tool.
		/// </summary>
		protected internal override void InitializeFrom( ToolBase sourceTool, bool cloneNewInstance )
		{
			base.InitializeFrom( sourceTool, cloneNewInstance );

			if ( !cloneNewInstance )
			{
				this.ExtraSharedProps.isChecked = ( (StateButtonTool)sourceTool ).Checked;
				this.ExtraSharedProps.optionSetKey = ( (StateButtonTool)sourceTool ).OptionSetKey;
			}
		}

		/// <summary>
		/// Returns a copy of the tool.
		/// </summary>
		protected internal override ToolBase Clone( bool cloneNewInstance )
		{
			StateButtonTool clone = new StateButtonTool( this.Key );
			clone.InitializeFrom( this, cloneNewInstance );
			return clone;
		}

		/// <summary>
		/// Resets the tool and unchecks it.
		/// </summary>
		public override void Reset()
		{
			base.Reset();
			this.ExtraSharedProps.isChecked = false;
		}

		private class StateButtonToolExtraSharedProps
		{
			internal bool isChecked;
			internal string optionSetKey = string.Empty;
		}

		/// <summary>
		/// Converts the tool to an InstanceDescriptor over the constructor that takes the key, for designer code.
		/// </summary>
		public class StateButtonToolConverter : KeyedToolConverter
		{
			/// <summary>
			/// Creates the converter for StateButtonTool.
			/// </summary>
			public StateButtonToolConverter() : base( typeof( StateButtonTool ) )
			{
			}
		}
	}

	#endregion StateButtonTool

	#region LabelTool

	/// <summary>
	/// A tool that shows a caption (and image) and cannot be clicked.
	/// </summary>
	[Serializable]
	[TypeConverter( typeof( LabelTool.LabelToolConverter ) )]
	public class LabelTool : ToolBase, ISerializable
	{
		/// <summary>
		/// Creates a label tool with the key.
		/// </summary>
		public LabelTool( string key ) : base( key )
		{
		}

		/// <summary>
		/// Creates the tool from serialized data.
		/// </summary>
		protected LabelTool( SerializationInfo info, StreamingContext context ) : base( info, context )
		{
		}

		void ISerializable.GetObjectData( SerializationInfo info, StreamingContext context )
		{
			this.GetObjectData( info, context );
		}

		/// <summary>
		/// Labels cannot be activated.
		/// </summary>
		public override bool CanActivate
		{
			get { return false; }
		}

		/// <summary>
		/// Labels may set their display style.
		/// </summary>
		protected internal override bool CanSetDisplayStyle
		{
			get { return true; }
		}

		/// <summary>
		/// Labels show their caption on toolbars.
		/// </summary>
		protected internal override bool DefaultInstanceDisplaysTextOnToolbars
		{
			get { return true; }
		}

		/// <summary>
		/// Labels show no image unless the display style asks for it.
		/// </summary>
		protected internal override bool DefaultInstanceDisplaysImageOnToolbars
		{
			get { return false; }
		}

		/// <summary>
		/// Labels are never drawn hot-tracked.
		/// </summary>
		protected internal override bool DrawAsActive
		{
			get { return false; }
		}

		/// <summary>
		/// Labels take no click.
		/// </summary>
		protected internal override void OnToolClick()
		{
		}

		/// <summary>
		/// Returns the size of the label.
		/// </summary>
		protected internal override Size CalculateLogicalSizeOfToolInstance()
		{
			return ButtonTool.CalculateLogicalSizeOfToolInstanceHelper( this );
		}

		/// <summary>
		/// Returns a copy of the tool.
		/// </summary>
		protected internal override ToolBase Clone( bool cloneNewInstance )
		{
			LabelTool clone = new LabelTool( this.Key );
			clone.InitializeFrom( this, cloneNewInstance );
			return clone;
		}

		/// <summary>
		/// Returns the element type of the tool on toolbars.
		/// </summary>
		protected internal override Type GetToolbarUIElementType()
		{
			return typeof( ButtonToolUIElement );
		}

		/// <summary>
		/// Returns the element of the tool on a toolbar.
		/// </summary>
		protected override UIElement GetToolbarUIElement( ToolBase tool, UIElement parentElement, UIElement previousElement, bool drawAsActive, bool drawAsPressed )
		{
			return ButtonTool.GetButtonElement( tool, parentElement, previousElement );
		}

		/// <summary>
		/// Converts the tool to an InstanceDescriptor over the constructor that takes the key, for designer code.
		/// </summary>
		public class LabelToolConverter : KeyedToolConverter
		{
			/// <summary>
			/// Creates the converter for LabelTool.
			/// </summary>
			public LabelToolConverter() : base( typeof( LabelTool ) )
			{
			}
		}
	}

	#endregion LabelTool

	#region ComboBoxTool

	/// <summary>
	/// A text box tool with a dropdown list of values.
	/// </summary>
	[Serializable]
	[TypeConverter( typeof( ComboBoxTool.ComboBoxToolConverter ) )]
	public class ComboBoxTool : TextBoxTool
	{
		private ComboBoxToolExtraSharedProps serializedProps;

		/// <summary>
		/// Creates a combo box tool with the key.
		/// </summary>
		public ComboBoxTool( string key ) : base( key )
		{
		}

		/// <summary>
		/// Creates the tool from serialized data.
		/// </summary>
		protected ComboBoxTool( SerializationInfo info, StreamingContext context ) : base( info, context )
		{
			object[] values = null;
			string[] texts = null;

			foreach ( SerializationEntry entry in info )
			{
				switch ( entry.Name )
				{
					case "DropDownStyle":
						this.SerializedProps.dropDownStyle = (DropDownStyle)Utils.DeserializeProperty( entry, typeof( DropDownStyle ), DropDownStyle.DropDown );
						break;
					case "AutoComplete":
						this.SerializedProps.autoComplete = (bool)Utils.DeserializeProperty( entry, typeof( bool ), false );
						break;
					case "Value":
						this.SerializedProps.value = Utils.DeserializeObjectProperty( entry );
						break;
					case "ValueListValues":
						values = (object[])Utils.DeserializeProperty( entry, typeof( object[] ), null );
						break;
					case "ValueListTexts":
						texts = (string[])Utils.DeserializeProperty( entry, typeof( string[] ), null );
						break;
				}
			}

			if ( values != null && texts != null )
			{
				this.SerializedProps.valueList = new ValueList();
				for ( int i = 0; i < values.Length && i < texts.Length; i++ )
					this.SerializedProps.valueList.ValueListItems.Add( values[ i ], texts[ i ] );
			}
		}

		/// <summary>
		/// Writes the tool's data.
		/// </summary>
		protected override void GetObjectData( SerializationInfo info, StreamingContext context )
		{
			base.GetObjectData( info, context );

			if ( !this.IsRootTool )
				return;

			if ( this.DropDownStyle != DropDownStyle.DropDown )
				Utils.SerializeProperty( info, "DropDownStyle", this.DropDownStyle );
			if ( this.AutoComplete )
				Utils.SerializeProperty( info, "AutoComplete", true );
			if ( this.Value != null )
				Utils.SerializeObjectProperty( info, "Value", this.Value );

			IValueList list = this.ValueList;
			if ( list.ItemCount > 0 )
			{
				object[] values = new object[ list.ItemCount ];
				string[] texts = new string[ list.ItemCount ];
				for ( int i = 0; i < values.Length; i++ )
				{
					values[ i ] = list.GetValue( i );
					texts[ i ] = list.GetText( i );
				}

				Utils.SerializeProperty( info, "ValueListValues", values );
				Utils.SerializeProperty( info, "ValueListTexts", texts );
			}
		}

		private ComboBoxToolExtraSharedProps SerializedProps
		{
			get
			{
				if ( this.serializedProps == null )
					this.serializedProps = new ComboBoxToolExtraSharedProps();

				return this.serializedProps;
			}
		}

		private ComboBoxToolExtraSharedProps ComboProps
		{
			get
			{
				int index = base.ExtraSharedPropsCount;
				if ( this.GetExtraSharedProps( index ) == null )
					this.SetExtraSharedProps( new ComboBoxToolExtraSharedProps(), index );

				return (ComboBoxToolExtraSharedProps)this.GetExtraSharedProps( index );
			}
		}

		/// <summary>
		/// One more extra shared props object than the base.
		/// </summary>
		protected override int ExtraSharedPropsCount
		{
			get { return base.ExtraSharedPropsCount + 1; }
		}

		/// <summary>
		/// Whether text may be typed (DropDown) or must be picked from the list (DropDownList).
		/// </summary>
		[LocalizedCategory( "LC_Behavior" )]
		public DropDownStyle DropDownStyle
		{
			get { return this.ComboProps.dropDownStyle; }
			set { this.ComboProps.dropDownStyle = value; }
		}

		/// <summary>
		/// Whether typed text is completed from the list.
		/// </summary>
		[LocalizedCategory( "LC_Behavior" )]
		public bool AutoComplete
		{
			get { return this.ComboProps.autoComplete; }
			set { this.ComboProps.autoComplete = value; }
		}

		/// <summary>
		/// The items of the dropdown list.
		/// </summary>
		[LocalizedCategory( "LC_Data" )]
		[DesignerSerializationVisibility( DesignerSerializationVisibility.Content )]
		public ValueList ValueList
		{
			get
			{
				if ( this.ComboProps.valueList == null )
					this.ComboProps.valueList = new ValueList();

				return this.ComboProps.valueList;
			}
		}

		/// <summary>
		/// The selected value; setting it also sets the text to the matching item's text; raises ToolValueChanged.
		/// </summary>
		[LocalizedCategory( "LC_Data" )]
		[Browsable( false )]
		public object Value
		{
			get { return this.ComboProps.value; }
			set
			{
				if ( object.Equals( value, this.ComboProps.value ) )
					return;

				this.ComboProps.value = value;

				IValueList list = this.ValueList;
				for ( int i = 0; i < list.ItemCount; i++ )
				{
					if ( object.Equals( list.GetValue( i ), value ) )
					{
						this.InternalSetText( list.GetText( i ) );
						break;
					}
				}

				this.NotifyPropChange( PropertyIds.Value );

				UltraToolbarsManager manager = this.ToolbarsManager;
				if ( manager != null && manager.Initialized )
					manager.FireEvent( ToolbarEventIds.ToolValueChanged, new ToolEventArgs( this ) );
			}
		}

		/// <summary>
		/// The index of the list item holding Value (-1 for none); setting it picks that item.
		/// </summary>
		[Browsable( false )]
		[DesignerSerializationVisibility( DesignerSerializationVisibility.Hidden )]
		public int SelectedIndex
		{
			get
			{
				IValueList list = this.ValueList;
				for ( int i = 0; i < list.ItemCount; i++ )
				{
					if ( object.Equals( list.GetValue( i ), this.Value ) )
						return i;
				}

				return -1;
			}
			set { this.Value = value < 0 ? null : ( (IValueList)this.ValueList ).GetValue( value ); }
		}

		/// <summary>
		/// The edited value of a combo is its Value.
		/// </summary>
		protected internal override object EditValue
		{
			get { return this.Value; }
			set { this.Value = value; }
		}

		/// <summary>
		/// The combo editor of the manager.
		/// </summary>
		protected internal override EmbeddableEditorBase Editor
		{
			get
			{
				UltraToolbarsManager manager = this.ToolbarsManager;
				if ( manager == null )
					return null;

				if ( manager.MdiParentManager != null && manager.IsMdiMerged )
					return manager.MdiParentManager.ComboEditor;

				return manager.ComboEditor;
			}
		}

		/// <summary>
		/// Takes over the serialized state once the tool has its shared props.
		/// </summary>
		protected internal override void Initialize( ToolsCollectionBase parentCollection )
		{
			base.Initialize( parentCollection );

			if ( this.serializedProps != null )
			{
				this.ComboProps.dropDownStyle = this.serializedProps.dropDownStyle;
				this.ComboProps.autoComplete = this.serializedProps.autoComplete;
				this.ComboProps.value = this.serializedProps.value;
				this.ComboProps.valueList = this.serializedProps.valueList;
				this.serializedProps = null;
			}
		}

		/// <summary>
		/// Copies the state of the source tool.
		/// </summary>
		protected internal override void InitializeFrom( ToolBase sourceTool, bool cloneNewInstance )
		{
			base.InitializeFrom( sourceTool, cloneNewInstance );

			if ( !cloneNewInstance )
			{
				ComboBoxTool source = (ComboBoxTool)sourceTool;
				this.ComboProps.dropDownStyle = source.DropDownStyle;
				this.ComboProps.autoComplete = source.AutoComplete;
				this.ComboProps.value = source.Value;

				foreach ( ValueListItem item in source.ValueList.ValueListItems )
					this.ValueList.ValueListItems.Add( item.DataValue, item.DisplayText );
			}
		}

		/// <summary>
		/// Returns a copy of the tool.
		/// </summary>
		protected internal override ToolBase Clone( bool cloneNewInstance )
		{
			ComboBoxTool clone = new ComboBoxTool( this.Key );
			clone.InitializeFrom( this, cloneNewInstance );
			return clone;
		}

		private class ComboBoxToolExtraSharedProps
		{
			internal DropDownStyle dropDownStyle = DropDownStyle.DropDown;
			internal bool autoComplete;
			internal object value;
			internal ValueList valueList;
		}

		/// <summary>
		/// Converts the tool to an InstanceDescriptor over the constructor that takes the key, for designer code.
		/// </summary>
		public class ComboBoxToolConverter : KeyedToolConverter
		{
			/// <summary>
			/// Creates the converter for ComboBoxTool.
			/// </summary>
			public ComboBoxToolConverter() : base( typeof( ComboBoxTool ) )
			{
			}
		}
	}

	#endregion ComboBoxTool

	#region FontListTool

	/// <summary>
	/// A combo box tool that lists the installed fonts, with the recently used ones first.
	/// </summary>
	[Serializable]
	[TypeConverter( typeof( FontListTool.FontListToolConverter ) )]
	public class FontListTool : ComboBoxTool
	{
		/// <summary>
		/// The recently used items of a font list tool.
		/// </summary>
		public class MruList
		{
			private object[] all = new object[ 0 ];

			/// <summary>
			/// The recently used items, most recent first.
			/// </summary>
			public object[] All
			{
				get { return this.all; }
				set { this.all = value == null ? new object[ 0 ] : value; }
			}
		}

		private MruList mruItems = new MruList();

		/// <summary>
		/// Creates a font list tool with the key.
		/// </summary>
		public FontListTool( string key ) : base( key )
		{
		}

		/// <summary>
		/// Creates the tool from serialized data.
		/// </summary>
		protected FontListTool( SerializationInfo info, StreamingContext context ) : base( info, context )
		{
		}

		/// <summary>
		/// The recently used fonts.
		/// </summary>
		[Browsable( false )]
		[DesignerSerializationVisibility( DesignerSerializationVisibility.Hidden )]
		public MruList MruItems
		{
			get
			{
				FontListTool root = this.SharedProps.RootTool as FontListTool;
				return root != null && root != this ? root.MruItems : this.mruItems;
			}
		}

		/// <summary>
		/// The font name editor of the manager.
		/// </summary>
		protected internal override EmbeddableEditorBase Editor
		{
			get
			{
				UltraToolbarsManager manager = this.ToolbarsManager;
				if ( manager == null )
					return null;

				if ( manager.MdiParentManager != null && manager.IsMdiMerged )
					return manager.MdiParentManager.FontEditor;

				return manager.FontEditor;
			}
		}

		/// <summary>
		/// Returns a copy of the tool.
		/// </summary>
		protected internal override ToolBase Clone( bool cloneNewInstance )
		{
			FontListTool clone = new FontListTool( this.Key );
			clone.InitializeFrom( this, cloneNewInstance );
			return clone;
		}

		/// <summary>
		/// Converts the tool to an InstanceDescriptor over the constructor that takes the key, for designer code.
		/// </summary>
		public class FontListToolConverter : KeyedToolConverter
		{
			/// <summary>
			/// Creates the converter for FontListTool.
			/// </summary>
			public FontListToolConverter() : base( typeof( FontListTool ) )
			{
			}
		}
	}

	#endregion FontListTool

	#region ControlContainerTool

	/// <summary>
	/// A tool that hosts a control (only one instance shows the control at a time).
	/// </summary>
	[Serializable]
	[TypeConverter( typeof( ControlContainerTool.ControlContainerToolConverter ) )]
	public class ControlContainerTool : ToolBase, ISerializable
	{
		private string serializedControlName;

		/// <summary>
		/// Creates a control container tool with the key.
		/// </summary>
		public ControlContainerTool( string key ) : base( key )
		{
		}

		/// <summary>
		/// Creates the tool from serialized data.
		/// </summary>
		protected ControlContainerTool( SerializationInfo info, StreamingContext context ) : base( info, context )
		{
			foreach ( SerializationEntry entry in info )
			{
				if ( entry.Name == "ControlName" )
					this.serializedControlName = (string)Utils.DeserializeProperty( entry, typeof( string ), null );
			}
		}

		void ISerializable.GetObjectData( SerializationInfo info, StreamingContext context )
		{
			this.GetObjectData( info, context );

			if ( this.IsRootTool && this.Control != null && this.Control.Name.Length > 0 )
				Utils.SerializeProperty( info, "ControlName", this.Control.Name );
		}

		private ControlContainerToolExtraSharedProps ExtraSharedProps
		{
			get
			{
				if ( this.GetExtraSharedProps( base.ExtraSharedPropsCount ) == null )
					this.SetExtraSharedProps( new ControlContainerToolExtraSharedProps(), base.ExtraSharedPropsCount );

				return (ControlContainerToolExtraSharedProps)this.GetExtraSharedProps( base.ExtraSharedPropsCount );
			}
		}

		/// <summary>
		/// One more extra shared props object than the base.
		/// </summary>
		protected override int ExtraSharedPropsCount
		{
			get { return base.ExtraSharedPropsCount + 1; }
		}

		/// <summary>
		/// The hosted control.
		/// </summary>
		[LocalizedCategory( "LC_Behavior" )]
		public override Control Control
		{
			get { return this.ExtraSharedProps.control; }
			set
			{
				if ( value == this.ExtraSharedProps.control )
					return;

				this.ExtraSharedProps.control = value;
				this.ExtraSharedProps.toolWithControl = null;

				UltraToolbarsManager manager = this.ToolbarsManager;
				if ( manager != null )
					manager.DirtyAllElements();
			}
		}

		/// <summary>
		/// Control container tools host a control.
		/// </summary>
		public override bool IsControlContainer
		{
			get { return true; }
		}

		/// <summary>
		/// All instances share the one control.
		/// </summary>
		protected internal override bool IsContainedControlShared
		{
			get { return true; }
		}

		/// <summary>
		/// The width of the tool can be set.
		/// </summary>
		protected internal override bool CanSetToolWidth
		{
			get { return true; }
		}

		/// <summary>
		/// The instance that currently shows the control.
		/// </summary>
		protected internal override ToolBase ToolWithContainedControl
		{
			get { return this.ExtraSharedProps.toolWithControl; }
		}

		/// <summary>
		/// Sets the instance that shows the control.
		/// </summary>
		protected internal override void InternalSetToolWithContainedControl( ToolBase tool )
		{
			this.ExtraSharedProps.toolWithControl = tool;
		}

		/// <summary>
		/// The size of the control, or the default size.
		/// </summary>
		protected internal override Size CalculateLogicalSizeOfToolInstance()
		{
			Control control = this.Control;
			if ( control == null )
				return this.DefaultSize;

			Size size = control.Size;
			if ( this.OwnerIsToolbar && this.IsVertical )
				return new Size( size.Height, size.Width );

			return size;
		}

		/// <summary>
		/// Finds the control by its serialized name.
		/// </summary>
		protected internal override void Initialize( ToolsCollectionBase parentCollection )
		{
			base.Initialize( parentCollection );

			if ( this.serializedControlName != null && this.ToolbarsManager != null )
			{
				Control control = this.ToolbarsManager.GetControlFromName( this.serializedControlName );
				if ( control != null )
					this.ExtraSharedProps.control = control;

				this.serializedControlName = null;
			}
		}

		/// <summary>
		/// Copies the control of the source tool.
		/// </summary>
		protected internal override void InitializeFrom( ToolBase sourceTool, bool cloneNewInstance )
		{
			base.InitializeFrom( sourceTool, cloneNewInstance );

			if ( !cloneNewInstance )
				this.ExtraSharedProps.control = sourceTool.Control;
		}

		/// <summary>
		/// Returns a copy of the tool.
		/// </summary>
		protected internal override ToolBase Clone( bool cloneNewInstance )
		{
			ControlContainerTool clone = new ControlContainerTool( this.Key );
			clone.InitializeFrom( this, cloneNewInstance );
			return clone;
		}

		/// <summary>
		/// Returns the element type of the tool on toolbars.
		/// </summary>
		protected internal override Type GetToolbarUIElementType()
		{
			return typeof( ControlContainerUIElement );
		}

		/// <summary>
		/// Returns the element that keeps the control over the tool (only for the instance that shows the control).
		/// </summary>
		protected override UIElement GetToolbarUIElement( ToolBase tool, UIElement parentElement, UIElement previousElement, bool drawAsActive, bool drawAsPressed )
		{
			Control control = tool == this.ToolWithContainedControl ? this.Control : null;
			ControlContainerUIElement element = previousElement as ControlContainerUIElement;

			if ( element == null || element.Parent != parentElement )
				element = new ControlContainerUIElement( parentElement, tool, control );
			else
				element.InitializeElement( tool, control );

			return element;
		}

		private class ControlContainerToolExtraSharedProps
		{
			internal Control control;
			internal ToolBase toolWithControl;
		}

		/// <summary>
		/// Converts the tool to an InstanceDescriptor over the constructor that takes the key, for designer code.
		/// </summary>
		public class ControlContainerToolConverter : KeyedToolConverter
		{
			/// <summary>
			/// Creates the converter for ControlContainerTool.
			/// </summary>
			public ControlContainerToolConverter() : base( typeof( ControlContainerTool ) )
			{
			}
		}
	}

	#endregion ControlContainerTool

	#region PopupControlContainerTool

	/// <summary>
	/// A popup tool that drops down a control.
	/// </summary>
	[Serializable]
	[TypeConverter( typeof( PopupControlContainerTool.PopupControlContainerToolConverter ) )]
	public class PopupControlContainerTool : PopupControlContainerToolBase, ISerializable
	{
		/// <summary>
		/// Creates a popup control container tool with the key.
		/// </summary>
		public PopupControlContainerTool( string key ) : base( key )
		{
		}

		/// <summary>
		/// Creates the tool from serialized data.
		/// </summary>
		protected PopupControlContainerTool( SerializationInfo info, StreamingContext context ) : base( info, context )
		{
		}

		void ISerializable.GetObjectData( SerializationInfo info, StreamingContext context )
		{
			this.GetObjectData( info, context );
		}

		private PopupControlContainerToolExtraSharedProps ExtraSharedProps
		{
			get
			{
				if ( this.GetExtraSharedProps( base.ExtraSharedPropsCount ) == null )
					this.SetExtraSharedProps( new PopupControlContainerToolExtraSharedProps(), base.ExtraSharedPropsCount );

				return (PopupControlContainerToolExtraSharedProps)this.GetExtraSharedProps( base.ExtraSharedPropsCount );
			}
		}

		/// <summary>
		/// One more extra shared props object than the base.
		/// </summary>
		protected override int ExtraSharedPropsCount
		{
			get { return base.ExtraSharedPropsCount + 1; }
		}

		/// <summary>
		/// The control that drops down.
		/// </summary>
		[LocalizedCategory( "LC_Behavior" )]
		public override Control Control
		{
			get { return this.ExtraSharedProps.control; }
			set { this.ExtraSharedProps.control = value; }
		}

		/// <summary>
		/// The instance whose dropdown currently shows the control.
		/// </summary>
		protected internal override ToolBase ToolWithContainedControl
		{
			get
			{
				Control control = this.Control;
				return control != null && control.Parent != null ? this : null;
			}
		}

		/// <summary>
		/// Copies the control of the source tool.
		/// </summary>
		protected internal override void InitializeFrom( ToolBase sourceTool, bool cloneNewInstance )
		{
			base.InitializeFrom( sourceTool, cloneNewInstance );

			if ( !cloneNewInstance )
				this.ExtraSharedProps.control = sourceTool.Control;
		}

		/// <summary>
		/// Returns a copy of the tool.
		/// </summary>
		protected internal override ToolBase Clone( bool cloneNewInstance )
		{
			PopupControlContainerTool clone = new PopupControlContainerTool( this.Key );
			clone.InitializeFrom( this, cloneNewInstance );
			return clone;
		}

		private class PopupControlContainerToolExtraSharedProps
		{
			internal Control control;
		}

		/// <summary>
		/// Converts the tool to an InstanceDescriptor over the constructor that takes the key, for designer code.
		/// </summary>
		public class PopupControlContainerToolConverter : KeyedToolConverter
		{
			/// <summary>
			/// Creates the converter for PopupControlContainerTool.
			/// </summary>
			public PopupControlContainerToolConverter() : base( typeof( PopupControlContainerTool ) )
			{
			}
		}
	}

	#endregion PopupControlContainerTool

	#region SystemActionTool

	/// <summary>
	/// A window command (close, minimize, restore) for the active MDI child, on the main menu bar or in the system menu.
	/// </summary>
	public class SystemActionTool : ToolBase
	{
		private static string cachedCloseWindowTooltip;

		private UltraToolbar toolbar;
		private int command;
		private bool onMenu;
		private string caption;

		/// <summary>
		/// Creates the tool for the window command (a SysCommands value).
		/// </summary>
		public SystemActionTool( string key, UltraToolbar toolbar, int command, bool onMenu, string caption ) : base( key )
		{
			this.toolbar = toolbar;
			this.command = command;
			this.onMenu = onMenu;
			this.caption = caption;
			this.SharedProps.InternalSetRootTool( this );

			if ( caption != null )
				this.SharedProps.Caption = caption;
		}

		internal static string CachedCloseWindowTooltip
		{
			get { return cachedCloseWindowTooltip; }
			set { cachedCloseWindowTooltip = value; }
		}

		internal object OwnerInternal
		{
			get { return this.toolbar; }
		}

		internal int Command
		{
			get { return this.command; }
		}

		// The form the command acts on: the active MDI child, or the form itself for system menu items.
		private Form TargetForm
		{
			get
			{
				UltraToolbarsManager manager = this.ToolbarsManager;
				if ( manager == null || manager.DockWithinContainer == null )
					return null;

				Form form = manager.DockWithinContainer.FindForm();
				if ( form == null )
					return null;

				if ( form.IsMdiContainer && form.ActiveMdiChild != null )
					return form.ActiveMdiChild;

				return this.onMenu ? form : null;
			}
		}

		internal bool Enabled
		{
			get
			{
				Form form = this.TargetForm;
				if ( form == null )
					return false;

				switch ( (SysCommands)this.command )
				{
					case SysCommands.SC_MINIMIZE:
						return form.MinimizeBox && form.WindowState != FormWindowState.Minimized;
					case SysCommands.SC_RESTORE:
						return form.WindowState != FormWindowState.Normal;
					default:
						return true;
				}
			}
		}

		/// <summary>
		/// System tools have no shortcut tooltip of their own.
		/// </summary>
		public override bool ShouldDisplayToolTip
		{
			get { return !this.onMenu; }
		}

		/// <summary>
		/// Performs the window command.
		/// </summary>
		protected internal override void OnToolClick()
		{
			Form form = this.TargetForm;
			if ( form == null || !this.Enabled )
				return;

			switch ( (SysCommands)this.command )
			{
				case SysCommands.SC_CLOSE:
					form.Close();
					break;
				case SysCommands.SC_MINIMIZE:
					form.WindowState = FormWindowState.Minimized;
					break;
				case SysCommands.SC_RESTORE:
					form.WindowState = FormWindowState.Normal;
					break;
			}
		}

		/// <summary>
		/// Performs the window command, as a click does.
		/// </summary>
		protected internal override void OnShortcutKeyPressed()
		{
			this.OnToolClick();
		}

		/// <summary>
		/// Returns a copy of the tool.
		/// </summary>
		protected internal override ToolBase Clone( bool cloneNewInstance )
		{
			SystemActionTool clone = new SystemActionTool( this.Key, this.toolbar, this.command, this.onMenu, this.caption );
			clone.InitializeFrom( this, cloneNewInstance );
			return clone;
		}

		/// <summary>
		/// Returns the element type of the tool on toolbars.
		/// </summary>
		protected internal override Type GetToolbarUIElementType()
		{
			return typeof( ButtonToolUIElement );
		}

		/// <summary>
		/// Returns the element of the tool on a toolbar.
		/// </summary>
		protected override UIElement GetToolbarUIElement( ToolBase tool, UIElement parentElement, UIElement previousElement, bool drawAsActive, bool drawAsPressed )
		{
			return ButtonTool.GetButtonElement( tool, parentElement, previousElement );
		}
	}

	#endregion SystemActionTool

	#region SystemMenuTool

	/// <summary>
	/// The window's system menu, shown at the start of the main menu bar while an MDI child is maximized.
	/// </summary>
	public class SystemMenuTool : PopupMenuTool
	{
		private UltraToolbar toolbar;
		private IntPtr handle;

		/// <summary>
		/// Creates the system menu of the toolbar for the native menu handle.
		/// </summary>
		public SystemMenuTool( UltraToolbar toolbar, IntPtr handle ) : base( "SystemMenu" )
		{
			this.toolbar = toolbar;
			this.handle = handle;
			this.SharedProps.InternalSetRootTool( this );
		}

		internal object OwnerInternal
		{
			get { return this.toolbar; }
		}

		internal IntPtr Handle
		{
			get { return this.handle; }
		}

		/// <summary>
		/// The system menu shows the window's icon on the menu bar.
		/// </summary>
		protected internal override bool DefaultInstanceDisplaysImageOnToolbars
		{
			get { return true; }
		}

		// Fills the menu with the window commands (the native menu's items cannot be read with managed calls).
		internal void PopuplateMenu( bool refresh )
		{
			if ( this.Tools.Count > 0 && !refresh )
				return;

			this.Tools.ClearInternal();

			this.AddCommand( "SystemRestore", SysCommands.SC_RESTORE, "&Restore", Shortcut.None );
			this.AddCommand( "SystemMinimize", SysCommands.SC_MINIMIZE, "Mi&nimize", Shortcut.None );

			SystemActionTool close = this.AddCommand( "SystemClose", SysCommands.SC_CLOSE, "&Close", Shortcut.CtrlF4 );
			close.InstanceProps.IsFirstInGroup = true;

			SystemActionTool.CachedCloseWindowTooltip = "Close";
		}

		private SystemActionTool AddCommand( string key, SysCommands command, string caption, Shortcut shortcut )
		{
			SystemActionTool tool = new SystemActionTool( key, this.toolbar, (int)command, true, caption );
			tool.SharedProps.Shortcut = shortcut;
			this.Tools.AddHelper( tool, false, -1 );
			return tool;
		}
	}

	#endregion SystemMenuTool
}

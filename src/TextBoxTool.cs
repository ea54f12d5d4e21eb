using System;
using System.Drawing;
using System.Globalization;
using System.ComponentModel;
using System.ComponentModel.Design.Serialization;

using System.Drawing.Design;
using System.Runtime.Serialization;
using System.Reflection;
using System.Windows.Forms;
using System.Security.Permissions;
using Infragistics.Shared;
using Infragistics.Shared.Serialization;


namespace Infragistics.Win.UltraWinToolbars
{
	/// <summary>
	/// A <see cref="ToolBase">Tool</see> that provides an embedded text box in the toolbar.<br />
	/// <para class="body">
	/// The user can then type in text into the resulting UltraTextBox-like control.</para>
	/// <seealso cref="ButtonTool"/>
	/// <seealso cref="LabelTool"/>
	/// <seealso cref="ControlContainerTool"/>
	/// <seealso cref="CheckBoxTool"/>
	/// <seealso cref="PopupMenuTool"/>
	/// <seealso cref="StateButtonTool"/>
	/// </summary>
	[Serializable]
	[TypeConverter(typeof(TextBoxTool.TextBoxToolConverter))]
	public partial class TextBoxTool : ToolBase, ISerializable
	{
		// Holds the properties read by the serialization constructor until the tool
		// is initialized and they can be copied to the shared props.
		// 
		private TextBoxToolExtraSharedProps serializedProps = null;

		/// <summary>
		/// Constructor
		/// </summary>
		/// <param name="key">Unique key that identifies the tool instance</param>
		public TextBoxTool( string key )
			: base( key )
		{
		}


		
		#region Serialization / Deserialization

		// Serialization constructor
		protected TextBoxTool( SerializationInfo info, StreamingContext context ) 
			: base(info, context)
		{
			this.serializedProps = null;

			SerializationEntry entryEnum;
			SerializationInfoEnumerator enumerator = info.GetEnumerator();

			while ( enumerator.MoveNext() )
			{
				entryEnum = enumerator.Current;

				switch( entryEnum.Name )
				{
					#region Serialized Properties

					case ("CharacterCasing"):
						this.SerializedProps.characterCasing = (CharacterCasing)Utils.DeserializeProperty( entryEnum, typeof(CharacterCasing),
							this.SerializedProps.characterCasing);
						break;

					// During deserialization the values are stored in the serializedProps field
					// and copied to the ExtraSharedProps when the tool is initialized.
					// 
					case "EditAppearance":
						this.SerializedProps.editAppearanceHolder = (AppearanceHolder) Utils.DeserializeProperty( entryEnum, typeof(AppearanceHolder), null );
						break;

					case ("Locked"):
						this.SerializedProps.locked = (bool)Utils.DeserializeProperty( entryEnum, typeof(bool),
							this.SerializedProps.locked );
						break;

					case ("MaxLength"):
						this.SerializedProps.maxLength = (int)Utils.DeserializeProperty( entryEnum, typeof(int),
							this.SerializedProps.maxLength );
						break;

					case ("PasswordChar"):
						this.SerializedProps.passwordChar = (string)Utils.DeserializeProperty( entryEnum, typeof(string),
							this.SerializedProps.passwordChar );
						break;

					case ("Text"):
						this.SerializedProps.text = (string)Utils.DeserializeProperty( entryEnum, typeof(string),
							this.SerializedProps.text );
						break;

					case "VerticalDisplayStyle":
						this.SerializedProps.verticalDisplayStyle = (VerticalDisplayStyle)Utils.DeserializeProperty( entryEnum, 
							typeof( VerticalDisplayStyle ), this.SerializedProps.verticalDisplayStyle );
						break;

					#endregion Serialized Properties
				}
			}
		}

		void ISerializable.GetObjectData( SerializationInfo info, StreamingContext context)
		{
			this.GetObjectData( info, context );
		}

		/// <summary>
		/// Method used to fill the serialization info needed to serialize this object.
		/// </summary>
		/// <param name="info">Holds the serialized data for an object</param>
		/// <param name="context">Describes the source and destination of a given serialized stream</param>
		protected override void GetObjectData( SerializationInfo info, StreamingContext context )
		{
			base.GetObjectData (info, context);

			if ( this.ShouldSerializeCharacterCasing() )
				Utils.SerializeProperty( info, "CharacterCasing", this.CharacterCasing );

			if ( this.ShouldSerializeEditAppearance() )
				Utils.SerializeProperty( info, "EditAppearance", this.ExtraSharedProps.editAppearanceHolder );

			if ( this.ShouldSerializeLocked() )	
				Utils.SerializeProperty( info, "Locked", this.Locked );

			if ( this.ShouldSerializeMaxLength() )
				Utils.SerializeProperty( info, "MaxLength", this.MaxLength );

			if ( this.ShouldSerializePasswordChar() )
				Utils.SerializeProperty( info, "PasswordChar", this.PasswordChar );
			
			if ( this.ShouldSerializeText() )
				Utils.SerializeProperty( info, "Text", this.Text );

			if ( this.ShouldSerializeVerticalDisplayStyle() )
				Utils.SerializeProperty( info, "VerticalDisplayStyle", this.VerticalDisplayStyle );
		}
		#endregion // Serialization / Deserialization

		#region SerializedProps

		private TextBoxToolExtraSharedProps SerializedProps
		{
			get
			{
				if ( null == this.serializedProps )
					this.serializedProps = new TextBoxToolExtraSharedProps( this );

				return this.serializedProps;
			}
		}

		#endregion // SerializedProps 
        
		#region CharacterCasing

		/// <summary>
		/// Property: Specifies whether characters will be converted to lowercase or uppercase when displayed in the embeddable editor.
		/// </summary>		
		[LocalizedDescription( "LD_TextBoxTool_P_CharacterCasing" )]
		[LocalizedCategory( "LC_Appearance" )]
		public CharacterCasing CharacterCasing
		{
			get 
			{ 
				return this.ExtraSharedProps.CharacterCasing;
			}
			set 
			{ 
				this.ExtraSharedProps.CharacterCasing = value;
			}
		}

		/// <summary>
		/// Resets the CharacterCasing property to its default value.
		/// </summary>
		[EditorBrowsable( EditorBrowsableState.Advanced )]
		public void ResetCharacterCasing()
		{
			this.CharacterCasing = CharacterCasing.Normal;
		}

		/// <summary>
		/// Returns true when the CharacterCasing should be serialized
		/// </summary>
		protected internal bool ShouldSerializeCharacterCasing() 
		{ 
			if ( this.IsRootTool && this.ExtraSharedProps.CharacterCasing != CharacterCasing.Normal )
				return true;
			
			return false;
		}
		#endregion CharacterCasing

		#region Overrides

		/// <summary>
		/// Returns the default size of the tool.
		/// </summary>
		/// <returns></returns>
		[Browsable( false ), DesignerSerializationVisibility( DesignerSerializationVisibility.Hidden )]
		public override Size DefaultSize
		{
			get 
			{			
				// if this is a vertical tool, base off the width of a button tool
				//
				UltraToolbar toolbar = this.OwningToolbar;
				if ( null != toolbar && toolbar.IsVertical )
					return base.DefaultSize;

				return new Size( TextBoxTool.DEFAULT_TEXTBOX_WIDTH, ToolBase.DEFAULT_TOOL_HEIGHT );
			}
		}

		internal static readonly int DEFAULT_TEXTBOX_WIDTH = 90;
		internal static readonly int MINIMUM_TEXTBOX_WIDTH = 16;

		/// <summary>
		/// Used while resolving the text alignment to get the default alignment for this tool type.
		/// </summary>
		protected internal override HAlign DefaultTextHAlign
		{
			get 
			{ 
				return HAlign.Left; 
			}
		}

		#endregion // DefaultSize

		#region EditAppearance

		/// <summary>
		/// Specifies the appearance settings used for the text displayed in the embeddable editor.[Editor]
		/// </summary>
		/// <remarks>
		/// <p class="body">Use <b>BackColor property</b> to specify the background color of the textbox.</p>
		/// </remarks>
		/// <seealso cref="ToolbarEditorBase.EditAppearance"/>
		/// <seealso cref="EditAppearance"/>
		/// <seealso cref="HasEditAppearance"/>
		[LocalizedCategory( "LC_Appearance" )]
		[DesignerSerializationVisibility( DesignerSerializationVisibility.Visible )]
		[LocalizedDescription( "LD_TextBoxTool_P_EditAppearance" )]
		public AppearanceBase EditAppearance
		{
			get
			{
				return this.ExtraSharedProps.EditAppearance;
			}
			set
			{
				this.ExtraSharedProps.EditAppearance = value;
			}
		}

		/// <summary>
		/// Returns True if the <see cref="EditAppearance"/> holds a reference to an appearance object and has not been Reset.
		/// </summary>
		/// <returns></returns>
		/// <seealso cref="ToolbarEditorBase.EditAppearance"/>
		/// <seealso cref="EditAppearance"/>
		/// <seealso cref="HasEditAppearance"/>
		[Browsable( false ), DesignerSerializationVisibility( DesignerSerializationVisibility.Hidden )]
		public bool HasEditAppearance
		{
			get { return this.ExtraSharedProps.HasEditAppearance; }
		}

		/// <summary>
		/// Returns true when EditAppearance should be serialized
		/// </summary>
		protected bool ShouldSerializeEditAppearance() 
		{ 
			return this.IsRootTool && this.ExtraSharedProps.ShouldSerializeEditAppearance(); 
		}

		/// <summary>
		/// Resets the EditAppearance property to its default value.
		/// </summary>
		[EditorBrowsable( EditorBrowsableState.Advanced )]
		public void ResetEditAppearance()
		{
            this.ExtraSharedProps.ResetEditAppearance( );
        }
             
		#endregion // EditAppearance

		#region IsInEditMode

		/// <summary>
		/// When IsInEditMode is true, the control is in edit mode. Setting it to true 
		/// puts it in edit mode. Setting it to false exits the editing mode. GetIsEditMode 
		/// will return true if the control is in edit mode.
		/// </summary>
		/// <remarks>
		/// <p class="body">IsInEditMode can be used to programmatically put the tool 
        /// in edit mode or exit from the edit mode. This is helpful when you want to 
        /// show a TextBoxTool on the toolbar in edit mode to allow user to type into it.</p>
		/// <seealso cref="ToolbarEditorBase.IsInEditMode"/>
		/// <seealso cref="ToolbarEditorBase.IsModified"/>
		/// <seealso cref="ToolbarsManager.TextEditorKeyDown"/>
		/// <seealso cref="ToolbarsManager.TextEditorValidationError"/>
		/// </remarks>
		[Browsable( false ), DesignerSerializationVisibility( DesignerSerializationVisibility.Hidden )]
		public bool IsInEditMode
		{
			set
			{
				if ( this.IsInEditMode != value )
				{
					if ( value )
					{
						this.IsActiveTool = true;

						if ( !this.IsActiveTool )
							throw new InvalidOperationException(SR.GetString("LE_V2_Exception_49"));

						UIElement tui = this.UIElement;

						if ( null == tui )
							throw new InvalidOperationException(SR.GetString("LE_V2_Exception_50"));

						if ( null != tui )
							tui = tui.GetDescendant( typeof( EmbeddableUIElementBase ) );

						if ( null != tui )
							this.Editor.EnterEditMode( tui as EmbeddableUIElementBase );							
					}
					else
						this.Editor.ExitEditMode( false, true );
				}
			}
			get
			{ 
				if ( null == this.ToolbarsManager )
					throw new InvalidOperationException(SR.GetString("LE_V2_Exception_43")); 

				return this.Editor.IsInEditMode;
			}
		}
		#endregion // IsInEditMode

		#region Locked

		/// <summary>
		/// Determines whether the user can manipulate the text in the embeddable editor.
		/// </summary>
		/// <remarks>
		/// <p class="body">When this property is <b>True</b>, the user cannot modify the text, but its value can be modified programmatically. When the text is locked, we don't draw a text cursor and mouse down in the text area doesn't do anything when the text is locked. If the mouse is over the text area when Locked is set programmatically then we set the cursor to Arrow cursor (ie default Cursor).</p>
		/// </remarks>
		[LocalizedCategory( "LC_Behavior" )]
		[LocalizedDescription( "LD_TextBoxTool_P_Locked" )]
		public bool Locked
		{
			get
			{
				return this.ExtraSharedProps.Locked;
			}
			set 
			{ 
				this.ExtraSharedProps.Locked = value;
			}
		}

		/// <summary>
		/// Resets the Locked property to its default value.
		/// </summary>
		[EditorBrowsable( EditorBrowsableState.Advanced )]
		public void ResetLocked()
		{
			this.Locked = false;
		}

		/// <summary>
		/// Returns true when the Locked property should be serialized.
		/// </summary>
		protected internal bool ShouldSerializeLocked()
		{
			return this.IsRootTool && this.Locked;
		}

		#endregion // Locked

		#region MaxLength

		/// <summary>
		/// Specifies the maximum number of characters that can be entered in the edit area while editing the text. Specify 0 to remove the limit.
		/// </summary>
		[LocalizedCategory( "LC_Behavior" )]
		[LocalizedDescription( "LD_TextBoxTool_P_MaxLength" )]
		public int MaxLength
		{
			get
			{ 
				return this.ExtraSharedProps.MaxLength;
			}
			set
			{ 
				this.ExtraSharedProps.MaxLength = value;
			}
		}

		/// <summary>
		/// Resets the MaxLength property to its default value.
		/// </summary>
		[EditorBrowsable( EditorBrowsableState.Advanced )]
		public void ResetMaxLength()
		{
			this.ExtraSharedProps.MaxLength = 0;
		}

		/// <summary>
		/// Returns true when MaxLength property should be serialized.
		/// </summary>
		protected internal bool ShouldSerializeMaxLength() 
		{
			return this.IsRootTool && this.ExtraSharedProps.MaxLength > 0;
		}

		#endregion //MaxLength

		#region PasswordChar

		/// <summary>
		/// Allows the user to set a password character for masking login information
		/// </summary>
		[LocalizedCategory("LC_Data")]
		[Localizable(true)]
		[LocalizedDescription("LD_TextBoxTool_P_PasswordChar")]
		public string PasswordChar 
		{
			get 
			{ 
				return this.ExtraSharedProps.PasswordChar; 
			}
			set 
			{ 
				this.ExtraSharedProps.PasswordChar = value; 
			}
		}

		/// <summary>
		/// Returns whether or not has value.
		/// </summary>
		/// <returns></returns>
		[EditorBrowsable(EditorBrowsableState.Advanced)]
		protected bool ShouldSerializePasswordChar() 
		{
			if ( this.IsRootTool && this.ExtraSharedProps.PasswordChar != string.Empty  )				
				return true;
			
			return false;
		}

		/// <summary>
		/// Resets the value of the property to a string value of zero length
		/// </summary>
		[EditorBrowsable(EditorBrowsableState.Advanced)]
		public void ResetPasswordChar() 
		{
			this.PasswordChar = string.Empty;
		}

		#endregion //PasswordChar

		#region SelectionLength

		/// <summary>
		/// Gets or sets a value indicating the number of characters selected in the ultra text editor.
		/// </summary>
		[Browsable( false ), DesignerSerializationVisibility( DesignerSerializationVisibility.Hidden )]
		public int SelectionLength
		{
			get
			{ 
				return this.Editor.SelectionLength; 
			}
			set 
			{ 
				if ( value != this.Editor.SelectionLength )
				{
					this.Editor.SelectionLength = value; 
					this.NotifyPropChange( PropertyIds.SelectionLength );
				}
			}
		}
		#endregion //SelectionLength

		#region SelectionStart

		/// <summary>
		/// Gets or sets the zero based starting index of selected characters in the ultra text editor.
		/// </summary>
		[Browsable( false ), DesignerSerializationVisibility( DesignerSerializationVisibility.Hidden )]
		public int SelectionStart
		{
			get
			{ 
				return this.Editor.SelectionStart; 
			}
			set 
			{ 
				if ( value != this.Editor.SelectionStart )
				{
					this.Editor.SelectionStart = value; 
					this.NotifyPropChange( PropertyIds.SelectionStart );
				}
			}
		}
		#endregion //SelectionStart

		#region SelectedText

		/// <summary>
		/// Gets or sets the characters that are selected in the ultra text editor.
		/// </summary>
		[Browsable( false ), DesignerSerializationVisibility( DesignerSerializationVisibility.Hidden )]
		public string SelectedText
		{
			get
			{ 
				return this.Editor.SelectedText; 
			}
			set 
			{ 
				if ( this.Editor.SelectedText != value )
				{
					this.Editor.SelectedText = value; 
					this.NotifyPropChange( PropertyIds.SelectedText );
				}
			}
		}
		#endregion //SelectedText

		#region Editor

		/// <summary>
		/// Returns the UltraTextEditor.
		/// </summary>
		protected internal override EmbeddableEditorBase Editor
		{
			get
			{
				if ( null == this.ToolbarsManager )
					return null;

				if ( null != this.ToolbarsManager.MdiParentManager && this.ToolbarsManager.IsMdiMerged )
					return this.ToolbarsManager.MdiParentManager.TextEditor;

				return this.ToolbarsManager.TextEditor;
			}
		}
		#endregion //Editor

		#region EditorContext

		internal object EditorContext
		{
			get
			{
				return this.ExtraSharedProps.EditorContext;
			}
			set
			{
				this.ExtraSharedProps.EditorContext = value;
			}
		}

		#endregion // EditorContext

		#region Text

		/// <summary>
		/// Gets/sets the text to be displayed.
		/// </summary>
		[LocalizedDescription("LD_TextBoxTool_P_Text")]
		[Localizable(true)]
		[LocalizedCategory("LC_Data")]
		public string Text
		{
			get 
			{
				return this.ExtraSharedProps.Text;
			}
			set
			{
				this.ExtraSharedProps.Text = value;
			}
		}
        
		/// <summary>
		/// Returns true when the Text property should be serialized.
		/// </summary>
		[EditorBrowsable( EditorBrowsableState.Advanced )]
		protected bool ShouldSerializeText() 
		{
			if ( this.IsRootTool && this.ExtraSharedProps.Text != string.Empty )				
				return true;
			
			return false;
		}

		/// <summary>
		/// Resets the Text property to its default value.
		/// </summary>
		[EditorBrowsable( EditorBrowsableState.Advanced )]
		public void ResetText() 
		{
			this.Text = string.Empty;
		}

		/// <summary>
		/// Property: gets/sets whether the value of the ValueList is the (display) text or your own string. This is used internally.
		/// </summary>		
		protected internal override object EditValue
		{
			get
			{
				return this.Text;
			}
			set
			{
				this.Text = value as string;
			}
		}

		internal void InternalSetText(string newVal)
		{
			if (this.ExtraSharedProps != null)
			{
				this.ExtraSharedProps.text = newVal;
			}
		}
		#endregion //Text

		#region VerticalDisplayStyle

		/// <summary>
		/// Gets or sets a whether the tool is displayed on vertical toolbars.
		/// </summary>
		/// <remarks>
		/// <para class="body">
		/// This setting is used to determine whether how the tool should show up on vertical (left and right) toolbars. When set to Hide, tool won't 
		/// show up on vertical toolbars and when set to ShowAsButton, tool will be displayed as a button tool on vertical toolbars.
		/// </para>
		/// </remarks>
		[ LocalizedCategory( "LC_Appearance" ) ]
		[ LocalizedDescription("LD_TextBoxTool_P_VerticalDisplayStyle") ]
		public VerticalDisplayStyle VerticalDisplayStyle
		{
			get
			{
				return this.ExtraSharedProps.VerticalDisplayStyle;
			}
			set
			{
				this.ExtraSharedProps.VerticalDisplayStyle = value;
			}
		}

		/// <summary>
		/// Returns true if <see cref="VerticalDisplayStyle"/> needs to be serialized. 
		/// </summary>
		/// <returns>Returns true if the property should be serialized.</returns>
		protected internal bool ShouldSerializeVerticalDisplayStyle( )
		{
			if ( this.IsRootTool && VerticalDisplayStyle.ShowAsButton != this.ExtraSharedProps.VerticalDisplayStyle )
				return true;

			return false;
		}

		/// <summary>
		/// Resets <see cref="VerticalDisplayStyle"/> to its default value.
		/// </summary>
		[EditorBrowsable( EditorBrowsableState.Advanced )]
		public void ResetVerticalDisplayStyle( )
		{
			this.VerticalDisplayStyle = VerticalDisplayStyle.ShowAsButton;
		}

		/// <summary>
		/// Returns true when this tool is visible on the vertical toolbars.
		/// </summary>
		protected internal override bool IsVisibleOnVerticalToolbars
		{
			get
			{
				return VerticalDisplayStyle.Hide != this.ExtraSharedProps.VerticalDisplayStyle;
			}
		}

		#endregion // VerticalDisplayStyle

		#region Reset

		/// <summary>
		/// Resets the properties of the tool to their default values.
		/// </summary>
		public override void Reset( )
		{
			if ( this.IsRootTool )
			{
				this.ResetEditAppearance( );
				this.ResetCharacterCasing( );
				this.ResetText( );
				this.ResetLocked( );
				this.ResetMaxLength( );
				this.ResetPasswordChar( );
				this.ResetVerticalDisplayStyle( );
			}

			base.Reset( );
		}

		#endregion // Reset

		#region CalculateLogicalSizeOfToolInstance

		/// <summary>
		/// Calculates the logical size of this tool instance.
		/// </summary>
		protected internal override Size CalculateLogicalSizeOfToolInstance( )
		{
			if ( this.IsVertical )
				return this.CalculateLogicalSizeOfToolInstanceAsButton();

			AppearanceData appData = new AppearanceData( );
			AppearancePropFlags flags = AppearancePropFlags.FontData | AppearancePropFlags.ForeColorDisabled | AppearancePropFlags.ForeColor;
			this.ResolveAppearance( true, ref appData, ref flags, this.DrawAsActive, false );

			Size resultSize = this.DefaultSize;
			Size textSize;

			string text = this.CaptionResolved;
			if ( null != text && text.Length > 0 && this.OwnerIsMenu )
				textSize = ToolbarsManager.MeasureString( appData, null, text );
			else
			{
				// only keep the height of the text
				// 
				textSize = ToolbarsManager.MeasureString( appData, null, "Wy" );
				textSize = new Size( 0, textSize.Height );
			}

			if ( this.OwnerIsMenu )
			{
				resultSize.Width += textSize.Width + ToolbarsManager.Metrics.EditorLabelPadding;
				resultSize.Height = 4 + Math.Max( textSize.Height, resultSize.Height );
			}
			else
			{
				resultSize.Height = 4 + Math.Max( textSize.Height, resultSize.Height );

				if ( this.ToolbarsManager.IsXpOr2003Style )
					resultSize.Height += 2;
				else
					resultSize.Height += 3;
			}

			return resultSize;
		}

		#endregion // CalculateLogicalSizeOfToolInstance

		#region ExtraSharedProps

		private class TextBoxToolExtraSharedProps : SubObjectBase
		{
			private TextBoxTool owningTool = null;

			#region Constructor

			internal TextBoxToolExtraSharedProps( TextBoxTool owningTool )
			{
				this.owningTool = owningTool;
			}

			#endregion // Constructor
        
			#region CharacterCasing

			internal CharacterCasing characterCasing = CharacterCasing.Normal;

			internal CharacterCasing CharacterCasing
			{
				get { return this.characterCasing; }
				set
				{
					if ( value != this.characterCasing )
					{
						this.owningTool.VerifyCanBeModified( );

						if ( !Enum.IsDefined( typeof( CharacterCasing ), value ) )
							throw new System.ComponentModel.InvalidEnumArgumentException(SR.GetString("LE_V2_Exception_115"));

						this.characterCasing = value;
						this.owningTool.CallNotifyPropChange( PropertyIds.CharacterCasing );
					}
				}
			}

			#endregion // CharacterCasing
            
			#region EditAppearance

			internal AppearanceHolder editAppearanceHolder = null;
            
			internal AppearanceBase EditAppearance
			{
				get
				{
					if ( null == this.editAppearanceHolder )
					{
						this.editAppearanceHolder = new AppearanceHolder( );

						// Hook up notification
						//
						this.editAppearanceHolder.SubObjectPropChanged += this.SubObjectPropChangeHandler;
					}
            
					// Make sure the Appearance is using the manager's appearance collection, if it can
					// May need to do this later if ToolbarsManager is null
					//
					if ( null != this.owningTool.ToolbarsManager )
						this.editAppearanceHolder.Collection = this.owningTool.ToolbarsManager.Appearances;

					return this.editAppearanceHolder.Appearance;
				}
				set
				{
					if (  null == this.editAppearanceHolder || !this.editAppearanceHolder.HasAppearance || value != this.editAppearanceHolder.Appearance )
					{
						// Make sure we have a holder
						//
						if ( null == this.editAppearanceHolder )
						{
							this.editAppearanceHolder = new AppearanceHolder( );
                
							// Hook up notification
							//
							this.editAppearanceHolder.SubObjectPropChanged += this.SubObjectPropChangeHandler;
						}
            
						// Make sure the Appearance is using the manager's appearance collection, if it can
						// May need to do this later if ToolbarsManager is null
						//
						if ( null != this.owningTool.ToolbarsManager )
							this.editAppearanceHolder.Collection = this.owningTool.ToolbarsManager.Appearances;

						this.editAppearanceHolder.Appearance = value;
						this.owningTool.CallNotifyPropChange( PropertyIds.EditAppearance );
					}
				}
			}

			internal bool HasEditAppearance
			{
				get
				{
					return null != this.editAppearanceHolder && this.editAppearanceHolder.HasAppearance;
				}
			}

			internal bool ShouldSerializeEditAppearance( )
			{
				return this.HasEditAppearance && this.editAppearanceHolder.ShouldSerialize( );
			}

			internal void ResetEditAppearance( )
			{
				if ( this.HasEditAppearance )
				{
					this.editAppearanceHolder.Reset( );
					this.owningTool.CallNotifyPropChange( PropertyIds.EditAppearance );
				}
			}
			#endregion // EditAppearance

			#region EditorContext

			private object editorContext = null;

			internal object EditorContext
			{
				get
				{
					return this.editorContext;
				}
				set
				{
					this.editorContext = value;
				}
			}

			#endregion // EditorContext

			#region Locked

			internal bool locked = false;

			internal bool Locked
			{
				get
				{
					return this.locked;
				}
				set
				{
					if ( value != this.locked )
					{
						this.owningTool.VerifyCanBeModified();

						this.locked = value;

						this.owningTool.CallNotifyPropChange( PropertyIds.Locked );
					}
				}
			}
			#endregion // Locked	

			#region MaxLength

			internal int maxLength = 0;

			internal int MaxLength
			{
				get
				{
					return this.maxLength;
				}
				set
				{
					if ( value != this.maxLength )
					{
						this.maxLength = value;

						this.owningTool.CallNotifyPropChange( PropertyIds.MaxLength );
					}
				}
			}
			#endregion // MaxLength

			#region PasswordChar

			internal string passwordChar = String.Empty;

			internal string PasswordChar
			{
				get { return this.passwordChar; }
				set
				{
					if ( value != null )
					{
						if ( value != String.Empty )
						{
							if ( value.Length > 1 )
								throw new ArgumentException( SR.GetString("LE_V2_Exception_111" ) );
						}
					}

					if ( this.passwordChar != value )
					{
						this.owningTool.VerifyCanBeModified();

						this.passwordChar = value;

						this.owningTool.CallNotifyPropChange( PropertyIds.PasswordChar );
					}
				}
			}

			#endregion // PasswordChar

			#region Text

			internal string text = String.Empty;

			internal string Text
			{
				get { return this.text; }
				set
				{
					if ( this.text != value )
					{
						this.owningTool.VerifyCanBeModified();

						this.text = value;

						this.owningTool.CallNotifyPropChange( PropertyIds.Text );

						if ( null != this.owningTool.ToolbarsManager )
							this.owningTool.ToolbarsManager.FireEvent( ToolbarEventIds.ToolValueChanged, new ToolEventArgs( this.owningTool ) );
					}
				}
			}

			#endregion // Text

			#region VerticalDisplayStyle

			internal VerticalDisplayStyle verticalDisplayStyle = VerticalDisplayStyle.ShowAsButton;

			internal VerticalDisplayStyle VerticalDisplayStyle
			{
				get
				{
					return this.verticalDisplayStyle;
				}
				set
				{
					if ( value != this.verticalDisplayStyle )
					{
						this.owningTool.VerifyCanBeModified();

						if ( !Enum.IsDefined( typeof( VerticalDisplayStyle ), value ) )
							throw new InvalidEnumArgumentException(SR.GetString("LE_V2_Exception_51") );

						this.verticalDisplayStyle = value;

						this.owningTool.CallNotifyPropChange( PropertyIds.VerticalDisplayStyle );
					}
				}
			}

			#endregion // VerticalDisplayStyle
		}

		private TextBoxToolExtraSharedProps ExtraSharedProps
		{
			get
			{
				if ( null == this.GetExtraSharedProps( base.ExtraSharedPropsCount ) )
				{
					TextBoxToolExtraSharedProps props = new TextBoxToolExtraSharedProps( this );
					this.SetExtraSharedProps( props, base.ExtraSharedPropsCount );
				}

				return (TextBoxToolExtraSharedProps)this.GetExtraSharedProps( base.ExtraSharedPropsCount );
			}
		}

		#endregion // ExtraSharedProps
        
		#region TextBoxToolConverter 

		/// <summary>
		/// Used to generate code for the TextBoxTool.
		/// </summary>
		public class TextBoxToolConverter : ExpandableObjectConverter 
		{
			/// <summary>
			/// Used to to determine if the object can be converted to another type
			/// </summary>
			/// <param name="context"></param>
			/// <param name="destinationType"></param>
			/// <returns></returns>
			public override bool CanConvertTo( ITypeDescriptorContext context, System.Type destinationType )
			{
				if ( destinationType == typeof( System.ComponentModel.Design.Serialization.InstanceDescriptor ) )
				{
					return true;
				}                
				return base.CanConvertTo(context, destinationType);
			}

			/// <summary>
			/// Used to convert the object to another type
			/// </summary>
			/// <param name="context"></param>
			/// <param name="culture"></param>
			/// <param name="value"></param>
			/// <param name="destinationType"></param>
			/// <returns></returns>
			public override object ConvertTo( ITypeDescriptorContext context, CultureInfo culture, object value, System.Type destinationType )
			{
				
				if ( destinationType == typeof(InstanceDescriptor )) 
				{
					ConstructorInfo info = typeof( TextBoxTool ).GetConstructor( new System.Type[] { typeof(string)  } );
					TextBoxTool tool = (TextBoxTool)value;

					return new InstanceDescriptor( info, new object[] { tool.Key } , false);
				}
				return base.ConvertTo(context, culture, value, destinationType);
			}
		}
		#endregion

		/// <summary>
		/// CanSetDisplayStyle
		/// </summary>
		[Browsable( false ), DesignerSerializationVisibility( DesignerSerializationVisibility.Hidden )]
		protected internal override bool CanSetDisplayStyle
		{
			get { return false; }
		}

		/// <summary>
		/// CanSetToolWidth
		/// </summary>
		protected internal override bool CanSetToolWidth
		{
			get
			{ 
				// the width of a tool on a vertical toolbar can't be set
				//
				UltraToolbar toolbar = this.OwningToolbar;
				if ( null != toolbar && toolbar.IsVertical )
					return false;

				return true; 
			}
		}

		#region Clone

		/// <summary>
		/// Creates and returns an indpendent copy of this tool instance.
		/// </summary>
		/// <param name="cloneNewInstance">If true, clones without cloning the shared properties. If false, both this instance and the one returned from this method share the same shared properties object.</param>
		/// <returns>ToolBase object that can be assigned to another parent, like a ToolsCollection</returns>
		/// <seealso cref="ToolBase.Clone()"/>
		protected internal override ToolBase Clone( bool cloneNewInstance )
		{
			TextBoxTool clone = new TextBoxTool( this.Key );
			clone.InitializeFrom( this, cloneNewInstance );

			return clone;
		}
		#endregion //Clone

		#region DefaultImage

		/// <summary>
		/// Provides the 1-bit masked image for a vertical text box tool.
		/// </summary>
		protected internal override System.Drawing.Image DefaultImage
		{
			get
			{
				if ( null == this.ToolbarsManager )
					return null;

				return this.ToolbarsManager.GetDefaultVerticalTextboxToolBitmap( );
			}
		}
		#endregion // DefaultImage

		#region DefaultInstanceDisplaysTextOnToolbars
		/// <summary>
		/// Returns false to indicate the default text should not be used
		/// </summary>
		protected internal override bool DefaultInstanceDisplaysTextOnToolbars 
		{ 
			get
			{ 
				return false;
			}
		}
		#endregion // DefaultInstanceDisplaysTextOnToolbars
        
		#region DefaultInstanceDisplaysImageOnToolbars

		/// <summary>
		/// Returns false to indicate the default image should not be used
		/// </summary>
		protected internal override bool DefaultInstanceDisplaysImageOnToolbars 
		{ 
			get
			{ 
				return false;
			}
		}
		#endregion // DefaultInstanceDisplaysImageOnToolbars

		#region GetToolbarUIElement
		/// <summary>
		/// Provides the UIElement for the given tool
		/// </summary>
		/// <returns></returns>
		protected override UIElement GetToolbarUIElement( ToolBase tool, UIElement parentElement, UIElement previousElement, bool drawAsActive, bool drawAsPressed )
		{
			UltraToolbar owningToolbar = this.OwningToolbar;

			if ( null == owningToolbar )
				throw new InvalidOperationException( SR.GetString("LE_V2_Exception_1") );

			// Determine whether to create or reuse the TextBoxToolUIElement
			//
			TextBoxToolUIElement textBoxUIElement = null;

			if ( null != previousElement && previousElement.GetType() == typeof(TextBoxToolUIElement) )
				textBoxUIElement = (TextBoxToolUIElement)previousElement;

			// Reuse the element only if element's parent matches the passed in parentElement.
			// If it doesn't, create a new element.
			//
			if ( null == textBoxUIElement || textBoxUIElement.Parent != parentElement )
			{
				textBoxUIElement = new TextBoxToolUIElement( parentElement, tool );
			}
			else
				textBoxUIElement.InitializeElement( tool );

			// Return the element
			//			
			return textBoxUIElement;
		}
		#endregion // GetToolbarUIElement

		#region GetToolbarUIElementType
		/// <summary>
		/// Returns the type of UIElement that will be created for this tool
		/// </summary>
		/// <returns></returns>
		protected internal override System.Type GetToolbarUIElementType( )
		{
			return typeof( TextBoxToolUIElement );
		}
		#endregion // GetToolbarUIElementType

		#region GetVerticalToolbarUIElement

		/// <summary>
		/// Provides the UIElement for the given tool
		/// </summary>
		/// <returns></returns>
		protected override UIElement GetVerticalToolbarUIElement( ToolBase tool, UIElement parentElement, UIElement previousElement, bool drawAsActive, bool drawAsPressed )
		{
			UltraToolbar owningToolbar = this.OwningToolbar;

			if ( null == owningToolbar )
				throw new InvalidOperationException( SR.GetString("LE_V2_Exception_1") );

			// Determine whether to create or reuse the ButtonToolUIElement
			//
			ButtonToolUIElement buttonToolElement = previousElement as ButtonToolUIElement;

			// Reuse the element only if element's parent matches the passed in parentElement.
			// If it doesn't, create a new element.
			//
			if ( null == buttonToolElement || buttonToolElement.Parent != parentElement )
				buttonToolElement = new ButtonToolUIElement( parentElement, tool, UIElementButtonType.Standard );
			else
			{
				if ( buttonToolElement.IsMouseDownAndOver )
					drawAsPressed = true;

				buttonToolElement.InitializeElement( tool );
			}

			// Resolve the image and if no image is resolved use the DefaultImage which
			// provides the image for vertical text box tools.
			//
			buttonToolElement.Image = null;
			AppearanceData appData1 = new AppearanceData( );
			AppearancePropFlags resolve1 = AppearancePropFlags.Image | AppearancePropFlags.ImageHAlign | AppearancePropFlags.ImageVAlign;
			Image resImage = null;
			this.ResolveAppearance( ref appData1, ref resolve1, drawAsActive, drawAsPressed );
			
			if ( null != appData1.Image )
				resImage = appData1.GetImage( this.ImageList );

			if ( null == resImage )
				resImage = this.DefaultImage;

			if ( null != resImage )
			{
				buttonToolElement.Image = resImage;
				buttonToolElement.ImagePadding = new Size( ToolBase.DEFAULT_IMAGE_PADDING, ToolBase.DEFAULT_IMAGE_PADDING );
				buttonToolElement.ScaledImageSize = this.ToolbarsManagerInControl.ImageSizeToolbarResolved;
				buttonToolElement.ScaleImage = this.ToolbarsManager.ShouldScaleImage( resImage.Size, buttonToolElement.ScaledImageSize ) ? ScaleImage.Yes : ScaleImage.No;
				buttonToolElement.ReserveShadowSpace = true;
				buttonToolElement.ImageAndTextElement.ImageElement.ColorMaps = this.GetColorRemapTable( appData1.Image, true );
			}

			return buttonToolElement;
		}
		#endregion // GetVerticalToolbarUIElement

		#region GetVerticalToolbarUIElementType

		/// <summary>
		/// Returns the type of UIElement that will be created for vertical toolbars for this tool
		/// </summary>
		/// <returns></returns>
		protected internal override System.Type GetVerticalToolbarUIElementType( )
		{
			return typeof( ButtonToolUIElement );
		}
		#endregion // GetVerticalToolbarUIElementType

		#region Initialize
		/// <summary>
		/// Initializes the tool with its parent collection.
		/// </summary>
		protected internal override void Initialize( ToolsCollectionBase parentCollection )
		{
			base.Initialize( parentCollection );

			#region Obtain Serialized Props

			if ( null != this.serializedProps )
			{
				this.ExtraSharedProps.characterCasing = this.serializedProps.characterCasing;
				this.ExtraSharedProps.editAppearanceHolder = this.serializedProps.editAppearanceHolder;
				this.ExtraSharedProps.locked = this.serializedProps.locked;
				this.ExtraSharedProps.maxLength = this.serializedProps.maxLength;
				this.ExtraSharedProps.passwordChar = this.serializedProps.passwordChar;
				this.ExtraSharedProps.text = this.serializedProps.text;
				this.ExtraSharedProps.verticalDisplayStyle = this.serializedProps.verticalDisplayStyle;

				if ( null != this.ExtraSharedProps.editAppearanceHolder )
					this.ExtraSharedProps.editAppearanceHolder.SubObjectPropChanged += new SubObjectPropChangeEventHandler( this.SubObjectPropChangeHandler );

				this.serializedProps = null;
			}

			#endregion // Obtain Serialized Props

			if ( null != this.ToolbarsManager && null != this.ExtraSharedProps.editAppearanceHolder )
				this.ExtraSharedProps.editAppearanceHolder.Collection = this.ToolbarsManager.Appearances;
		}
		#endregion // Initialize

		#region InitializeFrom
		/// <summary>
		/// Initializes this tool to the instance passed in.
		/// </summary>
		protected internal override void InitializeFrom( ToolBase sourceTool, bool cloneNewInstance )
		{
			base.InitializeFrom( sourceTool, cloneNewInstance );

			if ( !cloneNewInstance )
			{
				if ( null != ((TextBoxTool)sourceTool).ExtraSharedProps.editAppearanceHolder )
					this.ExtraSharedProps.editAppearanceHolder = ((TextBoxTool)sourceTool).ExtraSharedProps.editAppearanceHolder.Clone( );
				this.ExtraSharedProps.characterCasing = ((TextBoxTool)sourceTool).ExtraSharedProps.CharacterCasing;
				this.ExtraSharedProps.passwordChar = ((TextBoxTool)sourceTool).ExtraSharedProps.PasswordChar;
				this.ExtraSharedProps.text = ((TextBoxTool)sourceTool).ExtraSharedProps.Text;
				this.ExtraSharedProps.locked = ((TextBoxTool)sourceTool).ExtraSharedProps.Locked;
				this.ExtraSharedProps.maxLength = ((TextBoxTool)sourceTool).ExtraSharedProps.MaxLength;
				this.ExtraSharedProps.verticalDisplayStyle = ((TextBoxTool)sourceTool).ExtraSharedProps.VerticalDisplayStyle;
			}
		}
		#endregion // InitializeFrom

		#region MinimumSize
		/// <summary>
		/// Provides the MinimumSize of the tool
		/// </summary>
		[Browsable( false ), DesignerSerializationVisibility( DesignerSerializationVisibility.Hidden )]
		public override System.Drawing.Size MinimumSize
		{
			get
			{
				// if this is a vertical tool, base off the width of a button tool
				//
				if ( this.IsVertical )
				{
					return this.CalculateLogicalSizeOfToolInstanceAsButton();
				}

				UltraToolbar toolbar = this.OwningToolbar;

				if ( this.OwnerIsToolbar && null != toolbar )
				{
					return base.MinimumSize;
				}

				AppearanceData appData = new AppearanceData( );
				AppearancePropFlags flags = AppearancePropFlags.FontData | AppearancePropFlags.ForeColorDisabled | AppearancePropFlags.ForeColor;
				this.ResolveAppearance( true, ref appData, ref flags, this.DrawAsActive, this.IsPressed );

				// get the size of the text
				//
				Size resultSize = Size.Empty;
				Size textSize;

				string text = this.CaptionResolved;
				if ( null != text && text.Length > 0 )
					textSize = ToolbarsManager.MeasureString( appData, null, text );
				else
				{
					// Don't overwrite the height.
					// 
					textSize = ToolbarsManager.MeasureString( appData, null, "Wy" );
					textSize = new Size( 0, textSize.Height );
				}

				// account for the text and label padding
				//
				resultSize.Width += textSize.Width + ToolbarsManager.Metrics.EditorLabelPadding;

                resultSize.Width += 10;

				// set the height to the text height
				//
				resultSize.Height = textSize.Height;

				// allow for the minimum size
				//
				resultSize.Width = Math.Max( resultSize.Width, TextBoxTool.MINIMUM_TEXTBOX_WIDTH );

				return resultSize;
			}
		}
		#endregion // MinimumSize
        
		#region OnSubObjectPropChanged

		/// <summary>
		/// Called when properties on a 'sub' object are changed.
		/// </summary>
		/// <param name="propChange">Describes the property that was changed.</param>
		protected override void OnSubObjectPropChanged( PropChangeInfo propChange )
		{
			if ( this.HasEditAppearance && propChange.Source == this.ExtraSharedProps.editAppearanceHolder.RootAppearance )
				this.NotifyPropChange( PropertyIds.EditAppearance, propChange );
			else
				base.OnSubObjectPropChanged( propChange );
		}
		#endregion // OnSubObjectPropChanged

		#region ResolveAppearancePhase
		/// <summary>
		/// Method used to resolve any non-default settings in an appearance.
		/// </summary>
		/// <param name="phase">Flags that specify which appearance holders should be resolved</param>
		/// <param name="manager">Reference to the UltraToolbarsManager</param>
		/// <param name="menuSettings">Reference to the MenuSettings</param>
		/// <param name="toolbarSettings">Reference to the ToolbarSettings</param>
		/// <param name="appearance">Reference to the AppearanceData structure that is to be resolved</param>
		/// <param name="requestedProps">Reference to the AppearancePropFlags enum that represents the Appearance properties that need to be resolved</param>
		/// <param name="editArea">Returns the appearance settings of the Editor Area. This will be the setting of the text box.</param>
		/// <param name="drawAsActive">Indicated whether the element should draw as Active. This flag is ignored for vertical tools.</param>
		/// <param name="drawAsPressed">Indicated whether the element should draw as Pressed. This flag is ignored for vertical tools.</param>
		/// <param name="largeImages">True if tool should be drawn as a vertical toolbar tool and it is supposed to use large images.</param>
		protected override void ResolveAppearancePhase( ToolBase.AppearanceResolutionPhase phase, UltraToolbarsManager manager, MenuSettings menuSettings, ToolbarSettings toolbarSettings, ref AppearanceData appearance, ref AppearancePropFlags requestedProps, bool editArea, bool drawAsActive, bool drawAsPressed, bool largeImages )
		{
			if ( AppearanceResolutionPhase.Initial == phase && !this.IsVertical )
			{
				// handle the editarea
				//
				if ( editArea )
				{
					// merge the edit appearance
					// 
					if ( this.HasEditAppearance )
						this.EditAppearance.MergeData( ref appearance, ref requestedProps );

					// make sure we don't apply this to the rest of the resolution
					//
					requestedProps = requestedProps & ~AppearancePropFlags.BackColor;
				}
			}

			base.ResolveAppearancePhase( phase, manager, menuSettings, toolbarSettings, ref appearance, ref requestedProps, editArea, drawAsActive, drawAsPressed, largeImages );
		}
		#endregion // ResolveAppearancePhase

		#region ShouldSerializeWidthProperties

		/// <summary>
		/// Determines if the width properties of the tool should be serialized.
		/// </summary>
		protected internal override bool ShouldSerializeWidthProperties 
		{ 
			get 
			{
				// CanSetToolWidth returns false for the textbox tool on vertical toolbars,
				// so the width properties are always serialized.
				// 
				return true;
			}
		}
		#endregion // ShouldSerializeWidthProperties


		#region ExtraSharedPropsCount

		/// <summary>
		/// Returns the total number of shared props that will be present for this instance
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
		#endregion // ExtraSharedPropsCount
	}
}

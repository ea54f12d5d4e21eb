using System;
using System.ComponentModel;
using System.ComponentModel.Design.Serialization;
using System.Reflection;
using System.Runtime.Serialization;
using System.Security.Permissions;
using System.Windows.Forms;

using Infragistics.Shared;
using Infragistics.Shared.Serialization;

namespace Infragistics.Win.UltraWinToolbars
{
	/// <summary>
	/// A list tool that displays the files that are currently open in the MDI form to which the ToolbarsManager is attached, and allows you to move between open files.
	/// </summary>
	[Serializable]
	[TypeConverter(typeof(MdiWindowListTool.MdiWindowListToolConverter))]
	public class MdiWindowListTool : ListTool, ISerializable
	{
		#region Nested Class: MdiWindowListToolConverter

		/// <summary>
		/// TypeConverter class for MdiWindowListTool
		/// </summary>		
		public class MdiWindowListToolConverter : ExpandableObjectConverter
		{
			#region CanConvertTo

			/// <summary>
			/// Determines whether this object can convert to another data type
			/// </summary>
			/// <param name="destinationType">The destination type</param>
			public override bool CanConvertTo(ITypeDescriptorContext context, Type destinationType)
			{
				if (destinationType == typeof(InstanceDescriptor)) return true;
				return base.CanConvertTo(context, destinationType);
			}

			#endregion //CanConvertTo

			#region ConvertTo

	
			/// <summary>
			/// Converts to another type
			/// </summary>
			/// <param name="culture">Cultural info</param>
			/// <param name="value">The value to be converted</param>
			/// <param name="destinationType">The destination type</param>
			public override object ConvertTo(ITypeDescriptorContext context, System.Globalization.CultureInfo culture, object value, Type destinationType)
			{
				if (destinationType == typeof(InstanceDescriptor))
				{
					ConstructorInfo ci = typeof(MdiWindowListTool).GetConstructor(new Type[] { typeof(string) });
					MdiWindowListTool mdiWindowListTool = (MdiWindowListTool)value;
					return new InstanceDescriptor(ci, new object[] { mdiWindowListTool.Key }, false);
				}
				return base.ConvertTo(context, culture, value, destinationType);
			}

			#endregion ConvertTo

			#region Constructor

			public MdiWindowListToolConverter() : base()
			{
			}

			#endregion //Constructor
		}

		#endregion Nested Class: MdiWindowListToolConverter

		#region Nested Class: MdiWindowListToolExtraSharedProps

		private class MdiWindowListToolExtraSharedProps : SubObjectBase
		{
			#region Data Members

			private MdiWindowListTool owningTool = null;

			internal MdiWindowListCommandDisplayStyle displayArrangeIconsCommand = MdiWindowListCommandDisplayStyle.DisplayOnMenuAndDialog;
			internal MdiWindowListCommandDisplayStyle displayCascadeCommand = MdiWindowListCommandDisplayStyle.DisplayOnMenuAndDialog;
			internal MdiWindowListCommandDisplayStyle displayCloseWindowsCommand = MdiWindowListCommandDisplayStyle.DisplayOnMenuAndDialog;
			internal MdiWindowListCommandDisplayStyle displayTileHorizontalCommand = MdiWindowListCommandDisplayStyle.DisplayOnMenuAndDialog;
			internal MdiWindowListCommandDisplayStyle displayTileVerticalCommand = MdiWindowListCommandDisplayStyle.DisplayOnMenuAndDialog;
			internal MdiWindowListCommandDisplayStyle displayMinimizeCommand = MdiWindowListCommandDisplayStyle.DisplayOnMenuAndDialog;

			#endregion //Data Members

			#region Constructor

			internal MdiWindowListToolExtraSharedProps(MdiWindowListTool owningTool) 
			{
				this.owningTool = owningTool;
			}

			#endregion //Constructor	
	
			#region Properties

			#region DisplayArrangeIconsCommand 

			internal MdiWindowListCommandDisplayStyle DisplayArrangeIconsCommand
			{
				get
				{
					return this.displayArrangeIconsCommand;
				}
				set
				{
					if (value != this.displayArrangeIconsCommand)
					{
						this.owningTool.VerifyCanBeModified();

						if (!Enum.IsDefined(typeof(MdiWindowListCommandDisplayStyle), value))
							throw new InvalidEnumArgumentException(SR.GetString("LE_V2_Exception_22"));

						this.displayArrangeIconsCommand = value;
						this.owningTool.CallNotifyPropChange(PropertyIds.DisplayArrangeIconsCommand);
					}
				}
			}

			#endregion DisplayArrangeIconsCommand 

			#region DisplayCascadeCommand 

			internal MdiWindowListCommandDisplayStyle DisplayCascadeCommand
			{
				get
				{
					return this.displayCascadeCommand;
				}
				set
				{
					if (value != this.displayCascadeCommand)
					{
						this.owningTool.VerifyCanBeModified();

						if (!Enum.IsDefined(typeof(MdiWindowListCommandDisplayStyle), value))
							throw new InvalidEnumArgumentException(SR.GetString("LE_V2_Exception_23"));

						this.displayCascadeCommand = value;
						this.owningTool.CallNotifyPropChange(PropertyIds.DisplayCascadeCommand);
					}
				}
			}

			#endregion DisplayCascadeCommand 

			#region DisplayCloseWindowsCommand 

			internal MdiWindowListCommandDisplayStyle DisplayCloseWindowsCommand
			{
				get
				{
					return this.displayCloseWindowsCommand;
				}
				set
				{
					if (value != this.displayCloseWindowsCommand)
					{
						this.owningTool.VerifyCanBeModified();

						if (!Enum.IsDefined(typeof(MdiWindowListCommandDisplayStyle), value))
							throw new InvalidEnumArgumentException(SR.GetString("LE_V2_Exception_24"));

						this.displayCloseWindowsCommand = value;
						this.owningTool.CallNotifyPropChange(PropertyIds.DisplayCloseWindowsCommand);
					}
				}
			}

			#endregion DisplayCloseWindowsCommand 

			#region DisplayTileHorizontalCommand 

			internal MdiWindowListCommandDisplayStyle DisplayTileHorizontalCommand
			{
				get
				{
					return this.displayTileHorizontalCommand;
				}
				set
				{
					if (value != this.displayTileHorizontalCommand)
					{
						this.owningTool.VerifyCanBeModified();

						if (!Enum.IsDefined(typeof(MdiWindowListCommandDisplayStyle), value))
							throw new InvalidEnumArgumentException(SR.GetString("LE_V2_Exception_25"));

						this.displayTileHorizontalCommand = value;
						this.owningTool.CallNotifyPropChange(PropertyIds.DisplayTileHorizontalCommand);
					}
				}
			}

			#endregion DisplayTileHorizontalCommand 

			#region DisplayTileVerticalCommand 

			internal MdiWindowListCommandDisplayStyle DisplayTileVerticalCommand
			{
				get
				{
					return this.displayTileVerticalCommand;
				}
				set
				{
					if (value != this.displayTileVerticalCommand)
					{
						this.owningTool.VerifyCanBeModified();

						if (!Enum.IsDefined(typeof(MdiWindowListCommandDisplayStyle), value))
							throw new InvalidEnumArgumentException(SR.GetString("LE_V2_Exception_26"));

						this.displayTileVerticalCommand = value;
						this.owningTool.CallNotifyPropChange(PropertyIds.DisplayTileVerticalCommand);
					}
				}
			}

			#endregion DisplayTileVerticalCommand 

			#region DisplayMinimizeCommand 

			internal MdiWindowListCommandDisplayStyle DisplayMinimizeCommand
			{
				get
				{
					return this.displayMinimizeCommand;
				}
				set
				{
					if (value != this.displayMinimizeCommand)
					{
						this.owningTool.VerifyCanBeModified();

						if (!Enum.IsDefined(typeof(MdiWindowListCommandDisplayStyle), value))
							throw new InvalidEnumArgumentException(SR.GetString("LE_V2_Exception_27"));

						this.displayMinimizeCommand = value;
						this.owningTool.CallNotifyPropChange(PropertyIds.DisplayMinimizeCommand);
					}
				}
			}

			#endregion DisplayMinimizeCommand 

			#endregion //Properties
		}

		#endregion Nested Class: MdiWindowListToolExtraSharedProps

		#region Data Members

		private Form mdiContainerForm = null;
		private bool mdiContainerFormChecked = false;

		private MdiWindowListToolExtraSharedProps serializedProps = null;

		#endregion //Data Members
	
		#region Constructor

		/// <summary>
		/// Initializes a new MdiWindowListTool instance
		/// </summary>
		/// <param name="key">The Window List Tool's key</param>
		public MdiWindowListTool(string key) : base(key)
		{
		} 

		#endregion Constructor

		#region Constructor (Serialization)

		/// <summary>
		/// Deserialization constructor.
		/// </summary>
		/// <param name="info">Serialization info</param>
		/// <param name="context">Streaming context</param>
		protected MdiWindowListTool( SerializationInfo info, StreamingContext context ) : base( info, context )
		{
			foreach ( SerializationEntry serializationEntry in info )
			{
				switch ( serializationEntry.Name )
				{
					case "DisplayArrangeIconsCommand":
						this.SerializedProps.displayArrangeIconsCommand =
							(MdiWindowListCommandDisplayStyle)Utils.DeserializeProperty( serializationEntry, typeof( MdiWindowListCommandDisplayStyle ),
							this.SerializedProps.displayArrangeIconsCommand);
						break;
					case "DisplayCascadeCommand":
						this.SerializedProps.displayCascadeCommand =
							(MdiWindowListCommandDisplayStyle)Utils.DeserializeProperty( serializationEntry, typeof( MdiWindowListCommandDisplayStyle ),
							this.SerializedProps.displayCascadeCommand);
						break;
					case "DisplayCloseWindowsCommand":
						this.SerializedProps.displayCloseWindowsCommand =
							(MdiWindowListCommandDisplayStyle)Utils.DeserializeProperty( serializationEntry, typeof( MdiWindowListCommandDisplayStyle ),
							this.SerializedProps.displayCloseWindowsCommand);
						break;
					case "DisplayMinimizeCommand":
						this.SerializedProps.displayMinimizeCommand =
							(MdiWindowListCommandDisplayStyle)Utils.DeserializeProperty( serializationEntry, typeof( MdiWindowListCommandDisplayStyle ),
							this.SerializedProps.displayMinimizeCommand);
						break;
					case "DisplayTileHorizontalCommand":
						this.SerializedProps.displayTileHorizontalCommand =
							(MdiWindowListCommandDisplayStyle)Utils.DeserializeProperty( serializationEntry, typeof( MdiWindowListCommandDisplayStyle ),
							this.SerializedProps.displayTileHorizontalCommand);
						break;
					case "DisplayTileVerticalCommand":
						this.SerializedProps.displayTileVerticalCommand =
							(MdiWindowListCommandDisplayStyle)Utils.DeserializeProperty( serializationEntry, typeof( MdiWindowListCommandDisplayStyle ),
							this.SerializedProps.displayTileVerticalCommand);
						break;
				}
			}
		}

		void ISerializable.GetObjectData( SerializationInfo info, StreamingContext context )
		{
			this.GetObjectData( info, context );
		}
		#endregion //Constructor (Serialization)

		#region Properties

		#region DisplayArrangeIconsCommand

		/// <summary>
		/// Returns or sets when the ArrangeIcons command should be displayed.
		/// </summary>
		/// <remarks>
		/// <p class="body">You can use this property to specify whether the standard ArrangeIcons command has been included in the list of additional commands in the list.</p>
		/// </remarks>
		[LocalizedCategory("LC_Appearance")]
		[LocalizedDescription("LD_MdiWindowListTool_P_DisplayArrangeIconsCommand")]
		public MdiWindowListCommandDisplayStyle DisplayArrangeIconsCommand
		{
			get { return this.ExtraSharedProps.DisplayArrangeIconsCommand;	}
			set
			{
				this.ExtraSharedProps.DisplayArrangeIconsCommand = value;
			}
		}

		protected bool ShouldSerializeDisplayArrangeIconsCommand()
		{
			return this.IsRootTool &&
				this.DisplayArrangeIconsCommand != MdiWindowListCommandDisplayStyle.DisplayOnMenuAndDialog;
		}

		/// <summary>
		/// Resets the DisplayArrangeIconsCommand back to its default value
		/// </summary>
		[EditorBrowsable(EditorBrowsableState.Advanced)]
		public void ResetDisplayArrangeIconsCommand()
		{
			this.DisplayArrangeIconsCommand = MdiWindowListCommandDisplayStyle.DisplayOnMenuAndDialog;
		}

		#endregion DisplayArrangeIconsCommand

		#region DisplayCascadeCommand

		/// <summary>
		/// Returns or sets when the Cascade command should be displayed.
		/// </summary>
		/// <remarks>
		/// <p class="body">You can use this property to specify whether the standard Cascade command has been included in the list of additional commands in the list.</p>
		/// </remarks>
		[LocalizedCategory("LC_Appearance")]
		[LocalizedDescription("LD_MdiWindowListTool_P_DisplayCascadeCommand")]
		public MdiWindowListCommandDisplayStyle DisplayCascadeCommand
		{
			get { return this.ExtraSharedProps.DisplayCascadeCommand;	}
			set
			{
				this.ExtraSharedProps.DisplayCascadeCommand = value;      
			}
		}

		protected bool ShouldSerializeDisplayCascadeCommand()
		{
			return this.IsRootTool &&
				this.DisplayCascadeCommand != MdiWindowListCommandDisplayStyle.DisplayOnMenuAndDialog;
		}

		/// <summary>
		/// Resets the DisplayCascadeCommand back to its default value
		/// </summary>
		[EditorBrowsable(EditorBrowsableState.Advanced)]
		public void ResetDisplayCascadeCommand()
		{
			this.DisplayCascadeCommand = MdiWindowListCommandDisplayStyle.DisplayOnMenuAndDialog;
		}

		#endregion DisplayCascadeCommand

		#region DisplayCloseWindowsCommand

		/// <summary>
		/// Returns or sets when the CloseAllWindows command should be displayed.
		/// </summary>
		/// <remarks>
		/// <p class="body">You can use this property to specify whether the standard CloseAllWindows command has been included in the list of additional commands in the list.</p>
		/// </remarks>
		[LocalizedCategory("LC_Appearance")]
		[LocalizedDescription("LD_MdiWindowListTool_P_DisplayCloseWindowsCommand")]
		public MdiWindowListCommandDisplayStyle DisplayCloseWindowsCommand
		{
			get { return this.ExtraSharedProps.DisplayCloseWindowsCommand;	}
			set
			{
				this.ExtraSharedProps.DisplayCloseWindowsCommand = value;
			}
		}

		protected bool ShouldSerializeDisplayCloseWindowsCommand()
		{
			return this.IsRootTool &&
				this.DisplayCloseWindowsCommand != MdiWindowListCommandDisplayStyle.DisplayOnMenuAndDialog;
		}

		/// <summary>
		/// Resets the DisplayCloseWindowsCommand back to its default value
		/// </summary>
		[EditorBrowsable(EditorBrowsableState.Advanced)]
		public void ResetDisplayCloseWindowsCommand()
		{
			this.DisplayCloseWindowsCommand = MdiWindowListCommandDisplayStyle.DisplayOnMenuAndDialog;
		}

		#endregion DisplayCloseWindowsCommand

		#region DisplayMinimizeCommand

		/// <summary>
		/// Returns or sets when the MinimizeAllWindows command should be displayed.
		/// </summary>
		/// <remarks>
		/// <p class="body">You can use this property to specify whether the standard MinimizeAllWindows command has been included in the list of additional commands in the list.</p>
		/// </remarks>
		[LocalizedCategory("LC_Appearance")]
		[LocalizedDescription("LD_MdiWindowListTool_P_DisplayMinimizeCommand")]
		public MdiWindowListCommandDisplayStyle DisplayMinimizeCommand
		{
			get { return this.ExtraSharedProps.DisplayMinimizeCommand;	}
			set
			{
				this.ExtraSharedProps.DisplayMinimizeCommand = value;
			}
		}

		protected bool ShouldSerializeDisplayMinimizeCommand()
		{
			return this.IsRootTool &&
				this.DisplayMinimizeCommand != MdiWindowListCommandDisplayStyle.DisplayOnMenuAndDialog;
		}

		/// <summary>
		/// Resets the DisplayMinimizeCommand back to its default value
		/// </summary>
		[EditorBrowsable(EditorBrowsableState.Advanced)]
		public void ResetDisplayMinimizeCommand()
		{
			this.DisplayMinimizeCommand = MdiWindowListCommandDisplayStyle.DisplayOnMenuAndDialog;
		}

		#endregion DisplayMinimizeCommand

		#region DisplayTileHorizontalCommand

		/// <summary>
		/// Returns or sets when the TileWindowsHorizontally command should be displayed.
		/// </summary>
		/// <remarks>
		/// <p class="body">You can use this property to specify whether the standard TileWindowsHorizontally command has been included in the list of additional commands in the list.</p>
		/// </remarks>
		[LocalizedCategory("LC_Appearance")]
		[LocalizedDescription("LD_MdiWindowListTool_P_DisplayTileHorizontalCommand")]
		public MdiWindowListCommandDisplayStyle DisplayTileHorizontalCommand
		{
			get { return this.ExtraSharedProps.DisplayTileHorizontalCommand;	}
			set
			{
				this.ExtraSharedProps.DisplayTileHorizontalCommand = value;
			}
		}

		protected bool ShouldSerializeDisplayTileHorizontalCommand()
		{
			return this.IsRootTool &&
				this.DisplayTileHorizontalCommand != MdiWindowListCommandDisplayStyle.DisplayOnMenuAndDialog;
		}

		/// <summary>
		/// Resets the DisplayTileHorizontalCommand back to its default value
		/// </summary>
		[EditorBrowsable(EditorBrowsableState.Advanced)]
		public void ResetDisplayTileHorizontalCommand()
		{
			this.DisplayTileHorizontalCommand = MdiWindowListCommandDisplayStyle.DisplayOnMenuAndDialog;
		}

		#endregion DisplayTileHorizontalCommand

		#region DisplayTileVerticalCommand

		/// <summary>
		/// Returns or sets when the TileWindowsVertically command should be displayed .
		/// </summary>
		/// <remarks>
		/// <p class="body">You can use this property to specify whether the standard TileWindowsVertically command has been included in the list of additional commands in the list.</p>
		/// </remarks>
		[LocalizedDescription("LD_MdiWindowListTool_P_DisplayTileVerticalCommand")]
		[LocalizedCategory("LC_Appearance")]
		public MdiWindowListCommandDisplayStyle DisplayTileVerticalCommand
		{
			get { return this.ExtraSharedProps.DisplayTileVerticalCommand;	}
			set
			{
				this.ExtraSharedProps.DisplayTileVerticalCommand = value;
			}
		}

		protected bool ShouldSerializeDisplayTileVerticalCommand()
		{
			return this.IsRootTool &&
				this.DisplayTileVerticalCommand != MdiWindowListCommandDisplayStyle.DisplayOnMenuAndDialog;
		}

		/// <summary>
		/// Resets the DisplayTileVerticalCommand back to its default value
		/// </summary>
		[EditorBrowsable(EditorBrowsableState.Advanced)]
		public void ResetDisplayTileVerticalCommand()
		{
			this.DisplayTileVerticalCommand = MdiWindowListCommandDisplayStyle.DisplayOnMenuAndDialog;
		}

		#endregion DisplayTileVerticalCommand

		#region MdiContainerForm

		/// <summary>
		/// Returns a reference to the MDI container form (if any) that is associated with the current instance of an MdiWindowListTool.
		/// </summary>
		/// <remarks>
		/// <p class="body">If the MdiWindowListTool is not associated with an MDI container form, the value of this property is null.</p>
		/// </remarks>
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		[Browsable(false)]
		public Form MdiContainerForm
		{
			get 
			{ 
				if (this.mdiContainerFormChecked)
					return this.mdiContainerForm;

				Form form = this.ToolbarsManager.FindForm();

				if (form != null)
				{
					if (form.IsMdiContainer)
						this.mdiContainerForm = form;
					else
					{
						//attempt to assert UI perms before we try to
						//get the form's MdiParent property because accessing this
						//may result in a security exception if the calling code
						//is not in the same assembly as the object.
						try
						{
							new UIPermission(UIPermissionWindow.SafeTopLevelWindows).Assert();
							this.mdiContainerForm = form.MdiParent;
						}
						catch (Exception)
						{
						}
					}
				}

				this.mdiContainerFormChecked = this.mdiContainerForm != null;
				return this.mdiContainerForm;
			}
		}

		#endregion MdiContainerForm

		#region SelectedItemIndex

		/// <summary>
		/// Returns or sets the index of the item that is currently selected since the value is always the index of the MDI child that is currently active.
		/// </summary>
		/// <remarks>
		/// <p class="body">This property always returns or sets the index of the MDI child that is currently active.</p>
		/// <p class="body">When setting the property, MDI child that corresponds to the specified index will be activated. It is okay to pass
		/// in an invalid index in which case no index will be activated.</p>
		/// </remarks>
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		[Browsable(false)]		
		public override int SelectedItemIndex
		{
			get 
			{
				foreach (ListToolItem item in this.ListToolItems)
					if (item.Value == this.MdiContainerForm.ActiveMdiChild)
						return item.Index;

				return -1;
			}

			set 
			{
				base.SelectedItemIndex = value;

				if (value > -1 && value < this.ListToolItems.Count && this.ListToolItems[value].Value is Form)
					((Form)this.ListToolItems[value].Value).Activate();
			}
		}

		#endregion SelectedItemIndex

		#region IsListItemsCollectionReadOnly

		internal protected override bool IsListItemsCollectionReadOnly
		{
			get
			{
				// This should be read-only!
				//
				return true;
			}
		}

		#endregion IsListItemsCollectionReadOnly

		#region SerializedProps

		private MdiWindowListToolExtraSharedProps SerializedProps
		{
			get
			{
				if ( this.serializedProps == null )
					this.serializedProps = new MdiWindowListToolExtraSharedProps( this );

				return this.serializedProps;
			}
		}

		#endregion // SerializedProps

		#endregion //Properties

		#region Methods

		#region ArrangeIcons

		/// <summary>
		/// Arranges the minimized (iconic) display of multiple document interface windows.
		/// </summary>
		/// <exception cref="InvalidOperationException">This can occur if the MdiWindowListTool could not find a target MDI container or the associated ToolbarsManager has yet to be established.</exception>
		/// <remarks>
		/// <p class="body">The ArrangeIcons method provides the ability to programmatically issue the standard ArrangeIcons command.</p>
		/// </remarks>
		public void ArrangeIcons()
		{
			if (this.MdiContainerForm != null) 
				this.MdiContainerForm.LayoutMdi(System.Windows.Forms.MdiLayout.ArrangeIcons);
		}

		#endregion ArrangeIcons

		#region CascadeWindows

		/// <summary>
		/// Arranges multiple files displayed in an MDI form so that they overlap.
		/// </summary>
		/// <exception cref="InvalidOperationException">This can occur if the MdiWindowListTool could not find a target MDI container or the associated ToolbarsManager has yet to be established.</exception>
		/// <remarks>
		/// <p class="body">The CascadeWindows method provides the ability to programmatically issue the standard CascadeWindows command.</p>
		/// </remarks>
		public void CascadeWindows()
		{
			if (this.MdiContainerForm != null) 
				this.MdiContainerForm.LayoutMdi(System.Windows.Forms.MdiLayout.Cascade);
		}

		#endregion CascadeWindows

		#region CloseAllWindows

		/// <summary>
		/// Closes all open MDI child windows.
		/// </summary>
		public void CloseAllWindows()
		{
			if (this.MdiContainerForm != null)
			{
				foreach (Form form in this.MdiContainerForm.MdiChildren)
					form.Close();

				this.ListToolItems.ClearHelper(false);
			}
		}

		#endregion CloseAllWindows

		#region MinimizeAllWindows

		/// <summary>
		/// Minimizes all open MDI child windows.
		/// </summary>
		public void MinimizeAllWindows()
		{
			if (this.MdiContainerForm != null)
			{
				foreach (Form form in this.MdiContainerForm.MdiChildren)
					form.WindowState = FormWindowState.Minimized;
			}
		}

		#endregion MinimizeAllWindows

		#region Refresh

		/// <summary>
		/// Refreshes the window list.
		/// </summary>
		/// <exception cref="InvalidOperationException">This can occur if the MdiWindowListTool could not find a target MDI container or the associated ToolbarsManager has yet to be established.</exception>
		/// <remarks>
		/// <p class="body">The Refresh method provides the ability to programmatically update the list of open windows.</p>
		/// </remarks>
		public void RefreshWindowList()
		{
			this.ListToolItems.ClearHelper(false);

			if (this.MdiContainerForm != null)
			{
				ListToolItem listToolItem;

				foreach (Form form in this.MdiContainerForm.MdiChildren)
				{
					listToolItem = new ListToolItem();

					listToolItem.Text = form.Text;

					listToolItem.Value = form;

					if (this.MdiContainerForm.ActiveMdiChild == form)						
						this.SelectedItemIndex = this.ListToolItems.Add(listToolItem);
					else
						this.ListToolItems.Add(listToolItem);
				}
			}
		}

		#endregion Refresh

		#region TileWindowsHorizontally

		/// <summary>
		/// Tiles all the MDI child windows horizontally.
		/// </summary>
		/// <exception cref="InvalidOperationException">This can occur if the MdiWindowListTool could not find a target MDI container or the associated ToolbarsManager has yet to be established.</exception>
		/// <remarks>
		/// <p class="body">The TileWindowsHorizontally method provides the ability to programmatically issue the standard TileWindowsHorizontally command.</p>
		/// </remarks>
		public void TileWindowsHorizontally()
		{
			if (this.MdiContainerForm != null) 
				this.MdiContainerForm.LayoutMdi(System.Windows.Forms.MdiLayout.TileHorizontal);
		}

		#endregion TileWindowsHorizontally

		#region TileWindowsVertically

		/// <summary>
		/// Tiles all the MDI child windows vertically.
		/// </summary>
		/// <exception cref="InvalidOperationException">This can occur if the MdiWindowListTool could not find a target MDI container or the associated ToolbarsManager has yet to be established.</exception>
		/// <remarks>
		/// <p class="body">The TileWindowsVertically method provides the ability to programmatically issue the standard TileWindowsVertically command.</p>
		/// </remarks>
		public void TileWindowsVertically()
		{
			if (this.MdiContainerForm != null) 
				this.MdiContainerForm.LayoutMdi(System.Windows.Forms.MdiLayout.TileVertical);
		}

		#endregion TileWindowsVertically
		
		#endregion //Methods
		
		#region Protected Methods

		#region Clone

		/// <summary>
		/// Creates a copy of the target ListTool.
		/// </summary>
		/// <param name="cloneNewInstance">Clone list items too</param>
		/// <returns>The new instance of the cloned tool.</returns>
		protected internal override ToolBase Clone(bool cloneNewInstance)
		{
			MdiWindowListTool tool = new MdiWindowListTool(this.Key);
			tool.InitializeFrom(this, cloneNewInstance);
			return tool;
		}

		#endregion //Clone

		#region DefaultMoreItemsText

		internal protected override string DefaultMoreItemsText
		{
			get
			{
				return SR.GetString("MoreWindowsPrompt");
			}
		}

		#endregion DefaultMoreItemsText

		#region GetObjectData

		/// <summary>
		/// Method from <see cref="ISerializable"/>
		/// </summary>
		/// <param name="info">SerializationInfo</param>
		/// <param name="context">StreamingContext</param>
		protected override void GetObjectData( SerializationInfo info, StreamingContext context )
		{
			base.GetObjectData (info, context);

			if ( this.ShouldSerializeDisplayArrangeIconsCommand( ) )
				// serialize the DisplayArrangeIconsCommand property
				Utils.SerializeProperty( info, "DisplayArrangeIconsCommand", this.DisplayArrangeIconsCommand );

			if ( this.ShouldSerializeDisplayCascadeCommand( ) )
				// serialize the DisplayCascadeCommand property
				Utils.SerializeProperty( info, "DisplayCascadeCommand", this.DisplayCascadeCommand );

			if ( this.ShouldSerializeDisplayCloseWindowsCommand( ) )
				// serialize the DisplayCloseWindowsCommand property
				Utils.SerializeProperty( info, "DisplayCloseWindowsCommand", this.DisplayCloseWindowsCommand );

			if ( this.ShouldSerializeDisplayMinimizeCommand( ) )
				// serialize the DisplayMinimizeCommand property
				Utils.SerializeProperty( info, "DisplayMinimizeCommand", this.DisplayMinimizeCommand );

			if ( this.ShouldSerializeDisplayTileHorizontalCommand( ) )
				// serialize the DisplayTileHorizontalCommand property
				Utils.SerializeProperty( info, "DisplayTileHorizontalCommand", this.DisplayTileHorizontalCommand );

			if ( this.ShouldSerializeDisplayTileVerticalCommand( ) )
				// serialize the DisplayTileVerticalCommand property
				Utils.SerializeProperty( info, "DisplayTileVerticalCommand", this.DisplayTileVerticalCommand );
		}

		#endregion // GetObjectData

		#region Initialize

		internal protected override void Initialize( ToolsCollectionBase parentCollection )
		{
			base.Initialize( parentCollection );

			if ( null != this.serializedProps )
			{
				this.ExtraSharedProps.displayArrangeIconsCommand = this.serializedProps.displayArrangeIconsCommand;
				this.ExtraSharedProps.displayCascadeCommand = this.serializedProps.displayCascadeCommand;
				this.ExtraSharedProps.displayCloseWindowsCommand = this.serializedProps.displayCloseWindowsCommand;
				this.ExtraSharedProps.displayMinimizeCommand = this.serializedProps.displayMinimizeCommand;
				this.ExtraSharedProps.displayTileHorizontalCommand = this.serializedProps.displayTileHorizontalCommand;
				this.ExtraSharedProps.displayTileVerticalCommand = this.serializedProps.displayTileVerticalCommand;

				this.serializedProps = null;
			}
		}

		#endregion // Initialize

		#region InitializeFrom

		internal protected override void InitializeFrom(ToolBase sourceTool, bool cloneNewInstance)
		{
			base.InitializeFrom(sourceTool, cloneNewInstance);

			// let's let the Clone control cloned settings
			if (!cloneNewInstance)
			{
				this.ExtraSharedProps.displayArrangeIconsCommand = ((MdiWindowListTool)sourceTool).ExtraSharedProps.DisplayArrangeIconsCommand;
				this.ExtraSharedProps.displayCascadeCommand = ((MdiWindowListTool)sourceTool).ExtraSharedProps.DisplayCascadeCommand;
				this.ExtraSharedProps.displayCloseWindowsCommand = ((MdiWindowListTool)sourceTool).ExtraSharedProps.DisplayCloseWindowsCommand;
				this.ExtraSharedProps.displayMinimizeCommand = ((MdiWindowListTool)sourceTool).ExtraSharedProps.DisplayMinimizeCommand;
				this.ExtraSharedProps.displayTileHorizontalCommand = ((MdiWindowListTool)sourceTool).ExtraSharedProps.DisplayTileHorizontalCommand;
				this.ExtraSharedProps.displayTileVerticalCommand = ((MdiWindowListTool)sourceTool).ExtraSharedProps.DisplayTileVerticalCommand;
			}
		}

		#endregion InitializeFrom

		#endregion //Protected Methods
	
		#region Private Methods

		private MdiWindowListToolExtraSharedProps ExtraSharedProps
		{
			get
			{
				if (null == this.GetExtraSharedProps(base.ExtraSharedPropsCount))
				{
					MdiWindowListToolExtraSharedProps ep = new MdiWindowListToolExtraSharedProps(this);
					this.SetExtraSharedProps(ep, base.ExtraSharedPropsCount);
				}
				
				return (MdiWindowListToolExtraSharedProps)this.GetExtraSharedProps(base.ExtraSharedPropsCount);
			}
		}

		#endregion //Private Methods

		#region ExtraSharedProps (do not add items that are not shared)

		[DesignerSerializationVisibility( DesignerSerializationVisibility.Hidden )]
		[ Browsable( false ) ]
		protected override int ExtraSharedPropsCount
		{
			get
			{
				return base.ExtraSharedPropsCount + 1;
			}
		}

		#endregion // ExtraSharedProps

		#region ShouldSerializeListToolItems

		// Don't serialize the ListToolItems
		//
		protected override bool ShouldSerializeListToolItems()
		{
			return false;
		}

		#endregion ShouldSerializeListToolItems
	}
}

using System;
using System.ComponentModel;
using System.ComponentModel.Design.Serialization;
using System.Globalization;
using System.Reflection;
using System.Runtime.Serialization;
using Infragistics.Shared;
using Infragistics.Shared.Serialization;

namespace Infragistics.Win.UltraWinToolbars
{
	/// <summary>
	/// A group of state button tools of which only one is checked at a time.
	/// </summary>
	[Serializable]
	[TypeConverter( typeof( OptionSet.OptionSetConverter ) )]
	public class OptionSet : KeyedSubObjectBase, ISerializable, IToolsCollectionOwner
	{
		private bool allowAllUp;
		private bool inherited;
		private ToolsCollection tools;
		private OptionSetsCollection collection;

		/// <summary>
		/// Creates the option set; allowAllUp lets the checked tool be unchecked.
		/// </summary>
		public OptionSet( bool allowAllUp, string key ) : base( key )
		{
			this.allowAllUp = allowAllUp;
		}

		/// <summary>
		/// Reads the option set from serialized data.
		/// </summary>
		protected OptionSet( SerializationInfo info, StreamingContext context )
		{
			foreach ( SerializationEntry entry in info )
			{
				switch ( entry.Name )
				{
					case "Key":
						this.Key = (string)Utils.DeserializeProperty( entry, typeof( string ), string.Empty );
						break;
					case "AllowAllUp":
						this.allowAllUp = (bool)Utils.DeserializeProperty( entry, typeof( bool ), false );
						break;
					case "Tag":
						this.DeserializeTag( entry );
						break;
				}
			}
		}

		void ISerializable.GetObjectData( SerializationInfo info, StreamingContext context )
		{
			info.AssemblyName = "Infragistics.Win.UltraWinToolbars";

			Utils.SerializeProperty( info, "Key", this.Key );

			if ( this.allowAllUp )
				Utils.SerializeProperty( info, "AllowAllUp", true );

			this.SerializeTag( info );
		}

		/// <summary>
		/// Whether the checked tool may be unchecked, leaving no tool checked.
		/// </summary>
		[LocalizedCategory( "LC_Behavior" )]
		public bool AllowAllUp
		{
			get { return this.allowAllUp; }
			set
			{
				if ( value != this.allowAllUp )
				{
					this.allowAllUp = value;
					this.NotifyPropChange( PropertyIds.AllowAllUp );
				}
			}
		}

		/// <summary>
		/// The state button tools of the option set.
		/// </summary>
		[Browsable( false )]
		[DesignerSerializationVisibility( DesignerSerializationVisibility.Hidden )]
		public ToolsCollection Tools
		{
			get
			{
				if ( this.tools == null )
					this.tools = new ToolsCollection( this );

				return this.tools;
			}
		}

		internal bool Inherited
		{
			get { return this.inherited; }
			set { this.inherited = value; }
		}

		internal void Initialize( OptionSetsCollection collection )
		{
			this.collection = collection;
		}

		/// <summary>
		/// Returns the key.
		/// </summary>
		public override string ToString()
		{
			return this.Key;
		}

		/// <summary>
		/// Converts an option set to an InstanceDescriptor over the constructor that takes allowAllUp and the key, for designer code.
		/// </summary>
		public class OptionSetConverter : ExpandableObjectConverter
		{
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
			/// Converts the option set to an InstanceDescriptor that creates it with its AllowAllUp and key.
			/// </summary>
			public override object ConvertTo( ITypeDescriptorContext context, CultureInfo culture, object value, Type destinationType )
			{
				if ( destinationType == typeof( InstanceDescriptor ) )
				{
					ConstructorInfo ctor = typeof( OptionSet ).GetConstructor( new Type[] { typeof( bool ), typeof( string ) } );
					OptionSet optionSet = (OptionSet)value;

					return new InstanceDescriptor( ctor, new object[] { optionSet.AllowAllUp, optionSet.Key }, false );
				}

				return base.ConvertTo( context, culture, value, destinationType );
			}
		}

		#region IToolsCollectionOwner

		bool IToolsCollectionOwner.AllowDuplicateKeysInCollection( ToolsCollectionBase toolsCollection )
		{
			return false;
		}

		bool IToolsCollectionOwner.AllowEmptyKeysInCollection( ToolsCollectionBase toolsCollection )
		{
			return false;
		}

		bool IToolsCollectionOwner.CanAddType( Type type, ToolsCollectionBase toolsCollection )
		{
			return typeof( StateButtonTool ).IsAssignableFrom( type );
		}

		bool IToolsCollectionOwner.CloneToolsWhenAddedToCollection( ToolsCollectionBase toolsCollection )
		{
			return false;
		}

		bool IToolsCollectionOwner.CollectionIsReadOnly( ToolsCollectionBase toolsCollection )
		{
			return false;
		}

		UltraToolbarsManager IToolsCollectionOwner.ToolbarsManager
		{
			get { return null; }
		}

		object IToolsCollectionOwner.Object
		{
			get { return this; }
		}

		void IToolsCollectionOwner.OnToolAddedToCollection( ToolBase tool, ToolsCollectionBase toolsCollection )
		{
			this.NotifyPropChange( PropertyIds.Tools );
		}

		void IToolsCollectionOwner.OnToolRemovedFromCollection( ToolBase tool, ToolsCollectionBase toolsCollection )
		{
			this.NotifyPropChange( PropertyIds.Tools );
		}

		#endregion IToolsCollectionOwner
	}
}

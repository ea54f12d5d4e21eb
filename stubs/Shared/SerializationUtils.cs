// Stand-in for the outside base library: helpers that write and read properties in ISerializable code. Written from src/'s calls only.
using System;
using System.ComponentModel;
using System.Globalization;
using System.Runtime.Serialization;

namespace Infragistics.Shared.Serialization
{
	/// <summary>
	/// Writes properties to a SerializationInfo and reads them back, converting to the requested type.
	/// </summary>
	public static class Utils
	{
		/// <summary>
		/// Adds the value under the name, recorded with its own type (enum values by name).
		/// </summary>
		public static void SerializeProperty( SerializationInfo info, string name, object value )
		{
			// Mono's SOAP reader returns enum members of ISerializable objects as 0, so enums go as their names.
			if ( value is Enum )
				info.AddValue( name, value.ToString() );
			else
				info.AddValue( name, value, value == null ? typeof( object ) : value.GetType() );
		}

		/// <summary>
		/// Adds a value of any type under the name; values that cannot be serialized are left out.
		/// </summary>
		public static void SerializeObjectProperty( SerializationInfo info, string name, object value )
		{
			if ( value != null && !value.GetType().IsSerializable )
				return;

			// Inside an array the SOAP reader keeps the value's type (alone it reads it back as text).
			info.AddValue( name, new object[] { value } );
		}

		/// <summary>
		/// Returns the entry's value as it was stored.
		/// </summary>
		public static object DeserializeObjectProperty( SerializationEntry entry )
		{
			object[] wrapper = entry.Value as object[];
			return wrapper != null && wrapper.Length == 1 ? wrapper[ 0 ] : entry.Value;
		}

		/// <summary>
		/// Returns the entry's value converted to the type, or the default value if it cannot be.
		/// </summary>
		public static object DeserializeProperty( SerializationEntry entry, Type type, object defaultValue )
		{
			bool valueIsRetrievable;
			return Utils.DeserializeProperty( entry, type, defaultValue, out valueIsRetrievable );
		}

		/// <summary>
		/// Returns the entry's value converted to the type; valueIsRetrievable is false (and the default returned) if it cannot be.
		/// </summary>
		public static object DeserializeProperty( SerializationEntry entry, Type type, object defaultValue, out bool valueIsRetrievable )
		{
			object value = entry.Value;
			valueIsRetrievable = false;

			if ( value == null )
				return defaultValue;

			try
			{
				object result;

				if ( type == null || type.IsInstanceOfType( value ) )
					result = value;
				else if ( type.IsEnum )
					result = value is string ? Enum.Parse( type, (string)value, true ) : Enum.ToObject( type, value );
				else if ( value is IConvertible && typeof( IConvertible ).IsAssignableFrom( type ) )
					result = Convert.ChangeType( value, type, CultureInfo.InvariantCulture );
				else
				{
					TypeConverter converter = TypeDescriptor.GetConverter( type );

					if ( !converter.CanConvertFrom( value.GetType() ) )
						return defaultValue;

					result = converter.ConvertFrom( null, CultureInfo.InvariantCulture, value );
				}

				valueIsRetrievable = true;
				return result;
			}
			catch ( Exception )
			{
				return defaultValue;
			}
		}
	}
}

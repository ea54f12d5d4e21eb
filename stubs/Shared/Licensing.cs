// Stand-in for the outside base library: licensing types. No licence is ever granted. Written from src/'s calls only.
using System;
using System.ComponentModel;

namespace Infragistics.Shared
{
	/// <summary>
	/// A component that holds a licence.
	/// </summary>
	public interface IUltraLicensedComponent
	{
		/// <summary>
		/// The component's licence, or null.
		/// </summary>
		UltraLicense License { get; }
	}

	/// <summary>
	/// A licence of a component.
	/// </summary>
	public abstract class UltraLicense : License
	{
	}

	/// <summary>
	/// Names the product a component's licence is for.
	/// </summary>
	[AttributeUsage( AttributeTargets.Class, Inherited = false )]
	public sealed class UltraLicenseAttribute : Attribute
	{
		private string productName;

		/// <summary>
		/// Creates the attribute for the named product.
		/// </summary>
		public UltraLicenseAttribute( string productName )
		{
			this.productName = productName;
		}

		/// <summary>
		/// The product name.
		/// </summary>
		public string ProductName
		{
			get { return this.productName; }
		}
	}

	/// <summary>
	/// Licence provider that always refuses: it grants no licence.
	/// </summary>
	public class UltraLicenseProvider : LicenseProvider
	{
		/// <summary>
		/// Refuses: throws a LicenseException when allowExceptions is true, else returns null.
		/// </summary>
		public override License GetLicense( LicenseContext context, Type type, object instance, bool allowExceptions )
		{
			if ( allowExceptions )
				throw new LicenseException( type, instance, "No valid licence for " + ( type == null ? "the component" : type.Name ) + " is available." );

			return null;
		}
	}
}

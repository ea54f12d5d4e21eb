using System;
using System.ComponentModel;

namespace Infragistics.Shared
{
	/// <summary>
	/// A description read from the string table by key when it is first asked for.
	/// </summary>
	[AttributeUsage( AttributeTargets.All )]
	public sealed class LocalizedDescriptionAttribute : DescriptionAttribute
	{
		private bool localized;

		/// <summary>
		/// Creates the attribute for the string key.
		/// </summary>
		public LocalizedDescriptionAttribute( string key ) : base( key )
		{
		}

		/// <summary>
		/// The localized description (the key itself if the table has no such string).
		/// </summary>
		public override string Description
		{
			get
			{
				if ( !this.localized )
				{
					this.localized = true;
					string text = SR.GetString( base.DescriptionValue );
					if ( text != null )
						this.DescriptionValue = text;
				}

				return base.Description;
			}
		}
	}

	/// <summary>
	/// A category read from the string table by key when it is first asked for.
	/// </summary>
	[AttributeUsage( AttributeTargets.All )]
	public sealed class LocalizedCategoryAttribute : CategoryAttribute
	{
		/// <summary>
		/// Creates the attribute for the string key.
		/// </summary>
		public LocalizedCategoryAttribute( string key ) : base( key )
		{
		}

		/// <summary>
		/// Returns the localized name of the category, or null to keep the key.
		/// </summary>
		protected override string GetLocalizedString( string value )
		{
			return SR.GetString( value );
		}
	}
}

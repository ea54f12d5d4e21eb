using System;
using System.ComponentModel;

namespace Infragistics.Win.UltraWinToolbars
{
	public sealed partial class SharedProps
	{
		/// <summary>
		/// Returns true if Spring is set.
		/// </summary>
		[EditorBrowsable( EditorBrowsableState.Never )]
		public bool ShouldSerializeSpring()
		{
			return this.Spring;
		}
	}
}

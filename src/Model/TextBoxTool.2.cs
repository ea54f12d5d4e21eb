using System;

namespace Infragistics.Win.UltraWinToolbars
{
	public partial class TextBoxTool
	{
		/// <summary>
		/// Returns true when the Locked property should be serialized.
		/// </summary>
		protected internal bool ShouldSerializeLocked()
		{
			return this.IsRootTool && this.Locked;
		}
	}
}

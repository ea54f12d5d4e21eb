using System;
using System.Drawing;

namespace Infragistics.Win.UltraWinToolbars
{
	public partial class UltraToolbar
	{
		/// <summary>
		/// Returns true when the IsMainMenuBar property should be serialized.
		/// </summary>
		protected bool ShouldSerializeIsMainMenuBar()
		{
			return this.isMainMenuBar;
		}

		internal partial struct ToolAreaInformation
		{
			// The arrangement of the toolbar's tools within the area.
			internal static ToolAreaInformation FromToolbar( UltraToolbar toolbar, Rectangle area )
			{
				ToolAreaInformation info = new ToolAreaInformation();
				info.ToolArea = area;
				info.GrabHandleArea = Rectangle.Empty;
				info.FirstToolLocation = area.Location;
				info.ToolbarMetrics = toolbar.GetMetrics( area.Size, Size.Empty );
				return info;
			}
		}
	}
}

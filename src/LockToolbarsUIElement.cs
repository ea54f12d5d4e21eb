using System.Drawing.Design;
using System.Windows.Forms;

using Infragistics.Win;
using Infragistics.Shared;
using Infragistics.Shared.Serialization;
namespace Infragistics.Win.UltraWinToolbars
{
	/// <summary>
	/// UIElement representing the lock toolbars menu item
	/// </summary>
	public class LockToolbarsUIElement : PopupMenuItemUIElement
	{

		#region Constructors

		// lazy loading of the element. Always returns a reference just created.
		internal LockToolbarsUIElement( UIElement parent, MenuItemBase menuItem ) : base( parent, menuItem )
		{
		}

		#endregion // Constructors

	}
}

// Stand-in for the outside base library: the dialog button control. Written from src/'s calls only.
using System.Windows.Forms;

namespace Infragistics.Win.IGControls
{
	/// <summary>
	/// A push button used in the dialogs.
	/// </summary>
	public class IGButton : Button
	{
	}
}

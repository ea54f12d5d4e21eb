/*
 * Holds the arguments of one menu drop-down request in a single object: the menu agent and owning
 * control, a point and exclusion rectangle, a position, and three flags.
 */
#region Using directives

using System.Windows.Forms;
using System.Drawing;
using Infragistics.Win.UltraWinToolbars;


#endregion Using directives

namespace Infragistics.Win.UltraWinToolbars
{
	internal class DropDownRequest
	{
		internal MenuAgentBase	menuAgent;
		internal Control		owningControl;
		internal Point			point;
		internal Rectangle		exclusionRect;
		internal DropDownPosition	dropDownPosition;
		internal bool			closeIfAlreadyOpen;
		internal bool			alignRight;
		internal bool			autocloseDropdown;
		
		/// <summary>
		/// Copies each argument unchanged into the field of the same name, with no checks, so null
		/// references and empty rectangles are stored as given.
		/// </summary>
		internal DropDownRequest(MenuAgentBase	menuAgent,
			Control		owningControl,
			Point		point,
			Rectangle	exclusionRect,
			DropDownPosition	dropDownPosition,
			bool		closeIfAlreadyOpen,
			bool		alignRight,
			bool		autocloseDropdown)
		{
			this.menuAgent			= menuAgent;
			this.owningControl		= owningControl;
			this.point				= point;
			this.exclusionRect		= exclusionRect;
			this.dropDownPosition	= dropDownPosition;
			this.closeIfAlreadyOpen	= closeIfAlreadyOpen;
			this.alignRight			= alignRight;
			this.autocloseDropdown  = autocloseDropdown;
		}

	}

}

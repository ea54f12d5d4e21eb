// Stand-in for the outside base library: designer base of the manager components. Written from src/'s calls only.
using System;
using System.ComponentModel.Design;

namespace Infragistics.Win.Design
{
	/// <summary>
	/// Designer base of manager components.
	/// </summary>
	public class UltraComponentManagerDesigner : ComponentDesigner
	{
	}
}

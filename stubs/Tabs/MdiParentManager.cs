// Stand-in for the outside tabbed-MDI library: lookup of a form's tabbed MDI manager; none exists here. Written from src/'s calls only.
using System;
using System.Windows.Forms;

namespace Infragistics.Win.UltraWinTabs
{
	/// <summary>
	/// A component that shows a form's MDI children as tabs.
	/// </summary>
	public interface ITabbedMdiManager
	{
		/// <summary>
		/// Whether the tabbed MDI manager is enabled.
		/// </summary>
		bool Enabled { get; }
	}

	/// <summary>
	/// Finds the tabbed MDI manager of an MDI parent form.
	/// </summary>
	public static class MdiParentManager
	{
		/// <summary>
		/// Returns the form's tabbed MDI manager; always null, as no tabbed MDI manager exists here.
		/// </summary>
		public static ITabbedMdiManager GetTabbedMdiManager( Form mdiParent )
		{
			return null;
		}
	}
}

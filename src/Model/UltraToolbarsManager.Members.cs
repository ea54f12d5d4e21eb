using System;

namespace Infragistics.Win.UltraWinToolbars
{
	public partial class UltraToolbarsManager
	{
		/// <summary>
		/// Returns true when AlwaysShowFullMenus should be serialized.
		/// </summary>
		protected bool ShouldSerializeAlwaysShowFullMenus()
		{
			return this.alwaysShowFullMenus;
		}

		/// <summary>
		/// Returns true when LockToolbars should be serialized.
		/// </summary>
		protected bool ShouldSerializeLockToolbars()
		{
			return this.lockToolbars;
		}

		/// <summary>
		/// Returns true when ShowShortcutsInToolTips should be serialized.
		/// </summary>
		protected bool ShouldSerializeShowShortcutsInToolTips()
		{
			return this.showShortcutsInToolTips;
		}

		/// <summary>
		/// Returns true when UseLargeImagesOnMenu should be serialized.
		/// </summary>
		protected bool ShouldSerializeUseLargeImagesOnMenu()
		{
			return this.useLargeImagesOnMenu;
		}

		/// <summary>
		/// Returns true when UseLargeImagesOnToolbar should be serialized.
		/// </summary>
		protected bool ShouldSerializeUseLargeImagesOnToolbar()
		{
			return this.useLargeImagesOnToolbar;
		}
	}
}

// Stand-in for the outside base library: Win32 message and hook codes. Written from src/'s calls only.
namespace Infragistics.Win
{
	/// <summary>
	/// Windows message and hook constants.
	/// </summary>
	public static class Win32
	{
		/// <summary>
		/// Window message ids, as Windows defines them.
		/// </summary>
		public enum Msg
		{
			/// <summary>
			/// WM_NCMOUSEMOVE.
			/// </summary>
			WM_NCMOUSEMOVE = 0x00A0,
			/// <summary>
			/// WM_NCLBUTTONDOWN.
			/// </summary>
			WM_NCLBUTTONDOWN = 0x00A1,
			/// <summary>
			/// WM_NCLBUTTONUP.
			/// </summary>
			WM_NCLBUTTONUP = 0x00A2,
			/// <summary>
			/// WM_NCLBUTTONDBLCLK.
			/// </summary>
			WM_NCLBUTTONDBLCLK = 0x00A3,
			/// <summary>
			/// WM_NCRBUTTONDOWN.
			/// </summary>
			WM_NCRBUTTONDOWN = 0x00A4,
			/// <summary>
			/// WM_NCRBUTTONUP.
			/// </summary>
			WM_NCRBUTTONUP = 0x00A5,
			/// <summary>
			/// WM_NCRBUTTONDBLCLK.
			/// </summary>
			WM_NCRBUTTONDBLCLK = 0x00A6,
			/// <summary>
			/// WM_NCMBUTTONDOWN.
			/// </summary>
			WM_NCMBUTTONDOWN = 0x00A7,
			/// <summary>
			/// WM_NCMBUTTONUP.
			/// </summary>
			WM_NCMBUTTONUP = 0x00A8,
			/// <summary>
			/// WM_NCMBUTTONDBLCLK.
			/// </summary>
			WM_NCMBUTTONDBLCLK = 0x00A9,
			/// <summary>
			/// WM_MOUSEMOVE.
			/// </summary>
			WM_MOUSEMOVE = 0x0200,
			/// <summary>
			/// WM_LBUTTONDOWN.
			/// </summary>
			WM_LBUTTONDOWN = 0x0201,
			/// <summary>
			/// WM_LBUTTONUP.
			/// </summary>
			WM_LBUTTONUP = 0x0202,
			/// <summary>
			/// WM_LBUTTONDBLCLK.
			/// </summary>
			WM_LBUTTONDBLCLK = 0x0203,
			/// <summary>
			/// WM_RBUTTONDOWN.
			/// </summary>
			WM_RBUTTONDOWN = 0x0204,
			/// <summary>
			/// WM_RBUTTONUP.
			/// </summary>
			WM_RBUTTONUP = 0x0205,
			/// <summary>
			/// WM_RBUTTONDBLCLK.
			/// </summary>
			WM_RBUTTONDBLCLK = 0x0206,
			/// <summary>
			/// WM_MBUTTONDOWN.
			/// </summary>
			WM_MBUTTONDOWN = 0x0207,
			/// <summary>
			/// WM_MBUTTONUP.
			/// </summary>
			WM_MBUTTONUP = 0x0208,
			/// <summary>
			/// WM_MBUTTONDBLCLK.
			/// </summary>
			WM_MBUTTONDBLCLK = 0x0209
		}

		/// <summary>
		/// Hook procedure codes, as Windows defines them.
		/// </summary>
		public enum HookCode
		{
			/// <summary>
			/// HC_ACTION.
			/// </summary>
			HC_ACTION = 0
		}
	}
}

/*
 * Tests check that shortcut keys assigned through SharedProps fire tool clicks. The manager, which
 * is an IMessageFilter, is handed a key message directly instead of through the application's
 * filter chain. Before any key is sent, the form is given X keyboard focus through Mono's internal
 * X11 driver by reflection, and the test asserts that the form is active. F5 goes to an enabled
 * tool and F6 to a disabled one, so the fired and the suppressed cases are both covered.
 */
using System;
using System.Reflection;
using System.Windows.Forms;
using Infragistics.Win.UltraWinToolbars;
using Xunit;

namespace Toolbars.Tests
{
	public class KeyboardTests
	{
		[Fact]
		public void ShortcutKeyFiresToolClickUnlessTheToolIsDisabled()
		{
			using (Example.MainForm form = UiHelper.ShowExample())
			{
				UltraToolbarsManager manager = form.toolbarsManager;
				manager.Tools["Open"].SharedProps.Shortcut = Shortcut.F5;
				manager.Tools["Cut"].SharedProps.Shortcut = Shortcut.F6;
				manager.Tools["Cut"].SharedProps.Enabled = false;
				GiveKeyboardFocus(form);
				Assert.Same(form, Form.ActiveForm);

				// True means the manager consumed the key; the example form's label then shows the
				// clicked tool's key.
				Assert.True(KeyDown(manager, form, Keys.F5));
				Assert.Equal("Open", form.lastToolLabel.Text);

				// The label is cleared so a leftover "Open" cannot satisfy the check for the
				// disabled tool.
				form.lastToolLabel.Text = "";
				// The return value is not checked here; only the absence of a click on the label
				// after pumping counts.
				KeyDown(manager, form, Keys.F6);
				UiHelper.Pump();
				Assert.Equal("", form.lastToolLabel.Text);
			}
		}

		/// <summary>
		/// Builds a message for the target's window handle with the key code as wParam and zero as
		/// lParam, then passes it by ref to the filter and returns the filter's answer. Reading
		/// target.Handle creates the window if it does not exist yet.
		/// </summary>
		private static bool KeyDown(IMessageFilter filter, Control target, Keys key)
		{
			Message message = Message.Create(target.Handle, 0x0100, (IntPtr)(int)key, IntPtr.Zero);
			return filter.PreFilterMessage(ref message);
		}

		// Without a window manager nothing gives the form the X keyboard focus (what xdotool windowfocus does), so ask Mono's X11 driver to.
		private static void GiveKeyboardFocus(Form form)
		{
			Assembly winForms = typeof(Form).Assembly;
			// The internal types are looked up by name on the WinForms assembly; where a name is
			// missing, GetType returns null and the next member access throws.
			Type x11 = winForms.GetType("System.Windows.Forms.XplatUIX11");
			object hwnd = winForms.GetType("System.Windows.Forms.Hwnd").GetMethod("ObjectFromHandle", BindingFlags.Static | BindingFlags.Public | BindingFlags.NonPublic).Invoke(null, new object[] { form.Handle });
			// The X window behind the form is the whole_window field of the Hwnd object that
			// belongs to the form's handle.
			object window = hwnd.GetType().GetField("whole_window", BindingFlags.Instance | BindingFlags.NonPublic | BindingFlags.Public).GetValue(hwnd);
			object display = x11.GetField("DisplayHandle", BindingFlags.Static | BindingFlags.NonPublic | BindingFlags.Public).GetValue(null);
			MethodInfo setFocus = x11.GetMethod("XSetInputFocus", BindingFlags.Static | BindingFlags.NonPublic | BindingFlags.Public);
			// The third argument is built from the parameter's own enum type, so the reflective
			// call matches the method's signature.
			setFocus.Invoke(null, new object[] { display, window, Enum.ToObject(setFocus.GetParameters()[2].ParameterType, 0), IntPtr.Zero });
			// Pumps so the resulting focus events are handled before Form.ActiveForm is checked.
			UiHelper.Pump();
		}
	}
}

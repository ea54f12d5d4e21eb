using System;
using System.Collections.Generic;
using System.Linq;
using System.Drawing;
using System.Reflection;
using System.Threading;
using System.Windows.Forms;
using Infragistics.Win;
using Infragistics.Win.UltraWinToolbars;

[assembly: Xunit.CollectionBehavior(DisableTestParallelization = true)]

namespace Toolbars.Tests
{
	/// <summary>
	/// Drives forms the way a user does: shows them, pumps messages and sends mouse input to controls.
	/// </summary>
	internal static class UiHelper
	{
		/// <summary>
		/// Shows the example form and lets it load.
		/// </summary>
		internal static Example.MainForm ShowExample()
		{
			Example.MainForm form = new Example.MainForm();
			form.Show();
			Pump();
			return form;
		}

		/// <summary>
		/// Adds the four dock areas to the form as designer code does inside BeginInit and EndInit.
		/// </summary>
		internal static void AddDockAreas(Control form, UltraToolbarsManager manager)
		{
			foreach (DockedPosition position in new DockedPosition[] { DockedPosition.Left, DockedPosition.Right, DockedPosition.Top, DockedPosition.Bottom })
			{
				UltraToolbarsDockArea dockArea = new UltraToolbarsDockArea();
				dockArea.DockedPosition = position;
				dockArea.ToolbarsManager = manager;
				form.Controls.Add(dockArea);
			}
		}

		/// <summary>
		/// Processes pending window messages for a short while.
		/// </summary>
		internal static void Pump(int milliseconds = 200)
		{
			DateTime end = DateTime.Now.AddMilliseconds(milliseconds);
			do
			{
				Application.DoEvents();
				Thread.Sleep(10);
			}
			while (DateTime.Now < end);
		}

		/// <summary>
		/// Moves the mouse over a point of the control, presses and releases a button there.
		/// </summary>
		internal static void Click(Control control, Point point, MouseButtons button = MouseButtons.Left)
		{
			Raise(control, "OnMouseMove", new MouseEventArgs(MouseButtons.None, 0, point.X, point.Y, 0));
			Raise(control, "OnMouseDown", new MouseEventArgs(button, 1, point.X, point.Y, 0));
			Raise(control, "OnMouseUp", new MouseEventArgs(button, 1, point.X, point.Y, 0));
			Pump();
		}

		/// <summary>
		/// Clicks the middle of the element that shows the tool instance.
		/// </summary>
		internal static void ClickTool(ToolBase tool, MouseButtons button = MouseButtons.Left)
		{
			UIElement element = tool.UIElement;
			Rectangle rect = element.Rect;
			Click(element.Control, new Point(rect.X + rect.Width / 2, rect.Y + rect.Height / 2), button);
		}

		/// <summary>
		/// Clicks the middle of the element.
		/// </summary>
		internal static void ClickElement(UIElement element)
		{
			Rectangle rect = element.Rect;
			Click(element.Control, new Point(rect.X + rect.Width / 2, rect.Y + rect.Height / 2));
		}

		/// <summary>
		/// Drops down the menu on the main menu bar and returns its item elements from top to bottom.
		/// </summary>
		internal static List<UIElement> OpenMenu(UltraToolbarsManager manager, string key)
		{
			ClickTool(manager.Toolbars["MainMenu"].Tools[key]);
			UIElement root = ((PopupMenuTool)manager.Tools[key]).Tools[0].UIElement;
			while (root.Parent != null)
				root = root.Parent;
			List<UIElement> items = new List<UIElement>();
			CollectMenuItems(root, items);
			return items.OrderBy(e => e.Rect.Y).ToList();
		}

		/// <summary>
		/// Adds the menu item elements at or under the element to the list.
		/// </summary>
		internal static void CollectMenuItems(UIElement element, List<UIElement> items)
		{
			if (element is PopupMenuItemUIElement)
				items.Add(element);
			foreach (UIElement child in element.ChildElements)
				CollectMenuItems(child, items);
		}

		/// <summary>
		/// Calls one of the control's protected On* methods.
		/// </summary>
		internal static void Raise(Control control, string method, EventArgs e)
		{
			control.GetType().GetMethod(method, BindingFlags.Instance | BindingFlags.NonPublic, null, new Type[] { e.GetType() }, null).Invoke(control, new object[] { e });
		}

		/// <summary>
		/// Moves the mouse pointer onto the element and rests there until the menus' open or close delay has passed.
		/// </summary>
		internal static void Hover(UIElement element)
		{
			Point point = new Point(element.Rect.X + 5, element.Rect.Y + 5);
			Cursor.Position = element.Control.PointToScreen(point);
			Raise(element.Control, "OnMouseMove", new MouseEventArgs(MouseButtons.None, 0, point.X, point.Y, 0));
			Pump(SystemInformation.MenuShowDelay + 800);
		}

		/// <summary>
		/// Moves the mouse over the element and lets the form handle it.
		/// </summary>
		internal static void MoveOnto(UIElement element)
		{
			Raise(element.Control, "OnMouseMove", new MouseEventArgs(MouseButtons.None, 0, element.Rect.X + element.Rect.Width / 2, element.Rect.Y + element.Rect.Height / 2, 0));
			Pump();
		}

		/// <summary>
		/// Passes a mouse message at a point of the control to the component's mouse hook, as the message loop does; true when the hook eats it.
		/// </summary>
		internal static bool HookMouseMessage(Control control, int messageId, Point point)
		{
			Type methods = typeof(UltraToolbarsManager).Assembly.GetType("Infragistics.Win.UltraWinToolbars.NativeWindowMethods");
			IMessageFilter filter = (IMessageFilter)methods.GetField("mouseHookFilter", BindingFlags.Static | BindingFlags.NonPublic).GetValue(null);
			Message message = Message.Create(control.Handle, messageId, IntPtr.Zero, (IntPtr)((point.Y << 16) | point.X));
			return filter.PreFilterMessage(ref message);
		}
	}
}

// Stand-in for the outside base library: a tooltip shown at a screen point. Written from src/'s calls only.
using System;
using System.Drawing;
using System.Windows.Forms;

namespace Infragistics.Win
{
	/// <summary>
	/// Border styles of a ToolTip.
	/// </summary>
	public enum ToolTipBorderStyle
	{
		/// <summary>
		/// No border.
		/// </summary>
		None,
		/// <summary>
		/// A single line border.
		/// </summary>
		FixedSingle
	}

	/// <summary>
	/// A tooltip: a small borderless top-level window that shows text at a screen point.
	/// </summary>
	public class ToolTip : IDisposable
	{
		private Control control;
		private TipWindow window;
		private Timer timer;
		private Point pendingLocation;
		private string toolTipText = string.Empty;
		private Color backColor = SystemColors.Info;
		private Color foreColor = SystemColors.InfoText;
		private Font font;
		private Form owner;
		private ToolTipBorderStyle borderStyle = ToolTipBorderStyle.FixedSingle;
		private int rightMargin;
		private int initialDelay = 500;
		private int autoPopDelay = 5000;

		/// <summary>
		/// Creates a tooltip for the given control; it is shown only while the control's form (or Owner) is visible.
		/// </summary>
		public ToolTip(Control control)
		{
			this.control = control;
		}

		/// <summary>
		/// Text shown by the tooltip.
		/// </summary>
		public string ToolTipText
		{
			get { return this.toolTipText; }
			set { this.toolTipText = value == null ? string.Empty : value; }
		}

		/// <summary>
		/// Background colour.
		/// </summary>
		public Color BackColor
		{
			get { return this.backColor; }
			set { this.backColor = value; }
		}

		/// <summary>
		/// Text colour.
		/// </summary>
		public Color ForeColor
		{
			get { return this.foreColor; }
			set { this.foreColor = value; }
		}

		/// <summary>
		/// Font of the text; the tooltip keeps its own copy.
		/// </summary>
		public Font Font
		{
			get { return this.font; }
			set
			{
				if (this.font != null)
					this.font.Dispose();

				this.font = value == null ? null : (Font)value.Clone();
			}
		}

		/// <summary>
		/// Form that owns the tooltip window; the tooltip is not shown while it is hidden.
		/// </summary>
		public Form Owner
		{
			get { return this.owner; }
			set { this.owner = value; }
		}

		/// <summary>
		/// Border style of the window.
		/// </summary>
		public ToolTipBorderStyle BorderStyle
		{
			get { return this.borderStyle; }
			set { this.borderStyle = value; }
		}

		/// <summary>
		/// Extra space in pixels right of the text.
		/// </summary>
		public int RightMargin
		{
			get { return this.rightMargin; }
			set { this.rightMargin = value; }
		}

		/// <summary>
		/// Milliseconds before the tooltip appears after Show; 0 shows it at once.
		/// </summary>
		public int InitialDelay
		{
			get { return this.initialDelay; }
			set { this.initialDelay = value; }
		}

		/// <summary>
		/// Milliseconds the tooltip stays visible; 0 keeps it until hidden.
		/// </summary>
		public int AutoPopDelay
		{
			get { return this.autoPopDelay; }
			set { this.autoPopDelay = value; }
		}

		/// <summary>
		/// Shows the tooltip with its top-left corner at the given screen point.
		/// </summary>
		public void Show(Point location)
		{
			this.Hide();

			if (this.toolTipText.Length == 0)
				return;

			this.pendingLocation = location;

			if (this.initialDelay > 0)
				this.StartTimer(this.initialDelay);
			else
				this.ShowWindow();
		}

		/// <summary>
		/// Hides the tooltip.
		/// </summary>
		public void Hide()
		{
			if (this.timer != null)
				this.timer.Stop();

			if (this.window != null && this.window.Visible)
				this.window.Hide();
		}

		/// <summary>
		/// Closes the window and frees the resources.
		/// </summary>
		public void Dispose()
		{
			if (this.timer != null)
			{
				this.timer.Dispose();
				this.timer = null;
			}

			if (this.window != null)
			{
				this.window.Dispose();
				this.window = null;
			}

			if (this.font != null)
			{
				this.font.Dispose();
				this.font = null;
			}
		}

		private void StartTimer(int interval)
		{
			if (this.timer == null)
			{
				this.timer = new Timer();
				this.timer.Tick += new EventHandler(this.OnTimerTick);
			}

			this.timer.Stop();
			this.timer.Interval = interval;
			this.timer.Start();
		}

		private void OnTimerTick(object sender, EventArgs e)
		{
			this.timer.Stop();

			if (this.window != null && this.window.Visible)
				this.window.Hide();
			else
				this.ShowWindow();
		}

		private void ShowWindow()
		{
			if (this.window == null || this.window.IsDisposed)
				this.window = new TipWindow(this);

			Form form = this.owner != null ? this.owner : (this.control != null ? this.control.FindForm() : null);

			if (form != null && (form.IsDisposed || !form.Visible))
				return;

			Font textFont = this.font != null ? this.font : Control.DefaultFont;
			Size textSize = TextRenderer.MeasureText(this.toolTipText, textFont);
			int border = this.borderStyle == ToolTipBorderStyle.FixedSingle ? 1 : 0;
			Size size = new Size(textSize.Width + this.rightMargin + 2 * (border + 2), textSize.Height + 2 * (border + 1));

			Rectangle workArea = Screen.FromPoint(this.pendingLocation).WorkingArea;
			Point location = this.pendingLocation;
			location.X = Math.Max(workArea.Left, Math.Min(location.X, workArea.Right - size.Width));
			location.Y = Math.Max(workArea.Top, Math.Min(location.Y, workArea.Bottom - size.Height));

			this.window.Bounds = new Rectangle(location, size);
			this.window.Invalidate();
			this.window.Show();

			if (this.autoPopDelay > 0)
				this.StartTimer(this.autoPopDelay);
		}

		private void PaintWindow(Graphics g, Rectangle bounds)
		{
			using (SolidBrush brush = new SolidBrush(this.backColor))
				g.FillRectangle(brush, bounds);

			int border = 0;

			if (this.borderStyle == ToolTipBorderStyle.FixedSingle)
			{
				border = 1;

				using (Pen pen = new Pen(this.foreColor))
					g.DrawRectangle(pen, 0, 0, bounds.Width - 1, bounds.Height - 1);
			}

			Font textFont = this.font != null ? this.font : Control.DefaultFont;
			Rectangle textRect = new Rectangle(border + 2, border + 1, bounds.Width - 2 * (border + 2) - this.rightMargin, bounds.Height - 2 * (border + 1));
			TextRenderer.DrawText(g, this.toolTipText, textFont, textRect, this.foreColor, TextFormatFlags.Left | TextFormatFlags.VerticalCenter | TextFormatFlags.NoPrefix);
		}

		private class TipWindow : Control
		{
			private ToolTip toolTip;

			internal TipWindow(ToolTip toolTip)
			{
				this.toolTip = toolTip;
				this.Visible = false;
				this.SetStyle(ControlStyles.AllPaintingInWmPaint | ControlStyles.OptimizedDoubleBuffer | ControlStyles.UserPaint, true);
				this.SetStyle(ControlStyles.Selectable, false);
				this.SetTopLevel(true);
			}

			protected override CreateParams CreateParams
			{
				get
				{
					CreateParams cp = base.CreateParams;
					cp.Style = unchecked((int)0x80000000);
					cp.ExStyle |= 0x08000088;
					return cp;
				}
			}

			protected override void OnPaint(PaintEventArgs e)
			{
				this.toolTip.PaintWindow(e.Graphics, this.ClientRectangle);
			}
		}
	}
}

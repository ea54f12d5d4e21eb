// Stand-in for the outside base library: the colour palette control. Written from src/'s calls only.
using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

namespace Infragistics.Win
{
	/// <summary>
	/// How a CustomColorBox draws its swatches.
	/// </summary>
	public enum CustomColorBoxDisplayStyle
	{
		/// <summary>
		/// Sunken 3D swatches; the selected one is framed.
		/// </summary>
		Normal,
		/// <summary>
		/// Flat swatches; the selected and hot ones are outlined with the highlight colour.
		/// </summary>
		Underlined
	}

	/// <summary>
	/// A control that shows a grid of colours, picks one on click and offers a "More Colors..." dialog.
	/// </summary>
	public class CustomColorBox : Control
	{
		private const int Columns = 8;
		private const int CellSize = 18;
		private const int Gap = 2;
		private const int ButtonHeight = 22;

		private static readonly Color[] Palette = new Color[]
		{
			Color.Black, Color.FromArgb(153, 51, 0), Color.FromArgb(51, 51, 0), Color.FromArgb(0, 51, 0), Color.FromArgb(0, 51, 102), Color.Navy, Color.FromArgb(51, 51, 153), Color.FromArgb(51, 51, 51),
			Color.Maroon, Color.FromArgb(255, 102, 0), Color.Olive, Color.Green, Color.Teal, Color.Blue, Color.FromArgb(102, 102, 153), Color.Gray,
			Color.Red, Color.FromArgb(255, 153, 0), Color.FromArgb(153, 204, 0), Color.FromArgb(51, 153, 102), Color.FromArgb(51, 204, 204), Color.FromArgb(51, 102, 255), Color.Purple, Color.FromArgb(153, 153, 153),
			Color.Magenta, Color.FromArgb(255, 204, 0), Color.Yellow, Color.Lime, Color.Cyan, Color.FromArgb(0, 204, 255), Color.FromArgb(153, 51, 102), Color.Silver,
			Color.FromArgb(255, 153, 204), Color.FromArgb(255, 204, 153), Color.FromArgb(255, 255, 153), Color.FromArgb(204, 255, 204), Color.FromArgb(204, 255, 255), Color.FromArgb(153, 204, 255), Color.FromArgb(204, 153, 255), Color.White
		};

		private Color color = Color.Empty;
		private CustomColorBoxDisplayStyle displayStyle = CustomColorBoxDisplayStyle.Normal;
		private int hotIndex = -1;

		/// <summary>
		/// Raised when the user picks a colour (from the grid or the More Colors dialog).
		/// </summary>
		public event EventHandler ColorChanged;

		/// <summary>
		/// Raised before the More Colors dialog is shown; cancelling it skips the dialog.
		/// </summary>
		public event CancelEventHandler BeforeShowMoreColorsDialog;

		/// <summary>
		/// Creates the palette.
		/// </summary>
		public CustomColorBox()
		{
			this.SetStyle(ControlStyles.AllPaintingInWmPaint | ControlStyles.OptimizedDoubleBuffer | ControlStyles.UserPaint | ControlStyles.ResizeRedraw, true);
			this.SetStyle(ControlStyles.Selectable, false);
			int rows = (Palette.Length + Columns - 1) / Columns;
			this.Size = new Size(Gap + Columns * (CellSize + Gap) + 2, Gap + rows * (CellSize + Gap) + ButtonHeight + Gap + 2);
		}

		/// <summary>
		/// The current colour.
		/// </summary>
		public Color Color
		{
			get { return this.color; }
			set
			{
				if (this.color != value)
				{
					this.color = value;
					this.Invalidate();
				}
			}
		}

		/// <summary>
		/// How the swatches are drawn.
		/// </summary>
		public CustomColorBoxDisplayStyle DisplayStyle
		{
			get { return this.displayStyle; }
			set
			{
				if (this.displayStyle != value)
				{
					this.displayStyle = value;
					this.Invalidate();
				}
			}
		}

		private Rectangle GetCellRect(int index)
		{
			return new Rectangle(1 + Gap + (index % Columns) * (CellSize + Gap), 1 + Gap + (index / Columns) * (CellSize + Gap), CellSize, CellSize);
		}

		private Rectangle ButtonRect
		{
			get
			{
				int rows = (Palette.Length + Columns - 1) / Columns;
				return new Rectangle(1 + Gap, 1 + Gap + rows * (CellSize + Gap), this.ClientSize.Width - 2 * (Gap + 1), ButtonHeight);
			}
		}

		private int HitTest(Point point)
		{
			for (int i = 0; i < Palette.Length; i++)
			{
				if (this.GetCellRect(i).Contains(point))
					return i;
			}

			return this.ButtonRect.Contains(point) ? Palette.Length : -1;
		}

		/// <summary>
		/// Draws the swatches and the More Colors button.
		/// </summary>
		protected override void OnPaint(PaintEventArgs e)
		{
			Graphics g = e.Graphics;
			bool flat = this.displayStyle == CustomColorBoxDisplayStyle.Underlined;

			g.Clear(SystemColors.Menu);
			ControlPaint.DrawBorder(g, this.ClientRectangle, SystemColors.ControlDark, ButtonBorderStyle.Solid);

			for (int i = 0; i < Palette.Length; i++)
			{
				Rectangle cell = this.GetCellRect(i);
				bool selected = Palette[i].ToArgb() == this.color.ToArgb() && this.color.A != 0;

				if (selected || i == this.hotIndex)
				{
					Rectangle frame = Rectangle.Inflate(cell, 1, 1);

					if (flat)
					{
						using (SolidBrush brush = new SolidBrush(i == this.hotIndex ? SystemColors.Highlight : SystemColors.ControlLight))
							g.FillRectangle(brush, frame);
						ControlPaint.DrawBorder(g, frame, SystemColors.Highlight, ButtonBorderStyle.Solid);
					}
					else
						ControlPaint.DrawBorder3D(g, frame, selected ? Border3DStyle.Sunken : Border3DStyle.Raised);
				}

				Rectangle swatch = Rectangle.Inflate(cell, -2, -2);

				using (SolidBrush brush = new SolidBrush(Palette[i]))
					g.FillRectangle(brush, swatch);

				if (flat)
					ControlPaint.DrawBorder(g, swatch, SystemColors.ControlDark, ButtonBorderStyle.Solid);
				else
					ControlPaint.DrawBorder3D(g, Rectangle.Inflate(swatch, 1, 1), Border3DStyle.SunkenOuter);
			}

			Rectangle button = this.ButtonRect;
			bool hotButton = this.hotIndex == Palette.Length;

			if (flat)
			{
				if (hotButton)
				{
					using (SolidBrush brush = new SolidBrush(SystemColors.ControlLight))
						g.FillRectangle(brush, button);
					ControlPaint.DrawBorder(g, button, SystemColors.Highlight, ButtonBorderStyle.Solid);
				}
			}
			else
				ControlPaint.DrawButton(g, button, hotButton ? ButtonState.Normal : ButtonState.Flat);

			TextRenderer.DrawText(g, "More Colors...", this.Font, button, SystemColors.MenuText, TextFormatFlags.HorizontalCenter | TextFormatFlags.VerticalCenter);
		}

		/// <summary>
		/// Tracks the swatch under the mouse.
		/// </summary>
		protected override void OnMouseMove(MouseEventArgs e)
		{
			base.OnMouseMove(e);
			this.SetHotIndex(this.HitTest(e.Location));
		}

		/// <summary>
		/// Clears the hot swatch.
		/// </summary>
		protected override void OnMouseLeave(EventArgs e)
		{
			base.OnMouseLeave(e);
			this.SetHotIndex(-1);
		}

		/// <summary>
		/// Picks the clicked colour or opens the More Colors dialog.
		/// </summary>
		protected override void OnMouseUp(MouseEventArgs e)
		{
			base.OnMouseUp(e);

			if (e.Button != MouseButtons.Left)
				return;

			int index = this.HitTest(e.Location);

			if (index < 0)
				return;

			if (index < Palette.Length)
			{
				this.Color = Palette[index];
				this.OnColorChanged();
			}
			else
				this.ShowMoreColorsDialog();
		}

		private void SetHotIndex(int index)
		{
			if (this.hotIndex != index)
			{
				this.hotIndex = index;
				this.Invalidate();
			}
		}

		private void ShowMoreColorsDialog()
		{
			Form ownerForm = this.FindForm();
			CancelEventArgs args = new CancelEventArgs();

			if (this.BeforeShowMoreColorsDialog != null)
				this.BeforeShowMoreColorsDialog(this, args);

			if (args.Cancel)
				return;

			using (ColorDialog dialog = new ColorDialog())
			{
				dialog.Color = this.color;
				dialog.FullOpen = true;

				DialogResult result = ownerForm != null && ownerForm.Visible && !ownerForm.IsDisposed ? dialog.ShowDialog(ownerForm) : dialog.ShowDialog();

				if (result == DialogResult.OK)
				{
					this.Color = dialog.Color;
					this.OnColorChanged();
				}
			}
		}

		private void OnColorChanged()
		{
			if (this.ColorChanged != null)
				this.ColorChanged(this, EventArgs.Empty);
		}
	}
}

// Stand-in for the outside base library: the element that shows an owner context's value with an embeddable editor. Written from src/'s calls only.
using System;
using System.Drawing;
using System.Windows.Forms;

namespace Infragistics.Win
{
	/// <summary>
	/// An element that draws an owner context's value with its editor and enters edit mode when clicked.
	/// </summary>
	public class EmbeddableUIElementBase : UIElement
	{
		private EmbeddableEditorOwnerBase owner;
		private EmbeddableEditorBase editor;
		private object ownerContext;

		/// <summary>
		/// Creates the element for the owner context, drawn and edited by the editor.
		/// </summary>
		public EmbeddableUIElementBase(UIElement parent, EmbeddableEditorOwnerBase owner, EmbeddableEditorBase editor, object ownerContext) : base(parent)
		{
			this.editor = editor;
			this.Initialize(owner, ownerContext);
		}

		/// <summary>
		/// The owner that supplies the value and settings.
		/// </summary>
		public EmbeddableEditorOwnerBase Owner
		{
			get { return this.owner; }
		}

		/// <summary>
		/// The editor that draws and edits the value.
		/// </summary>
		public EmbeddableEditorBase Editor
		{
			get { return this.editor; }
		}

		/// <summary>
		/// The owner's object whose value is shown (e.g. a tool).
		/// </summary>
		public object OwnerContext
		{
			get { return this.ownerContext; }
		}

		/// <summary>
		/// The element's rectangle; the edit control follows it while editing.
		/// </summary>
		public override Rectangle Rect
		{
			get { return base.Rect; }
			set
			{
				base.Rect = value;

				if (this.IsBeingEdited)
					this.editor.PositionEditControl();
			}
		}

		internal void Initialize(EmbeddableEditorOwnerBase owner, object ownerContext)
		{
			this.owner = owner;
			this.ownerContext = ownerContext;
			this.PrimaryContext = ownerContext;
		}

		private bool IsBeingEdited
		{
			get { return this.editor.IsInEditMode && this.editor.ElementBeingEdited == this; }
		}

		private bool IsActive
		{
			get
			{
				return this.IsBeingEdited
					|| this.owner.DrawAsActive(this.ownerContext) == DefaultableBoolean.True
					|| (this.IsMouseOver && this.owner.IsHotTrackingEnabled(this.ownerContext));
			}
		}

		private int BorderWidth
		{
			get { return this.owner.GetDisplayStyle(this.ownerContext) == EmbeddableElementDisplayStyle.Standard ? 2 : 1; }
		}

		private Rectangle ButtonRect
		{
			get
			{
				if (!this.editor.SupportsDropDown)
					return Rectangle.Empty;

				Rectangle inner = Rectangle.Inflate(this.Rect, -this.BorderWidth, -this.BorderWidth);
				int width = Math.Min(inner.Width, SystemInformation.VerticalScrollBarWidth);
				return new Rectangle(inner.Right - width, inner.Y, width, inner.Height);
			}
		}

		internal Rectangle TextRect
		{
			get
			{
				Rectangle inner = Rectangle.Inflate(this.Rect, -this.BorderWidth - 1, -this.BorderWidth);
				inner.Width -= this.ButtonRect.Width;
				return inner;
			}
		}

		/// <summary>
		/// Takes the owner's appearance of the value area; back and fore colours default to the window colours.
		/// </summary>
		protected override void InitAppearance(ref AppearanceData appearance, ref AppearancePropFlags requestedProps)
		{
			bool hotTracking = this.IsMouseOver && this.owner.IsHotTrackingEnabled(this.ownerContext);

			if (!this.owner.ResolveAppearance(this.ownerContext, ref appearance, ref requestedProps, EmbeddableEditorArea.Value, hotTracking, null))
				base.InitAppearance(ref appearance, ref requestedProps);

			if (!appearance.HasPropertyBeenSet(AppearancePropFlags.BackColor))
				appearance.BackColor = this.Enabled ? SystemColors.Window : SystemColors.Control;

			if (!appearance.HasPropertyBeenSet(AppearancePropFlags.ForeColor))
				appearance.ForeColor = SystemColors.WindowText;
		}

		/// <summary>
		/// Draws the frame of the owner's display style.
		/// </summary>
		protected override void DrawBorders(ref UIElementDrawParams drawParams)
		{
			Graphics g = drawParams.Graphics;
			Rectangle rect = this.Rect;

			switch (this.owner.GetDisplayStyle(this.ownerContext))
			{
				case EmbeddableElementDisplayStyle.Standard:
					ControlPaint.DrawBorder3D(g, rect, Border3DStyle.Sunken);
					break;
				case EmbeddableElementDisplayStyle.Office2000:
					if (this.IsActive)
						ControlPaint.DrawBorder3D(g, rect, Border3DStyle.SunkenOuter);
					else
						ControlPaint.DrawBorder(g, rect, SystemColors.ControlLight, ButtonBorderStyle.Solid);
					break;
				default:
					ControlPaint.DrawBorder(g, rect, this.IsActive ? SystemColors.Highlight : SystemColors.ControlDark, ButtonBorderStyle.Solid);
					break;
			}
		}

		/// <summary>
		/// Draws the value's text (masked by a password char) and the drop-down button.
		/// </summary>
		protected override void DrawForeground(ref UIElementDrawParams drawParams)
		{
			Graphics g = drawParams.Graphics;
			AppearanceData appearance = drawParams.AppearanceData;

			if (!this.IsBeingEdited)
			{
				string text = this.editor.GetDisplayText(this.owner, this.ownerContext, this.owner.GetValue(this.ownerContext));
				char passwordChar;

				if (this.owner.GetPasswordChar(this.ownerContext, out passwordChar))
					text = new string(passwordChar, text.Length);

				Control control = this.Control;
				Font baseFont = control != null ? control.Font : Control.DefaultFont;
				Font font = appearance.CreateFont(baseFont);
				Color color = this.Enabled ? appearance.ForeColor : SystemColors.GrayText;

				TextRenderer.DrawText(g, text, font != null ? font : baseFont, this.TextRect, color,
					TextFormatFlags.Left | TextFormatFlags.VerticalCenter | TextFormatFlags.SingleLine | TextFormatFlags.NoPrefix | TextFormatFlags.EndEllipsis);

				if (font != null)
					font.Dispose();
			}

			Rectangle button = this.ButtonRect;

			if (button.Width <= 0 || button.Height <= 0)
				return;

			if (this.owner.GetDisplayStyle(this.ownerContext) == EmbeddableElementDisplayStyle.Standard)
			{
				ControlPaint.DrawComboButton(g, button, this.Enabled ? ButtonState.Normal : ButtonState.Inactive);
				return;
			}

			bool active = this.IsActive;

			using (SolidBrush brush = new SolidBrush(active ? SystemColors.ControlLight : SystemColors.Control))
				g.FillRectangle(brush, button);

			if (active)
			{
				using (Pen pen = new Pen(SystemColors.Highlight))
					g.DrawLine(pen, button.X, button.Y, button.X, button.Bottom - 1);
			}

			int cx = button.X + button.Width / 2;
			int cy = button.Y + button.Height / 2;
			Point[] arrow = new Point[] { new Point(cx - 3, cy - 1), new Point(cx + 4, cy - 1), new Point(cx, cy + 3) };

			using (SolidBrush brush = new SolidBrush(this.Enabled ? SystemColors.ControlText : SystemColors.GrayText))
				g.FillPolygon(brush, arrow);
		}

		/// <summary>
		/// A left press enters edit mode (and drops the list down when on the button); a press on a read-only text does nothing; other presses go to the parent.
		/// </summary>
		protected override bool OnMouseDown(MouseEventArgs e, bool adjustableArea, ref UIElement captureMouseForElement)
		{
			if (e.Button != MouseButtons.Left || this.owner.DesignMode || !this.owner.IsEnabled(this.ownerContext))
				return base.OnMouseDown(e, adjustableArea, ref captureMouseForElement);

			bool onButton = this.ButtonRect.Contains(e.X, e.Y);

			if (!onButton && this.owner.IsReadOnly(this.ownerContext))
				return true;

			this.editor.EnterEditMode(this);

			if (onButton && this.IsBeingEdited)
				this.editor.DropDown();

			return true;
		}

		/// <summary>
		/// Redraws for hot tracking.
		/// </summary>
		protected override void OnMouseEnter()
		{
			this.Invalidate();
		}

		/// <summary>
		/// Redraws for hot tracking.
		/// </summary>
		protected override void OnMouseLeave()
		{
			this.Invalidate();
		}
	}
}

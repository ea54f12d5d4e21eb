using System;
using System.Drawing;
using System.Windows.Forms;

namespace Infragistics.Win.UltraWinToolbars
{
	#region PopupControlBase

	/// <summary>
	/// The content of a drop down: shown in its own borderless top-level window, under or beside its tool or at a point.
	/// </summary>
	internal class PopupControlBase : Control
	{
		#region Members

		private MenuAgentBase menuAgent;
		private ControlUIElementBase controlElement;
		private PopupHostForm hostForm;
		private Control owningControl;
		private Rectangle exclusionRect = Rectangle.Empty;
		private Control hostedControl;
		private Control hostedControlOldParent;
		private UltraToolbarsDockArea hostedDockArea;

		#endregion Members

		#region Constructor

		internal PopupControlBase( MenuAgentBase menuAgent )
		{
			this.menuAgent = menuAgent;

			this.SetStyle( ControlStyles.UserPaint | ControlStyles.AllPaintingInWmPaint | ControlStyles.OptimizedDoubleBuffer |
				ControlStyles.ResizeRedraw, true );
			this.SetStyle( ControlStyles.Selectable, false );

			if ( menuAgent.ToolbarsManager != null )
				this.Font = menuAgent.ToolbarsManager.MenuFont;
		}

		#endregion Constructor

		#region Properties

		internal ControlUIElementBase ControlElement
		{
			get
			{
				if ( this.controlElement == null && !this.IsDisposed )
					this.controlElement = this.CreateControlElement();

				return this.controlElement;
			}
		}

		internal Rectangle ExclusionRect
		{
			get { return this.exclusionRect; }
			set { this.exclusionRect = value; }
		}

		internal UltraToolbarsDockArea HostedDockArea
		{
			get { return this.hostedDockArea; }
		}

		internal Control HostedControl
		{
			get { return this.hostedControl; }
		}

		internal MenuAgentBase MenuAgent
		{
			get { return this.menuAgent; }
		}

		internal Control OwningControl
		{
			get { return this.owningControl; }
		}

		internal Rectangle ScreenBounds
		{
			get
			{
				if ( this.hostForm == null || this.hostForm.IsDisposed || !this.hostForm.Visible )
					return Rectangle.Empty;

				return this.hostForm.Bounds;
			}
		}

		internal int BorderThickness
		{
			get
			{
				if ( this.menuAgent.ToolbarsManager == null )
					return 1;

				return this.menuAgent.Metrics.MenuBorderThickness;
			}
		}

		#endregion Properties

		#region Content

		/// <summary>
		/// Creates the popup's main element; a popup menu element here.
		/// </summary>
		protected virtual ControlUIElementBase CreateControlElement()
		{
			return new PopupMenuControlUIElement( this );
		}

		internal virtual Size GetRequiredSize()
		{
			int border = 2 * this.BorderThickness;

			if ( this.hostedControl != null && !this.hostedControl.IsDisposed )
				return new Size( this.hostedControl.Width + border, this.hostedControl.Height + border );

			if ( this.hostedDockArea != null && !this.hostedDockArea.IsDisposed )
				return new Size( this.hostedDockArea.Width + border, this.hostedDockArea.Height + border );

			return this.menuAgent.CalculateRequiredDropDownSize();
		}

		// Shows the control in the popup, keeping its size; it goes back to its old parent when the popup is disposed.
		internal void HostControl( Control control )
		{
			if ( control == null || control == this.hostedControl )
				return;

			this.hostedControl = control;
			this.hostedControlOldParent = control.Parent;

			int border = this.BorderThickness;
			control.Location = new Point( border, border );
			this.Controls.Add( control );
			control.Visible = true;

			this.Size = this.GetRequiredSize();
		}

		// Shows the toolbar in a dock area of its own inside the popup.
		internal void HostToolbar( UltraToolbar toolbar )
		{
			if ( toolbar == null )
				return;

			if ( this.hostedDockArea == null )
			{
				this.hostedDockArea = new UltraToolbarsDockArea();
				this.hostedDockArea.Initialize( DockedPosition.Floating );
				this.hostedDockArea.ToolbarsManager = this.menuAgent.ToolbarsManager;
				this.Controls.Add( this.hostedDockArea );
			}
			else
				this.hostedDockArea.RemoveToolbar( toolbar );

			this.hostedDockArea.AddToolbar( toolbar, 0, 0 );
			this.hostedDockArea.RefreshDockAreaSize();

			int border = this.BorderThickness;
			this.hostedDockArea.Location = new Point( border, border );
			this.Size = this.GetRequiredSize();
		}

		internal void ReleaseHostedControl()
		{
			Control control = this.hostedControl;
			this.hostedControl = null;

			if ( control == null || control.IsDisposed || control.Parent != this )
				return;

			this.Controls.Remove( control );

			if ( this.hostedControlOldParent != null && !this.hostedControlOldParent.IsDisposed )
				this.hostedControlOldParent.Controls.Add( control );
			else
				control.Visible = false;
		}

		#endregion Content

		#region Show and hide

		internal void ShowPopup( Control owningControl, Rectangle screenBounds, Rectangle exclusionRect )
		{
			this.owningControl = owningControl;
			this.exclusionRect = exclusionRect;

			if ( this.hostForm == null || this.hostForm.IsDisposed )
			{
				this.hostForm = new PopupHostForm( this );
				this.Dock = DockStyle.Fill;
				this.hostForm.Controls.Add( this );
			}

			Form ownerForm = owningControl != null && !owningControl.IsDisposed ? owningControl.FindForm() : null;

			if ( ownerForm is PopupHostForm )
				ownerForm = ( (PopupHostForm)ownerForm ).RootOwner;

			if ( ownerForm != null && this.hostForm.Owner != ownerForm )
			{
				this.hostForm.Owner = ownerForm;

				// Windows destroys owned windows with their owner; Mono leaves them on screen.
				ownerForm.Disposed += new EventHandler( this.OnOwnerFormDisposed );
			}

			this.hostForm.TopMost = ownerForm == null || ownerForm.TopMost;
			this.hostForm.Bounds = screenBounds;
			this.Visible = true;

			if ( !this.hostForm.Visible )
				this.hostForm.Show();

			this.hostForm.Bounds = screenBounds;
			this.ControlElement.DirtyChildElements( true );
		}

		private void OnOwnerFormDisposed( object sender, EventArgs e )
		{
			( (Form)sender ).Disposed -= new EventHandler( this.OnOwnerFormDisposed );

			if ( this.hostForm != null && !this.hostForm.IsDisposed && ( this.hostForm.Owner == null || this.hostForm.Owner == sender ) )
				this.hostForm.Dispose();
		}

		internal void HidePopup()
		{
			if ( this.hostForm != null && !this.hostForm.IsDisposed && this.hostForm.Visible )
			{
				// Mono gives a shown popup window the keyboard focus; it goes back to the owner form.
				bool hadFocus = this.hostForm.ContainsFocus;
				this.hostForm.Hide();

				if ( hadFocus && this.hostForm.Owner != null )
					this.hostForm.Owner.Focus();
			}
		}

		internal void SetScreenBounds( Rectangle screenBounds )
		{
			if ( this.hostForm != null && !this.hostForm.IsDisposed )
				this.hostForm.Bounds = screenBounds;
			else
				this.Size = screenBounds.Size;

			if ( this.controlElement != null )
				this.controlElement.DirtyChildElements( true );
		}

		// Grows the shown popup to its drop down rect in a few timer steps: downwards for Slide, both ways for Unfold.
		internal void Animate( MenuAnimationStyle style )
		{
			const int steps = 4;
			int step = 0;
			Timer timer = new Timer();
			EventHandler grow = delegate
			{
				if ( this.menuAgent.PopupControl != this )
				{
					timer.Dispose();
					return;
				}

				if ( ++step >= steps )
					timer.Dispose();

				Rectangle bounds = this.menuAgent.DropDownRect;
				bounds.Height = Math.Max( 1, bounds.Height * step / steps );

				if ( style == MenuAnimationStyle.Unfold )
					bounds.Width = Math.Max( 1, bounds.Width * step / steps );

				this.SetScreenBounds( bounds );
			};

			timer.Interval = 15;
			timer.Tick += grow;
			grow( timer, EventArgs.Empty );
			timer.Start();
		}

		// Disposes the popup once the current message (e.g. the click that closed it) has been handled.
		internal void DisposeLater()
		{
			this.ReleaseHostedControl();

			PopupHostForm form = this.hostForm;

			if ( form != null && !form.IsDisposed && form.IsHandleCreated )
			{
				try
				{
					form.BeginInvoke( new MethodInvoker( this.Dispose ) );
					return;
				}
				catch ( InvalidOperationException )
				{
				}
			}

			this.Dispose();
		}

		internal void CloseFromManager()
		{
			this.menuAgent.CloseDropDown( false );
		}

		#endregion Show and hide

		#region Placement

		internal static Rectangle CalculateBounds( Size size, Point point, Rectangle exclusionRect, DropDownPosition position, bool alignRight )
		{
			Rectangle screen = Screen.FromPoint( point ).WorkingArea;
			Rectangle excl = exclusionRect.IsEmpty ? new Rectangle( point, new Size( 1, 1 ) ) : exclusionRect;
			Rectangle bounds = new Rectangle( Point.Empty, size );

			switch ( position )
			{
				case DropDownPosition.RightBottom:
				case DropDownPosition.LowerRight:
				case DropDownPosition.SubMenu:
				case DropDownPosition.OnRightHandSide:
				case DropDownPosition.BelowRight:
					// beside the exclusion rectangle, to the right when it fits
					bounds.X = alignRight ? excl.Left - size.Width : Math.Max( point.X, excl.Right );
					bounds.Y = point.Y;

					if ( bounds.Right > screen.Right || bounds.X < screen.Left )
						bounds.X = bounds.Right > screen.Right ? excl.Left - size.Width : excl.Right;

					if ( bounds.Bottom > screen.Bottom )
						bounds.Y = Math.Max( screen.Top, screen.Bottom - size.Height );
					break;

				default:
					// under the exclusion rectangle (or the point), above it when it does not fit
					bounds.X = alignRight ? point.X - size.Width : point.X;
					bounds.Y = Math.Max( point.Y, excl.Bottom );

					if ( bounds.Bottom > screen.Bottom && excl.Top - size.Height >= screen.Top )
						bounds.Y = excl.Top - size.Height;
					break;
			}

			return KeepOnScreen( bounds );
		}

		internal static Rectangle KeepOnScreen( Rectangle bounds )
		{
			Rectangle screen = Screen.FromRectangle( bounds ).WorkingArea;

			if ( bounds.Width > screen.Width )
				bounds.Width = screen.Width;

			if ( bounds.Height > screen.Height )
				bounds.Height = screen.Height;

			if ( bounds.Right > screen.Right )
				bounds.X = screen.Right - bounds.Width;

			if ( bounds.Bottom > screen.Bottom )
				bounds.Y = screen.Bottom - bounds.Height;

			if ( bounds.X < screen.Left )
				bounds.X = screen.Left;

			if ( bounds.Y < screen.Top )
				bounds.Y = screen.Top;

			return bounds;
		}

		#endregion Placement

		#region Overrides

		/// <summary>
		/// Draws the popup's main element.
		/// </summary>
		protected override void OnPaint( PaintEventArgs e )
		{
			ControlUIElementBase element = this.ControlElement;

			if ( element != null )
				element.Draw( e.Graphics, e.ClipRectangle );
		}

		/// <summary>
		/// Gives the hosted control back, stops watching the owner form, and disposes the hosted dock area and the host window.
		/// </summary>
		protected override void Dispose( bool disposing )
		{
			if ( disposing )
			{
				this.ReleaseHostedControl();

				if ( this.hostedDockArea != null )
				{
					UltraToolbarsDockArea dockArea = this.hostedDockArea;
					this.hostedDockArea = null;
					dockArea.ToolbarsManager = null;
					dockArea.Dispose();
				}

				PopupHostForm form = this.hostForm;
				this.hostForm = null;

				if ( form != null && !form.IsDisposed )
				{
					if ( form.Owner != null )
						form.Owner.Disposed -= new EventHandler( this.OnOwnerFormDisposed );

					form.Controls.Remove( this );
					form.Dispose();
				}
			}

			base.Dispose( disposing );
		}

		#endregion Overrides

		#region PopupHostForm

		// The borderless top-level window a popup is shown in; it does not take the activation.
		internal class PopupHostForm : Form
		{
			private PopupControlBase popup;

			internal PopupHostForm( PopupControlBase popup )
			{
				this.popup = popup;
				this.FormBorderStyle = FormBorderStyle.None;
				this.ShowInTaskbar = false;
				this.StartPosition = FormStartPosition.Manual;
				this.ControlBox = false;
				this.MinimizeBox = false;
				this.MaximizeBox = false;
				this.Text = string.Empty;
				this.MinimumSize = new Size( 1, 1 );
			}

			internal PopupControlBase Popup
			{
				get { return this.popup; }
			}

			internal Form RootOwner
			{
				get
				{
					Form form = this;

					while ( form is PopupHostForm && form.Owner != null )
						form = form.Owner;

					return form;
				}
			}

			/// <summary>
			/// True: showing the window does not activate it.
			/// </summary>
			protected override bool ShowWithoutActivation
			{
				get { return true; }
			}

			/// <summary>
			/// The creation parameters of a popup tool window that does not take the activation.
			/// </summary>
			protected override CreateParams CreateParams
			{
				get
				{
					CreateParams cp = base.CreateParams;
					cp.Style = unchecked( (int)0x80000000 );	// WS_POPUP
					cp.ExStyle |= 0x00000080 | 0x08000000;	// WS_EX_TOOLWINDOW | WS_EX_NOACTIVATE
					return cp;
				}
			}
		}

		#endregion PopupHostForm
	}

	#endregion PopupControlBase

	#region QuickCustomizePopupControl

	/// <summary>
	/// The popup of a quick customize button: the tools bumped off the toolbar above the add or remove buttons item.
	/// </summary>
	internal class QuickCustomizePopupControl : PopupControlBase
	{
		internal QuickCustomizePopupControl( QuickCustomizeAgent menuAgent ) : base( menuAgent )
		{
		}

		internal QuickCustomizePopupControlUIElement UIElement
		{
			get { return this.ControlElement as QuickCustomizePopupControlUIElement; }
		}

		/// <summary>
		/// Creates a quick customize popup element.
		/// </summary>
		protected override ControlUIElementBase CreateControlElement()
		{
			return new QuickCustomizePopupControlUIElement( this );
		}

		internal override Size GetRequiredSize()
		{
			Size menuSize = this.MenuAgent.CalculateRequiredDropDownSize();

			if ( this.HostedDockArea == null || this.HostedDockArea.IsDisposed )
				return menuSize;

			int border = 2 * this.BorderThickness;
			int menuHeight = this.MenuAgent.MenuItems.Count > 0 ? menuSize.Height - border : 0;

			return new Size( Math.Max( menuSize.Width, this.HostedDockArea.Width + border ), this.HostedDockArea.Height + menuHeight + border );
		}

		// The area below the bumped tools where the menu items go.
		internal Rectangle MenuItemsRect
		{
			get
			{
				int border = this.BorderThickness;
				Rectangle rect = new Rectangle( border, border, Math.Max( 0, this.ClientSize.Width - 2 * border ), Math.Max( 0, this.ClientSize.Height - 2 * border ) );

				if ( this.HostedDockArea != null && !this.HostedDockArea.IsDisposed )
				{
					rect.Y += this.HostedDockArea.Height;
					rect.Height = Math.Max( 0, rect.Height - this.HostedDockArea.Height );
				}

				return rect;
			}
		}
	}

	#endregion QuickCustomizePopupControl

	#region AddRemoveButtonsPopupControl

	/// <summary>
	/// The popup of the add or remove buttons menu.
	/// </summary>
	internal class AddRemoveButtonsPopupControl : PopupControlBase
	{
		internal AddRemoveButtonsPopupControl( AddRemoveButtonsAgent menuAgent ) : base( menuAgent )
		{
		}
	}

	#endregion AddRemoveButtonsPopupControl
}

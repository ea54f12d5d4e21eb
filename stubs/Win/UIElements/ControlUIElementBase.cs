// Stand-in for the outside base library: the root element that ties an element tree to a control. Written from src/'s calls only.
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;

namespace Infragistics.Win
{
	/// <summary>
	/// The top element of a control: covers its client area, is drawn by the control's OnPaint (via Draw) and routes the control's mouse events to the elements.
	/// </summary>
	public class ControlUIElementBase : UIElement
	{
		private Control control;
		private UIElement captureElement;
		private UIElement mouseDownElement;
		private bool clickPending;
		private List<UIElement> mouseOverChain = new List<UIElement>();
		private UIElement hoverElement;
		private Timer hoverTimer;

		/// <summary>
		/// Creates the element of the control and hooks the control's mouse, resize and dispose events.
		/// </summary>
		public ControlUIElementBase( Control control ) : base( null )
		{
			this.control = control;
			this.PrimaryContext = control;
			this.Rect = control.ClientRectangle;
			control.MouseDown += new MouseEventHandler( this.OnControlMouseDown );
			control.MouseUp += new MouseEventHandler( this.OnControlMouseUp );
			control.MouseMove += new MouseEventHandler( this.OnControlMouseMove );
			control.MouseLeave += new EventHandler( this.OnControlMouseLeave );
			control.Resize += new EventHandler( this.OnControlResize );
			control.Disposed += new EventHandler( this.OnControlDisposed );
		}

		/// <summary>
		/// The control the element tree is drawn on.
		/// </summary>
		public override Control Control
		{
			get { return this.control; }
		}

		/// <summary>
		/// The component whose MouseEnterElement and MouseLeaveElement the mouse raises over the tree; none by default.
		/// </summary>
		protected virtual UltraComponentControlManagerBase Component
		{
			get { return null; }
		}

		/// <summary>
		/// Draws the element tree; the control calls this from OnPaint with e.Graphics and e.ClipRectangle.
		/// </summary>
		public void Draw( Graphics graphics, Rectangle invalidRect )
		{
			this.DrawElement( graphics, invalidRect );
		}

		#region Mouse routing

		private void OnControlMouseDown( object sender, MouseEventArgs e )
		{
			UIElement element = this.ElementFromPoint( e.Location );
			this.UpdateMouseOver( element );
			this.StopHover();
			this.captureElement = null;
			this.mouseDownElement = null;
			this.clickPending = false;
			if ( element == null || !element.Enabled )
				return;

			UIElement capture = null;
			bool handled = element.FireMouseDown( e, ref capture );
			if ( e.Clicks > 1 && !handled && !element.Disposed )
				element.FireDoubleClick( e.Location );

			this.captureElement = capture != null ? capture : ( handled ? null : element );
			this.mouseDownElement = element;
			this.clickPending = !handled && e.Button == MouseButtons.Left && e.Clicks == 1;
		}

		private void OnControlMouseUp( object sender, MouseEventArgs e )
		{
			UIElement target = this.captureElement;
			UIElement downElement = this.mouseDownElement;
			bool click = this.clickPending;
			this.captureElement = null;
			this.mouseDownElement = null;
			this.clickPending = false;

			if ( target == null || target.Disposed )
			{
				target = this.ElementFromPoint( e.Location );
				if ( target != null && !target.Enabled )
					target = null;
			}
			if ( target != null )
				target.FireMouseUp( e );

			if ( click && e.Button == MouseButtons.Left && downElement != null && !downElement.Disposed &&
				downElement.Enabled && downElement.Rect.Contains( e.Location ) )
				downElement.FireClick();

			if ( !this.Disposed )
				this.UpdateMouseOver( this.ElementFromPoint( e.Location ) );
		}

		private void OnControlMouseMove( object sender, MouseEventArgs e )
		{
			UIElement element = this.ElementFromPoint( e.Location );
			this.UpdateMouseOver( element );

			if ( e.Button == MouseButtons.None )
				this.captureElement = null;
			if ( this.captureElement != null && !this.captureElement.Disposed )
				this.captureElement.FireMouseMove( e );
			else if ( element != null )
				element.FireMouseMove( e );

			if ( element != this.hoverElement )
			{
				this.StopHover();
				this.hoverElement = element;
				if ( element != null && e.Button == MouseButtons.None )
				{
					if ( this.hoverTimer == null )
					{
						this.hoverTimer = new Timer();
						this.hoverTimer.Interval = SystemInformation.MouseHoverTime;
						this.hoverTimer.Tick += new EventHandler( this.OnHoverTimerTick );
					}
					this.hoverTimer.Start();
				}
			}
		}

		private void OnControlMouseLeave( object sender, EventArgs e )
		{
			this.StopHover();
			this.hoverElement = null;
			this.UpdateMouseOver( null );
		}

		private void OnHoverTimerTick( object sender, EventArgs e )
		{
			this.StopHover();
			UIElement element = this.hoverElement;
			if ( element != null && !element.Disposed && element.IsMouseOver )
				element.FireMouseHover();
		}

		private void StopHover()
		{
			if ( this.hoverTimer != null )
				this.hoverTimer.Stop();
		}

		private void UpdateMouseOver( UIElement deepest )
		{
			List<UIElement> newChain = new List<UIElement>();
			for ( UIElement element = deepest; element != null; element = element.Parent )
				newChain.Add( element );

			List<UIElement> oldChain = this.mouseOverChain;
			this.mouseOverChain = newChain;
			UltraComponentControlManagerBase component = this.Component;

			for ( int i = 0; i < oldChain.Count; i++ )
			{
				if ( !newChain.Contains( oldChain[i] ) )
				{
					oldChain[i].FireMouseLeave();
					if ( component != null )
						component.FireMouseLeaveElement( oldChain[i] );
				}
			}
			for ( int i = newChain.Count - 1; i >= 0; i-- )
			{
				if ( !oldChain.Contains( newChain[i] ) )
				{
					newChain[i].FireMouseEnter();
					if ( component != null )
						component.FireMouseEnterElement( newChain[i] );
				}
			}
		}

		#endregion Mouse routing

		private void OnControlResize( object sender, EventArgs e )
		{
			this.Rect = this.control.ClientRectangle;
			this.Invalidate();
		}

		private void OnControlDisposed( object sender, EventArgs e )
		{
			this.control.MouseDown -= new MouseEventHandler( this.OnControlMouseDown );
			this.control.MouseUp -= new MouseEventHandler( this.OnControlMouseUp );
			this.control.MouseMove -= new MouseEventHandler( this.OnControlMouseMove );
			this.control.MouseLeave -= new EventHandler( this.OnControlMouseLeave );
			this.control.Resize -= new EventHandler( this.OnControlResize );
			this.control.Disposed -= new EventHandler( this.OnControlDisposed );
			if ( this.hoverTimer != null )
			{
				this.hoverTimer.Dispose();
				this.hoverTimer = null;
			}
			this.captureElement = null;
			this.mouseDownElement = null;
			this.hoverElement = null;
			this.mouseOverChain.Clear();
			this.DisposeElement();
		}
	}
}

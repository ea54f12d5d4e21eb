// Stand-in for the outside base library: base component of control managers and its property-change event. Written from src/'s calls only.
using System;
using System.ComponentModel;
using System.ComponentModel.Design;
using Infragistics.Shared;

namespace Infragistics.Win
{
	/// <summary>
	/// Property ids of the manager base itself.
	/// </summary>
	public enum UltraControlPropIds
	{
		/// <summary>
		/// The Enabled property.
		/// </summary>
		Enabled,

		/// <summary>
		/// The Visible property.
		/// </summary>
		Visible
	}

	/// <summary>
	/// Event data of a PropertyChanged event.
	/// </summary>
	public class PropertyChangedEventArgs : EventArgs
	{
		private PropChangeInfo changeInfo;

		/// <summary>
		/// Creates the event data for the change.
		/// </summary>
		public PropertyChangedEventArgs( PropChangeInfo changeInfo )
		{
			this.changeInfo = changeInfo;
		}

		/// <summary>
		/// The change, with the chain of sub-object changes that caused it.
		/// </summary>
		public PropChangeInfo ChangeInfo
		{
			get { return this.changeInfo; }
		}
	}

	/// <summary>
	/// Handles a PropertyChanged event.
	/// </summary>
	public delegate void PropertyChangedEventHandler( object sender, PropertyChangedEventArgs e );

	/// <summary>
	/// Base of components that manage UI on controls: enabled/visible state, batch updates and property-change notification.
	/// </summary>
	public abstract class UltraComponentControlManagerBase : Component
	{
		private static readonly object EVENT_PROPERTYCHANGED = new object();
		private static readonly object EVENT_MOUSEENTERELEMENT = new object();
		private static readonly object EVENT_MOUSELEAVEELEMENT = new object();

		private bool enabled = true;
		private bool visible = true;
		private int updateCount;

		/// <summary>
		/// Raised after a property of the component or of one of its sub-objects has changed.
		/// </summary>
		public event PropertyChangedEventHandler PropertyChanged
		{
			add { this.Events.AddHandler( EVENT_PROPERTYCHANGED, value ); }
			remove { this.Events.RemoveHandler( EVENT_PROPERTYCHANGED, value ); }
		}

		/// <summary>
		/// Raised when the mouse enters an element of the managed UI.
		/// </summary>
		public event EventHandler<UIElementEventArgs> MouseEnterElement
		{
			add { this.Events.AddHandler( EVENT_MOUSEENTERELEMENT, value ); }
			remove { this.Events.RemoveHandler( EVENT_MOUSEENTERELEMENT, value ); }
		}

		/// <summary>
		/// Raised when the mouse leaves an element of the managed UI.
		/// </summary>
		public event EventHandler<UIElementEventArgs> MouseLeaveElement
		{
			add { this.Events.AddHandler( EVENT_MOUSELEAVEELEMENT, value ); }
			remove { this.Events.RemoveHandler( EVENT_MOUSELEAVEELEMENT, value ); }
		}

		/// <summary>
		/// Whether the managed controls are enabled.
		/// </summary>
		[DefaultValue( true )]
		public bool Enabled
		{
			get { return this.enabled; }
			set
			{
				if ( this.enabled == value )
					return;

				this.enabled = value;
				this.ChangeControlsEnabledState();
				this.NotifyPropChange( UltraControlPropIds.Enabled );
			}
		}

		/// <summary>
		/// Whether the managed controls are visible.
		/// </summary>
		[DefaultValue( true )]
		public bool Visible
		{
			get { return this.visible; }
			set
			{
				if ( this.visible == value )
					return;

				this.visible = value;
				this.ChangeControlsVisibleState();
				this.NotifyPropChange( UltraControlPropIds.Visible );
			}
		}

		/// <summary>
		/// True between BeginUpdate and the matching EndUpdate.
		/// </summary>
		[Browsable( false )]
		public bool IsUpdating
		{
			get { return this.updateCount > 0; }
		}

		/// <summary>
		/// Suspends repainting of the managed controls until EndUpdate.
		/// </summary>
		public virtual void BeginUpdate()
		{
			this.updateCount++;
		}

		/// <summary>
		/// Resumes repainting; the last EndUpdate invalidates the managed controls.
		/// </summary>
		public virtual void EndUpdate()
		{
			if ( this.updateCount == 0 )
				return;

			this.updateCount--;

			if ( this.updateCount == 0 )
				this.InvalidateControls();
		}

		/// <summary>
		/// Applies the Enabled state to the managed controls.
		/// </summary>
		protected abstract void ChangeControlsEnabledState();

		/// <summary>
		/// Applies the Visible state to the managed controls.
		/// </summary>
		protected abstract void ChangeControlsVisibleState();

		/// <summary>
		/// Marks the elements of the managed controls as needing to be rebuilt.
		/// </summary>
		protected abstract void DirtyChildElements();

		/// <summary>
		/// Invalidates the managed controls.
		/// </summary>
		protected abstract void InvalidateControls();

		/// <summary>
		/// Raises PropertyChanged for the property id.
		/// </summary>
		protected void NotifyPropChange( object propId )
		{
			this.NotifyPropChange( propId, null );
		}

		/// <summary>
		/// Raises PropertyChanged for the property id, caused by the given sub-object change.
		/// </summary>
		protected void NotifyPropChange( object propId, PropChangeInfo trigger )
		{
			this.OnPropertyChanged( new PropertyChangedEventArgs( new PropChangeInfo( this, propId, trigger ) ) );
		}

		/// <summary>
		/// Raises the PropertyChanged event.
		/// </summary>
		protected virtual void OnPropertyChanged( PropertyChangedEventArgs e )
		{
			PropertyChangedEventHandler handler = this.Events[ EVENT_PROPERTYCHANGED ] as PropertyChangedEventHandler;

			if ( handler != null )
				handler( this, e );
		}

		/// <summary>
		/// Raises the MouseEnterElement event.
		/// </summary>
		protected virtual void OnMouseEnterElement( UIElementEventArgs e )
		{
			EventHandler<UIElementEventArgs> handler = this.Events[ EVENT_MOUSEENTERELEMENT ] as EventHandler<UIElementEventArgs>;

			if ( handler != null )
				handler( this, e );
		}

		/// <summary>
		/// Raises the MouseLeaveElement event.
		/// </summary>
		protected virtual void OnMouseLeaveElement( UIElementEventArgs e )
		{
			EventHandler<UIElementEventArgs> handler = this.Events[ EVENT_MOUSELEAVEELEMENT ] as EventHandler<UIElementEventArgs>;

			if ( handler != null )
				handler( this, e );
		}

		internal void FireMouseEnterElement( UIElement element )
		{
			this.OnMouseEnterElement( new UIElementEventArgs( element ) );
		}

		internal void FireMouseLeaveElement( UIElement element )
		{
			this.OnMouseLeaveElement( new UIElementEventArgs( element ) );
		}

		/// <summary>
		/// Tells the designer (if any) that the component has changed, so the change is persisted.
		/// </summary>
		protected void NotifyDesignEnvironmentOfChange()
		{
			IComponentChangeService changeService = this.GetService( typeof( IComponentChangeService ) ) as IComponentChangeService;

			if ( changeService != null )
				changeService.OnComponentChanged( this, null, null, null );
		}
	}
}

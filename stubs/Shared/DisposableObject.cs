// Stand-in for the outside base library: disposable object and enumerator bases. Written from src/'s calls only.
using System;
using System.Collections;
using System.ComponentModel;

namespace Infragistics.Shared
{
	/// <summary>
	/// Base for objects that are disposed once and report it.
	/// </summary>
	[Serializable]
	public abstract class DisposableObject : IDisposable
	{
		private bool disposed;

		/// <summary>
		/// Releases the object; OnDispose runs only on the first call.
		/// </summary>
		public void Dispose()
		{
			if ( this.disposed )
				return;

			this.disposed = true;
			this.OnDispose();
			GC.SuppressFinalize( this );
		}

		/// <summary>
		/// Called once when the object is disposed.
		/// </summary>
		protected virtual void OnDispose()
		{
		}

		/// <summary>
		/// Returns true once the object has been disposed.
		/// </summary>
		[Browsable( false )]
		[DesignerSerializationVisibility( DesignerSerializationVisibility.Hidden )]
		public bool Disposed
		{
			get { return this.disposed; }
		}

		/// <summary>
		/// Returns true if the type's assembly is signed with the same public key as this library.
		/// </summary>
		public static bool HasSamePublicKey( Type type )
		{
			if ( type == null )
				return false;

			byte[] ours = typeof( DisposableObject ).Assembly.GetName().GetPublicKey();
			byte[] theirs = type.Assembly.GetName().GetPublicKey();

			if ( ours == null || theirs == null || ours.Length == 0 || ours.Length != theirs.Length )
				return false;

			for ( int i = 0; i < ours.Length; i++ )
			{
				if ( ours[i] != theirs[i] )
					return false;
			}

			return true;
		}
	}

	/// <summary>
	/// Enumerator over a snapshot of a collection, so the collection may change while it is enumerated.
	/// </summary>
	public abstract class DisposableObjectEnumeratorBase : IEnumerator, IDisposable
	{
		private object[] items;
		private int position = -1;

		/// <summary>
		/// Takes a snapshot of the items of the collection.
		/// </summary>
		protected DisposableObjectEnumeratorBase( ICollection collection )
		{
			this.items = new object[ collection == null ? 0 : collection.Count ];

			if ( collection != null )
				collection.CopyTo( this.items, 0 );
		}

		/// <summary>
		/// Advances to the next item; returns false past the end.
		/// </summary>
		public bool MoveNext()
		{
			if ( this.items == null )
				return false;

			if ( this.position < this.items.Length )
				this.position++;

			return this.position < this.items.Length;
		}

		/// <summary>
		/// Moves before the first item.
		/// </summary>
		public void Reset()
		{
			this.position = -1;
		}

		object IEnumerator.Current
		{
			get
			{
				if ( this.items == null || this.position < 0 || this.position >= this.items.Length )
					throw new InvalidOperationException();

				return this.items[ this.position ];
			}
		}

		/// <summary>
		/// Releases the snapshot.
		/// </summary>
		public void Dispose()
		{
			this.items = null;
		}
	}
}

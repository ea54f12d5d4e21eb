using System;
using System.Collections;

namespace Infragistics.Win.UltraWinToolbars
{
	/// <summary>
	/// Identifies a tool type; one shared instance per type, so ids compare by reference.
	/// </summary>
	public sealed class ToolTypeID
	{
		private static Hashtable idsByName = new Hashtable();
		private static int nextIndex = 0;

		private Type type;
		private int index;

		private ToolTypeID( Type type, int index )
		{
			this.type = type;
			this.index = index;
		}

		/// <summary>
		/// The order in which the type was first seen; used to sort tools with the same key.
		/// </summary>
		public int Index
		{
			get { return this.index; }
		}

		/// <summary>
		/// The full name of the tool type.
		/// </summary>
		public override string ToString()
		{
			return this.type.FullName;
		}

		/// <summary>
		/// Returns the id of the tool type.
		/// </summary>
		public static ToolTypeID GetToolTypeIDFromType( Type type )
		{
			if ( type == null )
				return null;

			lock ( idsByName )
			{
				ToolTypeID id = (ToolTypeID)idsByName[ type.FullName ];
				if ( id == null )
				{
					id = new ToolTypeID( type, nextIndex++ );
					idsByName[ type.FullName ] = id;
				}

				return id;
			}
		}

		/// <summary>
		/// Returns the id of the tool type with the full name (as ToString gives it), or null if no such type is found.
		/// </summary>
		public static ToolTypeID GetToolTypeIDFromString( string typeName )
		{
			if ( typeName == null || typeName.Length == 0 )
				return null;

			lock ( idsByName )
			{
				ToolTypeID id = (ToolTypeID)idsByName[ typeName ];
				if ( id != null )
					return id;
			}

			Type type = typeof( ToolTypeID ).Assembly.GetType( typeName, false );
			if ( type == null )
			{
				foreach ( System.Reflection.Assembly assembly in AppDomain.CurrentDomain.GetAssemblies() )
				{
					type = assembly.GetType( typeName, false );
					if ( type != null )
						break;
				}
			}

			return GetToolTypeIDFromType( type );
		}
	}
}

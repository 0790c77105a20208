using System;
using System.Reflection;

namespace Infragistics.Win.UltraWinSchedule.Serialization
{
	/// <summary>
	/// Summary description for Binder.
	/// </summary>
	public class Binder : Infragistics.Win.Serialization.Binder
	{
		// We want to deserialize from the current version.
		//
		
		#region BindToType

		/// <summary>
		/// Resolves the type to deserialize.
		/// </summary>
		/// <param name="assemblyName">AssemblyName as it is specified in the XML. This is what the Assembly.FullName returns.</param>
		/// <param name="typeName">Type name which includes the namespace and the class name.</param>
		/// <returns>The type to deserialize.</returns>
		public override System.Type BindToType( string assemblyName, string typeName )
		{
			// The schema is serialized using Type.FullName which calls ToString.
			// The AssemblyName is the same because Assembly.FullName returns the
			// result of calling ToString on this instance.
			//
			
			if ( "Infragistics.Win.UltraWinSchedule" != assemblyName )
				return base.BindToType( assemblyName, typeName );
			
			Type type = null;
			
			try
			{
				// The name is rebound to the full name of the loaded scheduling assembly, so saved
				// data resolves against the current version.
				assemblyName = typeof(UltraCalendarInfo).Assembly.FullName;
			}
			catch
			{
				// If the assembly's name cannot be read, a ".v2" suffix is tried instead.
				assemblyName = assemblyName + ".v2";
			}

			type = Type.GetType( string.Format( "{0}, {1}", typeName, assemblyName ) );
			
			// If the type is not found, resolution falls back to the base binder using the
			// rewritten assembly name.
			return null == type ? base.BindToType( assemblyName, typeName ) : type;            
		}
		
		#endregion // BindToType
	}
}

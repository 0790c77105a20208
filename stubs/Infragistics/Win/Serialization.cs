// Stand-in for the component library's serialization binder (Infragistics.Win.Serialization.Binder): resolves
// a serialized type by its assembly and type names.
using System;

namespace Infragistics.Win.Serialization
{
	public class Binder : System.Runtime.Serialization.SerializationBinder
	{
		public override Type BindToType(string assemblyName, string typeName)
		{
			return Type.GetType(typeName + ", " + assemblyName);
		}
	}
}

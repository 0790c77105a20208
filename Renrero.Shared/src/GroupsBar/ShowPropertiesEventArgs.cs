/*
 * Wraps the object whose properties are to be shown; it is read-only after construction.
 */
using System;

namespace Renrero.Shared.GroupsBar
{
	public class ShowPropertiesEventArgs
	{
		private object o;

		public object Object
		{
			get { return o; }
		}

		public ShowPropertiesEventArgs(object _object)
		{
			o = _object;
		}
	}
}

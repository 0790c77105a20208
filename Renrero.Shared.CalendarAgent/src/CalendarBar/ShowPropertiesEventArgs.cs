using System;

namespace Renrero.Shared.CalendarAgent.CalendarBar
{
	/// <summary>
	/// Summary description for ShowPropertiesEventArgs.
	/// </summary>
	public class ShowPropertiesEventArgs
	{
		private Object o;
		
		// Properties
		public Object Object
		{
			// The payload is untyped; CalendarItem puts an ICCalendar in it.
			get {return this.o;}
		}
		
		// Constructor
		public ShowPropertiesEventArgs(Object _object)
		{
			o = _object;
		}
	}
}

/*
 * Carries one SynchroniseRequired.Types value, set once in the constructor and read through Type.
 */
using System;


namespace Renrero.Synchronize
{
	public class SynchroniseChangedEventArgs
	{
		SynchroniseRequired.Types type;
		public SynchroniseRequired.Types Type
		{
			get { return type;}
		}

		public SynchroniseChangedEventArgs(SynchroniseRequired.Types _type)
		{
			type = _type;
		}	
	}
}

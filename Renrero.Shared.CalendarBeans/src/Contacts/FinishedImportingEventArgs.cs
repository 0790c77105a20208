/*
 * Carries the importer that has finished back to the FinishedImportingDelegate callback handed to
 * BeginImport.
 */
using System;

namespace Renrero.Shared.CalendarBeans.Contacts
{
	public class FinishedImportingEventArgs : EventArgs
	{
		private Importer importer;

		public Importer Importer
		{
			get
			{
				return importer;
			}
		}

		public FinishedImportingEventArgs( Importer _importer ) 
		{
			importer = _importer;
		}
	}
}

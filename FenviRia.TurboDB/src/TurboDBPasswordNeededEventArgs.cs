namespace FenviRia.TurboDB
{
	using System;

	/// <summary>
	/// Provides data for the <see cref="FenviRia.TurboDB.TurboDBPasswordNeededEventHandler"/> event. 
	/// </summary>
	/// <remarks>
	/// Datenbankklasse für das Ereignis <see cref="FenviRia.TurboDB.TurboDBPasswordNeededEventHandler"/>
	/// </remarks>
	public sealed class TurboDBPasswordNeededEventArgs : EventArgs
	{
		///<summary>
		/// Public field holding the name of the table to be opened.
		///</summary>
		///<remarks>Öffentliches Feld mit dem Namen der aktuell zu öffnenden Tabelle.</remarks>
		public  String TableName;

		///<summary>
		/// Public field holding the password to decode the table.
		///</summary>
		///<remarks>Öffentliches Feld mit dem Passwort zur Dekodierung der Tabelle.</remarks>
		public String Password;

		///<summary>
		/// Public field holding a cryptologic key to decode the table.
		///</summary>
		///<remarks>Öffentliches Feld mit einem Schlüssel zur Dekodierung der Tabelle.</remarks>
		public int Key;

		///<summary>
		/// Public field the event handler sets to indicate whether opening the table should be retried.
		///</summary>
		///<remarks>Öffentliches Feld, mit dem der Ereignisbehandler angibt, ob das Öffnen der Tabelle neu versucht werden soll.</remarks>
		public bool Retry;

		///<summary>
		/// Instantiates an object of class <see cref="TurboDBPasswordNeededEventArgs"/>.
		///</summary>
		public TurboDBPasswordNeededEventArgs(string tableName)
		{
			this.TableName = tableName;
			this.Password = "";
			this.Key = 0;
			this.Retry = false;

		} //end Constructor TurboDBPasswordNeededEventArgs

	} //end class TurboDBPasswordNeededEventArgs

}

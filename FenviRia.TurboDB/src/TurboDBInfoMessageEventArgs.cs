namespace FenviRia.TurboDB
{
	using System;


	/// <summary>
	/// Provides data for the <see cref="FenviRia.TurboDB.TurboDBInfoMessageEventHandler"/> event. 
	/// </summary>
	/// <remarks>
	/// Datenübergabe für des <see cref="FenviRia.TurboDB.TurboDBInfoMessageEventHandler"/>-Ereignis
	/// </remarks>
	public sealed class TurboDBInfoMessageEventArgs : EventArgs
	{
		///<summary>
		/// Public field holding the number of the error occured.
		///</summary>
		///<remarks>Öffentliches Feld mit der Nummer des aufgetretenen Fehlers.</remarks>
		public short ErrorCode;

		///<summary>
		/// Public field holding a human-readble message describing the error.
		///</summary>
		///<remarks>Öffentliches Feld mit der Fehlerbeschreibung</remarks>
		public string ErrorMessage;


		///<summary>
		/// Public field holding the number of the reason of the error occured.
		///</summary>
		///<remarks>Öffentliches Feld mit der Nummer des Grundes des aufgetretenen Fehlers.</remarks>
		public short ReasonCode;
		
		///<summary>
		/// Public field holding a human-readble message describing the reason of the error occured.
		///</summary>
		///<remarks>Öffentliches Feld mit der Fehlerbeschreibung</remarks>
		public string ReasonMessage;

		///<summary>
		/// Instantiates an object from class <see cref="TurboDBInfoMessageEventArgs"/>.
		///</summary>
		public TurboDBInfoMessageEventArgs(short errorCode, string errorMessage, short reasonCode, string reasonMessage )
		{
			// The fields are public and can be changed by event handlers.
			this.ErrorCode = errorCode;
			this.ErrorMessage = errorMessage;
			this.ReasonCode = reasonCode;
			this.ReasonMessage = reasonMessage;

		} //end Constructor

	} //end class TurboDBInfoMessageEventArgs

}

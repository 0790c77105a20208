using System.Data;
using System.Collections;
using System.ComponentModel;

namespace FenviRia.TurboDB
{
	/// <summary>
	/// TurboDBDataReader provides read only, forward only access to a result set.
	/// </summary>
	/// <remarks>
	/// Once the reader has been closed, accessing it will lead to undetermined events!
	/// </remarks>
	[LicenseProvider(typeof(TurboDBLicenseProvider))]
	public sealed class TurboDBDataReader : TurboDBCursor, IDataReader, IEnumerable
	{
		/// <summary>
		/// Opens over a handle from a command; the reader owns the handle and deletes it on Close.
		/// </summary>
		public TurboDBDataReader(TurboDBConnection connection, short aTableHdl, int recordsAffected, CommandBehavior commandBehavior)
		{
			Open(connection, aTableHdl, recordsAffected, commandBehavior);
		}

		#region IEnumerable Members

		public IEnumerator GetEnumerator()
		{
			return new TurboDBCursorEnumerator(this);
		}

		#endregion
	}
}

/*
 * Subtype of TurboDBException with only a parameterless constructor, so its ErrorCode is 0.
 */
namespace FenviRia.TurboDB
{
	public class TurboDBSQLError : TurboDBException
	{
		public TurboDBSQLError()
		{
		}
	}
}

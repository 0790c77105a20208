namespace Infragistics.Win.UltraWinEditors
{
	/// <summary>
	/// Numeric type list.
	/// </summary>
	public enum NumericType
	{
        /// <summary>
        /// Integer.
        /// </summary>
		Integer							= 0,

        /// <summary>
        /// Double.
        /// </summary>
		Double							= 1
	}
}

using Infragistics.Win;

namespace Infragistics.Win.UltraWinEditors
{
	#region COLORVALUE ENUM
	//**********************************
	//    COLORVALUE ENUM
	//**********************************

	/// <summary>
	/// Identifies the value of the color.
	/// </summary>
	public enum ColorValue 
	{
		/// <summary>
		/// RGB color value.
		/// </summary>
		RGB,
		/// <summary>
		/// Win32 color value.
		/// </summary>
		Win32,
		/// <summary>
		/// OLE color value.
		/// </summary>
		Ole
	}

	#endregion





}

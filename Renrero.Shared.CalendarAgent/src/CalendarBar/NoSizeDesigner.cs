using System.Windows.Forms.Design;
using System.Windows.Forms;

namespace Renrero.Shared.CalendarAgent.CalendarBar
{
	/// <summary>
	/// Summary description for NoSizeDesigner.
	/// </summary>
	public class NoSizeDesigner : ControlDesigner
	{
		/// <summary>
		/// Used on controls that must keep the size of their bitmaps.
		/// </summary>
		public NoSizeDesigner() : base()
		{
		}

		/// <summary>
		/// No properties are added or filtered here, neither before nor after.
		/// </summary>
		protected override void PostFilterProperties(System.Collections.IDictionary Properties)
		{
			//Dont call the parent Properties!
		}

		protected override void PreFilterProperties(System.Collections.IDictionary properties)
		{
		}
	}
}

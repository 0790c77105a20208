/*
 * The property filter overrides skip the base calls, so ControlDesigner's property filtering is
 * not applied at design time.
 */
using System.Windows.Forms;
using System.Windows.Forms.Design;


namespace Renrero.Shared.GroupsBar
{
	public class NoSizeDesigner : ControlDesigner
	{
		public NoSizeDesigner()
		{
		}


		protected override void PostFilterProperties(System.Collections.IDictionary Properties)
		{			
		}
		
		protected override void PreFilterProperties(System.Collections.IDictionary properties)
		{			
		}
	}
}

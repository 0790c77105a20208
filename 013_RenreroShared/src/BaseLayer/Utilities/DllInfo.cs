using System;


namespace Renrero.Shared.BaseLayer.Utilities
{
	public class DllInfo
	{
        private DllInfo() {}

        public static bool IsDllLoadable(string progID)
        {
            try
            {
                Type t = Type.GetTypeFromProgID(progID);
                return ((t != null));
            }
            catch( Exception )
            {
                return false;
            }
        }
    }
}

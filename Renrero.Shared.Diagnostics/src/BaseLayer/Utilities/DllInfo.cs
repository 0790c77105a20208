using System;
using Microsoft.Win32;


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
            catch( NotImplementedException )
            {
                // Mono has no COM activation and throws here; what GetTypeFromProgID looks up on Windows is
                // the class id that registering the library writes under the ProgID in HKEY_CLASSES_ROOT.
                using (RegistryKey clsid = Registry.ClassesRoot.OpenSubKey(progID + @"\CLSID"))
                    return clsid != null;
            }
            catch( Exception )
            {
                return false;
            }
        }
    }
}

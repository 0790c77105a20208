/*
 * Tells whether a COM ProgID is registered by asking the runtime for its type. A null type or any
 * exception means false, and nothing is created.
 */
namespace Renrero.Shared.Utilities
{
	using System;

	public class DllInfo
	{
		private DllInfo()
		{
		}

		public static bool IsDllLoadable(string progID)
		{
			try
			{

				Type objExt = Type.GetTypeFromProgID(progID);
				if(objExt == null)
				{
					return false;
				}
				return true;
			}
			catch (Exception)
			{
				return false;
			}
		}
	}

	public class DllInfoTest
	{
		public DllInfoTest()
		{
		}

		public void TestIsDllLoadable()
		{
			DllInfo.IsDllLoadable("PDStandard.PDAddressDbHHRecord");
		}
	
	}
}

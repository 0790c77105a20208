/*
 * Calls DllInfo.IsDllLoadable with one ProgID and discards the result, so it asserts nothing.
 */
using Renrero.Shared.BaseLayer.Utilities;

namespace Renrero.Shared.BaseLayer.Utilities
{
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

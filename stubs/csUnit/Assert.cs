// Stand-in for the csUnit test framework: only the member the first commit's csUnit tests call.
using System;

namespace csUnit
{
    public class Assert
    {
        public static void True(bool condition)
        {
            if (!condition)
                throw new Exception("Assert.True failed");
        }
    }
}

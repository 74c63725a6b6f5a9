/*
 * Exposes the native Sum export, imported by ordinal 1 from Sylatro.WinApi.dll, through the
 * instance method sum; the DLL must be loadable when sum is first called.
 */
using System.Runtime.InteropServices;

namespace Sylatro.BusinessLogic.ResourceAccess.WinApiAccess
{
    public class SylatroWinLibrary:ISylatroWinLibrary
    {
        [DllImport("Sylatro.WinApi.dll",EntryPoint = "#1",CharSet = CharSet.Unicode)]
        public static extern double Sum(double first, double second);
   
        public double sum(double first, double second)
        {
            return Sum(first, second);
        }
    }
}

/*
 * Declares a contract whose one member, sum, maps two doubles to a double.
 */
namespace Sylatro.BusinessLogic.ResourceAccess.WinApiAccess
{
    public interface ISylatroWinLibrary
    {
        double sum(double first, double second);
    }
}

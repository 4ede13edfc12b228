/*
 * Declares an internal class with no state whose parameterless constructor does nothing.
 */
namespace JalreTia.Operations
{
    class WhProGeneralOperation
    {
        public WhProGeneralOperation()
        {
        }
    }
}

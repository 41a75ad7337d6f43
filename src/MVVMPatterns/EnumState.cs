/*
 * Four states with explicit values 0 to 3, with Indeterminate as 0.
 */
namespace ObraTec.MVVMPatterns 
{
    public enum EnumState
    {
        Indeterminate = 0,
        Progress = 1,
        Success = 2,
        Error = 3
    }
}

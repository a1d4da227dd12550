/*
 * Outcome kinds a call can report; Unknown is the zero default.
 */
namespace TalneRia
{
    public enum CallResult
    {
        Unknown,
        Success,
        Retval,
        Fail,
        Message
    }
}

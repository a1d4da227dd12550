/*
 * Categories of a returned value; each nonzero member is a distinct power of two, 1 through 64.
 */
namespace TalneRia.Model
{
    public enum RetvalType
    {
        Uncategorized   = 0,
        Info            = 1,
        Success         = 2,
        Fail            = 4,
        Warning         = 8,
        Error           = 16,
        Empty           = 32,
        InternalError   = 64,
    }
}

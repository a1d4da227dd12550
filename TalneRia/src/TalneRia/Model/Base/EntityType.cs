/*
 * Entity kinds; each nonzero member is a distinct power of two.
 */
namespace TalneRia.Model.Base
{
    public enum EntityType
    {
        General = 0,
        User    = 1,
        Ad      = 2,
        Deal    = 4,
        Job     = 8
    }
}

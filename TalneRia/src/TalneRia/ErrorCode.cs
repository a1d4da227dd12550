/*
 * Error codes; ERR_NOT_NOERR_DEFLT is zero, the enum's default value.
 */
namespace TalneRia
{
    public enum ErrorCode
    {
        ERR_COM_CNFDB_ALOHA = 1880100864,
        ERR_NOT_NOERR_DEFLT = 0
    }
}

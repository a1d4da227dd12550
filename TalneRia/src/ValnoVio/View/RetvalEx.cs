using TalneRia.Model;
using TalneRia.Model.Base;

namespace ValnoVio.View
{
    /// <summary>
    /// A reply that reports a failed request: a Retval that is not OK.
    /// </summary>
    public class RetvalEx
    {
        public RetvalType Type;
        public string Message;

        /// <summary>
        /// Null for any other reply, so callers read null as success.
        /// </summary>
        public static RetvalEx Create(ComModel reply)
        {
            var retval = reply as Retval;
            if (!reply.IsRetval() || retval.IsOk())
            {
                return null;
            }

            return new RetvalEx() { Type = (RetvalType)retval.Rettype, Message = retval.Message };
        }
    }
}

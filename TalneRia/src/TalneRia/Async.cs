/*
 * Packs the outcome of a call into an AsyncResult: a CallResult tag plus one payload. Every
 * factory goes through Create, which puts the payload in Result for Success, Message and Fail, and
 * in the Retval field for Retval.
 */
namespace TalneRia
{
    public class AsyncResult
    {
        public object Result;
        public CallResult CallResult;
        public TalneRia.Model.Retval Retval;

        public AsyncResult() { }

        public static AsyncResult ResSuccess(object o = null)
        {
            return Create(CallResult.Success, o);
        }

        public static AsyncResult ResRetval(TalneRia.Model.Retval retval)
        {
            return Create(CallResult.Retval, retval);
        }

        /// <summary>
        /// Create casts the argument to Model.Retval, so a ComModel that is not a Retval throws
        /// InvalidCastException here; null passes through.
        /// </summary>
        public static AsyncResult ResRetval(TalneRia.Model.Base.ComModel retval)
        {
            return Create(CallResult.Retval, retval);
        }

        public static AsyncResult ResFail(string error)
        {
            return Create(CallResult.Fail, error);
        }

        public static AsyncResult ResMsg(string msg)
        {
            return Create(CallResult.Message, msg);
        }

        /// <summary>
        /// A Retval result answers false to all three of these checks.
        /// </summary>
        public bool IsOk { get { return CallResult == CallResult.Success; } }
        public bool IsMessage { get { return CallResult == CallResult.Message; } }
        public bool IsFail { get { return CallResult == CallResult.Fail; } }

        /// <summary>
        /// Reads only the Retval field; for Message and Fail results the text sits in Result and is
        /// reached with GetResultAs&lt;string&gt;().
        /// </summary>
        public string GetMessage()
        {
            return Retval.Message;
        }

        /// <summary>
        /// A plain cast: a wrong T throws InvalidCastException, and a null Result with a value-type
        /// T throws NullReferenceException.
        /// </summary>
        public T GetResultAs<T>()
        {
            return (T)Result;
        }


        public static AsyncResult Create(CallResult cr, object o)
        {
            AsyncResult ar = new AsyncResult();
            ar.CallResult = cr;
            switch (cr)
            {
                case CallResult.Success: ar.Result = o; break;
                case CallResult.Retval: ar.Retval = (TalneRia.Model.Retval)o; break;
                case CallResult.Message: ar.Result = (string)o; break;
                case CallResult.Fail: ar.Result = (string)o; break;
            }
            return ar;
        }
    }

    public static class Async
    {
    }
}

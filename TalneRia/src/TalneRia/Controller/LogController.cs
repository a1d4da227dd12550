/*
 * Sends log lines to the remote module, choosing the action from the log level. A message too long
 * for one request is split into numbered chunks that share a short random tag. Log checks the
 * length after the level prefix has been added and hands long messages to LogLong. LogLong sends
 * the chunks one at a time, pausing between them.
 */
using TalneRia.Model;
using TalneRia.Model.Base;
using TalneRia.Ext;
using TalneRia.Utils;
using TalneRia.Controller.Base;
using System;
using System.Collections.Generic;
using System.Threading.Tasks;

namespace TalneRia.Controller
{
    public class LogController : Base.Controller
    {
        readonly int MAX_MSG_LEN = 4080;
        public LogController(string module) : base(module) { }

        public async Task<string> Test()
        {
            return await SendGet("test");
        }

        public async Task<ComModel> Log(Log.LogLevel ll, string message)
        {
            string lt = "";
            switch(ll)
            {
                case TalneRia.Log.LogLevel.Fatal: lt = "fatal"; message = "$FATAL: " + message; break;
                case TalneRia.Log.LogLevel.Error: lt = "error"; message = "!ERR: " + message; break;
                case TalneRia.Log.LogLevel.Fakup: lt = "fakup"; message = "FAKUP: " + message; break;
                default: lt = "debug"; break;
            }
            var guid = Guid.NewGuid().ToString().Substring(0, 8);
            // Leaves room for the 8-character tag, a space, a five-character counter such as 02/03
            // and another space. With MAX_MSG_LEN at 4080, each chunk of text is 4065 characters
            // and a full chunk line is exactly 4080.
            int cut_by = MAX_MSG_LEN - guid.Length - 7;
            if (cut_by < message.Length)
            {
                return await LogLong(lt, message, cut_by, guid);
            }
            var resp = await SendGet(lt, "msg", message);
            return ComModel.ParseResponseObject<LogModel>(resp);
        }

        async Task<Retval> LogLong(string f, string message, int cut_by, string guid)
        {
            List<string> messages = message.SplitByLength(cut_by);
            int cnt = 0;
            foreach(string aMsg in messages)
            {
                string chunk = $"{guid} {(cnt + 1).ToString("D2")}/{messages.Count.ToString("D2")} {aMsg}";
                var resp = ComModel.ParseResponseObject<LogModel>(await SendGet(f, "msg", chunk));
                // Stops at the first failed chunk and returns an error; chunks already sent are
                // not taken back.
                if (ComModel.IsRetval(resp)) return Retval.Create(RetvalType.Error, $"Chunking message failed, {resp}");

                await Task.Delay(1500);
                cnt++;
            }
            return Retval.Create(RetvalType.Success, "Chunked message sent");
        }
    }
}

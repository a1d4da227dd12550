using System;

namespace TalneRia.Config
{
    public static class MainConfig
    {
        /// <summary>
        /// The client's application id, sent with the version check.
        /// </summary>
        public static readonly AppId APPID = AppId.ValnoVio;

        /// <summary>
        /// Folder name under ApplicationData, e.g. for the local logs.
        /// </summary>
        public static readonly string APPNAME = Utils.Enum.GetDescription(APPID);

        /// <summary>
        /// Server address without a trailing slash. The environment variable TALNERIA_SERVER sets
        /// it; otherwise the server runs on this machine.
        /// </summary>
        public static readonly string SERVER_ADDRS = (Environment.GetEnvironmentVariable("TALNERIA_SERVER") ?? "http://127.0.0.1:5080").TrimEnd('/');

        /// <summary>
        /// Added to the registered user and company counts shown on the login window.
        /// </summary>
        public static readonly int USERCTN_BIAS = 0;
        public static readonly int COMPCTN_BIAS = 0;
    }
}

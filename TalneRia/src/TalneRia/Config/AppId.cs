using TalneRia.Utils;

namespace TalneRia.Config
{
    public enum AppId
    {
        /// <summary>
        /// The description of the second member differs from its name, TalneRiacz.
        /// </summary>
        [EnumDescription("ValnoVio")]
        ValnoVio = 1847283,

        [EnumDescription("TalneRia")]
        TalneRiacz = 5677349
    }
}

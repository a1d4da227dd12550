using System;

namespace TalneRia.Utils
{
    /// <summary>
    /// Text that Utils.Enum.GetDescription returns for an enum member, e.g. [EnumDescription("DBG")].
    /// </summary>
    [AttributeUsage(AttributeTargets.Field)]
    public class EnumDescriptionAttribute : Attribute
    {
        public string Description { get; }

        public EnumDescriptionAttribute(string description)
        {
            Description = description;
        }
    }
}

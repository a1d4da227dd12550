using System.Configuration;

namespace ValnoVio.Properties
{
    /// <summary>
    /// The user's settings, kept between starts.
    /// </summary>
    internal sealed class Settings : ApplicationSettingsBase
    {
        public static Settings Default { get; } = (Settings)Synchronized(new Settings());

        /// <summary>
        /// The e-mail of the last successful sign-in, which the login form fills in.
        /// </summary>
        [UserScopedSetting]
        [DefaultSettingValue("")]
        public string LoginEmail
        {
            get { return (string)this["LoginEmail"]; }
            set { this["LoginEmail"] = value; }
        }
    }
}

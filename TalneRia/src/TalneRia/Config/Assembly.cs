namespace TalneRia.Config
{
    /// <summary>
    /// Version of the running application, read from its entry assembly by Init.
    /// </summary>
    public class Assembly
    {
        public AssemblyInfo Info { get; private set; }

        public void Init()
        {
            var assembly = System.Reflection.Assembly.GetEntryAssembly() ?? System.Reflection.Assembly.GetExecutingAssembly();
            Info = new AssemblyInfo(assembly.GetName().Version);
        }

        public class AssemblyInfo
        {
            public System.Version Version { get; }

            /// <summary>
            /// The build number, which the version check compares with the server's release.
            /// </summary>
            public long Build { get { return Version.Build; } }

            public AssemblyInfo(System.Version version)
            {
                Version = version;
            }

            /// <summary>
            /// All four parts, e.g. "1.0.12.0".
            /// </summary>
            public string FullVersion()
            {
                return Version.ToString(4);
            }
        }
    }
}

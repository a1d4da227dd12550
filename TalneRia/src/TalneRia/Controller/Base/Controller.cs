using System.Collections.Generic;
using System.Threading.Tasks;

namespace TalneRia.Controller.Base
{
    /// <summary>
    /// Base of the controllers: each sends its calls to one server module.
    /// </summary>
    public abstract class Controller
    {
        protected readonly string Module;

        protected Controller(string module)
        {
            Module = module;
        }

        /// <summary>
        /// pars alternate names and values. Returns the reply text.
        /// </summary>
        protected async Task<string> SendGet(string function, params string[] pars)
        {
            return await Global.Datap.ServerGet(Module, function, pars);
        }

        /// <summary>
        /// Request arguments collected as name and value pairs.
        /// </summary>
        protected class Parameters
        {
            private readonly List<string> Pairs = new List<string>();

            public void Add(string name, object value)
            {
                Pairs.Add(name);
                Pairs.Add(value?.ToString());
            }

            public string[] ToArray()
            {
                return Pairs.ToArray();
            }
        }
    }
}

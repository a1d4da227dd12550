/*
 * Binds a controller to a module name; it adds no calls of its own.
 */
using TalneRia.Controller.Base;

namespace TalneRia.Controller
{
    public class PromoController : Base.Controller
    {
        public PromoController(string module) : base(module) { }
    }
}

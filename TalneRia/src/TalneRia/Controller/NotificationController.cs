/*
 * Binds a controller to a module name; it adds no calls of its own.
 */
using TalneRia.Controller.Base;

namespace TalneRia.Controller
{
    public class NotificationController : Base.Controller
    {
        public NotificationController(string module) : base(module) { }
    }
}

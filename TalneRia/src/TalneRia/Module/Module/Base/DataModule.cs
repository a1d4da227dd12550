/*
 * Base holding the DataProvider and ControlPanel, assigned by the constructor and not settable
 * from outside.
 */
namespace TalneRia.Module.Module.Base
{
    public class DataModule
    {
        public DataProvider Datap { get; private set; }
        public ControlPanel Ctrls { get; private set; }

        public DataModule(DataProvider datap, ControlPanel ctrl)
        {
            Datap = datap;
            Ctrls = ctrl;
        }
    }
}

/*
 * Helpers that deliberately raise errors to exercise the reporting chain. GeneralException and its
 * wrapper ErrorReport throw an exception whose inner message is the given text. LongExc throws one
 * with a long multi-paragraph message, and Fakup sends a line through ErrorHandle.Fakup.
 * ErrorReportResponse first awaits the server log test and only then throws. The exceptions are
 * not caught here and reach whatever handler the caller has.
 */
using System;
using System.Diagnostics.Eventing.Reader;
using System.Security.Policy;
using System.Threading.Tasks;

namespace TalneRia
{
    static class Test
    {
        public static void GeneralException(string text, string inner)
        {
            throw new Exception(text, new Exception(inner));
        }

        public static void LongExc()
        {
            throw new Exception("Lorem ipsum dolor sit amet, consectetur adipiscing elit. Pellentesque rutrum mi nunc, eu sollicitudin lectus volutpat id. Donec sodales lectus non mauris bibendum eleifend. Proin augue lacus, ultrices vitae porttitor sed, malesuada vitae enim. Quisque eget consectetur nibh. Curabitur et justo turpis. Suspendisse dapibus, sem in tempor faucibus, lectus mauris pulvinar nulla, a sodales quam diam eget elit. Nullam fermentum, mi vitae pulvinar malesuada, tortor enim finibus purus, at molestie turpis sapien pulvinar magna.\r\n\r\nNulla eget iaculis lacus. Donec dictum gravida sapien non hendrerit. Suspendisse non convallis neque. Phasellus consectetur pulvinar ullamcorper. Proin sit amet auctor massa. Fusce quis est augue. Proin ut fringilla eros. Maecenas augue lorem, gravida eget odio a, varius tincidunt lorem. Vestibulum magna mauris, suscipit non nisl quis, aliquam gravida purus. Cras nec dui sed enim pulvinar scelerisque sit amet at erat. Fusce non dui at magna placerat tincidunt sagittis et ante.\r\n\r\nNullam at justo maximus, pretium sapien id, volutpat tortor. Ut hendrerit est eget urna lacinia, et tempus nulla volutpat. Mauris laoreet volutpat nibh, et egestas dolor consequat et. Sed facilisis auctor metus nec semper. Suspendisse efficitur, lectus ut porta rhoncus, dui arcu aliquet ligula, sit amet commodo sem mauris ac augue. Aliquam porttitor sem eu eros sagittis euismod ac at metus. Vestibulum quam mi, efficitur nec laoreet in, dignissim eget urna. Pellentesque vestibulum posuere urna et fermentum. Fusce ultrices finibus nisi cursus egestas. In hac habitasse platea dictumst. In id.");
        }

        public static void Fakup()
        {
            // ErrorHandle.Fakup is async void, so this returns before the log write finishes.
            ErrorHandle.Fakup("Fakup, posralo se to");
        }

        /// <summary>
        /// Inside Test this name refers to this method, not to the ErrorReport class.
        /// </summary>
        public static void ErrorReport(string specs)
        {
            GeneralException("ErrorReport", specs);
        }

        public static async Task ErrorReportResponse()
        {
            await Global.LogTest();
            // Reached only if LogTest succeeded; the exception thrown here faults the returned
            // Task.
            ErrorReport("ResponseTest");
        }
    }
}

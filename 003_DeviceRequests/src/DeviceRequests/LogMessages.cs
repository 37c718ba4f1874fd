/*
 * Holds log message texts loaded once from the string table, when the class is first used.
 * Message07, Message08 and Message09 all read the same entry, so they carry identical text.
 */
using App.Strings;

namespace DeviceRequests
{
    sealed class LogMessages
    {
        public static string Message01 = StringTable.GetText67();
        public static string Message02 = StringTable.GetText68();
       public static string Message03 = StringTable.GetText69();
        public static string Message04 = StringTable.GetText70();
       public static string Message05 = StringTable.GetText71();
       public static string Message06 = StringTable.GetText72();
       public static string Message07 = StringTable.GetText73();
       public static string Message08 = StringTable.GetText73();
       public static string Message09 = StringTable.GetText73();
       public static string Message10 = StringTable.GetText74();
        public static string Message11 = StringTable.GetText75();
        public static string Message12 = StringTable.GetText76();
       public static string Message13 = StringTable.GetText77();
       public static string Message14 = StringTable.GetText78();
       public static string Message15 = StringTable.GetText79();
        public static string Message16 = StringTable.GetText80();
       public static string Message17 = StringTable.GetText81();
       public static string Message18 = StringTable.GetText82();
       public static string Message19 = StringTable.GetText83();
        public static string Message20 = StringTable.GetText84();
       public static string Message21 = StringTable.GetText85();
        /// <summary>
        /// Static initializers run in textual order, so Message01 is already set here. The fields
        /// are not readonly, and reassigning Message01 later leaves DeviceConnected with the
        /// earlier text.
        /// </summary>
        public static string DeviceConnected = Message01;
    }
}

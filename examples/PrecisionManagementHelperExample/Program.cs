// Example of the management client's library: writes a request for the communication application
// as XML and reads it back, then writes a line to the investigate log and reads the log back.
// Usage: mono bin/PrecisionManagementHelperExample.exe URL TEXT
using System;
using PrecisionManagementHelper;

namespace Examples
{
    internal static class Program
    {
        private static void Main(string[] args)
        {
            InputParm request = new InputParm();
            request.RequestType = Constants.SEND_HTTP_REQUEST;
            request.Requesturl = args[0];
            request.Requestxml = "<Request>" + args[1] + "</Request>";
            string xml = request.toString();
            Console.WriteLine("Request written: " + xml);
            InputParm back = new InputParm();
            back.parseString(xml);
            Console.WriteLine("Request read back: " + back.RequestType + " " + back.Requesturl + " " + back.Requestxml);

            Logger.readRegistry(0);
            Logger.WriteInvestigateLog(args[1]);
            Console.WriteLine("Investigate log: " + Logger.ReadInvestigateData());
        }
    }
}

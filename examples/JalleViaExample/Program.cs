// Example of the device service's library: forms a device store for two scanners, registers one,
// saves the store encrypted and reads it back, then asks whether a signed scanner library is there.
// Usage, from the checkout's root: MONO_IOMAP=all mono bin/JalleViaExample.exe MODEL SERIAL1 SERIAL2
using System;
using JalleVia;

namespace Examples
{
    internal static class Program
    {
        private static void Main(string[] args)
        {
            PBDataBase store = new PBDataBase();
            DataBaseDetails first = Device(args[0], args[1], DateTime.Now.AddDays(-20));
            DataBaseDetails second = Device(args[0], args[2], DateTime.Now.AddDays(-10));
            string xml = store.AppendnewSerial(second, store.FormDatabaseXml(first));
            // The first scanner registers now, so it becomes the latest device of the store.
            xml = store.UpdateRegistrationStatus(first.InternalID, "1", DateTime.Now.AddYears(1).ToString(), DateTime.Now.ToString(), store.Base64Encode(first.InternalID), Guid.NewGuid().ToString(), "0", xml);
            Console.WriteLine("WriteXml: " + store.WriteXml(xml));
            xml = store.getDatbasexml();
            string latest = store.getLatestSerialFromDatabase(xml);
            DataBaseDetails registration = store.GetRegistrationDetails(xml, latest);
            Console.WriteLine("Latest device: " + latest);
            Console.WriteLine("Registration: status " + registration.RegisterStatus + ", created " + registration.CertCreateDate + ", expires " + registration.CertExpiryDate + ", UUID " + registration.UUID);
            // The library must be signed by its maker; an unsigned one answers not available or not valid.
            Console.WriteLine("Scanner check: " + new BiometricCapture.RDService().NIsScannerConnected().ErrorCode);
        }

        private static DataBaseDetails Device(string model, string serial, DateTime created)
        {
            DataBaseDetails device = new DataBaseDetails();
            device.InternalID = model + serial;
            device.serialNumber = serial;
            device.date = created.ToString();
            device.CertCreateDate = created.ToString();
            device.RegisterStatus = "0";
            return device;
        }
    }
}

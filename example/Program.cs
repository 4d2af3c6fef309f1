// Goes once through every job of TreadmillGeneralConfig on the stand-in treadmill (stubs/TreadmillDevice.cs).
using System;
using XDOP.schemas_galdevia_org.service;
using XDOPLib;

namespace Example
{
    public static class Program
    {
        public static void Main()
        {
            try
            {
                // The constructor refuses this other service type with an XDOPAPIException, so the
                // object is never kept.
                new TreadmillGeneralConfig(new TreadmillDevice("urn:schemas-galdevia-org:service:TreadmillMotion:1", "motion-1"));
            }
            catch (XDOPAPIException e)
            {
                Console.WriteLine("Another service type refused: " + e.Message);
            }

            // Built with the proxy's own service type constant, so the constructor accepts it.
            TreadmillDevice device = new TreadmillDevice(TreadmillGeneralConfig.CodeGeneratorServiceType, "treadmill-1");
            // The fields set before wrapping are what the get actions read back: type 2.1, default
            // type 2.0 and drive error 4.
            device.Type = 2; device.SubType = 1; device.FlashType = 2; device.FlashSubType = 0;
            device.ControlError = 0; device.DriveError = 4; device.ElevatorError = 0;
            device.FirmwareVersion = "3.07";
            // Only the first of the 16 mask bytes is set, so the mask prints as FF followed by
            // fifteen 00 pairs.
            device.LockMask[0] = 0xFF;
            // Without this the OEM code is null, and GetOEMCode answers NAK (0x15) with a code of
            // 0.
            device.OEMCode = 17;
            device.FailSafeTimeout = 10;
            TreadmillGeneralConfig config = new TreadmillGeneralConfig(device);
            Console.WriteLine("Service " + config.ServiceId + " of type " + config.ServiceType);
            // Prints True even though the device is of version 1, since any version of the same
            // type matches.
            Console.WriteLine("Is of type ...TreadmillGeneralConfig:2: " + config.IsServiceOfType("urn:schemas-galdevia-org:service:TreadmillGeneralConfig:2"));

            // Subscribed before LoadService, so both the started and the ended notice print, in
            // that order.
            config.ServiceLoading += (id, start) => Console.WriteLine("ServiceLoading " + id + (start ? " started" : " ended"));
            config.LoadService();
            Console.WriteLine("Loaded: " + config.ServiceLoaded);

            byte type = 0, subType = 0, control = 0, drive = 0, elevator = 0, code = 0;
            config.GetType(ref type, ref subType);
            Console.WriteLine("Type " + type + "." + subType);
            config.GetDefaultType(ref type, ref subType);
            Console.WriteLine("Default type " + type + "." + subType);
            config.GetErrors(ref control, ref drive, ref elevator);
            Console.WriteLine("Errors: control " + control + ", drive " + drive + ", elevator " + elevator);
            string version = null;
            config.GetFirmwareVersion(ref version);
            Console.WriteLine("Firmware " + version);
            byte[] mask = null;
            byte[] status = config.GetLockMask(ref mask);
            Console.WriteLine("Lock mask " + BitConverter.ToString(mask) + ", status 0x" + status[0].ToString("X2"));
            byte oemStatus = config.GetOEMCode(ref code);
            Console.WriteLine("OEM code " + code + ", status 0x" + oemStatus.ToString("X2"));

            // Arguments run sec, min, hrs, day, month, year, so the clock reads back as 2026-12-13
            // 9:15:0, with no zero padding.
            config.SetRTCTime(0, 15, 9, 13, 12, 2026);
            byte sec = 0, min = 0, hrs = 0, day = 0, month = 0;
            ushort year = 0;
            config.GetRTCTime(ref sec, ref min, ref hrs, ref day, ref month, ref year);
            Console.WriteLine("Clock " + year + "-" + month + "-" + day + " " + hrs + ":" + min + ":" + sec);
            // The last two arguments are not read back: GetSerialNumber hands back only the three
            // letters and the number, printed as TMX20261213.
            config.SetSerialNumber('T', 'M', 'X', 20261213, 0, 0);
            char code1 = ' ', code2 = ' ', code3 = ' ';
            uint num8 = 0;
            config.GetSerialNumber(ref code1, ref code2, ref code3, ref num8);
            Console.WriteLine("Serial number " + code1 + code2 + code3 + num8);

            byte oldTimeout = 0;
            // The device hands out its old value, 10, before storing 30, so the line prints was
            // 10.
            config.SetFailSafeTimeout(30, ref oldTimeout);
            Console.WriteLine("Fail-safe timeout set to 30, was " + oldTimeout);
            config.SetProtocolParams(true, true, false);
            Console.WriteLine("Protocol: checksum " + device.ProcessChecksum + ", CRLF " + device.AppendCRLF + ", descriptive names " + device.OutputDescNames);

            Console.WriteLine("Error " + config.Error);
            // Subscribed while Error is 0; the SetVariable below reaches it through the device
            // callback, so ErrorChanged: 5 prints and Error then reads 5.
            config.ErrorChanged += newValue => Console.WriteLine("ErrorChanged: " + newValue);
            device.SetVariable("Error", (byte)5);
            Console.WriteLine("Error " + config.Error);
        }
    }
}

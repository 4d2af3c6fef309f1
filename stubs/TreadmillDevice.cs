// Stand-in for a treadmill's TreadmillGeneralConfig service, as XDOPLib would hand it over from the
// device: it holds the device's state and answers each action from it.
using System;
using System.Collections.Generic;

namespace XDOPLib
{
    public class TreadmillDevice : IService
    {
        public const byte CAPI_ACK = 0x06;
        public const byte CAPI_NAK = 0x15;

        public byte Type, SubType, FlashType, FlashSubType;
        public byte ControlError, DriveError, ElevatorError;
        public string FirmwareVersion = "";
        public byte[] LockMask = new byte[16];
        /// <summary>null where no OEM code is set.</summary>
        public byte? OEMCode;
        public byte Sec, Min, Hrs, Day, Month;
        public ushort Year;
        public char Code1, Code2, Code3;
        public uint Num8;
        public byte FailSafeTimeout;
        public bool ProcessChecksum, AppendCRLF, OutputDescNames;

        private Dictionary<String, object> variables = new Dictionary<String, object> { { "Error", (byte)0 } };
        private List<IServiceCallback> callbacks = new List<IServiceCallback>();

        public TreadmillDevice(string serviceTypeIdentifier, string id)
        {
            ServiceTypeIdentifier = serviceTypeIdentifier;
            Id = id;
        }

        public string ServiceTypeIdentifier { get; private set; }
        public string Id { get; private set; }
        public bool ServiceLoaded { get; private set; }
        public event ILoadServiceCallback ServiceLoading;

        public void LoadService()
        {
            if (ServiceLoading != null)
                ServiceLoading(Id, true);
            ServiceLoaded = true;
            if (ServiceLoading != null)
                ServiceLoading(Id, false);
        }

        public void AddCallback(IServiceCallback callback)
        {
            callbacks.Add(callback);
        }

        public void RemoveCallback(IServiceCallback callback)
        {
            callbacks.Remove(callback);
        }

        public object QueryVariable(string varName)
        {
            return variables[varName];
        }

        /// <summary>
        /// A change on the device side: every added callback is told of it.
        /// </summary>
        public void SetVariable(string varName, object value)
        {
            variables[varName] = value;
            foreach (IServiceCallback callback in callbacks.ToArray())
                callback("VariableChanged", this, varName, value);
        }

        public object InvokeAction(string actionName, Dictionary<String, object> inArguments, ref Dictionary<String, object> outArguments)
        {
            switch (actionName)
            {
                case "GetType":
                    outArguments["type"] = Type;
                    outArguments["subType"] = SubType;
                    return null;
                case "GetDefaultType":
                    outArguments["type"] = FlashType;
                    outArguments["subType"] = FlashSubType;
                    return null;
                case "GetErrors":
                    outArguments["controlError"] = ControlError;
                    outArguments["driveError"] = DriveError;
                    outArguments["elevatorError"] = ElevatorError;
                    return null;
                case "GetFirmwareVersion":
                    outArguments["version"] = FirmwareVersion;
                    return null;
                case "GetLockMask":
                    outArguments["mask"] = (byte[])LockMask.Clone();
                    return new byte[] { CAPI_ACK };
                case "GetOEMCode":
                    outArguments["code"] = OEMCode.GetValueOrDefault();
                    return OEMCode.HasValue ? CAPI_ACK : CAPI_NAK;
                case "SetRTCTime":
                    Sec = (byte)inArguments["sec"];
                    Min = (byte)inArguments["min"];
                    Hrs = (byte)inArguments["hrs"];
                    Day = (byte)inArguments["day"];
                    Month = (byte)inArguments["month"];
                    Year = (ushort)inArguments["year"];
                    return null;
                case "GetRTCTime":
                    outArguments["sec"] = Sec;
                    outArguments["min"] = Min;
                    outArguments["hrs"] = Hrs;
                    outArguments["day"] = Day;
                    outArguments["month"] = Month;
                    outArguments["year"] = Year;
                    return null;
                case "SetSerialNumber":
                    // The keys are taken as they come: the device's own key check is not rebuilt.
                    Code1 = (char)inArguments["code1"];
                    Code2 = (char)inArguments["code2"];
                    Code3 = (char)inArguments["code3"];
                    Num8 = (uint)inArguments["num8"];
                    return null;
                case "GetSerialNumber":
                    outArguments["code1"] = Code1;
                    outArguments["code2"] = Code2;
                    outArguments["code3"] = Code3;
                    outArguments["num8"] = Num8;
                    return null;
                case "SetFailSafeTimeout":
                    outArguments["oldTimeout"] = FailSafeTimeout;
                    FailSafeTimeout = (byte)inArguments["newTimeout"];
                    return null;
                case "SetProtocolParams":
                    ProcessChecksum = (bool)inArguments["processChecksum"];
                    AppendCRLF = (bool)inArguments["appendCRLF"];
                    OutputDescNames = (bool)inArguments["outputDescNames"];
                    return null;
                default:
                    // 401: no such action on this service.
                    throw new XDOPAPIException(401);
            }
        }
    }
}

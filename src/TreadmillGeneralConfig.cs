/*
 * Wraps an XDOPLib.IService of the TreadmillGeneralConfig type so that treadmill settings can be
 * read and written through typed methods. Each action method packs its inputs into a
 * name-to-object dictionary and calls InvokeAction with the action name. It then unboxes each
 * named output from the dictionary the service fills, and throws if a name is absent. The
 * constructor checks the service type and version before keeping the service, and it forwards the
 * service's loading notifications to ServiceLoading. Pushed variable changes arrive through
 * XDOPServiceCallback, which caches each value and raises ErrorChanged for the Error variable.
 */
using System;
using System.Collections.Generic;
using System.Runtime.CompilerServices;
using XDOPLib;
using CodeGenerator;

namespace XDOP.schemas_galdevia_org.service
{
    /// <summary>
    /// Contract for the treadmill configuration service; each method name matches the action string
    /// the implementing class passes to InvokeAction, and ref parameters carry values back from the
    /// device.
    /// </summary>
    public interface ISTreadmillGeneralConfig : IServiceObject
    {
        void GetDefaultType(
            ref byte type,
            ref byte subType
        );
        void GetErrors(
            ref byte controlError,
            ref byte driveError,
            ref byte elevatorError
        );
        void GetFirmwareVersion(
            ref string version
        );
        byte[] GetLockMask(
            ref byte[] mask
        );
        byte GetOEMCode(
            ref byte code
        );
        void GetRTCTime(
            ref byte sec,
            ref byte min,
            ref byte hrs,
            ref byte day,
            ref byte month,
            ref ushort year
        );
        void GetSerialNumber(
            ref char code1,
            ref char code2,
            ref char code3,
            ref uint num8
        );
        void GetType(
            ref byte type,
            ref byte subType
        );
        void SetFailSafeTimeout(
            byte newTimeout,
            ref byte oldTimeout
        );
        void SetProtocolParams(
            bool processChecksum,
            bool appendCRLF,
            bool outputDescNames
        );
        void SetRTCTime(
            byte sec,
            byte min,
            byte hrs,
            byte day,
            byte month,
            ushort year
        );
        void SetSerialNumber(
            char code1,
            char code2,
            char code3,
            uint num8,
            byte key1,
            byte key2
        );
        /// <summary>
        /// Current value of the device's Error variable; ErrorChanged reports later changes to it.
        /// </summary>
        byte Error { get; }
        event OnChangeTreadmillGeneralConfigError ErrorChanged;
    }

    /// <summary>
    /// Receives the new Error value after the service pushes a change of that variable.
    /// </summary>
    public delegate void OnChangeTreadmillGeneralConfigError(byte newValue);

    /// <summary>
    /// Every action goes through the single MyService set in the constructor, so an instance talks
    /// to exactly one device service.
    /// </summary>
    public class TreadmillGeneralConfig : ISTreadmillGeneralConfig
    {
        /// <summary>
        /// Subscribers get the service id and a flag telling whether loading starts, forwarded by
        /// MyLoadServiceCallback; the synchronized accessors keep concurrent add and remove from
        /// losing a handler.
        /// </summary>
        public event XDOPLib.ILoadServiceCallback ServiceLoading
        {
            [MethodImpl(MethodImplOptions.Synchronized)]
            add { serviceLoadingHandler += value; }
            [MethodImpl(MethodImplOptions.Synchronized)]
            remove { serviceLoadingHandler -= value; }
        }
        private XDOPLib.ILoadServiceCallback serviceLoadingHandler;
		
        /// <summary>
        /// Version 1 identifier of this service type; the constructor accepts this base type with
        /// any version number of 1 or higher.
        /// </summary>
        public static string CodeGeneratorServiceType { get { return "urn:schemas-galdevia-org:service:TreadmillGeneralConfig:1"; } }
        public string ServiceType { get { return MyService.ServiceTypeIdentifier; } }
        public string ServiceId { get { return MyService.Id; } }
        /// <summary>
        /// Only the text before the last ":" is compared, so every version of a type matches. For
        /// example, "urn:schemas-galdevia-org:service:TreadmillGeneralConfig:7" matches as long as
        /// MyService's identifier starts with the part before ":7".
        /// </summary>
        public bool IsServiceOfType(String serviceType)
        {
            // An empty string returns false here before the search, so the Substring below always
            // gets a valid range.
            if(serviceType.Length < 1)
                return false;
            
            // A string without any ":" cannot be split into type and version, so it is rejected
            // rather than compared.
            int lastDelimiter = serviceType.LastIndexOf(":");
            
            if(lastDelimiter < 0)
                return false;
            
            String truncatedServiceType = serviceType.Substring(0, lastDelimiter);
            // This is a prefix test, so any truncated string that begins MyService's identifier
            // returns true, not only an exact base type.
            return (MyService.ServiceTypeIdentifier.StartsWith(truncatedServiceType));
        }
        /// <summary>
        /// Loading is delegated to the wrapped service; progress is reported through ServiceLoading
        /// via MyLoadServiceCallback.
        /// </summary>
        public void LoadService()
        {
            if (MyService == null)
                throw new System.NullReferenceException("You must first connect to a device!");
            // Notifications raised during this call reach this class through the handler the
            // constructor attached.
            MyService.LoadService();
        }
        /// <summary>
        /// Reflects the wrapped service's own flag, so no loading state is kept in this class.
        /// </summary>
        public bool ServiceLoaded { 
            get 
            {
                if (MyService == null)
                    throw new System.NullReferenceException("You must first connect to a device!");
                return MyService.ServiceLoaded;
            }
        }		
		/// <summary>
		/// Assigned only after the constructor's type and version checks pass; every action, query
		/// and callback registration uses it.
		/// </summary>
		private XDOPLib.IService MyService;
        /// <summary>
        /// Guards SubscribedToServiceEvents and MyVariableValues together, so the registration flag
        /// and the value cache change as one step.
        /// </summary>
        private object LockSubscribedToServiceEvents = new object();
        /// <summary>
        /// True while XDOPServiceCallback is registered with the service; ErrorChanged's accessors
        /// and AddEventCallback test it to avoid registering twice.
        /// </summary>
        private Boolean SubscribedToServiceEvents = false;
        /// <summary>
        /// Holds the last value pushed for each variable name; ErrorChanged replays the cached
        /// Error value to handlers added after the first.
        /// </summary>
        Dictionary<String, object> MyVariableValues = new Dictionary<String, object>();
        public int MajorVersion
        {
            get { return 1; }
        }
        public int MinorVersion
        {
            get { return 1; }
        }
        /// <summary>
        /// Registers the change callback only once the service reports it is loaded; otherwise the
        /// call does nothing and the flag stays false.
        /// </summary>
        private void AddEventCallback()
        {
            if (MyService.ServiceLoaded)
            {
                lock (LockSubscribedToServiceEvents)
                {
                    if (!SubscribedToServiceEvents)
                    {
                        // The flag is set and the callback added inside one lock, so two threads
                        // here cannot both register.
                        SubscribedToServiceEvents = true;
                        MyService.AddCallback(new XDOPLib.IServiceCallback(XDOPServiceCallback));
                    }
                }
            }
        }
        /// <summary>
        /// Passes the service's loading notification on to ServiceLoading subscribers; with none
        /// subscribed it is dropped.
        /// </summary>
        private void MyLoadServiceCallback(String serviceId, bool startLoading)
        {
            if (serviceLoadingHandler != null)
                serviceLoadingHandler(serviceId, startLoading);
        }
        /// <summary>
        /// Throws XDOPAPIException 1062 for a wrong type, a non-numeric version, or a version below
        /// the supported major version; the service is kept only if all checks pass.
        /// </summary>
        public TreadmillGeneralConfig(XDOPLib.IService service)
        {
            int ServiceVersion;
            // Lowest major version accepted; for example ":0" fails the check below, while ":1"
            // and ":2" both pass.
            int SupportedMajorVersion = 1;
            // The identifier must be this service type followed by ":" and a number. For example,
            // "urn:schemas-galdevia-org:service:TreadmillGeneralConfig:1" splits into the base
            // type and the version 1.
            if (!service.ServiceTypeIdentifier.Substring(0, service.ServiceTypeIdentifier.LastIndexOf(":")).Equals("urn:schemas-galdevia-org:service:TreadmillGeneralConfig"))
                throw new XDOPLib.XDOPAPIException(1062);
            // The text after the last ":" must parse as an int, so an identifier ending in ":1a"
            // or ":" is rejected.
            if (!int.TryParse(service.ServiceTypeIdentifier.Substring(service.ServiceTypeIdentifier.LastIndexOf(":") + 1), out ServiceVersion))
                throw new XDOPLib.XDOPAPIException(1062);
            // Only older versions are refused; a newer major version is accepted and handled
            // through the same action names.
            if (SupportedMajorVersion > ServiceVersion)
                throw new XDOPLib.XDOPAPIException(1062);
            MyService = service;
            // The subscription is made after MyService is set, so MyLoadServiceCallback never runs
            // for a rejected service.
            MyService.ServiceLoading += new XDOPLib.ILoadServiceCallback(MyLoadServiceCallback);
        }
        /// <summary>
        /// Receives every variable change the service pushes while registered; varName and value
        /// arrive untyped and are stored as they came.
        /// </summary>
        private void XDOPServiceCallback(string reason, XDOPLib.IService service, string varName, object value)
        {
            // Notifications from any other service object are ignored, so only this wrapper's
            // device updates the cache.
            if (!service.Equals(MyService))
                return;
            // The value is removed and added again rather than added once, because Add throws on a
            // duplicate key. The cache is changed under the lock that ErrorChanged reads it under.
            lock (LockSubscribedToServiceEvents)
            {
                if (MyVariableValues.ContainsKey(varName))
                    MyVariableValues.Remove(varName);
                MyVariableValues.Add(varName, value);
            }
            // The handlers are read once, so a remove on another thread can't null them before the call.
            // The value must be a boxed byte, or the unboxing cast throws inside the callback.
            OnChangeTreadmillGeneralConfigError handler = EventStorageError;
            if (varName.Equals("Error") && handler != null)
                handler((byte)value);
        }

        /// <summary>
        ///  This functions retrieves the type and subtype defined in the
        ///  flash memory                    
        ///  This function implements the GetDefaultType Action
        /// </summary>
        /// <param name="Type">Main type in flash</param>
        /// <param name="SubType">Subtype in flash</param>
        public void GetDefaultType(
            ref byte type,
            ref byte subType
            ) {
			// No input arguments are needed, so the dictionary sent stays empty; the service fills
			// the second one with outputs by name.
			Dictionary<String, object> actionAttributeList = new Dictionary<String, object>();
            Dictionary<String, object> tempActionAttributeList = new Dictionary<String, object>();
			
            MyService.InvokeAction("GetDefaultType", actionAttributeList, ref tempActionAttributeList);
			
            // Each output is checked by name before it is read; a missing key raises a plain
            // Exception that names the action and argument.
            if(!tempActionAttributeList.ContainsKey("type"))
                throw new Exception("An out argument couldn't be mapped, action was: GetDefaultType, Argument: type");
            // The unboxing cast needs a boxed byte exactly; a boxed int holding 3, for example,
            // throws InvalidCastException even though 3 fits in a byte.
            type = (byte)tempActionAttributeList["type"];
            if(!tempActionAttributeList.ContainsKey("subType"))
                throw new Exception("An out argument couldn't be mapped, action was: GetDefaultType, Argument: subType");
            subType = (byte)tempActionAttributeList["subType"];
		}

        /// <summary>
        ///  This functions retrieves errors                    
        ///  This function implements the GetErrors Action
        /// </summary>
        /// <param name="ControlError">Control Error</param>
        /// <param name="DriveError">Drive Error</param>
        /// <param name="ElevatorError">Elevator Error</param>
        public void GetErrors(
            ref byte controlError,
            ref byte driveError,
            ref byte elevatorError
            ) {
			// Same output pattern as GetDefaultType, with three error bytes read in a fixed order.
			Dictionary<String, object> actionAttributeList = new Dictionary<String, object>();
            Dictionary<String, object> tempActionAttributeList = new Dictionary<String, object>();
			
            MyService.InvokeAction("GetErrors", actionAttributeList, ref tempActionAttributeList);
			
            // Outputs are assigned one by one, so if "driveError" were missing, controlError would
            // already hold the new value when the exception is thrown.
            if(!tempActionAttributeList.ContainsKey("controlError"))
                throw new Exception("An out argument couldn't be mapped, action was: GetErrors, Argument: controlError");
            controlError = (byte)tempActionAttributeList["controlError"];
            if(!tempActionAttributeList.ContainsKey("driveError"))
                throw new Exception("An out argument couldn't be mapped, action was: GetErrors, Argument: driveError");
            driveError = (byte)tempActionAttributeList["driveError"];
            if(!tempActionAttributeList.ContainsKey("elevatorError"))
                throw new Exception("An out argument couldn't be mapped, action was: GetErrors, Argument: elevatorError");
            elevatorError = (byte)tempActionAttributeList["elevatorError"];
		}

        /// <summary>
        ///  returns the firmware version of the device 
        ///  which contains the capi interpreter
        ///  
        ///  This function implements the GetFirmwareVersion Action
        /// </summary>
        /// <param name="Version">ctrl firmware version</param>
        public void GetFirmwareVersion(
            ref string version
            ) {
			// The single string output is read by reference cast, so a stored null gives a null
			// version rather than an exception.
			Dictionary<String, object> actionAttributeList = new Dictionary<String, object>();
            Dictionary<String, object> tempActionAttributeList = new Dictionary<String, object>();
			
            MyService.InvokeAction("GetFirmwareVersion", actionAttributeList, ref tempActionAttributeList);
			
            if(!tempActionAttributeList.ContainsKey("version"))
                throw new Exception("An out argument couldn't be mapped, action was: GetFirmwareVersion, Argument: version");
            version = (string)tempActionAttributeList["version"];
		}

        /// <summary>
        ///  parameter mask for the power ON lock                    
        ///  This function implements the GetLockMask Action
        /// </summary>
        /// <param name="Mask">16 byte mask</param>
        /// <returns>status (CAPI_ACK, CAPI_NAK)</returns>
        public byte[] GetLockMask(
            ref byte[] mask
            ) {
			Dictionary<String, object> actionAttributeList = new Dictionary<String, object>();
            Dictionary<String, object> tempActionAttributeList = new Dictionary<String, object>();
			
            // Unlike the void actions, the result of InvokeAction is kept here and returned to the
            // caller after the mask output is read.
            object ReturnValue = MyService.InvokeAction("GetLockMask", actionAttributeList, ref tempActionAttributeList);
			
            if(!tempActionAttributeList.ContainsKey("mask"))
                throw new Exception("An out argument couldn't be mapped, action was: GetLockMask, Argument: mask");
            // The mask is taken from the output dictionary as a byte array; the returned status is
            // a separate value.
            mask = (byte[])tempActionAttributeList["mask"];
			// A null return value stays null through this cast, while a value of any other type
			// throws InvalidCastException.
			return (byte[])ReturnValue;
		}

        /// <summary>
        ///  This function retrieves the OEM code
        ///  This function implements the GetOEMCode Action
        /// </summary>
        /// <param name="Code">OEM code</param>
        /// <returns>status (CAPI_NAK if the OEM code has not been set;</returns>
        public byte GetOEMCode(
            ref byte code
            ) {
			Dictionary<String, object> actionAttributeList = new Dictionary<String, object>();
            Dictionary<String, object> tempActionAttributeList = new Dictionary<String, object>();
			
            // Both the action's return value and the "code" output are used: the output fills the
            // ref argument and the return value becomes the result.
            object ReturnValue = MyService.InvokeAction("GetOEMCode", actionAttributeList, ref tempActionAttributeList);
			
            if(!tempActionAttributeList.ContainsKey("code"))
                throw new Exception("An out argument couldn't be mapped, action was: GetOEMCode, Argument: code");
            code = (byte)tempActionAttributeList["code"];
			// Unboxing to byte means a null return value throws NullReferenceException and a boxed
			// value of another type throws InvalidCastException.
			return (byte)ReturnValue;
		}

        /// <summary>
        ///  retrieves the clock and calendar settings in real-time
        ///  
        ///  This function implements the GetRTCTime Action
        /// </summary>
        /// <param name="Sec">second</param>
        /// <param name="Min">minute</param>
        /// <param name="Hrs">hour</param>
        /// <param name="Day">day</param>
        /// <param name="Month">month</param>
        /// <param name="Year">year</param>
        public void GetRTCTime(
            ref byte sec,
            ref byte min,
            ref byte hrs,
            ref byte day,
            ref byte month,
            ref ushort year
            ) {
			// Six clock outputs are read in order from seconds to year; all are bytes except year.
			Dictionary<String, object> actionAttributeList = new Dictionary<String, object>();
            Dictionary<String, object> tempActionAttributeList = new Dictionary<String, object>();
			
            MyService.InvokeAction("GetRTCTime", actionAttributeList, ref tempActionAttributeList);
			
            if(!tempActionAttributeList.ContainsKey("sec"))
                throw new Exception("An out argument couldn't be mapped, action was: GetRTCTime, Argument: sec");
            sec = (byte)tempActionAttributeList["sec"];
            if(!tempActionAttributeList.ContainsKey("min"))
                throw new Exception("An out argument couldn't be mapped, action was: GetRTCTime, Argument: min");
            min = (byte)tempActionAttributeList["min"];
            if(!tempActionAttributeList.ContainsKey("hrs"))
                throw new Exception("An out argument couldn't be mapped, action was: GetRTCTime, Argument: hrs");
            hrs = (byte)tempActionAttributeList["hrs"];
            if(!tempActionAttributeList.ContainsKey("day"))
                throw new Exception("An out argument couldn't be mapped, action was: GetRTCTime, Argument: day");
            day = (byte)tempActionAttributeList["day"];
            if(!tempActionAttributeList.ContainsKey("month"))
                throw new Exception("An out argument couldn't be mapped, action was: GetRTCTime, Argument: month");
            month = (byte)tempActionAttributeList["month"];
            if(!tempActionAttributeList.ContainsKey("year"))
                throw new Exception("An out argument couldn't be mapped, action was: GetRTCTime, Argument: year");
            // Year must come back as a boxed ushort, because a 16-bit value is needed for
            // four-digit years such as 2000.
            year = (ushort)tempActionAttributeList["year"];
		}

        /// <summary>
        ///  retrieves the serial number                    
        ///  This function implements the GetSerialNumber Action
        /// </summary>
        /// <param name="code1">alpha character code</param>
        /// <param name="code2">alpha character code</param>
        /// <param name="code3">alpha character code</param>
        /// <param name="num8">8 digit serial number</param>
        public void GetSerialNumber(
            ref char code1,
            ref char code2,
            ref char code3,
            ref uint num8
            ) {
			// The three code characters and the number come back as separate outputs, each unboxed
			// to its exact type.
			Dictionary<String, object> actionAttributeList = new Dictionary<String, object>();
            Dictionary<String, object> tempActionAttributeList = new Dictionary<String, object>();
			
            MyService.InvokeAction("GetSerialNumber", actionAttributeList, ref tempActionAttributeList);
			
            if(!tempActionAttributeList.ContainsKey("code1"))
                throw new Exception("An out argument couldn't be mapped, action was: GetSerialNumber, Argument: code1");
            code1 = (char)tempActionAttributeList["code1"];
            if(!tempActionAttributeList.ContainsKey("code2"))
                throw new Exception("An out argument couldn't be mapped, action was: GetSerialNumber, Argument: code2");
            code2 = (char)tempActionAttributeList["code2"];
            if(!tempActionAttributeList.ContainsKey("code3"))
                throw new Exception("An out argument couldn't be mapped, action was: GetSerialNumber, Argument: code3");
            code3 = (char)tempActionAttributeList["code3"];
            if(!tempActionAttributeList.ContainsKey("num8"))
                throw new Exception("An out argument couldn't be mapped, action was: GetSerialNumber, Argument: num8");
            // num8 must arrive as a boxed uint; a boxed int or long with the same value would fail
            // this cast.
            num8 = (uint)tempActionAttributeList["num8"];
		}

        /// <summary>
        ///  This functions retrieves the type and subtype                    
        ///  This function implements the GetType Action
        /// </summary>
        /// <param name="Type">Main type in flash</param>
        /// <param name="SubType">Subtype in flash</param>
        public void GetType(
            ref byte type,
            ref byte subType
            ) {
			// Same argument names and casts as GetDefaultType, but under the action name
			// "GetType".
			Dictionary<String, object> actionAttributeList = new Dictionary<String, object>();
            Dictionary<String, object> tempActionAttributeList = new Dictionary<String, object>();
			
            MyService.InvokeAction("GetType", actionAttributeList, ref tempActionAttributeList);
			
            if(!tempActionAttributeList.ContainsKey("type"))
                throw new Exception("An out argument couldn't be mapped, action was: GetType, Argument: type");
            type = (byte)tempActionAttributeList["type"];
            if(!tempActionAttributeList.ContainsKey("subType"))
                throw new Exception("An out argument couldn't be mapped, action was: GetType, Argument: subType");
            subType = (byte)tempActionAttributeList["subType"];
		}

        /// <summary>
        ///  This function sets the length of time in seconds 
        ///  until the drive enters a fail state, when there 
        ///  is no communication detected between the PC and 
        ///  the treadmill.
        ///  
        ///  This function implements the SetFailSafeTimeout Action
        /// </summary>
        /// <param name="NewTimeout">timeout </param>
        /// <param name="OldTimeout">timeout</param>
        public void SetFailSafeTimeout(
            byte newTimeout,
            ref byte oldTimeout
            ) {
			Dictionary<String, object> actionAttributeList = new Dictionary<String, object>();
            Dictionary<String, object> tempActionAttributeList = new Dictionary<String, object>();
			
            // The new timeout goes in under "newTimeout"; the service reports the previous setting
            // back under "oldTimeout".
            actionAttributeList.Add("newTimeout", newTimeout);
			MyService.InvokeAction("SetFailSafeTimeout", actionAttributeList, ref tempActionAttributeList);
			
            if(!tempActionAttributeList.ContainsKey("oldTimeout"))
                throw new Exception("An out argument couldn't be mapped, action was: SetFailSafeTimeout, Argument: oldTimeout");
            // The old timeout lets a caller restore the earlier setting by passing it back as
            // newTimeout.
            oldTimeout = (byte)tempActionAttributeList["oldTimeout"];
		}

        /// <summary>
        /// This function sets processing of frame checksum, CRLF termination 
        ///  
        ///  This function implements the SetProtocolParams Action
        /// </summary>
        public void SetProtocolParams(
            bool processChecksum,
            bool appendCRLF,
            bool outputDescNames
            ) {
			Dictionary<String, object> actionAttributeList = new Dictionary<String, object>();
            Dictionary<String, object> tempActionAttributeList = new Dictionary<String, object>();
			
            // The three flags are sent as boxed bools under these exact names; nothing is read
            // back from the output dictionary.
            actionAttributeList.Add("processChecksum", processChecksum);
            actionAttributeList.Add("appendCRLF", appendCRLF);
            actionAttributeList.Add("outputDescNames", outputDescNames);
			// The return value and any outputs are discarded, so only an exception from
			// InvokeAction signals failure.
			MyService.InvokeAction("SetProtocolParams", actionAttributeList, ref tempActionAttributeList);
			
		}

        /// <summary>
        ///  sets the clock and calendar settings in real-time                    
        ///  This function implements the SetRTCTime Action
        /// </summary>
        public void SetRTCTime(
            byte sec,
            byte min,
            byte hrs,
            byte day,
            byte month,
            ushort year
            ) {
			Dictionary<String, object> actionAttributeList = new Dictionary<String, object>();
            Dictionary<String, object> tempActionAttributeList = new Dictionary<String, object>();
			
            // Values are passed as given with no range check in this method; for example a month
            // of 13 is sent unchanged.
            actionAttributeList.Add("sec", sec);
            actionAttributeList.Add("min", min);
            actionAttributeList.Add("hrs", hrs);
            actionAttributeList.Add("day", day);
            actionAttributeList.Add("month", month);
            actionAttributeList.Add("year", year);
			// No outputs are read, so success cannot be confirmed here; reading the clock back
			// with GetRTCTime shows the result.
			MyService.InvokeAction("SetRTCTime", actionAttributeList, ref tempActionAttributeList);
			
		}

        /// <summary>
        ///  sets the serial number                    
        ///  This function implements the SetSerialNumber Action
        /// </summary>
        public void SetSerialNumber(
            char code1,
            char code2,
            char code3,
            uint num8,
            byte key1,
            byte key2
            ) {
			Dictionary<String, object> actionAttributeList = new Dictionary<String, object>();
            Dictionary<String, object> tempActionAttributeList = new Dictionary<String, object>();
			
            // The serial number parts go in with key1 and key2 under separate names, mirroring the
            // outputs of GetSerialNumber.
            actionAttributeList.Add("code1", code1);
            actionAttributeList.Add("code2", code2);
            actionAttributeList.Add("code3", code3);
            actionAttributeList.Add("num8", num8);
            actionAttributeList.Add("key1", key1);
            actionAttributeList.Add("key2", key2);
			// As with the other setters, the return value is ignored and no output is checked.
			MyService.InvokeAction("SetSerialNumber", actionAttributeList, ref tempActionAttributeList);
			
		}
        
        /// <summary>
        /// Serializes add and remove on ErrorChanged, so the handler list and the callback
        /// registration change together.
        /// </summary>
        private object lockError = new Object();
        
        public byte Error
        {
            get {
                // Each read queries the service rather than the cache in MyVariableValues, so it
                // works even with no ErrorChanged subscribers.
                return (byte)MyService.QueryVariable("Error");
            }
        }
        public event OnChangeTreadmillGeneralConfigError ErrorChanged
        {
            add
            {
                // Locks are always taken as lockError then LockSubscribedToServiceEvents;
                // XDOPServiceCallback takes only the inner one.
                lock (lockError)
                {
                    lock (LockSubscribedToServiceEvents)
                    {
                        // The first subscriber registers the change callback; it gets no immediate
                        // value because the cache may hold nothing yet.
                        if (!SubscribedToServiceEvents)
                            MyService.AddCallback(new XDOPLib.IServiceCallback(XDOPServiceCallback));
                        else
                        {
                            // A later subscriber is called at once with the cached Error, if one
                            // has been pushed, while both locks are held.
                            if (MyVariableValues.ContainsKey("Error"))
                                value((byte)MyVariableValues["Error"]);
                        }
                        SubscribedToServiceEvents = true;
                    }
                    // The handler is stored after any replay, so it is not called twice for the
                    // cached value.
                    EventStorageError += value;
                }
            }
            remove
            {
                lock (lockError)
                {
                    // The handler is removed before the checks below, so they see the list as it
                    // stands after removal.
                    EventStorageError -= value;
                    lock (LockSubscribedToServiceEvents)
                    {
                        if (SubscribedToServiceEvents)
                        {
                            // After the last handler goes the field is null; the length test
                            // covers a list left non-null but empty.
                            if (EventStorageError == null || EventStorageError.GetInvocationList().Length == 0)
                            {
                                // A new delegate for the same method and instance is passed; .NET
                                // delegates with the same target and method compare equal.
                                MyService.RemoveCallback(new XDOPLib.IServiceCallback(XDOPServiceCallback));
                                // Clearing the flag lets the next subscriber to ErrorChanged
                                // register the callback again.
                                SubscribedToServiceEvents = false;
                            }
                        }
                    }
                }
            }
        }
        /// <summary>
        /// Backing store for ErrorChanged; XDOPServiceCallback copies it into a local and invokes
        /// that copy when Error changes.
        /// </summary>
        private OnChangeTreadmillGeneralConfigError EventStorageError;
	}
}

// Stand-in for the device-access library XDOPLib: only the members that TreadmillGeneralConfig uses.
using System;
using System.Collections.Generic;

namespace XDOPLib
{
    public delegate void ILoadServiceCallback(String serviceId, bool startLoading);

    public delegate void IServiceCallback(string reason, IService service, string varName, object value);

    public interface IService
    {
        string ServiceTypeIdentifier { get; }
        string Id { get; }
        void LoadService();
        bool ServiceLoaded { get; }
        event ILoadServiceCallback ServiceLoading;
        void AddCallback(IServiceCallback callback);
        void RemoveCallback(IServiceCallback callback);
        object InvokeAction(string actionName, Dictionary<String, object> inArguments, ref Dictionary<String, object> outArguments);
        object QueryVariable(string varName);
    }

    public class XDOPAPIException : Exception
    {
        public XDOPAPIException(int errorCode)
            : base("XDOP API error " + errorCode)
        {
        }
    }
}

/*
 * Read-only identity a license caller presents: name, address, process, connection and version.
 */
using System;

namespace NoahDataInterfaces
{
    public interface ICallerInfo
    {
        string Name { get; }
        string IPAddress { get; }
        int ClientPid { get; }
        Guid ConnectionGUID { get; }
        string ClientVersion { get; }
    }
}

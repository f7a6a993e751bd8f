using NoahDataInterfaces;

namespace NoahServerLib
{
    /// <summary>
    /// A connected NOAH client and its caller info
    /// </summary>
    public interface INoahClient : ICallerInfo
    {
    }
}

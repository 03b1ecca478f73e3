// Stand-in for the host platform's I4Framework.Define enums. ERR, Error and ERROR name one level.
namespace I4Framework.Define
{
    public enum LogStatus
    {
        INFO,
        WARN,
        ERR,
        Error = ERR,
        ERROR = ERR
    }

    public enum MessageType
    {
        APPEND
    }
}

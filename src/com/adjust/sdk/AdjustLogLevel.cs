/*
 * Orders log levels by number, from Verbose (1) up to Suppress (7).
 */
namespace com.adjust.sdk
{
    public enum AdjustLogLevel
    {
        Verbose = 1,
        Debug = 2,
        Info = 3,
        Warn = 4,
        Error = 5,
        Assert = 6,
        Suppress = 7
    };
}

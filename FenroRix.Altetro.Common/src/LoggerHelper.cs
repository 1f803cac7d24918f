/*
 * Static facade that sends error, information, warning and debug messages to one shared
 * Microsoft.Extensions.Logging ILogger. Init stores that logger for the whole process and must run
 * before any other call, because every method uses Logger directly and Logger stays null until
 * Init runs.
 */
using Microsoft.Extensions.Logging;

namespace FenroRix.Altetro.Common;

public class LoggerHelper
{
    public static ILogger Logger { get; private set; }

    public static void Init(ILogger logger)
    {
        Logger = logger;
    }

    public static void Error(Exception e, string message, params object[] args)
    {
        Logger.LogError(e, message, args);
    }

    public static void Error(Exception e)
    {
        Logger.LogError(e, string.Empty);
    }

    public static void Error(string message, params object[] args)
    {
        Logger.LogError(message, args);
    }

    public static void Info(string message, params object[] args)
    {
        Logger.LogInformation(message, args);
    }

    public static void Warning(string message, params object[] args)
    {
        Logger.LogWarning(message, args);
    }

    public static void Debug(string message, params object[] args)
    {
        Logger.LogDebug(message, args);
    }
}

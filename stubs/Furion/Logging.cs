// Stands in for the Furion framework: static loggers, string log extensions, console format and file sinks.
using System.Collections.Concurrent;
using Furion;
using Furion.Logging;
using Microsoft.Extensions.Configuration;
using Microsoft.Extensions.Logging;
using Microsoft.Extensions.Logging.Console;

namespace Furion.Logging
{
    /// <summary>Loggers usable before the host exists; they switch to the host's factory once it is built.</summary>
    public static class Log
    {
        internal static readonly ILoggerFactory Standalone = LoggerFactory.Create(b => b.AddSimpleConsole());

        internal static ILoggerFactory Factory { get; set; } = Standalone;

        public static ILogger CreateLogger<T>() => new ForwardingLogger(typeof(T).FullName!);

        internal static ILogger CreateLogger(string category) => new ForwardingLogger(category);

        private sealed class ForwardingLogger(string category) : ILogger
        {
            private ILogger Current => Factory.CreateLogger(category);

            public IDisposable? BeginScope<TState>(TState state) where TState : notnull => Current.BeginScope(state);

            public bool IsEnabled(LogLevel logLevel) => Current.IsEnabled(logLevel);

            public void Log<TState>(LogLevel logLevel, EventId eventId, TState state, Exception? exception, Func<TState, Exception?, string> formatter) =>
                Current.Log(logLevel, eventId, state, exception, formatter);
        }
    }

    public sealed class ConsoleLogOptions
    {
        public string DateFormat { get; set; }

        public bool WithTraceId { get; set; }
    }

    public sealed class LogMessage
    {
        public LogLevel LogLevel { get; init; }

        public string Message { get; init; }
    }

    public sealed class FileLoggerOptions
    {
        /// <summary>Turns the configured template (Logging:File:FileName, {0} = time, {1} = sink name) into a path.</summary>
        public Func<string, string> FileNameRule { get; set; }

        public Func<LogMessage, bool> WriteFilter { get; set; }
    }

    /// <summary>Appends the messages its filter takes as lines "time level category message exception".</summary>
    internal sealed class FileLoggerProvider(FileLoggerOptions options) : ILoggerProvider
    {
        private static readonly ConcurrentDictionary<string, object> Locks = new();

        public ILogger CreateLogger(string categoryName) => new FileLogger(options, categoryName);

        public void Dispose()
        {
        }

        private sealed class FileLogger(FileLoggerOptions options, string category) : ILogger
        {
            public IDisposable? BeginScope<TState>(TState state) where TState : notnull => null;

            public bool IsEnabled(LogLevel logLevel) => logLevel != LogLevel.None;

            public void Log<TState>(LogLevel logLevel, EventId eventId, TState state, Exception? exception, Func<TState, Exception?, string> formatter)
            {
                var message = new LogMessage { LogLevel = logLevel, Message = formatter(state, exception) };
                if (options.WriteFilter?.Invoke(message) == false) return;
                var path = Path.GetFullPath(options.FileNameRule(App.Configuration?["Logging:File:FileName"] ?? "logs/{0:yyyy-MM-dd}_{1}.log"));
                lock (Locks.GetOrAdd(path, _ => new object()))
                {
                    Directory.CreateDirectory(Path.GetDirectoryName(path)!);
                    File.AppendAllText(path, $"{DateTimeOffset.Now:yyyy-MM-dd HH:mm:ss.fff} {logLevel} {category} {message.Message} {exception}{Environment.NewLine}");
                }
            }
        }
    }
}

namespace Furion.Logging.Extensions
{
    /// <summary>Logs a string literally (never as a message template).</summary>
    public static class StringLoggingExtensions
    {
        private static readonly ILogger Logger = Log.CreateLogger("System.Logging.StringLogging");

        public static void LogInformation(this string message) => Logger.LogInformation("{Message}", message);

        public static void LogError(this string message) => Logger.LogError("{Message}", message);
    }
}

namespace Microsoft.Extensions.DependencyInjection
{
    public static class LoggingServiceCollectionExtensions
    {
        /// <summary>Sets the console's timestamp format and whether scopes (trace ids) are shown.</summary>
        public static IServiceCollection AddConsoleFormatter(this IServiceCollection services, Action<ConsoleLogOptions> configure)
        {
            var options = new ConsoleLogOptions();
            configure(options);
            // Naming the formatter makes the console logger use these options, not its legacy ones.
            services.Configure<ConsoleLoggerOptions>(o => o.FormatterName = ConsoleFormatterNames.Simple);
            return services.Configure<SimpleConsoleFormatterOptions>(o =>
            {
                o.TimestampFormat = options.DateFormat + " ";
                o.IncludeScopes = options.WithTraceId;
            });
        }

        /// <summary>Adds one more file sink on each call.</summary>
        public static IServiceCollection AddFileLogging(this IServiceCollection services, Action<FileLoggerOptions> configure)
        {
            var options = new FileLoggerOptions();
            configure(options);
            return services.AddSingleton<ILoggerProvider>(new FileLoggerProvider(options));
        }
    }
}

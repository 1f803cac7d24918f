/*
 * Sets up shared web host services: console logging, two file logs split by level, hosted
 * background services found by scanning loaded assemblies for a marker attribute, and
 * message-queue connection settings. Queue settings come from a remote call, and each successful
 * fetch is cached in a temp file that becomes the fallback when the call fails. A private helper
 * does the type scan and returns every type that carries the given attribute.
 */
using System.Reflection;
using Furion;
using Furion.Logging;
using Furion.Logging.Extensions;
using FenroRix.Altetro.Common;
using FenroRix.BrideTro.Core;
using Microsoft.Extensions.DependencyInjection;
using Microsoft.Extensions.Hosting;
using Microsoft.Extensions.Logging;

namespace FenroRix.BrideTro.Web.Core
{
    public static class Extensions
    {
        /// <summary>
        /// 添加 Console 日志记录
        /// </summary>
        /// <param name="services"></param>
        /// <returns></returns>
        public static IServiceCollection AddAltetroLogger(this IServiceCollection services)
        {
            services.AddConsoleFormatter(option =>
            {
                option.DateFormat = "yyyy-MM-dd HH:mm:ss";
                option.WithTraceId = true;
            });
            services.AddFileLogging(options =>
            {
                // The configured file name is used as a format template, with placeholder {0} set
                // to the current time and {1} set to "info".
                options.FileNameRule = fileName => string.Format(fileName, DateTimeOffset.Now, "info");
                // Critical, Debug and Trace are left out here, and Error also matches the second
                // sink, so errors are written to both files.
                options.WriteFilter = message => message.LogLevel is LogLevel.Information or LogLevel.Warning or LogLevel.Error;
            });

            services.AddFileLogging(options =>
            {
                options.FileNameRule = fileName => string.Format(fileName, DateTimeOffset.Now, "err");
                options.WriteFilter = message => message.LogLevel is LogLevel.Error;
            });
            return services;
        }



        /// <summary>
        /// 添加后台任务
        /// </summary>
        /// <param name="services"></param>
        /// <returns></returns>
        /// <exception cref="InvalidOperationException"></exception>
        public static IServiceCollection AddAltetroTasks(this IServiceCollection services)
        {
            var backgroundTaskTypes = LoadTypeInfos<AltetroBackgroundTaskAttribute>();

            foreach (var item in backgroundTaskTypes)
            {
                // Throws on the first marked type that is not a hosted service, and types
                // registered before it stay in the collection.
                if (!typeof(IHostedService).IsAssignableFrom(item))
                {
                    throw new InvalidOperationException($"[{item.Name}] 未实现 <IHostedService> 接口");
                }
                // Add rather than TryAdd gives every marked type its own singleton, which the host
                // starts.
                var serviceDescriptor = new ServiceDescriptor(typeof(IHostedService), item, ServiceLifetime.Singleton);
                services.Add(serviceDescriptor);
            }
            return services;
        }

        /// <summary>
        /// 设置MQ的连接参数，连接失败则启动临时文件
        /// </summary>
        public static void SetMqConnection(this IServiceCollection services)
        {
            RabbitMqSetting mq;
            string tempPath = Path.Combine(Path.GetTempPath(), "940d50edbcc04e88b5cec06fa14ae6f7.json");
            try
            {
                // .Result blocks startup until the remote call finishes, and a fault surfaces as
                // an exception caught below.
                mq = RequestHelper.GetMqSettingAsync().Result;
                // Caches the fetched settings for the fallback path, and if this write fails, the
                // catch still reads the previous copy.
                File.WriteAllText(tempPath, mq.ToJson());

            }
            catch (Exception e)
            {
                $"读取服务器MQ配置错误：{e}".LogError();
                try
                {
                    mq = File.ReadAllText(tempPath).ToObject<RabbitMqSetting>();
                }
                catch (Exception ex)
                {
                    $"读取本地的临时MQ配置文件出现错误：{ex}".LogError();
                    // With neither remote nor cached settings, the exception propagates and stops
                    // service registration.
                    throw;
                }
            }

            SettingHelper.SetMqConnection(mq);
        }

        #region Private Methods

        /// <summary>
        /// 加载类型
        /// </summary>
        /// <typeparam name="T"></typeparam>
        /// <returns></returns>
        private static Type[] LoadTypeInfos<T>()
            where T : Attribute
        {
            // Flattens the types of every assembly and keeps only those with attribute T applied.
            return App.Assemblies.SelectMany(assembly => assembly.GetTypes(), (assembly, type) => new { assembly, type })
                .Select(x => new { x.type, attribute = x.type.GetCustomAttribute<T>() })
                .Where(x => x.attribute != null)
                .Select(x => x.type)
                .ToArray();
        }
        #endregion
    }
}

/*
 * Loads configuration once, in the static constructor, from JSON files in the working directory
 * and exposes each section as a typed object. Most section getters throw when one key field is
 * empty, so a missing section fails at first use rather than at startup. SetRedisConn and
 * SetMqConnection replace the Redis string and RabbitMQ settings after loading. They take effect
 * only if called before RedisClient or MQConn first read these values, since those build their
 * connections once.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using Microsoft.Extensions.Configuration;

namespace FenroRix.Altetro.Common;

public static class SettingHelper
{
    /// <summary>
    /// Bound from the "ExcludeUserIds" array, and stays empty when the section is absent.
    /// </summary>
    public static List<Guid> ExcludeUserIds { get; }

    private static string? redisConnection;

    public static string RedisConnection
    {
        get {
            if (redisConnection is null || redisConnection.IsEmpty()) {
                throw new Exception("缺少【RedisConnection】配置");
            }
            return redisConnection;
        }
        set => redisConnection = value;
    }

    private static RabbitMqSetting rabbitMqConnection = new RabbitMqSetting();
    public static RabbitMqSetting RabbitMqConnection
    {
        get {
            // Only Host is checked. A configuration with Host but no Port produces port 0 in the
            // AMQP URI.
            if (rabbitMqConnection.Host.IsEmpty()) {
                throw new Exception("缺少【RabbitmqConnection】配置");
            }
            return rabbitMqConnection;
        }
    }

    private static WechatSetting wechat = new WechatSetting();
    public static WechatSetting Wechat
    {
        get {
            if (wechat.AppId.IsEmpty()) {
                throw new Exception("缺少【Wechat】配置");
            }
            return wechat;
        }
    }

    private static YcfkSetting ycfk = new YcfkSetting();
    public static YcfkSetting Ycfk
    {
        get {
            if (ycfk.Domain.IsEmpty()) {
                throw new Exception("缺少【Ycfk】配置");
            }
            return ycfk;
        }
    }

    private static AppSettings appSettings = new AppSettings();
    public static AppSettings AppSettings
    {
        get {
            if (appSettings.FileService.IsEmpty()) {
                throw new Exception("缺少【AppSettings】配置");
            }
            return appSettings;
        }
    }

    private static JdSetting jd = new JdSetting();
    public static JdSetting JdSetting
    {
        get {
            if (jd.Domain.IsEmpty()) {
                throw new Exception("缺少【Jingdong】配置");
            }
            return jd;
        }
    }

    /// <summary>
    /// Bind fills the objects that already exist, so any field absent from the files keeps its
    /// default. If "RedisConnection" is missing, a null is stored and the RedisConnection getter
    /// throws later.
    /// </summary>
    static SettingHelper()
    {
        ExcludeUserIds = [];
        IConfigurationRoot config = LoadJsonFile();
        SetRedisConn(config["RedisConnection"]!);
        config.GetSection("RabbitmqConnection").Bind(rabbitMqConnection);
        config.GetSection("Wechat").Bind(wechat);
        config.GetSection("Ycfk").Bind(ycfk);
        config.GetSection("ExcludeUserIds").Bind(ExcludeUserIds);
        config.GetSection("AppSettings").Bind(appSettings);
        config.GetSection("Jingdong").Bind(jd);
    }

    /// <summary>
    /// Example: the files ./appsettings.json, ./appsettings.Development.json and ./package.json.
    /// The first pass keeps appsettings.json and package.json. The Development file is appended
    /// only in Development. The final filter drops package.json because its name lacks "setting".
    /// Since later sources override earlier ones, the development file wins on shared keys.
    /// </summary>
    private static IConfigurationRoot LoadJsonFile()
    {
        var files = new List<string>();
        var names = Directory.GetFiles("./", "*.json").OrderBy(a => a);
        // 默认执行顺序 a-z A-Z
        names.ForEach(a => {
            if (a.Contains("development", StringComparison.CurrentCultureIgnoreCase)) return;
            files.Add(a);
        });
        // 后来执行的覆盖前面执行的, 配置会被替换， 所以这里根据环境加载
        if (Environment.GetEnvironmentVariable("ASPNETCORE_ENVIRONMENT") == "Development") {
            names.ForEach(a => {
                if (!a.Contains("development", StringComparison.CurrentCultureIgnoreCase)) return;
                files.Add(a);
            });
        }
        var builder = new ConfigurationBuilder();
        foreach (string a in files) {
            if (a.Contains("setting", StringComparison.CurrentCultureIgnoreCase)) {
                builder.AddJsonFile(Path.GetFullPath(a));
            }
        }
        return builder.Build();
    }

    public static void SetRedisConn(string config)
    {
        redisConnection = config;
    }

    public static void SetMqConnection(RabbitMqSetting setting)
    {
        rabbitMqConnection = setting;
    }
}

public class RabbitMqSetting
{
    public string Host { get; set; } = null!;
    public int Port { get; set; }
    public string UserName { get; set; } = null!;
    public string Password { get; set; } = null!;
    public string VirtualHost { get; set; } = null!;

    public override string ToString()
    {
        return $"amqp://{this.UserName}:{this.Password}@{this.Host}:{this.Port}/{this.VirtualHost}";
    }
}

/*
 * Plays order and media notification sounds, either on the local audio device or by handing a
 * voice-notify message to RedisBus.NotifyCashier when the voice setting's device type is Cashier.
 * Local playback runs on a background task that waits until the clip finishes, so the reader and
 * device are disposed only afterwards, and errors are logged rather than thrown. It also keeps the
 * outgoing-order print tasks as one JSON list under a single Redis key. The set and remove methods
 * read, change and rewrite that whole list inside one shared lock.
 */
using Furion.DependencyInjection;
using FenroRix.Altetro.Common;
using FenroRix.BrideTro.Application.Dtos;
using NAudio.Wave;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using Furion.Logging.Extensions;

namespace FenroRix.BrideTro.Application
{
    public static class AltetroHelper
    {
        /// <summary>
        /// 播放外卖提示音
        /// </summary>
        /// <param name="dto"></param>
        public static void PlayOrderNotify(StoreOrderDto? dto = null)
        {
            // When a voice setting exists and its DeviceType string equals the Cashier enum name,
            // playback is delegated to the cashier, the order dto travels with the message, and
            // nothing plays locally.
            if(GlobalData.VoiceSetting != null && GlobalData.VoiceSetting.DeviceType == NotifyDeviceType.Cashier.ToString())
            {
                RedisBus.NotifyCashier.Publish(new RedisMessageDto(RedisNotifyType.VoiceNotify, new { Type = MediaType.StoreOrder.ToString(), Data = dto }));
                return;
            }
            // The path is built from the application's base directory, so the asserts folder must
            // be deployed alongside the executable.
            var path = Path.Combine(AppContext.BaseDirectory, "asserts", "1.mp3");
            // The caller returns at once, and both playback and its errors stay on a thread-pool
            // task.
            Task.Run(() =>
            {
                try
                {
                    using var reader = new AudioFileReader(path);
                    using var outputDevice = new WaveOutEvent();
                    outputDevice.Init(reader);
                    outputDevice.Volume = 1f; // 正常1倍音量
                    outputDevice.Play();
                    // Polling once a second keeps the using scope alive until playback stops;
                    // leaving earlier would dispose the device and cut the sound off.
                    while (outputDevice.PlaybackState == PlaybackState.Playing)
                    {
                        System.Threading.Thread.Sleep(1000);
                    }
                }
                catch (Exception ex)
                {
                    $"音乐播放错误：{ex}".LogError();
                }
            });


           


        }

        public static void PlayMedia(MediaType type)
        {
            if (GlobalData.VoiceSetting != null && GlobalData.VoiceSetting.DeviceType == NotifyDeviceType.Cashier.ToString())
            {
                RedisBus.NotifyCashier.Publish(new RedisMessageDto(RedisNotifyType.VoiceNotify, new { Type = type.ToString() }));
                return;
            }
            // The file name is the enum member name, so MediaType.StoreOrder maps to
            // asserts\media\StoreOrder.m4a, and every member passed in needs a matching file.
            var path = Path.Combine(AppContext.BaseDirectory, "asserts\\media", $"{type}.m4a");
            Task.Run(() =>
            {
                try
                {
                    using var reader = new AudioFileReader(path);
                    using var outputDevice = new WaveOutEvent();
                    outputDevice.Init(reader);
                    outputDevice.Volume = 1f; // 正常1倍音量
                    outputDevice.Play();
                    while (outputDevice.PlaybackState == PlaybackState.Playing)
                    {
                        System.Threading.Thread.Sleep(1000);
                    }
                }
                catch (Exception ex)
                {
                    $"语音播放错误：{ex}".LogError();
                }
            });




        }
        /// <summary>
        /// Serializes the read-change-write cycles on the shared Redis key for callers within this
        /// process.
        /// </summary>
        static object lockObj = new();

        static string OutOrderPrintTaskKey { get; } = "altetro:OutOrderPrintTaskKey";

        public static void SetOutOrderPrintTask(PrintContentDto<OutOrderDto> dto)
        {
            lock (lockObj)
            {
                var tasks = GetOutOrderPrintTask();
                // Matching on Content.Code makes this an upsert: an existing task with the same
                // code is removed, and the new one is added at the end.
                var line = tasks.FirstOrDefault(a => a.Content.Code == dto.Content.Code);
                if (line != null)
                {
                    tasks.Remove(line);
                }
                tasks.Add(dto);
                // The whole list is rewritten, and its 10-hour expiry restarts on every write.
                RedisClient.Database.StringSet(OutOrderPrintTaskKey, tasks.ToJson(), TimeSpan.FromHours(10));

            }
        }
        public static List<PrintContentDto<OutOrderDto>> GetOutOrderPrintTask()
        {
            var value = RedisClient.Database.StringGet(OutOrderPrintTaskKey);
            if (value.HasValue == false)
            {
                // A missing or expired key yields an empty list rather than null.
                return [];
            }
            return value.ToString().ToObject<List<PrintContentDto<OutOrderDto>>>();
        }

        public static void RemoveOutOrderPrintTask(List<PrintContentDto<OutOrderDto>> dtos)
        {
            lock (lockObj)
            {
                var tasks = GetOutOrderPrintTask();
                // Tasks whose codes appear in dtos are dropped, and codes that are not present are
                // ignored. An empty dtos still rewrites the list and refreshes the expiry.
                var codes = dtos.Select(a => a.Content.Code).ToList();
                tasks.RemoveAll(a => codes.Contains(a.Content.Code));
                RedisClient.Database.StringSet(OutOrderPrintTaskKey, tasks.ToJson(), TimeSpan.FromHours(10));

            }
        }
    }
}

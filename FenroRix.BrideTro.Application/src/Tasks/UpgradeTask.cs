/*
 * Runs once after startup: waits five seconds, compares the client API version with the local
 * version and, if they differ, downloads the service executable into the web root and publishes
 * the result through the static UpgradeDto. GetCashierSoft separately downloads the cashier
 * executable and returns its bytes to the caller without saving them.
 */
using System.Net.Http;
using System.Runtime;
using FenroRix.Altetro.Common;
using FenroRix.BrideTro.Core;
using Microsoft.Extensions.Hosting;
using Furion;
using Furion.Logging.Extensions;

namespace FenroRix.BrideTro.Application.Tasks;

/// <summary>
/// 软件升级任务
/// </summary>
[AltetroBackgroundTask]
public class UpgradeTask:BackgroundService
{
    /// <summary>
    /// Holds (false, null) until a download has been written to disk; other code reads this static
    /// to learn whether an upgrade file is ready.
    /// </summary>
    public static UpgradeApiDto UpgradeDto { get; set; }=new UpgradeApiDto(false, null);
    
    /// <summary>
    /// 检测版本，下载升级包
    /// </summary>
    /// <param name="stoppingToken"></param>
    protected override async Task ExecuteAsync(CancellationToken stoppingToken)
    {
        // This delay sits outside the try block, so a cancellation here ends the task without
        // being logged.
        await Task.Delay(5000, stoppingToken);
        try
        {
           
            // Matching versions end the task; there is no loop, so the check is not repeated.
            if (await RequestHelper.GetClientApiVersion() ==RequestHelper.Version)
            {
                return;
            }
            
            var path = App.WebHostEnvironment.WebRootPath;
            var filepath = Path.Combine(path, "dorbetor-service.exe");
            var url = RequestHelper.DownLoadAddress + "/download/api/dorbetor-service.exe";

            // In development the download address is replaced by a fixed URL.
            if (App.WebHostEnvironment.IsDevelopment())
            {
                url = "https://src.example/download/api/dorbetor-service.exe";
            }

            using var httpClient = new HttpClient();
            var response = await httpClient.GetAsync(url, stoppingToken);
            response.EnsureSuccessStatusCode();
            var readStream = await response.Content.ReadAsStreamAsync();
            var filebyte = new byte[readStream.Length];
            await readStream.ReadAsync(filebyte);
            // Overwrites any existing file at this path.
            File.WriteAllBytes(filepath, filebyte);
       
            UpgradeDto = new UpgradeApiDto(true, filepath);
           
        }
        catch (Exception e)
        {
            ("软件升级错误："+e.StackTrace).LogError();
        }
    }

    /// <summary>
    /// 下载收银端升级包
    /// </summary>
    /// <returns></returns>
    public static async Task<byte[]> GetCashierSoft()
    {
        var url = RequestHelper.DownLoadAddress + "/download/client/dorbetor-cashier.exe";
        if (App.WebHostEnvironment.IsDevelopment())
        {
            url = "https://src.example/download/client/dorbetor-cashier.exe";
        }
        using var httpClient = new HttpClient();
        var response = await httpClient.GetAsync(url);
        response.EnsureSuccessStatusCode();
        var readStream = await response.Content.ReadAsStreamAsync();
        var filebyte = new byte[readStream.Length];
        await readStream.ReadAsync(filebyte);
        return filebyte;
    }
}

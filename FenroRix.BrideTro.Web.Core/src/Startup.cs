/*
 * Furion startup that registers logging, remote requests, message-queue settings, the event bus, a
 * distributed memory cache, attribute-marked background tasks and Newtonsoft-based controllers,
 * then builds the HTTP pipeline. SetMqConnection runs during registration, so startup fails if
 * neither the remote settings nor the temp-file copy can be read.
 */
using Furion;
using FenroRix.Altetro.Common;
using Microsoft.AspNetCore.Builder;
using Microsoft.AspNetCore.Hosting;
using Microsoft.Extensions.DependencyInjection;
using Microsoft.Extensions.Hosting;

namespace FenroRix.BrideTro.Web.Core
{
    public class Startup : AppStartup
    {
        public void ConfigureServices(IServiceCollection services)
        {
            services.AddAltetroLogger();
            LoggerHelper.Init(
                Furion.Logging.Log.CreateLogger<LoggerHelper>());
            
            services.AddRemoteRequest();


            //读取MQ配置
            services.SetMqConnection();

            //添加事件总线
            services.AddEventBus();

            //服务端添加缓存
            services.AddDistributedMemoryCache();


            //添加后台任务
            services.AddAltetroTasks();

            //添加控制器和json选项
            services.AddControllers()
                .AddNewtonsoftJson(option =>
                {
                    option.SerializerSettings.DateFormatString = "yyyy-MM-dd HH:mm:ss";
                    // Ignore skips repeated references in cyclic object graphs instead of throwing
                    // during serialization.
                    option.SerializerSettings.ReferenceLoopHandling =
                        Newtonsoft.Json.ReferenceLoopHandling.Ignore;
                })
                .AddInjectWithUnifyResult();
        }

        public void Configure(IApplicationBuilder app, IWebHostEnvironment env)
        {
            if (env.IsDevelopment())
            {
                app.UseDeveloperExceptionPage();
            }

            // Static files are served before routing, so requests for matching files never reach
            // the controllers.
            app.UseStaticFiles();

            app.UseRouting();
            // Placed between routing and endpoints so authorization can see the matched endpoint's
            // metadata.
            app.UseAuthorization();

            app.UseInject(string.Empty);

            app.UseEndpoints(endpoints =>
            {
                endpoints.MapControllers();
            });
        }
    }
}

/*
 * Exposes a GET endpoint c that publishes a new random Guid on MQClients.StoreInfo.
 */
using FenroRix.Altetro.Common;

using Furion.DynamicApiController;

using Microsoft.AspNetCore.Mvc;

namespace FenroRix.BrideTro.Application;

public class TestAppService : IDynamicApiController
{
    [HttpGet("c")]
    public void C()
    {
        MQClients.StoreInfo.Publish(Guid.NewGuid());
    }
}

using FenroRix.Altetro.Common;

using Furion.DynamicApiController;

using Microsoft.AspNetCore.Mvc;

namespace FenroRix.BrideTro.Application;

public class TestAppService : IDynamicApiController
{
    [HttpGet("c")]
    public void C()
    {
        // The publish task is discarded, so the request returns without waiting for it or seeing
        // its errors.
        _ = MQClients.StoreInfo.Publish(Guid.NewGuid());
    }
}

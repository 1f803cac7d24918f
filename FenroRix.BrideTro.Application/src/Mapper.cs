using FenroRix.Altetro.Common;
using FenroRix.BrideTro.Core;
using Mapster;

namespace FenroRix.BrideTro.Application
{
    /// <summary>
    /// Mapster registration hook, scanned at start; a stored order keeps its whole dto as JSON in Data.
    /// </summary>
    public class Mapper : IRegister
    {
        public Mapper()
        {
        }

        public void Register(TypeAdapterConfig config)
        {
            config.ForType<StoreOrderDto, StoreOrder>().Map(dest => dest.Data, src => src.ToJson());
        }
    }
}

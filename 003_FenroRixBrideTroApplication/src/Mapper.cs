using Mapster;

namespace FenroRix.BrideTro.Application
{
    /// <summary>
    /// Mapster registration hook; no custom mappings are registered yet.
    /// </summary>
    public class Mapper : IRegister
    {
        public Mapper()
        {
        }

        public void Register(TypeAdapterConfig config)
        {
        }
    }
}

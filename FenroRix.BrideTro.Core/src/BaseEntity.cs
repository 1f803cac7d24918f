/*
 * Abstract Guid-keyed entity base whose constructor sets CreatedTime to the current local
 * DateTimeOffset.
 */
using Furion.DatabaseAccessor;

namespace FenroRix.BrideTro.Core;

public abstract class BaseEntity : Entity<Guid>
{
    public BaseEntity()
    {
        CreatedTime = DateTimeOffset.Now;
    }
}

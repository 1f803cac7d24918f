/*
 * Abstract base that gives each DTO deriving from it an optional Guid Id.
 */
namespace FenroRix.Altetro.Common;

public abstract class BaseDto
{
    public Guid? Id { get; set; }
}

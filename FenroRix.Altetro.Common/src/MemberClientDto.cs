/*
 * Groups an optional AppUserDto member with an optional list of UserCouponDto coupons.
 */
namespace FenroRix.Altetro.Common;

public class MemberClientDto
{
    public AppUserDto? Member { get; set; }

    public List<UserCouponDto>? Coupons { get; set; }
}

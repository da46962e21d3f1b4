/*
 * Checks that EnumHelper maps the AuditStatus and ApplyingStatus members to their numbers and
 * back, from both string and int input.
 */
using Xunit;

public class EnumHelperTests
{
    [Fact]
    public void MapsNumbersAndMembersBothWays()
    {
        Assert.Equal(2, EnumHelper.GetNumberByEnum<AuditStatus>(AuditStatus.Pass));
        Assert.Equal(4, EnumHelper.GetNumberByEnum<ApplyingStatus>(ApplyingStatus.AdminCancel));
        Assert.Equal(AuditStatus.Deny, EnumHelper.GetEnumbyNumber<AuditStatus>("3"));
        Assert.Equal(ApplyingStatus.UserCancel, EnumHelper.GetEnumbyNumber<ApplyingStatus>(2));
    }
}

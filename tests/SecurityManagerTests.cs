/*
 * xUnit tests that check the default access table's rows and rights, and that an account name
 * which cannot be resolved fails with its name in the error.
 */
using System.Security.Principal;
using NetLimiter.Service;
using NetLimiter.Service.Security;
using Xunit;

public class SecurityManagerTests
{
    [Fact]
    public void DefaultTableAllowsUsersAndAdministratorsToMonitorAndControl()
    {
        var table = SecurityManager.CreateDefaultAccessTable();

        // Row order is part of the contract, with Users first and then Administrators; their SIDs
        // are the well-known built-in group identifiers.
        Assert.Equal(2, table.Count);
        Assert.Equal(@"BUILTIN\Users", table[0].Name);
        Assert.Equal("S-1-5-32-545", table[0].Sid);
        Assert.Equal(@"BUILTIN\Administrators", table[1].Name);
        Assert.Equal("S-1-5-32-544", table[1].Sid);
        Assert.All(table, r => Assert.Equal(Rights.Monitor | Rights.Control, r.AllowedRights));
        // Zero denied rights means no row takes away any of the rights it allows.
        Assert.All(table, r => Assert.Equal((Rights)0, r.DeniedRights));
    }

    [Fact]
    public void UnresolvedIdentityThrowsWithItsName()
    {
        // Building a row from an account name that cannot be resolved throws NLException.
        var ex = Assert.Throws<NLException>(() => new AccessTableRow(new NTAccount(@"NOWHERE\nobody-here")));

        Assert.Contains(@"NOWHERE\nobody-here", ex.Message);
    }
}

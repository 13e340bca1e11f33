/*
 * Checks how a FilterSearcher turns a path, local port, remote address and protocol into a filter
 * and then finds that filter among others, along with filter cloning and case-insensitive AppId
 * comparison. Searcher builds a fresh searcher for each call, so Create and Search always see the
 * same four criteria.
 */
using System.Linq;
using CoreLib.Net;
using NetLimiter.Service;
using NLClientApp.Core;
using Xunit;

public class FilterTests
{
    static FilterSearcher Searcher() => new FilterSearcher
    {
        Path = @"C:\Program Files\App\app.exe",
        LocalPort = 80,
        RemoteAddress = IPAddress.Parse("10.0.0.5"),
        IpProtocol = 6
    };

    [Fact]
    public void CreateBuildsOneFunctionPerCriterionAndTheName()
    {
        var f = Searcher().Create();

        // The name joins the file name, local port, remote address and protocol, with protocol 6
        // shown as TCP.
        Assert.Equal("app.exe:80-10.0.0.5:TCP", f.Name);
        // These casts rely on Create emitting the functions in this order: path, local port,
        // remote address, protocol.
        Assert.Equal(@"C:\Program Files\App\app.exe", ((FFPathEqual)f.Functions[0]).Values.Single().Path);
        Assert.Equal(80, ((FFLocalPortInRange)f.Functions[1]).Values.Single().End);
        Assert.Equal("10.0.0.5", ((FFRemoteAddressInRange)f.Functions[2]).Values.Single().Range.Start.ToString());
        Assert.Equal(6, ((FFProtocolEqual)f.Functions[3]).Values.Single());
        Assert.Equal(4, f.Functions.Count);
    }

    [Fact]
    public void SearchFindsOnlyTheExactFilter()
    {
        // Each decoy differs from match in one way: an extra function, a widened port range of 80
        // to 90, or another remote address.
        var match = Searcher().Create();
        var extra = Searcher().Create();
        extra.Functions.Add(new FFIsInternetTraffic());
        var portRange = Searcher().Create();
        portRange.Functions[1] = new FFLocalPortInRange(new PortRangeFilterValue(80, 90));
        var otherAddr = Searcher().Create();
        otherAddr.Functions[2] = new FFRemoteAddressInRange(new IPRangeFilterValue(IPAddress.Parse("10.0.0.6")));

        var found = Searcher().Search(new[] { extra, portRange, otherAddr, match }).ToList();

        // Assert.Single returns the only element, so the one result has to be the very instance
        // match.
        Assert.Same(match, Assert.Single(found));
    }

    [Fact]
    public void CloneKeepsIdAndCloneAsNewGetsANewOne()
    {
        var f = Searcher().Create();

        var clone = f.Clone();
        // Hashing an address fills the framework's cache field; that must not make it differ.
        ((FFRemoteAddressInRange)clone.Functions[2]).Values[0].Range.End.GetHashCode();
        Assert.Equal(f.Id, clone.Id);
        Assert.True(clone.IsCloneOf(f));
        Assert.Equal(f.Name, clone.Name);

        var fresh = f.CloneAsNew();
        Assert.NotEqual(f.Id, fresh.Id);
        // A filter made by CloneAsNew starts at revision zero and is no longer linked to its
        // source.
        Assert.Equal(0u, fresh.Revision);
        Assert.False(fresh.IsCloneOf(f));
    }

    [Fact]
    public void AppIdsDifferingOnlyInCaseAreOneKey()
    {
        // Both ids go into one HashSet, so both equality and the hash code have to ignore case.
        var ids = new System.Collections.Generic.HashSet<AppId> { new AppId(@"C:\Apps\app.exe"), new AppId(@"c:\apps\APP.EXE") };

        Assert.Single(ids);
    }

    [Fact]
    public void WildAppIdMatchesIgnoringCase()
    {
        var wild = new AppId(@"C:\Apps\*\app.exe");

        // The wildcard stands for the tools folder, and the .bak case shows that the match has to
        // cover the whole path, not just a prefix.
        Assert.True(wild.EqualsWild(new AppId(@"c:\apps\tools\APP.EXE")));
        Assert.False(wild.EqualsWild(new AppId(@"C:\Apps\tools\app.exe.bak")));
    }
}

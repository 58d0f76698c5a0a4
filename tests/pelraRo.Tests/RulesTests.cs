/*
 * Unit checks for pure rules: the reply pattern built for a query, how a band plan names a
 * frequency, and how a history entry prints.
 */
using System.Globalization;
using AvaloniapelraRo.Models;
using AvaloniapelraRo.Utilities;
using Xunit;

namespace pelraRo.Tests;

public class RulesTests
{
    /// <summary>
    /// A lowercase query still gets an uppercase pattern, and a query with no known reply gives
    /// null.
    /// </summary>
    [Theory]
    [InlineData("AG0;", @"AG0\d{3};")]
    [InlineData("fa;", @"FA\d{9};")]
    [InlineData("EX030103;", @"EX0301[^;]*;")]
    [InlineData("SS05;", @"SS05\d{5};")]
    [InlineData("FD000;", "??")]
    [InlineData("SV;", null)]
    [InlineData("ZZ;", null)]
    public void GenRegexpBuildsTheReplyPatternOfAQuery(string query, string? pattern) =>
        Assert.Equal(pattern, CatCommand.GenRegexp(query));

    [Fact]
    public void FindEntryNamesThePrimarySegmentAndEverySecondaryOne()
    {
        // Digital is added before CW, yet CW is named first; 14070000 matches both because it ends
        // CW and starts Digital.
        var plan = new BandPlan();
        plan.AddEntry(new BandPlanEntry("14070000", "14099000", "100", "100", "Secondary", "Digital"));
        plan.AddEntry(new BandPlanEntry("14000000", "14350000", "100", "100", "Primary", "20m"));
        plan.AddEntry(new BandPlanEntry("14000000", "14070000", "100", "100", "Secondary", "CW"));
        plan.AddEntry(new BandPlanEntry("3500000", "3570000", "100", "100", "Secondary", "CW"));

        Assert.Equal("20m CW Digital", plan.FindEntry(14070000));
        Assert.Equal("20m", plan.FindEntry(14200000));
        // With no primary segment over 3520000 the name falls back to General, and a frequency no
        // entry covers gives None.
        Assert.Equal("General CW", plan.FindEntry(3520000));
        Assert.Equal("None", plan.FindEntry(7000000));
        Assert.Throws<ArgumentOutOfRangeException>(() => new BandPlanEntry("1", "2", "100", "100", "Tertiary", "x"));
    }

    [Fact]
    public void HistoryEntryShowsTimeFrequencyModeAndAnnotation()
    {
        // Number text depends on culture, so the invariant culture fixes the comma separators
        // expected below.
        CultureInfo.CurrentCulture = CultureInfo.InvariantCulture;
        var time = new DateTime(2026, 12, 14, 13, 5, 9);
        Assert.Equal("13:05:09 : 14,074,000.0 : USB : ", new HistoryEntry(14074000, '2', time).ToString());
        // An unknown mode letter prints as ? while mode_c keeps the raw letter.
        var unknown = new HistoryEntry(7100000, 'Z', time) { Annotation = "DX" };
        Assert.Equal("13:05:09 : 7,100,000.0 : ? : DX", unknown.ToString());
        Assert.Equal('Z', unknown.mode_c);
    }
}

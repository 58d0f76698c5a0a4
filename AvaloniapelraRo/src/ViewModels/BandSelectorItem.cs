namespace AvaloniapelraRo.ViewModels;

/// <summary>
/// One entry of a band selector, named as the band table's BandLimits names it.
/// </summary>
public class BandSelectorItem(string? bandName, string? bandSelector)
{
    public string? BandName { get; } = bandName;
    public string? BandSelector { get; } = bandSelector;

    public override string? ToString() => BandName;
}

/*
 * Holds one band's name, selector and lower and upper limits; the constructor sets all four, each
 * stays nullable and settable.
 */
namespace AvaloniapelraRo.Models;

public class BandLimits
{
	public BandLimits ( double min, double max, string bandName, string bandSelector )
	{
		BandName = bandName;
		BandSelector = bandSelector;
		Max = max;
		Min = min;
	}

	public string? BandName { get; set; }
	public string? BandSelector { get; set; }
	public double? Max { get; set; }
	public double? Min { get; set; }
}

/*
 * Checks ZoneHelper's fares and towns: in the Sliema–Valletta cases fares step at passenger bands
 * 1–4, 5–7 and 8–12, a fare also depends on the towns' zones, and an unknown town prices as Sliema
 * does to Marsa. The town list must be sorted and hold 98 names.
 */
using System.Linq;
using taldetra;
using Xunit;

namespace tests
{
	public class ZoneHelperTests
	{
		[Theory]
		[InlineData(1, 12)]
		[InlineData(4, 12)]
		[InlineData(5, 18)]
		[InlineData(7, 18)]
		[InlineData(8, 25)]
		[InlineData(12, 25)]
		public void FareFollowsTheSizeBand(int passengers, int fare)
		{
			// Each band is tested at both edges, so 4→5 and 7→8 are where the fare steps.
			Assert.Equal(fare, ZoneHelper.GetPrice("Sliema", "Valletta", passengers));
		}

		[Fact]
		public void FareIsReadFromTheTownsZones()
		{
			Assert.Equal(11, ZoneHelper.GetZoneForLocation("Cospicua"));
			Assert.Equal(24, ZoneHelper.GetPrice("Attard", "Luqa", 6));
			Assert.Equal(ZoneHelper.GetPrice("Sliema", "Marsa", 3), ZoneHelper.GetPrice("Nowhere", "Marsa", 3));
		}

		[Fact]
		public void LocationsAreSortedAndEachIsInAZone()
		{
			var locations = ZoneHelper.GetLocations();
			Assert.Equal(locations.OrderBy(l => l).ToList(), locations);
			Assert.Equal(98, locations.Count);
			// Only the thirteen towns of zone 0 share its number with an unknown name.
			Assert.Equal(13, locations.Count(l => ZoneHelper.GetZoneForLocation(l) == 0));
		}
	}
}

/*
 * Prices a cab ride between named places by mapping each place to one of twelve zones and reading
 * a fixed fare table. GetLocations supplies the place names to choose from, and GetZoneForLocation
 * turns a name into a zone index from 0 to 11. GetPrice combines the two zones with a seat-count
 * tier. A name in GetLocations must be spelled exactly like a case label in GetZoneForLocation,
 * accents included, to land in its intended zone.
 */
using System;
using System.Collections.Generic;

namespace taldetra
{
	public class ZoneHelper
	{
		public ZoneHelper ()
		{
		}

		/// <summary>
		/// Example: from Valletta (zone 1) to Sliema (zone 0) with 5 seats gives tier 1, so the row
		/// is 1*3+1 = 4, the column is 0, and the price is 16.
		/// </summary>
		public static int GetPrice(string cityFrom, string cityTo, int numSeats)
		{
			var zoneFrom = GetZoneForLocation (cityFrom);
			var zoneTo = GetZoneForLocation (cityTo);

			// The table has 36 rows and 12 columns. Each origin zone has three consecutive rows,
			// one per seat tier, and each destination zone has one column. Zone 11 at tier 2
			// reaches row 35, the last row.
			var priceMatrix = new Single[,] {
				{ 7, 12, 12, 15, 16, 20, 24, 15, 20, 20, 20, 18 },
				{ 12, 18, 18, 21, 23, 25, 27, 21, 24, 24, 24, 22 },
				{ 17, 25, 25, 27, 30, 32, 34, 27, 28, 28, 28, 26 },

				{ 12, 12, 15, 18, 21, 22, 27, 19, 19, 17, 17, 15 },
				{ 16, 15, 18, 22, 24, 26, 30, 23, 23, 21, 21, 19 },
				{ 23, 20, 25, 27, 28, 30, 33, 27, 27, 26, 26, 24 },

				{ 12, 15, 12, 14, 14, 16, 23, 15, 19, 21, 21, 21 },
				{ 18, 18, 15, 17, 17, 22, 26, 19, 23, 24, 24, 24 },
				{ 25, 25, 20, 24, 24, 27, 30, 24, 27, 28, 28, 28 },

				{ 15, 18, 14, 13, 17, 14, 22, 18, 23, 23, 23, 22 },
				{ 21, 22, 17, 16, 20, 17, 26, 22, 27, 27, 27, 26 },
				{ 27, 27, 24, 20, 25, 24, 30, 27, 32, 32, 32, 30 },

				{ 16, 21, 14, 17, 12, 17, 24, 18, 21, 22, 22, 22 },
				{ 23, 24, 17, 20, 18, 20, 28, 22, 24, 26, 26, 26 },
				{ 30, 28, 24, 25, 25, 25, 32, 27, 30, 30, 30, 30 },

				{ 20, 22, 16, 14, 17, 13, 17, 18, 20, 25, 25, 24 },
				{ 25, 26, 22, 17, 20, 16, 20, 19, 25, 29, 29, 28 },
				{ 32, 30, 27, 24, 25, 20, 25, 24, 32, 32, 32, 32 },

				{ 24, 27, 23, 22, 24, 17, 13, 25, 27, 28, 28, 28 },
				{ 27, 30, 26, 26, 28, 20, 16, 29, 30, 32, 32, 32 },
				{ 34, 33, 30, 30, 32, 25, 20, 32, 32, 35, 35, 35 },

				{ 15, 19, 15, 18, 18, 17, 25, 15, 15, 20, 20, 15 },
				{ 20, 23, 19, 22, 22, 20, 29, 20, 19, 25, 25, 19 },
				{ 26, 27, 24, 27, 27, 25, 32, 25, 24, 32, 32, 24 },

				{ 20, 19, 19, 23, 21, 20, 27, 15, 12, 17, 18, 18 },
				{ 24, 23, 23, 27, 24, 25, 30, 19, 16, 20, 22, 22 },
				{ 28, 27, 27, 32, 30, 32, 32, 24, 24, 25, 27, 27 },

				{ 20, 17, 21, 23, 22, 25, 28, 20, 17, 12, 19, 19 },
				{ 24, 21, 24, 27, 26, 29, 32, 25, 20, 16, 23, 23 },
				{ 28, 26, 28, 32, 30, 32, 35, 32, 25, 24, 27, 27 },

				{ 20, 17, 21, 23, 22, 25, 28, 20, 18, 19, 17, 12 },
				{ 24, 21, 24, 27, 26, 29, 32, 25, 22, 23, 20, 16 },
				{ 28, 26, 28, 32, 30, 32, 35, 32, 27, 27, 25, 24 },

				{ 18, 15, 21, 22, 22, 24, 28, 15, 18, 19, 12, 12 },
				{ 22, 19, 24, 26, 26, 28, 32, 19, 23, 23, 16, 16 },
				{ 26, 24, 28, 30, 30, 32, 35, 24, 27, 27, 24, 24 },
			};

			var sizeOffset = 0;

			// Counts up to 4, including zero or negative ones, are tier 0; 5 to 7 are tier 1; 8 or
			// more are tier 2. Because the first branch already takes 4, the second branch in
			// effect starts at 5.
			if (numSeats <= 4) {
				sizeOffset = 0;
			} else if (numSeats >= 4 && numSeats <= 7) {
				sizeOffset = 1;
			} else
				sizeOffset = 2;

			// Both zones are between 0 and 11, since GetZoneForLocation returns nothing outside
			// that range, so the index stays within the table.
			var price = priceMatrix[zoneFrom * 3 + sizeOffset, zoneTo];


			// Every entry is a whole number, so the cast to int loses nothing.
			return (int)price;
		}
		/// <summary>
		/// Builds a new list on each call and sorts it with the default string comparison, so the
		/// result no longer keeps the places grouped by zone as they are written here.
		/// </summary>
		public static List<string> GetLocations()
		{
			var locations = new List<string> ( new string[] { "San Gwann","St Julians","Paceville","Swieqi","Madliena",
				"Pembroke","Sliema","Gzira","Ta' Xbiex","Msida","Swatar","Ibragg","Kappara", //0
				"Floriana","Hamrun","Pietà","Tal-Qroqq","St.Venera","University","Valletta","VISET","Virtu Ferry", //1
				"Attard","Balzan","Birkirkara","Ghargħur","Iklin","Lija","Mosta","Naxxar","Ta' Qali","Fleur De Lys", //2 
				"Bidnija","Bugibba","Burmarrad","Qawra","Salina","St Paul's Bay","Wardija","Xemxija","Mistra", "Bahar iċ-Ċagħaq", //3
				"Ganpula","Baħrija","Buskett","Dingli","Mdina","Mtarfa","Rabat", //4
				"Golden Bay","Manikata","Mġarr","Mellieħa","Gnejna Bay","Riviera Bay", "Ghajn Tuffieħa", //5
				"Cirkewwa", "Mellieha Bay", "Armier", "Paradise Bay", "Anchor Bay", "Little Armier", //6
				"Siggiewi","Zebbuġ","Qormi","Hal Farruġ","Marsa", //7
				"Ħaġar Qim","Kirkop","Mqabba","Qrendi","Safi","Zurrieq","Ghar Lapsi", //8
				"Birżebbuġa","Ghaxaq","Gudja","Hal Far","Marsaxlokk","Zejtun","Delimara","St Peter's Pool", "Luqa", "Airport", //9
				"Marsascala","Xghajra","Zabbar","Kalkara","Smart City","Fort Rinella", //10
				"Cospicua","Senglea","Vittoriosa","Fgura","Paola","Tarxien","St Lucija", "Addolorata Cemetery" //11
			});

			locations.Sort ();
			return locations;
		}
		/// <summary>
		/// The match is exact and case-sensitive, so spelling and accents must equal the case
		/// labels.
		/// </summary>
		public static int GetZoneForLocation(string location)
		{
			switch (location) {
			case "San Gwann":
			case "St Julians":
			case "Paceville":
			case "Swieqi":
			case "Madliena":
			case "Pembroke":
			case "Sliema":
			case "Gzira":
			case "Ta' Xbiex":
			case "Msida":
			case "Swatar":
			case "Ibragg":
			case "Kappara":
				return 0;
			case "Floriana":
			case "Hamrun":
			case "Pietà":
			case "Tal-Qroqq":
			case "St.Venera":
			case "University":
			case "Valletta":
			case "VISET":
			case "Virtu Ferry":
				return 1;
			case "Attard":
			case "Balzan":
			case "Birkirkara":
			case "Ghargħur":
			case "Iklin":
			case "Lija":
			case "Mosta":
			case "Naxxar":
			case "Ta' Qali":
			case "Fleur De Lys":
				return 2;
			case "Bidnija":
			case "Bugibba":
			case "Burmarrad":
			case "Qawra":
			case "Salina":
			case "St Paul's Bay":
			case "Wardija":
			case "Xemxija":
			case "Mistra":
			case "Bahar iċ-Ċagħaq":
				return 3;
			case "Ganpula":
			case "Baħrija":
			case "Buskett":
			case "Dingli":
			case "Mdina":
			case "Mtarfa":
			case "Rabat":
				return 4;
			case "Golden Bay":
			case "Manikata":
			case "Mġarr":
			case "Mellieħa":
			case "Gnejna Bay":
			case "Riviera Bay":
			case "Ghajn Tuffieħa":
				return 5;
			case "Cirkewwa":
			case "Mellieha Bay":
			case "Armier":
			case "Paradise Bay":
			case "Anchor Bay":
			case "Little Armier":
				return 6;
			case "Siggiewi":
			case "Zebbuġ":
			case "Qormi":
			case "Hal Farruġ":
			case "Marsa":
				return 7;
			case "Ħaġar Qim":
			case "Kirkop":
			case "Mqabba":
			case "Qrendi":
			case "Safi":
			case "Zurrieq":
			case "Ghar Lapsi":
				return 8;
			case "Birżebbuġa":
			case "Ghaxaq":
			case "Gudja":
			case "Hal Far":
			case "Marsaxlokk":
			case "Zejtun":
			case "Delimara":
			case "St Peter's Pool":
			case "Luqa":
			case "Airport":
				return 9;
			case "Marsascala":
			case "Xghajra":
			case "Zabbar":
			case "Kalkara":
			case "Smart City":
			case "Fort Rinella":
				return 10;
			case "Cospicua":
			case "Senglea":
			case "Vittoriosa":
			case "Fgura":
			case "Paola":
			case "Tarxien":
			case "St Lucija":
			case "Addolorata Cemetery":
				return 11;
			// Unknown names, including null, fall here and are priced as zone 0 instead of raising
			// an error.
			default:
			return 0;
		}
		}
	}
}

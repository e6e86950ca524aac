/*
 * Shows three fixed vehicles in a swipeable carousel and displays the selected vehicle's details
 * in labels below it. The labels are filled by UpdateText, once for position 0 at startup and
 * again on each PositionSelected event. Tapping the yellow BOOK CAB frame pushes a BookACabPage,
 * and the back button goes to the main page.
 */
using System;
using System.Collections.Generic;
using Xamarin.Forms;
using CarouselView.FormsPlugin.Abstractions;

namespace taldetra
{
	/// <summary>
	/// Plain data record for one carousel item; a Wheelchairs value of zero leaves the wheelchair
	/// text out of the passenger label.
	/// </summary>
	class Vehicle
	{
		public int Passengers { get; set; }
		public string Image { get; set; }
		public int Suitcases { get; set; }
		public int Wheelchairs { get; set; }
		public String Name { get; set; }
		public String Description { get; set; }
	}

	public class ViewFleetPage : ContentPage
	{
		CarouselView.FormsPlugin.Abstractions.CarouselViewControl fleetCarousel;
		Label vehicleName, description, lbPassengers, lbSuitcases, lbBookCab;
		/// <summary>
		/// The list order sets the carousel positions (0 to 2), and UpdateText uses those same
		/// positions as indexes, so the list must be filled before UpdateText(0) runs.
		/// </summary>
		List<Vehicle> lstVehicles = new List<Vehicle>();
		public ViewFleetPage()
		{
			Title = "VIEW FLEET";

			lstVehicles.Add(new Vehicle
			{
				Passengers = 3,
				Suitcases = 3,
				Wheelchairs = 0,
				Name = "Executive saloon cab",
				Image = "car1",
				Description = "Peugeot 508 EURO 6, full climate control"
			});

			lstVehicles.Add(new Vehicle
			{
				Passengers = 4,
				Suitcases = 4,
				Wheelchairs = 0,
				Name = "Executive station-wagon cab",
				Image = "car2",
				Description = "Peugeot 508 EURO 6, full climate control"
			});

			lstVehicles.Add(new Vehicle
			{
				Passengers = 8,
				Suitcases = 8,
				Wheelchairs = 0,
				Name = "Executive mini-van 8-seater",
				Image = "van1",
				Description = "Peugeot Traveller EURO 6, full climate control"
			});


			// carousel
			fleetCarousel = new CarouselView.FormsPlugin.Abstractions.CarouselViewControl();

			fleetCarousel.ItemsSource = lstVehicles;

			// The carousel creates a FleetView for each vehicle in the list.
			fleetCarousel.ItemTemplate = new DataTemplate(typeof(FleetView));

			// Starting at position 0 matches the UpdateText(0) call, so the labels agree with the
			// first vehicle shown.
			fleetCarousel.Position = 0;
			fleetCarousel.InterPageSpacing = 10;
			fleetCarousel.ShowIndicators = true;
			fleetCarousel.HeightRequest = 220;

			var lbOurFleet = new Label()
			{
				Text = "Our Fleet",
				FontSize = 30,
				HorizontalTextAlignment = TextAlignment.Center,
			};

			// These labels are fields, not locals, because UpdateText rewrites them each time the
			// selection changes.
			vehicleName = new Label()
			{
				FontSize = 20,
				HorizontalTextAlignment = TextAlignment.Center,
			};

			description = new Label()
			{
				HorizontalTextAlignment = TextAlignment.Center,
			};

			lbPassengers = new Label
			{
				VerticalOptions = LayoutOptions.CenterAndExpand,
				HorizontalTextAlignment = TextAlignment.Center,
				TextColor = Color.White
			};

			lbSuitcases = new Label
			{
				VerticalOptions = LayoutOptions.CenterAndExpand,
				HorizontalTextAlignment = TextAlignment.Center,
				TextColor = Color.White
			};

			lbBookCab = new Label()
			{
				VerticalTextAlignment = TextAlignment.Center,
				TextColor = Color.Black,
				HorizontalOptions = LayoutOptions.CenterAndExpand
			};

			// This call must come after the labels are created, because it writes to them.
			UpdateText(0);

			// Each frame wraps a one-cell grid with a 40-unit row, giving its label a fixed-height
			// box to centre in.
			var passengersPanel = new Frame()
			{
				HasShadow = true,
				Padding = 5,
				BackgroundColor = Color.FromHex("#6A6A6B"),
				Content = new Grid
				{
					RowDefinitions = 
					{
						new RowDefinition
						{ Height = 40},
					},
					ColumnDefinitions=
					{
						new ColumnDefinition{Width = new GridLength (1, GridUnitType.Star)}
					},
					Children =
					{
					{lbPassengers , 0,0},
					}
				}
			};

			var suitcasesPanel = new Frame()
			{
				HasShadow = true,
				Padding = 5,
				BackgroundColor = Color.FromHex("#6A6A6B"),
				Content = new Grid
				{
					RowDefinitions = 
					{
						new RowDefinition
						{ Height = 40},
					},
					ColumnDefinitions=
					{
						new ColumnDefinition{Width = new GridLength (1, GridUnitType.Star)}
					},
					Children =
					{
					{ lbSuitcases, 0,0},
					}
				}
			};

			// The booking control is a Frame, not a Button, so it reacts to taps only through the
			// recognizer attached below.
			var btnGotoBookPage = new Frame()
			{
				HasShadow = true,
				Padding = 5,
				BackgroundColor = Color.FromHex("#EBED58"),
				Content = new Grid
				{
					RowDefinitions = 
					{
						new RowDefinition
						{ Height = 40},
					},
					ColumnDefinitions=
					{
						new ColumnDefinition{Width = new GridLength (1, GridUnitType.Star)}
					},
					Children =
					{
					{ lbBookCab, 0,0},
					},
					HorizontalOptions = LayoutOptions.FillAndExpand,
				}
			};

			var gotoBookPageRecog = new TapGestureRecognizer();
			gotoBookPageRecog.NumberOfTapsRequired = 1;
			gotoBookPageRecog.Tapped += async (s, e) =>
			{
				await this.Navigation.PushAsync(new BookACabPage("", "", -1));
			};
			btnGotoBookPage.GestureRecognizers.Add(gotoBookPageRecog);

			var stack = new StackLayout
			{
				Spacing = 20,
				Padding = new Thickness(10, 23, 10, 20),
				Children =
				{
					lbOurFleet,
					fleetCarousel,
					vehicleName,
					description,
					passengersPanel,
					suitcasesPanel,
					btnGotoBookPage
				}
			};

			var scrollView = new ScrollView
			{
				Content = stack
			};

			// Reads the carousel's Position instead of the event arguments, and skips -1 because
			// it is not a valid list index.
			fleetCarousel.PositionSelected += (object sender, PositionSelectedEventArgs e) =>
			{
				int position = fleetCarousel.Position;
				if (position != -1)
				{
					UpdateText(position);
				}
			};

			Content = scrollView;
		}

		/// <summary>
		/// nPosition must be between 0 and the list count minus one, or the list indexer throws.
		/// For example, position 2 gives "8 PASSENGERS" and "8 SUITCASES". None of the three
		/// vehicles has a wheelchair count, so the wheelchair text never appears with the current
		/// list.
		/// </summary>
		private void UpdateText(int nPosition)
		{
			var vehicle = lstVehicles[nPosition];
			vehicleName.Text = vehicle.Name;
			description.Text = vehicle.Description;

			if (vehicle.Wheelchairs != 0)
			{
				lbPassengers.Text = vehicle.Passengers + " PASSENGERS " + vehicle.Wheelchairs + " WHEELCHAIRS";
			}
			else
			{
				lbPassengers.Text = vehicle.Passengers + " PASSENGERS";
			}

			lbSuitcases.Text = vehicle.Suitcases + " SUITCASES";

			// The button text and size are the same for every vehicle, but they are reapplied on
			// each call.
			lbBookCab.Text = "BOOK CAB";
			lbBookCab.FontSize = 18;
		}

		/// <summary>
		/// Returning true blocks the default pop and sends the user to the main page instead.
		/// </summary>
		protected override bool OnBackButtonPressed()
		{
			((App)Application.Current).ShowMainPage("");
			return true;
		}
	}
}

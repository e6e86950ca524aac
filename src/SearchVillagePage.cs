/*
 * Search page that lists locations from ZoneHelper.GetLocations and filters them by prefix as the
 * user types. Tapping an item sends it through MessagingCenter as "Pick" or "Drop", chosen by the
 * constructor flag, and then pops the page.
 */
using System;
using System.Collections.Generic;
using Xamarin.Forms;
using System.Linq;
using taldetra.Controls;
using taldetra;
using Plugin.Messaging;
using taldetra.Services;
using Newtonsoft.Json;

namespace taldetra
{
    public class SearchVillagePage : ContentPage
    {
		List<string> lstLocations;
		ListView lstView;
		SearchBar bar;
		bool pick;

		public SearchVillagePage(bool picklocation)
		{
			pick = picklocation;
			Title = "Search";
			lstLocations = ZoneHelper.GetLocations();

			bar = new SearchBar();
			bar.TextChanged += (sender, e) => UpdateSearch();
			bar.SearchButtonPressed += (sender, e) => UpdateSearch();

			lstView = new ListView();
			lstView.ItemsSource = lstLocations;
            lstView.ItemTapped += async (object sender, ItemTappedEventArgs e) =>
			{
				if (pick)
				{
                    // The string itself is the sender, so subscribers must listen on type string
                    // with the same message name.
                    MessagingCenter.Send((string)lstView.SelectedItem, "Pick");
				}
				else
				{
                    MessagingCenter.Send((string)lstView.SelectedItem, "Drop");
				}

				await Navigation.PopAsync();

            };

			bar.Placeholder = "Search village";



			var stackFields = new StackLayout
			{                               
                Spacing = 10,
            };
            stackFields.Padding = new Thickness(10, 20, 10, 0);

            stackFields.Children.Add(bar);
            stackFields.Children.Add(lstView);


          
			Content = stackFields;


		}

		protected override void OnAppearing() {
			bar.Focus();
			base.OnAppearing();
		}

		void UpdateSearch()
		{
			// Null text becomes an empty prefix, which matches every location. Matching ignores
			// case, so "ab" matches "Abbey". Filtered results are sorted, while the initial list
			// keeps the order GetLocations returned.
			var searchText = (bar.Text ?? "").ToLower();
			lstView.ItemsSource = lstLocations.Where(x => x.ToLower().StartsWith(searchText)).OrderBy(x => x).ToList();
		}
	}
}

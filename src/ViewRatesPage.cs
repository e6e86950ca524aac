/*
 * Lets a user choose a pick-up town, a drop-off town and a passenger count, shows the fare from
 * ZoneHelper.GetPrice, and hands the choices to a booking page. The constructor builds each
 * control once and wires its events. Any change to either town entry or to the picker runs
 * UpdateValue, which recomputes the price label. Town names arrive through the "Pick" and "Drop"
 * MessagingCenter messages, and setting them runs the same recalculation. UpdatePage wraps the
 * shared controls in a fresh scrolling layout, both at construction and on each appearance.
 */
using System;
using Xamarin.Forms;
using System.Collections.Generic;
using taldetra.Controls;

namespace taldetra{
	public class ViewRatesPage : ContentPage{

		CustomEntry picklocation;
		CustomEntry droplocation;
        ExtendedPicker noOfPassengers;
		Label priceLabel;

		/// <summary>
		/// Filled from ZoneHelper.GetLocations in the constructor; nothing else on this page reads
		/// it.
		/// </summary>
		List<string> lstLocations;

		/// <summary>
		/// Gate for UpdateValue. It stays false until the constructor has set up the controls, so
		/// events raised earlier leave the price untouched.
		/// </summary>
		bool bInit;
		Image headerImg;
		Label lbTitle;
		Button btnBookCab;
		Label labelTerms;
		public ViewRatesPage(){

			this.Title = "RATES";
			this.BackgroundColor = App.pageGrey;

			headerImg = new Image();
			headerImg.Source = ImageSource.FromFile("cabslogo");

			lbTitle = new Label();
			lbTitle.Text = "Your trip would cost you";
			lbTitle.FontSize = 25;
			lbTitle.HorizontalTextAlignment = TextAlignment.Center;
			lbTitle.TextColor = Color.White;

			var frame = new ExtendedFrame();
			priceLabel = new Label () {
				Text = "0 €",
				FontSize = 50,				
				HorizontalTextAlignment = TextAlignment.Center,
				TextColor = Color.White,
				FontAttributes=FontAttributes.Bold
			};
			frame.Padding = 1;
			frame.OutlineColor = Color.White;
			frame.BackgroundColor = App.pageGrey;

			picklocation = new CustomEntry ();
            picklocation.Placeholder = "PICK UP TOWN";
			picklocation.TextColor = Color.White;
			picklocation.PlaceholderColor = Color.White;
			picklocation.BackgroundColor = App.controlGrey;
			lstLocations = ZoneHelper.GetLocations ();
			// Focusing the entry opens the town search instead of taking typed input. The town
			// text is then set by the "Pick" message handler below.
			picklocation.Focused += (sender, e) => {
				Navigation.PushAsync (new SearchVillagePage (true));
			};
			picklocation.TextChanged+= (sender, e) => {
				UpdateValue();
			};

			droplocation = new CustomEntry ();
            droplocation.Placeholder = "DROP OFF TOWN";
			droplocation.TextColor = Color.White;
			droplocation.PlaceholderColor = Color.White;
			droplocation.BackgroundColor = App.controlGrey;

			droplocation.Focused += (sender, e) => {
				Navigation.PushAsync (new SearchVillagePage (false));
			};
            droplocation.TextChanged += (sender, e) =>
			{
				UpdateValue();
			};

			noOfPassengers = new ExtendedPicker ();
			noOfPassengers.TextColor = Color.White;
			noOfPassengers.BackgroundColor = App.controlGrey;
			noOfPassengers.Title = "NUMBER OF PASSENGERS";
			// Indexes 0 to 11 stand for 1 to 12 passengers. Index 12 is "MORE THAN 12", which
			// UpdateValue treats as a quote request.
			noOfPassengers.Items.Add ("1");
			noOfPassengers.Items.Add ("2");
			noOfPassengers.Items.Add ("3");
			noOfPassengers.Items.Add ("4");
			noOfPassengers.Items.Add ("5");
			noOfPassengers.Items.Add ("6");
			noOfPassengers.Items.Add ("7");
			noOfPassengers.Items.Add ("8");
			noOfPassengers.Items.Add ("9");
			noOfPassengers.Items.Add ("10");
			noOfPassengers.Items.Add ("11");
			noOfPassengers.Items.Add ("12");
			noOfPassengers.Items.Add ("MORE THAN 12");

			noOfPassengers.SelectedIndexChanged+= (sender, e) => {
				UpdateValue ();
			};

			btnBookCab = new Button();
			btnBookCab.Text = "BOOK NOW";
			btnBookCab.HorizontalOptions=LayoutOptions.FillAndExpand;
            btnBookCab.BackgroundColor = Color.FromHex("#E6E432");
			btnBookCab.TextColor = Color.Black;
			btnBookCab.Clicked += (sender, e) => {
				int selIndex = noOfPassengers.SelectedIndex;

				if(String.IsNullOrEmpty(picklocation.Text)){
					DisplayAlert("Information","Please provide pick location","OK");
					return;
				}

				if(String.IsNullOrEmpty(droplocation.Text)){
					DisplayAlert("Information","Please provide drop off location","OK");
					return;
				}

				if(selIndex == -1){
					DisplayAlert("Information","Please provide no of passengers","OK");
					return;
				}


				// The zero-based picker index is passed, not the passenger count, so 3 passengers
				// arrives as 2.
				Navigation.PushAsync (new BookACabPage (picklocation.Text,droplocation.Text,selIndex));
			};

			labelTerms = new Label ();
			FormattedString formattedString = new FormattedString();
			formattedString.Spans.Add(new Span { Text = "Read the ",ForegroundColor=Color.White });
            formattedString.Spans.Add(new Span { Text = "Terms & Conditions",ForegroundColor=Color.FromHex("#E6E432"),FontAttributes=FontAttributes.Bold | FontAttributes.Italic});
			labelTerms.FormattedText = formattedString;
			labelTerms.HorizontalTextAlignment = TextAlignment.Center;

			bInit = true;

			var tapGestureRecognizer = new TapGestureRecognizer();
			tapGestureRecognizer.NumberOfTapsRequired = 1;
			tapGestureRecognizer.Tapped+= async (s,e)=>{
				await Navigation.PushAsync (new TermsAndConditions());
			};

			labelTerms.GestureRecognizers.Add(tapGestureRecognizer);

			// Setting Text fires TextChanged, so the price is recomputed as soon as a town comes
			// back.
			MessagingCenter.Subscribe<string> (this, "Pick", (loc) => {
				picklocation.Text = loc;
			});

			MessagingCenter.Subscribe<string> (this, "Drop", (loc) => {
				droplocation.Text = loc;
			});
			UpdatePage ();
			
		}

		/// <summary>
		/// Updates the value.
		/// </summary>
		async void UpdateValue(){
			

			if(!bInit)
				return;

			int nPassengers = noOfPassengers.SelectedIndex;

            // Index 12 is the "MORE THAN 12" entry, which has no fixed price.
            if (nPassengers == 12)
            {

                if (await DisplayAlert("Information", "More than 12 passengers require a quote. Do you wish to request for a quote ?", "Yes", "No"))
                {
                    await Navigation.PushAsync(new RequestAQuotePage());
                }
                // Clearing the selection raises SelectedIndexChanged. That calls UpdateValue again
                // with index -1, and the second run only sets the label to zero.
                noOfPassengers.SelectedIndex = -1;
                priceLabel.Text = "0 €";
                return;
            }
            
            // If any input is missing, a zero price is shown and GetPrice is not called.
            if(String.IsNullOrEmpty(picklocation.Text)||String.IsNullOrEmpty(droplocation.Text)
               ||nPassengers==-1){
				priceLabel.Text = "0 €";
				return;
			}

			// Adding one turns the index into a count, so index 2 asks for the fare for 3
			// passengers.
			int price = ZoneHelper.GetPrice (picklocation.Text, droplocation.Text, nPassengers+1);

            priceLabel.Text = $"{price} €";
        }
		protected override void OnAppearing()
		{
			// The handler is removed before it is added, so Page_Appearing runs once per appearance.
			this.Appearing -= Page_Appearing;
			this.Appearing += Page_Appearing;
		}

		/// <summary>
		/// Each appearance rebuilds the layout around the same control instances, so their text and
		/// selection carry over.
		/// </summary>
		void Page_Appearing (object sender, EventArgs e){

			priceLabel.HorizontalTextAlignment = TextAlignment.Center;
			priceLabel.Text = priceLabel.Text;
			UpdatePage ();
		}

		/// <summary>
		/// Updates the page.
		/// </summary>
		void UpdatePage(){

			// Inner Layout
			var stackInternal = new StackLayout {
				Spacing=20,
				Padding=new Thickness(20, 23, 20, 20),
				Children = {
					headerImg,
					lbTitle,
					new StackLayout
					{
						Padding=new Thickness(10, 0, 23, 10),
						Children = {
							priceLabel ,
							new Label(){Text="INCLUSIVE OF VAT",FontSize=15,HorizontalTextAlignment=TextAlignment.Center,TextColor=Color.White}
						}
					},
					picklocation,
					droplocation,					
					noOfPassengers,
					btnBookCab,
					new StackLayout{ Padding=new Thickness(0, 10, 23, 0), Children={ labelTerms}}
				}
			};

			//External Layout
			var contentLayout = new ScrollView { Content = stackInternal };
			Content = contentLayout;

		}

        /// <summary>
        /// Returning true stops the default back navigation, and the app's main page is shown
        /// instead.
        /// </summary>
        protected override bool OnBackButtonPressed()
        {
            ((App)App.Current).ShowMainPage("");
            return true;
        }
    }
}

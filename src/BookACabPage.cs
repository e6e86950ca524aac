/*
 * Builds a cab-booking form that shows a fare as the user fills it in, checks the entries, and
 * emails the booking request. Changes to the two town entries and the passenger picker all run
 * UpdateValue, which reads ZoneHelper.GetPrice into the price label. The bInit flag keeps
 * UpdateValue idle until the whole layout exists. Submitting runs checks in a fixed order, sends
 * the details through Mailer.SendBookingMail, and on success stores the contact number and email
 * in App.Db. The next page built reads them back to pre-fill those fields.
 */
using System;
using System.Collections.Generic;
using System.Text.RegularExpressions;
using Plugin.Messaging;
using Xamarin.Forms;

namespace taldetra {
    /// <summary>
    /// The pick-up and drop-off towns are not typed in place. Focusing either entry opens
    /// SearchVillagePage, and a MessagingCenter message carries the chosen town back.
    /// </summary>
    public class BookACabPage : ContentPage {
        Controls.CustomEntry droplocation;
        ExtendedPicker noOfPassengers;
        Controls.CustomEntry picklocation;
        ExtendedDatePicker datePicker;
        ExtendedTimePicker timePicker;
        /// <summary>
        /// Becomes true only when the date picker loses focus, so Submit can tell a chosen date
        /// from the preset one.
        /// </summary>
        bool dateChanged;

        Label priceLabel;
        CustomCheckbox agreementChecked;

        ActivityIndicator loadingView;
        AbsoluteLayout overlay;

        List<string> lstLocations;
        /// <summary>
        /// Guards UpdateValue. Handlers fire while the constructor is still setting initial values,
        /// before priceLabel exists, and the guard makes those early calls return at once.
        /// </summary>
        bool bInit;

        /// <summary>
        /// passengers is a picker index, not a head count. The default -1 selects nothing, 0
        /// selects "1", and 12 selects "MORE THAN 12". Empty pickLoc or dropLoc leaves the matching
        /// entry blank.
        /// </summary>
        public BookACabPage (string pickLoc = "", string dropLoc = "", int passengers = -1) {
            Title = "BOOK";
            BackgroundColor = App.pageGrey;

            loadingView = new ActivityIndicator {
                VerticalOptions = LayoutOptions.Center,
                HorizontalOptions = LayoutOptions.Center,
                IsRunning = false,
                Color = Color.White
            };

            var bookLabel = new Label {
                Text = "Place a Booking",
                FontSize = 25,
                HorizontalTextAlignment = TextAlignment.Center,
                TextColor = Color.White,
            };

            lstLocations = ZoneHelper.GetLocations ();
            picklocation = new Controls.CustomEntry {
                Placeholder = "PICK UP TOWN",
                TextColor = Color.White,
                PlaceholderColor = Color.White,
                BackgroundColor = App.controlGrey,
            };

            lstLocations = ZoneHelper.GetLocations ();
            // The argument true marks this as the pick-up search, and the drop-off entry passes
            // false.
            picklocation.Focused += async (sender, e) => {
                await Navigation.PushAsync (new SearchVillagePage (true));
            };

            picklocation.TextChanged += (sender, e) => {
                UpdateValue ();
            };

            // Setting Text here fires TextChanged. UpdateValue returns early because bInit is
            // still false.
            if (!string.IsNullOrEmpty (pickLoc))
                picklocation.Text = pickLoc;

            droplocation = new Controls.CustomEntry {
                Placeholder = "DROP OFF TOWN",
                TextColor = Color.White,
                PlaceholderColor = Color.White,
                BackgroundColor = App.controlGrey
            };

            droplocation.Focused += async (sender, e) => {
                await Navigation.PushAsync (new SearchVillagePage (false));
            };

            droplocation.TextChanged += (sender, e) => {
                UpdateValue ();
            };

            if (!string.IsNullOrEmpty (dropLoc))
                droplocation.Text = dropLoc;

            noOfPassengers = new ExtendedPicker {
                TextColor = Color.White,
                Title = "NUMBER OF PASSENGERS",
                BackgroundColor = App.controlGrey,
            };

            // The items fill indices 0 to 12. UpdateValue adds one to an index to get the head
            // count and treats index 12 as the quote case.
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

            noOfPassengers.SelectedIndexChanged += (sender, e) => {
                UpdateValue ();
            };
            // This fires SelectedIndexChanged before priceLabel exists. The bInit guard makes that
            // call a no-op, and the price appears later, at the end of the constructor.
            noOfPassengers.SelectedIndex = passengers;

            var entryAddress = new Controls.CustomEntry {
                Placeholder = "INSERT PICK UP ADDRESS",
                TextColor = Color.White,
                PlaceholderColor = Color.White,
                BackgroundColor = App.controlGrey
            };

            var entryDropOffAddress = new Controls.CustomEntry {
                Placeholder = "INSERT DROP OFF ADDRESS",
                TextColor = Color.White,
                PlaceholderColor = Color.White,
                BackgroundColor = App.controlGrey
            };

            var contactNumber = new Controls.CustomEntry {
                Placeholder = "CONTACT NUMBER",
                TextColor = Color.White,
                PlaceholderColor = Color.White,
                BackgroundColor = App.controlGrey,
                Keyboard = Keyboard.Telephone
            };

            var contactEmail = new Controls.CustomEntry {
                Placeholder = "EMAIL ADDRESS",
                TextColor = Color.White,
                PlaceholderColor = Color.White,
                BackgroundColor = App.controlGrey,
                Keyboard = Keyboard.Email
            };

            var btnCall = new Button {
                Text = "BOOK NOW",
                HorizontalOptions = LayoutOptions.FillAndExpand,
                BackgroundColor = Color.FromHex ("#E6E432"),
                BorderWidth = 1,
                CornerRadius = 3,
                TextColor = Color.Black
            };

            // Returns to the root page and hands a fixed number to the platform dialer through
            // Plugin.Messaging, bypassing the form entirely.
            btnCall.Clicked += (object sender, EventArgs e) => {
                Navigation.PopToRootAsync ();
                CrossMessaging.Current.PhoneDialer.MakePhoneCall ("+35620000000", "Ride Desk");
            };

            var btnSubmit = new Button {
                Text = "SUBMIT REQUEST",
                HorizontalOptions = LayoutOptions.FillAndExpand,
                BackgroundColor = Color.FromHex ("#E6E432"),
                BorderWidth = 1,
                CornerRadius = 3,
                TextColor = Color.Black
            };

            // Each check stops at the first failure and shows one alert, so the order below
            // decides which problem the user hears about first.
            btnSubmit.Clicked += async (sender, e) => {
                //Validation
                var nPassengers = noOfPassengers.SelectedIndex;

                // The time picker starts at exactly 1 ms, which acts as a "no time chosen" marker.
                // Any time whose millisecond part is not 1 passes this check.
                if (timePicker.Time.Milliseconds == 1) {
                    await DisplayAlert ("Information", "Please select a pick up time", "OK");
                    return;
                }

                if (!dateChanged) {
                    await DisplayAlert ("Information", "Please select a pick up date", "OK");
                    return;
                }

                // Seconds are fixed at 0 while DateTime.Now keeps its seconds. At 10:00:30, a
                // pick-up at 12:00 gives 1.99 hours and is rejected, while 12:01 gives 2.01 hours
                // and is accepted.
                DateTime dateSelected = new DateTime (datePicker.Date.Year, datePicker.Date.Month, datePicker.Date.Day, timePicker.Time.Hours, timePicker.Time.Minutes, 0);
                var duration = dateSelected - DateTime.Now;
                // The check uses "<=", so a gap of exactly 2.0 hours is still refused.
                if (duration.TotalHours <= 2) {
                    await DisplayAlert ("Information", "Booking required more than 2 hrs notice period", "OK");
                    return;
                }


                if (string.IsNullOrEmpty (picklocation.Text)) {
                    await DisplayAlert ("Information", "Please provide pick location", "OK");
                    return;
                }

                if (string.IsNullOrEmpty (droplocation.Text)) {
                    await DisplayAlert ("Information", "Please provide drop off location", "OK");
                    return;
                }

                if (nPassengers == -1) {
                    await DisplayAlert ("Information", "Please provide no of passengers", "OK");
                    return;
                }

                if (string.IsNullOrEmpty (contactNumber.Text)) {
                    await DisplayAlert ("Information", "Contact number cannot be empty", "OK");
                    return;
                }

                if (string.IsNullOrEmpty (contactEmail.Text)) {
                    await DisplayAlert ("Information", "Contact email cannot be empty", "OK");
                    return;
                }

                if (!Regex.Match (contactEmail.Text, @"^\w+([-+.']\w+)*@\w+([-.]\w+)*\.\w+([-.]\w+)*$").Success) {
                    await DisplayAlert ("Error", "Email address is invalid", "OK");
                    contactEmail.Focus ();
                    return;
                }

                // Only the length is checked, after trimming nothing. "1234567" is refused and any
                // eight characters pass.
                if (contactNumber.Text.Length < 8) {
                    await DisplayAlert ("Information", "Contact number is invalid", "OK");
                    contactNumber.Focus ();
                    return;
                }

                if (!agreementChecked.Checked) {
                    await DisplayAlert ("Error", "Please approve the Terms & Conditions", "OK");
                    return;
                }

                //Send the booking request
                ZoneHelper.GetPrice (picklocation.Text, droplocation.Text, nPassengers + 1);

                // The indicator sits in the overlay above the form and runs only while the mail
                // call is awaited.
                loadingView.IsRunning = true;
                // Passenger count is the index plus one, so index 0 means 1 passenger. The
                // optional address fields are passed as "" when left blank. Day and month are
                // written without leading zeros, minutes with two digits, e.g. 5/3/2024 and 9:05.
                if (!await Mailer.SendBookingMail (picklocation.Text, entryAddress.Text ?? "", droplocation.Text, entryDropOffAddress.Text ?? "", (nPassengers + 1).ToString (),
                        datePicker.Date.Day + "/" + datePicker.Date.Month + "/" + datePicker.Date.Year, timePicker.Time.Hours + ":" + timePicker.Time.Minutes.ToString ("00"),
                        contactNumber.Text, contactEmail.Text)) {
                    // On failure the form keeps every value and nothing is saved, so the user can
                    // submit again unchanged.
                    await DisplayAlert ("Error", "Failed to send booking request. Please check that mobile has internet access", "OK");
                    loadingView.IsRunning = false;
                    return;
                }

                loadingView.IsRunning = false;

                //Save data to db for next use
                var s = App.Db.GetSettings ();
                // The first successful booking creates the settings record. Later bookings
                // overwrite its contact number and email with the latest ones.
                if (s == null) {
                    var newSettings = new Settings {
                        ContactNo = contactNumber.Text,
                        Email = contactEmail.Text
                    };
                    App.Db.AddSettings (newSettings);
                } else {
                    s.ContactNo = contactNumber.Text;
                    s.Email = contactEmail.Text;
                    App.Db.UpdateSettings (s);
                }

                // The alert is awaited before the main page is shown, so the user sees the
                // confirmation before the form is replaced.
                await DisplayAlert ("Information", "Booking successful. You will be contacted shortly", "OK");

                ((App) App.Current).ShowMainPage ("");
            };
            // SUBMIT REQUEST goes in column 0 and BOOK NOW in column 1 of a single row.
            var btnLayout = new Grid ();
            btnLayout.Children.Add (btnSubmit, 0, 0);
            btnLayout.Children.Add (btnCall, 1, 0);

            //Date and Time Row
            datePicker = new ExtendedDatePicker {
                TextColor = Color.White,
                HorizontalOptions = LayoutOptions.FillAndExpand,
                NullText = "PICKUP DATE",
                BackgroundColor = App.controlGrey,
                MinimumDate = DateTime.Now,
                Date = DateTime.Now.AddMilliseconds (-1),
            };

            // Losing focus is taken as the date having been picked. The chosen day/month/year,
            // without leading zeros, is also copied into NullText.
            datePicker.Unfocused += (sender, e) => {
                datePicker.NullText = datePicker.Date.Day + "/" + datePicker.Date.Month + "/" + datePicker.Date.Year;
                dateChanged = true;
            };

            timePicker = new ExtendedTimePicker {
                TextColor = Color.White,
                HorizontalOptions = LayoutOptions.FillAndExpand,
                BackgroundColor = App.controlGrey,
                Time = new TimeSpan (0, 0, 0, 0, 1),
                NullText = "PICKUP TIME"
            };

            //Price
            var priceFrame = new Frame ();
            bInit = true;
            priceFrame.Padding = 10;
            // The three star widths of 1, 1.1 and 1 give the middle price column about 35% of the
            // row, between the two caption columns.
            var priceGrid = new Grid {
                RowDefinitions = {
                    new RowDefinition { Height = new GridLength (1, GridUnitType.Star) },
                },
                ColumnDefinitions = {
                    new ColumnDefinition { Width = new GridLength (1, GridUnitType.Star) },
                    new ColumnDefinition { Width = new GridLength (1.1, GridUnitType.Star) },
                    new ColumnDefinition { Width = new GridLength (1, GridUnitType.Star) }
                },
                Padding = 10
            };

            // The label starts at 50, but UpdateValue resets it to 45 or 30 as soon as a price is
            // worked out.
            priceLabel = new Label {
                Text = "0€",
                FontSize = 50,
                VerticalTextAlignment = TextAlignment.Center,
                HorizontalTextAlignment = TextAlignment.Center,
                TextColor = Color.White,
                FontAttributes = FontAttributes.Bold
            };
            var pricelbl = new Label {
                Text = "THIS TRIP WILL\nCOST YOU",
                FontSize = 15,
                HorizontalTextAlignment = TextAlignment.Start,
                VerticalTextAlignment = TextAlignment.Center,
                TextColor = Color.White
            };
            var vatlbl = new Label {
                Text = "INCLUSIVE\nOF VAT",
                FontSize = 15,
                HorizontalTextAlignment = TextAlignment.Start,
                VerticalTextAlignment = TextAlignment.Center,
                TextColor = Color.White
            };

            priceGrid.Children.Add (pricelbl, 0, 0);
            priceGrid.Children.Add (priceLabel, 1, 0);
            priceGrid.Children.Add (vatlbl, 2, 0);

            priceFrame.Padding = 1;
            priceFrame.OutlineColor = Color.White;
            priceFrame.BackgroundColor = App.pageGrey;

            //Terms and condition row
            var label = new Label ();
            var formattedString = new FormattedString ();
            formattedString.Spans.Add (new Span { Text = "I have read & agree to the ", ForegroundColor = Color.White });
            // Only this span is highlighted, but the tap recognizer added later sits on the whole
            // label.
            formattedString.Spans.Add (new Span { Text = "Terms & Conditions", ForegroundColor = Color.FromHex ("#E6E432"), FontAttributes = FontAttributes.Bold | FontAttributes.Italic });
            label.FormattedText = formattedString;
            label.VerticalTextAlignment = TextAlignment.Center;
            label.LineBreakMode = LineBreakMode.WordWrap;
            label.HorizontalOptions = LayoutOptions.FillAndExpand;
            label.VerticalOptions = LayoutOptions.FillAndExpand;

            // The checkbox is a separate control from the label, so tapping the text opens the
            // terms without ticking the box.
            agreementChecked = new CustomCheckbox ();

            // Both columns size to content, so the checkbox sits directly beside the wrapped
            // agreement text.
            var agreementLayout = new Grid {
                RowDefinitions = {
                    new RowDefinition { Height = new GridLength (1, GridUnitType.Auto) },
                },
                ColumnDefinitions = {
                    new ColumnDefinition { Width = new GridLength (1, GridUnitType.Auto) },
                    new ColumnDefinition { Width = new GridLength (1, GridUnitType.Auto) }
                }
            };
            agreementLayout.Children.Add (agreementChecked, 0, 0);
            agreementLayout.Children.Add (label, 1, 0);

            // The date and time pickers come before the contact fields. The price grid sits right
            // above the agreement and buttons.
            var layout = new StackLayout { Spacing = 10, Padding = new Thickness (20, 23, 20, 20),
                Children = {
                    bookLabel,
                    picklocation,
                    entryAddress,
                    droplocation,
                    entryDropOffAddress,
                    noOfPassengers,
                    datePicker,
                    timePicker,
                    contactNumber,
                    contactEmail,
                    priceGrid,
                    agreementLayout,
                    btnLayout
                }
            };

            // The form fills the whole AbsoluteLayout. The indicator, added after it, is drawn on
            // top and centred through proportional 0.5/0.5 bounds at its own size.
            overlay = new AbsoluteLayout ();
            AbsoluteLayout.SetLayoutFlags (loadingView, AbsoluteLayoutFlags.PositionProportional);
            AbsoluteLayout.SetLayoutBounds (loadingView, new Rectangle (0.5, 0.5, AbsoluteLayout.AutoSize, AbsoluteLayout.AutoSize));

            overlay.HorizontalOptions = LayoutOptions.FillAndExpand;
            overlay.Children.Add (layout,
                new Rectangle (0, 0, 1, 1),
                AbsoluteLayoutFlags.All);
            overlay.Children.Add (loadingView);
            var scrollView = new ScrollView {
                Content = overlay
            };
            Content = scrollView;

            // All controls now exist, so this first UpdateValue call shows the price for any towns
            // and passenger index passed to the constructor.
            bInit = true;
            UpdateValue ();

            // The saved contact details are filled in after the price update. These entries have
            // no TextChanged handler, so filling them causes no repricing.
            var settings = App.Db.GetSettings ();
            if (settings != null) {
                contactEmail.Text = settings.Email;
                contactNumber.Text = settings.ContactNo;
            }

            var tapGestureRecognizer = new TapGestureRecognizer ();
            tapGestureRecognizer.NumberOfTapsRequired = 1;
            tapGestureRecognizer.Tapped += async (s, e) => {
                await Navigation.PushAsync (new TermsAndConditions ());
            };
            label.GestureRecognizers.Add (tapGestureRecognizer);

            // A string published under "Pick" replaces the pick-up town. The resulting TextChanged
            // reprices the trip, and "Drop" does the same for the drop-off entry.
            MessagingCenter.Subscribe<string> (this, "Pick", (loc) => {
                picklocation.Text = loc;
            });

            MessagingCenter.Subscribe<string> (this, "Drop", (loc) => {
                droplocation.Text = loc;
            });
        }

        /// <summary>
        /// Shows "0€" until both towns and a passenger index are set, then shows GetPrice for the
        /// index plus one. It is async void because it may await a dialog, so callers never wait
        /// for it.
        /// </summary>
        async void UpdateValue () {
            if (!bInit)
                return;

            int nPassengers = noOfPassengers.SelectedIndex;
            // Index 12 is the "MORE THAN 12" entry, which has no fare: the selection is cleared and
            // 0€ shown, as ViewRatesPage does.
            if (nPassengers == 12) {
                // On "Yes" the quote page is pushed first, and the selection is cleared whichever
                // button is pressed.
                if (await DisplayAlert ("Information", "More than 12 passengers require a quote. Do you wish to request for a quote ?", "Yes", "No")) {
                    await Navigation.PushAsync (new RequestAQuotePage ());
                }
                noOfPassengers.SelectedIndex = -1;
                priceLabel.Text = "0€";
                return;
            }
            if (string.IsNullOrEmpty (picklocation.Text) || string.IsNullOrEmpty (droplocation.Text) || nPassengers == -1) {
                priceLabel.Text = "0€";
                return;
            }
            int price = ZoneHelper.GetPrice (picklocation.Text, droplocation.Text, nPassengers + 1);
            // Three-digit prices get a smaller font so the text fits the middle column. A fare of
            // 120 shows "120€" at size 30, and 85 shows "85€" at size 45.
            if (price > 99)
                priceLabel.FontSize = 30;
            else
                priceLabel.FontSize = 45;

            priceLabel.Text = price + "€";
        }

        /// <summary>
        /// Returning true consumes the hardware back press. The app swaps to its main page instead
        /// of popping this one.
        /// </summary>
        protected override bool OnBackButtonPressed () {
            ((App) App.Current).ShowMainPage ("");
            return true;
        }
    }

    /// <summary>
    /// A frame preset to 1-unit padding, a black background and a CornerRadius of 0. Its float
    /// CornerRadius is a plain property that nothing in its own code reads.
    /// </summary>
    public class ExtendedFrame : Frame {
        public float CornerRadius { get; set; }

        public ExtendedFrame () {
            Padding = new Thickness (1);
            BackgroundColor = Color.Black;
            CornerRadius = 0;
        }
    }
}

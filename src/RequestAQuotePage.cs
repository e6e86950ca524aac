/*
 * Builds a quote-request form whose Submit handler checks the fields in a fixed order and sends
 * them through Mailer.SendQuoteMail. On a successful send it saves the name, number and email to
 * the settings store and returns to the main page. The constructor prefills those three fields
 * from any stored settings. A spinner placed over the form runs while the mail is being sent.
 */
using System;
using System.Linq;
using System.Text.RegularExpressions;
using Xamarin.Forms;

namespace taldetra
{
	public class RequestAQuotePage : ContentPage
	{
		/// <summary>
		/// The spinner runs only while the mail is being sent, and each exit path after the send
		/// turns it off.
		/// </summary>
		ActivityIndicator loadingView;
		/// <summary>
		/// Holds the form and the spinner in the same area so the spinner can sit centred on top of
		/// the form.
		/// </summary>
		AbsoluteLayout overlay;
		public RequestAQuotePage()
		{
			Title = "CONTACT US";

			BackgroundColor = App.pageGrey;

			loadingView = new ActivityIndicator
			{
				VerticalOptions = LayoutOptions.Center,
				HorizontalOptions = LayoutOptions.Center,
				IsRunning = false,
				Color = Color.White
			};

			var quoteLabel = new Label()
			{
				Text = "Request a Quote",
				FontSize = 30,
				HorizontalTextAlignment = TextAlignment.Center,
				TextColor = Color.White
			};

			var entryNameSurname = new Controls.CustomEntry()
			{
				Placeholder = "YOUR NAME & SURNAME",
				TextColor = Color.White,
				PlaceholderColor = Color.White,
				BackgroundColor = App.controlGrey,
				Keyboard = Keyboard.Text
			};

			var entryContactNumber = new Controls.CustomEntry()
			{
				Placeholder = "YOUR CONTACT NUMBER",
				TextColor = Color.White,
				PlaceholderColor = Color.White,
				BackgroundColor = App.controlGrey,
				Keyboard = Keyboard.Numeric

			};

			var entryEmail = new Controls.CustomEntry()
			{
				Placeholder = "YOUR EMAIL",
				TextColor = Color.White,
				PlaceholderColor = Color.White,
				BackgroundColor = App.controlGrey,
				Keyboard = Keyboard.Email
			};

			var lbInfo = new Label
			{
				TextColor = Color.White,
				HorizontalTextAlignment = TextAlignment.Center,
				Text = "Please provide us with a much detail as possible, including amount of passengers, dates, time and if there are any special requirements, so that we can provide you with an accurate quote."
			};

			// The editor has no separate placeholder, so its starting text is used as one; the
			// Focused and Unfocused handlers swap that text in and out.
			var editor = new BorderedEditor
			{
				HeightRequest = 100,
				BackgroundColor = App.controlGrey,
				TextColor = Color.White,
				Text = "TYPE YOUR REQUEST HERE"
			};

			// The field is cleared only when it holds the exact placeholder, so text the user
			// typed survives refocusing.
			editor.Focused += (sender, e) =>
			{
				var editor1 = (Editor)sender;
				if (editor1.Text == "TYPE YOUR REQUEST HERE")
				{
					editor1.Text = "";
				}
			};

			// The placeholder comes back only when the field is fully empty; whitespace counts as
			// content.
			editor.Unfocused += (sender, e) =>
			{
				var editor1 = (Editor)sender;
				if (editor1.Text == "")
				{
					editor1.Text = "TYPE YOUR REQUEST HERE";
				}
			};

			var btnCancel = new Button
			{
				Text = "CANCEL REQUEST",
				HorizontalOptions = LayoutOptions.FillAndExpand,
				BorderColor = Color.FromHex("#E6E432"),
				BackgroundColor = App.controlGrey,
				BorderWidth = 1,
				CornerRadius = 3,
				TextColor = Color.White
			};

			btnCancel.Clicked += (s, e) =>
			{
				// Goes back to the root of the navigation stack; the returned task is not awaited.
				Navigation.PopToRootAsync();
			};

			var btnSubmit = new Button
			{
				Text = "SUBMIT REQUEST",
				HorizontalOptions = LayoutOptions.FillAndExpand,
				BackgroundColor = Color.FromHex("#E6E432"),
				BorderWidth = 1,
				CornerRadius = 3,
				TextColor = Color.Black
			};

			// The checks run in order (name, number present, number length, email present,
			// request, email format), and the first failure shows its alert and stops, so each tap
			// gives at most one message.
			btnSubmit.Clicked += async (sender, e) =>
			{
				if (string.IsNullOrEmpty(entryNameSurname.Text))
				{
					await this.DisplayAlert("Information", "Please provide name and surname", "OK");
					return;
				}

				if (string.IsNullOrEmpty(entryContactNumber.Text))
				{
					await this.DisplayAlert("Information", "Please provide contact number", "OK");
					return;
				}

				// Only the length is checked, not which characters were typed: "1234567" (7) is
				// rejected and "12345678" passes.
				if (entryContactNumber.Text.Length < 8)
				{
					await this.DisplayAlert("Information", "Contact number is invalid", "OK");
					return;
				}

				if (string.IsNullOrEmpty(entryEmail.Text))
				{
					await this.DisplayAlert("Information", "Please provide email", "OK");
					return;
				}

				// The editor holds its placeholder when untouched, which counts as empty.
				if (string.IsNullOrEmpty(editor.Text) || editor.Text == "TYPE YOUR REQUEST HERE")
				{
					await this.DisplayAlert("Information", "Please provide your requirements", "OK");
					return;
				}

				var match = Regex.Match(entryEmail.Text, @"^\w+([-+.']\w+)*@\w+([-.]\w+)*\.\w+([-.]\w+)*$");
				if (!match.Success)
				{
					await this.DisplayAlert("Error", "Email address is invalid", "OK");
					entryEmail.Focus();
					return;
				}

				loadingView.IsRunning = true;
				var bMail = await Mailer.SendQuoteMail(entryNameSurname.Text, entryContactNumber.Text, entryEmail.Text, editor.Text);
				// On failure nothing is saved and the fields keep their values, so the user can
				// submit again.
				if (!bMail)
				{
					loadingView.IsRunning = false;
					await this.DisplayAlert("Error", "Failed to send quote request. Please check that mobile has internet access", "OK");
					return;
				}

				loadingView.IsRunning = false;
				//settings
				var settings = App.Db.GetSettings();
				if (settings == null)
				{
					App.Db.AddSettings(
						new Settings
						{
							ContactNo = entryContactNumber.Text,
							Email = entryEmail.Text,
							NameSurname = entryNameSurname.Text
						}
					);
				}
				else
				{
					settings.ContactNo = entryContactNumber.Text;
					settings.Email = entryEmail.Text;
					settings.NameSurname = entryNameSurname.Text;
					App.Db.UpdateSettings(settings);
				}

				await this.DisplayAlert("Information", "Quote request delivered. You will be contacted shortly", "OK");
				((App)Application.Current).ShowMainPage("");
			};

			var buttonStack = new StackLayout
			{
				Orientation = StackOrientation.Horizontal,
				HorizontalOptions = LayoutOptions.FillAndExpand,
				Children =
				{
					btnSubmit, 
					btnCancel
				}
			};

			var stack = new StackLayout()
			{
				Spacing = 20,
				Padding = new Thickness(20, 23, 20, 20),
				Children =
				{
					quoteLabel,
					entryNameSurname,
					entryContactNumber,
					entryEmail,
					lbInfo,
					editor,
					buttonStack
				}
			};

			// The form is placed with proportional bounds (0,0,1,1), so it fills the whole layout.
			// The spinner is added after it, so it draws on top, centred at 0.5,0.5 at its natural
			// size.
			overlay = new AbsoluteLayout();
			AbsoluteLayout.SetLayoutFlags(loadingView, AbsoluteLayoutFlags.PositionProportional);
			AbsoluteLayout.SetLayoutBounds(loadingView, new Rectangle(
			0.5, 0.5, AbsoluteLayout.AutoSize, AbsoluteLayout.AutoSize));
			overlay.HorizontalOptions = LayoutOptions.FillAndExpand;
			overlay.Children.Add(stack, new Rectangle(0, 0, 1, 1), AbsoluteLayoutFlags.All);
			overlay.Children.Add(loadingView);
			var scrollView = new ScrollView
			{
				Content = overlay
			};
			Content = scrollView;

			//settings
			{
				// Prefills name, email and number from the stored settings.
				var settings = App.Db.GetSettings();
				// When nothing has been saved yet, the fields stay empty and show their
				// placeholders.
				if (settings != null)
				{
					entryNameSurname.Text = settings.NameSurname;
					entryEmail.Text = settings.Email;
					entryContactNumber.Text = settings.ContactNo;
				}
			}
		}

		/// <summary>
		/// Returning true marks the back press as handled, which blocks the default pop and shows
		/// the main page instead.
		/// </summary>
		protected override bool OnBackButtonPressed()
		{
			((App)Application.Current).ShowMainPage("");
			return true;
		}
	}
}

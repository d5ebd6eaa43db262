/*
 * Builds the app's sign-up and login pages in code and routes their input to the shared NordaLix
 * object for authentication, subscription purchase and modal navigation. SignupView lays out its
 * controls in OnAppearing. Before doing so it asks the in-app billing service for localized
 * subscription prices and offers one radio button per product. Its Subscribe path validates the
 * input, checks whether the email is taken, buys the chosen plan when subscriptions exist, creates
 * the account and starts the app. LoginView builds its form once and only clears its fields when
 * it appears again. ClickLabel and LinkLabel add tap handling and URL opening to plain labels.
 */
using System;
using System.Collections.Generic;
using System.Threading.Tasks;

using Xamarin.Forms;
using Xamarin;
using Xamarin.Forms.Xaml;
using Plugin.InAppBilling;

namespace NordaLix.UI
{
	/// <summary>
	/// Email, Password and Error are null until OnAppearing has built the form, so Subscribe and
	/// both Signup overloads depend on the page having appeared.
	/// </summary>
	public class SignupView : ContentPage
	{
		/// <summary>
		/// Text shown at the top of the form. It is read while the form is built, so it has to be
		/// set before the page appears.
		/// </summary>
		public string Body;

		protected string plan;
		public Entry Email;
		public Entry Password;
		public Label Error;

		/// <summary>
		/// While no plan has been chosen, the getter falls back to the first key of
		/// NordaLix.Subscriptions, or to null when that collection has no keys. The radio buttons
		/// copy the keys in this same order, so the fallback is the product of the first button,
		/// which starts checked.
		/// </summary>
		public string Plan
		{
			get
			{
				if (plan == null) 
				{
					foreach (String key in NordaLix.Subscriptions.Keys)
						return key;
				}
				return plan;
			}
			set
			{
				plan = value;
			}
		}

		/// <summary>
		/// Only the background, the title and the Close toolbar item are set here. The form itself
		/// is built in OnAppearing.
		/// </summary>
		public SignupView()
		{
			BackgroundColor = NordaLix.Design.SignupBackgroundColor;

			Title = "Sign Up";

			ToolbarItems.Add(new ToolbarItem()
			{
				Text = "Close",
				Command = new Command(async () =>
				{
					Close();
				})
			});

		}

		/// <summary>
		/// Clears any entered credentials so they do not reappear with the page, then dismisses the
		/// modal. The null check covers a close that happens before the form has been built for the
		/// first time, as when the app store lookup fails.
		/// </summary>
		public void Close()
		{
			if (Email != null)
			{
				Email.Text = "";
				Password.Text = "";
				Error.Text = "";
			}

			NordaLix.CloseModal();
		}

		/// <summary>
		/// Rebuilds the whole form on every appearance and replaces Email, Password and Error with
		/// new controls. The billing lookup runs before the entries are created, so its failure
		/// paths call Close while those fields may still be null or may still hold the previous
		/// build's controls.
		/// </summary>
		protected override async void OnAppearing()
		{
			BackgroundColor = NordaLix.Design.SignupBackgroundColor;

			StackLayout Layout = new StackLayout();
			ScrollView scroll = new ScrollView()
			{
				Content = Layout,
				Padding = new Thickness(10)
			};

			Layout.Children.Add(new Label()
			{
				TextColor = Color.LightGray,
				Text = Body
			});

			// ok controls the final Content assignment. It turns false while subscriptions load
			// and becomes true again only when product info comes back, so a failed lookup closes
			// the page without setting the new form as content.
			bool ok = true;

			if (NordaLix.HasSubscriptions()) 
			{
				ok = false;

			    // products and buttons are parallel arrays: products[i] is the i-th subscription
			    // key and buttons[i] is that key's dictionary value, used as the label.
			    var buttons = new string[NordaLix.Subscriptions.Count];
			    var products = new string[NordaLix.Subscriptions.Count];
							
				NordaLix.Subscriptions.Keys.CopyTo(products, 0);
				NordaLix.Subscriptions.Values.CopyTo(buttons, 0);

				try
				{
					var connected = await CrossInAppBilling.Current.ConnectAsync(true);

					if (connected)
					{
						var items = await CrossInAppBilling.Current.GetProductInfoAsync(ItemType.Subscription, products);

						if (items != null)
						{
							int i = 0;
							bool isFirstTime = true;

							// Each returned product is paired with the key and label at the same
							// index i, which is counted alongside the loop.
							foreach (var item in items)
							{
								// For example, a label Basic with LocalizedPrice 4.99 becomes
								// Basic (4.99/month).
								buttons[i] = buttons[i] + " (" + item.LocalizedPrice + "/month)";

								// AutomationId carries the product key so that the CheckedChanged
								// handler can read it back. Only the first button starts checked,
								// through isFirstTime.
								var button = new RadioButton()
								{
									AutomationId = products[i],
									Content = buttons[i],
									TextColor = Color.White,
									IsChecked = isFirstTime
								};

								// IsChecked is set in the initializer before this handler is
								// attached, so the first button's initial check never reaches it.
								// Plan therefore stays null, and falls back to the first key,
								// until the user picks a button.
								button.CheckedChanged += (sender, e) =>
								{
									RadioButton current = (RadioButton)sender;
									if (current.IsChecked)
										Plan = button.AutomationId;
								};

								Layout.Children.Add(button);

								isFirstTime = false;

								i = i + 1;
							}

							ok = true;
						}
						else
						{
							NordaLix.DisplayAlert("Error", "Could not Get subscriptions.", "OK");

							Close();
						}
					}
					else
					{
						NordaLix.DisplayAlert("Error", "Could not connect to App Store.", "OK");

						Close();
					}
				}
				catch (Exception e) 
				{
					NordaLix.DisplayAlert("Error", "Could not connect to App Store.", "OK");

					System.Console.WriteLine(e.Message);
					System.Console.WriteLine(e.StackTrace);

					Close();
				}
				finally
				{
					// Disconnects whether the lookup succeeded, failed or threw. Purchase opens a
					// connection of its own later.
					await CrossInAppBilling.Current.DisconnectAsync();
				}

			}

			Email = new Entry()
			{
				TextColor = NordaLix.Design.EntryColor,
				Margin = new Thickness(0, 10, 0, 5),
				Placeholder = "Email",
				PlaceholderColor = Color.Gray,
				Text = ""
			};

			Layout.Children.Add(Email);

			// Pressing Return on the email field moves to the password field when that field is
			// blank and otherwise submits. Password is created just below, before this command can
			// run.
			Email.ReturnCommand = new Command(() =>
			{
				if (Password.Text.Trim() == "")
				{
					Password.Focus();
				}
				else
					Subscribe();
			});

			Password = new Entry()
			{
				TextColor = NordaLix.Design.EntryColor,
				Margin = new Thickness(0, 5, 0, 10),
				Placeholder = "Password",
				PlaceholderColor = Color.Gray,
				Text = "",
				IsPassword = true
			};

			Password.ReturnCommand = new Command(() =>
			{
				Subscribe();
			});


			Layout.Children.Add(Password);

			var signup = new Button
			{
				Margin = new Thickness(0, 10),
				TextColor = Color.White,
				Text = NordaLix.HasSubscriptions() ? "Subscribe" : "Sign Up",
				BorderColor = Color.LightGray,
				BorderWidth = 1,
				CornerRadius = 5
			};

			signup.Clicked+= async (sender, args) =>
			{
				await Subscribe();
			};

			Layout.Children.Add(signup);

			// In purchase-only mode this label lets the user buy the selected Plan without
			// creating an account.
			if (NordaLix.PurchaseOnly) 
			{ // buy without signing up...

				ClickLabel skip = new ClickLabel()
				{
					TextColor = NordaLix.Design.LoginTextColor,
					Text = "Skip registration",
					HorizontalTextAlignment = TextAlignment.Center
				};

				skip.Tap.Tapped += (s, e) => 
				{
					Skip(Plan);
				};

				Layout.Children.Add(skip);

			}

			Error = new Label()
			{
				TextColor = Color.Maroon,
				Text = ""
			};
			Layout.Children.Add(Error);

			var termsv = new LinkLabel
			{
				TextColor = NordaLix.Design.LoginTextColor,
				Text = "Terms of Service",
				HorizontalTextAlignment = TextAlignment.Center,
				Margin = new Thickness(0, 50, 0, 0),
				Url = NordaLix.TermsUrl
			};

			Layout.Children.Add(termsv);

			var privacyv = new LinkLabel
			{
				TextColor = NordaLix.Design.LoginTextColor,
				Text = "Privacy Policy",
				HorizontalTextAlignment = TextAlignment.Center,
				Margin = new Thickness(0, 5, 0, 5),
				Url = NordaLix.PrivacyUrl
			};

			Layout.Children.Add(privacyv);

			if (ok) 
				Content = scroll;
		}

		private bool IsValidEmail(string email)
		{
			if (email != null && email.Length > 0)
			{
				try
				{
			 	   var addr = new System.Net.Mail.MailAddress(email);
				   return addr.Address == email;
				}
				catch
				{
				}
			}

            return false;
		}

        /// <summary>
        /// Requires at least 8 characters and no whitespace anywhere, because the pattern matches
        /// even one whitespace character. Null is rejected.
        /// </summary>
        private bool IsValidPassword(string password)
        {
			if (password != null && password.Length >= 8 && !System.Text.RegularExpressions.Regex.IsMatch(password, @"(\s)+"))
				return true;

            return false;
        }

		/// <summary>
		/// Runs its checks in order and stops at the first failure, writing that failure's message
		/// to Error: email format, then the password rules, then a server lookup for an existing
		/// account. Only after all three pass does it buy the plan (when subscriptions exist),
		/// create the account and call Start.
		/// </summary>
		public async Task Subscribe()
		{
			Error.Text = "";

			if (!IsValidEmail(Email.Text))
			{
				Error.Text = "Please enter a valid email address.";
				return;
			}

			if (!IsValidPassword(Password.Text))
			{
				Error.Text = "Please enter a password of at least 8 characters.";
				return;
			}

			try
			{
				bool exists = await NordaLix.Auth.UserExists(Email.Text);

				if (exists)
				{
					Error.Text = "Email already exists.";
					return;
				}
			}
			catch (Exception x)
			{
				Error.Text = x.Message;
				return;
			}

			if (NordaLix.HasSubscriptions()) 
			{
				var success = await Signup(Plan);

				if (success) 
					await Start();
			}
			else 
			{
				var success = await Signup();

				if (success) 
					await Start();
			}
		}

		/// <summary>
		/// Closes the modal before handing control to NordaLix.Start.
		/// </summary>
		public async Task Start()
		{
			Close();

			await NordaLix.Start();
		}

		/// <summary>
		/// Creates an account without a purchase and stores the result in NordaLix.User. A null
		/// user or an exception leaves a message in Error and returns false.
		/// </summary>
		public async Task<bool> Signup()
		{
			try
			{
				Api.User o = await NordaLix.Auth.Signup(Email.Text.Trim(), Password.Text.Trim());

				NordaLix.User = o;

				if (NordaLix.User != null)
				{
					return true;
				}
				else
					Error.Text = "Could not signup.";
			}
			catch (Exception x)
			{
				Error.Text = x.Message;
				System.Console.WriteLine(x.Message);
				System.Console.WriteLine(x.StackTrace);
			}

			return false;
		}

		// In app purchase...

		public async Task<InAppBillingPurchase> Purchase(string product)
		{
			InAppBillingPurchase purchase = null;

			try
			{
				var connected = await CrossInAppBilling.Current.ConnectAsync(true);

				if (connected) 
				{
					if (purchase == null)
						purchase = await CrossInAppBilling.Current.PurchaseAsync(product, ItemType.Subscription);
				}
				else
				{
					Error.Text = "Could not connect to app store.";
				}
			}
			catch (Exception e) 
			{
				Error.Text = e.Message;

				System.Console.WriteLine(e.Message);
				System.Console.WriteLine(e.StackTrace);
			}
			finally
			{
				await CrossInAppBilling.Current.DisconnectAsync();
			}

			return purchase;
		}

		/// <summary>
		/// Buys the plan and starts the app from that purchase without creating an account. False
		/// means Purchase returned null, and Error already holds the reason.
		/// </summary>
		public async Task<bool> Skip(string product)
		{
			InAppBillingPurchase purchase = await Purchase(product);

			if (purchase != null) 
			{
				// no need to verify here.

				await NordaLix.PurchaseStart(purchase);

				Close();

				return true;
			}

			return false;
		}

		/// <summary>
		/// The purchase is made first and then passed to Auth.Signup together with the trimmed
		/// credentials. Without a purchase no account is requested, and exceptions from Auth.Signup
		/// are not caught here.
		/// </summary>
		public async Task<bool> Signup(string product)
		{
			InAppBillingPurchase purchase = await Purchase(product);

			if (purchase != null)
			{
				Api.User o = await NordaLix.Auth.Signup(Email.Text.Trim(), Password.Text.Trim(), purchase);

				NordaLix.User = o;

				if (NordaLix.User != null) 
				{
					return true;
				}
				else Error.Text = "Could not signup.";
			}

			return false;
		}
	}

	public class LoginView : ContentPage
    {
		/// <summary>
		/// Loaded lets OnAppearing build the form only once; every later appearance clears the
		/// fields instead.
		/// </summary>
		public bool Loaded;
        public Entry Email;
        public Entry Password;
        public Label Error;

		public LoginView()
        {
            this.BackgroundColor = NordaLix.Design.LoginBackgroundColor;
		}

        protected override async void OnAppearing()
        {
            if (!Loaded)
            {
                Loaded = true;

				this.BackgroundColor = NordaLix.Design.LoginBackgroundColor;

                // m is the horizontal margin shared by the form controls and used for the logo's
                // side margins.
                int m = 30;
                Thickness t = new Thickness(m, 5);

                Email = new Entry
                {
                    TextColor = NordaLix.Design.EntryColor,
                    Margin = t,
                    Placeholder = "Email",
                    PlaceholderColor = Color.Gray,
                    Text = ""
                };

                Password = new Entry
                {
                    TextColor = NordaLix.Design.EntryColor,
                    Margin = t,
                    Placeholder = "Password",
                    PlaceholderColor = Color.Gray,
                    Text = "",
                    IsPassword = true
                };

				var login = new Button
				{
					Margin = t,
					TextColor = NordaLix.Design.LoginTextColor,
					Text = "Login",
					BorderColor = Color.LightGray,
					BorderWidth = 1,
					CornerRadius = 5
				};

				ClickLabel Signup = new ClickLabel()
				{
					TextColor = NordaLix.Design.LoginTextColor,
					Text = "Signup →",
					HorizontalTextAlignment = TextAlignment.Center,
					Margin = t
				};

				Signup.Tap.Tapped += (s, e) =>
                {
                    NordaLix.ShowSignup();
                };

				var termsv = new LinkLabel
				{
					TextColor = NordaLix.Design.LoginTextColor,
					Text = "Terms of Service",
					HorizontalTextAlignment = TextAlignment.Center,
					Margin = new Thickness(0, 50, 0, 0),
					Url = NordaLix.TermsUrl
				};

				var privacyv = new LinkLabel
				{
					TextColor = NordaLix.Design.LoginTextColor,
					Text = "Privacy Policy",
					HorizontalTextAlignment = TextAlignment.Center,
					Margin = new Thickness(0, 5, 0, 5),
					Url = NordaLix.PrivacyUrl
				};

				Error = new Label
				{
					TextColor = Color.DarkRed,
					Text = "",
					HorizontalTextAlignment = TextAlignment.Center 
				};


                StackLayout layout = new StackLayout();
				layout.Children.Add (new Image()
				{ 
					Source = NordaLix.GetImage(NordaLix.Logo),
					Margin = new Thickness(m, 80, m, 50)
				});
                layout.Children.Add(Email);
                layout.Children.Add(Password);
                layout.Children.Add(login);
                layout.Children.Add(Signup);
				layout.Children.Add(Error);
				layout.Children.Add(termsv);
				layout.Children.Add(privacyv);

				// The Restore label is offered only in purchase-only mode and is added after the
				// policy links.
				if (NordaLix.PurchaseOnly) // restore purchase...
				{
					ClickLabel Restore = new ClickLabel()
					{
						TextColor = NordaLix.Design.LoginTextColor,
						Text = "Restore Purchase",
						HorizontalTextAlignment = TextAlignment.Center,
						Margin = t
					};

					Restore.Tap.Tapped += async (s,e) =>
					{
						NordaLix.RestoreStart();
					};

					layout.Children.Add(Restore);
				}

				// Shared by the Login button and both Return keys; the keys pass null for sender
				// and args, which the handler does not read. A null result from DoLogin means the
				// login failed without throwing.
				EventHandler dologin = async (sender, args) =>
                {
                    Error.Text = "";

					if (Utils.StringUtils.Blank(Email.Text))
                    {
                        Error.Text = "Please enter email.";
                    }
                    else if (Utils.StringUtils.Blank(Password.Text))
                    {
                        Error.Text = "Please enter password.";
                    }
                    else
                    {
                        try
                        {
                            var result = await NordaLix.DoLogin(Email.Text.Trim(), Password.Text.Trim());

							if (result == null)
                            {
								Error.Text = "Could not login.";
							}

                        }
                        catch (System.Exception x)
                        {
                            Error.Text = x.Message;
                            System.Console.WriteLine(x.Message);
                            System.Console.WriteLine(x.StackTrace);
                        }
                    }
                };

                Email.ReturnCommand = new Command(() => 
                {
                    if (Password.Text.Trim() == "")
                    {
                        Password.Focus();
                    }
                    else
                        dologin(null, null);
                });

                Password.ReturnCommand = new Command(() => 
                {
                    dologin(null, null); 
                });

                login.Clicked += dologin;

                Content = layout;
            }
            else
            {
                // Clears the previous credentials and error message each time the user comes back
                // to the page.
                Email.Text = "";
                Password.Text = "";
                Error.Text = "";
            }
        }

	}

	/// <summary>
	/// Url is read when the label is tapped, not in the constructor, so it can be set by an object
	/// initializer, which runs after the constructor. A blank URL is ignored.
	/// </summary>
	public class LinkLabel : ClickLabel 
	{
		public string Url;

		public LinkLabel()
		{
			this.Tap.Tapped += (s, e) => 
			{ // open link...

				if (!Utils.StringUtils.Blank(Url))
					Xamarin.PlatformUtilsInterface.OpenUrl(Url);
			};
		}
	}

	/// <summary>
	/// Exposes its single TapGestureRecognizer so callers can attach Tapped handlers, as LinkLabel
	/// and both pages do.
	/// </summary>
	public class ClickLabel : Label 
	{
		public TapGestureRecognizer Tap = new TapGestureRecognizer();
		
		public ClickLabel()
		{
			GestureRecognizers.Add(Tap);
		}
	}

}

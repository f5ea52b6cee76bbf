/*
 * Runs a draggable signup window that collects a name, email, password, OTP code and, optionally,
 * an activation key, and sends them to a license web API. The user first requests an OTP, which
 * posts the name and email to the otp endpoint. The signup button then validates every field and
 * posts to the signup endpoint; when Registered is checked, it also posts to the activate
 * endpoint. Each request goes to the primary server first and is repeated once on the fallback
 * server when the returned title contains "Error". Results are written into the persisted
 * application settings, and a finished signup closes the dialog with a true DialogResult.
 */
using System;
using System.Linq;
using ObsaTra.Models;
using System.Windows;
using System.Windows.Controls;
using ObsaTra.Properties;
using System.Diagnostics;
using System.Windows.Input;
using System.Net.Mail;
using System.Net.Http;
using System.Text.RegularExpressions;
using System.Threading.Tasks;

namespace ObsaTra.Dialogs
{    
    public partial class SignupDialog : Window
    {
        /// <summary>
        /// Set only by the constructor that takes the main window; the parameterless constructor
        /// leaves it null.
        /// </summary>
        MainWindow mainWindow;
        ProgressDialog proDialog;

        /// <summary>
        /// Both constructors hook the same drag and OTP-input handlers after InitializeComponent,
        /// which must run first because txtOtp is created there.
        /// </summary>
        public SignupDialog(MainWindow main)
        {
            mainWindow = main;
            InitializeComponent();

            this.MouseLeftButtonDown += Signup_MouseLeftButtonDown;
            txtOtp.PreviewTextInput += onlyNumeric;

        }

        public SignupDialog()
        {
            InitializeComponent();
            this.MouseLeftButtonDown += Signup_MouseLeftButtonDown;
            txtOtp.PreviewTextInput += onlyNumeric;

        }

        /// <summary>
        /// Blocks a typed chunk unless the regex matches it, since setting Handled to true stops
        /// the text from reaching the box; a keypress of "7" passes and "a" is blocked.
        /// </summary>
        private void onlyNumeric(object sender, TextCompositionEventArgs e)
        {
            var regex = new Regex("^([0-9]+(.[0-9]+)?)$");
            e.Handled = !regex .IsMatch(e.Text);
        }

        /// <summary>
        /// Lets the window be moved by dragging its body; DragMove needs the left button to be
        /// down, which this event guarantees.
        /// </summary>
        void Signup_MouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            DragMove();
        }

        private void ExitBtn_Click(object sender, RoutedEventArgs e)
        {
            this.Close();
        }

        /// <summary>
        /// Puts the caret after any prefilled email so typing continues at its end.
        /// </summary>
        private void Window_Loaded(object sender, RoutedEventArgs e)
        {
            FocusManager.SetFocusedElement(this, txtEmail);
            txtEmail.SelectionStart = txtEmail.Text.Length;
        }

        internal static bool IsValidEmail(string email)
        {
            try
            {
                if (email.Contains(".") && email.Contains("@"))
                {
                    // The constructed address is not used; only whether construction throws
                    // matters.
                    var mailid = new MailAddress(email);
                    return true;
                }

                return false;
            }
            catch
            {
                return false;
            }
        }

        /// <summary>
        /// Requests an OTP for the entered name and email. The name and email checks use the same
        /// order and messages as in SignupBtn_Click, so a rule change usually belongs in both.
        /// </summary>
        private async void BtnOtp_Click(object sender, RoutedEventArgs e)
        {
            lblErrorEmail.Visibility = Visibility.Collapsed;
            lblErrorName.Visibility = Visibility.Collapsed;

            // A name needs at least two characters: "A" is rejected and "Al" passes.
            if (txtFullName.Text.Length < 2)
            {
                lblErrorName.Text = "Please enter full name.";
                lblErrorName.Visibility = Visibility.Visible;

                FocusManager.SetFocusedElement(this, txtFullName);
                 txtFullName.SelectionStart = txtFullName.Text.Length;
                return;
            }

            if (! IsValidEmail(txtEmail.Text))
            {
                lblErrorEmail.Text = "Please enter valid email.";
                lblErrorEmail.Visibility = Visibility.Visible;

                FocusManager.SetFocusedElement(this, txtEmail);
                txtEmail.SelectionStart = txtEmail.Text.Length;
                return;
            }
                

            // The form is disabled and the progress panel shown while the request runs; the
            // dispatcher callback below restores them.
            grpRegister.IsEnabled = false;
            panelProgress.Visibility = Visibility.Visible;

            Title = "Sending OTP...";

            // Only the app name, name and email are sent to the otp endpoint.
            var SendOtp = new Models.Json
            {
                AppName = AppsVariables.App_Name,
                Name = txtFullName.Text,
                Email = txtEmail.Text
            };

            
            // A title containing "Error" triggers one retry on the fallback server, and whatever
            // that second call returns is used.
            var resp = await LicenseClient.PostRequest(SendOtp, AppsVariables.ApiBase + "otp", Settings.Default.ApiServer);
            if (resp.title.Contains("Error"))
                resp = await LicenseClient.PostRequest(SendOtp, AppsVariables.ApiBase + "otp", Settings.Default.ApiFallServer);
            // The UI updates run through the dispatcher and are awaited. GrpUserDetail is enabled
            // here whatever the result, and SignupBtn_Click reads that as the sign that an OTP was
            // requested.
            await Dispatcher.BeginInvoke(new Action(() =>
            {
                GrpUserDetail.IsEnabled = true;
                panelProgress.Visibility = Visibility.Hidden;

                Fun.Alert(resp.title, resp.msg, "OK").ShowDialog();
                grpRegister.IsEnabled = true;
                // Swaps the default button so that Enter now submits the signup instead of
                // requesting another OTP.
                BtnOtp.IsDefault = false;
                SignupBtn.IsDefault = true;

                // Only a title containing "SUCCESS" moves focus on to the password box.
                if (resp.title.Contains("SUCCESS"))
                {
                    UpdateLayout();
                    FocusManager.SetFocusedElement(this, txtPasscode);
                    txtPasscode.SelectAll();
                    Title = "OTP sent successfully...";
                }
            }));
        }

        /// <summary>
        /// Validates the form top to bottom and stops at the first failure, showing a message and
        /// focusing the field at fault. It then creates the account and, for the registered choice,
        /// activates the app. All five error labels are cleared first so that only the current
        /// failure shows.
        /// </summary>
        private async void SignupBtn_Click(object sender, RoutedEventArgs e)
        {
            lblErrorOtp.Visibility = Visibility.Collapsed;
            lblErrorName.Visibility = Visibility.Collapsed;
            lblErrorKey.Visibility = Visibility.Collapsed;
            lblErrorEmail.Visibility = Visibility.Collapsed;
            lblErrorPass.Visibility = Visibility.Collapsed;

            if (txtFullName.Text.Length < 2)
            {
                lblErrorName.Text = "Please enter full name.";
                lblErrorName.Visibility = Visibility.Visible;

                FocusManager.SetFocusedElement(this, txtFullName);
                txtFullName.SelectionStart = txtFullName.Text.Length;
                return;
            }

            if (!IsValidEmail(txtEmail.Text))
            {
                lblErrorEmail.Text = "Please enter valid email.";
                lblErrorEmail.Visibility = Visibility.Visible;

                FocusManager.SetFocusedElement(this, txtEmail);
                txtEmail.SelectionStart = txtEmail.Text.Length;
                return;
            }

            // A disabled GrpUserDetail means no OTP was requested yet. This pass only shows a hint
            // and enables the group, so a second click goes on to the remaining checks.
            if (!GrpUserDetail.IsEnabled)
            {
                lblErrorEmail.Text = "Press 'Get OTP Code' or just enter if you already have it.";
                lblErrorEmail.Visibility = Visibility.Visible;
                GrpUserDetail.IsEnabled = true;
                return;
            }
            // The password rules run in this order: at least six characters, at least one
            // uppercase letter, at least one character that is not an ASCII letter, digit or
            // space, and then a matching confirmation.
            if (txtPasscode.Password.Length < 6)
            {
                lblErrorPass.Text = "Password should be 6 or more chars.";
                lblErrorPass.Visibility = Visibility.Visible;

                FocusManager.SetFocusedElement(this, txtPasscode);
                txtPasscode.SelectAll();
                return;
            }

            if (!txtPasscode.Password.Any(char.IsUpper))
            {
                lblErrorPass.Text = "Password should contain one uppercase char";
                lblErrorPass.Visibility = Visibility.Visible;

                FocusManager.SetFocusedElement(this, txtPasscode);
                txtPasscode.SelectAll();
                return;
            }


            // A match means the password holds only ASCII letters, digits and spaces, so it has no
            // special character: "Abcdef1" is rejected and "Abcdef1!" passes.
            var regex = new Regex(@"^[a-zA-Z0-9 ]*$");
            if (regex.IsMatch(txtPasscode.Password))
            {
                lblErrorPass.Text = "Password should contain one special char";
                lblErrorPass.Visibility = Visibility.Visible;

                FocusManager.SetFocusedElement(this, txtPasscode);
                txtPasscode.SelectAll();
                return;
            }



            if (txtPasscode.Password != txtPasscodeConfirm.Password)
            {
                lblErrorPass.Text = "Password does not match. Please enter again.";
                lblErrorPass.Visibility = Visibility.Visible;

                FocusManager.SetFocusedElement(this, txtPasscodeConfirm);
                txtPasscodeConfirm.SelectAll();
                return;
            }

            // The OTP needs six or more characters that int.TryParse accepts. "12345" is too short
            // and "123456" passes, while "9999999999" fails the parse because it exceeds the int
            // range.
            if (txtOtp.Text.Length < 6 || !int.TryParse(txtOtp.Text, out _))
            {
                lblErrorOtp.Text = "Please enter OTP Code correctly.";
                lblErrorOtp.Visibility = Visibility.Visible;

                FocusManager.SetFocusedElement(this, txtOtp);
                txtOtp.SelectionStart = txtOtp.Text.Length;
                return;
            }

            // type starts as Registered and becomes Trial when the Registered box is not checked.
            // A registered signup needs a key that is not blank once spaces are removed.
            string type = "Registered";
            if (Registered.IsChecked == true)
            {
                if (txtKey.Text.Replace(" ", "").Length == 0)
                {

                    lblErrorKey.Text = "Please enter activation key.";
                    lblErrorKey.Visibility = Visibility.Visible;

                    FocusManager.SetFocusedElement(this, txtKey);
                    txtKey.SelectionStart = txtKey.Text.Length;
                    return;
                }

            }
            else
            {
                type = "Trial";
            }
            grpRegister.IsEnabled = false;
            panelProgress.Visibility = Visibility.Visible;

            Title = "Creating account...";
            pbLogin.Visibility = Visibility.Visible;

            var UserPass = Fun.Encrypt(txtPasscode.Password, true);
            var KeyId = txtKey.Text;

            // A stored machine id is reused; otherwise one is generated from the app code, and
            // SaveLoginInfo persists it after a successful signup.
            string machineid = Settings.Default.MachineId;
            if (string.IsNullOrEmpty(machineid)) machineid = HardwareInfo.GenerateUID(AppsVariables.App_Code); ;

            // Convert.ToInt32 cannot throw here because the OTP check above already proved that
            // the text parses as an int.
            var CustReg = new Models.Json
            {
                Otp = Convert.ToInt32(txtOtp.Text),
                Password = UserPass,
                Name = txtFullName.Text,
                AppName = AppsVariables.App_Name,
                AppCode = AppsVariables.App_Code,
                AppId = AppsVariables.App_Id,
                KeyId = KeyId,
                MachineId = machineid,
                Type = "Trial",
                Email = txtEmail.Text,
            };

            // Reset before the attempt; ShowActivationResult sets it to 1 when activation fails.
            AppsVariables.ErrorState = 0;
            var regUser = await LicenseClient.PostRequest(CustReg, AppsVariables.ApiBase + "signup", Settings.Default.ApiServer);
            if (regUser.title.Contains("Error"))
                regUser = await LicenseClient.PostRequest(CustReg, AppsVariables.ApiBase + "signup", Settings.Default.ApiFallServer);

            // On success, the login details are persisted first. On failure, the alert is shown,
            // the form is re-enabled and the callback returns, leaving the dialog open for another
            // try.
            await Dispatcher.BeginInvoke(new Action(() =>
            {
                if (regUser.title.Contains("SUCCESS"))
                {
                    Title = "Accoount Created...";

                    SaveLoginInfo(machineid);

                }
                else
                {
                    Fun.Alert(regUser.title, regUser.msg, "OK").ShowDialog();
                    panelProgress.Visibility = Visibility.Hidden;
                    pbLogin.Visibility = Visibility.Hidden;
                    grpRegister.IsEnabled = true;
                    return;
                }

                // A trial signup ends here: the server message is shown and the dialog closes with
                // a true result.
                if (type.Equals("Trial"))
                {
                    Fun.Alert(regUser.title, regUser.msg, "OK").ShowDialog();
                    panelProgress.Visibility = Visibility.Hidden;
                    pbLogin.Visibility = Visibility.Hidden;
                    DialogResult = true;
                    Close();
                }
                grpRegister.IsEnabled = true;

            }));

            // Runs after the dispatcher callback has completed. For a successful registered
            // signup, the same payload is posted to activate, again with one fallback retry.
            if (regUser.title.Contains("SUCCESS") && type.Equals("Registered"))
            {                
                    grpRegister.IsEnabled = false;
                    Title = "Registering App...";

                    var appReg = await LicenseClient.PostRequest(CustReg, AppsVariables.ApiBase + "activate", Settings.Default.ApiServer);
                    if (appReg.title.Contains("Error"))
                        appReg = await LicenseClient.PostRequest(CustReg, AppsVariables.ApiBase + "activate", Settings.Default.ApiFallServer);

                    await ShowActivationResult(appReg);
            }
        }

        /// <summary>
        /// Shows the activation response and saves the license when the title contains "SUCCESS".
        /// Otherwise it sets ErrorState to 1 and stores a not-registered status. In both cases it
        /// closes the dialog with a true result.
        /// </summary>
        private async Task ShowActivationResult(Response<object> appReg)
        {
            await this.Dispatcher.BeginInvoke(new Action(() =>
            {                        
                Fun.Alert(appReg.title, appReg.msg, "OK").ShowDialog();

                if (appReg.title.Contains("SUCCESS"))
                {
                    SaveLicense(appReg.LicenseInfo);
                }
                else
                {
                    AppsVariables.ErrorState = 1;
                    Settings.Default.LicenseStatus = "App is not registered.";                            
                }

                panelProgress.Visibility = Visibility.Hidden;
                pbLogin.Visibility = Visibility.Hidden;

                DialogResult = true;
                Close();
            }));
        }

        /// <summary>
        /// Stores the account fields, the machine id, and flags for remember, user registered and
        /// logged in; Save writes them to the settings store so they survive a restart.
        /// </summary>
        void SaveLoginInfo(string macid)
        {
            Settings.Default.UserEmail = txtEmail.Text;
            Settings.Default.UserName = txtFullName.Text;
            Settings.Default.Password = txtPasscode.Password;
            Settings.Default.Remember = true;
            Settings.Default.UserRegistered = 1;
            Settings.Default.LoginState = 1;
            Settings.Default.MachineId = macid;
            Settings.Default.Save();
        }

        /// <summary>
        /// The license status is stored whatever the outcome, while the key, registration flag,
        /// AppRegistered and variant are written only when info.Registered is true.
        /// </summary>
        void SaveLicense(LicenseInfo info)
        {
            Settings.Default.LicenseStatus = info.LicenseStatus;

            if (info.Registered)
            {
                Settings.Default.KeyId = txtKey.Text;
                Settings.Default.Registered = info.Registered;
                Settings.Default.AppRegistered = 1;
                Settings.Default.AppVariant = info.AppVariant;
            }

            Settings.Default.Save();
        }

        /// <summary>
        /// When the stored order URL is empty, it is replaced by the setting's declared default and
        /// then passed to Process.Start.
        /// </summary>
        private void LnkBuy_Click(object sender, RoutedEventArgs e)
        {
            if (string.IsNullOrEmpty(Settings.Default.OrderUrl)) Settings.Default.OrderUrl = Settings.Default.Properties["OrderUrl"].DefaultValue.ToString();
            Process.Start(Settings.Default.OrderUrl);
        }

        private void Trial_Checked(object sender, RoutedEventArgs e)
        {
        }

        private void Trial_Unchecked(object sender, RoutedEventArgs e)
        {
        }

        /// <summary>
        /// Same fallback-to-default pattern as the order link, applied to the privacy URL.
        /// </summary>
        private void LnkPrivacy_Click(object sender, RoutedEventArgs e)
        {
            if (string.IsNullOrEmpty(Settings.Default.PrivacyUrl)) Settings.Default.PrivacyUrl = Settings.Default.Properties["PrivacyUrl"].DefaultValue.ToString();
            Process.Start(Settings.Default.PrivacyUrl);
        }

        /// <summary>
        /// Same fallback-to-default pattern as the order link, applied to the FAQ URL.
        /// </summary>
        private void LnkFaq_Click(object sender, RoutedEventArgs e)
        {
            if (string.IsNullOrEmpty(Settings.Default.FaqUrl)) Settings.Default.FaqUrl = Settings.Default.Properties["FaqUrl"].DefaultValue.ToString();
            Process.Start(Settings.Default.FaqUrl);
        }

        private void Image_MouseDown(object sender, MouseButtonEventArgs e)
        {
        }
    }
}

/*
 * Runs a two-step password reset against a license API. Get Otp validates the email and posts it
 * with the app name to the resetotp endpoint, and any reply unlocks the new-password group. The
 * reset handler requires that group before it checks the password rules and the six-digit code,
 * then posts them to the reset endpoint. Both requests go to the primary server first and are sent
 * once more to the fallback server when the reply title contains "Error". A successful reset
 * stores the email and password in AppsVariables and ends the dialog with a true result.
 */
using ObsaTra.Models;
using System;
using System.Linq;
using System.Net.Http;
using System.Net.Mail;
using System.Text.RegularExpressions;
using System.Windows;
using System.Windows.Controls.Primitives;
using System.Windows.Input;

namespace ObsaTra.Dialogs
{
    /// <summary>
    /// Interaction logic for ResetDialog.xaml
    /// </summary>
    public partial class ResetDialog : Window
    {
        /// <summary>
        /// Progress window shared by both request handlers; each handler creates a new one before
        /// its request and closes it when the reply arrives.
        /// </summary>
        ProgressDialog proDialog;
        public ResetDialog()
        {
            InitializeComponent();
            this.MouseLeftButtonDown += Reset_MouseLeftButtonDown;
            txtOtp.PreviewTextInput += OnlyNumeric;
        }

        private void OnlyNumeric(object sender, TextCompositionEventArgs e)
        {
            // Runs for each piece of typed text. Setting Handled when the pattern fails throws the
            // input away, so letters never reach the OTP box.
            Regex regex = new Regex(@"^([0-9]+(.[0-9]+)?)$");
            e.Handled = !regex.IsMatch(e.Text);
        }

        private void Reset_MouseLeftButtonDown(object sender, System.Windows.Input.MouseButtonEventArgs e)
        {
            this.DragMove();
        }

        private void ExitBtn_Click(object sender, RoutedEventArgs e)
        {
            this.DialogResult = false;
            this.Close();
        }

        private void Window_Loaded(object sender, RoutedEventArgs e)
        {
            // Prefills the email last used for a reset and puts the caret at its end, so typing
            // carries on from there.
            this.txtEmail.Text = AppsVariables.ResetEmail;
            FocusManager.SetFocusedElement(this, txtEmail);
            txtEmail.SelectionStart = txtEmail.Text.Length;
        }

        private bool IsValidEmail(string email)
        {
            try
            {
                // A value with '@' but no '.' is rejected here even though MailAddress would parse
                // it. A null email throws inside the try and also returns false.
                if (!email.Contains(".") || !email.Contains("@"))
                    return false;

                // MailAddress throws FormatException on malformed input, which the catch turns
                // into false; the created object is not used.
                var addr = new System.Net.Mail.MailAddress(email);
                return true;
            }
            catch
            {
                return false;
            }
        }

        private async void BtnOtp_Click(object sender, RoutedEventArgs e)
        {
            lblErrorEmail.Visibility = Visibility.Hidden;
            if (!IsValidEmail(txtEmail.Text))
            {
                lblErrorEmail.Text = "Please enter valid email.";
                lblErrorEmail.Visibility = Visibility.Visible;

                FocusManager.SetFocusedElement(this, txtEmail);
                txtEmail.SelectionStart = txtEmail.Text.Length;
                return;
            }
            // Disabling the group blocks a second press while the request is pending; it is
            // enabled again after the reply alert.
            grpRegister.IsEnabled = false;
            proDialog = new ProgressDialog() { WindowStartupLocation = WindowStartupLocation.CenterOwner, Owner = Application.Current.MainWindow };
            proDialog.Title = "Sending Otp...";
            proDialog.Show();

            var SendOtp = new Json()
            {
                AppName = AppsVariables.App_Name,
                Email = txtEmail.Text,
            };

            var resp = await LicenseClient.PostRequest(SendOtp, AppsVariables.ApiBase + "resetotp", Properties.Settings.Default.ApiServer);
            // Case-sensitive substring test on the reply title. The fallback reply is used as it
            // is, even if it also reports an error.
            if (resp.title.Contains("Error"))
            {
                resp = await LicenseClient.PostRequest(SendOtp, AppsVariables.ApiBase + "resetotp", Properties.Settings.Default.ApiFallServer);
            }

            await this.Dispatcher.BeginInvoke((Action)(() =>
            {

                // The new-password group is unlocked after any reply. ResetBtn_Click treats this
                // enabled state as proof that "Get Otp" was pressed.
                this.GrpUserDetail.IsEnabled = true;

                proDialog.Close();
                Fun.Alert(resp.title, resp.msg, "OK").ShowDialog();
                // Only a title containing SUCCESS moves focus to the OTP box.
                if (resp.title.Contains("SUCCESS"))
                {
                    FocusManager.SetFocusedElement(this, txtOtp);
                }
                grpRegister.IsEnabled = true;
            }));
        }

        private async void ResetBtn_Click(object sender, RoutedEventArgs e)
        {
            lblErrorEmail.Visibility = Visibility.Hidden;
            lblErrorPass.Visibility = Visibility.Hidden;
            lblErrorOtp.Visibility = Visibility.Hidden;
            // The checks run in a fixed order and stop at the first failure, each showing its
            // message under the field it concerns.
            if (!this.GrpUserDetail.IsEnabled)
            {
                lblErrorEmail.Text = "Please enter email and press 'Get Otp' button first.";
                lblErrorEmail.Visibility = Visibility.Visible;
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
            if (this.txtPasscode.Password.Length < 6)
            {
                lblErrorPass.Text = "Password should be 6 or more chars.";
                lblErrorPass.Visibility = Visibility.Visible;
                return;
            }
            if (!this.txtPasscode.Password.Any(char.IsUpper))
            {
                lblErrorPass.Text = "Password should contain one uppercase char";
                lblErrorPass.Visibility = Visibility.Visible;
                return;
            }
            // Matches passwords made only of ASCII letters, digits and spaces, so a match means
            // there is no special character: 'Abcdef1' fails here and 'Abcdef1!' passes.
            Regex isAlphaNumeric = new Regex("^[a-zA-Z0-9 ]*$");
            if (isAlphaNumeric.IsMatch(txtPasscode.Password))
            {
                lblErrorPass.Text = "Password should contain one special char";
                lblErrorPass.Visibility = Visibility.Visible;
                return;
            }

            if (this.txtPasscode.Password != this.txtPasscodeConfirm.Password)
            {
                lblErrorPass.Text = "Password does not match. Please enter again.";
                lblErrorPass.Visibility = Visibility.Visible;
                return;
            }
            // MaxLength is 6 and only digits can be typed, but a space or pasted text gets in, so
            // the code must also parse as a number.
            if (txtOtp.Text.Length < 6 || !int.TryParse(txtOtp.Text, out _))
            {
                lblErrorOtp.Text = "Please enter OTP correctly.";
                lblErrorOtp.Visibility = Visibility.Visible;
                return;
            }

            grpRegister.IsEnabled = false;
            proDialog = new ProgressDialog() { WindowStartupLocation = WindowStartupLocation.CenterOwner, Owner = Application.Current.MainWindow };
            proDialog.Title = "Reseting Password...";
            proDialog.Show();
            // Only the encrypted password is sent; the plain text stays in the box and is copied
            // to AppsVariables on success.
            string vPassCode = Fun.Encrypt(this.txtPasscode.Password, true);

            var CustReg = new Json()
            {
                Otp = Convert.ToInt32(txtOtp.Text),
                Password = vPassCode,
                Email = txtEmail.Text,
            };

            var resp = await LicenseClient.PostRequest(CustReg, AppsVariables.ApiBase + "reset", Properties.Settings.Default.ApiServer);
            if (resp.title.Contains("Error"))
            {
                resp = await LicenseClient.PostRequest(CustReg, AppsVariables.ApiBase + "reset", Properties.Settings.Default.ApiFallServer);
            }

            await this.Dispatcher.BeginInvoke((Action)(() =>
            {

                proDialog.Close();
                Fun.Alert(resp.title, resp.msg, "OK").ShowDialog();

                // Setting DialogResult to true gives the caller's ShowDialog a true result. On
                // failure the dialog stays open for another try.
                if (resp.title.Contains("SUCCESS"))
                {
                    AppsVariables.ResetEmail = txtEmail.Text;
                    AppsVariables.ResetPass = this.txtPasscode.Password;
                    this.DialogResult = true;
                    this.Close();
                }

                grpRegister.IsEnabled = true;
            }));
        }

        private void LnkOtp_Click(object sender, RoutedEventArgs e)
        {
            // Raising Click on the button gives the link the same action as pressing Get Otp.
            this.BtnOtp.RaiseEvent(new RoutedEventArgs(ButtonBase.ClickEvent));
        }

        private void Trial_Checked(object sender, RoutedEventArgs e)
        {

        }

        private void Trial_Unchecked(object sender, RoutedEventArgs e)
        {

        }

    }
}

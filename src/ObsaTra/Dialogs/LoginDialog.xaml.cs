/*
 * Validates the email and password, then posts a login request with the password encrypted, to the
 * main API server, and repeats it once on a fallback server when the reply title contains "Error".
 * The reply is shown in an alert. On success the credentials and machine id go into application
 * settings and the main window is re-enabled. Otherwise the form is unlocked for another try.
 * Signup and reset run as modal child dialogs, and the reset dialog exchanges values through
 * static AppsVariables fields.
 */
using System;
using System.Windows;
using System.Windows.Input;
using ObsaTra.Models;
using ObsaTra.Properties;

namespace ObsaTra.Dialogs
{
    /// <summary>
    /// Signs the user in. The main window stays disabled until a login succeeds, the first login is
    /// skipped or a new account is made; each of these runs MainWindow.AppAllowed.
    /// </summary>
    public partial class LoginDialog : Window
    {
        /// <summary>
        /// Set once by the constructor. Window_Loaded disables this window and OpenMainWindow
        /// enables it again.
        /// </summary>
        MainWindow mainWindow;

        public LoginDialog(MainWindow main)
        {
            mainWindow = main;
            InitializeComponent();
            // A left-button press anywhere on the window moves it. DragMove is valid only while
            // that button is down, which this event ensures.
            this.MouseLeftButtonDown += Login_MouseLeftButtonDown;
        }

        void Login_MouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            DragMove();
        }

        private void Window_Loaded(object sender, RoutedEventArgs e)
        {
            mainWindow.IsEnabled = false;
            // Skipping is offered only to a user who has no account yet.
            if (AppsVariables.CanSkipFirstLogin && Settings.Default.UserRegistered == 0)
            {
                SkipBtn.Visibility = Visibility.Visible;
            }
            if (Settings.Default.Remember)
            {
                txtEmail.Text = Settings.Default.UserEmail;
                // With Remember set, the saved password is filled back as typed, so the user can
                // sign in without retyping it.
                txtPasscode.Password = Settings.Default.Password;
                chkRemember.IsChecked = true;
            }
            FocusManager.SetFocusedElement(this, txtEmail);
            // Puts the caret after any prefilled email instead of at its start.
            txtEmail.SelectionStart = txtEmail.Text.Length;
        }

        private async void LoginBtn_Click(object sender, RoutedEventArgs e)
        {
            // Hides errors left from an earlier attempt so only the current problem is shown.
            lblErrorEmail.Visibility = Visibility.Collapsed;
            lblErrorPass.Visibility = Visibility.Collapsed;

            if (!SignupDialog.IsValidEmail(txtEmail.Text))
            {
                lblErrorEmail.Text = "Please enter valid email.";
                lblErrorEmail.Visibility = Visibility.Visible;

                FocusManager.SetFocusedElement(this, txtEmail);
                txtEmail.SelectionStart = txtEmail.Text.Length;
                return;
            }

            if (txtPasscode.Password.Length == 0)
            {
                lblErrorPass.Text = "Please enter password.";
                lblErrorPass.Visibility = Visibility.Visible;

                FocusManager.SetFocusedElement(this, txtPasscode);
                return;
            }

            // Locks the inputs while the request is pending, so the button cannot send a second
            // request meanwhile.
            grpLogin.IsEnabled = false;
            panelProgress.Visibility = Visibility.Visible;
            Title = "Signing in...";

            string machineid = Settings.Default.MachineId;
            // A new id is generated only when none is saved. SaveLoginInfo stores it after a
            // success, so later logins reuse it.
            if (string.IsNullOrEmpty(machineid)) machineid = HardwareInfo.GenerateUID(AppsVariables.App_Code);

            var CustLogin = new Json
            {
                AppName = AppsVariables.App_Name,
                AppCode = AppsVariables.App_Code,
                AppId = AppsVariables.App_Id,
                MachineId = machineid,
                Email = txtEmail.Text,
                Password = Fun.Encrypt(txtPasscode.Password, true)
            };

            var resp = await LicenseClient.PostRequest(CustLogin, AppsVariables.ApiBase + "login", Settings.Default.ApiServer);
            // Contains is case-sensitive. The fallback reply is used as it is, even if it also
            // reports an error.
            if (resp.title.Contains("Error"))
                resp = await LicenseClient.PostRequest(CustLogin, AppsVariables.ApiBase + "login", Settings.Default.ApiFallServer);

            // The UI work is queued on the dispatcher, and awaiting it waits until the action has
            // run.
            await Dispatcher.BeginInvoke(new Action(() =>
            {
                panelProgress.Visibility = Visibility.Hidden;
                // The alert is modal and is shown for every reply, success or not, before the
                // outcome is checked.
                Fun.Alert(resp.title, resp.msg, "OK").ShowDialog();

                if (resp.title.Contains("SUCCESS"))
                {
                    // The as cast gives null when data is not a string, and SaveLoginInfo then
                    // keeps the stored name.
                    SaveLoginInfo(machineid, resp.data as string);
                    OpenMainWindow();
                    return;
                }

                Title = "Sign In";
                grpLogin.IsEnabled = true;
            }));
        }

        /// <summary>
        /// Saved as SignupDialog saves a new account; the name is kept when the reply has none.
        /// </summary>
        void SaveLoginInfo(string macid, string userName)
        {
            Settings.Default.UserEmail = txtEmail.Text;
            if (!string.IsNullOrEmpty(userName)) Settings.Default.UserName = userName;
            Settings.Default.Password = txtPasscode.Password;
            // IsChecked is a bool?, and comparing with true maps null to false.
            Settings.Default.Remember = chkRemember.IsChecked == true;
            Settings.Default.UserRegistered = 1;
            Settings.Default.LoginState = 1;
            Settings.Default.MachineId = macid;
            Settings.Default.Save();
        }

        private void OpenMainWindow()
        {
            Close();
            mainWindow.IsEnabled = true;
            // The task from AppAllowed is discarded, so this returns without waiting for it.
            _ = mainWindow.AppAllowed();
        }

        private void SkipBtn_Click(object sender, RoutedEventArgs e)
        {
            OpenMainWindow();
        }

        private void ExitBtn_Click(object sender, RoutedEventArgs e)
        {
            // Exit ends the whole application, because the main window cannot be used while this
            // dialog is open.
            Application.Current.Shutdown();
        }

        private void LnkSignup_Click(object sender, RoutedEventArgs e)
        {
            if (new SignupDialog(mainWindow) { Owner = this, WindowStartupLocation = WindowStartupLocation.CenterOwner }.ShowDialog() == true)
            {
                OpenMainWindow();
            }
        }

        private void LnkReset_Click(object sender, RoutedEventArgs e)
        {
            // The reset dialog starts from this email. On a true result, the email and password it
            // left are filled into the form.
            AppsVariables.ResetEmail = txtEmail.Text;
            if (new ResetDialog { Owner = this, WindowStartupLocation = WindowStartupLocation.CenterOwner }.ShowDialog() == true)
            {
                txtEmail.Text = AppsVariables.ResetEmail;
                txtPasscode.Password = AppsVariables.ResetPass;
            }
        }
    }
}

/*
 * A draggable window that shows the stored license state and lets the user activate a key. On load
 * it fills its fields from saved settings; an already registered install gets a read-only view.
 * Register checks that a key was entered, builds a Json payload from the fields and posts it to
 * the primary server, then to the fallback server if the reply title contains "Error". The reply
 * is shown in an alert, and a "SUCCESS" title saves the license info to settings and closes the
 * window.
 */
using System;
using System.Linq;
using System.Net.Http;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using ObsaTra.Models;

namespace ObsaTra.Dialogs
{
    /// <summary>
    /// Interaction logic for RegistrationDialog.xaml
    /// </summary>
    public partial class RegistrationDialog : Window
    {
        ProgressDialog proDialog;
        /// <summary>
        /// Set only by the constructor that takes a MainWindow; the parameterless constructor
        /// leaves it null.
        /// </summary>
        private MainWindow mainWindow;
        
        public RegistrationDialog(MainWindow main)
        {
            mainWindow = main;
            InitializeComponent();
            // Lets the user drag the borderless window by pressing the left button anywhere on it.
            this.MouseLeftButtonDown += Register_MouseLeftButtonDown;
        }
        public RegistrationDialog()
        {
            InitializeComponent();
            this.MouseLeftButtonDown += Register_MouseLeftButtonDown;
        }

        private void Register_MouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            DragMove();

        }
        private void ExitBtn_Click(object sender, RoutedEventArgs e)
        {
            Close();
        }

        private void Window_Loaded(object sender, RoutedEventArgs e)
        {
            // A generated id is used only when no machine id is stored, and it is not saved here.
            string mid = Properties.Settings.Default.MachineId;
            if (string.IsNullOrEmpty(mid))
            {
                mid = HardwareInfo.GenerateUID(AppsVariables.App_Code);
            }
            lblLicenseStatus.Text = Properties.Settings.Default.LicenseStatus;
            // Registered installs get their stored details with key entry and the Register button
            // disabled, and the method returns before the trial setup below.
            if (Properties.Settings.Default.Registered)
            {
                txtEmail.Text = Properties.Settings.Default.UserEmail;
                txtMachine.Text = mid;
                txtFullName.Text = Properties.Settings.Default.UserName;
                txtKey.Text = Properties.Settings.Default.KeyId;
                txtKey.IsEnabled = false;
                RegisterBtn.IsEnabled = false;
                lblLicenseKey.Header = "Lincese Key";
                txtKey.Text = Properties.Settings.Default.KeyId;
                grpRegister.Header = "Edition : " + Properties.Settings.Default.AppVariant;
                return;
            }
            grpRegister.Header = "Edition : Trial";
            // A user profile stored under trial is prefilled, but the key box stays editable.
            if (Properties.Settings.Default.UserRegistered.Equals(1))
            {
                txtEmail.Text = Properties.Settings.Default.UserEmail;
                txtMachine.Text = mid;
                txtFullName.Text = Properties.Settings.Default.UserName;
                txtMachine.Text = Properties.Settings.Default.MachineId;
            }
            FocusManager.SetFocusedElement(this, txtKey);
            txtEmail.SelectionStart = txtKey.Text.Length;
        }
        private async void RegisterBtn_Click(object sender, RoutedEventArgs e)
        {
            lblErrorKey.Visibility = Visibility.Collapsed;
            // Spaces are stripped before the check, so a key typed as "   " has length 0 and is
            // rejected.
            if (txtKey.Text.Replace(" ","").Length==0)
            {
                lblErrorKey.Text = "Please enter registration key.";
                lblErrorKey.Visibility = Visibility.Visible;
                return;
            }
          
            
            // Disabling the group blocks a second submission while the request is pending.
            grpRegister.IsEnabled = false;
            panelProgress.Visibility = Visibility.Visible;
            this.Title = "Registering App...";
            pbLogin.Visibility = Visibility.Visible;
           
           
            Json CustReg = new Models.Json();
            CustReg.Name = txtFullName.Text;
            CustReg.AppName = AppsVariables.App_Name;
            CustReg.AppCode = AppsVariables.App_Code;
            CustReg.AppId = AppsVariables.App_Id;
            // The payload carries Fun.CleanString's version of the key, while SaveLicense stores
            // the raw box text.
            CustReg.KeyId = Fun.CleanString(txtKey.Text);
            CustReg.MachineId = txtMachine.Text;
            CustReg.Email = txtEmail.Text;
           


            // The fallback reply replaces the first one whatever it contains, so the alert and the
            // success check always use the last server's answer.
            Response<object> resp =    await LicenseClient.PostRequest
                 (CustReg, AppsVariables.ApiBase + "activate",Properties.Settings.Default.ApiServer);
            if (resp.title.Contains("Error"))
                resp = await LicenseClient.PostRequest
                     (CustReg, AppsVariables.ApiBase + "activate", Properties.Settings.Default.ApiFallServer);

            // The UI changes and the alert run through the window's dispatcher.
            await this.Dispatcher.BeginInvoke(new Action(() =>
            {
                
                panelProgress.Visibility = Visibility.Hidden;
                pbLogin.Visibility = Visibility.Hidden;
                Fun.Alert(resp.title, resp.msg, "OK").ShowDialog();
                // Only a title containing "SUCCESS" saves and closes; any other reply re-enables
                // the form so the user can retry.
                if (resp.title.Contains("SUCCESS"))
                {
                    SaveLicense(resp.LicenseInfo);
                    Close();
                }

                grpRegister.IsEnabled = true;

            }));
        }
       

        /// <summary>
        /// Registration fields are written only when info.Registered is true, but LicenseStatus is
        /// always overwritten and the settings are persisted either way.
        /// </summary>
        private void SaveLicense(LicenseInfo info)
        {
            if (info.Registered)
            {
                Properties.Settings.Default.KeyId = txtKey.Text;
                Properties.Settings.Default.Registered = info.Registered;
                Properties.Settings.Default.AppRegistered = 1;
                Properties.Settings.Default.AppVariant = info.AppVariant;
              
            }
            Properties.Settings.Default.LicenseStatus = info.LicenseStatus;
            Properties.Settings.Default.Save();
        }


        private void LnkBuy_Click(object sender, RoutedEventArgs e)
        {
            // An empty OrderUrl is replaced by the setting's declared default value, which is also
            // written back into the setting.
            if (string.IsNullOrEmpty(Properties.Settings.Default.OrderUrl))
                Properties.Settings.Default.OrderUrl = Properties.Settings.Default.Properties["OrderUrl"].DefaultValue.ToString();
            System.Diagnostics.Process.Start(Properties.Settings.Default.OrderUrl);
        }

        /// <summary>
        /// Checking the trial option hides the key box, and unchecking it shows the box again.
        /// </summary>
        private void Trial_Checked(object sender, RoutedEventArgs e)
        {
            txtKey.Visibility = Visibility.Collapsed;
        }

        private void Trial_Unchecked(object sender, RoutedEventArgs e)
        {
            txtKey.Visibility = Visibility.Visible;
        }

        private void btnContactSupport_Click(object sender, RoutedEventArgs e)
        {
            // Support requests go to the static MainWindow.AppContact with the "Enquiry" topic.
            MainWindow.AppContact("Enquiry");
        }
    }
}

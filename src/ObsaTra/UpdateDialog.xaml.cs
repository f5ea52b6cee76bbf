/*
 * Checks the update service and shows the result. On load it reuses a stored update message when
 * the stored available build exceeds App_Revision; otherwise it queries the server. A successful
 * query saves the build number, message and check time in user settings, so the next opening can
 * skip the network. The download button opens a configured URL, and the check button repeats the
 * query.
 */
using System;
using System.Windows;
using System.Diagnostics;
using ObsaTra.Models;

namespace ObsaTra
{
    public partial class UpdateDialog : Window
    {
        public UpdateDialog()
        {
            InitializeComponent();
        }


        private void Window_Loaded(object sender, RoutedEventArgs e)
        {
            // Example: with App_Revision 40, a stored AvailableBuild of 41 shows the cached
            // message, while 40 or lower triggers a fresh check.
            if (Properties.Settings.Default.AvailableBuild > AppsVariables.App_Revision)
            {
                lblUpdateStatus.Text = Properties.Settings.Default.AvailableVersionMsg;
                lblUpdateDate.Text = "last checked on " + Properties.Settings.Default.UpdateCheck;
                chkUpdateAuto.Visibility = Visibility.Visible;
                pbStatus.Visibility = Visibility.Collapsed;
            }
            else
                CheckUpdate();
        }

        private async void CheckUpdate()
        {
            // The action buttons are hidden and the progress bar shown while the request runs; the
            // dispatcher block below restores them.
            chkUpdateManual.Visibility = Visibility.Collapsed;
            chkUpdateInfo.Visibility = Visibility.Collapsed;
            BtnDownloadApp.Visibility = Visibility.Collapsed;
            BtnClose.Visibility = Visibility.Collapsed;
            chkUpdateAuto.Visibility = Visibility.Visible;
            pbStatus.Visibility = Visibility.Visible;

            AppJson appUpdate = new AppJson()
            {
                AppCode = AppsVariables.App_Code,
                AppBuild = AppsVariables.App_Build,
                AppRevision = AppsVariables.App_Revision
            };
            // Tries the configured server first and repeats the same request on the fallback
            // server when the reply's title contains "Error".
            Response<object> resp = await LicenseClient.PostRequest(appUpdate, AppsVariables.ApiBase + "checkupdate", Properties.Settings.Default.ApiServer);
            if (resp.title.Contains("Error"))
                resp = await LicenseClient.PostRequest(appUpdate, AppsVariables.ApiBase + "checkupdate", Properties.Settings.Default.ApiFallServer);

            await this.Dispatcher.BeginInvoke((Action)(() =>
            {
                if (resp != null)
                {
                    // Only a title containing "SUCCESS" counts as an available update; any other
                    // reply shows LicenseInfo.Remarks.
                    if (resp.title.Contains("SUCCESS"))
                    {
                        BtnDownloadApp.Visibility = Visibility.Visible;
                        BtnClose.Visibility = Visibility.Visible;

                        Properties.Settings.Default.UpdateCheck = DateTime.Now;
                        // ProdId from the reply is saved as the available build, which
                        // Window_Loaded later compares with App_Revision.
                        Properties.Settings.Default.AvailableBuild = resp.LicenseInfo.ProdId;
                        Properties.Settings.Default.AvailableVersionMsg = resp.msg;
                        Properties.Settings.Default.Save();
                        this.Title = "Update Available";
                        lblUpdateStatus.Text = resp.msg;
                        BtnCheckUpdate.Visibility = Visibility.Collapsed;
                    }
                    else
                    {
                        lblUpdateStatus.Text = resp.LicenseInfo.Remarks;
                        this.Title = "No Update Available";
                    }
                }
                pbStatus.Visibility = Visibility.Collapsed;
                lblUpdateDate.Text = "Last checked on " + DateTime.Now;
                chkUpdateManual.Visibility = Visibility.Visible;
                chkUpdateInfo.Visibility = Visibility.Visible;
            }));
        }

        private void BtnDownloadApp_Click(object sender, RoutedEventArgs e)
        {
            // Both this button and the check button do nothing but show an OK-only alert when
            // Fun.CheckInternetAvailability reports no connection.
            if (!Fun.CheckInternetAvailability())
            {
                Fun.Alert("Error", "Internet Connection is not available, Please check your network", "OK").ShowDialog();
                return;
            }
            if (string.IsNullOrEmpty(Properties.Settings.Default.DownloadUrl))
                Properties.Settings.Default.DownloadUrl = Properties.Settings.Default.Properties["DownloadUrl"].DefaultValue.ToString();
            Process.Start(Properties.Settings.Default.DownloadUrl);

        }

        private void BtnClose_Click(object sender, RoutedEventArgs e)
        {
            Close();
        }

        private void BtnCheckUpdate_Click(object sender, RoutedEventArgs e)
        {
            if (!Fun.CheckInternetAvailability())
            {
                Fun.Alert("Error", "Internet Connection is not available, Please check your network", "OK").ShowDialog();
                return;
            }
            CheckUpdate();
        }
    }
}

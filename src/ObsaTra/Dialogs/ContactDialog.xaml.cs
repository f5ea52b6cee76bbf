/*
 * Collects a titled report from whichever of the Issue, Feature or Enquiry tabs is selected, posts
 * it with app and machine identifiers to the support endpoint, and shows the server's reply.
 * Submission runs in a fixed order: clear old error labels, validate the active tab's title then
 * detail, lock the buttons, show a progress window, then post to the main server. If the reply
 * title contains "Error", it posts once more to the fallback server. A success reply closes the
 * dialog; anything else unlocks the buttons for another try. A two-step double-click on the header
 * labels reveals a checkbox that shows the hidden Error Log tab.
 */
using ObsaTra.Models;
using ObsaTra.Properties;
using System;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;

namespace ObsaTra.Dialogs
{
    /// <summary>
    /// Interaction logic for ContactDialog.xaml
    /// </summary>
    public partial class ContactDialog : Window
    {
        public ContactDialog()
        {
            InitializeComponent();
            // The window has no standard title bar (WindowStyle None), so a left-button press
            // anywhere on it drags it.
            MouseLeftButtonDown += Contact_MouseLeftButtonDown;
        }

        private void Window_Loaded(object sender, RoutedEventArgs e)
        {
            SetFocus();
        }

        private void SetFocus()
        {
            // Tab index 0 is Issue and 1 is Feature; any other index, including the Error Log tab,
            // focuses the Enquiry title. Setting SelectionStart to the text length puts the caret
            // after any existing text.
            if (tabContact.SelectedIndex.Equals(0))
            {
                FocusManager.SetFocusedElement(this, txtTitleIssue);
                txtTitleIssue.SelectionStart = txtTitleIssue.Text.Length;

            }
            else if (tabContact.SelectedIndex.Equals(1))
            {
                FocusManager.SetFocusedElement(this, txtTitleFeature);
                txtTitleFeature.SelectionStart = txtTitleFeature.Text.Length;
            }
            else
            {
                FocusManager.SetFocusedElement(this, txtTitleSupport);
                txtTitleSupport.SelectionStart = txtTitleSupport.Text.Length;
            }

            // Keeps the error-log checkbox hidden on load, so it appears only through the
            // double-click sequence on the header labels.
            optError.Visibility = Visibility.Hidden;

        }

        private void Contact_MouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            DragMove();
        }

        private void ExitBtn_Click(object sender, RoutedEventArgs e)
        {
            Close();
        }

        /// <summary>
        /// Hides every validation label on all three tabs, so a message from an earlier failed
        /// attempt does not linger.
        /// </summary>
        private void CollapseAllModelErrors()
        {
            lblErrorIssueDetail.Visibility = Visibility.Hidden;
            lblErrorIssueTitle.Visibility = Visibility.Hidden;
            lblErrorFeatureDetail.Visibility = Visibility.Hidden;
            lblErrorFeatureTitle.Visibility = Visibility.Hidden;
            lblErrorEnquiryDetail.Visibility = Visibility.Hidden;
            lblErrorEnquiryTitle.Visibility = Visibility.Hidden;
        }

        /// <summary>
        /// Held in a field so the dispatcher callback can close this same progress window once the
        /// post finishes.
        /// </summary>
        private ProgressDialog proDialog;
        private async void btnSubmit_Click(object sender, RoutedEventArgs e)
        {
            string strTitle = "";
            string strDetail = "";
            string strLogType = "";

            CollapseAllModelErrors();

            // Each tab checks its title before its detail and returns at the first empty one, so
            // only one message shows at a time and nothing is sent.
            if (tabIssue.IsSelected)
            {
                if (txtTitleIssue.Text.Length == 0)
                {
                    lblErrorIssueTitle.Text = "Please provide title and explain briefly about issue.";
                    lblErrorIssueTitle.Visibility = Visibility.Visible;
                    return;
                }

                if (txtDetailIssue.Text.Length == 0)
                {
                    lblErrorIssueDetail.Text = "Please provide detail and explain clearly about issue.";
                    lblErrorIssueDetail.Visibility = Visibility.Visible;
                    return;
                }

                strTitle = txtTitleIssue.Text;
                strDetail = txtDetailIssue.Text;
                strLogType = "Issue";
            }

            if (tabFeature.IsSelected)
            {
                if (txtTitleFeature.Text.Length == 0)
                {
                    lblErrorFeatureTitle.Text = "Please provide title and explain briefly about new feature request.";
                    lblErrorFeatureTitle.Visibility = Visibility.Visible;
                    return;
                }

                if (txtDetailFeature.Text.Length == 0)
                {
                    lblErrorFeatureDetail.Text = "Please provide detail and explain clearly about new feature request.";
                    lblErrorFeatureDetail.Visibility = Visibility.Visible;
                    return;
                }

                strTitle = txtTitleFeature.Text;
                strDetail = txtDetailFeature.Text;
                strLogType = "Feature";
            }

            if (tabEnquiry.IsSelected)
            {
                if (txtTitleSupport.Text.Length == 0)
                {
                    lblErrorEnquiryTitle.Text = "Please provide title for feedback or support queries.";
                    lblErrorEnquiryTitle.Visibility = Visibility.Visible;
                    return;
                }

                if (txtDetailSupport.Text.Length == 0)
                {
                    lblErrorEnquiryDetail.Text = "Please provide detail for feedback or support Queries.";
                    lblErrorEnquiryDetail.Visibility = Visibility.Visible;
                    return;
                }

                strTitle = txtTitleSupport.Text;
                strDetail = txtDetailSupport.Text;
                strLogType = "Enquiry";
            }


            // Both buttons stay disabled while the request is in flight, which blocks a second
            // submit or closing mid-send; they are re-enabled only on a non-success reply.
            btnSubmit.IsEnabled = false;
            ExitBtn.IsEnabled = false;

            // Owned by the application's main window rather than this dialog, so it centres on the
            // main window.
            proDialog = new ProgressDialog
            {
                WindowStartupLocation = WindowStartupLocation.CenterOwner,
                Owner = Application.Current.MainWindow,
                Title = "Sending Feedback..."
            };
            proDialog.Show();

            string machineId = Settings.Default.MachineId;
            // When no id is stored in settings, one is generated from the app code for this
            // request.
            if (string.IsNullOrEmpty(machineId))
            {
                machineId = HardwareInfo.GenerateUID(AppsVariables.App_Code);
            }

            var FeedReg = new FeedJson
            {
                Title = strTitle,
                Detail = strDetail,
                AppName = AppsVariables.App_Name,
                AppCode = AppsVariables.App_Code,
                MachineId = machineId,
                Email = Settings.Default.UserEmail,
                Type = strLogType
            };

            Response<object> resp = await LicenseClient.PostRequest(FeedReg, $"{AppsVariables.ApiBase}support", Settings.Default.ApiServer);

            // There is only one retry: the fallback server's response replaces the first and is
            // reported whatever it contains.
            if (resp.title.Contains("Error"))
            {
                resp = await LicenseClient.PostRequest(FeedReg, $"{AppsVariables.ApiBase}support", Settings.Default.ApiFallServer);
            }

            // Runs the closing steps through the UI dispatcher. Success is decided by a
            // case-sensitive search for "SUCCESS" in the reply title.
            await Dispatcher.BeginInvoke(new Action(() =>
            {
                proDialog.Close();
                Fun.Alert(resp.title, resp.msg, "OK").ShowDialog();
                if (resp.title.Contains("SUCCESS"))
                {
                    Close();
                }
                else
                {
                    btnSubmit.IsEnabled = true;
                    ExitBtn.IsEnabled = true;
                }
            }));
        }

        private void optError_Checked(object sender, RoutedEventArgs e)
        {
            // tabErr comes after optError in the XAML, so a Checked event raised while the markup
            // loads could arrive before that field is connected.
            if (tabErr == null)
            {
                return;
            }

            tabErr.Visibility = Visibility.Visible;
        }

        private void optError_Unchecked(object sender, RoutedEventArgs e)
        {
            if (tabErr == null)
            {
                return;
            }

            tabErr.Visibility = Visibility.Hidden;
        }

        /// <summary>
        /// Set to 1 by double-clicking the app name and never reset here, so a double-click on the
        /// version label works at any time afterwards.
        /// </summary>
        int OnError;
        private void lblAppName_MouseDoubleClick(object sender, MouseButtonEventArgs e)
        {
            OnError = 1;
        }

        private void lblAppVersion_MouseDoubleClick(object sender, MouseButtonEventArgs e)
        {
            // Showing the checkbox only makes it available; checking it is what reveals the Error
            // Log tab.
            if (OnError == 1)
            {
                optError.Visibility = Visibility.Visible;
            }
        }
    }
}

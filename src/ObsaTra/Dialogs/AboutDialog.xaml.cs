/*
 * Shows an about window that can be dragged by its body and closed by its button. Once loaded, it
 * fills the name and version labels from the running assembly and loads an RTF resource into the
 * rich text box, while its links hand mail, site and privacy targets to the shell.
 */
using System;
using System.Diagnostics;
using System.IO;
using System.Reflection;
using System.Text;
using System.Windows;
using System.Windows.Input;

namespace ObsaTra.Dialogs
{
    /// <summary>
    /// Interaction logic for AboutDialog.xaml
    /// </summary>
    public partial class AboutDialog : Window
    {
        public AboutDialog()
        {
            InitializeComponent();
            // DragMove only works while the left button is down, so it is tied to this event
            // rather than a later one.
            MouseLeftButtonDown += About_MouseLeftButtonDown;
        }

        private void About_MouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            DragMove();
        }

        private void btnAbout_Click(object sender, RoutedEventArgs e)
        {
            Close();
        }

        private void GetVersion()
        {
            lblAppVersion.Content = "Version " + Assembly.GetExecutingAssembly().GetName().Version.Major + "." + Assembly.GetExecutingAssembly().GetName().Version.Minor + "." + Assembly.GetExecutingAssembly().GetName().Version.Revision + "   Build " + Assembly.GetExecutingAssembly().GetName().Version.Build;
            String Product = Assembly.GetExecutingAssembly().GetName().Name;
            lblAppName.Content = Product;
            SetRtf(txtAbout, ObsaTra.Properties.Resources.im_app_des);
        }

        public void SetRtf(System.Windows.Controls.RichTextBox rtb, string document)
        {
            using (var stream = new MemoryStream(Encoding.UTF8.GetBytes(document)))
            {
                stream.Position = 0;
                // Selecting everything first makes the load replace the whole content instead of
                // inserting at the caret.
                rtb.SelectAll();
                rtb.Selection.Load(stream, DataFormats.Rtf);
            }
        }

        private void Window_Loaded(object sender, RoutedEventArgs e)
        {
            GetVersion();
        }

        private void lnkEmail_Click(object sender, RoutedEventArgs e)
        {
            Process.Start("mailto:info@vendor.example");
        }

        private void lnkWebsite_Click(object sender, RoutedEventArgs e)
        {
            if (System.String.IsNullOrEmpty(ObsaTra.Properties.Settings.Default.SiteUrl))
            {
                // An empty stored URL is replaced by the setting's declared default, so the launch
                // below always has a target.
                ObsaTra.Properties.Settings.Default.SiteUrl = ObsaTra.Properties.Settings.Default.Properties["SiteUrl"].DefaultValue.ToString();
            }
            Process.Start(ObsaTra.Properties.Settings.Default.SiteUrl);
        }

        private void lnkPrivacy_Click(object sender, RoutedEventArgs e)
        {
            if (System.String.IsNullOrEmpty(ObsaTra.Properties.Settings.Default.PrivacyUrl))
            {
                // Same default fallback as the website link.
                ObsaTra.Properties.Settings.Default.PrivacyUrl = ObsaTra.Properties.Settings.Default.Properties["PrivacyUrl"].DefaultValue.ToString();
            }
            Process.Start(ObsaTra.Properties.Settings.Default.PrivacyUrl);
        }
    }
}

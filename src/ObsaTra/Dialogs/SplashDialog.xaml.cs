/*
 * Shows a start-up splash that greets the user by the saved UserName and reports progress. Setting
 * Progress moves the bar and picks a status line for the band the value falls in.
 */
using System;
using System.Globalization;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media.Animation;
using ObsaTra.Properties;

namespace ObsaTra.Dialogs
{
    /// <summary>
    /// Interaction logic for SplashDialog.xaml
    /// </summary>
    public partial class SplashDialog : Window
    {
        public SplashDialog()
        {
            InitializeComponent();
            ShowWelcome();
        }

        private void ShowWelcome()
        {
            this.lblWelcome.Text = "Welcome " + Settings.Default.UserName + ",";
        }

        public double Progress
        {
            get { return progressBar.Value; }
            set
            {
                progressBar.Value = value;
                lblStatus.Text = ProgressStatus(value);
            }
        }
        string ProgressStatus(double value)
        {
            string ret = "Initializing...";
            // The bounds are strict, so exactly 10, 40 and 80 fall back to "Initializing...". For
            // example, 25 gives the user-interface message, 40 the default and 100 "Almost
            // done...".
            if (value > 10 && value < 40)
            {
                ret = "Initializing user interface...";
            }
            if (value > 40 && value < 80)
            {
                ret = "Applying default settings...";
            }
            if (value > 80 && value < 101)
            {
                ret = "Almost done...";
            }
            return ret;
        }

        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            // Scales a 0-100 value to the bar's width and subtracts a fixed 42: a 300-pixel bar at
            // 50 gives 3 × 50 − 42 = 108.
            return (((ProgressBar)parameter).ActualWidth / 100) * (double)value - 42;
        }


    }
}

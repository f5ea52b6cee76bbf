/*
 * A modal message or confirmation box: the caller builds it with a title, message and button text,
 * shows it with ShowDialog, and reads the DialogResult that the clicked button sets before the
 * window closes.
 */
using System;
using System.Windows;

namespace ObsaTra
{
    public partial class AlertDialog : Window
    {

        public AlertDialog()
        {
            InitializeComponent();

        }
        /// <summary>
        /// Any command other than exactly "OK" reveals the No button, so the command "Delete" gives
        /// Delete and No buttons, while "OK" gives a single button.
        /// </summary>
        public AlertDialog(string title, string msg, string command)
        {
            InitializeComponent();
            if (!command.Equals("OK"))
                btnNo.Visibility = System.Windows.Visibility.Visible;
            SetAlertText(title, msg, command);

        }

        private void SetAlertText(string title, string msg, string command)
        {
            lblAlert.Text = msg;
            this.Title = title;
            btnYes.Content = command;
        }

        private void Window_Loaded(object sender, RoutedEventArgs e)
        {

        }

        private void BtnNo_Click(object sender, RoutedEventArgs e)
        {
            this.DialogResult = false;
            this.Close();
        }

        private void BtnYes_Click(object sender, RoutedEventArgs e)
        {
            this.DialogResult = true;
            this.Close();
        }
    }
}

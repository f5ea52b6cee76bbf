/*
 * A progress window whose bar is driven through the Progress property, with a button that opens
 * the saved output file. Closing is intercepted, so the window is only hidden and
 * MainWindow.OpenProDialog is cleared, which lets the same instance be shown again.
 */
using System;
using System.Windows;
using System.IO;
using System.Threading.Tasks;
using System.Diagnostics;
using System.ComponentModel;

namespace ObsaTra
{
    public partial class ProgressDialog : Window
    {
        public ProgressDialog()
        {

            InitializeComponent();
        }

        public double Progress
        {
            get
            {
                return pbStatus.Value;
            }
            set
            {
                pbStatus.Value = value;
            }
        }

        private readonly MainWindow FrmMain;

        private void Window_Closing(object sender, CancelEventArgs e)
        {
            // Cancelling the close keeps the window object alive; the Close call made from
            // btnProg_Click also ends here and only hides the window.
            e.Cancel = true;
            MainWindow.OpenProDialog = false;
            this.Hide();
         }

        private async void btnProg_Click(object sender, RoutedEventArgs e)
        {
            if (!string.IsNullOrEmpty(AppsVariables.SavedFileName) )
            {
                btnProg.Visibility = Visibility.Collapsed;
                lblProStatus.Text = "File is opened.";
                Process.Start(AppsVariables.SavedFileName);
                // After the file opens, a background loop runs about 100 short random delays of 0
                // to 49 ms, then closes the window on the UI thread, which in effect hides it.
                var t = Task.Factory.StartNew(() =>
                {
                    Random random = new System.Random();
                    for (var j = 1; j <= 100; j++)
                    {
                        if (j > 50 || j < 75)
                        {
                            int N = random.Next(0, 50);

                            string num = N.ToString("D2");
                            if (num.StartsWith("0"))
                            {
                                N = random.Next(0, 50);
                                num = N.ToString("D2");
                            }

                            System.Threading.Thread.Sleep(Convert.ToInt32(num));
                        }

                    }
                    this.Dispatcher.Invoke(new Action(() =>
                    {
                        this.Close();
                    }));
                });
                await t;
            }

        }
    }
}

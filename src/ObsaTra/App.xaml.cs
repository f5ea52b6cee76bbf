/*
 * Starts the application: it exits at once when the single-instance check fails, then resets two
 * settings and shows a splash window. A background task advances the splash's progress from 1 to
 * 100 with short random pauses, then swaps in the main window on the UI thread.
 */
using System;
using System.Windows;
using ObsaTra.Dialogs;
using System.Threading.Tasks;

namespace ObsaTra
{
    /// <summary>
    /// Interaction logic for App.xaml
    /// </summary>
    public partial class App : Application
    {
        protected override void OnStartup(StartupEventArgs e)
        {

            if (!SingleAppInstanceChecker.IsNotRunning())
            {
                Environment.Exit(1);
                return;
            }
            ObsaTra.Properties.Settings.Default.AppVariant = "STANDARD";
            ObsaTra.Properties.Settings.Default.LoginState = 0;
            base.OnStartup(e);
            SplashDialog splashScreen = new SplashDialog();
            this.MainWindow = splashScreen;
            splashScreen.Show();
            // Each step sleeps N milliseconds, with N drawn from 0 to 49; a value under 10 (e.g.
            // 7, formatted "07") is drawn again once, which pushes most delays into the 10 to 49
            // ms range.
            var t = Task.Factory.StartNew(() =>
            {
                Random random = new System.Random();
                for (var i = 1; i <= 100; i++)
                {
                    if (i > 50 || i < 75)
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

                    // Invoke is synchronous, so the shared loop variable i is read before the loop
                    // increments it.
                    splashScreen.Dispatcher.Invoke(() => splashScreen.Progress = i);
                }
                this.Dispatcher.Invoke(new Action(() =>
                {
                    MainWindow frmMain = new MainWindow();
                    // The main window is assigned and shown before the splash closes, so an open
                    // window exists throughout the swap.
                    this.MainWindow = frmMain;
                    frmMain.InitializeComponent();
                    frmMain.Title = AppsVariables.App_Name + " - Extract Emails from multiple files";
                    frmMain.Show();
                    splashScreen.Close();
                }));
            });
        }
    }
}

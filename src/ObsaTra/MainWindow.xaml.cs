/*
 * Backs the main window. At startup it opens the login dialog and loads a list of restricted file
 * extensions. It checks the license against a primary server and falls back to a second server,
 * and it gates saving behind the signup and registration dialogs. It also turns matched strings
 * into EmailDetail records tagged with their source file and any zip entry, and it drives a
 * progress dialog, an inline progress bar and a one-second timer. ShowProgressBar must run before
 * UpdateProgress and HideProgressBar, because it resets the shared flags (IsProcessing,
 * stopProcess, TaskCancellingOrPausing) and replaces proDialog and timer.
 */
using ExcelDataReader;
using LINQtoCSV;
using Microsoft.WindowsAPICodePack.Dialogs;
using ObsaTra.Dialogs;
using ObsaTra.Models;
using ObsaTra.Properties;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Data;
using System.Diagnostics;
using System.IO;
using System.IO.Compression;
using System.Linq;
using System.Net.Http;
using System.Reflection;
using System.Runtime.ExceptionServices;
using System.Security.Cryptography;
using System.Text.RegularExpressions;
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Ribbon;
using System.Windows.Threading;
using UglyToad.PdfPig;
using UglyToad.PdfPig.Content;

namespace ObsaTra
{
    public partial class MainWindow : Window
    {
        private Regex regex;
        /// <summary>
        /// A field initializer can reference only static members, so FileList is static here.
        /// GetDefaultView returns the one default view shared by every binding to that collection,
        /// so refreshing or filtering FileView affects all of them.
        /// </summary>
        private ICollectionView FileView = System.Windows.Data.CollectionViewSource.GetDefaultView(FileList);
        private ICollectionView EmailView;
        private List<EmailDetail> EmailUniqueList { get; set; }
        /// <summary>
        /// This list starts empty, while EmailUniqueList has no initializer and stays null until
        /// something assigns it.
        /// </summary>
        private List<EmailDetail> EmailAllList { get; set; } = new List<EmailDetail>();
        /// <summary>
        /// ShowProgressBar clears this flag. While it is set, restoring the window makes the
        /// progress dialog visible again.
        /// </summary>
        private bool stopProcess = false;
        private bool overwrite_list = false;

        /// <summary>
        /// Serial numbers for new records. StringToEmail and StringToPhone both post-increment it,
        /// so they share one sequence: from 0 the first record gets 0 and the next gets 1.
        /// </summary>
        private int ctrSno = 0;
        private int ctrAll = 0;
        /// <summary>
        /// Each ShowProgressBar call stops and replaces this timer, so only the newest timer ticks.
        /// </summary>
        private DispatcherTimer timer;
        private PauseOrCancelTokenSource cts = new PauseOrCancelTokenSource();
        /// <summary>
        /// While this is set, UpdateProgress keeps the progress dialog shown but hides its bar, and
        /// restoring the window shows the dialog.
        /// </summary>
        private bool TaskCancellingOrPausing = false;
        /// <summary>
        /// When this is non-empty, new records get " » " plus this entry name appended to their
        /// SourceFile, which ties a match to a file inside an archive.
        /// </summary>
        private string ZipEntry = "";
        private int resetApp = 0;
        private bool auto_filter = false;

        #region Application Core

        private void Window_Loaded(object sender, RoutedEventArgs e)
        {
            // If reading the assembly version fails, the error is swallowed and App_Revision keeps
            // its previous value.
            try { AppsVariables.App_Revision = Assembly.GetExecutingAssembly().GetName().Version.Revision; } catch { }
            // The login dialog is shown modelessly, so the window finishes loading while it is
            // open.
            AppLogin();
        }

        private void btnSignOut_Click(object sender, RoutedEventArgs e)
        {
            // The main window is disabled before the modeless login dialog opens. Show returns at
            // once, so the window stays disabled until other code enables it.
            this.IsEnabled = false; var login_ = new LoginDialog(this) { WindowStartupLocation = WindowStartupLocation.CenterOwner, Owner = Application.Current.MainWindow }; login_.Show();
        }

        private void Window_StateChanged(object sender, EventArgs e)
        {
            // Minimizing clears OpenProDialog, so the dialog will not reappear just because the
            // user had opened it. On restore, the later stop/pause check runs after the idle check
            // and so wins over it.
            if (sender is MainWindow window)
            {
                if (window.WindowState == System.Windows.WindowState.Minimized)
                {
                    OpenProDialog = false;
                    proDialog.Visibility = Visibility.Hidden;
                }
                else
                {
                    if (!IsProcessing)
                    {
                        proDialog.Visibility = Visibility.Hidden;
                    }
                    if (stopProcess || TaskCancellingOrPausing)
                    {
                        proDialog.Visibility = Visibility.Visible;
                    }
                }
            }
        }

        private void Window_Closing(object sender, System.ComponentModel.CancelEventArgs e)
        {
            // Only a dialog result equal to false cancels the close. Any other result shuts the
            // whole application down.
            if (Fun.Alert("Exiting ...", "Do you want to exit app?", "YES", "exit.png").ShowDialog().Equals(false))
            {
                e.Cancel = true;
                return;
            }
            Application.Current.Shutdown();
        }

        /// <summary>
        /// Holds the latest verification response. AppVerification sets it to null at the start and
        /// assigns it again on the UI thread once the server replies.
        /// </summary>
        public Response<Object> licenseInfo { get; set; }
        public LicenseInfo li { get; set; }

        /// <summary>
        /// Sends the stored credentials and a machine ID to the verify endpoint. The reply then
        /// sets the Registered setting and decides which alert to show.
        /// </summary>
        private async Task AppVerification()
        {
            licenseInfo = null;
            string machineID = Settings.Default.MachineId;
            // A generated ID is used for this request only. Nothing here writes it back to
            // Settings.
            if (string.IsNullOrEmpty(machineID)) { machineID = HardwareInfo.GenerateUID(AppsVariables.App_Code); }

            Json CustLogin = new Json { Password = Settings.Default.Password, 
                AppId = AppsVariables.App_Id, AppCode = AppsVariables.App_Code, 
                AppName = AppsVariables.App_Name, MachineId = machineID, 
                AppRelease = AppsVariables.App_Revision, 
                Email = Settings.Default.UserEmail };
            Response<Object> resp = null;

            resp = await LicenseClient.PostRequest(CustLogin, AppsVariables.ApiBase + "verify", Settings.Default.ApiServer);
            // A reply whose title contains "Error" from the primary server triggers one retry
            // against the fallback server. The fallback reply is then used whatever it says.
            if (resp.title.Contains("Error"))
            {
                resp = await LicenseClient.PostRequest(CustLogin, AppsVariables.ApiBase + "verify", Settings.Default.ApiFallServer);
            }
            // The reply is applied on the UI thread because it updates settings and may show a
            // modal alert.
            await this.Dispatcher.BeginInvoke(new Action(() =>
            {
                licenseInfo = resp;
                string message = "";
                if (licenseInfo != null)
                {
                    // Registered changes only when the message contains "Registered". Any other
                    // message sets ErrorState to 1, which AppSignup later reads to decide whether
                    // to chain into registration.
                    if (licenseInfo.message.Contains("Registered"))
                    {
                        if (licenseInfo.status == true)
                        {
                            Settings.Default.Registered = true;
                        }
                        else
                        {
                            message = licenseInfo.title;
                            Settings.Default.Registered = false;
                        }
                    }
                    else
                    {
                        AppsVariables.ErrorState = 1;
                        message = licenseInfo.message;
                    }

                    // Settings are saved for every non-null reply, even when Registered did not
                    // change.
                    Settings.Default.Save();
                    // On a successful status the title replaces any message set above. For
                    // example, with status true and message "Registered", the alert shows the
                    // title.
                    if (licenseInfo.status == true)
                    {
                        message = licenseInfo.title;
                    }
                }
                if (!string.IsNullOrEmpty(message)) { Fun.Alert("Login Alert", message, "OK").ShowDialog(); }
            }));
        }

        /// <summary>
        /// Returns whether the app is registered, first giving an unregistered user a chance to
        /// sign up or register. Users with UserRegistered of 0 go to signup, and the rest go
        /// straight to registration.
        /// </summary>
        private bool AuthenticateApp()
        {
            // AppLogin shows its dialog modelessly, so this method does not wait for the login to
            // finish before checking registration.
            if (Settings.Default.LoginState.Equals(0)) { AppLogin(); }
            try
            {
                if (!Settings.Default.Registered && Settings.Default.UserRegistered == 0)
                {
                    Fun.Alert("Register App ...", "To unlock save option register app.", "OK").ShowDialog();
                    AppSignup();
                }
                else if (!Settings.Default.Registered)
                {
                    Fun.Alert("Register App ...", "To unlock save option register app.", "OK").ShowDialog();
                    AppRegister();
                }
            }
            catch { }
            // The result is read after the dialogs close, so a successful signup or registration
            // inside them can make it true. Exceptions from the dialogs are swallowed above and
            // fall through to this read.
            return Settings.Default.Registered;
        }

        private void AppLogin()
        {
            var login_ = new LoginDialog(this) { WindowStartupLocation = WindowStartupLocation.CenterOwner, Owner = Application.Current.MainWindow }; login_.Show();
            LoadRestrictedFormats();
        }

        /// <summary>
        /// Calls Add without clearing the list first. Each call appends another copy of every
        /// extension, and this runs on every AppLogin.
        /// </summary>
        private void LoadRestrictedFormats()
        {

            AppsVariables.lstRestricted.Add(".woff");
            AppsVariables.lstRestricted.Add(".woff2");
            AppsVariables.lstRestricted.Add(".ttf");
            AppsVariables.lstRestricted.Add(".eot");
            AppsVariables.lstRestricted.Add(".webp");
            AppsVariables.lstRestricted.Add(".zip");
            AppsVariables.lstRestricted.Add(".7zip");
            AppsVariables.lstRestricted.Add(".rar");
            AppsVariables.lstRestricted.Add(".exe");
            AppsVariables.lstRestricted.Add(".dll");
            AppsVariables.lstRestricted.Add(".png");
            AppsVariables.lstRestricted.Add(".bmp");
            AppsVariables.lstRestricted.Add(".ico");
            AppsVariables.lstRestricted.Add(".jpg");
            AppsVariables.lstRestricted.Add(".gif");
            AppsVariables.lstRestricted.Add(".jpeg");
            AppsVariables.lstRestricted.Add(".svg");
            AppsVariables.lstRestricted.Add(".tiff");
            AppsVariables.lstRestricted.Add(".tif");
            AppsVariables.lstRestricted.Add(".apng");
            AppsVariables.lstRestricted.Add(".avi");
            AppsVariables.lstRestricted.Add(".css");
            AppsVariables.lstRestricted.Add(".mp3");
            AppsVariables.lstRestricted.Add(".mp4");
            AppsVariables.lstRestricted.Add(".mpg");
            AppsVariables.lstRestricted.Add(".mov");
            AppsVariables.lstRestricted.Add(".mkv");
            AppsVariables.lstRestricted.Add(".wav");
            AppsVariables.lstRestricted.Add(".mpeg");
            AppsVariables.lstRestricted.Add(".wma");
            AppsVariables.lstRestricted.Add(".flv");
            AppsVariables.lstRestricted.Add(".otf");
            AppsVariables.lstRestricted.Add(".msi");

            AppsVariables.lstRestricted.Add(".iso");
            AppsVariables.lstRestricted.Add(".3gp");
            AppsVariables.lstRestricted.Add(".psd");
            AppsVariables.lstRestricted.Add(".cdr");
            AppsVariables.lstRestricted.Add(".ai");
            AppsVariables.lstRestricted.Add(".indd");
            AppsVariables.lstRestricted.Add(".idxml");
            AppsVariables.lstRestricted.Add(".eps");
            AppsVariables.lstRestricted.Add(".ps");
            AppsVariables.lstRestricted.Add(".xcf");

        }

        /// <summary>
        /// Refreshes the license state after login. It locks the register controls while
        /// AppVerification runs, then sets the button text and the manage button from the
        /// Registered setting.
        /// </summary>
        public async Task AppAllowed()
        {
            LoadSettings(false);
            btnRegister.IsEnabled = false;
            mnuActivate.IsEnabled = false;
            // The placeholder text stays until verification completes and the dispatcher block
            // below replaces it.
            btnRegister.Header = "Getting License Info...";
            mnuUserPanel.Label = Settings.Default.UserName;
            await AppVerification();
            await this.Dispatcher.BeginInvoke(new Action(() =>
            {
                if (Settings.Default.Registered)
                {
                    btnRegister.Header = "License Info";
                    btnManage.Visibility = Visibility.Visible;
                }
                else
                {
                    btnRegister.Header = "Register App";
                    btnManage.Visibility = Visibility.Collapsed;
                }
                btnRegister.IsEnabled = true;
                mnuActivate.IsEnabled = true;
                // Creates the auto-save directory only when it is missing, after the license
                // check.
                if (!Directory.Exists(AutoSaveDir)) { Directory.CreateDirectory(AutoSaveDir); }

            }));

        }

        /// <summary>
        /// Runs the signup dialog modally. After a successful signup it chains into registration
        /// only when AppRegistered is 0 and the last verification reply set ErrorState to 1.
        /// </summary>
        private void AppSignup()
        {
            bool? signup_ = new SignupDialog(this) { WindowStartupLocation = WindowStartupLocation.CenterOwner, Owner = Application.Current.MainWindow }.ShowDialog();

            if (signup_ == true)
            {
                mnuUserPanel.Label = Settings.Default.UserName;
                if (Settings.Default.AppRegistered == 0 && AppsVariables.ErrorState == 1)
                {
                    AppRegister();
                }
            }
        }

        /// <summary>
        /// A successful registration changes only the button header here. btnManage visibility is
        /// left as it was until AppAllowed runs again.
        /// </summary>
        private void AppRegister()
        {
            bool? register_ = new RegistrationDialog(this) { WindowStartupLocation = WindowStartupLocation.CenterOwner, Owner = Application.Current.MainWindow }.ShowDialog();

            if (register_ == true)
            {
                btnRegister.Header = "License Info";
            }
        }

        private void btnRegister_Click(object sender, RoutedEventArgs e)
        {
            AppRegister();
        }

        private void btnManage_Click(object sender, RoutedEventArgs e)
        {
            Process.Start(AppsVariables.UserDashboardUrl);
        }

        private void mnuActivate_Click(object sender, RoutedEventArgs e)
        {
            AppRegister();
        }

        private void AppAbout()
        {
            var about_ = new AboutDialog() { WindowStartupLocation = WindowStartupLocation.CenterOwner, Owner = Application.Current.MainWindow }; about_.ShowDialog();
        }

        /// <summary>
        /// Chooses the contact tab by exact string. "Issue" and "Feature" each show only their own
        /// tab, and any other value, such as "Enquiry" or "", shows only the enquiry tab.
        /// </summary>
        internal static void AppContact(string feed)
        {
            ContactDialog contact_ = new ContactDialog() { WindowStartupLocation = WindowStartupLocation.CenterOwner, Owner = Application.Current.MainWindow };
            if (feed.Equals("Issue")) { contact_.tabEnquiry.Visibility = Visibility.Collapsed;contact_.tabFeature.Visibility = Visibility.Collapsed; contact_.tabIssue.IsSelected = true; }
            else if (feed.Equals("Feature")) { contact_.tabEnquiry.Visibility = Visibility.Collapsed; contact_.tabIssue.Visibility = Visibility.Collapsed; contact_.tabFeature.IsSelected = true; }
            else { contact_.tabIssue.Visibility = Visibility.Collapsed; contact_.tabFeature.Visibility = Visibility.Collapsed; contact_.tabEnquiry.IsSelected = true; }
            contact_.ShowDialog();
        }

        private void AppUpdate()
        {
            var Update_ = new UpdateDialog() { WindowStartupLocation = WindowStartupLocation.CenterOwner, Owner = Application.Current.MainWindow }; Update_.ShowDialog();
        }

        #endregion Application Core

        #region File

        /// <summary>
        /// Maps file extensions to icon paths. Several extensions share one image; for example
        /// .docm, .dotm and .dotx all use docx.png. Entries are appended, so the list grows on each
        /// call.
        /// </summary>
        private void LoadIcons()
        {
            lstFileIcons.Add(new FileIcons { Icon = "/Assets/file_formats/pdf.png", Extension = ".pdf" });
            lstFileIcons.Add(new FileIcons { Icon = "/Assets/file_formats/docx.png", Extension = ".docx" });
            lstFileIcons.Add(new FileIcons { Icon = "/Assets/file_formats/doc.png", Extension = ".doc" });
            lstFileIcons.Add(new FileIcons { Icon = "/Assets/file_formats/doc.png", Extension = ".dot" });
            lstFileIcons.Add(new FileIcons { Icon = "/Assets/file_formats/docx.png", Extension = ".docm" });
            lstFileIcons.Add(new FileIcons { Icon = "/Assets/file_formats/docx.png", Extension = ".dotm" });
            lstFileIcons.Add(new FileIcons { Icon = "/Assets/file_formats/docx.png", Extension = ".dotx" });
            lstFileIcons.Add(new FileIcons { Icon = "/Assets/file_formats/txt.png", Extension = ".txt" });
            lstFileIcons.Add(new FileIcons { Icon = "/Assets/file_formats/rtf.png", Extension = ".rtf" });
            lstFileIcons.Add(new FileIcons { Icon = "/Assets/file_formats/html.png", Extension = ".mht" });
            lstFileIcons.Add(new FileIcons { Icon = "/Assets/file_formats/html.png", Extension = ".html" });
            lstFileIcons.Add(new FileIcons { Icon = "/Assets/file_formats/xml.png", Extension = ".xml" });
            lstFileIcons.Add(new FileIcons { Icon = "/Assets/file_formats/odt.png", Extension = ".odt" });
            lstFileIcons.Add(new FileIcons { Icon = "/Assets/file_formats/xps.png", Extension = ".xps" });

            lstFileIcons.Add(new FileIcons { Icon = "/Assets/file_formats/csv.png", Extension = ".csv" });
            lstFileIcons.Add(new FileIcons { Icon = "/Assets/file_formats/xlsx.png", Extension = ".xlsx" });
            lstFileIcons.Add(new FileIcons { Icon = "/Assets/file_formats/xls.png", Extension = ".xls" });
            lstFileIcons.Add(new FileIcons { Icon = "/Assets/file_formats/ods.png", Extension = ".ods" });
            lstFileIcons.Add(new FileIcons { Icon = "/Assets/file_formats/xlsx.png", Extension = ".xltx" });
            lstFileIcons.Add(new FileIcons { Icon = "/Assets/file_formats/xlsx.png", Extension = ".xltm" });
            lstFileIcons.Add(new FileIcons { Icon = "/Assets/file_formats/xls.png", Extension = ".xlt" });

            lstFileIcons.Add(new FileIcons { Icon = "/Assets/file_formats/img.png", Extension = ".png" });
            lstFileIcons.Add(new FileIcons { Icon = "/Assets/file_formats/pptx.png", Extension = ".pptm" });
            lstFileIcons.Add(new FileIcons { Icon = "/Assets/file_formats/pptx.png", Extension = ".ppt" });
            lstFileIcons.Add(new FileIcons { Icon = "/Assets/file_formats/pptx.png", Extension = ".potx" });
            lstFileIcons.Add(new FileIcons { Icon = "/Assets/file_formats/pptx.png", Extension = ".potm" });
            lstFileIcons.Add(new FileIcons { Icon = "/Assets/file_formats/ppt.png", Extension = ".pot" });
            lstFileIcons.Add(new FileIcons { Icon = "/Assets/file_formats/pptx.png", Extension = ".ppsx" });
            lstFileIcons.Add(new FileIcons { Icon = "/Assets/file_formats/pptx.png", Extension = ".ppsm" });
            lstFileIcons.Add(new FileIcons { Icon = "/Assets/file_formats/ppt.png", Extension = ".pps" });
            lstFileIcons.Add(new FileIcons { Icon = "/Assets/file_formats/html.png", Extension = ".mhtml" });
            lstFileIcons.Add(new FileIcons { Icon = "/Assets/file_formats/html.png", Extension = ".htm" });
            lstFileIcons.Add(new FileIcons { Icon = "/Assets/file_formats/img.png", Extension = ".gif" });
            lstFileIcons.Add(new FileIcons { Icon = "/Assets/file_formats/img.png", Extension = ".jpg" });
            lstFileIcons.Add(new FileIcons { Icon = "/Assets/file_formats/img.png", Extension = ".tif" });
            lstFileIcons.Add(new FileIcons { Icon = "/Assets/file_formats/img.png", Extension = ".bmp" });
            lstFileIcons.Add(new FileIcons { Icon = "/Assets/file_formats/xps.png", Extension = ".wmf" });
            lstFileIcons.Add(new FileIcons { Icon = "/Assets/file_formats/xps.png", Extension = ".emf" });
            lstFileIcons.Add(new FileIcons { Icon = "/Assets/file_formats/odp.png", Extension = ".odp" });
            lstFileIcons.Add(new FileIcons { Icon = "/Assets/file_formats/html.png", Extension = ".chtml" });
            lstFileIcons.Add(new FileIcons { Icon = "/Assets/file_formats/html.png", Extension = ".shtml" });
        }

        /// <summary>
        /// value must contain an '@', otherwise EmailSplit[1] throws. With more than one '@', only
        /// the first two pieces are used.
        /// </summary>
        private EmailDetail StringToEmail(string value)
        {
            String[] EmailSplit = value.Split('@');
            string el = "";
            // For example, with CurrentFilePath "C:\in\pack.zip" and ZipEntry "a.txt", SourceFile
            // becomes "pack.zip » a.txt", while SourcePath keeps the archive's full path.
            if (!string.IsNullOrEmpty(ZipEntry)) { el = " » " + ZipEntry; }
            return new EmailDetail
            {
                SrNo = ctrSno++,
                EmailId = value,
                SourceFile = Path.GetFileName(CurrentFilePath) + el,
                SourcePath = CurrentFilePath,
                Domain = EmailSplit[1].ToLower(),
                User = EmailSplit[0].ToLower()
            };
        }

        /// <summary>
        /// Reuses the email record shape for phone numbers. The number goes into EmailId, Domain
        /// and User are left empty, and the serial number and source naming work as in
        /// StringToEmail.
        /// </summary>
        private EmailDetail StringToPhone(string value)
        {
            string el = "";
            if (!string.IsNullOrEmpty(ZipEntry)) { el = " » " + ZipEntry; }
            return new EmailDetail
            {
                SrNo = ctrSno++,
                EmailId = value,
                SourceFile = Path.GetFileName(CurrentFilePath) + el,
                SourcePath = CurrentFilePath,
                Domain = "",
                User = ""
            };
        }

        #endregion File

        #region ProDialog and progressbar

        /// <summary>
        /// Reads the workbook through ExcelDataReader and returns its tables, one DataTable per
        /// worksheet.
        /// </summary>
        private DataTableCollection getSheets(IExcelDataReader reader)
        {
            DataSet ds = reader.AsDataSet(new ExcelDataSetConfiguration()
            {
                ConfigureDataTable = (_) => new ExcelDataTableConfiguration()
                {
                    UseHeaderRow = false
                }
            });

            return reader.AsDataSet().Tables;
        }

        /// <summary>
        /// Invoke blocks until the UI thread has applied the change, so worker code can call this
        /// directly. The popup dialog is shown when pausing or cancelling, or when the user opened
        /// it; otherwise the inline bar is shown instead.
        /// </summary>
        private void UpdateProgress(string fileName, string title, bool OpenProgButton = false)
        {
            this.Dispatcher.Invoke(() =>
            {
                proDialog.Title = title;
                proDialog.lblProStatus.Text = fileName;
                // The bar is made visible first so that the pause check and OpenProgButton below
                // can override it in that order. With OpenProgButton the bar is always collapsed
                // and the button shown.
                proDialog.pbStatus.Visibility = Visibility.Visible;
                if (TaskCancellingOrPausing || OpenProDialog)
                {
                    if (TaskCancellingOrPausing) { proDialog.pbStatus.Visibility = Visibility.Hidden; }
                    proDialog.Visibility = Visibility.Visible;
                    pbCalculationProgress.Visibility = Visibility.Collapsed;
                }
                else
                {
                    proDialog.Visibility = Visibility.Hidden;
                    pbCalculationProgress.Visibility = Visibility.Visible;
                }
                if (OpenProgButton) { proDialog.btnProg.Visibility = Visibility.Visible; proDialog.pbStatus.Visibility = Visibility.Collapsed; }
            });
        }

        /// <summary>
        /// Stops the stopwatch but leaves the timer running, so each tick keeps showing the frozen
        /// elapsed time while the memory figure updates.
        /// </summary>
        private void HideProgressBar()
        {
            this.Dispatcher.Invoke(() =>
            {
                Stop_Watch.Stop();
                proDialog.Close();
                pbCalculationProgress.Visibility = Visibility.Collapsed;
            });
        }

        /// <summary>
        /// Resets the cancel, pause and processing flags and restarts timing. It also creates a new
        /// ProgressDialog on every call, so proDialog always refers to the latest one.
        /// </summary>
        private void ShowProgressBar()
        {
            this.Dispatcher.Invoke(() =>
            {
                IsProcessing = true;
                TaskCancellingOrPausing = false;
                stopProcess = false;
                // Start Stopwatch.
                Stop_Watch.Restart();
                // The last run's timer is stopped, then a new timer and Tick handler are created.
                // It updates the elapsed time and memory label once per second.
                timer?.Stop();
                timer = new DispatcherTimer { Interval = new TimeSpan(0, 0, 1) };
                timer.Tick += new EventHandler(Timer_Tick);
                timer.Start();
                Stop_Watch.Start();

                // The title "Processing..." is what CloseProgressWindows looks for. UpdateProgress
                // overwrites it, so a renamed dialog no longer matches.
                proDialog = new ProgressDialog
                {
                    Owner = this,
                    WindowStartupLocation = WindowStartupLocation.CenterOwner,
                    Title = "Processing...",
                };
                proDialog.Show();
            });
        }

        private void RefreshFileView()
        {
            this.Dispatcher.Invoke(() =>
            {
                FileView.Refresh();
            });
        }

        /// <summary>
        /// Runs once per second on the UI thread. It shows elapsed time as hh:mm:ss plus managed
        /// memory in megabytes.
        /// </summary>
        private void Timer_Tick(object sender, EventArgs e)
        {
            // GetTotalMemory(true) forces a collection before measuring. For example, 52,428,800
            // bytes is shown as "50.00 MB".
            string mem = String.Format("{0:0.00} MB", GC.GetTotalMemory(true) / 1024.0 / 1024.0);
            this.Dispatcher.Invoke(() =>
            {
                TimeSpan ts = Stop_Watch.Elapsed;
                // Only Hours is formatted, so whole days are dropped. A run of 1 day and 2 hours
                // shows "02:00:00".
                string elapsedTime = String.Format("{0:00}:{1:00}:{2:00}", ts.Hours, ts.Minutes, ts.Seconds);
                lblProcessTime.Content = elapsedTime + ", Memory Usage : " + mem;
            });
        }

        #endregion ProDialog and progressbar

        #region textMining

        /// <summary>
        /// Accepts a pattern only if it is non-blank, is not the dropdown's placeholder prompt, and
        /// compiles. Matching against an empty string forces .NET to parse the pattern, and parse
        /// errors are ArgumentExceptions. For example, "\d+" passes and "[a-z" fails.
        /// </summary>
        private static bool IsValidRegexPattern(string pattern)
        {
            if (string.IsNullOrWhiteSpace(pattern)) { return false; }
            if (string.IsNullOrEmpty(pattern)) { return false; }
            if (pattern.Equals("Select 'Custom (User Defined RegEx)' from above dropdown list to enter your own regex to fetch data..")) { return false; }
            try
            {
                Regex.Match("", pattern); return true;
            }
            catch (ArgumentException)
            {
                return false;
            }
        }

        #endregion textMining

        /// <summary>
        /// Closes every open window titled exactly "Processing...". Any exception, including one
        /// from closing a window mid-enumeration, stops the loop and is swallowed.
        /// </summary>
        private void CloseProgressWindows()
        {
            try
            {
                foreach (Window item in Application.Current.Windows)
                {
                    if (item.Title.Equals("Processing..."))
                    {
                        item.Close();
                    }
                }
            }
            catch
            {
            }
        }
    }
}

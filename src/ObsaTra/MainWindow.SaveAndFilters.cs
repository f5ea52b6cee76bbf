/*
 * Exports the extracted result list to a text, CSV or Excel file, and filters the file list and
 * the result list shown in the window. Each save button rejects an empty EmailList, then calls
 * AuthenticateApp, asks for a path, shows the progress overlay and calls SaveToCsv or SaveToXLS;
 * on success it hides the overlay and offers to open the file. Filtering keeps full copies in
 * FilesHolder and EmailHolder. The bound FileList and EmailList are cleared and refilled from
 * those copies or from filtered results, then rebound and recounted. Filter dialogs are read after
 * they close, and the heavier filtering runs on a background task that hands its result back
 * through the Dispatcher.
 */
using System.Collections.Generic;
using System;
using System.Diagnostics;
using System.Linq;
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Data;
using System.IO;
using System.Data;
using ObsaTra.Models;
using Microsoft.Win32;
using ObsaTra.Dialogs;
using System.Net.Http;
using System.Net.Http.Headers;
using Microsoft.Win32.SafeHandles;
using System.Net.NetworkInformation;
using System.ComponentModel;
using System.Windows.Threading;
using ObsaTra.Properties;
using LINQtoCSV;
using ArrayToExcel;

namespace ObsaTra
{
    public partial class MainWindow : Window
    {
        /// <summary>
        /// Writes nothing and returns false when the app is not registered. An error from building
        /// or writing the workbook is shown here, and false is returned.
        /// </summary>
        private bool SaveToXLS(List<EmailDetail> lst, string filePath)
        {
            try
            {
                if (!Settings.Default.Registered) { return false; }

                // SaveAllColumns is set to true when ChkSaveOnlyItems is checked. When it is
                // false, a single Data column holding EmailId is written. The members of each
                // anonymous type define the columns in the output.
                if (!SaveAllColumns)
                {
                    var excel = (from p in lst
                                 let Data = p.EmailId
                                 select new { Data }).ToExcel();

                    // File.WriteAllBytes replaces any existing file at the chosen path.
                    File.WriteAllBytes(filePath, excel);
                }
                else
                {
                    // The comparison is exact and case-sensitive. Only the "Email" command adds
                    // the Domain column; every other command gets Data and SourceUrl.
                    if (CurrentExtractCommand.Equals("Email"))
                    {
                        var excel = (from p in lst
                                     let Data = p.EmailId
                                     let Domain = p.Domain
                                     let SourceUrl = p.SourceFile
                                     select new { Data, Domain, SourceUrl }).ToExcel();

                        File.WriteAllBytes(filePath, excel);
                    }
                    else
                    {
                        var excel = (from p in lst
                                     let Data = p.EmailId
                                     let SourceUrl = p.SourceFile
                                     select new { Data, SourceUrl }).ToExcel();

                        File.WriteAllBytes(filePath, excel);
                    }
                }                
            }
            catch (Exception ex)
            {
                // SaveFailed hides the overlay and shows the message, and its false becomes this
                // method's result.
                return SaveFailed(ex);
            }
            return true;
        }

        /// <summary>
        /// Writes nothing and returns false when the app is not registered. An error from LINQtoCSV
        /// or from writing the file is shown here, and false is returned.
        /// </summary>
        private bool SaveToCsv(List<EmailDetail> lst, string filePath)
        {
            try
            {
                if (!Settings.Default.Registered) { return false; }

                // A default description is used, so the separator and header row follow
                // LINQtoCSV's defaults.
                var fileDescription = new CsvFileDescription();
                var context = new CsvContext();

                if (!SaveAllColumns)
                {
                    var lt = from p in lst
                                 let Data = p.EmailId
                                 select new { Data };

                    // The query is enumerated here, inside the try, so an error while reading an
                    // item is caught as a save failure.
                    context.Write(lt, filePath, fileDescription);
                }
                else
                {
                    if (CurrentExtractCommand.Equals("Email"))
                    {
                        var lt = from p in lst
                                     let Data = p.EmailId
                                     let Domain = p.Domain
                                     let SourceUrl = p.SourceFile
                                     select new { Data, Domain, SourceUrl };

                        context.Write(lt, filePath, fileDescription);
                    }
                    else
                    {
                        var lt = from p in lst
                                     let Data = p.EmailId
                                     let SourceUrl = p.SourceFile
                                     select new { Data, SourceUrl };

                        context.Write(lt, filePath, fileDescription);
                    }
                }
            }
            catch (Exception ex)
            {
                return SaveFailed(ex);
            }
            return true;
        }

        /// <summary>
        /// Hides the progress overlay before the error opens, as the callers do before their
        /// alert, so the two are never on screen together.
        /// </summary>
        private bool SaveFailed(Exception ex)
        {
            OpenProDialog = false;
            proDialog.Visibility = Visibility.Hidden;
            // ShowDialog blocks, so the caller receives false only after the user closes the
            // alert.
            Fun.Alert("Saving Result ...", "Data could not be saved. " + ex.Message, "OK").ShowDialog();
            return false;
        }

        private void BtnSaveTxt_Click(object sender, RoutedEventArgs e)
        {
            // The empty check comes before authentication and the file dialog, so nothing else is
            // shown for an empty list.
            if (EmailList.Count == 0)
            {
                Fun.Alert("Saving Result ...", "There is no items in DATA LIST to save.", "OK").ShowDialog();
                return;
            }

            SaveTxtNow();
        }

        private void SaveTxtNow()
        {
            // Nothing is saved unless AuthenticateApp returns true.
            if (!AuthenticateApp()) { return; }

            // The default name is "Result_" plus DateTime.Now in the current culture with colons,
            // slashes and spaces removed. Other separators a culture uses, such as dots, stay in
            // the name.
            var dialog = new SaveFileDialog { FileName = "Result_" + DateTime.Now.ToString().Replace(":", "").Replace("/", "").Replace(" ", ""), DefaultExt = ".txt", Filter = "Text File (.txt)|*.txt" };

            if (dialog.ShowDialog() == true)
            {
                OpenProDialog = true;
                UpdateProgress("Saving data list...", "Please wait...", false);

                string filePath = dialog.FileName;
                // The .txt export is written by SaveToCsv, so it has the same layout as the .csv
                // export. On false the method stops, and no success alert is shown.
                if (!SaveToCsv(EmailList, filePath)) { return; }

                // The saved path is kept in AppsVariables, and that stored value is the one opened
                // below.
                AppsVariables.SavedFileName = filePath;

                // The empty catch means a failure in the alert or in Process.Start ends the method
                // without any message.
                try
                {
                    OpenProDialog = false;
                    proDialog.Visibility = Visibility.Hidden;

                    // Process.Start with a file path opens it in the program the shell associates
                    // with its extension.
                    if (Fun.Alert("File Saved!", "Data saved successfully. Press 'Yes' to open file.", "YES").ShowDialog().Value)
                        Process.Start(AppsVariables.SavedFileName);
                }
                catch { }
            }
        }

        private void SaveCsvNow()
        {
            if (!AuthenticateApp()) { return; }
            
            // This is the same flow as SaveTxtNow, with only the default extension and filter
            // changed.
            var dialog = new SaveFileDialog { FileName = "Result_" + DateTime.Now.ToString().Replace(":", "").Replace("/", "").Replace(" ", ""), DefaultExt = ".csv", Filter = "Csv File (.csv)|*.csv" };

            if (dialog.ShowDialog() == true)
            {
                OpenProDialog = true;
                UpdateProgress("Saving data list...", "Please wait...", false);

                string filePath = dialog.FileName;
                if (!SaveToCsv(EmailList, filePath)) { return; }

                AppsVariables.SavedFileName = filePath;

                try
                {
                    OpenProDialog = false;
                    proDialog.Visibility = Visibility.Hidden;

                    if (Fun.Alert("File Saved!", "Data saved successfully. Press 'Yes' to open file.", "YES").ShowDialog().Value)
                        Process.Start(AppsVariables.SavedFileName);
                }
                catch { }
            }
        }

        private void BtnSaveCsv_Click(object sender, RoutedEventArgs e)
        {
            if (EmailList.Count == 0)
            {
                Fun.Alert("Saving Result ...", "There is no items in DATA LIST to save.", "OK").ShowDialog();
                return;
            }

            SaveCsvNow();
        }

        private void btnSaveXlsx_Click(object sender, RoutedEventArgs e)
        {
            if (EmailList.Count == 0)
            {
                Fun.Alert("Saving Result ...", "There is no items in DATA LIST to save.", "OK").ShowDialog();
                return;
            }

            // The xlsx button runs the empty check and authentication inline, then writes through
            // SaveToXLS.
            if (!AuthenticateApp()) { return; }
            
            var dialog = new SaveFileDialog { FileName = "Result_" + DateTime.Now.ToString().Replace(":", "").Replace("/", "").Replace(" ", ""), DefaultExt = ".xlsx", Filter = "Excel File (.xlsx)|*.xlsx" };

            if (dialog.ShowDialog() == true)
            {
                OpenProDialog = true;
                UpdateProgress("Saving data list...", "Please wait...", false);

                string filePath = dialog.FileName;
                if (!SaveToXLS(EmailList, filePath)) { return; }

                AppsVariables.SavedFileName = filePath;

                try
                {
                    OpenProDialog = false;
                    proDialog.Visibility = Visibility.Hidden;

                    if (Fun.Alert("File Saved!", "Data saved successfully. Press 'Yes' to open file.", "YES").ShowDialog().Value)
                        Process.Start(AppsVariables.SavedFileName);
                }
                catch { }
            }
        }

        private void btnClearMultiFilter_Click(object sender, RoutedEventArgs e)
        {
            // The full list is restored from EmailHolder. The ItemsSource and default view are set
            // again and refreshed because EmailList is a plain List and raises no change
            // notifications.
            EmailList.Clear();
            EmailList.AddRange(EmailHolder);
            lstEmailList.ItemsSource = EmailList;
            EmailView = CollectionViewSource.GetDefaultView(EmailList);

            EmailView.Refresh();
            lblEmailListCount.Text = EmailList.Count().ToString();

            // These three controls together mark that no email filter is active;
            // btnFilterClear_Click sets them the same way.
            btnFilterClear.IsEnabled = false;
            mnuFilterClear.IsEnabled = false;
            btnClearMultiFilter.Visibility = Visibility.Hidden;
        }

        /// <summary>
        /// Rebuilds one FileFilterList entry per distinct extension of FilePath, counting the files
        /// for each. For example, a.txt, b.txt and c.html give ".txt" with count 2 and ".html" with
        /// count 1.
        /// </summary>
        private void RefreshFileFilters()
        {
            FileExtensions.Clear();

            try
            {
                foreach (FileDetail fd in FileList)
                {
                    // GetExtension keeps the leading dot and returns an empty string for names
                    // with no extension, so all such files share one "" entry. The Equals below is
                    // case-sensitive, so ".TXT" and ".txt" count separately.
                    string extension = Path.GetExtension(fd.FilePath);

                    if (!(FileExtensions.Any(item => item.Text.Equals(extension))))
                        FileExtensions.Add(new FileFilterList(true, extension, 1));
                    else
                        FileExtensions.SingleOrDefault(F => F.Text.Equals(extension)).Counter += 1;
                }
            }
            catch (Exception ex)
            {
                // Any error while reading paths ends the loop and is reported in a message box,
                // leaving the entries built so far.
                MessageBox.Show("Refresh Filter : " + ex.ToString());
            }
        }

        private void BtnFilterFileTiny_Click(object sender, RoutedEventArgs e)
        {
            // With no files loaded, no dialog opens.
            if (FileList.Count == 0) { return; }
            OpenFileFilterDialog();
        }

        private void OpenFileFilterDialog()
        {
            // While processing is running, the file filter cannot be opened.
            if (IsProcessing) { return; }
            // FilesHolder is the unfiltered baseline. If a filter is already applied, FileList is
            // first reset to that baseline. Otherwise the current FileList is copied in as the new
            // baseline before the dialog opens.
            if (FileFilterApplied) { FileList.Clear(); FileList.AddRange(FilesHolder); } else { FilesHolder.Clear(); FilesHolder.AddRange(FileList); }

            var dialog = new FileFilterDialog { Owner = Application.Current.MainWindow, WindowStartupLocation = WindowStartupLocation.CenterOwner };
            // Cancelling returns with the lists as the step above left them.
            if (dialog.ShowDialog() == false) { return; }

            // FileFilterApplied is read after the dialog closes. When it is false, the full
            // baseline is shown and the undo button is disabled.
            if (!FileFilterApplied)
            {
                FileList.Clear();
                FileList.AddRange(FilesHolder);
                lstFileList.ItemsSource = FileList;
                FileView = CollectionViewSource.GetDefaultView(FileList);
                FileView.Refresh();
                lblFileListCount.Text = FileList.Count().ToString();
                lblTotalFiles.Content = FileList.Count().ToString();
                btnClearFilesUndo.IsEnabled = false;
                FileFilterApplied = false;
            }
            else
            {
                // Matching runs off the UI thread and reads only FileExtensions and FilesHolder.
                // Files are gathered in the order of FileExtensions, using FileName.EndsWith on
                // each checked extension text.
                Task.Factory.StartNew(() => 
                {
                    var temp = new List<FileDetail>();

                    foreach (var ext in FileExtensions)
                    {
                        if (ext.Checked)
                        {
                            temp.AddRange(FilesHolder.Where(X => X.FileName.EndsWith(ext.Text)));
                        }
                    }

                    // FileList, the list control and the labels are bound to the UI, so they are
                    // updated through Dispatcher.Invoke.
                    this.Dispatcher.Invoke(() =>
                    {
                        FileList.Clear();
                        FileList.AddRange(temp);
                        lstFileList.ItemsSource = FileList;
                        FileView = CollectionViewSource.GetDefaultView(FileList);
                        FileView.Refresh();
                        lblFileListCount.Text = FileList.Count().ToString();
                        btnClearFilesUndo.IsEnabled = true;
                    });                   
                });
            }
        }

        private void btnFilterClearFile_Click(object sender, RoutedEventArgs e)
        {
            RestoreFileList();
        }

        private void RestoreFileList()
        {
            FileList.Clear();
            // GroupBy on FilePath keeps only the first entry for each path, so duplicated paths
            // show once. RefreshFileFilters then recounts extensions from that list.
            FileList.AddRange(FilesHolder.GroupBy(x => x.FilePath).Select(x => x.First()).ToList());
            lstFileList.ItemsSource = FileList;
            FileView = CollectionViewSource.GetDefaultView(FileList);
            FileView.Refresh();
            lblFileListCount.Text = FileList.Count().ToString();
            btnClearFilesUndo.IsEnabled = false;
            FileFilterApplied = false;
            RefreshFileFilters();
        }

        private void btnClearFilesFinished_Click(object sender, RoutedEventArgs e)
        {
            FileList.Clear();
            // Status must equal "Completed." exactly, including the trailing period. The list is
            // built from FilesHolder, so any extension filter is replaced, not narrowed; each
            // FilePath is kept once, as in RestoreFileList.
            FileList.AddRange(FilesHolder.GroupBy(x => x.FilePath).Select(x => x.First()).Where(F => !F.Status.Equals("Completed.")).ToList());
            lstFileList.ItemsSource = FileList;
            FileView = CollectionViewSource.GetDefaultView(FileList);
            FileView.Refresh();
            lblFileListCount.Text = FileList.Count().ToString();
            // The undo button stays enabled so RestoreFileList can bring back the full list.
            btnClearFilesUndo.IsEnabled = true;
        }

        private void btnClearFilesUnfinished_Click(object sender, RoutedEventArgs e)
        {
            FileList.Clear();
            // This is the reverse of the handler above: it keeps only entries whose Status equals
            // "Completed." exactly, again one per FilePath and starting from FilesHolder.
            FileList.AddRange(FilesHolder.GroupBy(x => x.FilePath).Select(x => x.First()).Where(F => F.Status.Equals("Completed.")).ToList());
            lstFileList.ItemsSource = FileList;
            FileView = CollectionViewSource.GetDefaultView(FileList);
            FileView.Refresh();
            lblFileListCount.Text = FileList.Count().ToString();
            btnClearFilesUndo.IsEnabled = true;
        }

        private void btnClearFilesUndo_Click(object sender, RoutedEventArgs e)
        {
            RestoreFileList();
        }

        private void BtnFilterTinyEmail_Click(object sender, RoutedEventArgs e)
        {
            // The special flag is true only when OptEmail is checked.
            OpenEmailFilterDialog(OptEmail.IsChecked.Value);
        }

        private void OpenEmailFilterDialog(bool special)
        {
            // stopProcess is cleared so the background loops below do not stop at once because of
            // an earlier stop request.
            stopProcess = false;
            // FilterCount goes back to 0 once it reaches 2; nothing else in this method reads it.
            if (FilterCount == 2) { FilterCount = 0; }

            Window dialog = null;

            // EmailFilterDialog opens only when the command is "Email" and special is true. Every
            // other case opens NumberFilterDialog.
            if (CurrentExtractCommand.Equals("Email") & special)
                dialog = new EmailFilterDialog { Owner = Application.Current.MainWindow, WindowStartupLocation = WindowStartupLocation.CenterScreen };
            else
                dialog = new NumberFilterDialog { Owner = Application.Current.MainWindow, WindowStartupLocation = WindowStartupLocation.CenterScreen };

            if (dialog.ShowDialog() == false) { return; }

            // FilterApplied is read after the dialog closes. When it is false, the full
            // EmailHolder list is shown and the clear controls are turned off.
            if (!FilterApplied)
            {
                EmailList.Clear();
                EmailList.AddRange(EmailHolder);
                lstEmailList.ItemsSource = EmailList;
                EmailView = CollectionViewSource.GetDefaultView(EmailList);
                EmailView.Refresh();
                lblEmailListCount.Text = EmailList.Count().ToString();
                lblTotalEmails.Content = EmailList.Count().ToString();

                btnFilterClear.IsEnabled = false;
                mnuFilterClear.IsEnabled = false;
                btnClearMultiFilter.Visibility = Visibility.Hidden;
            }
            else
            {
                btnClearMultiFilter.Visibility = Visibility.Visible;
                btnFilterClear.IsEnabled = true;
                mnuFilterClear.IsEnabled = true;
                // BtnStartOffStopOn here is paired with BtnStartOnStopOff, which runs on the UI
                // thread when the task ends.
                BtnStartOffStopOn();
                // The filters work on this copy; the bound EmailList changes only on the UI thread.
                var lfiltered = EmailList.ToList();

                Task.Factory.StartNew(() =>
                {
                    var ltemp = new List<EmailDetail>();

                    // The domain filter keeps items whose Domain equals a checked domain,
                    // case-sensitively, grouped in the order of EmailDomainFilter. If stopProcess
                    // is set mid-loop, only the domains reached so far are kept. With none
                    // checked, the list becomes empty.
                    if (AppsVariables.filterDomain)
                    {
                        ltemp.Clear();

                        foreach (var d in EmailDomainFilter)
                        {
                            if (stopProcess) { break; }

                            if (d.Checked)
                            {
                                ltemp.AddRange(lfiltered.Where(X => X.Domain.Equals(d.Domain)));
                            }
                        }

                        lfiltered.Clear();
                        lfiltered.AddRange(ltemp);
                    }
                    // The user filter runs on the output of the domain filter, if that filter was
                    // applied, so both conditions must hold. Because lfiltered starts from the
                    // visible EmailList, a new filter also narrows any earlier one.
                    if (AppsVariables.filterUser)
                    {
                        ltemp.Clear();

                        foreach (var u in EmailUserFilter)
                        {
                            if (stopProcess) { break; }

                            if (u.Checked)
                            {
                                ltemp.AddRange(lfiltered.Where(X => X.User.Equals(u.User)));
                            }
                        }

                        lfiltered.Clear();
                        lfiltered.AddRange(ltemp);
                    }
                    // The content filter replaces the list with EmailNumberFilter as a whole,
                    // dropping the domain and user results above.
                    if (AppsVariables.filterContent)
                    {
                        lfiltered.Clear();
                        lfiltered.AddRange(EmailNumberFilter);
                    }

                    // EmailList, ItemsSource and the view are changed together on the UI thread.
                    this.Dispatcher.Invoke(() =>
                    {
                        EmailList.Clear();
                        EmailList.AddRange(lfiltered);
                        lstEmailList.ItemsSource = EmailList;
                        EmailView = CollectionViewSource.GetDefaultView(EmailList);
                        EmailView.Refresh();
                        lblEmailListCount.Text = EmailList.Count().ToString();
                        // The progress bar is hidden in the same UI-thread step that shows the
                        // result, so it stays visible until the list is replaced.
                        HideProgressBar();
                        BtnStartOnStopOff();
                    });
                });
            }
        }

        private void ChkSaveOnlyItems_Checked(object sender, RoutedEventArgs e)
        {
            // Checking this box turns on all columns for SaveToCsv and SaveToXLS; unchecking it
            // returns to the single Data column.
            SaveAllColumns = true;
        }

        private void ChkSaveOnlyItems_Unchecked(object sender, RoutedEventArgs e)
        {
            SaveAllColumns = false;
        }

        private void btnFilterClear_Click(object sender, RoutedEventArgs e)
        {
            // This has the same effect as btnClearMultiFilter_Click: the full EmailHolder list is
            // shown and every clear control is reset.
            EmailList.Clear();
            EmailList.AddRange(EmailHolder);
            lstEmailList.ItemsSource = EmailList;
            EmailView = CollectionViewSource.GetDefaultView(EmailList);

            EmailView.Refresh();
            lblEmailListCount.Text = EmailList.Count().ToString();

            btnFilterClear.IsEnabled = false;
            mnuFilterClear.IsEnabled = false;
            btnClearMultiFilter.Visibility = Visibility.Hidden;
        }

        private void mnuAbout_Click(object sender, RoutedEventArgs e)
        {
            AppAbout();
        }

        private void mnuContactSupport_Click(object sender, RoutedEventArgs e)
        {
            // The two contact menu items both call AppContact and differ only in the string
            // passed: "Enquiry" here, and "Feature" for suggestions.
            AppContact("Enquiry");
        }

        private void mnuSendSuggestion_Click(object sender, RoutedEventArgs e)
        {
            AppContact("Feature");
        }
                
        private void btnProfile_Click(object sender, RoutedEventArgs e)
        {
            // An empty ProfileUrl is replaced in memory by the default declared in the settings
            // metadata before the URL is opened through the shell.
            if (String.IsNullOrEmpty(Settings.Default.ProfileUrl)) { Settings.Default.ProfileUrl = Settings.Default.Properties["ProfileUrl"].DefaultValue.ToString(); }
            Process.Start(Settings.Default.ProfileUrl);
        }

        private void ChkAutoSave_Checked(object sender, RoutedEventArgs e)
        {
            // For an unregistered app, the alert and AppRegister run first, and the box is
            // unchecked after AppRegister returns. Setting IsChecked to false raises Unchecked
            // rather than Checked, so this handler does not run again.
            if (!Settings.Default.Registered) { Fun.Alert("Register App ...", "To unlock auto save option register app.", "OK").ShowDialog(); AppRegister(); ChkAutoSave.IsChecked = false; }
        }
    }    
}

/*
 * Handles the main window's routed commands and button clicks, adds files to the file list, and
 * refreshes the window after each extraction batch. Most command handlers return early while
 * IsProcessing is set, then either re-raise a button's Click event or open a dialog, so a shortcut
 * and its button run the same code. Adding files starts a fresh PauseOrCancelTokenSource, builds
 * FileDetail rows on a worker thread, and then goes back to the dispatcher to update labels,
 * views, filters and buttons. If auto-start is checked, it then raises Start. UpdateList is
 * awaited by the extractors after every batch: on the UI thread it stamps the file row, merges the
 * matches into EmailList, recomputes the unique and duplicate counts, and sets the progress text.
 */
using Microsoft.Win32;
using ObsaTra.Models;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.IO;
using System.Net.NetworkInformation;
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Input;
using System.Diagnostics;
using LINQtoCSV;
using System.Linq;
using System.Net.Http;
using System.Windows.Data;
using Path = System.IO.Path;

namespace ObsaTra
{
    /// <summary>
    /// Interaction logic for MainWindow.xaml
    /// </summary>
    public partial class MainWindow : Window
    {
        #region Main Methods
        /// <summary>
        /// All work runs on the dispatcher. An empty ctrCount leaves the row's count as it was; the
        /// Word error path relies on this by passing "". lstItems is appended to the data list, and
        /// currentStatus "Completed." advances the processed-files counter.
        /// </summary>
        private async Task UpdateList(string currentStatus, string ctrCount, FileDetail fd, PauseOrCancelToken ct, List<string> lstItems)
        {
            // Invoke returns the Task of the async lambda, and the await here waits for all of it,
            // including the delay at the end. Each extractor therefore pauses until the UI has
            // taken the batch.
            await this.Dispatcher.Invoke(async () =>
            {
            //Add item to selected ListView Item
            if (!string.IsNullOrEmpty(ctrCount))
                {
                    fd.Count = ctrCount;
                }

                fd.Status = currentStatus;
                // Selecting and scrolling to the row keeps the file being processed in view.
                lstFileList.SelectedItem = fd;
            lstFileList.ItemsSource = FileList;
                FileView = CollectionViewSource.GetDefaultView(FileView);
                FileView.Refresh();
                lstFileList.ScrollIntoView(fd);

                // While a pause or cancel is under way, this returns before lstItems is merged and
                // before the status text is set. Matches passed in that call are not added to the
                // data list.
                if (TaskCancellingOrPausing)
                {
                    return;
                }

                // OpenProDialog becomes true when the inline progress bar is double-clicked. From
                // then on the Processing dialog is shown instead of the inline bar.
                if (OpenProDialog)
                {
                    proDialog.Visibility = Visibility.Visible;
                    proDialog.pbStatus.Visibility = Visibility.Visible;
                    pbCalculationProgress.Visibility = Visibility.Hidden;
                }
                else
                {
                    proDialog.Visibility = Visibility.Hidden;
                    pbCalculationProgress.Visibility = Visibility.Visible;

                }
                //Update items in GridView Listings
                if (lstItems.Count > 0)
                {
                    // Any command other than "Email" converts the strings as phone numbers.
                    if (CurrentExtractCommand == "Email")
                    {
                        EmailList.AddRange(lstItems.ConvertAll(StringToEmail));
                    }
                    else
                    {
                        EmailList.AddRange(lstItems.ConvertAll(StringToPhone));
                    }

                    // When duplicates are not listed, EmailList itself is cut down to the first
                    // entry per EmailId. Otherwise EmailList keeps every entry, and
                    // EmailUniqueList holds the distinct ones for the counts only. For example,
                    // with ctrSno 10 and 7 distinct ids, unique shows 7 and duplicates 3. The list
                    // count shows 7 in the first case and 10 in the second.
                    if (list_dupes.Equals(false))
                    {
                        //eliminate duplicates, select distinct.
                        EmailAllList = EmailList;
                        // GroupBy keeps groups in order of first appearance, so each id keeps its
                        // earliest occurrence.
                        EmailList = EmailList.GroupBy(x => x.EmailId)
                                             .Select(x => x.First()).ToList();

                        lblTotalEmails.Content = ctrSno.ToString();
                        lblEmailListCount.Text = EmailList.Count().ToString();
                        lblUniqueEmail.Content = EmailList.Count().ToString();
                        lblDuplicateEmails.Content = (ctrSno - EmailList.Count()).ToString();
                    }
                    else
                    {
                        //eliminate duplicates, select distinct.
                        EmailAllList = EmailList;
                        EmailUniqueList = EmailList.GroupBy(x => x.EmailId)
                                            .Select(x => x.First()).ToList();

                        lblTotalEmails.Content = ctrSno.ToString();
                        lblEmailListCount.Text = ctrSno.ToString();
                        lblUniqueEmail.Content = EmailUniqueList.Count().ToString();
                        lblDuplicateEmails.Content = (ctrSno - EmailUniqueList.Count()).ToString();
                    }

                    // ItemsSource is bound again because the dedupe may have replaced EmailList
                    // with a new list object.
                    lstEmailList.ItemsSource = EmailList;
                    EmailView = CollectionViewSource.GetDefaultView(EmailList);
                    EmailView.Refresh();
                    try
                    {
                        // Any exception from scrolling is ignored, so a failed scroll never stops
                        // the batch.
                        ScrollToEnd(lstEmailList);
                    }
                    catch { }
                }

            // Awaiting here hands the dispatcher back for 50 ms so the window can render between
            // batches.
            await Task.Delay(50);


            if (currentStatus.Equals("Completed."))
            {
            // Files count as processed when their status is "Completed." or contains "Error". For
            // example, 3 completed and 1 failed out of 5 files gives "4 of 5".
            int ctrNoDataExtract = FileList.Count(F => F.Status.Equals("Completed.")) + FileList.Count(F => F.Status.Contains("Error"));

                proDialog.Title = "Processing...";
                proDialog.lblProStatus.Text = "Status : " + ctrNoDataExtract + " of " + FileList.Count + " files have been processed.";
                lblStatusInPb.Text = proDialog.lblProStatus.Text;
                lblTotalFiles.Content = ctrNoDataExtract + " of " + FileList.Count;
            }
            else
            {
                // Any status other than "Completed." shows the generic extracting text.
                proDialog.lblProStatus.Text = "Status : Extracting & listing data...";
                lblStatusInPb.Text = proDialog.lblProStatus.Text;
            }
        });
        }
        #endregion

        #region Events
        private void pbCalculationProgress_MouseDoubleClick(object sender, MouseButtonEventArgs e)
        {
            // Only sets the flag; the next UpdateList call applies it.
            OpenProDialog = true;
        }
        /// <summary>
        /// Works as a hidden reset. resetApp goes up on each double-click, and the double-click
        /// that finds it above 2 (the fourth, starting from 0) closes every window titled
        /// "Processing..." and restores the Start and Stop buttons. resetApp is then set to 0 and
        /// incremented to 1, so the next reset takes three more double-clicks.
        /// </summary>
        private void lblProcessTime_MouseDoubleClick(object sender, MouseButtonEventArgs e)
        {
            if (resetApp > 2)
            {
                foreach (Window window in Application.Current.Windows)
                {
                    if (window.Title.Equals("Processing..."))
                    {
                        window.Close();
                    }
                }
                BtnStartOnStopOff();
                resetApp = 0;

            }
            resetApp++;
        }
        /// <summary>
        /// Raising the button's Click runs the same handler as clicking the button.
        /// </summary>
        private void AddFiles_Executed(object sender, ExecutedRoutedEventArgs e)
        {
            if (IsProcessing)
            {
                return;
            }

            btnAddFiles.RaiseEvent(new RoutedEventArgs(System.Windows.Controls.Primitives.ButtonBase.ClickEvent));
        }
        private void SaveCsv_Executed(object sender, ExecutedRoutedEventArgs e)
        {
            if (IsProcessing)
            {
                return;
            }

            // Saving needs at least one record and a successful AuthenticateApp check, in that
            // order.
            if (EmailList.Count == 0)
            {
                Fun.Alert("Saving Result ...", "There is no record in DATA LIST to save.", "OK").ShowDialog();
                return;
            }

            bool authenticate = AuthenticateApp();
            if (!authenticate)
            {
                return;
            }
            SaveCsvNow();

        }

        private void ExitApp_Executed(object sender, ExecutedRoutedEventArgs e)
        {
            if (IsProcessing)
            {
                return;
            }

            // Value is true only when the user confirms.
            if (Fun.Alert("Exiting ...", "Do you want to exit app?", "YES").ShowDialog().Value)
            {
                Application.Current.Shutdown();
            }
        }

        private void RunApp_Executed(object sender, ExecutedRoutedEventArgs e)
        {
            if (IsProcessing)
            {
                return;
            }

            btnStart.RaiseEvent(new RoutedEventArgs(System.Windows.Controls.Primitives.ButtonBase.ClickEvent));
        }
        private void FiltersFile_Executed(object sender, ExecutedRoutedEventArgs e)
        {
            // The file filter needs at least 3 files. This check comes before the IsProcessing
            // check.
            if (FileList.Count < 3)
            {
                return;
            }

            if (IsProcessing)
            {
                return;
            }

            OpenFileFilterDialog();
        }

        private void FiltersData_Executed(object sender, ExecutedRoutedEventArgs e)
        {
            if (EmailList.Count < 3)
            {
                return;
            }

            if (IsProcessing)
            {
                return;
            }
            // The checked state of OptEmail is passed to the filter dialog.
            OpenEmailFilterDialog(OptEmail.IsChecked.Value);
        }

        private void Help_Executed(object sender, ExecutedRoutedEventArgs e)
        {
            if (IsProcessing)
            {
                return;
            }

            // An empty support URL setting is restored from the setting's declared default before
            // Process.Start opens it.
            if (string.IsNullOrEmpty(Properties.Settings.Default.SupportUrl))
            {
                Properties.Settings.Default.SupportUrl = Properties.Settings.Default.Properties["SupportUrl"].DefaultValue.ToString();
            }

            Process.Start(Properties.Settings.Default.SupportUrl);

        }

        private void Settings_Executed(object sender, ExecutedRoutedEventArgs e)
        {
            if (IsProcessing)
            {
                return;
            }

            // Switches the ribbon between tabs 0 and 1; any other index goes to 0.
            if (RibbonWinWFEE.SelectedIndex == 0)
            {
                RibbonWinWFEE.SelectedIndex = 1;
                return;
            }
            RibbonWinWFEE.SelectedIndex = 0;
        }
        #endregion

        #region AddingFiles
        /// <summary>
        /// This is an async void event handler, so exceptions other than the caught cancellation
        /// reach the dispatcher.
        /// </summary>
        private async void BtnAddFiles_Click(object sender, RoutedEventArgs e)
        {
            if (IsProcessing)
            {
                return;
            }

            OpenFileDialog dlg = new OpenFileDialog();

            dlg.Multiselect = true;
            dlg.DefaultExt = "*.*";
            dlg.Filter = "All Files (*.*) |*.*|" +
                            "All Supported Files |*.xlsx;*.xls;*.pdf;*.doc;*.docx;*.rtf;*.xml;*.txt;*.ini;*.log;*.csv;*.sql;*.html;*.chtml;*.mht|" +
                            "PDF Files (*.pdf)|*.pdf|" +
                            "Word Files (97-2003)[*.doc]|*.doc|" +
                            "Word Files (2007 or later)[*.docx]|*.docx|" +
                            "Rich Text File (*.rtf)|*.rtf";
            // Cancelling the picker leaves the lists untouched.
            if (!dlg.ShowDialog().Value)
            {
                IsProcessing = false;
                return;
            }
            // IsProcessing is set here and cleared in AddFilesManually's dispatcher block once the
            // listing finishes.
            IsProcessing = true;
            stopProcess = false;

            auto_start = ChkAutoStart.IsChecked.Value;
            overwrite_list = ChkOverwriteFileList.IsChecked.Value;

            var list = dlg.FileNames;

            // With overwrite on, the existing list is replaced rather than appended to.
            if (list.Length > 0 && overwrite_list)
            {
                FileList.Clear();
            }

            // FilesHolder collects the files added by this run. It is emptied only when undo is
            // already enabled or the file list is empty; otherwise new files are added to what it
            // holds.
            if (btnClearFilesUndo.IsEnabled || FileList.Count.Equals(0))
            {
                //don't clear files from undo
                FilesHolder.Clear();
                btnClearFilesUndo.IsEnabled = false;
            }

            // Each add run gets a new token source, stored in cts.
            cts = new PauseOrCancelTokenSource();
            try
            {
                // The OperationCanceledException thrown by CancelIfRequested ends the run
                // silently.
                await AddFilesManually(list, cts.Token);

            }
            catch (OperationCanceledException)
            {
            }

            // Brings the main window back to the front after the file dialog closes.
            Application.Current.MainWindow.Activate();
        }

        private async Task AddFilesManually(string[] list, PauseOrCancelToken ct)
        {
            // Builds the list on a thread-pool thread. UI changes are marshalled through
            // Dispatcher.Invoke at the end.
            await Task.Run(async () =>
            {
                ShowProgressBar();

                BtnStartOffStopOn();

                foreach (var fn in list)
                {
                    var filename = System.IO.Path.GetFileName(fn);

                    //Check pause & cancel request
                    await ct.PauseIfRequested();
                    ct.CancelIfRequested();
                    if (stopProcess)
                    {
                        break;
                    }

                    // Paths already in the list are skipped by exact string match. Names starting
                    // with "~$", as Office lock files do, are skipped as well.
                    if (!FileList.Any(item => item.FilePath == fn) && !filename.StartsWith("~$"))
                    {
                        FileDetail fd = new FileDetail();
                        try
                        {
                            // SrNo is the 1-based position at the time the file is added.
                            fd.SrNo = (FileList.Count() + 1).ToString();
                            fd.FileName = System.IO.Path.GetFileName(fn);
                            fd.Count = "-";
                            fd.Status = "-";
                            fd.FilePath = fn;
                            // The extension is stored without its dot and keeps its case, so
                            // "a.PDF" gives "PDF".
                            fd.FileExtension = System.IO.Path.GetExtension(fn).Replace(".", "");

                        }
                        catch (Exception ex)
                        {
                            fd.Status = "Error : " + ex.Message;
                        }

                        FileList.Add(fd);
                        FilesHolder.Add(fd);
                    }
                }

                //Set the UI back to its normal state once more
                this.Dispatcher.Invoke(() =>
                {
                    lblFileListCount.Text = FileList.Count().ToString();
                    lblTotalFiles.Content = FileList.Count().ToString();

                    lstFileList.ItemsSource = FileList;
                    FileView = CollectionViewSource.GetDefaultView(FileList);
                    FileView.Refresh();
                    RefreshFileFilters();

                    proDialog.lblProStatus.Text = "File listing is completed.";
                    proDialog.pbStatus.Visibility = Visibility.Hidden;
                    HideProgressBar();
                    BtnStartOnStopOff();
                    IsProcessing = false;
                    stopProcess = false;
                    TaskCancellingOrPausing = false;

                    // IsProcessing is already cleared here, so an empty list simply leaves the
                    // menus as they were.
                    if (FileList.Count.Equals(0))
                    {
                        return;
                    }

                    btnClearFilesMenu.IsEnabled = true;

                    FileFilterApplied = false;
                    BtnFilterTiny.Visibility = Visibility.Visible;
                    btnFilterMenu.IsEnabled = true;
                    mnuFilterMenu.IsEnabled = true;

                    // auto_start was read when the run began, so unchecking the box during the run
                    // does not stop the start.
                    if (auto_start)
                    {
                        btnStart.RaiseEvent(new RoutedEventArgs(System.Windows.Controls.Primitives.ButtonBase.ClickEvent));
                    }
                });
            });
        }

        /// <summary>
        /// Builds a row for folder imports. SrNo comes from ctrFolder before the increment, so with
        /// ctrFolder at 5 the row gets "5" and the counter moves to 6.
        /// </summary>
        private FileDetail StringToFile(string filePath)
        {
            FileDetail fd = new FileDetail();

            try
            {
                fd.SrNo = ctrFolder++.ToString();
                fd.FileName = System.IO.Path.GetFileName(filePath);
                fd.Count = "-";
                fd.Status = "-";
                fd.FilePath = filePath;
                fd.FileExtension = System.IO.Path.GetExtension(filePath).Replace(".", "");

            }
            catch (Exception ex)
            {
                fd.Status = "Error : " + ex.Message;
            }

            return fd;
        }

        #region Alt...

        #region Custom...

        private void BtnAddFolder_Click(object sender, RoutedEventArgs e)
        {
            System.Windows.Controls.Ribbon.RibbonMenuItem menuItem = (System.Windows.Controls.Ribbon.RibbonMenuItem)sender;
            // The menu item's Name is passed on as the selector for AddFilesFromFolder.
            AddFilesFromFolder(menuItem.Name);
            // The split button's own Click would otherwise open a second folder picker.
            e.Handled = true;
        }
        private void BtnAddFolder_Split(object sender, RoutedEventArgs e)
        {
            // The split button's main part uses the "ALL" selector.
            AddFilesFromFolder("ALL");
        }

        private void MnuAddFolder_Click(object sender, RoutedEventArgs e)
        {
            System.Windows.Controls.MenuItem mnu = sender as System.Windows.Controls.MenuItem;
            AddFilesFromFolder(mnu.Name);
        }

        #endregion
        #endregion
        #endregion
    }
}

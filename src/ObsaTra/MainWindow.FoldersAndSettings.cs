/*
 * Lets the user pick a folder and gathers matching files from it into FileList, either from that
 * folder alone or from every folder below it. It also saves, loads and resets the window's
 * settings, and switches captions and regex patterns between the Email, Phone and custom data
 * modes. AddFilesFromFolder opens the picker, prepares FileList and FilesHolder, then calls
 * FetchFilesFromDirectory once for the top folder or, through GetAllFolder, once per folder. Each
 * call filters names by the InitialFileTypes setting on a worker thread, then merges them into
 * FileList on the UI thread without duplicate paths. Pause and cancel come from a
 * PauseOrCancelToken, next to the shared stopProcess flag. SaveSettings writes control states to
 * Properties.Settings.Default, and LoadSettings reads them back, optionally reset to their
 * declared defaults first.
 */
using Microsoft.WindowsAPICodePack.Dialogs;
using Code7248.word_reader;
using ObsaTra.Models;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.IO;
using System.Threading.Tasks;
using System.Data.OleDb;
using System.Data;
using ExcelDataReader;
using System.Net.Mail;
using System.Windows.Data;
using UglyToad.PdfPig;
using System.Diagnostics.CodeAnalysis;
using System.IO.Compression;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Media.Imaging;

namespace ObsaTra
{
    /// <summary>
    /// Interaction logic for MainWindow.xaml
    /// </summary>
    public partial class MainWindow : Window
    {
        #region >>>>>>>>>> READING ALL FOLDERS AND SUB FOLDERS <<<<<<<<<<
        /// <summary>
        /// Walks the tree depth-first in pre-order. It lists the files of the folder itself first,
        /// then recurses into each subfolder in the order GetDirectories returns them. Each level
        /// lists only its own top directory, so every folder gets its own UI update, and one
        /// unreadable folder costs only its own branch.
        /// </summary>
        private async Task GetAllFolder(string path, PauseOrCancelToken ct)
        {
            var root = new DirectoryInfo(path);
            // This runs before GetDirectories, so the files of a folder are listed even when
            // reading its subfolders then throws.
            await FetchFilesFromDirectory(SearchOption.TopDirectoryOnly, path, ct);
            var directories = root.GetDirectories();
            foreach (var dir in directories)
            {
                // Pause and cancel are checked before each subfolder. CancelIfRequested throws
                // OperationCanceledException, which AddFilesFromFolder catches. stopProcess
                // instead ends this level quietly.
                await ct.PauseIfRequested();
                ct.CancelIfRequested();
                if (stopProcess)
                {
                    break;
                }
                // Folders whose own name has '$', such as $RECYCLE.BIN, are not visited; a '$'
                // higher up the path, as in an administrative share, does not matter.
                if (!dir.Name.Contains("$"))
                {
                    // Any exception from a subfolder, such as access denied in its GetDirectories,
                    // is swallowed here, and the loop moves on to the next sibling. A cancellation
                    // swallowed this way is raised again by CancelIfRequested on the next pass of
                    // the loop, one level up.
                    try
                    {
                        await GetAllFolder(dir.FullName, ct);
                    }
                    catch { }
                }
            }
        }

        /// <summary>
        /// A thin wrapper so the recursive walk has a single entry point from AddFilesFromFolder.
        /// </summary>
        private async Task SendAndUpdateAsyncFolders(string filepath, PauseOrCancelToken ct)
        {
            await GetAllFolder(filepath, ct);
        }
        #endregion .........................................................

        #region >>>>>>>>>> FETCHING ALL FOLDERS AND SUB FOLDERS FILES <<<<<<<<<<
        /// <summary>
        /// Handler for the add-folder commands. A callerName that contains "Native" lists only the
        /// chosen folder's own files. Any other name walks every subfolder through GetAllFolder. It
        /// is async void, so callers cannot await it, and exceptions other than
        /// OperationCanceledException are not caught here.
        /// </summary>
        private async void AddFilesFromFolder(string callerName)
        {
            IsProcessing = true;
            stopProcess = false;
            var dialog = new CommonOpenFileDialog
            {
                InitialDirectory = TxtInitialDir.Text,
                IsFolderPicker = true

            };
            // Cancelling the picker clears IsProcessing again and changes nothing else.
            if (dialog.ShowDialog() != CommonFileDialogResult.Ok)
            {
                IsProcessing = false;
                return;
            }

            ShowProgressBar();
            BtnStartOffStopOn();
            try
            {
                // IsChecked.Value throws if a checkbox is in the indeterminate (null) state. The
                // catch then leaves the remaining flags at their earlier values and skips the
                // FilesHolder reset.
                auto_start = ChkAutoStart.IsChecked.Value;
                auto_filter = ChkAutoFilterFiles.IsChecked.Value;
                overwrite_list = ChkOverwriteFileList.IsChecked.Value;

                // FilesHolder starts over when the list is empty or when a clear can still be
                // undone. Otherwise files from this run are added on top of what it already holds.
                if (btnClearFilesUndo.IsEnabled || FileList.Count.Equals(0))
                {
                    FilesHolder.Clear();
                    btnClearFilesUndo.IsEnabled = false;
                }
            }
            catch { }

            if (overwrite_list)
            {
                FileList.Clear();
            }
            
            // Each run gets a new token source, and its token is passed down to every
            // FetchFilesFromDirectory call of this run.
            cts = new PauseOrCancelTokenSource();
            var search_option = SearchOption.AllDirectories;
            // The test is case-sensitive and matches "Native" anywhere in callerName.
            if (callerName.Contains("Native"))
            {
                search_option = SearchOption.TopDirectoryOnly;
                try
                {
                    await FetchFilesFromDirectory(search_option, dialog.FileName, cts.Token);
                }
                catch (OperationCanceledException) { }
            }
            else
            {
                try
                {
                    IsProcessing = true;
                    OpenProDialog = false;
                    // The recursive walk lists each folder with TopDirectoryOnly itself, so
                    // search_option is not used on this path.
                    await SendAndUpdateAsyncFolders(dialog.FileName, cts.Token);
                }
                catch (OperationCanceledException) { }
            }
            // This cleanup runs after a normal finish, after a cancel and after a stopProcess
            // break alike, so the buttons and flags always return to their idle state.
            btnClearFilesMenu.IsEnabled = true;
            FileFilterApplied = false;
            RefreshFileFilters();

            proDialog.lblProStatus.Text = "File listing is completed.";
            proDialog.pbStatus.Visibility = Visibility.Collapsed;
            HideProgressBar();
            BtnStartOnStopOff();
            BtnFilterTiny.Visibility = Visibility.Visible;
            btnFilterMenu.IsEnabled = true;
            mnuFilterMenu.IsEnabled = true;
            IsProcessing = false;
            stopProcess = false;
            TaskCancellingOrPausing = false;

            // Raising ClickEvent on btnStart runs the same handler a real click would, so
            // extraction starts on the new list at once.
            if (auto_start)
            {
                btnStart.RaiseEvent(new RoutedEventArgs(Button.ClickEvent));
            }
        }

        /// <summary>
        /// Builds a filtered file query on a worker thread, then merges the results into the shared
        /// list on the UI thread. Task.Run unwraps the async lambda, and the awaited BeginInvoke
        /// waits for the dispatcher callback to finish. So when this returns, FileList, FilesHolder
        /// and the list view already hold this folder's files.
        /// </summary>
        private async Task FetchFilesFromDirectory(SearchOption so, string filepath, PauseOrCancelToken ct)
        {
            await Task.Run(async () =>
            {
                await ct.PauseIfRequested();
                ct.CancelIfRequested();
                // stopProcess ends this folder without an exception, so the caller just goes on to
                // its own stop check.
                if (stopProcess)
                {
                    return;
                }

                IEnumerable<string> files = null;
                // ctrFolder is set from the current list size plus one before any filtering. For
                // example, 40 listed files give 41.
                ctrFolder = FileList.Count;
                try // getting List of files
                {
                    ctrFolder += 1;
                    // The setting is an index, and it matches the index SaveSettings stores from
                    // cmbFileFilter. Each case picks a set of file endings. Because EndsWith tests
                    // the whole ending, ".doc" in case 0 does not match "a.docx" and ".xls" in
                    // case 8 does not match "a.xlsx"; each of those names matches only its own
                    // entry.
                    switch (Properties.Settings.Default.InitialFileTypes)
                    {
                        // For example, "Report.DOCX" becomes "report.docx" and passes through its
                        // ".docx" entry.
                        case 0:
                            // Each case lowercases the path first, so a file with an upper-case
                            // extension such as .PDF is listed too.
                            files = Directory.EnumerateFiles(filepath, "*.*", so)
                                            .Where(s => s.ToLower().EndsWith(".doc")
                                            || s.ToLower().EndsWith(".dot")
                                            || s.ToLower().EndsWith(".dotm")
                                            || s.ToLower().EndsWith(".docm")
                                            || s.ToLower().EndsWith(".pdf")
                                            || s.ToLower().EndsWith(".docx")
                                            || s.ToLower().EndsWith(".rtf")
                                            || s.ToLower().EndsWith(".txt")
                                            || s.ToLower().EndsWith(".csv")
                                            || s.ToLower().EndsWith(".log")
                                            || s.ToLower().EndsWith(".sql")
                                            || s.ToLower().EndsWith(".xml")
                                            || s.ToLower().EndsWith(".htm")
                                            || s.ToLower().EndsWith(".html"));
                            break;
                        case 1:
                            files = Directory.EnumerateFiles(filepath, "*.*", so)
                                            .Where(s => s.ToLower().EndsWith(".dotm")
                                            || s.ToLower().EndsWith(".docm")
                                            || s.ToLower().EndsWith(".docx"));
                            break;
                        case 2:
                            files = Directory.EnumerateFiles(filepath, "*.*", so)
                                            .Where(s => s.ToLower().EndsWith(".doc")
                                            || s.ToLower().EndsWith(".dot"));
                            break;
                        case 3:
                            files = Directory.EnumerateFiles(filepath, "*.*", so)
                                            .Where(s => s.ToLower().EndsWith(".rtf"));
                            break;
                        case 4:
                            files = Directory.EnumerateFiles(filepath, "*.*", so)
                                            .Where(s => s.ToLower().EndsWith(".csv"));
                            break;
                        case 5:
                            files = Directory.EnumerateFiles(filepath, "*.*", so)
                                            .Where(s => s.ToLower().EndsWith(".txt"));
                            break;
                        case 6:
                            files = Directory.EnumerateFiles(filepath, "*.*", so)
                                            .Where(s => s.ToLower().EndsWith(".pdf"));
                            break;
                        case 7:
                            files = Directory.EnumerateFiles(filepath, "*.*", so)
                                            .Where(s => s.ToLower().EndsWith(".xlsx")
                                            || s.ToLower().EndsWith(".xlsm")
                                            || s.ToLower().EndsWith(".xlsb")
                                            || s.ToLower().EndsWith(".xltx"));
                            break;
                        case 8:
                            files = Directory.EnumerateFiles(filepath, "*.*", so)
                                            .Where(s => s.ToLower().EndsWith(".xls")
                                            || s.ToLower().EndsWith(".xlt"));
                            break;
                        case 9:
                            // Case 9 keeps every file when auto filter is off.
                            files = Directory.EnumerateFiles(filepath, "*.*", so);
                            if (auto_filter)
                            {
                                // Case 9 lists every file, dropping those whose ending is in
                                // lstRestricted when auto filter is on.
                                files = files.Where(t => !AppsVariables.lstRestricted.Any(d => t.ToLower().EndsWith(d.ToLower()))).ToList();
                            }
                            break;
                    }
                }
                catch
                {
                    return;
                }

                await this.Dispatcher.BeginInvoke(new Action(() =>
                {
                    // Drops any path containing "~$" anywhere, such as "~$report.docx". The test
                    // looks at the whole path, not only the file name.
                    files = files.Where(F => !F.Contains("~$"));
                    var Newfiles = files.ToList().ConvertAll(StringToFile);
                    FileList.AddRange(Newfiles);
                    
                    // Removes duplicate paths with GroupBy and keeps the first item of each group.
                    // Groups come out in order of first appearance, so entries already in the list
                    // keep their place. For example, with [A, B] plus new [B, C], the result is
                    // [A, B, C]. The GroupBy builds a new list, which is why ItemsSource and
                    // FileView are rebound below.
                    FileList = FileList.GroupBy(x => x.FilePath)
                                   .Select(x => x.First()).ToList();
                    lblFileListCount.Text = FileList.Count.ToString();
                    lblTotalFiles.Content = FileList.Count.ToString();

                    lstFileList.ItemsSource = FileList;
                    FileView = CollectionViewSource.GetDefaultView(FileList);
                    FileView.Refresh();

                    // Except compares items by the element type's own equality and also removes
                    // duplicates within FileList, so FilesHolder gains only the items it lacks.
                    FilesHolder.AddRange(FileList.Except(FilesHolder).ToList()); //updates global HOLDER with the files it lacks

                    lblStatusInPb.Text = "Loading files from folder...";
                    UpdateProgress("Loading files from folder...", "Please wait...", false);
                    try
                    {
                        // A failed scroll only puts a status message in the progress label and
                        // does not stop the listing.
                        ScrollToEnd(lstFileList);
                    }
                    catch
                    {
                        lblStatusInPb.Text = "Error in ScrollToEnd...";
                        UpdateProgress("Error in ScrollToEnd...", "Please wait...", false);
                    }
                }));
            });
        }
        #endregion
        /// <summary>
        /// Does nothing on an empty list and asks for confirmation first. FilesHolder is left as it
        /// is and btnClearFilesUndo is enabled. While that button stays enabled, the next
        /// AddFilesFromFolder clears FilesHolder. RefreshFileView runs whether or not the user
        /// confirmed.
        /// </summary>
        private void BtnClearFiles_Click(object sender, RoutedEventArgs e)
        {
            var total = FileList.Count;
            if (total.Equals(0)) return;

            bool? rec = Fun.Alert("Empty List ...", "Do you want to clear file list?", "YES").ShowDialog();
            if (rec == true)
            {
                FileList.Clear();
                lblTotalFiles.Content = FileList.Count().ToString();
                lblFileListCount.Text = FileList.Count().ToString();
                btnFilterFile.IsEnabled = false;

                FileFilterApplied = false;
                // The collected extensions are cleared together with the files, so no extension is
                // left from files that are gone.
                FileExtensions.Clear();
                btnClearFilesUndo.IsEnabled = true;

            }
            RefreshFileView();
        }

        private void ChkAutoStart_Click(object sender, RoutedEventArgs e)
        {
            // Keeps the auto_start field in step with the checkbox between runs.
            // AddFilesFromFolder also rereads the checkbox when a run starts.
            auto_start = ChkAutoStart.IsChecked.Value;
        }

       

        private void ChkListDuplicate_Click(object sender, RoutedEventArgs e)
        {
            list_dupes = ChkListDuplicate.IsChecked.Value;
        }

        /// <summary>
        /// Sets headers, labels, the first column header and the status icons for the chosen mode.
        /// The compare is exact and case-sensitive: "Email" and "Phone" get their own texts, and
        /// any other string gets the generic data texts. Column 1 is 350 wide in Email mode and
        /// width 0 hides it in the others.
        /// </summary>
        private void ChangeCaptions(string command)
        {
            if (command.Equals("Email"))
            {
                mnuSaveMenu.Header = "Save Email Addresses";
                mnuFilterEmailContent.Header = "Filter Data List";
                btnFilterEmailContent.Header = "Filter Data List";
                btnUniqueItems.Header = "Show Unique Emails";
                btnDupesItems.Header = "Show All Emails";

                lblTotalEmailsCap.Content = "Total Emails : ";
                lblUniqueEmailsCap.Content = "Unique Emails : ";
                lblDuplicateEmailsCap.Content = "Duplicate Emails : ";
                lblEmailListCountCap.Text = "EMAIL LIST : ";
                (lstEmailList.View as GridView).Columns[0].Header = "Email Ids";
                (lstEmailList.View as GridView).Columns[1].Width = 350;

                //icons.....
                BitmapImage iconURI = new BitmapImage(new Uri(@"Assets\status_icons\unique_mail.png", UriKind.Relative));
                iconUniqueMail.Source = iconURI;
                BitmapImage duplicateMail = new BitmapImage(new Uri(@"Assets\status_icons\duplicate_mail.png", UriKind.Relative));
                iconDuplicateMail.Source = duplicateMail;
            }
            else if (command.Equals("Phone"))
            {
                mnuSaveMenu.Header = "Save Phone Numbers";
                mnuFilterEmailContent.Header = "Filter Data List";
                btnFilterEmailContent.Header = "Filter Data List";
                btnUniqueItems.Header = "Show Unique Phone Nos.";
                btnDupesItems.Header = "Show All Phone";

                lblTotalEmailsCap.Content = "Total Phone Numbers";
                lblTotalEmailsCap.Content = "Total Phone Nos. : ";
                lblUniqueEmailsCap.Content = "Unique Phone Nos. : ";
                lblDuplicateEmailsCap.Content = "Duplicate Phone Nos. : ";
                lblEmailListCountCap.Text = "PHONE LIST : ";
                (lstEmailList.View as GridView).Columns[0].Header = "Phone Nos";
                (lstEmailList.View as GridView).Columns[1].Width = 0;

                //icons......
                BitmapImage iconURI = new BitmapImage(new Uri(@"Assets\status_icons\unique_phone.png", UriKind.Relative));
                iconUniqueMail.Source = iconURI;
                BitmapImage duplicateMail = new BitmapImage(new Uri(@"Assets\status_icons\duplicate_phone.png", UriKind.Relative));
                iconDuplicateMail.Source = duplicateMail;
            }
            else
            {
                mnuSaveMenu.Header = "Save Custom Data";
                mnuFilterEmailContent.Header = "Filter Data List";
                btnFilterEmailContent.Header = "Filter Data List";
                btnUniqueItems.Header = "Show Unique Data";
                btnDupesItems.Header = "Show All Data";

                lblTotalEmailsCap.Content = "Total Data";
                lblEmailListCountCap.Text = "DATA LIST : ";
                lblTotalEmailsCap.Content = "Total Data : ";
                lblUniqueEmailsCap.Content = "Unique Data : ";
                lblDuplicateEmailsCap.Content = "Duplicate Data : ";
                (lstEmailList.View as GridView).Columns[0].Header = "Data";
                (lstEmailList.View as GridView).Columns[1].Width = 0;

                //icons......
                BitmapImage iconURI = new BitmapImage(new Uri(@"Assets\status_icons\unique_data.png", UriKind.Relative));
                iconUniqueMail.Source = iconURI;
                BitmapImage duplicateMail = new BitmapImage(new Uri(@"Assets\status_icons\duplicate_data.png", UriKind.Relative));
                iconDuplicateMail.Source = duplicateMail;
            }
        }

       

        /// <summary>
        /// Selecting Email puts the RegExPattern field into the default pattern box and disables
        /// the box, so that pattern cannot be edited there. The null guard returns early when the
        /// handler runs before OptDefaultPattern exists.
        /// </summary>
        private void OptEmail_Checked(object sender, RoutedEventArgs e)
        {
            try
            {
                if (OptDefaultPattern == null) return;
                OptDefaultPattern.Content = "Email";
                TxtRegExPattern.Text = RegExPattern;
                OptDefaultPattern.IsChecked = true;
                TxtRegExPattern.IsEnabled = false;
            }
            catch { }
        }

        /// <summary>
        /// Like the Email handler, but it puts in a fixed phone pattern and also leaves the box
        /// read-only.
        /// </summary>
        private void OptPhone_Checked(object sender, RoutedEventArgs e)
        {
            try
            {
                if (OptDefaultPattern == null) return;
                OptDefaultPattern.Content = "Phone";
                TxtRegExPattern.Text = "((\\+|\\+\\s|\\d{1}\\s?|\\()(\\d\\)?\\s?[-\\.\\s\\(]??){8,}\\d{1}|\\d{3}[-\\.\\s]??\\d{3}[-\\.\\s]??\\d{4}|\\(\\d{3}\\)\\s*\\d{3}[-\\.\\s]??\\d{4}|\\d{3}[-\\.\\s]??\\d{4})";
                OptDefaultPattern.IsChecked = true;
                TxtRegExPattern.IsEnabled = false;
            }
            catch { }
        }

        /// <summary>
        /// Switches to the custom pattern option with a starting pattern. SelectCustomRegEx then
        /// replaces that text for cmbCustom indexes 0 to 8. For indexes 0 to 7 it also disables the
        /// box again, so the final enabled state comes from there.
        /// </summary>
        private void OptItem_Checked(object sender, RoutedEventArgs e)
        {
            try
            {
                if (OptDefaultPattern == null) return;
                OptCustomPattern.Content = "Custom";
                OptCustomPattern.IsChecked = true;
                OptDefaultPattern.IsChecked = false;
                TxtRegExPatternCustom.IsEnabled = true;
                TxtRegExPatternCustom.Text = "(https?://|www\\.)([\\w-]+\\.)+[\\w-]+([\\w\\-\\.\\/\\?\\%\\&\\=\\+\\;\\#\\,\\!\\?]*)";
                SelectCustomRegEx();
                TxtRegExPatternCustom.Focus();
                TxtRegExPatternCustom.SelectAll();
            }
            catch { }
        }

        /// <summary>
        /// Fills the custom pattern box from the cmbCustom index. The ifs are separate, but only
        /// one index can match. Indexes 0 to 7 load fixed, read-only patterns. Index 8 clears the
        /// box for the user's own pattern. Any other index, such as -1 with nothing selected,
        /// leaves the text and enabled state as they were.
        /// </summary>
        private void SelectCustomRegEx()
        {
            // Returns early when either control does not exist yet.
            if (cmbCustom == null) return;
            if (TxtRegExPatternCustom == null) return;
            if (cmbCustom.SelectedIndex == 0)
            {
                TxtRegExPatternCustom.IsEnabled = false;
                TxtRegExPatternCustom.Text = "(https?://|www\\.)([\\w-]+\\.)+[\\w-]+([\\w\\-\\.\\/\\?\\%\\&\\=\\+\\;\\#\\,\\!\\?]*)";
            }
            if (cmbCustom.SelectedIndex == 1)
            {
                TxtRegExPatternCustom.IsEnabled = false;
                TxtRegExPatternCustom.Text = "(Date(...|....|...|.|..)([0-9]?[0-9]|[0-9])(-|\\/|.)[0-9]{2}(-|\\/|.)[0-9]{4})";
            }
            if (cmbCustom.SelectedIndex == 2)
            {
                TxtRegExPatternCustom.IsEnabled = false;
                TxtRegExPatternCustom.Text = "(SSN(...|.|..)\\d{3}-\\d{2}-\\d{4})";
            }
            if (cmbCustom.SelectedIndex == 3)
            {
                TxtRegExPatternCustom.IsEnabled = false;
                TxtRegExPatternCustom.Text = "\\(?\\d{3}\\)?[. -]? *\\d{3}[. -]? *[. -]?\\d{4}";
            }
            if (cmbCustom.SelectedIndex == 4)
            {
                TxtRegExPatternCustom.IsEnabled = false;
                TxtRegExPatternCustom.Text = "(\\+91)?(-)?\\s*?(91)?\\s*?([6-9]{1}\\d{2})-?\\s*?(\\d{3})-?\\s*?(\\d{4})";
            }
            if (cmbCustom.SelectedIndex == 5)
            {
                TxtRegExPatternCustom.IsEnabled = false;
                TxtRegExPatternCustom.Text = "[01]?[- .]?(\\([2-9]\\d{2}\\)|[2-9]\\d{2})[- .]?\\d{3}[- .]?\\d{4}";
            }
            if (cmbCustom.SelectedIndex == 6)
            {
                TxtRegExPatternCustom.IsEnabled = false;
                TxtRegExPatternCustom.Text = "<meta[\\s]+[^>]*?name[\\s]?=[\\s\"']+(.*?)[\\s\"']+content[\\s]?=[\\s\"']+(.*?)[\"']+.*?>";
            }
            if (cmbCustom.SelectedIndex == 7)
            {
                TxtRegExPatternCustom.IsEnabled = false;
                TxtRegExPatternCustom.Text = "(?i)<a\\b[^>]*?>(?<text>.*?)</a>";
            }
            if (cmbCustom.SelectedIndex == 8)
            {
                // Index 8 is the only editable case. Focus moves to the empty box and the caret
                // goes to its end, which is 0.
                TxtRegExPatternCustom.IsEnabled = true;
                TxtRegExPatternCustom.Text = "";
                FocusManager.SetFocusedElement(this, TxtRegExPatternCustom);
                TxtRegExPatternCustom.SelectionStart = TxtRegExPatternCustom.Text.Length;
            }
        }

        private void btnSaveSetting_Click(object sender, RoutedEventArgs e)
        {
            SaveSettings();
        }

        /// <summary>
        /// Copies every setting control into Properties.Settings.Default and saves it. If no mode
        /// option is checked, ExtractCommand keeps its stored value. If more than one reads as
        /// checked, the last check wins, in the order Email, Phone, Data. Only Data mode stores a
        /// custom pattern that LoadSettings puts back into the custom box.
        /// </summary>
        private void SaveSettings()
        {
            if (OptEmail.IsChecked == true)
            {
                Properties.Settings.Default.ExtractCommand = "Email";
            }
            if (OptPhone.IsChecked == true)
            {
                Properties.Settings.Default.ExtractCommand = "Phone";
            }
            if (OptItem.IsChecked == true)
            {
                Properties.Settings.Default.ExtractCommand = "Data";
            }

            Properties.Settings.Default.ListDupes = ChkListDuplicate.IsChecked.Value;
            Properties.Settings.Default.AutoStart = ChkAutoStart.IsChecked.Value;
            // LoadSettings does not read AutoSave back into ChkAutoSave. It only sets that box, to
            // true, when Registered is set.
            Properties.Settings.Default.AutoSave = ChkAutoSave.IsChecked.Value;
            Properties.Settings.Default.OverwriteFiles = ChkOverwriteFileList.IsChecked.Value;
            Properties.Settings.Default.AutoFilter = ChkAutoFilterFiles.IsChecked.Value;
            Properties.Settings.Default.AutoSaveFolder = TxtSaveFile.Text;
            Properties.Settings.Default.InitialFolder = TxtInitialDir.Text;
            Properties.Settings.Default.CustomRegEx = TxtRegExPatternCustom.Text;
            // Stored as the combo index, which FetchFilesFromDirectory later reads as its switch
            // value.
            Properties.Settings.Default.InitialFileTypes = cmbFileFilter.SelectedIndex;
            Properties.Settings.Default.Save();
            Fun.Alert("Settings ...", "Settings are saved successfully.", "OK").ShowDialog();
        }

        private void LoadSettings(bool reset)
        {
            switch (Properties.Settings.Default.ExtractCommand)
            {
                case "Email":
                    OptEmail.IsChecked = true;
                    break;
                case "Phone":
                    OptPhone.IsChecked = true;
                    break;
                case "Data":
                    OptItem.IsChecked = true;
                    break;
            }
            if (reset)
            {
                // DefaultValue is the serialized default, so each value is converted back to its
                // bool, int or string type here.
                Properties.Settings.Default.ListDupes = Convert.ToBoolean(Properties.Settings.Default.Properties["ListDupes"].DefaultValue);
                Properties.Settings.Default.AutoStart = Convert.ToBoolean(Properties.Settings.Default.Properties["AutoStart"].DefaultValue);
                Properties.Settings.Default.AutoSave = Convert.ToBoolean(Properties.Settings.Default.Properties["AutoSave"].DefaultValue);
                Properties.Settings.Default.OverwriteFiles = Convert.ToBoolean(Properties.Settings.Default.Properties["OverwriteFiles"].DefaultValue);
                Properties.Settings.Default.AutoFilter = Convert.ToBoolean(Properties.Settings.Default.Properties["AutoFilter"].DefaultValue);
                Properties.Settings.Default.InitialFolder = Properties.Settings.Default.Properties["InitialFolder"].DefaultValue.ToString();
                Properties.Settings.Default.CustomRegEx = Properties.Settings.Default.Properties["CustomRegEx"].DefaultValue.ToString();
                Properties.Settings.Default.InitialFileTypes = Convert.ToInt32(Properties.Settings.Default.Properties["InitialFileTypes"].DefaultValue);
            }

            ChkListDuplicate.IsChecked = Properties.Settings.Default.ListDupes;
            ChkAutoStart.IsChecked = Properties.Settings.Default.AutoStart;
            ChkOverwriteFileList.IsChecked = Properties.Settings.Default.OverwriteFiles;
            ChkAutoFilterFiles.IsChecked = Properties.Settings.Default.AutoFilter;

            // The auto-save path is always rebuilt and not taken from the stored value. For
            // example, AutoSaveDir "D:\\Out" and App_Id 7 give "D:\\Out\\temp_ms_result_7.csv".
            // The Save that follows also writes any values reset above to disk.
            Properties.Settings.Default.AutoSaveFolder = AutoSaveDir + "\\temp_ms_result_" + AppsVariables.App_Id + ".csv";
            Properties.Settings.Default.Save();

            TxtSaveFile.Text = Properties.Settings.Default.AutoSaveFolder;
            TxtInitialDir.Text = Properties.Settings.Default.InitialFolder;
            TxtRegExPatternCustom.Text = Properties.Settings.Default.CustomRegEx;
            cmbFileFilter.SelectedIndex = Properties.Settings.Default.InitialFileTypes;

            // Registered can only turn auto-save on here, never off.
            if (Properties.Settings.Default.Registered)
            {
                ChkAutoSave.IsChecked = true;
            }


            try
            {
                // A failure reading OnUserPanel is swallowed, and btnManage then stays as it was.
                if (AppsVariables.OnUserPanel == 1)
                {
                    btnManage.Visibility = Visibility.Visible;
                }
            }
            catch { }
        }

        /// <summary>
        /// Applies the declared defaults through LoadSettings(true). It then puts the InitialDir
        /// field into the initial-folder box in place of the default setting value. These box
        /// values reach the stored settings only on the next SaveSettings.
        /// </summary>
        private void LoadDefaultSettings()
        {
            LoadSettings(true);
            TxtInitialDir.Text = InitialDir;
            TxtSaveFile.Text = AutoSaveDir + "\\temp_ms_result_" + AppsVariables.App_Id + ".csv";
            if (string.IsNullOrEmpty(TxtInitialDir.Text))
            {
                TxtInitialDir.Text = InitialDir;
            }
        }
        private void btnResetSetting_Click(object sender, RoutedEventArgs e)
        {
            LoadDefaultSettings();
        }

        /// <summary>
        /// Opens the picker at the InitialDir field, not at the folder in the box. A cancel leaves
        /// the box unchanged, and nothing is saved until SaveSettings runs.
        /// </summary>
        private void btnInitialDir_Click(object sender, RoutedEventArgs e)
        {
            var dialog = new CommonOpenFileDialog
            {
                InitialDirectory = InitialDir,
                IsFolderPicker = true
            };
            if (dialog.ShowDialog() != CommonFileDialogResult.Ok)
            {
                return;
            }
            TxtInitialDir.Text = dialog.FileName;
        }

        /// <summary>
        /// Checking the custom pattern option also checks OptItem, which runs OptItem_Checked to
        /// load a pattern. The guard returns early when the pattern box does not exist yet.
        /// </summary>
        private void OptCustomPattern_Checked(object sender, RoutedEventArgs e)
        {
            try
            {
                if (TxtRegExPatternCustom == null) return;
                OptItem.IsChecked = true;
            }
            catch { }
        }

    }
}

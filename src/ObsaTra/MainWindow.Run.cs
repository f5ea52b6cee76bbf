using Code7248.word_reader;
using ObsaTra.Models;
using System;
using System.Collections.Generic;
using System.IO;
using System.IO.Compression;
using System.Linq;
using System.Text.RegularExpressions;
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Data;

namespace ObsaTra
{
    /// <summary>
    /// The Start run: extracts the chosen data from every listed file.
    /// </summary>
    public partial class MainWindow : Window
    {
        private async void BtnStart_Click(object sender, RoutedEventArgs e)
        {
            if (IsProcessing)
            {
                return;
            }

            if (FileList.Count == 0)
            {
                Fun.Alert("Start Extractor ...", "There is no file in FILE LIST to extract data from.", "OK").ShowDialog();
                return;
            }

            // The settings tab picks what is extracted and with which pattern.
            string command = "Email";
            string pattern = RegExPattern;
            if (OptPhone.IsChecked == true)
            {
                command = "Phone";
                pattern = TxtRegExPattern.Text;
            }
            if (OptItem.IsChecked == true)
            {
                command = "Data";
                pattern = TxtRegExPatternCustom.Text;
                if (!IsValidRegexPattern(pattern))
                {
                    Fun.Alert("Start Extractor ...", "Please select or enter a valid regular expression in Settings.", "OK").ShowDialog();
                    return;
                }
                CustomRegExPattern = pattern;
            }
            CurrentExtractCommand = command;
            regex = new Regex(pattern, RegexOptions.IgnoreCase);
            ChangeCaptions(command);

            // A new run starts with an empty data list and counters.
            EmailList = new List<EmailDetail>();
            EmailAllList = EmailList;
            EmailHolder.Clear();
            ctrSno = 0;
            FilterApplied = false;
            lstEmailList.ItemsSource = EmailList;
            EmailView = CollectionViewSource.GetDefaultView(EmailList);
            lblEmailListCount.Text = "0";
            lblTotalEmails.Content = "0";
            lblUniqueEmail.Content = "0";
            lblDuplicateEmails.Content = "0";
            // Every listed file starts again as a newly added one.
            foreach (FileDetail fd in FileList)
            {
                fd.Count = "-";
                fd.Status = "-";
            }
            FileView.Refresh();
            list_dupes = ChkListDuplicate.IsChecked.Value;
            SaveAllColumns = ChkSaveOnlyItems.IsChecked.Value;
            bool autoSave = ChkAutoSave.IsChecked == true;
            string saveFile = TxtSaveFile.Text;

            cts = new PauseOrCancelTokenSource();
            PauseOrCancelToken ct = cts.Token;
            ShowProgressBar();
            BtnStartOffStopOn();
            try
            {
                await Task.Run(async () =>
                {
                    foreach (FileDetail fd in FileList.ToList())
                    {
                        await ct.PauseIfRequested();
                        ct.CancelIfRequested();
                        if (stopProcess)
                        {
                            break;
                        }

                        CurrentFilePath = fd.FilePath;
                        CurrentFile = fd.FileName;
                        ZipEntry = "";
                        try
                        {
                            await GetDataFromFile(fd.FilePath, fd, ct);
                        }
                        catch (OperationCanceledException)
                        {
                            throw;
                        }
                        catch (Exception ex)
                        {
                            // One unreadable file is marked and the run goes on with the next.
                            await UpdateList("Error : " + ex.Message, "", fd, ct, new List<string>());
                        }
                    }
                });
            }
            catch (OperationCanceledException)
            {
            }

            EmailHolder.Clear();
            EmailHolder.AddRange(EmailList);
            HideProgressBar();
            // SaveToCsv returns false, writing nothing, for an unregistered copy or a failed save.
            if (autoSave && SaveToCsv(EmailList, saveFile))
            {
                AppsVariables.SavedFileName = saveFile;
                OpenProDialog = true;
                UpdateProgress("Data list is saved to " + saveFile, "Saved", true);
            }
            BtnStartOnStopOff();
            IsProcessing = false;
            stopProcess = false;
            TaskCancellingOrPausing = false;
        }

        /// <summary>
        /// Picks the reader by the file's lower-cased extension; every other file is read as text.
        /// </summary>
        private async Task GetDataFromFile(string filePath, FileDetail fd, PauseOrCancelToken ct)
        {
            switch (Path.GetExtension(filePath).ToLower())
            {
                case ".pdf":
                    await GetDataFromPDF(filePath, fd, ct);
                    break;
                case ".xls":
                case ".xlsx":
                case ".xlsm":
                case ".xlsb":
                case ".xlt":
                case ".xltx":
                    await GetDataFromXlsWithoutExcel(filePath, fd, ct);
                    break;
                case ".docx":
                case ".docm":
                case ".dotx":
                case ".dotm":
                    // The text goes to the temp file the Word path uses, then is read as text.
                    string textPath = AutoSaveDirTxt + "\\dorvivan_email_temp_ms.txt";
                    File.WriteAllText(textPath, new TextExtractor(filePath).ExtractText());
                    await GetDataFromAllFile(textPath, fd, ct);
                    File.Delete(textPath);
                    break;
                case ".doc":
                case ".dot":
                    await GetDataFromDocWithWord(filePath, fd, ct, passcodes.Count > 0);
                    break;
                case ".zip":
                    await GetDataFromZip(filePath, fd, ct);
                    break;
                default:
                    await GetDataFromAllFile(filePath, fd, ct);
                    break;
            }
        }

        /// <summary>
        /// Reads each entry of the archive whose extension is not restricted, through a temp file
        /// with the entry's extension; its items name the entry through ZipEntry. An entry that
        /// fails is named in the row's status and the entries after it are still read; the row
        /// ends with the count of the whole archive.
        /// </summary>
        private async Task GetDataFromZip(string filePath, FileDetail fd, PauseOrCancelToken ct)
        {
            int ctrFd = 0;
            string currentStatus = "Completed.";
            using (ZipArchive archive = ZipFile.OpenRead(filePath))
            {
                foreach (ZipArchiveEntry entry in archive.Entries)
                {
                    await ct.PauseIfRequested();
                    ct.CancelIfRequested();
                    if (stopProcess)
                    {
                        break;
                    }

                    string extension = Path.GetExtension(entry.Name).ToLower();
                    // Folders have an empty Name.
                    if (string.IsNullOrEmpty(entry.Name) || AppsVariables.lstRestricted.Contains(extension))
                    {
                        continue;
                    }

                    string entryPath = AutoSaveDirTxt + "\\dorvivan_zip_temp" + extension;
                    ZipEntry = entry.FullName;
                    // Each entry's reader counts from zero and sets the row's status.
                    fd.Count = "0";
                    fd.Status = "-";
                    try
                    {
                        entry.ExtractToFile(entryPath, true);
                        await GetDataFromFile(entryPath, fd, ct);
                    }
                    catch (OperationCanceledException)
                    {
                        throw;
                    }
                    catch (Exception ex)
                    {
                        fd.Status = "Error : " + ex.Message;
                    }
                    finally
                    {
                        File.Delete(entryPath);
                    }
                    ctrFd += Convert.ToInt32(fd.Count);
                    if (fd.Status.StartsWith("Error : "))
                    {
                        currentStatus = "Error : " + entry.FullName + " : " + fd.Status.Substring("Error : ".Length);
                    }
                }
            }

            // A stopped run leaves the row with its last status, as the other readers do.
            if (!stopProcess)
            {
                await UpdateList(currentStatus, ctrFd.ToString(), fd, ct, new List<string>());
            }
        }

        /// <summary>
        /// While a run or a listing goes on, only Stop and Pause work.
        /// </summary>
        private void BtnStartOffStopOn()
        {
            SetRunControls(true);
        }

        private void BtnStartOnStopOff()
        {
            SetRunControls(false);
            this.Dispatcher.Invoke(() =>
            {
                btnPauseResume.Label = "Pause";
                btnPauseResume.BorderBrush = null;
                btnPauseResume.Background = null;
            });
        }

        private void SetRunControls(bool running)
        {
            this.Dispatcher.Invoke(() =>
            {
                btnStart.IsEnabled = !running;
                grpFiles.IsEnabled = !running;
                grpDataList.IsEnabled = !running;
                grpSave.IsEnabled = !running;
                lstFileList.ContextMenu.IsEnabled = !running;
                lstEmailList.ContextMenu.IsEnabled = !running;
                BtnFilterTiny.IsEnabled = !running;
                BtnFilterTinyEmail.IsEnabled = !running;
                btnClearMultiFilter.IsEnabled = !running;
                btnStop.IsEnabled = running;
                btnPauseResume.IsEnabled = running;
            });
        }

        private void ScrollToEnd(ListView listView)
        {
            if (listView.Items.Count > 0)
            {
                listView.ScrollIntoView(listView.Items[listView.Items.Count - 1]);
            }
        }
    }
}

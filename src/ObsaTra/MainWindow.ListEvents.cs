/*
 * Event handlers for the main window's two lists: the file list that is the input and the
 * extracted list whose items carry an EmailId. They cover showing unique or all results, deleting
 * and reordering files by context menu or numeric keypad, sorting by column header, and pausing,
 * resuming or stopping a run through the shared PauseOrCancelTokenSource in cts. Most handlers
 * return early while IsProcessing is true, so the lists are not edited or re-sorted during a run.
 * FileList/FileView and EmailList/EmailView are kept as pairs. Whenever a list object is replaced,
 * ItemsSource and the view are fetched again, because the old view still wraps the old list.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Diagnostics;
using System.IO;
using System.IO.Compression;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Data;
using System.Windows.Input;
using System.Windows.Media;
using Microsoft.WindowsAPICodePack.Dialogs;


using ObsaTra.Models;
using ObsaTra.Properties;

namespace ObsaTra
{
    /// <summary>
    /// Interaction logic for MainWindow.xaml
    /// </summary>
    public partial class MainWindow : Window
    {
        private void Hyperlink_RequestNavigate(object sender, System.Windows.Navigation.RequestNavigateEventArgs e)
        {
            // Setting Handled stops the Hyperlink from also trying to navigate on its own after
            // the link has been passed to Process.Start.
            Process.Start(e.Uri.AbsoluteUri);
            e.Handled = true;
        }
        private void btnUniqueItems_Click(object sender, RoutedEventArgs e)
        {
            // Keeps the first item of each EmailId in first-seen order, e.g. ids [a, b, a, c] give
            // [a, b, c]; EmailAllList itself is not changed.
            EmailList = EmailAllList.GroupBy(x => x.EmailId)
                .Select(x => x.First())
                .ToList();
            lstEmailList.ItemsSource = EmailList;
            // The new list gets its own default view, so a sort set by a header click on the
            // previous view does not carry over.
            EmailView = CollectionViewSource.GetDefaultView(EmailList);
            EmailView.Refresh();
            lblEmailListCount.Text = EmailList.Count().ToString();
        }

        private void btnDupesItems_Click(object sender, RoutedEventArgs e)
        {
            // Assigns the same list reference, so afterwards EmailList and EmailAllList are one
            // object.
            EmailList = EmailAllList;
            lstEmailList.ItemsSource = EmailList;
            EmailView = CollectionViewSource.GetDefaultView(EmailList);
            EmailView.Refresh();
            lblEmailListCount.Text = EmailList.Count().ToString();
        }

        private void lstFileList_KeyDown(object sender, KeyEventArgs e)
        {
            if (IsProcessing)
                return;
            if (e.Key == Key.Delete)
            {
                // The selection is copied first because removing items from FileList while walking
                // SelectedItems would change the selection during the loop.
                var selected = new List<FileDetail>();
                foreach (var item in lstFileList.SelectedItems)
                {
                    selected.Add(item as FileDetail);
                }
                foreach (var item in selected)
                {
                    FileList.Remove(item);
                }
                // FileList is a plain List, so the view only shows the removals after Refresh;
                // RefreshFileFilters then updates the filters to match the remaining files.
                FileView.Refresh();
                RefreshFileFilters();
            }
            // Numeric keypad shortcuts: plus moves the selection up one, minus down one, slash to
            // the bottom and asterisk to the top.
            if (e.Key == Key.Add)
            {
                MoveFileListItemsUp();
            }
            if (e.Key == Key.Subtract)
            {
                MoveFileListItemsDown();
            }
            if (e.Key == Key.Divide)
            {
                MoveFileListItemsBottom();
            }
            if (e.Key == Key.Multiply)
            {
                MoveFileListItemsTop();
            }
        }

        private void btnCustomAlert_Click(object sender, RoutedEventArgs e)
        {
            if (Fun.Alert("Notification!", AppsVariables.Custom_Message, "YES").ShowDialog() == true)
            {
                if (string.IsNullOrEmpty(Settings.Default.OfferUrl))
                {
                    // An empty saved OfferUrl is replaced with the setting's declared default
                    // before use; the value is set in memory only and is not saved here.
                    Settings.Default.OfferUrl = Settings.Default.Properties["OfferUrl"].DefaultValue.ToString();
                }
                Process.Start(Settings.Default.OfferUrl);
            }
        }
        private void btnOpenAutoSave_Click(object sender, RoutedEventArgs e)
        {
            // If the save file is missing, the auto-save folder is opened instead when it exists;
            // otherwise an alert is shown.
            if (string.IsNullOrEmpty(TxtSaveFile.Text)) { return; }
            if (!File.Exists(TxtSaveFile.Text))
            {
                if (Directory.Exists(Path.GetFullPath(AutoSaveDir)))
                {
                    Process.Start(Path.GetFullPath(AutoSaveDir));
                    return;
                }
                Fun.Alert("File does not exist.", "There is no file.", "OK").ShowDialog();
                return;
            }
            Process.Start(TxtSaveFile.Text);
        }

        private void mnuSendProblem_Click(object sender, RoutedEventArgs e)
        {
            AppContact("Issue");
        }

        private void mnuCheckUpdate_Click(object sender, RoutedEventArgs e)
        {
            AppUpdate();
        }

        private void cmbCustom_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            SelectCustomRegEx();
        }

        public async void lstView_Drop(object sender, DragEventArgs e)
        {
            if (IsProcessing)
                return;
            string[] droppedFilePaths = e.Data.GetData(DataFormats.FileDrop) as string[];
            // Each drop gets a fresh token source in cts, so Stop and Pause act on the latest run;
            // cancellation ends the handler without a message.
            cts = new PauseOrCancelTokenSource();
            try
            {
                await AddFilesManually(droppedFilePaths, cts.Token);
            }
            catch (OperationCanceledException)
            {
            }
        }

        private void menuItemDelete_Click(object sender, RoutedEventArgs e)
        {
            if (IsProcessing)
                return;
            var selected = new List<FileDetail>();
            foreach (var item in lstFileList.SelectedItems)
            {
                selected.Add(item as FileDetail);
            }
            foreach (var item in selected)
            {
                FileList.Remove(item);
            }
            FileView.Refresh();
            RefreshFileFilters();
        }

        private void menuItemUpOne_Click(object sender, RoutedEventArgs e)
        {
            MoveFileListItemsUp();
        }

        private void MoveFileListItemsUp()
        {
            if (IsProcessing)
                return;
            // Nothing moves when the selection is empty or covers every item, since no item can
            // change position.
            if (lstFileList.SelectedItems.Count < 1)
                return;
            if (lstFileList.SelectedItems.Count == lstFileList.Items.Count)
                return;
            int newIndex = -1;
            // Moves are applied to a copy, while indexes are looked up in FileList, which stays
            // unchanged until the loop ends. Example: [A, B, C, D] with C selected gives index 2,
            // Move(2, 1) and [A, C, B, D].
            var collection = new System.Collections.ObjectModel.ObservableCollection<FileDetail>(FileList);
            foreach (var item in lstFileList.SelectedItems)
            {
                var fd = item as FileDetail;
                newIndex = FileList.IndexOf(fd);
                // Meeting a selected item already at index 0 ends the loop, so selected items
                // after it in selection order are not moved.
                if (newIndex == 0) { break; }
                if (newIndex > 0)
                {
                    collection.Move(newIndex, newIndex - 1);
                }
            }
            // FileList becomes a new list object, so ItemsSource and FileView must be rebound to
            // it.
            FileList = collection.ToList();
            lstFileList.ItemsSource = FileList;
            FileView = CollectionViewSource.GetDefaultView(FileList);
            FileView.Refresh();
            lstFileList.ScrollIntoView(lstFileList.SelectedItems[0] as FileDetail);
        }

        private void MoveFileListItemsDown()
        {
            if (IsProcessing)
                return;
            if (lstFileList.SelectedItems.Count < 1)
                return;
            if (lstFileList.SelectedItems.Count == lstFileList.Items.Count)
                return;
            var collection = new System.Collections.ObjectModel.ObservableCollection<FileDetail>(FileList);
            int newIndex = -1;
            // Walks the selection from its end, as the mirror of moving up; an item already at the
            // last index ends the loop.
            for (int i = lstFileList.SelectedItems.Count - 1; i >= 0; i--)
            {
                var fd = lstFileList.SelectedItems[i] as FileDetail;
                newIndex = FileList.IndexOf(fd);
                if (newIndex == FileList.Count - 1) { break; }
                if (newIndex < FileList.Count - 1)
                {
                    collection.Move(newIndex, newIndex + 1);
                }
            }
            FileList = collection.ToList();
            lstFileList.ItemsSource = FileList;
            FileView = CollectionViewSource.GetDefaultView(FileList);
            FileView.Refresh();
            // Scrolls to the last selected item, which is the one moved furthest down.
            lstFileList.ScrollIntoView(lstFileList.SelectedItems[lstFileList.SelectedItems.Count - 1] as FileDetail);
        }

        private void MoveFileListItemsTop()
        {
            if (IsProcessing)
                return;
            if (lstFileList.SelectedItems.Count < 1)
                return;
            if (lstFileList.SelectedItems.Count == lstFileList.Items.Count)
                return;
            // Removes the selected items and inserts them at index 0 in selection order. Example:
            // [A, B, C, D] with C selected before A gives [C, A, B, D]. FileList is changed in
            // place, so Refresh on the existing view is enough.
            var selected = new List<FileDetail>();
            foreach (var item in lstFileList.SelectedItems)
            {
                selected.Add(item as FileDetail);
            }
            foreach (var item in selected)
            {
                FileList.Remove(item);
            }
            FileList.InsertRange(0, selected);
            FileView.Refresh();
            lstFileList.ScrollIntoView(lstFileList.SelectedItems[0] as FileDetail);
        }

        private void MoveFileListItemsBottom()
        {
            // Unlike the other moves, there is no check that every item is selected; in that case
            // all items are re-added in selection order.
            if (IsProcessing)
                return;
            if (lstFileList.SelectedItems.Count < 1)
                return;
            var selected = new List<FileDetail>();
            foreach (var item in lstFileList.SelectedItems)
            {
                selected.Add(item as FileDetail);
            }
            foreach (var item in selected)
            {
                FileList.Remove(item);
            }
            FileList.AddRange(selected);
            FileView.Refresh();
            lstFileList.ScrollIntoView(lstFileList.SelectedItems[lstFileList.SelectedItems.Count - 1] as FileDetail);
        }

        private void menuItemUpTop_Click(object sender, RoutedEventArgs e)
        {
            MoveFileListItemsTop();
        }

        private void menuItemDownOne_Click(object sender, RoutedEventArgs e)
        {
            MoveFileListItemsDown();
        }

        private void menuItemDownBottom_Click(object sender, RoutedEventArgs e)
        {
            MoveFileListItemsBottom();
        }

        private void ChkDefaultPhone_Click(object sender, RoutedEventArgs e)
        {
            // Selects the extraction mode that the caption shows, as OptCustomPattern selects OptItem.
            if (OptDefaultPattern.Content.ToString() == "Phone")
            {
                OptPhone.IsChecked = true;
            }
            else
            {
                OptEmail.IsChecked = true;
            }
        }

        private void BtnStop_Click(object sender, RoutedEventArgs e)
        {
            if (Fun.Alert("Stop Extractor...", "Do you want to stop extractor ?", "YES").ShowDialog() == true)
            {
                // With no run active, a second Stop after an earlier stop or pause only restores
                // the progress bar and Start button, and only while TaskCancellingOrPausing is
                // still set.
                if (!IsProcessing)
                {
                    if (TaskCancellingOrPausing)
                    {
                        HideProgressBar();
                        BtnStartOnStopOff();
                    }
                    return;
                }
                if (cts != null)
                {
                    // A paused source is resumed before Cancel, and the label goes back to Pause,
                    // so the Pause/Resume button is not left in its Resume state.
                    if (cts.IsPaused())
                    {
                        btnPauseResume.Label = "Pause";
                        cts.Resume();
                    }
                    cts.Cancel();
                }
                // IsProcessing is cleared so the lists can be edited again.
                // TaskCancellingOrPausing marks the stop as pending, which the branch above uses
                // to reset the UI.
                stopProcess = true;
                IsProcessing = false;
                TaskCancellingOrPausing = true;
                UpdateProgress("Stoping all open process...", "Please wait...", false);
            }
        }
        
        private void btnPauseResume_Click(object sender, RoutedEventArgs e)
        {
            // The button label is the pause state: "Resume" means the run is currently paused.
            if (btnPauseResume.Label == "Resume")
            {
                cts.Resume();
                // The timer and stopwatch restart together, so the elapsed time skips the paused
                // span; saving is disabled again while work runs.
                timer.Start();
                Stop_Watch.Start();
                btnPauseResume.Label = "Pause";
                grpSave.IsEnabled = false;
                TaskCancellingOrPausing = false;
                IsProcessing = true;

                btnPauseResume.BorderBrush = null; btnPauseResume.Background = null;
                proDialog.pbStatus.IsIndeterminate = true;
                proDialog.btnProg.Visibility = Visibility.Collapsed;
                UpdateProgress("Resuming all paused process...", "Please wait...", false);
                return;
            }
            if (Fun.Alert("Pause Extractor...", "Do you want to pause extractor ?", "YES").ShowDialog() == true)
            {
                // Pausing needs an active run; IsProcessing stays true while paused, so list edits
                // and sorting stay blocked even though saving is allowed.
                if (!IsProcessing) { return; }
                cts.Pause();
                timer.Stop();
                Stop_Watch.Stop();
                btnPauseResume.Label = "Resume";
                grpSave.IsEnabled = true;
                IsProcessing = true;
                stopProcess = false;

                // The red border and light background mark the paused state until a resume clears
                // them back to null.
                btnPauseResume.BorderBrush = System.Windows.Media.Brushes.IndianRed;
                btnPauseResume.Background = System.Windows.Media.Brushes.AliceBlue;
                TaskCancellingOrPausing = true;
                proDialog.pbStatus.IsIndeterminate = false;
                UpdateProgress("Process is being paused...", "Please wait...", false);
            }
        }
        private void lstFileList_Click(object sender, RoutedEventArgs e)
        {
            if (IsProcessing) { return; }
            // Header clicks are ignored during a run or on an empty list; the Padding role is the
            // filler header to the right of the last column.
            if (FileList.Count == 0)
            {
                return;
            }

            GridViewColumnHeader headerClicked = e.OriginalSource as GridViewColumnHeader;
            if (headerClicked == null) { return; }
            if (headerClicked.Role == GridViewColumnHeaderRole.Padding) { return; }

            // The sort key is the path of the column's DisplayMemberBinding; a column without a
            // plain Binding falls back to FileName.
            string sortBy = headerClicked.Column.DisplayMemberBinding is Binding binding ? binding.Path?.Path : null;
            sortBy = sortBy ?? "FileName";

            foreach (GridViewColumn column in ((GridView)lstFileList.View).Columns)
            {
                // Every header is reset to the plain template first, so only the clicked column
                // shows an arrow.
                column.HeaderTemplate = Resources["HeaderTemplateDefault"] as DataTemplate;
            }

            // The arrow follows the direction that ApplySort actually applied: up for ascending,
            // down for descending.
            if (ApplySort(FileView, sortBy) == ListSortDirection.Ascending)
            {
                headerClicked.Column.HeaderTemplate = Resources["HeaderTemplateArrowUp"] as DataTemplate;
            }
            else
            {
                headerClicked.Column.HeaderTemplate = Resources["HeaderTemplateArrowDown"] as DataTemplate;
            }
        }

        private void lstEmailList_Click(object sender, RoutedEventArgs e)
        {
            if (IsProcessing) { return; }
            if (EmailList.Count == 0)
            {
                return;
            }

            GridViewColumnHeader headerClicked = e.OriginalSource as GridViewColumnHeader;
            if (headerClicked == null) { return; }
            if (headerClicked.Role == GridViewColumnHeaderRole.Padding) { return; }

            string sortBy = headerClicked.Column.DisplayMemberBinding is Binding binding ? binding.Path?.Path : null;
            // Same header-sort flow as the file list, with EmailId as the fallback key.
            sortBy = sortBy ?? "EmailId";

            foreach (GridViewColumn column in ((GridView)lstEmailList.View).Columns)
            {
                column.HeaderTemplate = Resources["HeaderTemplateDefault"] as DataTemplate;
            }

            if (ApplySort(EmailView, sortBy) == ListSortDirection.Ascending)
            {
                headerClicked.Column.HeaderTemplate = Resources["HeaderTemplateArrowUp"] as DataTemplate;
            }
            else
            {
                headerClicked.Column.HeaderTemplate = Resources["HeaderTemplateArrowDown"] as DataTemplate;
            }
        }

        /// <summary>
        /// Toggles a single-key sort on the view. Clicking the property already used as the primary
        /// sort flips its direction, while any other property starts ascending. Example: sorted by
        /// FileName ascending, FileName again gives Descending, then Size gives Ascending. A null
        /// view is left alone and Ascending is returned.
        /// </summary>
        public static ListSortDirection ApplySort(ICollectionView view, string propertyName)
        {
            ListSortDirection direction = ListSortDirection.Ascending;
            if (view == null)
            {
                return direction;
            }

            if (view.SortDescriptions.Count > 0)
            {
                SortDescription currentSort = view.SortDescriptions[0];
                if (currentSort.PropertyName == propertyName)
                {
                    if (currentSort.Direction == ListSortDirection.Ascending)
                    {
                        direction = ListSortDirection.Descending;
                    }
                    else
                    {
                        direction = ListSortDirection.Ascending;
                    }
                }
                // Any existing sort descriptions are cleared, so at most one stays on the view.
                view.SortDescriptions.Clear();
            }

            // An empty property name leaves the view unsorted but still returns the direction
            // worked out above.
            if (!string.IsNullOrEmpty(propertyName))
            {
                view.SortDescriptions.Add(new SortDescription(propertyName, direction));
            }

            return direction;
        }
    }
}

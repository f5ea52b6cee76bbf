/*
 * Lets the user choose which file extensions to filter by, working on the shared
 * MainWindow.FileExtensions collection itself. The "check all" box shows whether any extension is
 * ticked, and clicking it writes the same Checked value into every entry of that list. Apply sets
 * MainWindow.FileFilterApplied and returns a true dialog result, while the exit button only closes
 * the window.
 */
using ObsaTra.Models;
using System.ComponentModel;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Data;
using System.Windows.Input;

namespace ObsaTra.Dialogs
{
    /// <summary>
    /// Interaction logic for FileFilterDialog.xaml
    /// </summary>

    public partial class FileFilterDialog : Window
    {
        /// <summary>
        /// Default view of the shared extension list; it is set and refreshed only in ChkAll_Click.
        /// </summary>
        ICollectionView lstView;
        public FileFilterDialog()
        {
            InitializeComponent();
            this.lstFilter.ItemsSource = MainWindow.FileExtensions;
            this.MouseLeftButtonDown += FileFilter_MouseLeftButtonDown;
        }

        private void FileFilter_MouseLeftButtonDown(object sender, System.Windows.Input.MouseButtonEventArgs e)
        {
            this.DragMove();
        }

        private void ExitBtn_Click(object sender, RoutedEventArgs e)
        {
            this.Close();
        }

        private void lstCheckBoxes_Click(object sender, RoutedEventArgs e)
        {
            // Selecting the clicked checkbox's row keeps the list's selection on the entry the
            // user just toggled.
            var item = (sender as CheckBox).DataContext;
            lstFilter.SelectedItem = item;
            // This never goes above one because the loop stops at the first ticked entry. ChkAll
            // is cleared only when none are ticked, so one ticked entry out of five still shows
            // ChkAll checked.
            int checks = 0;
            foreach (FileFilterList ff in MainWindow.FileExtensions)
            {
                if (ff.Checked)
                {
                    checks++;
                    this.ChkAll.IsChecked = true;
                    break;
                }
            }
            if (checks==0)
            {
                this.ChkAll.IsChecked = false;
            }

        }

        private void btnApplyFilter_Click(object sender, RoutedEventArgs e)
        {
            // Static flag read through MainWindow. The exit button never sets it, yet ChkAll
            // changes made before exiting stay in the shared list.
            MainWindow.FileFilterApplied = true;
            this.DialogResult = true;
            this.Close();
        }

        private void ChkAll_Click(object sender, RoutedEventArgs e)
        {
            bool isChecked = (sender as CheckBox).IsChecked.Value;
            foreach (FileFilterList ff in MainWindow.FileExtensions)
            {
                ff.Checked = isChecked;
            }
            // Reassigning the same source and refreshing the default view makes the list re-read
            // every item's Checked value after the bulk change.
            lstFilter.ItemsSource = MainWindow.FileExtensions;
            lstView = CollectionViewSource.GetDefaultView(MainWindow.FileExtensions);
            lstView.Refresh();
        }

        /// <summary>
        /// Same rule as lstCheckBoxes_Click: ChkAll starts checked if any type is already checked.
        /// </summary>
        private void Window_Loaded(object sender, RoutedEventArgs e)
        {
            int checks = 0;
            foreach (FileFilterList ff in MainWindow.FileExtensions)
            {
                if (ff.Checked)
                {
                    checks++;
                    this.ChkAll.IsChecked = true;
                    break;
                }
            }
            if (checks == 0)
            {
                this.ChkAll.IsChecked = false;
            }

        }
    }
}

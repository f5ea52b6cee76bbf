/*
 * Narrows the shared address list held by MainWindow in three separate ways, one per tab. Domains
 * and users are grouped with their occurrence counts and then cut down by a count comparison or a
 * name match, and whole addresses are matched against one or two content conditions joined by AND
 * or OR. Domain and user results go into static lists that the user can tick through, and they are
 * handed to MainWindow on apply. Content results are written straight into
 * MainWindow.EmailNumberFilter. Every apply or clear writes the chosen settings into
 * AppsVariables, which Window_Loaded reads back and replays through the Filter buttons when the
 * dialog next opens.
 */
using ObsaTra.Models;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Text.RegularExpressions;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Data;
using System.Windows.Input;

namespace ObsaTra.Dialogs
{
    /// <summary>
    ///  EmailFilterDialog.xaml 的交互逻辑 
    /// </summary>
    public partial class EmailFilterDialog : Window
    {

        /// <summary>
        /// InitializeComponent builds the XAML tree and wires the handlers named there. Combo
        /// SelectionChanged handlers can already fire while it runs, because the XAML sets
        /// SelectedIndex before later controls exist, which is why those handlers test for null
        /// controls first.
        /// </summary>
        public EmailFilterDialog()
        {
            InitializeComponent();

            // Holds a reference to the same list object MainWindow exposes, not a copy. Grouping
            // in the domain and user tabs therefore always sees the addresses as they stand when
            // the dialog is built.
            EmailList = MainWindow.EmailList;

            // The XAML sets WindowStyle to None, so the window has no title bar to drag; this
            // handler lets a left-button press anywhere on the window move it.
            this.MouseLeftButtonDown += new System.Windows.Input.MouseButtonEventHandler(EmailFilter_MouseLeftButtonDown);
        }

        /// <summary>
        /// DragMove only works while the left mouse button is down, which always holds here because
        /// the handler is attached to MouseLeftButtonDown.
        /// </summary>
        private void EmailFilter_MouseLeftButtonDown(object sender, System.Windows.Input.MouseButtonEventArgs e)
        {
            DragMove();
        }

        /// <summary>
        /// Restores every tab from AppsVariables, then runs the domain and user filters once so
        /// their lists are filled before the user sees them. The combos are set before the text
        /// boxes on purpose: choosing index 6 raises cmbCount_SelectionChanged, which writes "2"
        /// and "25" into the value boxes, and the stored strings assigned afterwards then overwrite
        /// those defaults.
        /// </summary>
        private void Window_Loaded(object sender, RoutedEventArgs e)
        {

            #region Filter Domain
            // Both count boxes only accept typed text that the numeric pattern in onlyNumeric lets
            // through; pasted text can still get in, and btnCompileFilter_Click reads it as 0.
            txtValue1.PreviewTextInput += new TextCompositionEventHandler(onlyNumeric);
            txtValue2.PreviewTextInput += new TextCompositionEventHandler(onlyNumeric);
            // Setting SelectedIndex to a different value raises the matching SelectionChanged
            // handler, which switches which inputs are visible; setting it to the value it already
            // has raises nothing.
            cmbFilter.SelectedIndex = AppsVariables.defFilter;
            cmbCount.SelectedIndex = AppsVariables.defCount;
            cmbName.SelectedIndex = AppsVariables.defName;
            // Assigned after the combos so the stored strings win over any defaults the combo
            // handlers wrote while their selection changed.
            txtName.Text = AppsVariables.strName;
            txtValue1.Text = AppsVariables.strValue1;
            txtValue2.Text = AppsVariables.strValue2;
            #endregion

            #region Filter User
            // Same restore sequence as the domain tab, using the user copies of each setting so
            // the two tabs keep separate state.
            txtValueUser1.PreviewTextInput += new TextCompositionEventHandler(onlyNumeric);
            txtValueUser2.PreviewTextInput += new TextCompositionEventHandler(onlyNumeric);
            cmbFilterUser.SelectedIndex = AppsVariables.defFilterUser;
            cmbCountUser.SelectedIndex = AppsVariables.defCountUser;
            cmbNameUser.SelectedIndex = AppsVariables.defNameUser;
            txtNameUser.Text = AppsVariables.strNameUser;
            txtValueUser1.Text = AppsVariables.strValueUser1;
            txtValueUser2.Text = AppsVariables.strValueUser2;
            #endregion

            #region Filter Content
            // Only selection, operator and text are restored for the content tab; no content
            // filter runs here, it only runs when its apply button is clicked.
            cmbFilterContent.SelectedIndex = AppsVariables.defFilterNumber1;
            cmbFilterContent2.SelectedIndex = AppsVariables.defFilterNumber2;

            // Both radio buttons are set explicitly so the pair always matches the stored flag,
            // whichever one the XAML checked.
            if (AppsVariables.defFilterOperatorAnd)
            {
                OptAND.IsChecked = true;
                OptOR.IsChecked = false;
            }
            else
            {
                OptAND.IsChecked = false;
                OptOR.IsChecked = true;
            }

            txtValueContent1.Text = AppsVariables.strValueNumber1;
            txtValueContent2.Text = AppsVariables.strValueNumber2;

            #endregion

            // Raising Click runs the compile handlers with the restored settings, which rebuilds
            // UserFilter and DomainFilter and rebinds both lists. An empty value box at this point
            // counts as 0.
            btnCompileFilterUser.RaiseEvent(new RoutedEventArgs(Button.ClickEvent));
            btnCompileFilter.RaiseEvent(new RoutedEventArgs(Button.ClickEvent));
            // When a filter is active the clear buttons, hidden in the XAML, are shown, and both
            // lists are rebound to the static results so the header and view match the lists just
            // built.
            if (MainWindow.FilterApplied)
            {
                btnClearFilter.Visibility = System.Windows.Visibility.Visible;
                btnClearFilterUser.Visibility = System.Windows.Visibility.Visible;
                // The guards skip rebinding when the filter left nothing, so an empty result keeps
                // whatever binding the compile step set.
                if (DomainFilter != null && DomainFilter.Count > 0)
                {
                    lstFilter.ItemsSource = DomainFilter;
                    lstView = CollectionViewSource.GetDefaultView(DomainFilter);
                    lstView.Refresh();
                    grpFilter.Header = "Filter List : Found " + DomainFilter.Count;
                }

                if (UserFilter != null && UserFilter.Count > 0)
                {
                    lstFilterUser.ItemsSource = UserFilter;
                    lstViewUser = CollectionViewSource.GetDefaultView(UserFilter);
                    lstViewUser.Refresh();
                }


            }

        }

        #region common function

        /// <summary>
        /// View over DomainFilter; it is fetched again each time DomainFilter is replaced, because
        /// the default view belongs to one collection instance.
        /// </summary>
        private ICollectionView lstView;

        /// <summary>
        /// Source for domain and user grouping only; the content filters read MainWindow.EmailList
        /// directly instead.
        /// </summary>
        private List<EmailDetail> EmailList { get; set; }

        /// <summary>
        /// Static, so the last domain result and its ticks survive closing the dialog and are
        /// visible to other code between openings. ApplyFilter hands this same list to MainWindow.
        /// </summary>
        public static List<EmailDomainStats> DomainFilter { get; set; }

        public static List<FileFilterList> FileFilter { get; set; }

        /// <summary>
        /// Rebuilds DomainFilter as a new sorted list and rebinds it, then writes the number of
        /// ticked domains into the Select All caption, for example "[ Selected : 3 ]" when three
        /// are ticked.
        /// </summary>
        private void FireChecked()
        {
            // The second OrderByDescending re-sorts the whole sequence by Count. LINQ ordering is
            // stable, so domains with equal Count keep the ticked-first order produced by the
            // first sort: with a(5, unticked) and b(5, ticked), b comes first.
            DomainFilter = DomainFilter.OrderByDescending(a => a.Checked).OrderByDescending(c => c.Count).ToList();
            lstFilter.ItemsSource = DomainFilter;

            ChkAll.Content = "Select All Domain [ Selected : " + DomainFilter.Where(X => X.Checked).ToList().Count + " ]";
        }


        /// <summary>
        /// Runs after a row checkbox toggles; the TwoWay binding has already written the new state
        /// into Checked. Select All is shown ticked when at least one domain is ticked and unticked
        /// only when none are.
        /// </summary>
        private void lstCheckBoxes_Click(object sender, RoutedEventArgs e)
        {
            var counter = 0;
            // Stops at the first ticked domain, so counter is either 0 or 1 and only tells whether
            // any row is ticked, not how many.
            foreach (var d in DomainFilter)
            {
                if (d.Checked)
                {
                    counter = counter + 1;
                    ChkAll.IsChecked = true;
                    break;
                }
            }
            // Reached only when no domain is ticked, including when DomainFilter is empty.
            if (counter == 0)
            {
                ChkAll.IsChecked = false;
            }
            FireChecked();
        }

        /// <summary>
        /// Copies the Select All state onto every domain in DomainFilter, then re-sorts and
        /// refreshes so the rows show the new ticks.
        /// </summary>
        private void ChkAll_Click(object sender, RoutedEventArgs e)
        {
            // IsChecked is a nullable bool; the cast assumes the box is two-state, so it is always
            // true or false here.
            var isItemSelected = (bool)(sender as CheckBox).IsChecked;
            foreach (EmailDomainStats d in DomainFilter)
            {
                d.Checked = isItemSelected;
            }

            FireChecked();

            // FireChecked replaced DomainFilter with a new list, so the view is fetched again for
            // that new instance before it is refreshed.
            lstView = CollectionViewSource.GetDefaultView(DomainFilter);
            lstView.Refresh();
        }

        /// <summary>
        /// Closes without setting DialogResult, so none of the settings chosen in the dialog reach
        /// AppsVariables or MainWindow.
        /// </summary>
        private void ExitBtn_Click(object sender, RoutedEventArgs e)
        {
            Close();
        }

        private void btnApplyFilter_Click(object sender, RoutedEventArgs e)
        {
            ApplyFilter();
        }


        /// <summary>
        /// Publishes the domain result and its settings, then closes. The three flags mark the
        /// domain filter as the active one and switch off the user and content filters, so only one
        /// kind is ever flagged after an apply.
        /// </summary>
        private void ApplyFilter()
        {
            // Setting DialogResult on a window opened with ShowDialog closes it and makes
            // ShowDialog return true; the Close call below runs after that.
            DialogResult = true;
            // Passes the same list reference, so MainWindow sees the current Checked values of
            // every domain, including unticked ones, and must look at Checked itself.
            MainWindow.EmailDomainFilter = DomainFilter;
            MainWindow.FilterApplied = true;
            // These saved values are what Window_Loaded restores and replays through
            // btnCompileFilter the next time the dialog opens.
            AppsVariables.defFilter = cmbFilter.SelectedIndex;
            AppsVariables.defCount = cmbCount.SelectedIndex;
            AppsVariables.defName = cmbName.SelectedIndex;
            AppsVariables.strName = txtName.Text;
            AppsVariables.strValue1 = txtValue1.Text;
            AppsVariables.strValue2 = txtValue2.Text;
            AppsVariables.filterUser = false;
            AppsVariables.filterDomain = true;
            AppsVariables.filterContent = false;

            // Incremented on each domain apply; the content apply does not touch this counter.
            MainWindow.FilterCount++;
            this.Close();
        }

        /// <summary>
        /// Runs before typed text reaches the box. Setting Handled to true drops the text, so a
        /// typed letter is rejected while a digit is accepted, because the pattern needs at least
        /// one digit from start to end.
        /// </summary>
        private void onlyNumeric(object sender, TextCompositionEventArgs e)
        {
            Regex myRegex = new Regex("^([0-9]+(.[0-9]+)?)$");
            e.Handled = !myRegex.IsMatch(e.Text);
        }


        /// <summary>
        /// Groups addresses by Domain, keeps only domains seen more than once, and picks from them
        /// by the operator index, whose order follows cmbCount. For example, with c.com 5 times,
        /// a.com 3 times and b.com once, the candidates are c.com(5) and a.com(3); b.com never
        /// appears, whatever the operator.
        /// </summary>
        private void FilterDomainCount(int Count, int CountOperator, int CountTo)
        {
            // Lazy query, run once inside whichever branch matches. GroupBy yields groups in the
            // order each domain first occurs, and that order decides ties under the stable sorts
            // below. Every result row starts ticked.
            var AllData = EmailList.GroupBy(xx => xx.Domain)
                                      .Select(g => new { g, count = g.Count() })
                                      .Where(a => a.count > 1)
                                      .Select(a => new EmailDomainStats(true, a.g.Key, a.count));


            // Index 7 takes the Count largest groups: with 5, 3 and Count 1 only the 5 is kept.
            // Take returns everything when Count exceeds the number of groups and nothing when
            // Count is 0 or negative.
            if (CountOperator.Equals(7))
            {
                DomainFilter = AllData.OrderByDescending(x => x.Count).Take(Count).ToList();
            }
            else if (CountOperator.Equals(8))
            {
                // Index 8 takes the Count smallest groups, in ascending order, unlike every other
                // branch, which sorts descending.
                DomainFilter = AllData.OrderBy(x => x.Count).Take(Count).ToList();
            }
            else if (CountOperator.Equals(0))
            {

                // Indexes 0 to 5 sort by count descending and then keep the groups that pass the
                // comparison; Where keeps that order.
                DomainFilter = AllData.OrderByDescending(x => x.Count).Where(x => x.Count.Equals(Count)).ToList();
            }
            else if (CountOperator.Equals(1))
            {
                DomainFilter = AllData.OrderByDescending(x => x.Count).Where(x => !x.Count.Equals(Count)).ToList();
            }
            else if (CountOperator.Equals(2))
            {
                DomainFilter = AllData.OrderByDescending(x => x.Count).Where(x => x.Count > Count).ToList();
            }
            else if (CountOperator.Equals(3))
            {
                DomainFilter = AllData.OrderByDescending(x => x.Count).Where(x => x.Count < Count).ToList();
            }
            else if (CountOperator.Equals(4))
            {
                DomainFilter = AllData.OrderByDescending(x => x.Count).Where(x => x.Count >= Count).ToList();
            }
            else if (CountOperator.Equals(5))
            {
                DomainFilter = AllData.OrderByDescending(x => x.Count).Where(x => x.Count <= Count).ToList();
            }
            else if (CountOperator.Equals(6))
            {
                // Index 6 is inclusive at both ends: with Count 2 and CountTo 25, groups of 2 and
                // of 25 both pass. When Count is greater than CountTo, nothing passes.
                DomainFilter = AllData.OrderByDescending(x => x.Count).Where(x => x.Count >= Count && x.Count <= CountTo).ToList();
            }


            // The result is a new list, so the view is fetched again for it. The header shows how
            // many groups were kept. Any other operator index leaves DomainFilter holding its
            // previous list.
            lstFilter.ItemsSource = DomainFilter;
            lstView = CollectionViewSource.GetDefaultView(DomainFilter);
            lstView.Refresh();
            grpFilter.Header = "Filter List : Found " + DomainFilter.Count;
        }

        /// <summary>
        /// Unlike FilterDomainCount, this keeps domains that occur only once. Each branch groups,
        /// tests the domain key against the typed text, ticks every row and sorts by count
        /// descending. An empty text matches every domain under Contains, StartsWith and EndsWith,
        /// because every string contains, starts and ends with the empty string.
        /// </summary>
        private void FilterDomainName(string domain, int NameOperator)
        {  // contains=0;equals to=1;not equals to=2;begins with=3;ends with=4

            if (NameOperator.Equals(0))
            {
                // String.Contains compares ordinally and is case-sensitive, so "Mail" does not
                // match "gmail.com".
                DomainFilter = EmailList.GroupBy(xx => xx.Domain)
                                        .Select(g => new { g, count = g.Count() })
                                        .Where(a => a.g.Key.Contains(domain))
                                        .Select(a => new EmailDomainStats(true, a.g.Key, a.count))
                                        .OrderByDescending(x => x.Count).ToList();
            }
            else if (NameOperator.Equals(1))
            {
                // String.Equals is ordinal and case-sensitive, so at most one group, the exact
                // domain, can pass.
                DomainFilter = EmailList.GroupBy(xx => xx.Domain)
                                        .Select(g => new { g, count = g.Count() })
                                        .Where(a => a.g.Key.Equals(domain))
                                        .Select(a => new EmailDomainStats(true, a.g.Key, a.count))
                                        .OrderByDescending(x => x.Count).ToList();
            }
            else if (NameOperator.Equals(2))
            {
                // Keeps every domain except an exact, case-sensitive match of the text.
                DomainFilter = EmailList.GroupBy(xx => xx.Domain)
                                        .Select(g => new { g, count = g.Count() })
                                        .Where(a => !a.g.Key.Equals(domain))
                                        .Select(a => new EmailDomainStats(true, a.g.Key, a.count))
                                        .OrderByDescending(x => x.Count).ToList();
            }
            else if (NameOperator.Equals(3))
            {
                // StartsWith and EndsWith with a single string argument compare by the current
                // culture and are case-sensitive.
                DomainFilter = EmailList.GroupBy(xx => xx.Domain)
                                        .Select(g => new { g, count = g.Count() })
                                        .Where(a => a.g.Key.StartsWith(domain))
                                        .Select(a => new EmailDomainStats(true, a.g.Key, a.count))
                                        .OrderByDescending(x => x.Count).ToList();
            }
            else if (NameOperator.Equals(4))
            {
                DomainFilter = EmailList.GroupBy(xx => xx.Domain)
                                        .Select(g => new { g, count = g.Count() })
                                        .Where(a => a.g.Key.EndsWith(domain))
                                        .Select(a => new EmailDomainStats(true, a.g.Key, a.count))
                                        .OrderByDescending(x => x.Count).ToList();
            }

            // Same rebinding as the count path: a new view for the new list and the match count in
            // the header.
            lstFilter.ItemsSource = DomainFilter;
            lstView = CollectionViewSource.GetDefaultView(DomainFilter);
            lstView.Refresh();
            grpFilter.Header = "Filter List : Found " + DomainFilter.Count;
        }

        /// <summary>
        /// Reads the visible inputs and runs one domain filter; index 0 of cmbFilter means count,
        /// any other index means name. An empty or non-integer count box, or a number beyond the
        /// int range, counts as 0.
        /// </summary>
        private void btnCompileFilter_Click(object sender, RoutedEventArgs e)
        {

            if (cmbFilter.SelectedIndex.Equals(0)) // count
            {
                int.TryParse(txtValue1.Text, out int value1);
                int.TryParse(txtValue2.Text, out int value2);
                // Only Between (index 6) reads the second box; every other count operator passes 0
                // for CountTo, which FilterDomainCount ignores.
                if (!cmbCount.SelectedIndex.Equals(6))
                {
                    FilterDomainCount(value1, cmbCount.SelectedIndex,0);

                }
                else
                {
                    FilterDomainCount(value1, cmbCount.SelectedIndex, value2);
                }

            }
            else
            {
                // The name path passes the raw text untrimmed, so leading or trailing spaces take
                // part in the match.
                FilterDomainName(txtName.Text, cmbName.SelectedIndex);
            }
        }

        /// <summary>
        /// Shows the "To" box only for Between and seeds it with the range 2 to 25. Choosing
        /// Between overwrites whatever was typed in the first box.
        /// </summary>
        private void cmbCount_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            // During InitializeComponent the XAML SelectedIndex raises this handler before
            // txtValue2 is created further down, so the null test stops the handler from running
            // then.
            if (txtValue2 == null) return;

            if (cmbCount.SelectedIndex.Equals(6))
            {
                txtValue1.Text = "2";
                txtValue2.Text = "25";
                txtValue2.Visibility = System.Windows.Visibility.Visible;
                lblTo.Visibility = System.Windows.Visibility.Visible;
            }
            else
            {
                // Hidden keeps the layout space, so the other controls do not shift when the range
                // box disappears.
                txtValue2.Visibility = System.Windows.Visibility.Hidden;
                lblTo.Visibility = System.Windows.Visibility.Hidden;
            }
        }

        /// <summary>
        /// Switches between the count inputs and the name inputs; index 0 shows the operator combo
        /// and value box, index 1 shows the name box and the name-operator combo.
        /// </summary>
        private void cmbFilter_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            // Same creation-order guard as cmbCount_SelectionChanged; txtValue2 is the last of the
            // controls this handler touches to be created.
            if (txtValue2 == null) return;

            if (cmbFilter.SelectedIndex.Equals(0)) // count
            {
                txtName.Visibility = System.Windows.Visibility.Hidden;
                cmbName.Visibility = System.Windows.Visibility.Hidden;
                txtValue1.Visibility = System.Windows.Visibility.Visible;
                cmbCount.Visibility = System.Windows.Visibility.Visible;

                // Returning to count mode only restores the range box when Between is still
                // selected; otherwise the range box stays as it was.
                if (cmbCount.SelectedIndex.Equals(6))
                {
                    txtValue2.Visibility = System.Windows.Visibility.Visible;
                    lblTo.Visibility = System.Windows.Visibility.Visible;
                }
            }
            else if (cmbFilter.SelectedIndex.Equals(1)) // name
            {
                // Name mode hides every count input, including the range box and its label.
                txtName.Visibility = System.Windows.Visibility.Visible;
                cmbName.Visibility = System.Windows.Visibility.Visible;
                cmbCount.Visibility = System.Windows.Visibility.Hidden;
                txtValue2.Visibility = System.Windows.Visibility.Hidden;
                txtValue1.Visibility = System.Windows.Visibility.Hidden;
                lblTo.Visibility = System.Windows.Visibility.Hidden;
            }

        }



        /// <summary>
        /// Setting DialogResult closes a dialog opened with ShowDialog. The saved domain settings
        /// go back to the XAML defaults: count mode, operator index 7 and value "25", so the next
        /// opening replays that filter.
        /// </summary>
        private void btnClearFilter_Click(object sender, RoutedEventArgs e)
        {


            // Marks the filter as no longer applied, but DomainFilter itself keeps its current
            // list.
            DialogResult = true;
            MainWindow.FilterApplied = false;
            AppsVariables.filterDomain = false;
            AppsVariables.defFilter = 0;
            // Index 7 is the same default the XAML gives cmbCount, so a cleared dialog opens as if
            // it were new.
            AppsVariables.defCount = 7;

            AppsVariables.defName = 0;
            AppsVariables.strName = "";
            AppsVariables.strValue1 = "25";
            AppsVariables.strValue2 = "";
        }

        #endregion

        #region user

        /// <summary>
        /// Static counterpart of DomainFilter for the user tab; ApplyFilterUser hands the same
        /// reference to MainWindow.EmailUserFilter.
        /// </summary>
        public static List<EmailUserStats> UserFilter { get; set; }

        /// <summary>
        /// Rebuilds and rebinds UserFilter and writes the ticked count into the Select All User
        /// caption. As in FireChecked, the final order is by Count descending, with ticked users
        /// first among equal counts because the sort is stable.
        /// </summary>
        private void FireCheckedUser()
        {
            UserFilter = UserFilter.OrderByDescending(a => a.Checked).OrderByDescending(c => c.Count).ToList();
            lstFilterUser.ItemsSource = UserFilter;

            ChkAllUser.Content = "Select All User [ Selected : " + UserFilter.Where(X => X.Checked).ToList().Count + " ]";
        }

        /// <summary>
        /// Mirrors FilterDomainName but groups by User; users that occur once are kept. Contains
        /// and Equals compare ordinally, StartsWith and EndsWith by culture, and all of them are
        /// case-sensitive. An empty text matches every user except under Equals.
        /// </summary>
        private void FilterUserName(string user, int NameOperator)
        {  // contains=0;equals to=1;not equals to=2;begins with=3;ends with=4

            if (NameOperator.Equals(0))
            {
                // Every row starts ticked.
                UserFilter = EmailList.GroupBy(xx => xx.User)
                                        .Select(g => new { g, count = g.Count() })
                                        .Where(a => a.g.Key.Contains(user))
                                        .Select(a => new EmailUserStats(true, a.g.Key, a.count))
                                        .OrderByDescending(x => x.Count).ToList();
            }
            else if (NameOperator.Equals(1))
            {
                UserFilter = EmailList.GroupBy(xx => xx.User)
                                        .Select(g => new { g, count = g.Count() })
                                        .Where(a => a.g.Key.Equals(user))
                                        .Select(a => new EmailUserStats(true, a.g.Key, a.count))
                                        .OrderByDescending(x => x.Count).ToList();
            }
            else if (NameOperator.Equals(2))
            {
                UserFilter = EmailList.GroupBy(xx => xx.User)
                                        .Select(g => new { g, count = g.Count() })
                                        .Where(a => !a.g.Key.Equals(user))
                                        .Select(a => new EmailUserStats(true, a.g.Key, a.count))
                                        .OrderByDescending(x => x.Count).ToList();
            }
            else if (NameOperator.Equals(3))
            {
                UserFilter = EmailList.GroupBy(xx => xx.User)
                                        .Select(g => new { g, count = g.Count() })
                                        .Where(a => a.g.Key.StartsWith(user))
                                        .Select(a => new EmailUserStats(true, a.g.Key, a.count))
                                        .OrderByDescending(x => x.Count).ToList();
            }
            else if (NameOperator.Equals(4))
            {
                UserFilter = EmailList.GroupBy(xx => xx.User)
                                        .Select(g => new { g, count = g.Count() })
                                        .Where(a => a.g.Key.EndsWith(user))
                                        .Select(a => new EmailUserStats(true, a.g.Key, a.count))
                                        .OrderByDescending(x => x.Count).ToList();
            }

            // A new view is taken for the new list; the header on the user tab's filter group
            // shows the number of users kept.
            lstFilterUser.ItemsSource = UserFilter;
            lstViewUser = CollectionViewSource.GetDefaultView(UserFilter);
            lstViewUser.Refresh();
            grpFilterUser.Header = "Filter List : Found " + UserFilter.Count;

        }

        /// <summary>
        /// Mirrors FilterDomainCount for users. Users seen only once are excluded, operator indexes
        /// follow cmbCountUser, Top and Bottom use Take, Between is inclusive at both ends, and an
        /// index with no branch leaves UserFilter unchanged.
        /// </summary>
        private void FilterUserCount(int Count, int CountOperator, int CountTo)
        {

            // Each group's key is the User value and its count the number of addresses with that
            // user; for example, three addresses with the same user part on different domains form
            // one group of 3.
            var AllData = EmailList.GroupBy(xx => xx.User)
                                          .Select(g => new { g, count = g.Count() })
                                          .Where(a => a.count > 1)
                                          .Select(a => new EmailUserStats(true, a.g.Key, a.count));


            // Index 7: the Count most frequent users. Index 8, below, gives the least frequent
            // ones in ascending order.
            if (CountOperator.Equals(7))
            {
                UserFilter = AllData.OrderByDescending(x => x.Count).Take(Count).ToList();
            }
            else if (CountOperator.Equals(8))
            {
                UserFilter = AllData.OrderBy(x => x.Count).Take(Count).ToList();
            }
            else if (CountOperator.Equals(0))
            {

                UserFilter = AllData.OrderByDescending(x => x.Count).Where(x => x.Count.Equals(Count)).ToList();
            }
            else if (CountOperator.Equals(1))
            {
                UserFilter = AllData.OrderByDescending(x => x.Count).Where(x => !x.Count.Equals(Count)).ToList();
            }
            else if (CountOperator.Equals(2))
            {
                UserFilter = AllData.OrderByDescending(x => x.Count).Where(x => x.Count > Count).ToList();
            }
            else if (CountOperator.Equals(3))
            {
                UserFilter = AllData.OrderByDescending(x => x.Count).Where(x => x.Count < Count).ToList();
            }
            else if (CountOperator.Equals(4))
            {
                UserFilter = AllData.OrderByDescending(x => x.Count).Where(x => x.Count >= Count).ToList();
            }
            else if (CountOperator.Equals(5))
            {
                UserFilter = AllData.OrderByDescending(x => x.Count).Where(x => x.Count <= Count).ToList();
            }
            else if (CountOperator.Equals(6))
            {
                // With Count 2 and CountTo 25, users seen 2 to 25 times are kept, both ends
                // included.
                UserFilter = AllData.OrderByDescending(x => x.Count).Where(x => x.Count >= Count && x.Count<=CountTo).ToList();
            }
            

            // Refreshes the user list, view and header the same way the domain path does.
            lstFilterUser.ItemsSource = UserFilter;
            lstViewUser = CollectionViewSource.GetDefaultView(UserFilter);
            lstViewUser.Refresh();
            grpFilterUser.Header = "Filter List : Found " + UserFilter.Count;
        }


        /// <summary>
        /// Runs the user filter from the visible inputs; it is also raised from Window_Loaded to
        /// replay the saved settings. Empty or non-integer count text counts as 0.
        /// </summary>
        private void btnCompileFilterUser_Click(object sender, RoutedEventArgs e)
        {

            if (cmbFilterUser.SelectedIndex.Equals(0)) // count
            {
                int.TryParse(txtValueUser1.Text, out int value1);
                int.TryParse(txtValueUser2.Text, out int value2);
                // Only Between reads the second box; the other operators pass 0, which
                // FilterUserCount ignores.
                if (!cmbCountUser.SelectedIndex.Equals(6)) // count
                {
                    FilterUserCount(value1, cmbCountUser.SelectedIndex, 0);

                }
                else
                {
                    FilterUserCount(value1, cmbCountUser.SelectedIndex, value2);
                }
            }
            else if (cmbFilterUser.SelectedIndex.Equals(1)) //name
            {
                // A cmbFilterUser index other than 0 or 1 runs no filter and leaves UserFilter as
                // it is.
                FilterUserName(txtNameUser.Text, cmbNameUser.SelectedIndex);
            }
        }



        /// <summary>
        /// Same switching as cmbFilter_SelectionChanged, applied to the user tab's controls.
        /// </summary>
        private void cmbFilterUser_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            // Guards against the call made during InitializeComponent, before txtValueUser2
            // exists.
            if (txtValueUser2 == null) return;

            if (cmbFilterUser.SelectedIndex.Equals(0)) // count
            {
                txtNameUser.Visibility = System.Windows.Visibility.Hidden;
                cmbNameUser.Visibility = System.Windows.Visibility.Hidden;
                txtValueUser1.Visibility = System.Windows.Visibility.Visible;
                cmbCountUser.Visibility = System.Windows.Visibility.Visible;

                if (cmbCountUser.SelectedIndex.Equals(6))
                {
                    txtValueUser2.Visibility = System.Windows.Visibility.Visible;
                    lblToUser.Visibility = System.Windows.Visibility.Visible;
                }
            }
            else if (cmbFilterUser.SelectedIndex.Equals(1)) // name
            {
                txtNameUser.Visibility = System.Windows.Visibility.Visible;
                cmbNameUser.Visibility = System.Windows.Visibility.Visible;
                cmbCountUser.Visibility = System.Windows.Visibility.Hidden;
                txtValueUser2.Visibility = System.Windows.Visibility.Hidden;
                txtValueUser1.Visibility = System.Windows.Visibility.Hidden;
                lblToUser.Visibility = System.Windows.Visibility.Hidden;
            }

        }

        /// <summary>
        /// For Between, shows the range box and seeds 2 to 25, overwriting the first value; other
        /// operators hide the range box and label.
        /// </summary>
        private void cmbCountUser_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            // Same creation-order guard as the other combo handlers.
            if (txtValueUser2 == null) return;

            if (cmbCountUser.SelectedIndex.Equals(6))
            {
                txtValueUser1.Text = "2";
                txtValueUser2.Text = "25";
                txtValueUser2.Visibility = System.Windows.Visibility.Visible;
                lblToUser.Visibility = System.Windows.Visibility.Visible;
            }
            else
            {
                txtValueUser2.Visibility = System.Windows.Visibility.Hidden;
                lblToUser.Visibility = System.Windows.Visibility.Hidden;
            }
        }

        /// <summary>
        /// View over UserFilter, taken again whenever UserFilter is replaced by a new list.
        /// </summary>
        private ICollectionView lstViewUser;


        /// <summary>
        /// Ticks Select All User when at least one user is ticked, unticks it when none is, then
        /// re-sorts through FireCheckedUser.
        /// </summary>
        private void lstCheckBoxesUser_Click(object sender, RoutedEventArgs e)
        {
            var counter = 0;
            // The loop breaks at the first ticked user, so counter only records whether any user
            // is ticked.
            foreach (var d in UserFilter)
            {
                if (d.Checked)
                {
                    counter = counter + 1;
                    ChkAllUser.IsChecked = true;
                    break;
                }
            }
            if (counter == 0)
            {
                ChkAllUser.IsChecked = false;
            }
            FireCheckedUser();
        }

        /// <summary>
        /// Copies the Select All User state onto every user, re-sorts, and refreshes a view over
        /// the new UserFilter list.
        /// </summary>
        private void ChkAllUser_Click(object sender, RoutedEventArgs e)
        {
            // Assumes a two-state checkbox, so the nullable IsChecked is always true or false
            // here.
            var isItemSelected = (bool)(sender as CheckBox).IsChecked;
            foreach (EmailUserStats d in UserFilter)
            {
                d.Checked = isItemSelected;
            }

            FireCheckedUser();

            lstView = CollectionViewSource.GetDefaultView(UserFilter);
            lstView.Refresh();
        }

        /// <summary>
        /// Closes without a DialogResult, leaving AppsVariables and MainWindow untouched.
        /// </summary>
        private void ExitBtnUser_Click(object sender, RoutedEventArgs e)
        {
            Close();
        }

        /// <summary>
        /// Closes a dialog opened with ShowDialog through DialogResult, marks no filter as applied
        /// and switches the user filter flag off. It resets the user tab's saved values to their
        /// defaults.
        /// </summary>
        private void btnClearFilterUser_Click(object sender, RoutedEventArgs e)
        {


            DialogResult = true;
            MainWindow.FilterApplied = false;
            AppsVariables.filterUser = false;
            AppsVariables.defFilterUser = 0;
            AppsVariables.defCountUser = 7;

            AppsVariables.defNameUser = 0;
            AppsVariables.strNameUser = "";
            AppsVariables.strValueUser1 = "25";
            AppsVariables.strValueUser2 = "";
        }

        private void btnApplyFilterUser_Click(object sender, RoutedEventArgs e)
        {
            ApplyFilterUser();
        }


        /// <summary>
        /// Publishes the user result and its settings and marks the user filter as the only active
        /// one of the three flags. The saved settings are replayed by Window_Loaded on the next
        /// opening.
        /// </summary>
        private void ApplyFilterUser()
        {
            DialogResult = true;
            // MainWindow receives the same list, so unticked users are still in it with Checked
            // false.
            MainWindow.EmailUserFilter = UserFilter;
            MainWindow.FilterApplied = true;

            // Kept apart from the domain settings so each tab restores its own choices.
            AppsVariables.defFilterUser = cmbFilterUser.SelectedIndex;
            AppsVariables.defCountUser = cmbCountUser.SelectedIndex;
            AppsVariables.defNameUser = cmbNameUser.SelectedIndex;
            AppsVariables.strNameUser = txtNameUser.Text;
            AppsVariables.strValueUser1 = txtValueUser1.Text;
            AppsVariables.strValueUser2 = txtValueUser2.Text;
            AppsVariables.filterUser = true;
            AppsVariables.filterDomain = false;
            AppsVariables.filterContent = false;
            // Counts user applies the same way ApplyFilter counts domain applies.
            MainWindow.FilterCount++;
            this.Close();
        }



        #endregion user

        private void tabControl_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {

        }

        /// <summary>
        /// Validates the length inputs, fills MainWindow.EmailNumberFilter with one condition or
        /// two joined by AND or OR, then saves the settings and closes. A validation failure shows
        /// a message under the offending box, focuses that box and returns before any filtering or
        /// closing.
        /// </summary>
        private void btnApplyFilterContent_Click(object sender, RoutedEventArgs e)
        {

            // Indexes 7 and 8 compare address length, so the first value must be a number; other
            // indexes take any text, including an empty one.
            if (cmbFilterContent.SelectedIndex.Equals(7) || cmbFilterContent.SelectedIndex.Equals(8))
            {
                if (txtValueContent1.Text.Equals(""))
                {
                    lblErrorFilter1.Text = "Please enter number of digit.";
                    lblErrorFilter1.Visibility = System.Windows.Visibility.Visible;
                    FocusManager.SetFocusedElement(this, txtValueContent1);
                    return;
                }
                else
                {
                    // IsNumeric needs at least one digit, so text such as "abc" stops here with a
                    // message.
                    if (!IsNumeric(txtValueContent1.Text))
                    {
                        lblErrorFilter1.Text = "Please enter length in numeric.";
                        lblErrorFilter1.Visibility = System.Windows.Visibility.Visible;
                        FocusManager.SetFocusedElement(this, txtValueContent1);
                        return;
                    }
                }
            }


            // An empty second value means a single condition; whatever the second combo and the
            // AND or OR choice hold is then ignored.
            if (txtValueContent2.Text.Equals(""))
            {
                FilterOne(txtValueContent1.Text, cmbFilterContent.SelectedIndex);
            }
            else
            {
                // The second value is a length only for indexes 7 and 8; it is checked for numbers
                // before it is used, and the first error label is hidden so only the current error
                // shows.
                if (cmbFilterContent2.SelectedIndex.Equals(7) || cmbFilterContent2.SelectedIndex.Equals(8))
                {
                    if (txtValueContent2.Text.Equals(""))
                    {
                        lblErrorFilter2.Text = "Please enter number of digit.";
                        lblErrorFilter2.Visibility = System.Windows.Visibility.Visible;
                        lblErrorFilter1.Visibility = System.Windows.Visibility.Hidden;
                        FocusManager.SetFocusedElement(this, txtValueContent2);
                        return;
                    }
                    else
                    {
                        if (!IsNumeric(txtValueContent2.Text))
                        {
                            lblErrorFilter2.Text = "Please enter length in numeric.";
                            lblErrorFilter2.Visibility = System.Windows.Visibility.Visible;
                            lblErrorFilter1.Visibility = System.Windows.Visibility.Hidden;
                            FocusManager.SetFocusedElement(this, txtValueContent2);
                            return;
                        }
                    }
                }

                // OR is used only when its radio is checked; otherwise, including when neither
                // radio is checked, the conditions are combined with AND.
                if (OptOR.IsChecked == true)
                {
                    FilterNumberBothOr(txtValueContent1.Text, cmbFilterContent.SelectedIndex, cmbFilterContent2.SelectedIndex, txtValueContent2.Text);
                }
                else
                {
                    FilterNumberBothAnd(txtValueContent1.Text, cmbFilterContent.SelectedIndex, cmbFilterContent2.SelectedIndex, txtValueContent2.Text);
                }
            }
            // Reached on every path that passed validation, so the saved settings always describe
            // the filter just built.
            ApplyFilterContent();
        }

        /// <summary>
        /// Saves the content settings for the next opening and marks the content filter as the only
        /// active one; the result itself is already in MainWindow.EmailNumberFilter.
        /// </summary>
        private void ApplyFilterContent()
        {
            // Setting DialogResult closes a dialog opened with ShowDialog; the Close call below
            // follows it.
            DialogResult = true;
            MainWindow.FilterApplied = true;
            AppsVariables.defFilterNumber1 = cmbFilterContent.SelectedIndex;
            AppsVariables.defFilterNumber2 = cmbFilterContent2.SelectedIndex;
            // The cast needs OptAND.IsChecked to hold a value; radio buttons are two-state, so it
            // is true or false.
            AppsVariables.defFilterOperatorAnd = (bool)OptAND.IsChecked;
            AppsVariables.strValueNumber1 = txtValueContent1.Text;
            AppsVariables.strValueNumber2 = txtValueContent2.Text;
            AppsVariables.filterContent = true;
            AppsVariables.filterUser = false;
            AppsVariables.filterDomain = false;
            Close();
        }

        /// <summary>
        /// Tests that the whole string is a whole number for a length; "12" passes, while "", "1.5"
        /// and "1x5" fail.
        /// </summary>
        private bool IsNumeric(string value)
        {
            Regex myRegex = new Regex("^[0-9]+$");
            return myRegex.IsMatch(value);
        }

        /// <summary>
        /// Replaces the contents of MainWindow.EmailNumberFilter with every address in
        /// MainWindow.EmailList that passes one condition; the indexes follow the cmbFilterContent
        /// items. Text tests are case-sensitive, and an index above 8 leaves the list empty.
        /// </summary>
        private void FilterOne(string domain, int NameOperator)
        {
            // Cleared first so the list holds only this run's matches, never the results of an
            // earlier apply.
            MainWindow.EmailNumberFilter.Clear();
            if (NameOperator.Equals(0))
            {
                //contains
                MainWindow.EmailNumberFilter.AddRange(MainWindow.EmailList.Where(E => E.EmailId.Contains(domain)));
            }
            else if (NameOperator.Equals(1))
            {
                //not contains
                MainWindow.EmailNumberFilter.AddRange(MainWindow.EmailList.Where(E => !E.EmailId.Contains(domain)));
            }
            else if (NameOperator.Equals(2))
            {
                //equals to
                MainWindow.EmailNumberFilter.AddRange(MainWindow.EmailList.Where(E => E.EmailId.Equals(domain)));
            }
            else if (NameOperator.Equals(3))
            {
                //not equals to
                MainWindow.EmailNumberFilter.AddRange(MainWindow.EmailList.Where(E => !E.EmailId.Equals(domain)));
            }
            else if (NameOperator.Equals(4))
            {
                //begins with
                MainWindow.EmailNumberFilter.AddRange(MainWindow.EmailList.Where(E => E.EmailId.StartsWith(domain)));
            }
            else if (NameOperator.Equals(5))
            {
                //not begins with
                MainWindow.EmailNumberFilter.AddRange(MainWindow.EmailList.Where(E => !E.EmailId.StartsWith(domain)));
            }
            else if (NameOperator.Equals(6))
            {
                //ends with
                MainWindow.EmailNumberFilter.AddRange(MainWindow.EmailList.Where(E => E.EmailId.EndsWith(domain)));
            }
            else if (NameOperator.Equals(7))
            {

                // A length that Convert.ToInt32 cannot parse is caught and 10 is used instead;
                // with "12", only addresses exactly 12 characters long are kept.
                var len1 = 10;
                try
                {
                    len1 = Convert.ToInt32(domain);
                }
                catch { }
                MainWindow.EmailNumberFilter.AddRange(MainWindow.EmailList.Where(E => E.EmailId.Length.Equals(len1)));
            }
            else if (NameOperator.Equals(8))
            {

                // Index 8 keeps every address whose length differs from the parsed value, or from
                // 10 when parsing fails.
                var len1 = 10;
                try
                {
                    len1 = Convert.ToInt32(domain);
                }
                catch { }
                MainWindow.EmailNumberFilter.AddRange(MainWindow.EmailList.Where(E => !E.EmailId.Length.Equals(len1)));
            }
        }


        /// <summary>
        /// Combines two conditions with AND and picks the helper by the second operator. The bool
        /// passed says which result the second test must give: index 0 passes true, so the address
        /// must contain the second text, while index 1 passes false, so it must not.
        /// </summary>
        private void FilterNumberBothAnd(string domain, int NameOperator, int NameOperator2, string domain2)
        {
            // Cleared here because the helpers only append; each run starts from an empty list.
            MainWindow.EmailNumberFilter.Clear();
            if (NameOperator2.Equals(0))
            {
                FilterBothAndContains(domain, NameOperator, domain2, true);
            }
            else if (NameOperator2.Equals(1))
            {
                FilterBothAndContains(domain, NameOperator, domain2, false);
            }
            else if (NameOperator2.Equals(2))
            {
                FilterBothAndEqualsTo(domain, NameOperator, domain2, true);
            }
            else if (NameOperator2.Equals(3))
            {
                FilterBothAndEqualsTo(domain, NameOperator, domain2, false);
            }
            else if (NameOperator2.Equals(4))
            {
                FilterBothAndBeginWith(domain, NameOperator, domain2, true);
            }
            else if (NameOperator2.Equals(5))
            {
                FilterBothAndBeginWith(domain, NameOperator, domain2, false);
            }
            else if (NameOperator2.Equals(6))
            {
                // Index 6 is ends-with with true; the list has no negated form of ends-with, so no
                // call passes false for it.
                FilterBothAndEndWith(domain, NameOperator, domain2, true);
            }
            else if (NameOperator2.Equals(7))
            {
                // Index 7 keeps addresses whose length equals the second value and index 8 those
                // whose length differs, through the same true or false flag.
                FilterBothAndNumberLength(domain, NameOperator, domain2, true);
            }
            else if (NameOperator2.Equals(8))
            {
                FilterBothAndNumberLength(domain, NameOperator, domain2, false);
            }
        }

        /// <summary>
        /// Appends the addresses where the first condition holds and EmailId.Contains(domain2)
        /// equals not. The first condition comes from NameOperator in the order of the combo
        /// items, as in FilterOne.
        /// </summary>
        private void FilterBothAndContains(string domain, int NameOperator, string domain2, bool not)
        {

            // Because == binds tighter than &&, the test reads Contains(domain) &&
            // (Contains(domain2) == not). With domain "a", domain2 "b" and not false, "ax" passes
            // and "ab" does not.
            if (NameOperator.Equals(0))
            {
                //contains
                MainWindow.EmailNumberFilter.AddRange(MainWindow.EmailList.Where(E => E.EmailId.Contains(domain) && E.EmailId.Contains(domain2) == not));
            }
            else if (NameOperator.Equals(2))
            {
                //equals to
                MainWindow.EmailNumberFilter.AddRange(MainWindow.EmailList.Where(E => E.EmailId.Equals(domain) && E.EmailId.Contains(domain2) == not));
            }
            else if (NameOperator.Equals(3))
            {
                //not equals to
                MainWindow.EmailNumberFilter.AddRange(MainWindow.EmailList.Where(E => !E.EmailId.Equals(domain) && E.EmailId.Contains(domain2) == not));
            }
            else if (NameOperator.Equals(4))
            {
                //begins with
                MainWindow.EmailNumberFilter.AddRange(MainWindow.EmailList.Where(E => E.EmailId.StartsWith(domain) && E.EmailId.Contains(domain2) == not));
            }
            else if (NameOperator.Equals(6))
            {
                //ends with
                MainWindow.EmailNumberFilter.AddRange(MainWindow.EmailList.Where(E => E.EmailId.EndsWith(domain) && E.EmailId.Contains(domain2) == not));
            }
            else if (NameOperator.Equals(1))
            {
                //not contains
                MainWindow.EmailNumberFilter.AddRange(MainWindow.EmailList.Where(E => !E.EmailId.Contains(domain) && E.EmailId.Contains(domain2) == not));
            }
            else if (NameOperator.Equals(5))
            {
                //not begins with
                MainWindow.EmailNumberFilter.AddRange(MainWindow.EmailList.Where(E => !E.EmailId.StartsWith(domain) && E.EmailId.Contains(domain2) == not));
            }
            else if (NameOperator.Equals(7))
            {

                // A length that cannot be parsed falls back to 10, the same rule FilterOne uses.
                var len1 = 10;
                try
                {
                    len1 = Convert.ToInt32(domain);
                }
                catch { }
                // With len1 12, domain2 "x" and not true, only addresses 12 characters long that
                // contain "x" are kept.
                MainWindow.EmailNumberFilter.AddRange(MainWindow.EmailList.Where(E => E.EmailId.Length.Equals(len1) && E.EmailId.Contains(domain2) == not));
            }
            else if (NameOperator.Equals(8))
            {

                var len1 = 10;
                try
                {
                    len1 = Convert.ToInt32(domain);
                }
                catch { }
                MainWindow.EmailNumberFilter.AddRange(MainWindow.EmailList.Where(E => !E.EmailId.Length.Equals(len1) && E.EmailId.Contains(domain2) == not));
            }

        }

        /// <summary>
        /// Same first-condition branches as FilterBothAndContains, with the second test
        /// EmailId.Equals(domain2) == not, an ordinal, case-sensitive comparison of the whole
        /// address.
        /// </summary>
        private void FilterBothAndEqualsTo(string domain, int NameOperator, string domain2, bool not)
        {

            // When not is true at most one distinct address value passes, the one equal to
            // domain2; when not is false, every address except that one may pass.
            if (NameOperator.Equals(0))
            {
                //contains
                MainWindow.EmailNumberFilter.AddRange(MainWindow.EmailList.Where(E => E.EmailId.Contains(domain) && E.EmailId.Equals(domain2) == not));
            }
            else if (NameOperator.Equals(2))
            {
                //equals to
                MainWindow.EmailNumberFilter.AddRange(MainWindow.EmailList.Where(E => E.EmailId.Equals(domain) && E.EmailId.Equals(domain2) == not));
            }
            else if (NameOperator.Equals(3))
            {
                //not equals to
                MainWindow.EmailNumberFilter.AddRange(MainWindow.EmailList.Where(E => !E.EmailId.Equals(domain) && E.EmailId.Equals(domain2) == not));
            }
            else if (NameOperator.Equals(4))
            {
                //begins with
                MainWindow.EmailNumberFilter.AddRange(MainWindow.EmailList.Where(E => E.EmailId.StartsWith(domain) && E.EmailId.Equals(domain2) == not));
            }
            else if (NameOperator.Equals(6))
            {
                //ends with
                MainWindow.EmailNumberFilter.AddRange(MainWindow.EmailList.Where(E => E.EmailId.EndsWith(domain) && E.EmailId.Equals(domain2) == not));
            }
            else if (NameOperator.Equals(1))
            {
                //not contains
                MainWindow.EmailNumberFilter.AddRange(MainWindow.EmailList.Where(E => !E.EmailId.Contains(domain) && E.EmailId.Equals(domain2) == not));
            }
            else if (NameOperator.Equals(5))
            {
                //not begins with
                MainWindow.EmailNumberFilter.AddRange(MainWindow.EmailList.Where(E => !E.EmailId.StartsWith(domain) && E.EmailId.Equals(domain2) == not));
            }
            else if (NameOperator.Equals(7))
            {

                var len1 = 10;
                try
                {
                    len1 = Convert.ToInt32(domain);
                }
                catch { }
                MainWindow.EmailNumberFilter.AddRange(MainWindow.EmailList.Where(E => E.EmailId.Length.Equals(len1) && E.EmailId.Equals(domain2) == not));
            }
            else if (NameOperator.Equals(8))
            {

                var len1 = 10;
                try
                {
                    len1 = Convert.ToInt32(domain);
                }
                catch { }
                MainWindow.EmailNumberFilter.AddRange(MainWindow.EmailList.Where(E => !E.EmailId.Length.Equals(len1) && E.EmailId.Equals(domain2) == not));
            }

        }


        /// <summary>
        /// Same first-condition branches, with the second test StartsWith(domain2) == not, a
        /// culture-sensitive, case-sensitive prefix test.
        /// </summary>
        private void FilterBothAndBeginWith(string domain, int NameOperator, string domain2, bool not)
        {

            // With domain "x", domain2 "ab" and not false, "zx" passes, while "abx" fails the
            // second test.
            if (NameOperator.Equals(0))
            {
                //contains
                MainWindow.EmailNumberFilter.AddRange(MainWindow.EmailList.Where(E => E.EmailId.Contains(domain) && E.EmailId.StartsWith(domain2) == not));
            }
            else if (NameOperator.Equals(2))
            {
                //equals to
                MainWindow.EmailNumberFilter.AddRange(MainWindow.EmailList.Where(E => E.EmailId.Equals(domain) && E.EmailId.StartsWith(domain2) == not));
            }
            else if (NameOperator.Equals(3))
            {
                //not equals to
                MainWindow.EmailNumberFilter.AddRange(MainWindow.EmailList.Where(E => !E.EmailId.Equals(domain) && E.EmailId.StartsWith(domain2) == not));
            }
            else if (NameOperator.Equals(4))
            {
                //begins with
                MainWindow.EmailNumberFilter.AddRange(MainWindow.EmailList.Where(E => E.EmailId.StartsWith(domain) && E.EmailId.StartsWith(domain2) == not));
            }
            else if (NameOperator.Equals(6))
            {
                //ends with
                MainWindow.EmailNumberFilter.AddRange(MainWindow.EmailList.Where(E => E.EmailId.EndsWith(domain) && E.EmailId.StartsWith(domain2) == not));
            }
            else if (NameOperator.Equals(1))
            {
                //not contains
                MainWindow.EmailNumberFilter.AddRange(MainWindow.EmailList.Where(E => !E.EmailId.Contains(domain) && E.EmailId.StartsWith(domain2) == not));
            }
            else if (NameOperator.Equals(5))
            {
                //not begins with
                MainWindow.EmailNumberFilter.AddRange(MainWindow.EmailList.Where(E => !E.EmailId.StartsWith(domain) && E.EmailId.StartsWith(domain2) == not));
            }
            else if (NameOperator.Equals(7))
            {

                var len1 = 10;
                try
                {
                    len1 = Convert.ToInt32(domain);
                }
                catch { }
                MainWindow.EmailNumberFilter.AddRange(MainWindow.EmailList.Where(E => E.EmailId.Length.Equals(len1) && E.EmailId.StartsWith(domain2) == not));
            }
            else if (NameOperator.Equals(8))
            {

                var len1 = 10;
                try
                {
                    len1 = Convert.ToInt32(domain);
                }
                catch { }
                MainWindow.EmailNumberFilter.AddRange(MainWindow.EmailList.Where(E => !E.EmailId.Length.Equals(len1) && E.EmailId.StartsWith(domain2) == not));
            }
        }

        /// <summary>
        /// Same first-condition branches, with the second test EndsWith(domain2) == not.
        /// </summary>
        private void FilterBothAndEndWith(string domain, int NameOperator, string domain2, bool not)
        {

            // With domain "a", domain2 ".org" and not true, only addresses containing "a" that end
            // in ".org" are kept.
            if (NameOperator.Equals(0))
            {
                //contains
                MainWindow.EmailNumberFilter.AddRange(MainWindow.EmailList.Where(E => E.EmailId.Contains(domain) && E.EmailId.EndsWith(domain2) == not));
            }
            else if (NameOperator.Equals(2))
            {
                //equals to
                MainWindow.EmailNumberFilter.AddRange(MainWindow.EmailList.Where(E => E.EmailId.Equals(domain) && E.EmailId.EndsWith(domain2) == not));
            }
            else if (NameOperator.Equals(3))
            {
                //not equals to
                MainWindow.EmailNumberFilter.AddRange(MainWindow.EmailList.Where(E => !E.EmailId.Equals(domain) && E.EmailId.EndsWith(domain2) == not));
            }
            else if (NameOperator.Equals(4))
            {
                //begins with
                MainWindow.EmailNumberFilter.AddRange(MainWindow.EmailList.Where(E => E.EmailId.StartsWith(domain) && E.EmailId.EndsWith(domain2) == not));
            }
            else if (NameOperator.Equals(6))
            {
                //ends with
                MainWindow.EmailNumberFilter.AddRange(MainWindow.EmailList.Where(E => E.EmailId.EndsWith(domain) && E.EmailId.EndsWith(domain2) == not));
            }
            else if (NameOperator.Equals(1))
            {
                //not contains
                MainWindow.EmailNumberFilter.AddRange(MainWindow.EmailList.Where(E => !E.EmailId.Contains(domain) && E.EmailId.EndsWith(domain2) == not));
            }
            else if (NameOperator.Equals(5))
            {
                //not begins with
                MainWindow.EmailNumberFilter.AddRange(MainWindow.EmailList.Where(E => !E.EmailId.StartsWith(domain) && E.EmailId.EndsWith(domain2) == not));
            }
            else if (NameOperator.Equals(7))
            {

                var len1 = 10;
                try
                {
                    len1 = Convert.ToInt32(domain);
                }
                catch { }
                MainWindow.EmailNumberFilter.AddRange(MainWindow.EmailList.Where(E => E.EmailId.Length.Equals(len1) && E.EmailId.EndsWith(domain2) == not));
            }
            else if (NameOperator.Equals(8))
            {

                var len1 = 10;
                try
                {
                    len1 = Convert.ToInt32(domain);
                }
                catch { }
                MainWindow.EmailNumberFilter.AddRange(MainWindow.EmailList.Where(E => !E.EmailId.Length.Equals(len1) && E.EmailId.EndsWith(domain2) == not));
            }
        }

        /// <summary>
        /// Here the second condition compares address length with the second value, parsed once
        /// before the branches because every branch uses it.
        /// </summary>
        private void FilterBothAndNumberLength(string domain, int NameOperator, string domain3, bool not)
        {
            // If the second value cannot be parsed, 10 is used as the length, as in the other
            // length tests.
            var domain2 = 10;
            try
            {
                domain2 = Convert.ToInt32(domain3);
            }
            catch { }
            // With domain "x", second value "12" and not true, addresses containing "x" that are
            // 12 characters long are kept; with not false, those of any other length are kept.
            if (NameOperator.Equals(0))
            {
                //contains
                MainWindow.EmailNumberFilter.AddRange(MainWindow.EmailList.Where(E => E.EmailId.Contains(domain) && E.EmailId.Length.Equals(domain2) == not));
            }
            else if (NameOperator.Equals(2))
            {
                //equals to
                MainWindow.EmailNumberFilter.AddRange(MainWindow.EmailList.Where(E => E.EmailId.Equals(domain) && E.EmailId.Length.Equals(domain2) == not));
            }
            else if (NameOperator.Equals(3))
            {
                //not equals to
                MainWindow.EmailNumberFilter.AddRange(MainWindow.EmailList.Where(E => !E.EmailId.Equals(domain) && E.EmailId.Length.Equals(domain2) == not));
            }
            else if (NameOperator.Equals(4))
            {
                //begins with
                MainWindow.EmailNumberFilter.AddRange(MainWindow.EmailList.Where(E => E.EmailId.StartsWith(domain) && E.EmailId.Length.Equals(domain2) == not));
            }
            else if (NameOperator.Equals(6))
            {
                //ends with
                MainWindow.EmailNumberFilter.AddRange(MainWindow.EmailList.Where(E => E.EmailId.EndsWith(domain) && E.EmailId.Length.Equals(domain2) == not));
            }
            else if (NameOperator.Equals(1))
            {
                //not contains
                MainWindow.EmailNumberFilter.AddRange(MainWindow.EmailList.Where(E => !E.EmailId.Contains(domain) && E.EmailId.Length.Equals(domain2) == not));
            }
            else if (NameOperator.Equals(5))
            {
                //not begins with
                MainWindow.EmailNumberFilter.AddRange(MainWindow.EmailList.Where(E => !E.EmailId.StartsWith(domain) && E.EmailId.Length.Equals(domain2) == not));
            }
            else if (NameOperator.Equals(7))
            {
                // The first value is parsed with the same fallback of 10.
                var len1 = 10;
                try
                {
                    len1 = Convert.ToInt32(domain);
                }
                catch { }
                // Both tests are on length: with both values 12 and not true, exactly the
                // 12-character addresses pass; with both 12 and not false, no address can pass,
                // because one length cannot both equal and differ from 12.
                MainWindow.EmailNumberFilter.AddRange(MainWindow.EmailList.Where(E => E.EmailId.Length.Equals(len1) && E.EmailId.Length.Equals(domain2) == not));
            }
            else if (NameOperator.Equals(8))
            {
                var len1 = 10;
                try
                {
                    len1 = Convert.ToInt32(domain);
                }
                catch { }
                MainWindow.EmailNumberFilter.AddRange(MainWindow.EmailList.Where(E => !E.EmailId.Length.Equals(len1) && E.EmailId.Length.Equals(domain2) == not));
            }
        }

        /// <summary>
        /// Same dispatch as FilterNumberBothAnd, but each helper joins the two conditions with OR,
        /// so an address passes when either one holds.
        /// </summary>
        private void FilterNumberBothOr(string domain, int NameOperator, int NameOperator2, string domain2)
        {
            // Cleared once here; the chosen helper then appends every match in a single pass, so
            // no address is added twice.
            MainWindow.EmailNumberFilter.Clear();
            // The bool again says which result the second test must give: true for the positive
            // forms at indexes 0, 2, 4, 6 and 7, and false for their negated forms.
            if (NameOperator2.Equals(0))
            {
                FilterBothOrContains(domain, NameOperator, domain2, true);
            }
            else if (NameOperator2.Equals(1))
            {
                FilterBothOrContains(domain, NameOperator, domain2, false);
            }
            else if (NameOperator2.Equals(2))
            {
                FilterBothOrEqualsTo(domain, NameOperator, domain2, true);
            }
            else if (NameOperator2.Equals(3))
            {
                FilterBothOrEqualsTo(domain, NameOperator, domain2, false);
            }
            else if (NameOperator2.Equals(4))
            {
                FilterBothOrBeginWith(domain, NameOperator, domain2, true);
            }
            else if (NameOperator2.Equals(5))
            {
                FilterBothOrBeginWith(domain, NameOperator, domain2, false);
            }
            else if (NameOperator2.Equals(6))
            {
                // Index 6 always passes true; there is no negated ends-with in this dispatch.
                FilterBothOrEndWith(domain, NameOperator, domain2, true);
            }
            else if (NameOperator2.Equals(7))
            {
                FilterBothOrNumberLength(domain, NameOperator, domain2, true);
            }
            else if (NameOperator2.Equals(8))
            {
                FilterBothOrNumberLength(domain, NameOperator, domain2, false);
            }
        }

        /// <summary>
        /// Appends addresses where the first condition holds or EmailId.Contains(domain2) equals
        /// not; == binds tighter than ||, so the flag applies only to the second test.
        /// </summary>
        private void FilterBothOrContains(string domain, int NameOperator, string domain2, bool not)
        {

            // With domain "a", domain2 "b" and not true, "ax", "bx" and "ab" pass, while "xy"
            // fails both tests.
            if (NameOperator.Equals(0))
            {
                //contains
                MainWindow.EmailNumberFilter.AddRange(MainWindow.EmailList.Where(E => E.EmailId.Contains(domain) || E.EmailId.Contains(domain2) == not));
            }
            else if (NameOperator.Equals(2))
            {
                //equals to
                MainWindow.EmailNumberFilter.AddRange(MainWindow.EmailList.Where(E => E.EmailId.Equals(domain) || E.EmailId.Contains(domain2) == not));
            }
            else if (NameOperator.Equals(3))
            {
                //not equals to
                MainWindow.EmailNumberFilter.AddRange(MainWindow.EmailList.Where(E => !E.EmailId.Equals(domain) || E.EmailId.Contains(domain2) == not));
            }
            else if (NameOperator.Equals(4))
            {
                //begins with
                MainWindow.EmailNumberFilter.AddRange(MainWindow.EmailList.Where(E => E.EmailId.StartsWith(domain) || E.EmailId.Contains(domain2) == not));
            }
            else if (NameOperator.Equals(6))
            {
                //ends with
                MainWindow.EmailNumberFilter.AddRange(MainWindow.EmailList.Where(E => E.EmailId.EndsWith(domain) || E.EmailId.Contains(domain2) == not));
            }
            else if (NameOperator.Equals(1))
            {
                //not contains
                MainWindow.EmailNumberFilter.AddRange(MainWindow.EmailList.Where(E => !E.EmailId.Contains(domain) || E.EmailId.Contains(domain2) == not));
            }
            else if (NameOperator.Equals(5))
            {
                //not begins with
                MainWindow.EmailNumberFilter.AddRange(MainWindow.EmailList.Where(E => !E.EmailId.StartsWith(domain) || E.EmailId.Contains(domain2) == not));
            }
            else if (NameOperator.Equals(7))
            {

                // Same length fallback of 10 when the first value cannot be parsed.
                var len1 = 10;
                try
                {
                    len1 = Convert.ToInt32(domain);
                }
                catch { }
                // With len1 12, domain2 "x" and not false, an address passes when it is 12
                // characters long or does not contain "x".
                MainWindow.EmailNumberFilter.AddRange(MainWindow.EmailList.Where(E => E.EmailId.Length.Equals(len1) || E.EmailId.Contains(domain2) == not));
            }
            else if (NameOperator.Equals(8))
            {

                var len1 = 10;
                try
                {
                    len1 = Convert.ToInt32(domain);
                }
                catch { }
                MainWindow.EmailNumberFilter.AddRange(MainWindow.EmailList.Where(E => !E.EmailId.Length.Equals(len1) || E.EmailId.Contains(domain2) == not));
            }
        }

        /// <summary>
        /// OR form of the equals-to second condition; EmailId.Equals(domain2) is ordinal and
        /// case-sensitive.
        /// </summary>
        private void FilterBothOrEqualsTo(string domain, int NameOperator, string domain2, bool not)
        {

            // With not false the second test passes for every address that differs from domain2,
            // so almost the whole list passes whatever the first condition is.
            if (NameOperator.Equals(0))
            {
                //contains
                MainWindow.EmailNumberFilter.AddRange(MainWindow.EmailList.Where(E => E.EmailId.Contains(domain) || E.EmailId.Equals(domain2) == not));
            }
            else if (NameOperator.Equals(2))
            {
                //equals to
                MainWindow.EmailNumberFilter.AddRange(MainWindow.EmailList.Where(E => E.EmailId.Equals(domain) || E.EmailId.Equals(domain2) == not));
            }
            else if (NameOperator.Equals(3))
            {
                //not equals to
                MainWindow.EmailNumberFilter.AddRange(MainWindow.EmailList.Where(E => !E.EmailId.Equals(domain) || E.EmailId.Equals(domain2) == not));
            }
            else if (NameOperator.Equals(4))
            {
                //begins with
                MainWindow.EmailNumberFilter.AddRange(MainWindow.EmailList.Where(E => E.EmailId.StartsWith(domain) || E.EmailId.Equals(domain2) == not));
            }
            else if (NameOperator.Equals(6))
            {
                //ends with
                MainWindow.EmailNumberFilter.AddRange(MainWindow.EmailList.Where(E => E.EmailId.EndsWith(domain) || E.EmailId.Equals(domain2) == not));
            }
            else if (NameOperator.Equals(1))
            {
                //not contains
                MainWindow.EmailNumberFilter.AddRange(MainWindow.EmailList.Where(E => !E.EmailId.Contains(domain) || E.EmailId.Equals(domain2) == not));
            }
            else if (NameOperator.Equals(5))
            {
                //not begins with
                MainWindow.EmailNumberFilter.AddRange(MainWindow.EmailList.Where(E => !E.EmailId.StartsWith(domain) || E.EmailId.Equals(domain2) == not));
            }
            else if (NameOperator.Equals(7))
            {
                var len1 = 10;
                try
                {
                    len1 = Convert.ToInt32(domain);
                }
                catch { }
                MainWindow.EmailNumberFilter.AddRange(MainWindow.EmailList.Where(E => E.EmailId.Length.Equals(len1) || E.EmailId.Equals(domain2) == not));
            }
            else if (NameOperator.Equals(8))
            {
                var len1 = 10;
                try
                {
                    len1 = Convert.ToInt32(domain);
                }
                catch { }
                MainWindow.EmailNumberFilter.AddRange(MainWindow.EmailList.Where(E => !E.EmailId.Length.Equals(len1) || E.EmailId.Equals(domain2) == not));
            }
        }

        /// <summary>
        /// OR form of the begins-with second condition, using culture-sensitive, case-sensitive
        /// StartsWith.
        /// </summary>
        private void FilterBothOrBeginWith(string domain, int NameOperator, string domain2, bool not)
        {

            // With domain "x", domain2 "ab" and not true, "abc" passes on the second test and "zx"
            // on the first.
            if (NameOperator.Equals(0))
            {
                //contains
                MainWindow.EmailNumberFilter.AddRange(MainWindow.EmailList.Where(E => E.EmailId.Contains(domain) || E.EmailId.StartsWith(domain2) == not));
            }
            else if (NameOperator.Equals(2))
            {
                //equals to
                MainWindow.EmailNumberFilter.AddRange(MainWindow.EmailList.Where(E => E.EmailId.Equals(domain) || E.EmailId.StartsWith(domain2) == not));
            }
            else if (NameOperator.Equals(3))
            {
                //not equals to
                MainWindow.EmailNumberFilter.AddRange(MainWindow.EmailList.Where(E => !E.EmailId.Equals(domain) || E.EmailId.StartsWith(domain2) == not));
            }
            else if (NameOperator.Equals(4))
            {
                //begins with
                MainWindow.EmailNumberFilter.AddRange(MainWindow.EmailList.Where(E => E.EmailId.StartsWith(domain) || E.EmailId.StartsWith(domain2) == not));
            }
            else if (NameOperator.Equals(6))
            {
                //ends with
                MainWindow.EmailNumberFilter.AddRange(MainWindow.EmailList.Where(E => E.EmailId.EndsWith(domain) || E.EmailId.StartsWith(domain2) == not));
            }
            else if (NameOperator.Equals(1))
            {
                //not contains
                MainWindow.EmailNumberFilter.AddRange(MainWindow.EmailList.Where(E => !E.EmailId.Contains(domain) || E.EmailId.StartsWith(domain2) == not));
            }
            else if (NameOperator.Equals(5))
            {
                //not begins with
                MainWindow.EmailNumberFilter.AddRange(MainWindow.EmailList.Where(E => !E.EmailId.StartsWith(domain) || E.EmailId.StartsWith(domain2) == not));
            }
            else if (NameOperator.Equals(7))
            {
                var len1 = 10;
                try
                {
                    len1 = Convert.ToInt32(domain);
                }
                catch { }
                MainWindow.EmailNumberFilter.AddRange(MainWindow.EmailList.Where(E => E.EmailId.Length.Equals(len1) || E.EmailId.StartsWith(domain2) == not));
            }
            else if (NameOperator.Equals(8))
            {
                var len1 = 10;
                try
                {
                    len1 = Convert.ToInt32(domain);
                }
                catch { }
                MainWindow.EmailNumberFilter.AddRange(MainWindow.EmailList.Where(E => !E.EmailId.Length.Equals(len1) || E.EmailId.StartsWith(domain2) == not));
            }
        }

        /// <summary>
        /// OR form of the ends-with second condition; the flag only ever arrives as true from
        /// FilterNumberBothOr.
        /// </summary>
        private void FilterBothOrEndWith(string domain, int NameOperator, string domain2, bool not)
        {

            // With domain "a", domain2 ".org" and not true, "a.com" and "z.org" both pass.
            if (NameOperator.Equals(0))
            {
                //contains
                MainWindow.EmailNumberFilter.AddRange(MainWindow.EmailList.Where(E => E.EmailId.Contains(domain) || E.EmailId.EndsWith(domain2) == not));
            }
            else if (NameOperator.Equals(2))
            {
                //equals to
                MainWindow.EmailNumberFilter.AddRange(MainWindow.EmailList.Where(E => E.EmailId.Equals(domain) || E.EmailId.EndsWith(domain2) == not));
            }
            else if (NameOperator.Equals(3))
            {
                //not equals to
                MainWindow.EmailNumberFilter.AddRange(MainWindow.EmailList.Where(E => !E.EmailId.Equals(domain) || E.EmailId.EndsWith(domain2) == not));
            }
            else if (NameOperator.Equals(4))
            {
                //begins with
                MainWindow.EmailNumberFilter.AddRange(MainWindow.EmailList.Where(E => E.EmailId.StartsWith(domain) || E.EmailId.EndsWith(domain2) == not));
            }
            else if (NameOperator.Equals(6))
            {
                //ends with
                MainWindow.EmailNumberFilter.AddRange(MainWindow.EmailList.Where(E => E.EmailId.EndsWith(domain) || E.EmailId.EndsWith(domain2) == not));
            }
            else if (NameOperator.Equals(1))
            {
                //not contains
                MainWindow.EmailNumberFilter.AddRange(MainWindow.EmailList.Where(E => !E.EmailId.Contains(domain) || E.EmailId.EndsWith(domain2) == not));
            }
            else if (NameOperator.Equals(5))
            {
                //not begins with
                MainWindow.EmailNumberFilter.AddRange(MainWindow.EmailList.Where(E => !E.EmailId.StartsWith(domain) || E.EmailId.EndsWith(domain2) == not));
            }
            else if (NameOperator.Equals(7))
            {
                var len1 = 10;
                try
                {
                    len1 = Convert.ToInt32(domain);
                }
                catch { }
                MainWindow.EmailNumberFilter.AddRange(MainWindow.EmailList.Where(E => E.EmailId.Length.Equals(len1) || E.EmailId.EndsWith(domain2) == not));
            }
            else if (NameOperator.Equals(8))
            {
                var len1 = 10;
                try
                {
                    len1 = Convert.ToInt32(domain);
                }
                catch { }
                MainWindow.EmailNumberFilter.AddRange(MainWindow.EmailList.Where(E => !E.EmailId.Length.Equals(len1) || E.EmailId.EndsWith(domain2) == not));
            }
        }

        /// <summary>
        /// OR form with a length as the second condition; the second value is parsed once, before
        /// the branches.
        /// </summary>
        private void FilterBothOrNumberLength(string domain, int NameOperator, string domain3, bool not)
        {
            // Falls back to 10 when the second value cannot be parsed.
            var domain2 = 10;
            try
            {
                domain2 = Convert.ToInt32(domain3);
            }
            catch { }
            // With domain "x", second value "12" and not true, addresses containing "x" pass at
            // any length, and 12-character addresses pass without it.
            if (NameOperator.Equals(0))
            {
                //contains
                MainWindow.EmailNumberFilter.AddRange(MainWindow.EmailList.Where(E => E.EmailId.Contains(domain) || E.EmailId.Length.Equals(domain2) == not));
            }
            else if (NameOperator.Equals(2))
            {
                //equals to
                MainWindow.EmailNumberFilter.AddRange(MainWindow.EmailList.Where(E => E.EmailId.Equals(domain) || E.EmailId.Length.Equals(domain2) == not));
            }
            else if (NameOperator.Equals(3))
            {
                //not equals to
                MainWindow.EmailNumberFilter.AddRange(MainWindow.EmailList.Where(E => !E.EmailId.Equals(domain) || E.EmailId.Length.Equals(domain2) == not));
            }
            else if (NameOperator.Equals(4))
            {
                //begins with
                MainWindow.EmailNumberFilter.AddRange(MainWindow.EmailList.Where(E => E.EmailId.StartsWith(domain) || E.EmailId.Length.Equals(domain2) == not));
            }
            else if (NameOperator.Equals(6))
            {
                //ends with
                MainWindow.EmailNumberFilter.AddRange(MainWindow.EmailList.Where(E => E.EmailId.EndsWith(domain) || E.EmailId.Length.Equals(domain2) == not));
            }
            else if (NameOperator.Equals(1))
            {
                //not contains
                MainWindow.EmailNumberFilter.AddRange(MainWindow.EmailList.Where(E => !E.EmailId.Contains(domain) || E.EmailId.Length.Equals(domain2) == not));
            }
            else if (NameOperator.Equals(5))
            {
                //not begins with
                MainWindow.EmailNumberFilter.AddRange(MainWindow.EmailList.Where(E => !E.EmailId.StartsWith(domain) || E.EmailId.Length.Equals(domain2) == not));
            }
            else if (NameOperator.Equals(7))
            {
                //equals length
                var len1 = 10;
                try
                {
                    len1 = Convert.ToInt32(domain);
                }
                catch { }
                // With first length 10, second length 12 and not true, addresses of 10 or 12
                // characters pass.
                MainWindow.EmailNumberFilter.AddRange(MainWindow.EmailList.Where(E => E.EmailId.Length.Equals(len1) || E.EmailId.Length.Equals(domain2) == not));
            }
            else if (NameOperator.Equals(8))
            {
                //not equals length
                var len1 = 10;
                try
                {
                    len1 = Convert.ToInt32(domain);
                }
                catch { }
                // With both lengths 12 and not false, every address passes: one that is 12 long
                // fails the first test but passes... no, fails both only if it is 12 long, so
                // every address of another length is kept and 12-character ones are dropped.
                MainWindow.EmailNumberFilter.AddRange(MainWindow.EmailList.Where(E => !E.EmailId.Length.Equals(len1) || E.EmailId.Length.Equals(domain2) == not));
            }
        }

        /// <summary>
        /// Closes a dialog opened with ShowDialog through DialogResult, marks no filter as applied
        /// and switches the content filter flag off. It resets the saved selections to index 0 and
        /// AND, but leaves the contents of MainWindow.EmailNumberFilter as they were.
        /// </summary>
        private void btnClearFilterContent_Click(object sender, RoutedEventArgs e)
        {
            DialogResult = true;
            MainWindow.FilterApplied = false;

            // Index 0 on both combos matches the XAML SelectedIndex, so the next opening starts
            // with the same selections as a new dialog.
            AppsVariables.defFilterNumber1 = 0;
            AppsVariables.defFilterNumber2 = 0;
            AppsVariables.defFilterOperatorAnd = true;
            AppsVariables.strValueNumber1 = "(";
            AppsVariables.strValueNumber2 = "";
            AppsVariables.filterContent = false;
        }
    }
}

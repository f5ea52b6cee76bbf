/*
 * Narrows the shared email list to entries whose EmailId meets one or two conditions, joined by
 * AND or OR, and writes the matches into MainWindow.EmailNumberFilter. Window_Loaded restores the
 * last saved choices from AppsVariables. btnApplyFilter_Click validates length values, calls
 * FilterOne when the second value box is empty and an AND or OR dispatcher otherwise, then
 * ApplyFilter saves the choices and closes with DialogResult true. Each dispatcher clears the
 * result list and picks a helper by the second operator index, and the helper picks a predicate by
 * the first index. Both combo boxes use the same index meanings, 0 to 8.
 */
namespace ObsaTra.Dialogs
{
    using System;
    using System.Collections.Generic;
    using System.Linq;
    using System.Windows;
    using System.Windows.Controls;
    using System.Windows.Input;
    using System.Windows.Media.Animation;
    using System.Data;
    using System.Xml.Serialization;

    using ObsaTra.Models;

    public partial class NumberFilterDialog : Window
    {
        /// <summary>
        /// Source list for every filter method in this dialog; all predicates test the entries held
        /// in this field.
        /// </summary>
        private List<EmailDetail> EmailList { get; set; }
        public static List<EmailDomainStats> DomainFilter { get; set; }

        public NumberFilterDialog()
        {
            InitializeComponent();
            // Read once here, so the filters run against the list as MainWindow.EmailList returned
            // it when the dialog was created.
            this.EmailList = MainWindow.EmailList;
            // Hooking the window's own left-button press lets the user drag the dialog from any
            // spot whose control doesn't mark the press handled.
            this.MouseLeftButtonDown += NumberFilter_MouseLeftButtonDown;
        }

        private void NumberFilter_MouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            // DragMove only works while the left button is held, which is the case here because it
            // runs from the left-button-down handler.
            DragMove();
        }

        /// <summary>
        /// Restores the dialog to the last applied state: the two operator indices, the AND/OR
        /// choice and both value texts come from the AppsVariables fields that ApplyFilter writes,
        /// so reopening shows the previous filter.
        /// </summary>
        private void Window_Loaded(object sender, RoutedEventArgs e)
        {
            // These are SelectedIndex values saved by ApplyFilter; after btnClearFilter_Click both
            // are back to index 0.
            cmbFilterContent.SelectedIndex = AppsVariables.defFilterNumber1;
            cmbFilterContent2.SelectedIndex = AppsVariables.defFilterNumber2;

            // Exactly one radio button ends up checked on either path, which ApplyFilter relies on
            // when it casts OptAND.IsChecked to bool.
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
            // Made visible when MainWindow.FilterApplied is true; this handler never sets it back
            // to hidden.
            if (MainWindow.FilterApplied)
            {
                btnClearFilterContent.Visibility = Visibility.Visible;
            }
        }

        /// <summary>
        /// Closes without setting DialogResult, so AppsVariables and MainWindow.EmailNumberFilter
        /// stay as they were and a ShowDialog caller gets false.
        /// </summary>
        void ExitBtn_Click(object sender, RoutedEventArgs e)
        {
            this.Close();
        }

        /// <summary>
        /// Validates, filters, then saves. Each validation failure shows its message, moves focus
        /// to the box at fault and returns before any filter runs, leaving the dialog open and the
        /// previous result list untouched.
        /// </summary>
        private void btnApplyFilter_Click(object sender, RoutedEventArgs e)
        {
            // Indices 7 and 8 are the length operators, so the first value must be a non-empty run
            // of digits. Other operators accept any text, including empty; an empty value with
            // Contains or Begin with keeps every entry, since Contains("") and StartsWith("")
            // return true.
            if (cmbFilterContent.SelectedIndex.Equals(7) || cmbFilterContent.SelectedIndex.Equals(8))
            {
                if (txtValueContent1.Text.Equals(""))
                {
                    lblErrorFilter1.Text = "Please enter number of digit.";
                    lblErrorFilter1.Visibility = Visibility.Visible;
                    FocusManager.SetFocusedElement(this, txtValueContent1);
                    return;
                }
                else if (!IsNumeric(txtValueContent1.Text))
                {
                    lblErrorFilter1.Text = "Please enter length in numeric.";
                    lblErrorFilter1.Visibility = Visibility.Visible;
                    FocusManager.SetFocusedElement(this, txtValueContent1);
                    return;
                }
            }


            // An empty second value means a single condition: the second combo box and the AND/OR
            // choice play no part in filtering, though ApplyFilter still saves them.
            if (txtValueContent2.Text.Equals(""))
            {
                // Only the first value and first operator are passed; FilterOne does its own
                // clearing of the result list.
                FilterOne(txtValueContent1.Text, cmbFilterContent.SelectedIndex);
            }
            else
            {
                // The empty case was handled above, so here the second value is only checked for
                // digits; operators 0 to 6 accept any text.
                if (cmbFilterContent2.SelectedIndex.Equals(7) || cmbFilterContent2.SelectedIndex.Equals(8))
                {
                    if (!IsNumeric(txtValueContent2.Text))
                    {
                        lblErrorFilter2.Text = "Please enter length in numeric.";
                        lblErrorFilter2.Visibility = Visibility.Visible;
                        // Hides a first-row error left over from an earlier failed attempt, so
                        // only the current problem is shown.
                        lblErrorFilter1.Visibility = Visibility.Collapsed;
                        FocusManager.SetFocusedElement(this, txtValueContent2);
                        return;
                    }
                }


                // IsChecked is a nullable bool, so it is compared with true explicitly; anything
                // other than OR being checked takes the AND path.
                if (OptOR.IsChecked == true)
                {
                    FilterNumberBothOr(txtValueContent1.Text, cmbFilterContent.SelectedIndex, cmbFilterContent2.SelectedIndex, txtValueContent2.Text);
                }
                else
                {
                    FilterNumberBothAnd(txtValueContent1.Text, cmbFilterContent.SelectedIndex, cmbFilterContent2.SelectedIndex, txtValueContent2.Text);
                }
            }

            // Reached only after one filter method has rebuilt MainWindow.EmailNumberFilter, so
            // the settings saved next match the list just produced.
            ApplyFilter();
        }

        /// <summary>
        /// Commits the dialog: marks the main window as filtered, stores the current selections and
        /// texts for Window_Loaded to restore next time, records the number filter as the active
        /// kind and closes.
        /// </summary>
        private void ApplyFilter()
        {
            // Setting DialogResult to true is what makes ShowDialog return true to the caller.
            this.DialogResult = true;
            MainWindow.FilterApplied = true;

            AppsVariables.defFilterNumber1 = cmbFilterContent.SelectedIndex;
            AppsVariables.defFilterNumber2 = cmbFilterContent2.SelectedIndex;
            // The cast throws if IsChecked is null; Window_Loaded sets it to true or false, so it
            // holds a value by the time Apply is clicked.
            AppsVariables.defFilterOperatorAnd = (bool)OptAND.IsChecked;
            AppsVariables.strValueNumber1 = txtValueContent1.Text;
            AppsVariables.strValueNumber2 = txtValueContent2.Text;
            AppsVariables.filterContent = true;
            AppsVariables.filter = "number";
            this.Close();
        }

        /// <summary>
        /// Input guard for a text box: setting e.Handled to true rejects the typed text. The
        /// pattern accepts digits, optionally followed by any one character and more digits, so a
        /// single keystroke passes only when it is a digit; "7" is accepted, while "a" or "-" is
        /// rejected.
        /// </summary>
        private void onlyNumeric(object sender, TextCompositionEventArgs e)
        {
            System.Text.RegularExpressions.Regex regex =
            new System.Text.RegularExpressions.Regex(@"^([0-9]+(.[0-9]+)?)$");
            e.Handled = !regex.IsMatch(e.Text);
        }

        /// <summary>
        /// True only for one or more ASCII digits: "", "-5" and "1.5" all fail. It places no limit
        /// on the number of digits.
        /// </summary>
        private bool IsNumeric(string value)
        {
            return new System.Text.RegularExpressions.Regex(@"^[0-9]+$").IsMatch(value);
        }

        /// <summary>
        /// Single-condition filter that rebuilds MainWindow.EmailNumberFilter from EmailList using
        /// one operator index and the first value text. An index outside 0 to 8, such as -1 when
        /// nothing is selected, matches no branch and leaves the list empty.
        /// </summary>
        private void FilterOne(string domain, int NameOperator)
        {
            // Clearing first makes the new matches replace, rather than extend, the previous
            // filter's result.
            MainWindow.EmailNumberFilter.Clear();

            // Contains and Equals compare ordinally and case-sensitively. The Begin with and End
            // With branches use the single-string StartsWith and EndsWith overloads, which compare
            // with the current culture.
            if (NameOperator.Equals(0))//Contains
            {
                MainWindow.EmailNumberFilter.AddRange(EmailList.Where(E => E.EmailId.Contains(domain)));
            }
            else if (NameOperator.Equals(1))//Not Contains
            {
                MainWindow.EmailNumberFilter.AddRange(EmailList.Where(E => !E.EmailId.Contains(domain)));
            }
            else if (NameOperator.Equals(2))//Equals To
            {
                // Equals needs a whole-string match: the value "98765" keeps only an EmailId that
                // is exactly "98765".
                MainWindow.EmailNumberFilter.AddRange(EmailList.Where(E => E.EmailId.Equals(domain)));
            }
            else if (NameOperator.Equals(3))//Not Equals To
            {
                MainWindow.EmailNumberFilter.AddRange(EmailList.Where(E => !E.EmailId.Equals(domain)));
            }
            else if (NameOperator.Equals(4))//Begin with
            {
                MainWindow.EmailNumberFilter.AddRange(EmailList.Where(E => E.EmailId.StartsWith(domain)));
            }
            else if (NameOperator.Equals(5))//Not Begin with
            {
                MainWindow.EmailNumberFilter.AddRange(EmailList.Where(E => !E.EmailId.StartsWith(domain)));
            }
            else if (NameOperator.Equals(6))//End With
            {
                MainWindow.EmailNumberFilter.AddRange(EmailList.Where(E => E.EmailId.EndsWith(domain)));
            }
            else if (NameOperator.Equals(7))//Number length equal to length
            {
                // If Convert.ToInt32 throws, the length stays at 10. Digits that pass IsNumeric
                // but are beyond Int32 range, such as "99999999999", end up here.
                int len = 10;
                try
                {
                    len = Convert.ToInt32(domain);
                }
                catch
                {
                    //For use default
                }
                // Length counts every character of EmailId, digits or not: with value "10",
                // "9876543210" is kept and "+919876543210" (13 characters) is dropped.
                MainWindow.EmailNumberFilter.AddRange(EmailList.Where(E => E.EmailId.Length.Equals(len)));
            }
            else if (NameOperator.Equals(8))//Number length not equal to length
            {
                int len = 10;
                try
                {
                    len = Convert.ToInt32(domain);
                }
                catch
                {
                    //For use default
                }
                // Uses the same conversion and fallback as index 7, so for the same value index 8
                // keeps exactly the entries index 7 drops.
                MainWindow.EmailNumberFilter.AddRange(EmailList.Where(E => !E.EmailId.Length.Equals(len)));
            }
        }

        /// <summary>
        /// AND combination: the second operator index picks one of five helpers, and the first
        /// index is passed through for that helper's own nine-way branch, so every pair of
        /// operators has a predicate.
        /// </summary>
        private void FilterNumberBothAnd(string domain, int NameOperator, int NameOperator2, string domain2)
        {
            // Only the dispatcher clears the list; the helpers just append, so calling a helper on
            // its own would add to whatever was already there.
            MainWindow.EmailNumberFilter.Clear();
            // Each helper's flag says whether the second condition must hold (true) or must fail
            // (false). Indices 0/1 share the Contains helper, 2/3 Equals, 4/5 Begin with and 7/8
            // length, while 6 calls the End With helper with true. An index outside 0 to 8 adds
            // nothing.
            if (NameOperator2.Equals(0))//Contains
            {
                FilterBothAndContains(domain, NameOperator, domain2, true);
            }
            else if (NameOperator2.Equals(1))//Not Contains
            {
                FilterBothAndContains(domain, NameOperator, domain2, false);
            }
            else if (NameOperator2.Equals(2))//Equals To
            {
                FilterBothAndEqualsTo(domain, NameOperator, domain2, true);
            }
            else if (NameOperator2.Equals(3))//Not Equals To
            {
                FilterBothAndEqualsTo(domain, NameOperator, domain2, false);
            }
            else if (NameOperator2.Equals(4))//Begin with
            {
                FilterBothAndBeginWith(domain, NameOperator, domain2, true);
            }
            else if (NameOperator2.Equals(5))//Not Begin with
            {
                FilterBothAndBeginWith(domain, NameOperator, domain2, false);
            }
            else if (NameOperator2.Equals(6))//End With
            {
                FilterBothAndEndWith(domain, NameOperator, domain2, true);
            }
            else if (NameOperator2.Equals(7))//Number length equal to length
            {
                FilterBothAndNumberLength(domain, NameOperator, domain2, true);
            }
            else if (NameOperator2.Equals(8))//Number length not equal to length
            {
                FilterBothAndNumberLength(domain, NameOperator, domain2, false);
            }
        }

        /// <summary>
        /// Keeps entries that meet the first condition and whose Contains(domain2) result equals
        /// the flag; since == binds tighter than &amp;&amp;, each predicate reads A &amp;&amp; (B
        /// == not). Example: EmailId "9876543210", first operator 4 with "98", second operator 1
        /// with "00": StartsWith is true, Contains("00") is false, false == false is true, so the
        /// entry is kept.
        /// </summary>
        private void FilterBothAndContains(string domain, int NameOperator, string domain2, bool not)
        {
            if (NameOperator.Equals(0))//Contains
            {
                MainWindow.EmailNumberFilter.AddRange(EmailList.Where(E => E.EmailId.Contains(domain) && E.EmailId.Contains(domain2)== not));
            }
            else if (NameOperator.Equals(1))//Not Contains
            {
                MainWindow.EmailNumberFilter.AddRange(EmailList.Where(E => !E.EmailId.Contains(domain) && E.EmailId.Contains(domain2) == not));
            }
            else if (NameOperator.Equals(2))//Equals To
            {
                // Index 2 on the first side pins EmailId to one exact value, so only entries equal
                // to domain can survive, and the flag then keeps or drops them by whether they
                // contain domain2.
                MainWindow.EmailNumberFilter.AddRange(EmailList.Where(E => E.EmailId.Equals(domain) && E.EmailId.Contains(domain2) == not));
            }
            else if (NameOperator.Equals(3))//Not Equals To
            {
                MainWindow.EmailNumberFilter.AddRange(EmailList.Where(E => !E.EmailId.Equals(domain) && E.EmailId.Contains(domain2) == not));
            }
            else if (NameOperator.Equals(4))//Begin with
            {
                MainWindow.EmailNumberFilter.AddRange(EmailList.Where(E => E.EmailId.StartsWith(domain) && E.EmailId.Contains(domain2) == not));
            }
            else if (NameOperator.Equals(5))//Not Begin with
            {
                MainWindow.EmailNumberFilter.AddRange(EmailList.Where(E => !E.EmailId.StartsWith(domain) && E.EmailId.Contains(domain2) == not));
            }
            else if (NameOperator.Equals(6))//End With
            {
                MainWindow.EmailNumberFilter.AddRange(EmailList.Where(E => E.EmailId.EndsWith(domain) && E.EmailId.Contains(domain2) == not));
            }
            else if (NameOperator.Equals(7))//Number length equal to length
            {
                int len = 10;
                try
                {
                    len = Convert.ToInt32(domain);
                }
                catch
                {
                    //For use default
                }
                // Example with flag false: length "10" and second value "00" keeps 10-character
                // entries that lack "00", such as "9876543210".
                MainWindow.EmailNumberFilter.AddRange(EmailList.Where(E => E.EmailId.Length.Equals(len) && E.EmailId.Contains(domain2) == not));
            }
            else if (NameOperator.Equals(8))//Number length not equal to length
            {
                int len = 10;
                try
                {
                    len = Convert.ToInt32(domain);
                }
                catch
                {
                    //For use default
                }
                MainWindow.EmailNumberFilter.AddRange(EmailList.Where(E => !E.EmailId.Length.Equals(len) && E.EmailId.Contains(domain2) == not));
            }
        }

        /// <summary>
        /// Keeps entries that meet the first condition and whose exact match with the second value
        /// equals the flag. With flag true, an entry must equal domain2 outright, so the first
        /// condition can only narrow that one value further.
        /// </summary>
        private void FilterBothAndEqualsTo(string domain, int NameOperator, string domain2, bool not)
        {
            if (NameOperator.Equals(0))//Contains
            {
                MainWindow.EmailNumberFilter.AddRange(EmailList.Where(E => E.EmailId.Contains(domain) && E.EmailId.Equals(domain2) == not));
            }
            else if (NameOperator.Equals(1))//Not Contains
            {
                MainWindow.EmailNumberFilter.AddRange(EmailList.Where(E => !E.EmailId.Contains(domain) && E.EmailId.Equals(domain2) == not));
            }
            else if (NameOperator.Equals(2))//Equals To
            {
                // Both values must equal EmailId, so with flag true this matches only when the two
                // typed values are identical; "123" and "124" give an empty result.
                MainWindow.EmailNumberFilter.AddRange(EmailList.Where(E => E.EmailId.Equals(domain) && E.EmailId.Equals(domain2) == not));
            }
            else if (NameOperator.Equals(3))//Not Equals To
            {
                MainWindow.EmailNumberFilter.AddRange(EmailList.Where(E => !E.EmailId.Equals(domain) && E.EmailId.Equals(domain2) == not));
            }
            else if (NameOperator.Equals(4))//Begin with
            {
                MainWindow.EmailNumberFilter.AddRange(EmailList.Where(E => E.EmailId.StartsWith(domain) && E.EmailId.Equals(domain2) == not));
            }
            else if (NameOperator.Equals(5))//Not Begin with
            {
                MainWindow.EmailNumberFilter.AddRange(EmailList.Where(E => !E.EmailId.StartsWith(domain) && E.EmailId.Equals(domain2) == not));
            }
            else if (NameOperator.Equals(6))//End With
            {
                MainWindow.EmailNumberFilter.AddRange(EmailList.Where(E => E.EmailId.EndsWith(domain) && E.EmailId.Equals(domain2) == not));
            }
            else if (NameOperator.Equals(7))//Number length equal to length
            {
                int len = 10;
                try
                {
                    len = Convert.ToInt32(domain);
                }
                catch
                {
                    //For use default
                }
                MainWindow.EmailNumberFilter.AddRange(EmailList.Where(E => E.EmailId.Length.Equals(len) && E.EmailId.Equals(domain2) == not));
            }
            else if (NameOperator.Equals(8))//Number length not equal to length
            {
                int len = 10;
                try
                {
                    len = Convert.ToInt32(domain);
                }
                catch
                {
                    //For use default
                }
                MainWindow.EmailNumberFilter.AddRange(EmailList.Where(E => !E.EmailId.Length.Equals(len) && E.EmailId.Equals(domain2) == not));
            }
        }

        /// <summary>
        /// Same shape as the other AND helpers, with StartsWith(domain2) as the second test
        /// compared with the flag.
        /// </summary>
        private void FilterBothAndBeginWith(string domain, int NameOperator, string domain2, bool not)
        {
            if (NameOperator.Equals(0))//Contains
            {
                MainWindow.EmailNumberFilter.AddRange(EmailList.Where(E => E.EmailId.Contains(domain) && E.EmailId.StartsWith(domain2) == not));
            }
            else if (NameOperator.Equals(1))//Not Contains
            {
                MainWindow.EmailNumberFilter.AddRange(EmailList.Where(E => !E.EmailId.Contains(domain) && E.EmailId.StartsWith(domain2) == not));
            }
            else if (NameOperator.Equals(2))//Equals To
            {
                MainWindow.EmailNumberFilter.AddRange(EmailList.Where(E => E.EmailId.Equals(domain) && E.EmailId.StartsWith(domain2) == not));
            }
            else if (NameOperator.Equals(3))//Not Equals To
            {
                MainWindow.EmailNumberFilter.AddRange(EmailList.Where(E => !E.EmailId.Equals(domain) && E.EmailId.StartsWith(domain2) == not));
            }
            else if (NameOperator.Equals(4))//Begin with
            {
                // Example with flag true: first "98" and second "9" keeps "9876543210"; first "98"
                // and second "1" keeps nothing, as no EmailId can start with both.
                MainWindow.EmailNumberFilter.AddRange(EmailList.Where(E => E.EmailId.StartsWith(domain) && E.EmailId.StartsWith(domain2) == not));
            }
            else if (NameOperator.Equals(5))//Not Begin with
            {
                MainWindow.EmailNumberFilter.AddRange(EmailList.Where(E => !E.EmailId.StartsWith(domain) && E.EmailId.StartsWith(domain2) == not));
            }
            else if (NameOperator.Equals(6))//End With
            {
                MainWindow.EmailNumberFilter.AddRange(EmailList.Where(E => E.EmailId.EndsWith(domain) && E.EmailId.StartsWith(domain2) == not));
            }
            else if (NameOperator.Equals(7))//Number length equal to length
            {
                int len = 10;
                try
                {
                    len = Convert.ToInt32(domain);
                }
                catch
                {
                    //For use default
                }
                // Example with flag true and length "10": "9876543210" passes with second value
                // "98" and fails with "12".
                MainWindow.EmailNumberFilter.AddRange(EmailList.Where(E => E.EmailId.Length.Equals(len) && E.EmailId.StartsWith(domain2) == not));
            }
            else if (NameOperator.Equals(8))//Number length not equal to length
            {
                int len = 10;
                try
                {
                    len = Convert.ToInt32(domain);
                }
                catch
                {
                    //For use default
                }
                MainWindow.EmailNumberFilter.AddRange(EmailList.Where(E => !E.EmailId.Length.Equals(len) && E.EmailId.StartsWith(domain2) == not));
            }
        }

        /// <summary>
        /// Second test is EndsWith(domain2) compared with the flag; only index 6 reaches this
        /// helper, and it always passes true.
        /// </summary>
        private void FilterBothAndEndWith(string domain, int NameOperator, string domain2, bool not)
        {
            if (NameOperator.Equals(0))//Contains
            {
                MainWindow.EmailNumberFilter.AddRange(EmailList.Where(E => E.EmailId.Contains(domain) && E.EmailId.EndsWith(domain2) == not));
            }
            else if (NameOperator.Equals(1))//Not Contains
            {
                MainWindow.EmailNumberFilter.AddRange(EmailList.Where(E => !E.EmailId.Contains(domain) && E.EmailId.EndsWith(domain2) == not));
            }
            else if (NameOperator.Equals(2))//Equals To
            {
                MainWindow.EmailNumberFilter.AddRange(EmailList.Where(E => E.EmailId.Equals(domain) && E.EmailId.EndsWith(domain2) == not));
            }
            else if (NameOperator.Equals(3))//Not Equals To
            {
                MainWindow.EmailNumberFilter.AddRange(EmailList.Where(E => !E.EmailId.Equals(domain) && E.EmailId.EndsWith(domain2) == not));
            }
            else if (NameOperator.Equals(4))//Begin with
            {
                MainWindow.EmailNumberFilter.AddRange(EmailList.Where(E => E.EmailId.StartsWith(domain) && E.EmailId.EndsWith(domain2) == not));
            }
            else if (NameOperator.Equals(5))//Not Begin with
            {
                MainWindow.EmailNumberFilter.AddRange(EmailList.Where(E => !E.EmailId.StartsWith(domain) && E.EmailId.EndsWith(domain2) == not));
            }
            else if (NameOperator.Equals(6))//End With
            {
                MainWindow.EmailNumberFilter.AddRange(EmailList.Where(E => E.EmailId.EndsWith(domain) && E.EmailId.EndsWith(domain2) == not));
            }
            else if (NameOperator.Equals(7))//Number length equal to length
            {
                int len = 10;
                try
                {
                    len = Convert.ToInt32(domain);
                }
                catch
                {
                    //For use default
                }
                // Example: length "13" and second value "10" keep "+919876543210", which has 13
                // characters and ends in "10".
                MainWindow.EmailNumberFilter.AddRange(EmailList.Where(E => E.EmailId.Length.Equals(len) && E.EmailId.EndsWith(domain2) == not));
            }
            else if (NameOperator.Equals(8))//Number length not equal to length
            {
                int len = 10;
                try
                {
                    len = Convert.ToInt32(domain);
                }
                catch
                {
                    //For use default
                }
                MainWindow.EmailNumberFilter.AddRange(EmailList.Where(E => !E.EmailId.Length.Equals(len) && E.EmailId.EndsWith(domain2) == not));
            }
        }

        /// <summary>
        /// Length helper for the second condition. The second value text arrives as domain3 and is
        /// converted once, before the branch, into the local named domain2, falling back to 10 when
        /// conversion fails; every predicate then compares EmailId.Length with that number against
        /// the flag.
        /// </summary>
        private void FilterBothAndNumberLength(string domain, int NameOperator, string domain3, bool not)
        {
            int domain2 = 10;
            try
            {
                domain2 = Convert.ToInt32(domain3);
            }
            catch
            {
                //For use default
            }

            if (NameOperator.Equals(0))//Contains
            {
                MainWindow.EmailNumberFilter.AddRange(EmailList.Where(E => E.EmailId.Contains(domain) && E.EmailId.Length.Equals(domain2) == not));
            }
            else if (NameOperator.Equals(1))//Not Contains
            {
                MainWindow.EmailNumberFilter.AddRange(EmailList.Where(E => !E.EmailId.Contains(domain) && E.EmailId.Length.Equals(domain2) == not));
            }
            else if (NameOperator.Equals(2))//Equals To
            {
                // With flag true, keeps an entry equal to domain only if its length matches the
                // second value: "98765" with second value "5" keeps "98765", and with "6" keeps
                // nothing.
                MainWindow.EmailNumberFilter.AddRange(EmailList.Where(E => E.EmailId.Equals(domain) && E.EmailId.Length.Equals(domain2) == not));
            }
            else if (NameOperator.Equals(3))//Not Equals To
            {
                MainWindow.EmailNumberFilter.AddRange(EmailList.Where(E => !E.EmailId.Equals(domain) && E.EmailId.Length.Equals(domain2) == not));
            }
            else if (NameOperator.Equals(4))//Begin with
            {
                MainWindow.EmailNumberFilter.AddRange(EmailList.Where(E => E.EmailId.StartsWith(domain) && E.EmailId.Length.Equals(domain2) == not));
            }
            else if (NameOperator.Equals(5))//Not Begin with
            {
                MainWindow.EmailNumberFilter.AddRange(EmailList.Where(E => !E.EmailId.StartsWith(domain) && E.EmailId.Length.Equals(domain2) == not));
            }
            else if (NameOperator.Equals(6))//End With
            {
                MainWindow.EmailNumberFilter.AddRange(EmailList.Where(E => E.EmailId.EndsWith(domain) && E.EmailId.Length.Equals(domain2) == not));
            }
            else if (NameOperator.Equals(7))//Number length equal to length
            {
                int len = 10;
                try
                {
                    len = Convert.ToInt32(domain);
                }
                catch
                {
                    //For use default
                }
                // Both tests are on length: with flag true, first "10" and second "12" can never
                // both hold, so the result is empty; with flag false (index 8), the same values
                // keep every 10-character entry.
                MainWindow.EmailNumberFilter.AddRange(EmailList.Where(E => E.EmailId.Length.Equals(len) && E.EmailId.Length.Equals(domain2) == not));
            }
            else if (NameOperator.Equals(8))//Number length not equal to length
            {


                int len = 10;
                try
                {
                    len = Convert.ToInt32(domain);
                }
                catch
                {
                    //For use default
                }
                // Example with flag true: first "10" and second "12" keeps only 12-character
                // entries, since each of them also has a length other than 10.
                MainWindow.EmailNumberFilter.AddRange(EmailList.Where(E => !E.EmailId.Length.Equals(len) && E.EmailId.Length.Equals(domain2) == not));
            }
        }
      
        /// <summary>
        /// OR counterpart of FilterNumberBothAnd, with the same index-to-helper mapping and flag
        /// meaning; an index outside 0 to 8 adds nothing.
        /// </summary>
        private void FilterNumberBothOr(string domain, int NameOperator, int NameOperator2, string domain2)
        {
            // Cleared here for the same reason as on the AND path: the OR helpers only append.
            MainWindow.EmailNumberFilter.Clear();
            if (NameOperator2.Equals(0))//Contains
            {
                FilterBothOrContains(domain, NameOperator, domain2, true);
            }
            else if (NameOperator2.Equals(1))//Not Contains
            {
                FilterBothOrContains(domain, NameOperator, domain2, false);
            }
            else if (NameOperator2.Equals(2))//Equals To
            {
                FilterBothOrEqualsTo(domain, NameOperator, domain2, true);
            }
            else if (NameOperator2.Equals(3))//Not Equals To
            {
                FilterBothOrEqualsTo(domain, NameOperator, domain2, false);
            }
            else if (NameOperator2.Equals(4))//Begin with
            {
                FilterBothOrBeginWith(domain, NameOperator, domain2, true);
            }
            else if (NameOperator2.Equals(5))//Not Begin with
            {
                FilterBothOrBeginWith(domain, NameOperator, domain2, false);
            }
            else if (NameOperator2.Equals(6))//End With
            {
                FilterBothOrEndWith(domain, NameOperator, domain2, true);
            }
            else if (NameOperator2.Equals(7))//Number length equal to length
            {
                FilterBothOrNumberLength(domain, NameOperator, domain2, true);
            }
            else if (NameOperator2.Equals(8))//Number length not equal to length
            {
                FilterBothOrNumberLength(domain, NameOperator, domain2, false);
            }
        }

        /// <summary>
        /// Since == binds tighter than ||, each predicate reads A || (B == not): an entry is kept
        /// when it meets the first condition or when its Contains(domain2) result equals the flag.
        /// Example with flag false: first operator 0 with "55", second value "00": "9876543210"
        /// lacks "55", but Contains("00") is false and false == false, so it is kept.
        /// </summary>
        private void FilterBothOrContains(string domain, int NameOperator, string domain2, bool not)
        {
            if (NameOperator.Equals(0))//Contains
            {
                MainWindow.EmailNumberFilter.AddRange(EmailList.Where(E => E.EmailId.Contains(domain) || E.EmailId.Contains(domain2) == not));
            }
            else if (NameOperator.Equals(1))//Not Contains
            {
                MainWindow.EmailNumberFilter.AddRange(EmailList.Where(E => !E.EmailId.Contains(domain) || E.EmailId.Contains(domain2) == not));
            }
            else if (NameOperator.Equals(2))//Equals To
            {
                MainWindow.EmailNumberFilter.AddRange(EmailList.Where(E => E.EmailId.Equals(domain) || E.EmailId.Contains(domain2) == not));
            }
            else if (NameOperator.Equals(3))//Not Equals To
            {
                // With Not Equals To first, every entry other than one exactly equal to domain
                // already passes the first test, so the second test decides only for that value.
                MainWindow.EmailNumberFilter.AddRange(EmailList.Where(E => !E.EmailId.Equals(domain) || E.EmailId.Contains(domain2) == not));
            }
            else if (NameOperator.Equals(4))//Begin with
            {
                MainWindow.EmailNumberFilter.AddRange(EmailList.Where(E => E.EmailId.StartsWith(domain) || E.EmailId.Contains(domain2) == not));
            }
            else if (NameOperator.Equals(5))//Not Begin with
            {
                MainWindow.EmailNumberFilter.AddRange(EmailList.Where(E => !E.EmailId.StartsWith(domain) || E.EmailId.Contains(domain2) == not));
            }
            else if (NameOperator.Equals(6))//End With
            {
                MainWindow.EmailNumberFilter.AddRange(EmailList.Where(E => E.EmailId.EndsWith(domain) || E.EmailId.Contains(domain2) == not));
            }
            else if (NameOperator.Equals(7))//Number length equal to length
            {
                int len = 10;
                try
                {
                    len = Convert.ToInt32(domain);
                }
                catch
                {
                    //For use default
                }
                // Example with flag true: length "10" and second value "+" keeps every
                // 10-character entry plus, at any length, every entry containing "+".
                MainWindow.EmailNumberFilter.AddRange(EmailList.Where(E => E.EmailId.Length.Equals(len) || E.EmailId.Contains(domain2) == not));
            }
            else if (NameOperator.Equals(8))//Number length not equal to length
            {
                int len = 10;
                try
                {
                    len = Convert.ToInt32(domain);
                }
                catch
                {
                    //For use default
                }
                MainWindow.EmailNumberFilter.AddRange(EmailList.Where(E => !E.EmailId.Length.Equals(len) || E.EmailId.Contains(domain2) == not));
            }
        }

        /// <summary>
        /// Same shape as the other OR helpers, with Equals(domain2) as the second test compared
        /// with the flag.
        /// </summary>
        private void FilterBothOrEqualsTo(string domain, int NameOperator, string domain2, bool not)
        {
            if (NameOperator.Equals(0))//Contains
            {
                MainWindow.EmailNumberFilter.AddRange(EmailList.Where(E => E.EmailId.Contains(domain) || E.EmailId.Equals(domain2) == not));
            }
            else if (NameOperator.Equals(1))//Not Contains
            {
                MainWindow.EmailNumberFilter.AddRange(EmailList.Where(E => !E.EmailId.Contains(domain) || E.EmailId.Equals(domain2) == not));
            }
            else if (NameOperator.Equals(2))//Equals To
            {
                // With flag true, keeps entries equal to either typed value; with flag false
                // (index 3), drops only entries that equal domain2 but differ from domain.
                MainWindow.EmailNumberFilter.AddRange(EmailList.Where(E => E.EmailId.Equals(domain) || E.EmailId.Equals(domain2) == not));
            }
            else if (NameOperator.Equals(3))//Not Equals To
            {
                MainWindow.EmailNumberFilter.AddRange(EmailList.Where(E => !E.EmailId.Equals(domain) || E.EmailId.Equals(domain2) == not));
            }
            else if (NameOperator.Equals(4))//Begin with
            {
                MainWindow.EmailNumberFilter.AddRange(EmailList.Where(E => E.EmailId.StartsWith(domain) || E.EmailId.Equals(domain2) == not));
            }
            else if (NameOperator.Equals(5))//Not Begin with
            {
                MainWindow.EmailNumberFilter.AddRange(EmailList.Where(E => !E.EmailId.StartsWith(domain) || E.EmailId.Equals(domain2) == not));
            }
            else if (NameOperator.Equals(6))//End With
            {
                MainWindow.EmailNumberFilter.AddRange(EmailList.Where(E => E.EmailId.EndsWith(domain) || E.EmailId.Equals(domain2) == not));
            }
            else if (NameOperator.Equals(7))//Number length equal to length
            {
                int len = 10;
                try
                {
                    len = Convert.ToInt32(domain);
                }
                catch
                {
                    //For use default
                }
                // Example with flag false: length "10" and second value "12345" keeps all entries
                // except one exactly equal to "12345", which has 5 characters and so fails both
                // tests.
                MainWindow.EmailNumberFilter.AddRange(EmailList.Where(E => E.EmailId.Length.Equals(len) || E.EmailId.Equals(domain2) == not));
            }
            else if (NameOperator.Equals(8))//Number length not equal to length
            {


                int len = 10;
                try
                {
                    len = Convert.ToInt32(domain);
                }
                catch
                {
                    //For use default
                }
                MainWindow.EmailNumberFilter.AddRange(EmailList.Where(E => !E.EmailId.Length.Equals(len) || E.EmailId.Equals(domain2) == not));
            }
        }

        /// <summary>
        /// Example with the first operator 0 and "12", and second operator 5 with "9" (flag false):
        /// "9876543210" lacks "12", and StartsWith("9") == false is false, so it is dropped.
        /// </summary>
        private void FilterBothOrBeginWith(string domain, int NameOperator, string domain2, bool not)
        {
            if (NameOperator.Equals(0))//Contains
            {
                MainWindow.EmailNumberFilter.AddRange(EmailList.Where(E => E.EmailId.Contains(domain) || E.EmailId.StartsWith(domain2) == not));
            }
            else if (NameOperator.Equals(1))//Not Contains
            {
                MainWindow.EmailNumberFilter.AddRange(EmailList.Where(E => !E.EmailId.Contains(domain) || E.EmailId.StartsWith(domain2) == not));
            }
            else if (NameOperator.Equals(2))//Equals To
            {
                MainWindow.EmailNumberFilter.AddRange(EmailList.Where(E => E.EmailId.Equals(domain) || E.EmailId.StartsWith(domain2) == not));
            }
            else if (NameOperator.Equals(3))//Not Equals To
            {
                MainWindow.EmailNumberFilter.AddRange(EmailList.Where(E => !E.EmailId.Equals(domain) || E.EmailId.StartsWith(domain2) == not));
            }
            else if (NameOperator.Equals(4))//Begin with
            {
                MainWindow.EmailNumberFilter.AddRange(EmailList.Where(E => E.EmailId.StartsWith(domain) || E.EmailId.StartsWith(domain2) == not));
            }
            else if (NameOperator.Equals(5))//Not Begin with
            {
                MainWindow.EmailNumberFilter.AddRange(EmailList.Where(E => !E.EmailId.StartsWith(domain) || E.EmailId.StartsWith(domain2) == not));
            }
            else if (NameOperator.Equals(6))//End With
            {
                MainWindow.EmailNumberFilter.AddRange(EmailList.Where(E => E.EmailId.EndsWith(domain) || E.EmailId.StartsWith(domain2) == not));
            }
            else if (NameOperator.Equals(7))//Number length equal to length
            {
                int len = 10;
                try
                {
                    len = Convert.ToInt32(domain);
                }
                catch
                {
                    //For use default
                }
                // Example with flag true: length "12" and second value "91" keeps 12-character
                // entries and, at any length, entries starting with "91".
                MainWindow.EmailNumberFilter.AddRange(EmailList.Where(E => E.EmailId.Length.Equals(len) || E.EmailId.StartsWith(domain2) == not));
            }
            else if (NameOperator.Equals(8))//Number length not equal to length
            {


                int len = 10;
                try
                {
                    len = Convert.ToInt32(domain);
                }
                catch
                {
                    //For use default
                }
                MainWindow.EmailNumberFilter.AddRange(EmailList.Where(E => !E.EmailId.Length.Equals(len) || E.EmailId.StartsWith(domain2) == not));
            }
        }

        /// <summary>
        /// Second test is EndsWith(domain2); only index 6 calls this helper, so the flag is true on
        /// every call.
        /// </summary>
        private void FilterBothOrEndWith(string domain, int NameOperator, string domain2, bool not)
        {
            if (NameOperator.Equals(0))//Contains
            {
                MainWindow.EmailNumberFilter.AddRange(EmailList.Where(E => E.EmailId.Contains(domain) || E.EmailId.EndsWith(domain2) == not));
            }
            else if (NameOperator.Equals(1))//Not Contains
            {
                MainWindow.EmailNumberFilter.AddRange(EmailList.Where(E => !E.EmailId.Contains(domain) || E.EmailId.EndsWith(domain2) == not));
            }
            else if (NameOperator.Equals(2))//Equals To
            {
                MainWindow.EmailNumberFilter.AddRange(EmailList.Where(E => E.EmailId.Equals(domain) || E.EmailId.EndsWith(domain2) == not));
            }
            else if (NameOperator.Equals(3))//Not Equals To
            {
                MainWindow.EmailNumberFilter.AddRange(EmailList.Where(E => !E.EmailId.Equals(domain) || E.EmailId.EndsWith(domain2) == not));
            }
            else if (NameOperator.Equals(4))//Begin with
            {
                MainWindow.EmailNumberFilter.AddRange(EmailList.Where(E => E.EmailId.StartsWith(domain) || E.EmailId.EndsWith(domain2) == not));
            }
            else if (NameOperator.Equals(5))//Not Begin with
            {
                MainWindow.EmailNumberFilter.AddRange(EmailList.Where(E => !E.EmailId.StartsWith(domain) || E.EmailId.EndsWith(domain2) == not));
            }
            else if (NameOperator.Equals(6))//End With
            {
                MainWindow.EmailNumberFilter.AddRange(EmailList.Where(E => E.EmailId.EndsWith(domain) || E.EmailId.EndsWith(domain2) == not));
            }
            else if (NameOperator.Equals(7))//Number length equal to length
            {
                int len = 10;
                try
                {
                    len = Convert.ToInt32(domain);
                }
                catch
                {
                    //For use default
                }
                // Example: length "10" and second value "0" keep 10-character entries plus any
                // entry ending in "0".
                MainWindow.EmailNumberFilter.AddRange(EmailList.Where(E => E.EmailId.Length.Equals(len) || E.EmailId.EndsWith(domain2) == not));
            }
            else if (NameOperator.Equals(8))//Number length not equal to length
            {


                int len = 10;
                try
                {
                    len = Convert.ToInt32(domain);
                }
                catch
                {
                    //For use default
                }
                MainWindow.EmailNumberFilter.AddRange(EmailList.Where(E => !E.EmailId.Length.Equals(len) || E.EmailId.EndsWith(domain2) == not));
            }
        }

        /// <summary>
        /// Same up-front conversion of the second value as FilterBothAndNumberLength, but each
        /// predicate joins the two tests with ||.
        /// </summary>
        private void FilterBothOrNumberLength(string domain, int NameOperator, string domain3, bool not)
        {
            int domain2 = 10;
            try
            {
                domain2 = Convert.ToInt32(domain3);
            }
            catch
            {
                //For use default
            }

            if (NameOperator.Equals(0))//Contains
            {
                // Example with flag false (index 8): first "+" and second "10" keeps entries
                // containing "+" plus every entry whose length isn't 10.
                MainWindow.EmailNumberFilter.AddRange(EmailList.Where(E => E.EmailId.Contains(domain) || E.EmailId.Length.Equals(domain2) == not));
            }
            else if (NameOperator.Equals(1))//Not Contains
            {
                MainWindow.EmailNumberFilter.AddRange(EmailList.Where(E => !E.EmailId.Contains(domain) || E.EmailId.Length.Equals(domain2) == not));
            }
            else if (NameOperator.Equals(2))//Equals To
            {
                MainWindow.EmailNumberFilter.AddRange(EmailList.Where(E => E.EmailId.Equals(domain) || E.EmailId.Length.Equals(domain2) == not));
            }
            else if (NameOperator.Equals(3))//Not Equals To
            {
                MainWindow.EmailNumberFilter.AddRange(EmailList.Where(E => !E.EmailId.Equals(domain) || E.EmailId.Length.Equals(domain2) == not));
            }
            else if (NameOperator.Equals(4))//Begin with
            {
                MainWindow.EmailNumberFilter.AddRange(EmailList.Where(E => E.EmailId.StartsWith(domain) || E.EmailId.Length.Equals(domain2) == not));
            }
            else if (NameOperator.Equals(5))//Not Begin with
            {
                MainWindow.EmailNumberFilter.AddRange(EmailList.Where(E => !E.EmailId.StartsWith(domain) || E.EmailId.Length.Equals(domain2) == not));
            }
            else if (NameOperator.Equals(6))//End With
            {
                MainWindow.EmailNumberFilter.AddRange(EmailList.Where(E => E.EmailId.EndsWith(domain) || E.EmailId.Length.Equals(domain2) == not));
            }

            else if (NameOperator.Equals(7))//Number length equal to length
            {
                int len = 10;
                try
                {
                    len = Convert.ToInt32(domain);
                }
                catch
                {
                    //For use default
                }
                // Example with flag true: first "10" and second "12" keeps entries of either
                // length, 10 or 12 characters.
                MainWindow.EmailNumberFilter.AddRange(EmailList.Where(E => E.EmailId.Length.Equals(len) || E.EmailId.Length.Equals(domain2) == not));
            }
            else if (NameOperator.Equals(8))//Number length not equal to length
            {
                int len = 10;
                try
                {
                    len = Convert.ToInt32(domain);
                }
                catch
                {
                    //For use default
                }
                // Length != len gives the same result as the negated Equals used in the other
                // index-8 branches.
                MainWindow.EmailNumberFilter.AddRange(EmailList.Where(E => E.EmailId.Length!=(len) || E.EmailId.Length.Equals(domain2) == not));
            }
        }
        private void cmbCount_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            var length = txtValueContent2;
        }

        private void cmbFilter_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            var length = txtValueContent2;
        }

        /// <summary>
        /// Removes the filter settings: marks the main window unfiltered and resets the stored
        /// indices, AND choice and value texts that Window_Loaded restores on the next open. It
        /// doesn't touch MainWindow.EmailNumberFilter or AppsVariables.filter.
        /// </summary>
        private void btnClearFilter_Click(object sender, RoutedEventArgs e)
        {
            // Setting DialogResult closes a dialog shown with ShowDialog, so no Close call is
            // needed here; the result is true just as after Apply, while MainWindow.FilterApplied
            // differs between the two.
            this.DialogResult = true;
            MainWindow.FilterApplied = false;

            AppsVariables.defFilterNumber1 = 0;
            AppsVariables.defFilterNumber2 = 0;
            AppsVariables.defFilterOperatorAnd = true;
            AppsVariables.strValueNumber1 = "(";
            AppsVariables.strValueNumber2 = "";
            AppsVariables.filterContent = false;
        }
    }
}

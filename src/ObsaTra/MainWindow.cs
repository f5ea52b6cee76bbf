/*
 * Holds the state behind the main WPF window. Instance fields keep fetched addresses, files,
 * icons, passcodes, option flags and a stopwatch. Static lists, filter counters and regex patterns
 * can be reached through the class without a window reference.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Windows;
using ObsaTra.Models;

namespace ObsaTra
{
    /// <summary>
    /// Interaction logic for MainWindow.xaml
    /// </summary>
    public partial class MainWindow : Window
    {
        private List<string> EmailsFetched = new List<string>();

        private List<string> EmailsHolder = new List<string>();

        /// <summary>
        /// Built by plain concatenation with backslashes, so this is a Windows path under the
        /// roaming application data folder; AutoSaveDirTxt below holds the same value statically.
        /// </summary>
        public string AutoSaveDir = Environment.GetFolderPath(Environment.SpecialFolder.ApplicationData) + "\\Dorvivan\\" + AppsVariables.App_Name;

        public string InitialDir = Environment.GetFolderPath(Environment.SpecialFolder.Personal);

        private readonly Stopwatch Stop_Watch = new Stopwatch();

        private bool auto_start = true;

        private bool list_dupes = true;

        public string CurrentFilePath = "";
        private int ctrFolder = 1;
        private ProgressDialog proDialog = new ProgressDialog();
        private List<ObsaTra.Models.FileIcons> lstFileIcons = new List<ObsaTra.Models.FileIcons>();

        private List<string> passcodes = new List<string>();
        string tempContainer = "";
        private List<ObsaTra.Models.EmailDetail> EmailHolder = new List<ObsaTra.Models.EmailDetail>();
        bool SaveAllColumns = true;

        public MainWindow()
        {
        }

        public static List<EmailDetail> EmailList = new List<EmailDetail>();

        public static List<FileFilterList> FileExtensions = new List<FileFilterList>();

        public static List<EmailDomainStats> EmailDomainFilter = new List<EmailDomainStats>();

        public static List<EmailUserStats> EmailUserFilter = new List<EmailUserStats>();

        public static List<EmailDetail> EmailNumberFilter = new List<EmailDetail>();

        private static readonly List<FileDetail> FilesHolder = new List<FileDetail>();

        private static List<FileDetail> FileList = new List<FileDetail>();

        public static string RegExPattern = @"[A-Z0-9._%+-]+@[A-Z0-9.-]+\.[A-Z]{2,6}";

        public static string CustomRegExPattern = "";

        /// <summary>
        /// The ^ and $ anchors require the whole input to be the number, so a number embedded in a
        /// sentence does not match.
        /// </summary>
        public static string RegExPatternUsaNo = @"^(\([0-9]{3}\) |[0-9]{3}-)[0-9]{3}-[0-9]{4}$"; // (999) 999-9999 or 999-999-9999

        public static string CurrentExtractCommand = "Email";

        public static string AutoSaveDirTxt = Environment.GetFolderPath(Environment.SpecialFolder.ApplicationData) + "\\Dorvivan\\" + AppsVariables.App_Name;

        public static bool IsProcessing = false;

        public static string CurrentFile = "";

        internal static bool OpenProDialog = false;

        public static bool FileFilterApplied = false;

        public static bool FilterApplied = false;

        public static int FilterCount = 0;

        public class MyModel
        {
            public string Name { get; set; }
        }
    }
}

namespace ObsaTra.Models
{
    /// <summary>
    /// One file extension in the file filter, with the number of listed files that carry it.
    /// </summary>
    public class FileFilterList
    {
        public FileFilterList(bool isChecked, string text, int counter)
        {
            Checked = isChecked;
            Text = text;
            Counter = counter;
        }

        public bool Checked { get; set; }
        public string Text { get; set; }
        public int Counter { get; set; }

        /// <summary>
        /// The filter list shows the item itself, e.g. ".pdf (3)".
        /// </summary>
        public override string ToString()
        {
            return Text + " (" + Counter + ")";
        }
    }
}

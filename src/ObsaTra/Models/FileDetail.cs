namespace ObsaTra.Models
{
    /// <summary>
    /// One row of the file list; every column is text, Count and Status start as "-".
    /// </summary>
    public class FileDetail
    {
        public string SrNo { get; set; }
        public string FileName { get; set; }
        public string Count { get; set; }
        public string Status { get; set; }
        public string FilePath { get; set; }
        public string FileExtension { get; set; }
    }
}

namespace ObsaTra.Models
{
    /// <summary>
    /// One extracted item (an e-mail address, a phone number or a custom match) and the file it
    /// came from. Phone and custom matches leave Domain and User empty.
    /// </summary>
    public class EmailDetail
    {
        public int SrNo { get; set; }
        public string EmailId { get; set; }
        public string SourceFile { get; set; }
        public string SourcePath { get; set; }
        public string Domain { get; set; }
        public string User { get; set; }
    }
}

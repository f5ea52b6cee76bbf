namespace ObsaTra.Models
{
    /// <summary>
    /// The licence part of a server reply. An update check uses ProdId for the newest revision and
    /// Remarks for the text shown when there is none.
    /// </summary>
    public class LicenseInfo
    {
        public int ProdId { get; set; }
        public string Remarks { get; set; } = "";
        public bool Registered { get; set; }
        public string LicenseStatus { get; set; } = "";
        public string AppVariant { get; set; } = "";
    }
}

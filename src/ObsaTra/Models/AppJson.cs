namespace ObsaTra.Models
{
    /// <summary>
    /// The body of an update check.
    /// </summary>
    public class AppJson
    {
        public string AppCode { get; set; }
        public int AppBuild { get; set; }
        public int AppRevision { get; set; }
    }
}

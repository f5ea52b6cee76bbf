namespace ObsaTra.Models
{
    /// <summary>
    /// The body of a support message: Type is "Issue", "Feature" or "Enquiry".
    /// </summary>
    public class FeedJson
    {
        public string Title { get; set; }
        public string Detail { get; set; }
        public string AppName { get; set; }
        public string AppCode { get; set; }
        public string MachineId { get; set; }
        public string Email { get; set; }
        public string Type { get; set; }
    }
}

namespace ObsaTra.Models
{
    /// <summary>
    /// A server reply. Callers test title for "SUCCESS" or "Error", show title and msg, and read
    /// message and LicenseInfo, so none of them is left null, whether the server sent it or not.
    /// </summary>
    public class Response<T>
    {
        public bool status { get; set; }
        public string title { get; set; } = "";
        public string msg { get; set; } = "";
        public string message { get; set; } = "";
        public T data { get; set; }
        public LicenseInfo LicenseInfo { get; set; } = new LicenseInfo();

        public Response()
        {
        }

        /// <summary>
        /// The client's own reply when no server answered: title says what failed and msg why; the
        /// title is also what AppVerification and the update check show.
        /// </summary>
        public Response(T data, string title, string msg)
        {
            this.data = data;
            this.title = title;
            this.msg = msg;
            message = title;
            LicenseInfo.Remarks = title;
        }
    }
}

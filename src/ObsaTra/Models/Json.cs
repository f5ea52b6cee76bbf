namespace ObsaTra.Models
{
    /// <summary>
    /// The body of every account and licence request (otp, signup, login, resetotp, reset, verify,
    /// activate); each request fills only the fields it needs.
    /// </summary>
    public class Json
    {
        public string Name { get; set; }
        public string Email { get; set; }
        public string Password { get; set; }
        public int AppId { get; set; }
        public string AppCode { get; set; }
        public string AppName { get; set; }
        public string MachineId { get; set; }
        public int AppRelease { get; set; }
        public string KeyId { get; set; }
        public int Otp { get; set; }
        public string Type { get; set; }
    }
}

/*
 * Holds a user with a count and a checked flag, all three set by the constructor and changeable
 * afterwards.
 */
namespace ObsaTra.Models
{
    public class EmailUserStats
    {
        public EmailUserStats(bool isChecked, string user, int count)
        {
            Checked = isChecked;
            User = user;
            Count = count;
        }

        public bool Checked { get; set; }
        public string User { get; set; }
        public int Count { get; set; }
    }
}

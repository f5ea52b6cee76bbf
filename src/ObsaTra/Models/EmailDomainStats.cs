/*
 * Holds a domain with a count and a checked flag, all three set by the constructor and changeable
 * afterwards.
 */
namespace ObsaTra.Models
{
    public class EmailDomainStats
    {
        public EmailDomainStats(bool isChecked, string domain, int count)
        {
            Checked = isChecked;
            Domain = domain;
            Count = count;
        }

        public bool Checked { get; set; }
        public string Domain { get; set; }
        public int Count { get; set; }
    }
}

/*
 * Holds an icon string beside a file extension string.
 */
namespace ObsaTra.Models
{
    public class FileIcons
    {
        public string Icon { get; set; }
        public string Extension { get; set; }
    }
}

/*
 * Plain data holder pairing an integer Id and a Name with a checked flag.
 */
namespace CYVIVEX.WPF.Controls
{
    public class CheckedListItem
    {
        public int Id { get; set; }
        public string Name { get; set; }
        public bool IsChecked { get; set; }
    }
}

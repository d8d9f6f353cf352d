using System;

namespace CYVIVEX.WebClient.Models
{
    /// <summary>
    /// One step of a route back: the object to go back to and its name. A null BackUID goes back to the root list.
    /// </summary>
    public class NavigationInfo
    {
        public Guid? BackUID { get; set; }

        public string BackName { get; set; }
    }
}

namespace CYVIVEX.Service.DTO.V243
{
    /// <summary>
    /// Addtional textstyle types for popup text
    /// </summary>
    public enum PopUpTextStyleTypes
    {
        /// <summary>
        /// Popup color 
        /// </summary>
        Notification = 0,

        /// <summary>
        /// Popup color 
        /// </summary>
        ImportantInformation = 10,

        /// <summary>
        /// Popup color 
        /// </summary>
        Failure = 20,

        /// <summary>
        /// Popup color 
        /// </summary>
        Emergency = 30
        
    }

}

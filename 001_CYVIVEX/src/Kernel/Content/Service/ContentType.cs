using System.ComponentModel.DataAnnotations;

namespace CYVIVEX.Kernel.Content.Service
{
    /// <summary>
    /// Body types of web requests; each member's Display name is its MIME type.
    /// </summary>
    public enum ContentType
    {
        [Display(Name = "application/json")]
        json,

        [Display(Name = "multipart/form-data")]
        form_data
    }
}

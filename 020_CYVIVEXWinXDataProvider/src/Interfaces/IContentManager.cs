using System;

namespace CYVIVEX.WinX.DataProvider.Interfaces
{
    /// <summary>
    /// Interface stellt die Methoden eines Content-Managers bereit, welcher neue Instanzen des Typs Content erzeugt.
    /// </summary>
    public interface IContentManager
    {
        /// <summary>
        /// erstellt ein neues IContent-Objekt mit dem entsprechenden UID
        /// </summary>
        CYVIVEX.Abstract.Content.IContent CreateContent(Guid uid);
    }
}

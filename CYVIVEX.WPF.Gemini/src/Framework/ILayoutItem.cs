using System;
using Caliburn.Micro;

namespace CYVIVEX.WPF.Gemini.Framework
{
    /// <summary>
    /// A screen the shell lays out as a document or a tool panel.
    /// </summary>
    public interface ILayoutItem : IScreen
    {
        Guid Id { get; }

        string ContentId { get; }

        Uri IconSource { get; }

        bool IsSelected { get; set; }
    }
}

using System;

namespace CYVIVEX.WPF.Gemini.Framework.Commands
{
    /// <summary>
    /// Base of the command definitions; the icon is optional.
    /// </summary>
    public abstract class CommandDefinition : CommandDefinitionBase
    {
        public override Uri IconSource
        {
            get { return null; }
        }
    }
}

/*
 * Defaults for tool panels: docked left, 200 by 200, and visible when created; subclasses override
 * the placement and size.
 */
using CYVIVEX.WPF.Gemini.Framework.Services;

namespace CYVIVEX.WPF.Gemini.Framework
{
    /// <summary>
    /// Base of the tool panels: shown on the left by default.
    /// </summary>
    public abstract class Tool : LayoutItemBase, ITool
    {
        private bool _isVisible = true;

        public virtual PaneLocation PreferredLocation
        {
            get { return PaneLocation.Left; }
        }

        public virtual double PreferredWidth
        {
            get { return 200; }
        }

        public virtual double PreferredHeight
        {
            get { return 200; }
        }

        public bool IsVisible
        {
            get { return _isVisible; }
            set
            {
                _isVisible = value;
                // Raised on every set, even when the value does not change.
                NotifyOfPropertyChange(() => IsVisible);
            }
        }
    }
}

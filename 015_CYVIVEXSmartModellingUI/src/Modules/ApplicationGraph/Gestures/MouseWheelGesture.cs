/*
 * Mouse gesture that matches wheel input by both modifier keys and scroll direction, so a binding
 * can react to, for example, Ctrl plus wheel-down (see CtrlDown).
 */
using System.Windows.Input;

namespace CYVIVEX.SmartModelling.UI.Modules.ApplicationGraph.Gestures
{
    public class MouseWheelGesture : MouseGesture
    {
        public WheelDirection Direction { get; set; }

        public static MouseWheelGesture CtrlDown => new MouseWheelGesture(ModifierKeys.Control) { Direction = WheelDirection.Down };

        public enum WheelDirection
        {
            None,
            Up,
            Down
        }

        public MouseWheelGesture() : base(MouseAction.WheelClick) { }
        public MouseWheelGesture(ModifierKeys modifiers) : base(MouseAction.WheelClick, modifiers) { }

        public override bool Matches(object targetElement, InputEventArgs inputEventArgs)
        {
            // The base check covers the wheel action and the modifiers; the event must also be a
            // wheel event so that its delta can be compared.
            if (!base.Matches(targetElement, inputEventArgs)) return false;
            if (!(inputEventArgs is MouseWheelEventArgs args)) return false;

            switch (Direction)
            {
                case WheelDirection.None:
                    // None matches only a zero delta, Up a positive delta and Down a negative one;
                    // for example, a delta of -120 matches Down.
                    return args.Delta == 0;
                case WheelDirection.Up:
                    return args.Delta > 0;
                case WheelDirection.Down:
                    return args.Delta < 0;
                default:
                    return false;
            }
        }
    }
}

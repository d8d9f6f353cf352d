/*
 * Checks that the add-to-context action declines a drag and drop whose drop target is empty. The
 * parameters reach IsApplicable as a small array of keyed values.
 */
using CYVIVEX.Controls;
using Xunit;

namespace CYVIVEX.Tests.Kernel
{
    public class UIActionTests
    {
        /// <summary>
        /// Minimal carrier for one keyed action parameter; a Parameter left unset stays null, which
        /// is how the empty drop target is expressed.
        /// </summary>
        class DragDropParameter : IUIActionParameter
        {
            public ParameterKey Key { get; set; }
            public object Parameter { get; set; }
        }

        // A meta class dragged over an empty spot: the drop target carries no object.
        [Fact]
        public void ADragOverNothingIsNoApplicableAction()
        {
            var drag = new[]
            {
                new DragDropParameter { Key = ParameterKey.DragSource, Parameter = new KernelEnvironment().Thing },
                new DragDropParameter { Key = ParameterKey.DropTarget }
            };

            Assert.False(new AddToContextAction().IsApplicable(UIActionKey.DragAndDrop, drag));
        }
    }
}

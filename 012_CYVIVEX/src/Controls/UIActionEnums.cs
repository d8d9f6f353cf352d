/*
 * Enumerations that key UI action parameters, choose how criteria are evaluated and name the user
 * gesture that triggers an action.
 */
namespace CYVIVEX.Controls
{
    public enum ParameterKey
    {
        Undefined,

        DropTarget,
        DragSource,
        DragDropSource,

        /// <summary>
        /// Numbering jumps here: DropTarget, DragSource and DragDropSource are 1 to 3, while
        /// ClickTarget is 10.
        /// </summary>
        ClickTarget = 10,

        UserParameter_01 = 1001,
        UserParameter_02,
        UserParameter_03,
        UserParameter_04,
        UserParameter_05,

        /// <summary>
        /// Aliases share values with the user parameter keys, so Special1 and UserParameter_01 are
        /// both 1001 and compare equal.
        /// </summary>
        Special1 = UserParameter_01,
        Special2 = UserParameter_02,
        Special3 = UserParameter_03,
        Special4 = UserParameter_04,
        Special5 = UserParameter_05,


        
    }

    public enum ParameterEvaluationType
    {
        EvalInstances,
        EvalMetaClasses,

        UserParameter = 100
    }

    public enum UIActionKey
    {
        undefined,
        DragAndDrop,
        Click,
        DoubleClick
    }
}

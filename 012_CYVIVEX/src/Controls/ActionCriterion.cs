/*
 * Plain IUIActionCriterion record holding a parameter key, a criterion metaclass and an evaluation
 * type.
 */
using CYVIVEX.Kernel;

namespace CYVIVEX.Controls
{
    class ActionCriterion: IUIActionCriterion
    {
        public virtual ParameterKey Key { get; set; }
        public virtual CYVIVEX.Kernel.MetaClass CriterionObject { get; set; }
        public virtual ParameterEvaluationType EvaluationType { get; set; }
    }
}

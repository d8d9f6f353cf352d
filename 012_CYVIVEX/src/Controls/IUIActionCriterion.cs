/*
 * A condition on an action parameter: the parameter key, the meta class it concerns, and how it is
 * evaluated.
 */
using CYVIVEX.Kernel;
namespace CYVIVEX.Controls
{
    public interface IUIActionCriterion
    {
        ParameterKey Key { get; }
        MetaClass CriterionObject { get; }
        ParameterEvaluationType EvaluationType { get; }
      
    }
}

using System.Collections.Generic;
using System.Linq;
using DynamicExpresso;

namespace CYVIVEX.SmartModelling.UI.Coding.Linq
{
    /// <summary>
    /// Evaluates a C# expression (e.g. "\"NEW_\" + Type.Name") with named parameters, handed on to
    /// DynamicExpresso's interpreter. A null parameter value is passed typed as object.
    /// </summary>
    public class LambdaParser
    {
        public object Eval(string expression, IDictionary<string, object> parameters)
        {
            var interpreter = new Interpreter();
            var args = (parameters ?? new Dictionary<string, object>())
                .Select(p => new Parameter(p.Key, p.Value != null ? p.Value.GetType() : typeof(object), p.Value))
                .ToArray();
            return interpreter.Eval(expression, args);
        }
    }
}

using System;
using System.Collections.Generic;
using CYVIVEX.SmartModelling.UI.ViewModel;

namespace CYVIVEX.SmartModelling.UI.Modules.Debugable.ViewModels
{
    /// <summary>
    /// The input parameters of the code to run, as read from its signature.
    /// </summary>
    public class ParameterInfoViewModel : ViewModelBase
    {
        private List<InputParameter> _input = new List<InputParameter>();

        public List<InputParameter> Input
        {
            get { return _input; }
            set
            {
                _input = value ?? new List<InputParameter>();
                RaisePropertyChanged(() => Input);
            }
        }

        /// <summary>
        /// The entered values by parameter name, in the parameters' order (the order a run passes
        /// them in), each converted to its parameter's type where that is known.
        /// </summary>
        public Dictionary<string, object> Values
        {
            get
            {
                Dictionary<string, object> values = new Dictionary<string, object>();
                foreach (InputParameter parameter in _input)
                    values[parameter.Key] = parameter.Type != null && parameter.Value != null ? Convert.ChangeType(parameter.Value, parameter.Type) : parameter.Value;
                return values;
            }
        }
    }

    /// <summary>
    /// One parameter: its name (Key), type and the value a run passes for it (as entered).
    /// </summary>
    public class InputParameter
    {
        public Type Type { get; set; }

        public string Key { get; set; }

        public object Value { get; set; }

        public override string ToString()
        {
            return string.Format("{0} {1}", Type != null ? Type.Name : "?", Key);
        }
    }
}

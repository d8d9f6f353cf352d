/*
 * Holds three expressions, for the name, description and namespace of a new object of type T, and
 * shows what each one evaluates to. Every Result property re-evaluates its expression through
 * GetResult on each read. GetResult passes the type, the current project and the naming service as
 * parameters to a LambdaParser. Changing an expression raises a change notification for its
 * Result, so bound views refresh the preview.
 */
namespace CYVIVEX.SmartModelling.UI.ViewModel
{
    using System;
    using System.Collections.Generic;
    using System.Linq.Expressions;
    using CYVIVEX.SmartModelling.Common.Models;
    using CYVIVEX.SmartModelling.UI.Coding.Linq;
    using CYVIVEX.SmartModelling.UI.Services;

    public class NewObjectSettingViewModel<T> : ViewModelBase, INewObjectSettingViewModel
        where T:SMObject
    {
        //----------------PROPERTIES --------------------
        LambdaParser _parser = new LambdaParser();
        /// <summary>
        /// Defaults, read as C# string concatenation: for T named Table, the first two give
        /// NEW_Table and new Table.
        /// </summary>
        string _nameExpression = "\"NEW_\" + Type.Name";
        string _descrExpression = "\"new \" + Type.Name";
        string _namespaceExpression = "Project.Name";

        public NewObjectSettingViewModel(string nameExpression, string descrExpression, string namespaceExpression)
        {
            // Null or empty arguments keep the defaults above.
            if (!string.IsNullOrEmpty(nameExpression))
                NameExpression = nameExpression;
            if (!string.IsNullOrEmpty(descrExpression))
                DescrExpression = descrExpression;
            if (!string.IsNullOrEmpty(namespaceExpression))
                NamespaceExpression = namespaceExpression;
        }

        public string Name { get{ 
                return typeof(T).Name;
             }
        }

        public string NameExpression { 
            get { 
                return _nameExpression; 
            } 
            // Notifies NameResult, not NameExpression, since the evaluated result is what changes.
            set { _nameExpression = value;
                this.NotifyOfPropertyChange( () => NameResult);
            }
        }

        public string DescrExpression { 
            get { return _descrExpression; } 
            set { _descrExpression = value;
                this.NotifyOfPropertyChange( () => DescrResult);
            }
        }

        public string NamespaceExpression { 
            get { return _namespaceExpression; }
            set { _namespaceExpression = value;
                this.NotifyOfPropertyChange( () => NamespaceResult);
            }
        }

        public string NameResult { 
            get { return GetResult(_nameExpression); } 
            // The assigned value is ignored. Setting this only raises a notification, forcing
            // bound views to re-read the result.
            set { 
                this.NotifyOfPropertyChange( () => NameResult);                
            }
        }

        public string DescrResult
        {
            get { return GetResult(_descrExpression); }
            set
            {
                this.NotifyOfPropertyChange(() => DescrResult);
            }
        }

        public string NamespaceResult 
        { 
            get { return GetResult(_namespaceExpression); }
            set
            {
                this.NotifyOfPropertyChange(() => NamespaceResult);
            }
        }

        //-------------------- METHODS -------------------


        public string GetResult(string expression)
        {            
            // Built anew on every call, so the current project and naming service are read at
            // evaluation time.
            Dictionary<string, object> parameters = new Dictionary<string, object>();
            parameters.Add("Type", typeof(T));
            parameters.Add("Project", SmartModelerObjectService.CurrentProject);
            parameters.Add("Naming", SmartModelerObjectService.NamingService);
            object result = null;
            try
            {
                // A null expression shows "???" instead of being evaluated.
                if( expression != null ) result = _parser.Eval(expression, parameters);
                else result = "???";
            }
            catch(Exception ex)
            {
                // A failure with an inner exception shows as "type => message". Any other failure
                // leaves result null, which Convert.ToString turns into an empty string.
                if (ex.InnerException != null ) 
                {
                    result = String.Format("{0} => {1}",ex.InnerException.GetType().ToString(),ex.InnerException.Message);
                }
            }            
            return Convert.ToString(result);
        }
    }
}

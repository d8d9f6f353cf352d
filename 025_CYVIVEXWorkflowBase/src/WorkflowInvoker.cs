/*
 * Runs workflows and compiles Visual Basic expressions. Every InvokeWorkflow overload turns its
 * input (a XAML file, reader, stream or a stored Workflow's XAML) into an Activity and funnels
 * into InternalInvokeWorkflow. That method hands the activity to the process-wide invoker in
 * m_workflowInvoker, or to a new CYVIVEXWorkflowInvoker when none is set, and logs and rethrows
 * any failure. Validate and Evaluate each wrap an expression in a throwaway
 * DynamicActivity<TResult> and run it with WorkflowInvoker, either to collect compile errors or to
 * compute a value.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Reflection;
using System.Xaml;
using System.Xml;
using System.IO;
using System.Activities;
using System.Activities.Statements;
using System.Activities.Expressions;
using System.Activities.XamlIntegration;
using System.Activities.Validation;
using System.Activities.Presentation;
using System.Activities.Presentation.Model;
using System.Activities.Presentation.View;

using Microsoft.VisualBasic.Activities;

using CYVIVEX.Kernel;


namespace CYVIVEX.WorkflowBase
{
    class CYVIVEXWorkflowInvoker : IWorkflowInvoker
    {
        /// <summary>
        /// Runs the workflow synchronously on the calling thread and returns its output arguments
        /// by name. A failure is logged with code 4000 and rethrown with throw, keeping the
        /// original stack trace.
        /// </summary>
        public IDictionary<String, Object> InvokeWorkflow(Activity workflow, Dictionary<string, object> parameters)
        {
            try
            {
                return WorkflowInvoker.Invoke(workflow, parameters);
            }
            catch (Exception ex)
            {
                CYVIVEXKernel.LogException(4000, workflow, ex);
                throw;
            }
        }
    }

    public static class Invoker
    {
        /// <summary>
        /// Null means the default CYVIVEXWorkflowInvoker is used; SetWorkflowInvoker can replace it.
        /// </summary>
        private static IWorkflowInvoker m_workflowInvoker = null;

        internal static IDictionary<String, Object> InvokeWorkflow(XamlReader reader, Dictionary<string, object> parameters)
        {
            return InternalInvokeWorkflow(ActivityXamlServices.Load(reader), parameters, false);
        }

        public static IDictionary<string, object> InvokeWorkflow(string filename, Dictionary<string, object> parameters)
        {
            return InternalInvokeWorkflow(ActivityXamlServices.Load(filename), parameters, false);
        }

        public static IDictionary<String, Object> InvokeWorkflow(XmlReader reader, Dictionary<string, object> parameters)
        {
            return InternalInvokeWorkflow(ActivityXamlServices.Load(reader), parameters, false);
        }

        public static IDictionary<String, Object> InvokeWorkflow(Stream stream, Dictionary<string, object> parameters)
        {
            return InternalInvokeWorkflow(ActivityXamlServices.Load(stream), parameters, false);
        }

        public static IDictionary<String, Object> InvokeWorkflow(TextReader reader, Dictionary<string, object> parameters)
        {
            return InternalInvokeWorkflow(ActivityXamlServices.Load(reader), parameters, false);
        }
        public static IDictionary<String, Object> InvokeWorkflow(Workflow workflow, Dictionary<string, object> parameters)
        {
            return InternalInvokeWorkflow(workflow, parameters, false);
        }
        public static IDictionary<String, Object> InvokeWorkflow(Workflow workflow, Dictionary<string, object> parameters, bool verboseErrors)
        {
            return InternalInvokeWorkflow(workflow, parameters, verboseErrors);
        }

        /// <summary>
        /// A null workflow, or one with null XAML, leaves activity null, and that null is still
        /// passed on. Otherwise the XAML is loaded into a new activity on each call, so separate
        /// runs do not share activity instances.
        /// </summary>
        private static IDictionary<String, Object> InternalInvokeWorkflow(Workflow workflow, Dictionary<string, object> parameters, bool verboseErrors)
        {
            TextReader reader = null;
            Activity activity = null;
            if (workflow != null && workflow.XAML != null)
            {
                reader = new StringReader(workflow.XAML);
                activity = ActivityXamlServices.Load(reader); // new workflow object from serialized XAML
                activity.DisplayName = workflow.Name; // used for logging purposes, so that we can trace which workflow actually generated log entries
            }
            return InternalInvokeWorkflow(activity, parameters, verboseErrors);
        }

        /// <summary>
        /// Affects every later invocation in the process; passing null restores the default
        /// invoker.
        /// </summary>
        internal static void SetWorkflowInvoker(IWorkflowInvoker invoker)
        {
            m_workflowInvoker = invoker;
        }

        /// <summary>
        /// With the default invoker a failure is logged twice under code 4000: once in
        /// CYVIVEXWorkflowInvoker and once here.
        /// </summary>
        private static IDictionary<String, Object> InternalInvokeWorkflow(Activity workflow, Dictionary<string, object> parameters, bool verboseErrors)
        {
            try
            {
                IWorkflowInvoker invoker = m_workflowInvoker;
                // Without a configured invoker, a new default invoker is created for each call.
                if (invoker == null)
                {
                    invoker = new CYVIVEXWorkflowInvoker();
                }

                return invoker.InvokeWorkflow(workflow, parameters);
            }
            catch (Exception ex)
            {
                CYVIVEXKernel.LogException(4000, workflow, ex);
                throw;
            }
        }


        /// <summary>
        /// Returns the compiler's message when the expression is invalid and null when it compiles.
        /// The expression sits in an Assign under an If whose condition is the constant false, so
        /// invoking the activity forces validation of the expression without ever evaluating it.
        /// The expression may refer to an argument named Input of type TArg and must produce a
        /// TResult; for example, Validate&lt;int, bool&gt;("Input &gt; 3") returns null.
        /// </summary>
        public static String Validate<TArg, TResult>(String expression)
        {
            var vbv = new VisualBasicValue<TResult>(expression);

            var result = new DynamicActivity<TResult>()
            {
                Properties =
                {
                    new DynamicActivityProperty()
                    {
                        Name = "Input",
                        Type = typeof(InArgument<TArg>)
                    }
                },
                Implementation = () => new If
                {
                    Condition = new InArgument<Boolean>(false),
                    Then = new Assign<TResult>
                    {
                        Value = new InArgument<TResult>(vbv),
                        To = new ArgumentReference<TResult>
                        {
                            ArgumentName = "Result"
                        }
                    }
                }
            };

            // Only InvalidWorkflowException is caught; any other exception from the run propagates
            // to the caller. Input is left unset, which does no harm because the Then branch never
            // runs.
            try { WorkflowInvoker.Invoke(result); }
            catch (InvalidWorkflowException ex) { return ex.Message; }

            return null;
        }

        /// <summary>
        /// Each property of dataContext becomes an input argument of the same name and type
        /// carrying its current value, so the expression can refer to those names; the value
        /// assigned to Result is returned. dataContext must not be null. When customAssemblies is
        /// given, their namespaces are imported first, so the expression can use those types
        /// unqualified.
        /// </summary>
        public static TResult Evaluate<TArg, TResult>(Dictionary<string, TArg> input, string expression, List<Assembly> customAssemblies, WorkflowDataContext dataContext)
        {
            var vbv = new VisualBasicValue<TResult>(expression);

            var result = new DynamicActivity<TResult>()
            {
                Implementation = () => new Assign<TResult>
                {
                    Value = new InArgument<TResult>(vbv),
                    To = new ArgumentReference<TResult>
                    {
                        ArgumentName = "Result"
                    }
                }
            };

            if (customAssemblies != null)
                ReferenceCustomTypes(result, customAssemblies);

            var args = new Dictionary<string, object>();

            // Add properties with the appropriate types to the dynamic activity
            foreach (PropertyDescriptor pd in dataContext.GetProperties())
            {
                // For example, a data context property Count of type int becomes an
                // InArgument<int> named Count, and its current value is placed in args under the
                // same name.
                Type generic = typeof(InArgument<>);
                Type pType = generic.MakeGenericType(pd.PropertyType);

                result.Properties.Add(new DynamicActivityProperty() { Name = pd.Name, Type = pType });
                args.Add(pd.Name, pd.GetValue(dataContext));
            }


            // The generic Invoke overload returns the activity's Result value directly, typed as
            // TResult.
            var evalResult = WorkflowInvoker.Invoke(result, args);

            return evalResult; ;
        }

        /// <summary>
        /// Imports every namespace found in each assembly, referencing the assembly by its simple
        /// name, and attaches the settings to target. The Visual Basic compiler then resolves type
        /// names in those namespaces when the expression is compiled. assembly.GetTypes throws when
        /// some of its types cannot be loaded.
        /// </summary>
        private static void ReferenceCustomTypes(object target, List<Assembly> assemblies)
        {
            VisualBasicSettings settings = new VisualBasicSettings();
            foreach (Assembly assembly in assemblies)
            {
                // Figure out the list of namespaces that appear in the assembly
                List<string> namespaceList = (from t in assembly.GetTypes()
                                              select t.Namespace).Distinct().ToList();

                // Add all namespaces in the assembly as “imports”
                foreach (string ns in namespaceList)
                {
                    settings.ImportReferences.Add(new VisualBasicImportReference()
                                                    {
                                                        Assembly = assembly.GetName().Name,
                                                        Import = ns
                                                    });
                }
            }

            // Set the “Settings” attached property on the target
            VisualBasic.SetSettings(target, settings);
        }
    }
}

/*
 * Models an action kept as content, whose stored properties name a method and the type that
 * declares it. IsApplicable checks the two run flags, then RelatesFromSuperClass queries the
 * metaclass-action system relation for a link between this action and the metaclass's inheritance
 * hierarchy. Perform resolves the owner type by name, CreateOwnerInstance builds an instance of
 * it, and ExecuteMethod invokes the named method on that instance or statically. Errors during
 * construction and invocation are logged through CYVIVEXKernel and not rethrown, so a failed
 * action just does nothing.
 */
using System;
using System.Linq;
using System.Reflection;
using System.ComponentModel.DataAnnotations;
using CYVIVEX.Content;
using CYVIVEX.Kernel.Attributes;
using CYVIVEX.Kernel.Logging;
using System.Collections.Generic;

namespace CYVIVEX.Kernel
{
    public class CYVIVEXAction : ContentClass, IUBIKAction, IUBIKObject
    {
        /// <summary>
        /// The null-conditional call returns null when no environment is given, instead of
        /// throwing.
        /// </summary>
        public static MetaClass SystemMetaClass(CYVIVEXEnvironment environment)
        {
            return environment?.GetSystemMetaClass(SystemObjects.ACTION);
        }

        #region Properties
        public virtual string METHODNAME
        {
            get
            {
                string methodName;
                // Gives null when the property is missing or cannot be read as a string;
                // ExecuteMethod uses this name to find the method through reflection.
                if (TryGetPropertyValue<string>(SystemStrings.METHODNAME, out methodName))
                {
                    return methodName;
                }
                return null;
            }
            set
            {
                TrySetPropertyValue<string>(SystemStrings.METHODNAME, value);
            }
        }

        public virtual string METHODOWNER
        {
            get
            {
                string methodOwner;
                // This type name is passed to Environment.GetTypeFromAssemblies in both Perform
                // and ExecuteMethod.
                if (TryGetPropertyValue<string>(SystemStrings.METHODOWNER, out methodOwner))
                {
                    return methodOwner;
                }
                return null;
            }
            set
            {
                TrySetPropertyValue<string>(SystemStrings.METHODOWNER, value);
            }
        }

        public virtual int Category
        {
            get
            {
                int category;
                if (TryGetPropertyValue<int>(SystemStrings.CATEGORY, out category))
                {
                    return category;
                }
                // Gives -1 when the category property cannot be read as an int.
                return -1;
            }
            set { TrySetPropertyValue<int>(SystemStrings.CATEGORY, value); }
        }

        public virtual SelectiveItem CategoryObject
        {
            get
            {
                BaseProperty prop;
                // Works on the selected item of the category system property, not its raw int; the
                // setter does nothing when that property does not exist.
                if (TryGetSystemProperty(SystemStrings.CATEGORY, out prop))
                {
                    return prop.SelectedItem;
                }
                return null;
            }
            set
            {
                BaseProperty prop;
                if (TryGetSystemProperty(SystemStrings.CATEGORY, out prop))
                {
                    prop.SelectedItem = value;
                }
            }
        }

        public virtual bool RunOnMetaClasses
        {
            get
            {
                bool value;
                if (TryGetPropertyValue(SystemStrings.RUN_ON_METACLASS, out value))
                {
                    return value;
                }
                // A missing flag counts as true, so an action with neither flag stored applies to
                // both metaclasses and instances.
                return true;
            }
            set
            {
                TrySetPropertyValue(SystemStrings.RUN_ON_METACLASS, value);
            }
        }

        public virtual bool RunOnInstances
        {
            get
            {
                bool value;
                if (TryGetPropertyValue(SystemStrings.RUN_ON_INSTANCE, out value))
                {
                    return value;
                }
                return true;
            }
            set
            {
                TrySetPropertyValue(SystemStrings.RUN_ON_INSTANCE, value);
            }
        }
        #endregion

        #region Methods
        [MethodCustomizing(true)]
        public virtual bool IsApplicable(BaseClass obj)
        {
            bool result = false;

            // Action is dependent to MetaClasses
            if (RunOnMetaClasses)
            {
                // A null obj fails both tests here and below, so IsApplicable returns false for
                // it.
                result = result || (obj is MetaClass && RelatesFromSuperClass((MetaClass)obj));
            }

            // Action is dependent to Instances
            if (!result && RunOnInstances)
            {
                result = result || (obj?.MetaClass != null && RelatesFromSuperClass(obj.MetaClass));
            }

            return result;
        }

        public virtual bool RelatesFromSuperClass(MetaClass mc)
        {
            // Collects the UIDs of every metaclass in the hierarchy returned for mc, so a link
            // from any of them to this action counts.
            IEnumerable<Guid> superClasses = mc.FullInheritanceHierarchy()
                                               .Select(m => m.UID);

            Query q = Query.CreateTemporaryInstance(Environment, Environment.GetSystemRelation(SystemObjects.SYSREL_METACLASS_ACTION).DataMetaClass);
            // Only existence matters, so the query stops after one matching row of the relation:
            // left side in the hierarchy set, right side equal to this action's UID.
            q.Limit = 1;
            q.AddSearchCriterion(_c.PropertyName.RelLeftUID, -1, superClasses, QuerySearchItemOperator.IsIn, true);
            q.AddSearchCriterion(_c.PropertyName.RelRightUID, -1, UID, QuerySearchItemOperator.Equals, true);

            return Environment.CYVIVEXDataFactory().EvaluateRecordCount(q) > 0;
        }

        [MethodCustomizing(true)]
        public virtual void Perform(BaseClass obj)
        {
            // If the type name does not resolve, CreateOwnerInstance returns null and
            // ExecuteMethod looks the type up again by itself.
            object ownerInstance = CreateOwnerInstance(Environment.GetTypeFromAssemblies(METHODOWNER), obj);
            ExecuteMethod(ownerInstance, obj);
        }

        protected virtual object CreateOwnerInstance(Type ownerType, BaseClass parameter)
        {
            object ownerInstance = null;
            if (ownerType != null)
            {
                try
                {
                    var constructors = ownerType.GetConstructors();

                    // check for constructor with passed BaseClass parameter
                    foreach (var constructor in constructors)
                    {
                        var constructorParameters = constructor.GetParameters();

                        // The loop does not stop at a match, so a later matching single-parameter
                        // constructor replaces the instance made by an earlier one; a null
                        // parameter matches none of them.
                        if (constructorParameters.Length == 1 &&
                            parameter != null &&
                            constructorParameters[0].ParameterType.IsAssignableFrom(parameter.GetType()))
                        {
                            ownerInstance = Activator.CreateInstance(ownerType, parameter);
                        }
                    }

                    // try default constructor
                    if (ownerInstance == null)
                    {
                        // Falls back to the parameterless constructor; if that throws, the
                        // exception is logged as 6137 and null is returned.
                        ownerInstance = Activator.CreateInstance(ownerType);
                    }
                }
                catch (Exception exc)
                {
                    CYVIVEXKernel.LogException(6137, this, exc);
                }
            }
            return ownerInstance;
        }

        protected virtual void ExecuteMethod(object instance, BaseClass parameter)
        {
            CYVIVEXKernel.LogVerbose(MethodInfo.GetCurrentMethod(), 40027, "About to execute " + METHODOWNER + "." + METHODNAME, this);
            try
            {
                // Static methods need no instance, so when construction failed the type is
                // resolved again from METHODOWNER.
                Type ownerType = instance?.GetType() ?? Environment.GetTypeFromAssemblies(METHODOWNER);
                // The lookup uses the name alone; if no such public method exists, method is null
                // and the IsStatic access below ends in the catch block, which logs 6136.
                MethodInfo method = ownerType.GetMethod(METHODNAME);

                // determine how to call the method
                if (method.IsStatic)
                {
                    // A static method always gets exactly one argument, the parameter.
                    method.Invoke(null, new object[] { parameter });
                }
                else if (instance != null)
                {
                    var methodParameters = method.GetParameters();
                    // A parameterless instance method is called without arguments, and a
                    // one-parameter method is called only when its parameter type accepts the
                    // runtime type of parameter; any other signature is logged as 50031.
                    if (methodParameters.Length == 0)
                    {
                        method.Invoke(instance, null);
                    }
                    else if (methodParameters.Length == 1 && 
                             methodParameters[0].ParameterType.IsAssignableFrom(parameter.GetType()))
                    {
                        method.Invoke(instance, new object[] { parameter });
                    }
                    else
                    {
                        CYVIVEXKernel.LogError(50031, this, MethodInfo.GetCurrentMethod(), "No matching parameter for method " + METHODOWNER + "." + METHODNAME + "(" + parameter.Name + ") or constructor.");
                    }
                }
                else
                {
                    // Reached for a non-static method when no owner instance could be built.
                    CYVIVEXKernel.LogError(50032, this, MethodInfo.GetCurrentMethod(), "No instance created for " + METHODOWNER + ".");
                }
            }
            catch (Exception exc)
            {
                CYVIVEXKernel.LogError(6136, this, MethodInfo.GetCurrentMethod(), "Exception was thrown when trying to find or execute " + METHODOWNER + "." + METHODNAME + "(" + parameter.Name + ") or constructor.");
                CYVIVEXKernel.LogException(6136, this, exc);
            }
        }
        #endregion
    }
}

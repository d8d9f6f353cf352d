namespace CYVIVEX.Compiler
{
    using System;
    using System.Collections.Generic;
    using System.Reflection;

    /// <summary>
    /// Calls NameSpace.ClassName.MethodName of a compiled assembly with MethodParameters; an
    /// instance method is called on a new instance of its class. Parameters beyond a trailing
    /// params array are packed into it, so an empty list fits a method such as
    /// TestObject(params BaseClass[] InVariables). A new instance whose class has a settable
    /// Environment property gets the Environment, so code run in it (e.g. a workflow call) reaches
    /// the caller's environment.
    /// </summary>
    public class Invoker
    {
        private readonly List<object> m_parameters = new List<object>();

        public Assembly Assembly { get; set; }

        public string NameSpace { get; set; }

        public string ClassName { get; set; }

        public string MethodName { get; set; }

        public CYVIVEX.Kernel.CYVIVEXEnvironment Environment { get; set; }

        public List<object> MethodParameters
        {
            get { return m_parameters; }
        }

        /// <summary>
        /// Loads the assembly from assemblyFile when none is set, then returns the method's result.
        /// </summary>
        public object InvokeMethod(string assemblyFile)
        {
            if (Assembly == null) Assembly = Assembly.LoadFrom(assemblyFile);

            string typeName = string.IsNullOrEmpty(NameSpace) ? ClassName : NameSpace + "." + ClassName;
            Type type = Assembly.GetType(typeName, true);
            MethodInfo method = type.GetMethod(MethodName, BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.Instance | BindingFlags.Static);
            if (method == null) throw new MissingMethodException(typeName, MethodName);

            ParameterInfo[] declared = method.GetParameters();
            object[] args = m_parameters.ToArray();
            if (declared.Length > 0 && declared[declared.Length - 1].IsDefined(typeof(ParamArrayAttribute), false))
            {
                int fixedCount = declared.Length - 1;
                Type elementType = declared[fixedCount].ParameterType.GetElementType();
                Array rest = Array.CreateInstance(elementType, Math.Max(0, args.Length - fixedCount));
                for (int i = 0; i < rest.Length; i++) rest.SetValue(args[fixedCount + i], i);
                object[] packed = new object[declared.Length];
                Array.Copy(args, packed, Math.Min(fixedCount, args.Length));
                packed[fixedCount] = rest;
                args = packed;
            }

            object target = method.IsStatic ? null : Activator.CreateInstance(type);
            PropertyInfo environment = target == null ? null : type.GetProperty("Environment", typeof(CYVIVEX.Kernel.CYVIVEXEnvironment));
            if (environment != null && environment.CanWrite) environment.SetValue(target, Environment);
            return method.Invoke(target, args);
        }
    }
}

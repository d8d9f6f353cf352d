using System;
using System.ComponentModel;

using CYVIVEX.Kernel;

namespace CYVIVEX.Kernel.Classification
{
	public class MinMaxValueClassification : SystemClassification
	{
		/// <summary>
		/// One shared instance per process; it is built from the environment of the first call.
		/// </summary>
		private static MinMaxValueClassification m_instance = null;
		/// <summary>
		/// Global unique identifier for the meta class of the object
		/// </summary>
		public static Guid GUID = new Guid("233C318B-45E0-4C4D-A37A-5547D2F83226");

		#region Instance control
		private static object lockObj = new object();
		/// <summary>
		/// The lock keeps two threads from each building an instance on first use.
		/// </summary>
		public static MinMaxValueClassification Instance(CYVIVEXEnvironment environment)
		{
			lock (lockObj)
				if (m_instance == null)
					m_instance = new MinMaxValueClassification(environment);
			return m_instance;
		}
		/// <summary>
		/// Clears the shared instance so the next Instance call builds a new one.
		/// </summary>
		public static void Terminate()
		{
			lock (lockObj)
				m_instance = null;
		}
		#endregion
		/// <summary>
		/// Initializes a new instance of the class MinMaxValueClassification.
		/// </summary>
		/// <param name="environment">
		/// Active application as a root of the containing objectmodel.
		/// </param>
		public MinMaxValueClassification(CYVIVEXEnvironment environment)
			: base(GUID, environment)
		{
            CodedName = "SYSCLS_MIN_MAX_VALUE";
			CodedNamespace = "System.Classification.Content";
			CodedDescription = "Min/Max Value classification object";
		}
        /// <summary>
        /// Overridden to assign to the MinNormMaxValueClassification.
        /// </summary>
		public override MetaClass Inheritance
		{
			// The parent is always MinNormMaxValueClassification and is looked up again from the
			// environment on every read.
			get
			{
				return Environment.CYVIVEXDataFactory().MetaClass(MinNormMaxValueClassification.GUID);
			}
			set
			{
				// The inheritance is fixed; any attempt to set it throws.
				throw new System.NotSupportedException();
			}
		}
	}
}

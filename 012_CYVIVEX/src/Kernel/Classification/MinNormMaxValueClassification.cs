using System;

using CYVIVEX.Kernel;

namespace CYVIVEX.Kernel.Classification
{
	public class MinNormMaxValueClassification : SystemClassification
	{
		/// <summary>
		/// One shared instance per process; the environment passed on later calls is ignored.
		/// </summary>
		private static MinNormMaxValueClassification m_instance = null;
		/// <summary>
		/// Global unique identifier for the meta class of the object
		/// </summary>
		public static Guid GUID = new Guid("DCD66C9E-8B98-4535-A7A3-792B6A47FFDD");

		#region Instance control
		private static object lockObj = new object();
		/// <summary>
		/// The lock keeps two threads from each building an instance on first use.
		/// </summary>
		public static MinNormMaxValueClassification Instance(CYVIVEXEnvironment environment)
		{
			lock (lockObj)
				if (m_instance == null)
					m_instance = new MinNormMaxValueClassification(environment);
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
		/// Initializes a new instance of the class MinNormMaxValueClassification.
		/// </summary>
		/// <param name="environment">
		/// Active application as a root of the containing objectmodel.
		/// </param>
		public MinNormMaxValueClassification(CYVIVEXEnvironment environment)
			: base(GUID, environment)
		{
            CodedName = "SYSCLS_MIN_NORM_MAX_VALUE";
			CodedNamespace = "System.Classification.Content";
			CodedDescription = "Min/Norm/Max Value classification object";
		}
	}
}

using System;

using CYVIVEX.Kernel;

namespace CYVIVEX.Kernel.Classification
{
	public class LiveValueClassification : SystemClassification
	{


		/// <summary>
		/// Global unique identifier for the meta class of the object
		/// </summary>
		public static Guid GUID = new Guid("5E5B8B25-AB79-4743-A7DB-F1CFC914CE19");

        #region Instance control
        /// <summary>
        /// One shared instance per process; the environment passed on later calls is ignored.
        /// </summary>
        static object lockObj = new object();
		static LiveValueClassification m_instance = null;
		/// <summary>
		/// The first environment passed creates the instance; Terminate clears it so the next call
		/// builds a new one.
		/// </summary>
		public static LiveValueClassification Instance(CYVIVEXEnvironment environment)
		{
			lock (lockObj)
				if (m_instance == null)
					m_instance = new LiveValueClassification(environment);
			return m_instance;
		}
		/// <summary>
		/// Drops the shared instance; callers that still hold the old reference keep using it.
		/// </summary>
		public static void Terminate()
		{
			lock (lockObj)
				m_instance = null;
		}
		#endregion
		/// <summary>
		/// Initializes a new instance of the class LiveValueClassification.
		/// </summary>
		/// <param name="environment">
		/// Active application as a root of the containing objectmodel.
		/// </param>
		public LiveValueClassification(CYVIVEXEnvironment environment)
			: base(GUID, environment)
		{
            CodedName = "SYSCLS_LIVEVALUE";
			CodedNamespace = "System.Classification.Content";
            CodedDescription = "Live Value classification object";

		}
	}
}

/*
 * Provides one shared system definition provider, created on the first read of Instance. It passes
 * seven system definition sets to its base class and reports the kernel module's ID as its own.
 */
using System;

using CYVIVEX.Kernel;


namespace CYVIVEX.Data
{
	public class DLMSystemDefinitionProvider : SystemDefinitionProviderBase
	{
		private static DLMSystemDefinitionProvider instance = null;
		public static DLMSystemDefinitionProvider Instance
		{
			get
			{
				return instance ?? (instance = new DLMSystemDefinitionProvider());
			}			
		}

		/// <summary>
		/// The private constructor leaves Instance as the only way to get a provider; the
		/// definition sets reach the base in the order listed.
		/// </summary>
		private DLMSystemDefinitionProvider() : base
		(
			new ISystemDefinitions[]
			{
				new CYVIVEX.Data.SystemDefinitions.SystemDefinitions_V400(),
				new CYVIVEX.Data.SystemDefinitions.SystemDefinitions_V430a(),
				new CYVIVEX.Data.SystemDefinitions.SystemDefinitions_V440a(),
				new CYVIVEX.Data.SystemDefinitions.V450.SystemDefinitions_V450a(),
				new CYVIVEX.Data.SystemDefinitions.SystemDefinitions_V460a(),
				new CYVIVEX.Data.SystemDefinitions.SystemDefinitions_V470a(),
				new CYVIVEX.Data.SystemDefinitions.SystemDefinitions_V480a()
			}
		)  { }

		public override Guid ModuleID
		{
			get { return CYVIVEXEnvironment.CYVIVEX_KERNEL_MODULE_ID; }
		}
	}
}

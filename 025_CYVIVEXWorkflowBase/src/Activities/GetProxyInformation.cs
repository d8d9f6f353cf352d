/*
 * Workflow activities for the data exchange layer and for files. Three of them read information
 * from a Proxy: its import and export bookkeeping, a single external key value, or details of its
 * target object. A fourth loads a proxy by external key values through a ProxyManager. Two file
 * activities write text and copy or move files. Most of them report failure as false or null in
 * Result rather than letting the workflow fault.
 */
using System;
using System.Activities;

using CYVIVEX.Kernel;
using CYVIVEX.WorkflowBase.Attributes;
using CYVIVEX.WorkflowBase.Designers;

namespace CYVIVEX.WorkflowBase.Activities
{
	/// <summary>
	/// Copies every import and export field of a proxy into optional outputs and returns true once
	/// all of them have been assigned.
	/// </summary>
	[Category("CYVIVEX Data Exchange")]
	[DisplayName("GetProxyInformation")]
    [System.ComponentModel.Designer(typeof(CYVIVEXDefaultActivityDesigner))]
    public class GetProxyInformation : NativeActivity<bool>, IUBIKActivity
	{
        [RequiredArgument]
        public InArgument<global::CYVIVEX.Interface.Proxy> ProxyObject { get; set; }

        // optional
        public OutArgument<BaseClass> Target { get; set; }
        public OutArgument<global::CYVIVEX.Interface.ProxyImportStatus> ImportStatus { get; set; }
        public OutArgument<global::CYVIVEX.Interface.ProxyExportStatus> ExportStatus { get; set; }
        /// <summary>
        /// The target version outputs come from the proxy's TargetImportVersion and
        /// TargetExportVersion, and the plain ones from ImportVersion and ExportVersion.
        /// </summary>
        public OutArgument<int> ImportTargetVersion { get; set; }
        public OutArgument<int> ExportTargetVersion { get; set; }
        public OutArgument<int> ImportVersion { get; set; }
        public OutArgument<int> ExportVersion { get; set; }
        public OutArgument<DateTime> ImportTimeStamp { get; set; }
        public OutArgument<DateTime> ExportTimeStamp { get; set; }
        /// <summary>
        /// The external time stamps come from the proxy's EXTERNAL_IMPORT_TS and
        /// EXTERNAL_EXPORT_TS, and the hashes below from IMPORT_HASH and EXPORT_HASH.
        /// </summary>
        public OutArgument<DateTime> ExternalImportTimeStamp { get; set; }
        public OutArgument<DateTime> ExternalExportTimeStamp { get; set; }
        public OutArgument<int> ImportHash { get; set; }
        public OutArgument<int> ExportHash { get; set; }
        public OutArgument<bool> ImportDeleted { get; set; }
        public OutArgument<bool> ExportDeleted { get; set; }


        protected override void Execute(NativeActivityContext context)
        {
            bool result = false;
            global::CYVIVEX.Interface.Proxy derivate = ProxyObject.Get(context);

            // A null proxy returns false, with nothing logged and no output assigned.
            if (derivate != null)
            {
                // If a getter or Set throws, the assignments before it stay done and the rest are
                // skipped. The message is logged with id -1 under the activity's name, and the
                // result stays false.
                try
                {
                    Target.Set(context, derivate.Target);
                    ImportStatus.Set(context, derivate.ImportStatus);
                    ExportStatus.Set(context, derivate.ExportStatus);
                    ImportDeleted.Set(context, derivate.ImportDeleted);
                    ExportDeleted.Set(context, derivate.ExportDeleted);
                    ImportTargetVersion.Set(context, derivate.TargetImportVersion);
                    ExportTargetVersion.Set(context, derivate.TargetExportVersion);
                    ImportVersion.Set(context, derivate.ImportVersion);
                    ExportVersion.Set(context, derivate.ExportVersion);
                    ImportTimeStamp.Set(context, derivate.ImportTimeStamp);
                    ExportTimeStamp.Set(context, derivate.ExportTimeStamp);
                    ExternalImportTimeStamp.Set(context, derivate.EXTERNAL_IMPORT_TS);
                    ExternalExportTimeStamp.Set(context, derivate.EXTERNAL_EXPORT_TS);
                    ImportHash.Set(context, derivate.IMPORT_HASH);
                    ExportHash.Set(context, derivate.EXPORT_HASH);

                    result = true;
                }
                catch (Exception e)
                {
                    CYVIVEX.Kernel.CYVIVEXKernel.LogWorkflowOutput(-1, e.Message, null, "GetProxyInformation");
                }
            }

            this.Result.Set(context, result);
        }
	}


    /// <summary>
    /// Returns an import value of a proxy, but only for a name listed among the external primary
    /// keys of its meta class.
    /// </summary>
    [Category("CYVIVEX Data Exchange")]
    [DisplayName("GetProxyKeyValue<T>")]
    [System.ComponentModel.Designer(typeof(CYVIVEXDefaultActivityDesigner))]
    public class GetProxyKeyValue<T> : NativeActivity<bool>, IUBIKActivity
    {
        [RequiredArgument]
        public InArgument<global::CYVIVEX.Interface.Proxy> ProxyObject { get; set; }

        [RequiredArgument]
        public InArgument<string> KeyName { get; set; }

        public OutArgument<T> Value { get; set; }

        protected override void Execute(NativeActivityContext context)
        {
            bool result = false;
            global::CYVIVEX.Interface.Proxy derivate = ProxyObject.Get(context);
            string propName = KeyName.Get(context);
            T val;
            DateTime? ts;

            // The cast through object compiles whatever MetaClass's static type is; at run time
            // the meta class must be a MetaProxy or the cast throws.
            Kernel.CYVIVEXClassList<Kernel.MetaProperty> list = ((global::CYVIVEX.Interface.MetaProxy)(object)derivate.MetaClass).ExternalPrimaryKeys();

            if (list != null && list.Count > 0)
            {
                // Names are compared with ==, which is ordinal and case-sensitive, so key "Id"
                // does not match a requested "ID". An empty or null key list returns false.
                Kernel.MetaProperty item = list.Find(x => x.Name == propName);

                if (item != null)
                {
                    // The import side is always read, and the time stamp is discarded.
                    result = derivate.TryGetImportValue<T>(propName, out val, out ts);

                    if (result)
                    {
                        Value.Set(context, val);
                    }
                }
            }

            this.Result.Set(context, result);
        }
    }

    /// <summary>
    /// Reads the version, creation and update time stamps, and update session from the proxy's
    /// target object.
    /// </summary>
    [Category("CYVIVEX Data Exchange")]
    [DisplayName("GetProxyTargetInformation")]
    [System.ComponentModel.Designer(typeof(CYVIVEXDefaultActivityDesigner))]
    public class GetProxyTargetInformation : NativeActivity<bool>, IUBIKActivity
    {
        [RequiredArgument]
        public InArgument<global::CYVIVEX.Interface.Proxy> ProxyObject { get; set; }

        // optional
        public OutArgument<BaseClass> Target { get; set; }
        public OutArgument<int> Version { get; set; }
        public OutArgument<DateTime> CreationTimeStamp { get; set; }
        public OutArgument<DateTime> UpdateTimeStamp { get; set; }
        public OutArgument<CYVIVEXSession>  UpdateSession { get; set; }


        protected override void Execute(NativeActivityContext context)
        {
            bool result = false;
            global::CYVIVEX.Interface.Proxy derivate = ProxyObject.Get(context);

            // Both the proxy and its target must exist; otherwise false is returned without
            // logging.
            if (derivate != null && derivate.Target != null)
            {
                try
                {
                    Target.Set(context, derivate.Target);
                    Version.Set(context, derivate.Target.Version);
                    CreationTimeStamp.Set(context, derivate.Target.CreationTimeStamp);
                    UpdateTimeStamp.Set(context, derivate.Target.UpdateTimeStamp);
                    UpdateSession.Set(context, derivate.Target.UpdateSession);

                    result = true;
                }
                catch (Exception e)
                {
                    // As in GetProxyInformation, outputs assigned before the exception stay
                    // assigned.
                    CYVIVEX.Kernel.CYVIVEXKernel.LogWorkflowOutput(-1, e.Message, null, "GetProxyTargetInformation");
                }
            }

            this.Result.Set(context, result);
        }
    }


    /// <summary>
    /// Finds the proxy identified by a set of external key values through the meta proxy's
    /// ProxyManager; Success mirrors whether Result holds a proxy.
    /// </summary>
    [Category("CYVIVEX Data Exchange")]
    [System.ComponentModel.Designer(typeof(CYVIVEXDefaultActivityDesigner))]
    public class GetProxyByExternalKeys : NativeActivity<global::CYVIVEX.Interface.Proxy>, IUBIKActivity
    {
        [RequiredArgument]
        public InArgument<global::CYVIVEX.Interface.MetaProxy> MetaProxy { get; set; }

        [RequiredArgument]
        public InArgument<System.Collections.Generic.List<global::CYVIVEX.Interface.ExternalPrimaryKey<object>>> ExternalKeys { get; set; }

        public OutArgument<Boolean> Success { get; set; }


        protected override void Execute(NativeActivityContext context)
        {
            global::CYVIVEX.Interface.MetaProxy metaProxy = MetaProxy.Get(context);
            System.Collections.Generic.List<global::CYVIVEX.Interface.ExternalPrimaryKey<object>> externalKeys = ExternalKeys.Get(context);

            // The defaults are written first, so every early exit leaves Result null and Success
            // false.
            Result.Set(context, null);
            Success.Set(context, false);

            // check parameters
            if (externalKeys.Count > 0)
            {
                global::CYVIVEX.Interface.ProxyManager pm;

                // An empty key list never reaches this point. Without a ProxyManager for the meta
                // proxy, or if TryLoadProxy finds nothing, the defaults remain.
                if (Utilities.TryGetProxyManager(metaProxy, out pm))
                {
                    global::CYVIVEX.Interface.Proxy proxy;

                    // ToArray passes the keys as an array in list order.
                    if (pm.TryLoadProxy(metaProxy, externalKeys.ToArray(), out proxy))
                    {
                        Result.Set(context, proxy);
                        Success.Set(context, true);
                    }
                }
            }
        }
    }




	/// <summary>
	/// Writes Text to Destination, replacing or appending, with the encoding named in
	/// OutputEncoding as resolved by Utilities.EvaluateEncoding.
	/// </summary>
	[Category("CYVIVEX File Primitives")]
	public class WriteToFile : NativeActivity<bool>, IUBIKActivity
	{
		[RequiredArgument]
		public InArgument<string> Destination { get; set; }
		public InArgument<string> Text { get; set; }
		public InArgument<bool> Append { get; set; }
		public InArgument<string> OutputEncoding { get; set; }



		protected override void Execute(NativeActivityContext context)
		{
			bool result = false;
			string file = Destination.Get(context);
			string text = Text.Get(context);
            string encoding = OutputEncoding.Get(context);
			bool append = Append.Get(context);

			// A null, empty or whitespace path returns false without touching the file system.
			if (!string.IsNullOrWhiteSpace(file))
			{
				try
				{
                    System.Text.Encoding enc = Utilities.EvaluateEncoding(encoding);

					// AppendAllText creates the file when it is missing; WriteAllText creates or
					// truncates it.
					if (append)
					{
						System.IO.File.AppendAllText(file, text, enc);
					}
					else
					{
						System.IO.File.WriteAllText(file, text, enc);
					}
					
					result = true;

					this.Result.Set(context, result);
				}
				catch
				{
					// Any exception, including one from resolving the encoding, is swallowed
					// without logging and yields false.
					result = false;

					this.Result.Set(context, result);
				}
			}

			this.Result.Set(context, result);
		}
    }

    /// <summary>
    /// Copies or moves SourceFileName to TargetFileName, honouring Overwrite for an existing
    /// target, and returns true when the operation ran.
    /// </summary>
    [Category("CYVIVEX File Primitives")]
    public class CopyMoveFile : NativeActivity<bool>, IUBIKActivity
    {
        [RequiredArgument]
        public InArgument<string> SourceFileName { get; set; }
        [RequiredArgument]
        public InArgument<string> TargetFileName { get; set; }
        public InArgument<bool> Move { get; set; }
        public InArgument<bool> Overwrite { get; set; }

        protected override void Execute(NativeActivityContext context)
        {
            bool result = false;
            string sourceName = SourceFileName.Get(context);
            string targetName = TargetFileName.Get(context);


            try
            {
                // A missing source gives false, and nothing else happens.
                result = System.IO.File.Exists(sourceName);

                if (result)
                {
                    if (!Move.Get(context))
                    {
                        // Copy with overwrite set to true replaces an existing target.
                        if (Overwrite.Get(context))
                        {
                            System.IO.File.Copy(sourceName, targetName, Overwrite.Get(context));
                            result = true;
                        }
                        else
                        {
                            // Without Overwrite, an existing target gives false up front instead
                            // of an exception from Copy.
                            if (!System.IO.File.Exists(targetName))
                            {
                                System.IO.File.Copy(sourceName, targetName, Overwrite.Get(context));
                                result = true;
                            }
                            else result = false;
                        }
                    }
                    else
                    {
                        // deleted starts true, so a move to a free target proceeds directly.
                        // Example: the target exists and Overwrite is false, so deleted becomes
                        // false, nothing moves and the result is false.
                        bool deleted = true;

                        result = false;

                        if (System.IO.File.Exists(targetName))
                        {
                            deleted = false;

                            if (Overwrite.Get(context))
                            {
                                // Whether the move happens rests on TryDeleteFile; if it reports
                                // false, the source and target are left as they were.
                                deleted = Utilities.TryDeleteFile(targetName);
                            }
                        }

                        if (deleted)
                        {
                            // File.Move throws if the target exists, hence the deletion before it.
                            System.IO.File.Move(sourceName, targetName);
                            result = true;
                        }
                    }
                }

                this.Result.Set(context, result);
            }
            catch
            {
                // Exceptions such as an access error, a locked file or a missing target directory
                // end in false, not a fault.
                result = false;

                this.Result.Set(context, result);
            }

            this.Result.Set(context, result);
        }
    }
}

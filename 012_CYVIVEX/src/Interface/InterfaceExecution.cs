/*
 * Runs one execution of a configured interface and records its outcome on this content object.
 * Execute reads the update mode from a stored property, asks an overridable factory for a matching
 * executor, runs it, stores a copy of the returned per-proxy results, then logs and saves each
 * result before setting the final status. Status, update mode, timestamps and the logging flag
 * live in properties of the underlying object, while the result list is kept in memory behind a
 * lock. Each lifecycle step raises a public event first and then calls a protected virtual hook,
 * so subscribers and subclasses both see the same points.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using CYVIVEX.Kernel;
using CYVIVEX.Content;
using System.Reflection;
using CYVIVEX.Kernel.Attributes;

namespace CYVIVEX.Interface
{
    /// <summary>
    /// The Cyvivex Content Class which represents an execution of an Interface
    /// </summary>
    public class InterfaceExecution : ContentClass
    {
        /// <summary>
        /// Returns null for a null environment; otherwise looks up the system meta class registered
        /// for interface executions.
        /// </summary>
        public static MetaClass SystemMetaClass(CYVIVEXEnvironment environment)
        {
            if (environment == null)
                return null;
            return environment.GetSystemMetaClass(SystemObjects.INTERFACE_EXECUTION);
        }


        // This is basically the same method as in InterfaceAdminLinkClass but slightly changed since this is not derived from this class
        // and the AdminLink is not needed (and could even be out of sync)
        private CYVIVEXClassList<MetaProxy> TargetMetaProxies()
        {
            // Target meta proxies come only from a meta class that is an InterfaceAdministration;
            // any other meta class yields null, which NotExecutedProxies treats as "no targets"
            // and Execute hands straight to the executor.
            if (MetaClass is InterfaceAdministration)
                return ((InterfaceAdministration)MetaClass)?.TargetMetaProxies();

            return null;
        }

        /// <summary>
        /// Lock object guarding every read and write of m_results, so a results copy is never taken
        /// while the list is being replaced.
        /// </summary>
        private object resultsCache = new object();
        /// <summary>
        /// Can become null through the setter; the getter turns that into an empty list.
        /// </summary>
        private IList<ProxyUpdateInformationBase> m_results = new List<ProxyUpdateInformationBase>();

        /// <summary>
        /// Allows to getand set the results of an InterfaceExecution
        /// 
        /// The Results list also won't be updated if the list returned by Results it modified
        /// </summary>
        public IList<ProxyUpdateInformationBase> Results
        {
            // Each read builds a new list under the lock, so callers may change what they get
            // without touching the stored results, and repeated reads return separate copies.
            get
            {
                lock (resultsCache)
                {
                    return m_results != null ? new List<ProxyUpdateInformationBase>(m_results) : new List<ProxyUpdateInformationBase>();
                }
            }
            internal set
            {
                lock (resultsCache)
                {
                    // A null value is stored as null rather than as an empty list; any other value
                    // is copied, so later changes to the caller's list are not seen here.
                    m_results = value == null
                        ? null : new List<ProxyUpdateInformationBase>(value);
                }
            }
        }

        /// <summary>
        /// Backed by an int system property; if the property is missing the getter reports
        /// Undefined and the setter silently does nothing.
        /// </summary>
        public virtual InterfaceExecutionStatus Status
        {
            get
            {
                if (TryGetSystemProperty(SystemStrings.INTERFACE_EXECUTION_STATUS, typeof(Property<int>), out BaseProperty _p))
                    return (InterfaceExecutionStatus)((Property<int>)_p).Value;
                return InterfaceExecutionStatus.Undefined;
            }
            set
            {
                if (TryGetSystemProperty(SystemStrings.INTERFACE_EXECUTION_STATUS, typeof(Property<int>), out BaseProperty _p))
                    ((Property<int>)_p).Value = (int)value;
            }
        }

        /// <summary>
        /// Decides which executor Execute builds; like Status, a missing property reads as
        /// Undefined, which leads Execute to throw.
        /// </summary>
        public virtual InterfaceUpdateModes UpdateType
        {
            get
            {
                if (TryGetSystemProperty(SystemStrings.INTERFACE_UPDATE_TYPE, typeof(Property<int>), out BaseProperty _p))
                    return (InterfaceUpdateModes)((Property<int>)_p).Value;
                return InterfaceUpdateModes.Undefined;
            }
            set
            {
                if (TryGetSystemProperty(SystemStrings.INTERFACE_UPDATE_TYPE, typeof(Property<int>), out BaseProperty _p))
                    ((Property<int>)_p).Value = (int)value;
            }
        }

        /// <summary>
        /// Collects every object reached through the execution-to-proxy system relation, keeping
        /// only Proxy instances, so each returned target has a non-null InterfaceObject; without
        /// that relation the list is empty.
        /// </summary>
        public virtual IList<InterfaceAdminTarget> Targets()
        {
            List<InterfaceAdminTarget> targets = new List<InterfaceAdminTarget>();

            Relationship r = Environment.GetSystemRelation(SystemObjects.RELATION_INTERFACE_EXECUTION_PROXY);

            if (r != null)
            {
                foreach (RelationalObject ro in RelatesTo(r))
                {
                    if (ro is Proxy)
                        targets.Add(new InterfaceAdminTarget { InterfaceObject = ro as Proxy });
                }
            }
            return targets;
        }

        public virtual IList<InterfaceAdminTarget> Targets(MetaProxy metaProxy)
        {
            IList<InterfaceAdminTarget> targets = Targets();

            IList<InterfaceAdminTarget> filteredTargets = new List<InterfaceAdminTarget>();

            foreach (var target in targets)
            {
                // Keeps targets whose meta class is the given meta proxy or derived from it, e.g.
                // a target of a subtype of metaProxy is kept and one of an unrelated type is
                // dropped.
                if (target.InterfaceObject.MetaClass.IsDerivateOf(metaProxy))
                {
                    filteredTargets.Add(target);
                }
            }

            return filteredTargets;
        }

        /// <summary>
        /// This Method can be overridden to check some prerequisites a execution depends on. 
        /// </summary>
        /// <returns></returns>
        internal virtual bool ExecutionAllowed()
        {
            // Both conditions must hold: the status must be Scheduled, and the before-start event
            // and hook must not set Cancel. Execute does not call this itself, and the
            // before-start event is only raised when the status check passes.
            return Status == InterfaceExecutionStatus.Scheduled && !InternalOnBeforeInterfaceStarted();
        }

        internal virtual void SetTerminatedStatus()
        {
            Status = InterfaceExecutionStatus.Terminated;
        }


        /// <summary>
        /// This method is called to perfom an Interface Update
        /// </summary>
        [MethodCustomizing(true)]
        public virtual void Execute(Dictionary<string,object> attributes = null)
        {
            IInterfaceExecutor IExecutor = null;

            // A failing factory is logged below and leaves the executor null, which then ends in
            // the NotImplementedException at the end of this method.
            try
            {
                switch (UpdateType)
                {
                    case InterfaceUpdateModes.Export:
                        IExecutor = GetExportExecutor();
                        break;
                    case InterfaceUpdateModes.Import:
                        IExecutor = GetImportExecutor();
                        break;
                    case InterfaceUpdateModes.ReadFromExternal:
                        IExecutor = GetExternalDataReader();
                        break;
                    case InterfaceUpdateModes.WriteToExternal:
                        IExecutor = GetExternalDataWriter();
                        break;
                    case InterfaceUpdateModes.Dispatch:
                        IExecutor = GetDispatchingExecutor();
                        break;
                    case InterfaceUpdateModes.PollFromExternal:
                        IExecutor = GetExternalPollingExecutor();
                        break;
                    case InterfaceUpdateModes.ResetProxy:
                        IExecutor = GetResetProxyExecutor(attributes);
                        break;
                    case InterfaceUpdateModes.Undefined:
                        break;
                }
            }
            catch (Exception e)
            {
                // Factory exceptions are logged and not rethrown here.
                CYVIVEXKernel.LogException(80004, this, e);
            }


            // Reached with a null executor for Undefined, for modes whose factory returns null,
            // and for ResetProxy without a usable proxy attribute.
            if (IExecutor != null)
            {
                // The start time and the Started status are written before the executor runs, and
                // the object is saved so the Started state is persisted before any long-running
                // work.
                ExecutionStartedTS = DateTime.Now;

                InternalOnInterfaceStarted();

                Status = InterfaceExecutionStatus.Started;
                Save();

                // Only extended executors receive the caller's attributes; plain executors ignore
                // them.
                if (IExecutor is IExtendedInterfaceExecutor)
                {
                    ((IExtendedInterfaceExecutor) IExecutor).Attributes = attributes;
                }
                // May be null when the meta class is not an InterfaceAdministration.
                IExecutor.TargetMetaProxies = TargetMetaProxies();

                IList<ProxyUpdateInformationBase> result = null;

                bool error = false;

                try
                {
                    result = IExecutor.Execute();
                    // A null result counts as an error, and Results keeps its previous content; an
                    // exception from the executor is logged and also marks an error.
                    error = result == null;

                    if (result != null)
                        Results = result;
                }
                catch (Exception e)
                {
                    CYVIVEXKernel.LogException(5200, this, e);
                    error = true;
                }

                // With a non-null result, the error flag is recomputed entirely from the per-proxy
                // error codes inside LogInterfaceExecutionResults.
                if (result != null)
                {
                    LogInterfaceExecutionResults(out error);
                }


                // The finished event fires before the end time and the final status are set, so
                // handlers still see Started as the status.
                InternalOnInterfaceFinished();

                ExecutionFinishedTS = DateTime.Now;
                // Error when the executor returned null, threw, or any result carried an error
                // code; otherwise Finished.
                Status = error ? InterfaceExecutionStatus.Error : InterfaceExecutionStatus.Finished;
                return;
            }
            // Also reached when a factory threw, after its exception was logged.
            throw new NotImplementedException("The configured Interfaceupdate mode is not supported !");
        }

        /// <summary>
        /// Using polling interface updates it's possible for certain Proxies to not being used at all since the
        /// JustInTime relationship points to an interface, not to a certain time. To check if there are Proxies remaining 
        /// in this state you can use this method.
        /// </summary>
        /// <returns></returns>
        public CYVIVEXClassList<Proxy> NotExecutedProxies()
        {
            // Stays empty when there are no target meta proxies, so an empty result can mean
            // either "all processed" or "nothing to check".
            CYVIVEXClassList<Proxy> notExecutedProxies = new CYVIVEXClassList<Proxy>();
            CYVIVEXClassList<MetaProxy> targetMetaProxies = TargetMetaProxies();

            if (targetMetaProxies != null)
            {
                // UIDs of proxies that appear in any result, including results with an error code;
                // results without a proxy instance are skipped.
                HashSet<Guid> processedProxyUids = new HashSet<Guid>();
                foreach (ProxyUpdateInformationBase result in Results)
                {
                    if (result.ProxyInstance != null)
                        processedProxyUids.Add(result.ProxyInstance.UID);
                }

                // Example: a target meta proxy with instances A, B and C and results naming A and
                // C returns only B. A proxy reachable from two target meta proxies can be added
                // twice.
                foreach (MetaProxy m in targetMetaProxies)
                {
                    foreach (RelationalObject r in m.AllInstances(null))
                    {
                        if (r is Proxy && !processedProxyUids.Contains(r.UID))
                            notExecutedProxies.Add((Proxy)r);
                    }
                }
            }

            return notExecutedProxies;
        }


        /// <summary>
        /// A missing property reads as default(DateTime), that is DateTime.MinValue, and writes to
        /// a missing property are ignored; the same holds for the other timestamps.
        /// </summary>
        public DateTime ScheduledTS
        {
            get
            {
                if (TryGetProperty("SCHEDULED_TS", typeof(DateTime), out BaseProperty _p))
                    return ((Property<DateTime>)_p).Value;
                return new DateTime();
            }
            set
            {
                if (TryGetProperty("SCHEDULED_TS", typeof(DateTime), out BaseProperty _p))
                    ((Property<DateTime>)_p).Value = value;
            }
        }


        public DateTime ExecutionStartedTS
        {
            get
            {
                if (TryGetProperty("EXECUTION_TS", typeof(DateTime), out BaseProperty _p))
                    return ((Property<DateTime>)_p).Value;
                return new DateTime();
            }
            set
            {
                if (TryGetProperty("EXECUTION_TS", typeof(DateTime), out BaseProperty _p))
                    ((Property<DateTime>)_p).Value = value;
            }
        }

        public DateTime ExecutionFinishedTS
        {
            get
            {
                if (TryGetProperty("EXECUTION_END_TS", typeof(DateTime), out BaseProperty _p))
                    return ((Property<DateTime>)_p).Value;
                return new DateTime();
            }
            set
            {
                if (TryGetProperty("EXECUTION_END_TS", typeof(DateTime), out BaseProperty _p))
                    ((Property<DateTime>)_p).Value = value;
            }
        }

        /// <summary>
        /// Reads and writes the object linked under this key; no checks are done here.
        /// </summary>
        public BaseClass InfoTag
        {
            get
            {
                return GetLinkedObject("INFO_TAG");
            }
            set
            {
                SetLinkedObject("INFO_TAG", value);
            }
        }

        public bool EnableExtensiveInterfaceLogging
        {
            get
            {
                // Counts as false when the property is missing.
                return TryGetProperty("ENABLE_EXTENSIVE_LOGGING", typeof(bool), out BaseProperty _p) && ((Property<bool>)_p).Value;
            }
            set
            {
                if (TryGetProperty("ENABLE_EXTENSIVE_LOGGING", typeof(bool), out BaseProperty _p))
                    ((Property<bool>)_p).Value = value;
            }
        }


        /// <summary>
        /// This method processes the Results of an interface execution which are of importance because some logging has to be made
        /// if one or more errors have occured
        /// </summary>
        /// <param name="error">This variable indicates if the overall InterfaceExecution has been finished with or without errors
        /// so the caller must check the value of this parameter and react accordingly </param>
        private void LogInterfaceExecutionResults(out bool error)
        {
            // Starts as no error; it only turns true if at least one result carries an error code.
            error = false;

            if (Results != null)
            {
                // Extensive logging needs both the flag and a text creator; a null creator only
                // produces a warning and does not stop result processing.
                if (EnableExtensiveInterfaceLogging)
                {
                    IExtensiveInterfaceLogTextCreator textCreator = GetExtensiveInterfaceLogTextCreator();

                    if (textCreator != null)
                    {
                        textCreator.LogExtensiveInterfaceLog(Results);
                    }
                    else
                    {
                        CYVIVEXKernel.LogWarning(MethodBase.GetCurrentMethod(), 20001, this, "EnableExtensiveInterfaceLogging is set to true but extensiveInterfaceLogTextCreator is null.");
                    }
                }

                // Collects the failing results so the interface-level error event gets them all at
                // once after the loop, following the per-proxy events.
                List<ProxyUpdateInformationBase> errorResults = new List<ProxyUpdateInformationBase>();
                // One update-information object naming this execution is shared by every save in
                // the loop.
                ObjectUpdateInformation updateInformation = new ObjectUpdateInformation { InterfaceExecution = this };

                foreach (ProxyUpdateInformationBase result in Results)
                {
                    // Each result raises exactly one of the per-proxy finished or error
                    // notifications, and is saved either way.
                    if (result.ErrorCode == ProxyUpdateErrorCode.NoError)
                    {
                        InternalOnProxyFinished(result);
                    }
                    else
                    {
                        errorResults.Add(result);
                        InternalOnProxyError(result);
                    }

                    // First save the proxy
                    if (result.ProxyInstance != null)
                        result.ProxyInstance.Save(updateInformation);

                    // Save the associated CYVIVEX Object afterwards
                    if (result.CyvivexInstance != null)
                        result.CyvivexInstance.Save(updateInformation);
                }

                // The interface-level error notification is raised only once, and only when at
                // least one result failed.
                if (errorResults.Count > 0)
                {
                    error = true;
                    InternalOnInterfaceError(errorResults);
                }
            }
        }

        [MethodCustomizing(true)]
        protected virtual IInterfaceExecutor GetExportExecutor()
        {
            // Export and import are the only modes with a built-in executor; the other factories
            // return null unless overridden.
            return new ExportExecutor(Environment);
        }

        [MethodCustomizing(true)]
        protected virtual IInterfaceExecutor GetImportExecutor()
        {
            return new ImportExecutor(Environment);
        }

        /// <summary>
        /// Returning null here makes Execute throw for this mode.
        /// </summary>
        [MethodCustomizing(true)]
        protected virtual IInterfaceExecutor GetExternalDataReader()
        {
            return null;
        }

        [MethodCustomizing(true)]
        protected virtual IInterfaceExecutor GetExternalDataWriter()
        {
            return null;
        }

        [MethodCustomizing(true)]
        protected virtual IInterfaceExecutor GetDispatchingExecutor()
        {
            return null;
        }

        [MethodCustomizing(true)]
        protected virtual IInterfaceExecutor GetExternalPollingExecutor()
        {
            return null;
        }

        [MethodCustomizing(true)]
        protected virtual IExtensiveInterfaceLogTextCreator GetExtensiveInterfaceLogTextCreator()
        {
            return new ExtensiveInterfaceLogTextCreator();
        }

        [MethodCustomizing(true)]
        protected virtual IInterfaceExecutor GetResetProxyExecutor(Dictionary<string, object> attributes)
        {
            // Needs the "rst_prxy" attribute holding a Proxy; a missing key, a null dictionary or
            // a value of another type returns null, which makes Execute throw.
            if (attributes != null && attributes.TryGetValue("rst_prxy", out object o) )
            {
                var proxy = o as Proxy;
                if (proxy != null)
                {
                    return new ProcessResetProxyExecutor(Environment, proxy);
                }
            }
            return null;
        }

        #region event handling
        /// <summary>
        /// Lets subscribers veto a start by setting Cancel on the shared arguments.
        /// </summary>
        public delegate void OnBeforeInterfaceStartedHandler(InterfaceExecution sender, CancelEventArgs e);

        public event OnBeforeInterfaceStartedHandler BeforeInterfaceStarted;

        [EventCustomizing(true)]
        protected virtual void OnBeforeInterfaceStarted(ref CancelEventArgs args)
        {
        }

        public delegate void OnInterfaceStartedHandler(InterfaceExecution sender);
        public event OnInterfaceStartedHandler InterfaceStarted;

        [EventCustomizing(true)]
        protected virtual void OnInterfaceStarted()
        {
        }

        public delegate void OnInterfaceFinishedHandler(InterfaceExecution sender
            , InterfaceExecutionFinishedEventArgs args);
        public event OnInterfaceFinishedHandler InterfaceFinished;

        [EventCustomizing(true)]
        protected virtual void OnInterfaceFinished(IList<ProxyUpdateInformationBase> results)
        {
        }

        public delegate void OnProxyFinishedHandler(InterfaceExecution sender
            , ProxyExecutionFinishedEventArgs args);
        public event OnProxyFinishedHandler ProxyFinished;

        [EventCustomizing(true)]
        protected virtual void OnProxyFinished(ProxyUpdateInformationBase result)
        {
        }

        public delegate void OnInterfaceErrorHandler(InterfaceExecution sender
            , InterfaceExecutionErrorEventArgs args);
        public event OnInterfaceErrorHandler InterfaceError;

        [EventCustomizing(true)]
        protected virtual void OnInterfaceError(IList<ProxyUpdateInformationBase> results)
        {
        }

        public delegate void OnProxyErrorHandler(InterfaceExecution sender
            , ProxyExecutionErrorEventArgs args);
        public event OnProxyErrorHandler ProxyError;

        [EventCustomizing(true)]
        protected virtual void OnProxyError(ProxyUpdateInformationBase result)
        {
        }



        /// <summary>
        /// Subscribers run first, then the protected hook on the same arguments object; the hook
        /// receives it by ref and may replace it, and the Cancel of the final object is returned.
        /// </summary>
        internal virtual bool InternalOnBeforeInterfaceStarted()
        {
            CancelEventArgs e = new CancelEventArgs();
            BeforeInterfaceStarted?.Invoke(this, e);
            OnBeforeInterfaceStarted(ref e);

            return e.Cancel;
        }

        internal virtual void InternalOnInterfaceStarted()
        {
            InterfaceStarted?.Invoke(this);
            OnInterfaceStarted();
        }

        internal virtual void InternalOnInterfaceFinished()
        {
            // The event args and the hook each get their own copy of Results, so a change by one
            // is not seen by the other or by the stored list.
            InterfaceFinished?.Invoke(this, new InterfaceExecutionFinishedEventArgs { Results = Results });
            OnInterfaceFinished(Results);
        }

        /// <summary>
        /// Called once per successful result from LogInterfaceExecutionResults, before that
        /// result's objects are saved.
        /// </summary>
        internal virtual void InternalOnProxyFinished(ProxyUpdateInformationBase result)
        {
            ProxyFinished?.Invoke(this, new ProxyExecutionFinishedEventArgs { Result = result });
            OnProxyFinished(result);
        }

        /// <summary>
        /// Gets only the results with an error code, not the full result list.
        /// </summary>
        internal virtual void InternalOnInterfaceError(IList<ProxyUpdateInformationBase> results)
        {
            InterfaceError?.Invoke(this, new InterfaceExecutionErrorEventArgs { Results = results });
            OnInterfaceError(results);
        }

        internal virtual void InternalOnProxyError(ProxyUpdateInformationBase result)
        {
            ProxyError?.Invoke(this, new ProxyExecutionErrorEventArgs { Result = result });
            OnProxyError(result);
        }
        #endregion
    }

}

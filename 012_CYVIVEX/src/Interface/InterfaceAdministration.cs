using System.Collections.Generic;
using System.Linq;
using CYVIVEX.Content;
using CYVIVEX.Kernel;

namespace CYVIVEX.Interface
{
    /// <summary>
    /// Implements a meta class for interface <see cref="Proxy"/> administation.
    /// </summary>
    public class InterfaceAdministration : MetaClass
    {
        #region Events

        /// <summary>
        /// The event delegate for <see cref="BeforeInterfaceStarted"/>
        /// </summary>
        /// <param name="sender">The sender object of <see langword="type"/> <see cref="InterfaceAdministration"/></param>
        /// <param name="e">The event args.</param>
        public delegate void OnBeforeInterfaceStartedHandler(InterfaceAdministration sender, System.ComponentModel.CancelEventArgs e);

        /// <summary>
        /// The event delegate for <see cref="InterfaceStarted"/>
        /// </summary>
        /// <param name="sender">The sender object of <see langword="type"/> <see cref="InterfaceAdministration"/></param>
        public delegate void OnInterfaceStartedHandler(InterfaceAdministration sender);

        /// <summary>
        /// The event delegate for <see cref="InterfaceFinished"/>
        /// </summary>
        /// <param name="sender">The sender object of <see langword="type"/> <see cref="InterfaceAdministration"/></param>
        /// <param name="args">The event arguments.</param>
        public delegate void OnInterfaceFinishedHandler(InterfaceAdministration sender, InterfaceExecutionFinishedEventArgs args);

        /// <summary>
        /// The event delegate for <see cref="InterfaceError"/>
        /// </summary>
        /// <param name="sender">The sender object of <see langword="type"/> <see cref="InterfaceAdministration"/></param>
        /// <param name="args">The event arguments.</param>
        public delegate void OnInterfaceErrorHandler(InterfaceAdministration sender, InterfaceExecutionErrorEventArgs args);

        /// <summary>
        /// The event delegate for <see cref="ProxyFinished"/>
        /// </summary>
        /// <param name="sender">The sender object of <see langword="type"/> <see cref="InterfaceAdministration"/></param>
        /// <param name="args">The event arguments.</param>
        public delegate void OnProxyFinishedHandler(InterfaceAdministration sender, ProxyExecutionFinishedEventArgs args);

        /// <summary>
        /// The event delegate for <see cref="ProxyError"/>
        /// </summary>
        /// <param name="sender">The sender object of <see langword="type"/> <see cref="InterfaceAdministration"/></param>
        /// <param name="args">The event arguments.</param>
        public delegate void OnProxyErrorHandler(InterfaceAdministration sender, ProxyExecutionErrorEventArgs args);

        /// <summary>
        /// Occurs before an interface started to execute.
        /// </summary>
        public event OnBeforeInterfaceStartedHandler BeforeInterfaceStarted;

        /// <summary>
        /// Method is called before an interface starts to execute.
        /// </summary>
        /// <param name="args">The <see cref="System.ComponentModel.CancelEventArgs"/> instance containing the event data.</param>
        protected virtual void OnBeforeInterfaceStarted(ref System.ComponentModel.CancelEventArgs args)
        {
        }

        /// <summary>
        /// Raises the public event first and then the virtual hook, so a subclass sees whatever
        /// Cancel value the subscribers left. Returns true when the run should be cancelled.
        /// </summary>
        internal virtual bool InternalOnBeforeInterfaceStarted()
        {
            // A fresh args object on each call starts with Cancel false; if there are no
            // subscribers and no override, the result is always false.
            System.ComponentModel.CancelEventArgs args = new System.ComponentModel.CancelEventArgs();
            if (BeforeInterfaceStarted != null)
                BeforeInterfaceStarted(this, args);
            // Passed by ref so an override can swap in a different args instance, and the Cancel
            // of that instance is what gets returned.
            OnBeforeInterfaceStarted(ref args);

            return args.Cancel;
        }

        /// <summary>
        /// Occurs when an interface execution has started.
        /// </summary>
        public event OnInterfaceStartedHandler InterfaceStarted;

        /// <summary>
        /// Method is called after an interface execution started.
        /// </summary>
        protected virtual void OnInterfaceStarted()
        {
        }

        /// <summary>
        /// Subscribers are notified before the virtual hook; the same order holds for every
        /// Internal* raiser below.
        /// </summary>
        internal virtual void InternalOnInterfaceStarted()
        {
            if (InterfaceStarted != null)
                InterfaceStarted(this);

            OnInterfaceStarted();
        }

        /// <summary>
        /// Occurs when an interface execution finished.
        /// </summary>
        public event OnInterfaceFinishedHandler InterfaceFinished;

        /// <summary>
        /// Method is called after the interface <see cref="Proxy"/> instances are finished updating.
        /// </summary>
        protected virtual void OnInterfaceFinished(IList<ProxyUpdateInformationBase> results)
        {
        }

        /// <summary>
        /// Results is forwarded as given; the event args field starts as an empty list, but this
        /// assignment replaces it, so a null here reaches subscribers as null.
        /// </summary>
        internal virtual void InternalOnInterfaceFinished(IList<ProxyUpdateInformationBase> results)
        {
            if (InterfaceFinished != null)
                InterfaceFinished(this, new InterfaceExecutionFinishedEventArgs() { Results = results });

            OnInterfaceFinished(results);
        }

        /// <summary>
        ///  Occurs when error in interface execution.
        /// </summary>
        public event OnInterfaceErrorHandler InterfaceError;

        /// <summary>
        /// Method is called after the interface <see cref="Proxy"/> instances failed updating.
        /// </summary>
        protected virtual void OnInterfaceError(IList<ProxyUpdateInformationBase> results)
        {
        }

        internal virtual void InternalOnInterfaceError(IList<ProxyUpdateInformationBase> results)
        {
            if (InterfaceError != null)
                InterfaceError(this, new InterfaceExecutionErrorEventArgs() { Results = results });

            OnInterfaceError(results);
        }

        /// <summary>
        /// Occurs when a proxy execution finished.
        /// </summary>
        public event OnProxyFinishedHandler ProxyFinished;

        /// <summary>
        /// Method is called after the <see cref="Proxy"/> instance is finished updating.
        /// </summary>
        protected virtual void OnProxyFinished(ProxyUpdateInformationBase result)
        {
        }

        internal virtual void InternalOnProxyFinished(ProxyUpdateInformationBase result)
        {
            if (ProxyFinished != null)
                ProxyFinished(this, new ProxyExecutionFinishedEventArgs() {  Result = result });

            OnProxyFinished(result);
        }

        /// <summary>
        /// Occurs when a proxy execution has failed.
        /// </summary>
        public event OnProxyErrorHandler ProxyError;

        /// <summary>
        /// Method is called after the <see cref="Proxy"/> instance failed updating.
        /// </summary>
        protected virtual void OnProxyError(ProxyUpdateInformationBase result)
        {
        }

        internal virtual void InternalOnProxyError(ProxyUpdateInformationBase result)
        {
            if (ProxyError != null)
                ProxyError(this, new ProxyExecutionErrorEventArgs() { Result = result });

            OnProxyError(result);
        }

        #endregion

        #region Administration and Meta

        /// <summary>
        /// Returns the system meta class <see cref="SystemObjects.INTERFACE_ADMINISTRATION"/> runtime instance.
        /// </summary>
        /// <param name="environment">The environment where to look the meta class.</param>
        /// <returns>Returns the system administration meta class instance for interface administration <see cref="InterfaceAdministration"/>.</returns>
        public static MetaClass SystemMetaClass(CYVIVEXEnvironment environment)
        {
            // A null environment gives null instead of throwing, so callers must check the result.
            if (environment != null)
                return environment.GetSystemMetaClass(SystemObjects.INTERFACE_ADMINISTRATION);
            return null;
        }

        /// <summary>
        /// Gets the meta meta class instance for <see cref="InterfaceAdministration"/> instances.
        /// </summary>
        protected override MetaClass DeliverMetaMetaClassInstance()
        {
            // Uses the same system meta class as SystemMetaClass, resolved through this instance's
            // own environment.
            if (Environment != null)
                return Environment.GetSystemMetaClass(SystemObjects.INTERFACE_ADMINISTRATION);
            return null;
        }

        /// <summary>
        /// Delivers a list of all targets for interface execution.
        /// </summary>
        public virtual CYVIVEXClassList<MetaProxy> TargetMetaProxies()
        {
            CYVIVEXClassList<MetaProxy> result = new CYVIVEXClassList<MetaProxy>();
            // If the system relation is missing, the result is an empty list, not null.
            Relationship relation = Environment.GetSystemRelation(SystemObjects.RELATION_INTERFACE_ADMIN_METAPROXY);
            if (relation != null)
            {
                // Related objects that are not MetaProxy instances are skipped without error.
                foreach (RelationalObject obj in RelatesTo(relation))
                    if (obj is MetaProxy)
                        result.Add(obj as MetaProxy);
            }

            return result;
        }

        #endregion

        #region Properties

        /// <summary>
        /// Gets, sets the <see cref="IPropertyPrototypes.UPDATE_INTERVAL"/> value.
        /// </summary>
        public int UpdateInvterval
        {
            get
            {
                // When the property is absent or not an int, the getter yields 0 and the setter
                // does nothing.
                if (TryGetProperty(IPropertyPrototypes.UPDATE_INTERVAL, typeof(int), out BaseProperty result))
                    return (result as Property<int>).Value;
                return 0;
            }
            set
            {
                if (TryGetProperty(IPropertyPrototypes.UPDATE_INTERVAL, typeof(int), out BaseProperty result))
                    (result as Property<int>).Value = value;
            }
        }

        /// <summary>
        /// Gets, sets the <see cref="IPropertyPrototypes.LAST_SCAN"/> value.
        /// </summary>
        public System.DateTime LastScan
        {
            get
            {
                if (TryGetProperty(IPropertyPrototypes.LAST_SCAN, typeof(System.DateTime), out BaseProperty result))
                    return (result as Property<System.DateTime>).Value;
                // DateTime.MinValue stands for "no last scan recorded".
                return System.DateTime.MinValue;
            }
            set
            {
                // The write is silently dropped if the property does not exist on this instance.
                if (TryGetProperty(IPropertyPrototypes.LAST_SCAN, typeof(System.DateTime), out BaseProperty result))
                    (result as Property<System.DateTime>).Value = value;
            }
        }

        /// <summary>
        /// Gets, sets the <see cref="IPropertyPrototypes.CONFIG"/> value.
        /// </summary>
        public string Configuration
        {
            get
            {
                if (TryGetProperty(IPropertyPrototypes.CONFIG, typeof(string), out BaseProperty result))
                    return (result as Property<string>).Value;
                // Null means the CONFIG property is missing, which is different from an empty
                // configuration.
                return null;
            }
            set
            {
                if (TryGetProperty(IPropertyPrototypes.CONFIG, typeof(string), out BaseProperty result))
                    (result as Property<string>).Value = value;
            }
        }

        /// <summary>
        /// Gets, sets the <see cref="IPropertyPrototypes.ROOT_NODES"/> value.
        /// </summary>
        public string RootNodes
        {
            get
            {
                if (TryGetProperty(IPropertyPrototypes.ROOT_NODES, typeof(string), out BaseProperty result))
                    return (result as Property<string>).Value;
                return null;
            }
            set
            {
                if (TryGetProperty(IPropertyPrototypes.ROOT_NODES, typeof(string), out BaseProperty result))
                    (result as Property<string>).Value = value;
            }
        }

        #endregion

        /// <summary>
        /// Gets or sets a <see cref="ServiceLogin" />.
        /// </summary>
        public virtual ServiceLogin ServiceLogin
        {
            get
            {
                // Gives null when nothing is linked or when the linked object is not a
                // ServiceLogin.
                return GetLinkedObject("SERVICE_LOGIN") as ServiceLogin;
            }
            set
            {
                SetLinkedObject("SERVICE_LOGIN", value);
            }
        }

        /// <summary>
        /// Gets or sets a <see cref="HandshakeModes" /> value. <see cref="SystemStrings.HANDSHAKE_MODE"/>
        /// </summary>
        public virtual HandshakeModes HandshakeMode
        {
            get
            {
                // The stored int is cast to the enum without a range check, so an unknown number
                // comes back as an undefined enum value.
                if (TryGetSystemProperty(SystemStrings.HANDSHAKE_MODE, typeof(Property<int>), out BaseProperty property))
                    return (HandshakeModes) (property as Property<int>).Value;
                // Disabled is the fallback when the system property is absent.
                return HandshakeModes.Disabled;
            }
            set
            {
                if (TryGetSystemProperty(SystemStrings.HANDSHAKE_MODE, typeof(Property<int>), out BaseProperty property))
                    (property as Property<int>).Value = (int)value;
            }
        }

        /// <summary>
        /// Gets or sets a <see cref="InterfaceUpdateModes" /> value. <see cref="SystemStrings.INTERFACE_UPDATE_TYPE"/>
        /// </summary>
        public virtual InterfaceUpdateModes UpdateType
        {
            get
            {
                if (TryGetSystemProperty(SystemStrings.INTERFACE_UPDATE_TYPE, typeof(Property<int>), out BaseProperty property))
                    return (InterfaceUpdateModes)(property as Property<int>).Value;
                // Undefined is the fallback, and with it the parameterless Execute does nothing.
                return InterfaceUpdateModes.Undefined;
            }
            set
            {
                if (TryGetSystemProperty(SystemStrings.INTERFACE_UPDATE_TYPE, typeof(Property<int>), out BaseProperty property))
                    (property as Property<int>).Value = (int)value;
            }
        }

        /// <summary>
        /// Defines if extensive logging is used for interface execution logging. <see cref="IPropertyPrototypes.ENABLE_EXTENSIVE_LOGGING"/>
        /// </summary>
        public virtual bool IsExtensiveInterfaceLoggingEnabled
        {
            get
            {
                if (TryGetPropertyValue<bool>(IPropertyPrototypes.ENABLE_EXTENSIVE_LOGGING, out bool result))
                    return result;
                return false;
            }
            set
            {
                TrySetPropertyValue(IPropertyPrototypes.ENABLE_EXTENSIVE_LOGGING, value);
            }
        }

        /// <summary>
        /// Executes the interface admin instance.
        /// </summary>
        public virtual void Execute()
        {
            // Runs in the stored UpdateType with no attributes; an Undefined update type ends in a
            // no-op.
            Execute(UpdateType, null);
        }

        /// <summary>
        /// Executes the interface in the given mode.
        /// </summary>
        /// <param name="parameter">The <see cref="IInterfaceExecutionParameter"/> object.</param>
        public virtual void Execute(IInterfaceExecutionParameter parameter)
        {
            if (parameter == null)
                throw new System.ArgumentNullException("Parameter must not be null!");

            Execute(parameter.UpdateMode, parameter.Attributes);
        }

        /// <summary>
        /// Executes the interface in the given mode.
        /// </summary>
        /// <param name="mode">The <see cref="InterfaceUpdateModes"/> mode for the execution.</param>
        /// <param name="interfaceExecution">OUTPUT parameter. Contains the current executed <see cref="InterfaceExecution" />.</param>
        /// <param name="attributes">Custom attributes for update execution. <see cref="IPropertyPrototypes.EXECUTION_ATTRIBUTES"/></param>
        public virtual void Execute(InterfaceUpdateModes mode, out InterfaceExecution interfaceExecution, Dictionary<string, object> attributes = null)
        {
            // Starts as null so callers can tell "nothing ran" from the out value alone.
            interfaceExecution = null;

            // Undefined is rejected up front, so no execution instance is created or saved.
            if (mode != InterfaceUpdateModes.Undefined)
            {
                interfaceExecution = CreateNewExecutionInstance(mode);
                if (interfaceExecution != null)
                {
                    // Copies the current setting onto the new instance; a later change to this
                    // property does not reach that instance.
                    interfaceExecution.EnableExtensiveInterfaceLogging = IsExtensiveInterfaceLoggingEnabled;
                    // Handlers are attached before ExecutionAllowed and Execute so start, error
                    // and finish events from this run are relayed to this object's listeners.
                    AttachExecutionEvents(interfaceExecution);
                    if (interfaceExecution != null)
                    {
                        // When execution is not allowed, the instance is still saved, with
                        // terminated status, so the refused run stays on record.
                        if (interfaceExecution.ExecutionAllowed())
                            interfaceExecution.Execute(attributes);
                        else interfaceExecution.SetTerminatedStatus();
                        interfaceExecution.Save();
                    }

                    // Detaching keeps the execution from holding references to this object's
                    // handlers after the run. It is skipped if Execute or Save throws.
                    DetachExecutionEvents(interfaceExecution);
                }
            }

        }

        /// <summary>
        /// Executes the interface in the given mode.
        /// </summary>
        /// <param name="mode">The <see cref="InterfaceUpdateModes"/> mode for the execution.</param>
        /// <param name="attributes">Custom attributes for update execution. <see cref="IPropertyPrototypes.EXECUTION_ATTRIBUTES"/></param>
        public virtual void Execute(InterfaceUpdateModes mode, Dictionary<string, object> attributes = null)
        {
            Execute(mode, out InterfaceExecution interfaceExecution, attributes);
        }

        /// <summary>
        /// Inits a new <see cref="InterfaceExecution"/> instance for the given mode.
        /// </summary>
        /// <param name="mode">The <see cref="InterfaceUpdateModes"/> mode for the execution.</param>
        /// <returns></returns>
        private InterfaceExecution CreateNewExecutionInstance(InterfaceUpdateModes mode)
        {
            // The new instance only becomes an InterfaceExecution when this class's instance type
            // produces one; otherwise null is returned and the callers do nothing.
            BaseClass baseClass = CreateNewInstance(null, true);
            if (baseClass != null && baseClass is InterfaceExecution)
            {
                (baseClass as InterfaceExecution).UpdateType = mode;
                return baseClass as InterfaceExecution;
            }

            return null;
        }

        /// <summary>
        /// Schedules an interface execution in the given mode. The timestamp parameter defines the scheduled execution time.
        /// </summary>
        /// <param name="mode">The <see cref="InterfaceUpdateModes"/> mode for the execution.</param>
        /// <param name="scheduledTS">The timestamp for the scheduling of the execution.</param>
        /// <param name="interfaceExecution">OUTPUT parameter. Contains the <see cref="InterfaceExecution" />.</param>
        public virtual void Schedule(InterfaceUpdateModes mode, System.DateTime? scheduledTS, out InterfaceExecution interfaceExecution)
        {
            // Scheduling only stores the instance; nothing runs and no events are attached here.
            interfaceExecution = null;
            if (mode != InterfaceUpdateModes.Undefined)
            {
                interfaceExecution = CreateNewExecutionInstance(mode);
                if (interfaceExecution != null)
                {
                    interfaceExecution.EnableExtensiveInterfaceLogging = IsExtensiveInterfaceLoggingEnabled;
                    // The Scheduled status is what ScheduledExecutions searches for, so this is
                    // what makes the run visible to ExecuteNextScheduled.
                    interfaceExecution.Status = InterfaceExecutionStatus.Scheduled;
                    // With no timestamp, ScheduledTS stays unset and GetScheduledTS falls back to
                    // the creation time when ordering.
                    if (scheduledTS != null)
                        interfaceExecution.ScheduledTS = scheduledTS.Value;

                    interfaceExecution.Save();
                }
            }
        }

        /// <summary>
        /// Executes the earliest due scheduled interface instance.
        /// </summary>
        /// <param name="attributes">Custom attributes for update execution. <see cref="IPropertyPrototypes.EXECUTION_ATTRIBUTES"/></param>
        /// <param name="interfaceExecution">OUTPUT parameter. Contains the current executed <see cref="InterfaceExecution" />.</param>
        public virtual void ExecuteNextScheduled(out InterfaceExecution interfaceExecution, Dictionary<string, object> attributes = null)
        {
            interfaceExecution = null;
            InterfaceExecution current = null;
            // Only runs with ScheduledTS before now count as due, and Undefined includes every
            // update mode.
            foreach (InterfaceExecution execution in ScheduledExecutions(InterfaceUpdateModes.Undefined, System.DateTime.Now))
            {
                if (current == null)
                    current = execution;
                else
                {
                    // Strict less-than keeps the first one found when two times are equal.
                    // Example: due at 10:00 and 09:30, the 09:30 run is chosen.
                    if (GetScheduledTS(execution) < GetScheduledTS(current))
                        current = execution;
                }
            }

            if (current != null)
            {
                // Unlike Execute(mode), this attaches no event handlers and does not check
                // ExecutionAllowed, so this object's listeners hear nothing from it.
                current.Execute(attributes);
                current.Save();
                interfaceExecution = current;
            }
        }

        /// <summary>
        /// Delivers the ScheduledTS or creation TS if no ScheduledTS was set.
        /// </summary>
        /// <param name="scheduledExecution"></param>
        /// <returns>System.DateTime</returns>
        private System.DateTime GetScheduledTS(InterfaceExecution scheduledExecution)
        {
            // An unset ScheduledTS falls back to CreationTimeStamp so unscheduled-time entries
            // still have a place in the order.
            if (!PropertyValueUtility.DateTimeValueSet(scheduledExecution.ScheduledTS))
                return scheduledExecution.CreationTimeStamp;
            else return scheduledExecution.ScheduledTS;
        }

        /// <summary>
        /// Gets the list of scheduled interface instances that are not finished.
        /// </summary>
        /// <param name="mode">if mode is <see cref="InterfaceUpdateModes.Undefined"/> all update modes are in result.</param>
        /// <param name="notAfter">if notAfter is <see langword="null"/> no timerange is provided. No matter until when. Otherwise
        /// result search is between ScheduledTs and notAfter.</param>
        /// <returns>Returns the list of scheduled interface instances. <see cref="CYVIVEXClassList{InterfaceExecution}"/></returns>
        public CYVIVEXClassList<InterfaceExecution> ScheduledExecutions(InterfaceUpdateModes mode = InterfaceUpdateModes.Undefined, System.DateTime? notAfter = null)
        {
            CYVIVEXClassList<InterfaceExecution> result = new CYVIVEXClassList<InterfaceExecution>();

            // The temporary query is built against this administration, so only its own executions
            // are expected in the result.
            Query query = Query.CreateTemporaryInstance(Environment, this);
            query.AddSearchCriterion(IPropertyPrototypes.INTERFACE_EXECUTION_STATUS, -1, (int)InterfaceExecutionStatus.Scheduled, QuerySearchItemOperator.Equals, true);
            if (mode != InterfaceUpdateModes.Undefined)
                query.AddSearchCriterion(IPropertyPrototypes.INTERFACE_UPDATE_TYPE, -1, (int)mode, QuerySearchItemOperator.Equals, true);

            foreach (InterfaceExecution execution in query.Evaluate().OfType<InterfaceExecution>())
            {
                // The time filter runs in memory after the query. The comparison is strict, so a
                // run due exactly at notAfter is left out. An unset ScheduledTS compares as that
                // unset value, not as the creation time used in GetScheduledTS.
                if (notAfter == null || execution.ScheduledTS < notAfter)
                    result.Add(execution);
            }

            return result;
        }

        /// <summary>
        /// Must stay paired with DetachExecutionEvents; a handler added here but not removed there
        /// would keep this object referenced from the execution.
        /// </summary>
        private void AttachExecutionEvents(InterfaceExecution interfaceExecution)
        {
            interfaceExecution.BeforeInterfaceStarted += interfaceExecution_BeforeInterfaceStarted;
            interfaceExecution.InterfaceStarted += interfaceExecution_InterfaceStarted;
            interfaceExecution.InterfaceError += interfaceExecution_InterfaceError;
            interfaceExecution.InterfaceFinished += interfaceExecution_InterfaceFinished;
        }

        private void DetachExecutionEvents(InterfaceExecution interfaceExecution)
        {
            interfaceExecution.BeforeInterfaceStarted -= interfaceExecution_BeforeInterfaceStarted;
            interfaceExecution.InterfaceStarted -= interfaceExecution_InterfaceStarted;
            interfaceExecution.InterfaceError -= interfaceExecution_InterfaceError;
            interfaceExecution.InterfaceFinished -= interfaceExecution_InterfaceFinished;
        }

        private void interfaceExecution_InterfaceStarted(InterfaceExecution sender)
        {
            InternalOnInterfaceStarted();
        }

        private void interfaceExecution_InterfaceFinished(InterfaceExecution sender, InterfaceExecutionFinishedEventArgs args)
        {
            InternalOnInterfaceFinished(args.Results);
        }

        private void interfaceExecution_InterfaceError(InterfaceExecution sender, InterfaceExecutionErrorEventArgs args)
        {
            InternalOnInterfaceError(args.Results);
        }

        /// <summary>
        /// The cancel flag computed here is copied into e, so what subscribers of this object
        /// decide can cancel the execution.
        /// </summary>
        private void interfaceExecution_BeforeInterfaceStarted(InterfaceExecution sender, System.ComponentModel.CancelEventArgs e)
        {
            if (InternalOnBeforeInterfaceStarted())
                e.Cancel = true;
        }

        /// <summary>
        /// Proxy-level handlers are never attached in AttachExecutionEvents, so ProxyFinished and
        /// ProxyError are not raised from here.
        /// </summary>
        private void interfaceExecution_ProxyFinished(InterfaceExecution sender, ProxyExecutionFinishedEventArgs args)
        {
            InternalOnProxyFinished(args.Result);
        }

        private void interfaceExecution_ProxyError(InterfaceExecution sender, ProxyExecutionErrorEventArgs args)
        {
            InternalOnProxyError(args.Result);
        }
    }
}

using System;
using System.Collections.Generic;
using System.Linq.Expressions;
using System.Threading;
using System.Threading.Tasks;
using CYVIVEX.Kernel;
using CYVIVEX.Kernel.Logging;
using CYVIVEX.Kernel.Scanning.Marker;
using CYVIVEX.Library.Classes;
using CYVIVEX.Library.Enum;
using CYVIVEX.Library.Interfaces;
using CYVIVEX.Positioning.Classes;
using CYVIVEX.Positioning.Interfaces;
using CYVIVEX.WinX.Positioning;

namespace CYVIVEX.Positioning
{
    /// <summary>
    /// Shared manager that starts location systems for the configured mode on first use, applies
    /// offsets and shuts down one minute after the last position or orientation subscriber leaves.
    /// </summary>
    public class LocationManager : ILocationManager
    {
        #region Fields

        /// <summary>
        /// 60 * 1000 ms = 60 s. This is the grace period between the last unsubscribe and
        /// Deinitialize.
        /// </summary>
        private const int ShutdownDelayMiliSeconds = 60 * 1000;

        /// <summary>
        /// Created on the first GetInstance call and reused afterwards; later calls only swap the
        /// settings provider.
        /// </summary>
        private static LocationManager instance;

        // Thread synchronization
        private CancellationTokenSource shutdownCancellationToken = new CancellationTokenSource();

        // Thread safe
        private object stateLock = new object();

        // Thread safe, global states
        private Position currentPosition = Position.DefaultValue;
        private Orientation currentOrientation = Orientation.DefaultValue;
        private LocationStatus lastStatus;
        private double altitudeOffset;
        private double headingOffset;

        // Thread safe, protected vars
        protected HashSet<ILocationSystem> locationSystems = new HashSet<ILocationSystem>();
        /// <summary>
        /// Sources whose values CurrentPosition and CurrentOrientation accept. SetupSystems
        /// rebuilds this set on every mode change.
        /// </summary>
        protected HashSet<LocationSource> activeLocationSources = new HashSet<LocationSource>();

        private LocationPublisher internalPublisher;
        private ILocationSettings _SettingsProvider;
		#endregion

		#region Events

        private event EventHandler<Position> positionChanged;

        private event EventHandler<Orientation> orientationChanged;

        public event EventHandler<LocationStatus> StatusChanged;

        #endregion

        #region Constructors

        /// <summary>
        /// SettingsProvider stays null until assigned, so it must be set before Initialize or any
        /// CurrentPosition access, because both read it.
        /// </summary>
        protected LocationManager()
		{
			IsInitialized = false;
		}

        #endregion

        /// <summary>
        /// Provides settings for the location manager.
        /// The SettingsProvider can only be set once for a location manager instance.
        /// Using the SetupManager to inject a new SettingsProvider without deinitializing the manager again will not effect anything. </br>
        /// The settings provider has to be set BEFORE getting anything from the Location Manager, 
        /// because the settings applied decide wether the <see cref="LocationManager"/> has access to ANY informations.
        /// Therefore changing the settings after initializing & setting of the location manager will not be considered.
        /// If you want to change the settings of the location manager safely, you have to deinitialize and re-initialize it yourself.
        /// </summary>
        protected ILocationSettings SettingsProvider
        {
            get { return _SettingsProvider; }
            set
            {
                if (value == null) throw new ArgumentNullException(typeof(ILocationSettings).Name, typeof(LocationManager).Name + " cannot be initialized with a null parameter.");
                // Assigning the same provider again does nothing. A different one deinitializes
                // first, because Deinitialize unsubscribes from the provider that is still stored;
                // swapping first would leave the handler on the old provider.
                if (_SettingsProvider != value)
                {
                    lock (stateLock)
                    {
                        if (IsInitialized)
                            Deinitialize();

                        _SettingsProvider = value;
                    }
                }
            }
        }

        /// <summary>
        /// Gets an instance of the location manager with access only to information, 
        /// for which the LocationMode in the settings provider defines valid source and system types.
        /// The SetupManager is NOT considered when the instance is getting created for the first time.
        /// To use a SetupManager when creating an instance, use the specific SetupManager to get the instance of the LocationManager.
        /// This backdoor can be very helpful if you want debug a specific behavior of the Locationmanager without integration of specific settings.
        /// Remember, the SettingsProvider can only be passed once for each <see cref="LocationManager"/> instance.
        /// </summary>
        /// <param name="settingsProvider"><see cref="ILocationSettings"/></param>
        /// <returns><see cref="ILocationManager"/></returns>
        public static ILocationManager GetInstance(ILocationSettings settingsProvider)
        {
            if (instance == null)
            {
                instance = new LocationManager();
            }

            // Every call assigns the provider, so passing a different one stops a running instance
            // and drops its subscribers.
            instance.SettingsProvider = settingsProvider;

            return instance;
        }

        #region ILocationPublisher

        public event EventHandler<Position> PositionChanged
        {
            add
            {
                this.positionChanged += value;
                // Must run after the handler is added, because OnSubscribed counts the invocation
                // list including the new handler.
                this.OnSubscribed();
            }
            remove
            {
                this.positionChanged -= value;
                this.OnUnsubscribed();
            }
        }

        public event EventHandler<Orientation> OrientationChanged
        {
            add
            {
                this.orientationChanged += value;
                this.OnSubscribed();
            }
            remove
            {
                this.orientationChanged -= value;
                this.OnUnsubscribed();
            }
        }

        #endregion

        private void OnSubscribed()
        {
            // True only when the new handler is the first across both events: one event is empty
            // and the other has exactly one handler.
            if ((this.positionChanged == null && this.orientationChanged.GetInvocationList().Length == 1)
                || (this.orientationChanged == null && this.positionChanged.GetInvocationList().Length == 1))
            {
                this.Initialize();
            }
        }

        private void OnUnsubscribed()
        {
            // Only when both events are empty; the shutdown is delayed rather than immediate, so a
            // quick resubscribe keeps the systems running.
            if (this.positionChanged == null && this.orientationChanged == null)
            {
                this.PrepareToDeinitialize();
            }
        }

        /// <summary>
        /// Deinitializes GPS variables.
        /// </summary>
        protected virtual async void PrepareToDeinitialize()
        {
            try
            {
                // The token is read now, so a later CancelPendingDeinitialization cancels this
                // wait. The resulting TaskCanceledException ends up in the catch below; an async
                // void method has no caller to receive it.
                await Task.Delay(ShutdownDelayMiliSeconds, this.shutdownCancellationToken.Token);

                this.Deinitialize();
            }
            catch (Exception exception)
            {
                LoggingHub.Log(this, "A scheduled deinitialization of the LocationManager is cancelled.", exception.Message, LogLevel.Debug);
            }
        }

        /// <summary>
        /// Cancels a defined shutdown.
        /// </summary>
        private void CancelPendingDeinitialization()
        {
            // Cancel the source that pending delays hold, then replace it so the next scheduled
            // shutdown is not already cancelled.
            this.shutdownCancellationToken.Cancel();
            this.shutdownCancellationToken = new CancellationTokenSource();
        }

        /// <summary>
        /// True if location manager is initialized.
        /// </summary>
        protected bool IsInitialized { get; set; }

        /// <summary>
        /// Gets more info about the last set LocationStatus.
        /// </summary>
        public LocationStatus LastStatus
        {
            get { return this.lastStatus; }
            private set 
            { 
                this.lastStatus = value;
                // Publishes on every assignment, even when the status is unchanged.
                this.PublishStatus(this.lastStatus);
            }
        }

        /// <summary>
        /// Gets & sets the altitude offset.
        /// </summary>
        private double AltitudeOffset
        {
            get { return this.altitudeOffset; }
            set
            {
                // Publishes only on a real change, and sends the stored position with the new
                // offset applied.
                if (this.altitudeOffset != value)
                {
                    this.altitudeOffset = value;
                    this.PublishLocation(this.positionChanged, this.GetPositionWithOffset(this.currentPosition));
                }
            }
        }

        /// <summary>
        /// Gets & sets the heading offset.
        /// </summary>
        private double HeadingOffset
        {
            get { return this.headingOffset; }
            set
            {
                if (this.headingOffset != value)
                {
                    this.headingOffset = value;
                    this.PublishLocation(this.orientationChanged, this.GetOrientationWithOffset(this.currentOrientation));
                }
            }
        }

        /// <summary>
        /// Thread safe.
        /// </summary>
        public Position CurrentPosition
        {
            get
            {
                // Reading initializes on demand and cancels any pending shutdown.
                this.Initialize();
                return this.GetPositionWithOffset(this.currentPosition);
            }
            set
            {
                this.Initialize();
                // Null values and values from sources not active under the current mode are
                // dropped without notice.
                if (value != null && this.IsSourceActive(value))
                {
                    // The clone without the offset is stored. Subscribers get the offset copy; the
                    // internal publisher gets the stored value.
                    this.currentPosition = value.Clone();
                    this.PublishLocation(this.positionChanged, this.GetPositionWithOffset(this.currentPosition));
                    this.internalPublisher.OnPositionChanged(this.currentPosition);
                }
            }
        }

        /// <summary>
        /// Thread safe.
        /// </summary>
        public Orientation CurrentOrientation
        {
            get
            {
                this.Initialize();
                return this.GetOrientationWithOffset(this.currentOrientation);
            }

            protected set
            {
                this.Initialize();
                if (value != null && this.IsSourceActive(value))
                {
                    this.currentOrientation = value.Clone();
                    this.PublishLocation(this.orientationChanged, this.GetOrientationWithOffset(this.currentOrientation));
                    this.internalPublisher.OnOrientationChanged(this.currentOrientation);
                }
            }
        }

        /// <summary>
        /// Returns a copy with the altitude offset added, for example altitude 100 with offset -2.5
        /// gives 97.5. The stored value is never changed, and null gives null.
        /// </summary>
        private Position GetPositionWithOffset(Position args)
        {
            Position pos = null;

            if (args != null)
            {
                pos = args.Clone();
                pos.Altitude += this.AltitudeOffset;
            }

            return pos;
        }

        private Orientation GetOrientationWithOffset(Orientation args)
        {
            Orientation ori = null;

            if (args != null)
            {
                ori = args.Clone();
                // A zero offset leaves the matrix and heading untouched.
                if (this.HeadingOffset != 0)
                {
                    ori.Matrix = LocationUtils.AdjustRotationMatrix(ori.Matrix, this.HeadingOffset);
                    // For example, 350 + 20 = 370, and 370 % 360 gives 10. The % operator keeps
                    // the sign, so 10 + (-20) gives -10. The result is rounded to two decimals.
                    ori.Heading = Math.Round((ori.Heading + this.HeadingOffset) % 360, 2);
                }
            }

            return ori;
        }

        /// <summary>
        /// Offers the current geo physical position.
        /// </summary>
        /// <returns></returns>
        public async Task<Position> GetCurrentPositionAsync()
        {
            // Reading CurrentPosition also initializes the manager.
            var correctedPosition = this.CurrentPosition;

            // Reads the kernel profile settings, not SettingsProvider. In MarkerOnly mode the
            // first available of default location, selected LLA marker or first demo marker
            // replaces the tracked position. Only latitude and longitude are copied.
            if (CYVIVEX.Kernel.Kernel.ApplicationSettings.CurrentProfile.LocationSettings.LocationMode == LocationMode.MarkerOnly)
            {
                var posDetails = CYVIVEX.Kernel.Kernel.ApplicationSettings.CurrentProfile.LocationSettings.DefaultLocation;
                if (posDetails != null)
                {
                    correctedPosition = new Position(posDetails.Lat, posDetails.Lon);
                }
                else if (CYVIVEX.Kernel.Kernel.ApplicationSettings.CurrentProfile.LocationSettings.SelectedLLA != null)
                {
                    correctedPosition = new Position(CYVIVEX.Kernel.Kernel.ApplicationSettings.CurrentProfile.LocationSettings.SelectedLLA.Latitude, CYVIVEX.Kernel.Kernel.ApplicationSettings.CurrentProfile.LocationSettings.SelectedLLA.Longitude);
                }
                else if (CYVIVEX.Kernel.Kernel.ApplicationSettings.CurrentProfile.LocationSettings.DemoLLAMarkers != null && CYVIVEX.Kernel.Kernel.ApplicationSettings.CurrentProfile.LocationSettings.DemoLLAMarkers.Count > 0)
                {
                    correctedPosition = new Position(CYVIVEX.Kernel.Kernel.ApplicationSettings.CurrentProfile.LocationSettings.DemoLLAMarkers[0].Latitude, CYVIVEX.Kernel.Kernel.ApplicationSettings.CurrentProfile.LocationSettings.DemoLLAMarkers[0].Longitude);
                }
            }
            // With no known position, wait for the next PositionChanged. Subscribing here counts
            // as a subscriber, and removing it may schedule the shutdown.
            if (correctedPosition == null)
            {
                // try to get position
                var tcs = new TaskCompletionSource<Position>();

                // give it 10 seconds to load
                EventHandler<Position> handler = null;
                handler = (o, p) =>
                {
                    tcs.SetResult(p);
                    PositionChanged -= handler;
                };
                PositionChanged += handler;

                // delay and kill thread
                Task.Delay(10000).ContinueWith(t =>
                {
                    if (!tcs.Task.IsCompleted)
                    {
                        handler(null, null);
                    }
                });

                // Null when no position arrived within 10 s.
                return await tcs.Task;
            }
            else return correctedPosition;
        }

        /// <summary>
        /// Thread safe read access with lock.
        /// </summary>
        /// <param name="args">Source to check</param>
        /// <returns>True if the source is part of the currently active sources</returns>
        private bool IsSourceActive(BaseLocation args)
        {
            lock (this.stateLock)
            {
                // Membership is decided only by the location's Source.
                return this.activeLocationSources.Contains(args.Source);
            }
        }

        /// <summary>
        /// Thread safe
        /// </summary>
        /// <typeparam name="T"><see cref="BaseLocation"/></typeparam>
        /// <param name="handler">The corresponding EventHandler</param>
        /// <param name="args">The corresponding Event arguments</param>
        private void PublishLocation<T>(EventHandler<T> handler, T args) where T : BaseLocation
        {
            if (handler != null && args != null)
            {
                // Invoked synchronously on the caller's thread. From OnLocationChanged this still
                // holds stateLock.
                handler(this, args);
            }
        }

        /// <summary>
        /// Publishes a status using a event handler.
        /// </summary>
        /// <param name="args"><see cref="LocationStatus"/></param>
        private void PublishStatus(LocationStatus args)
        {
            // A local copy keeps a concurrent unsubscribe from clearing the handler between the
            // check and the call.
            var handler = this.StatusChanged;

            if (handler != null)
            {
                handler(this, args);
            }
        }

        /// <summary>
        /// Thread safe method to handle location events.
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="args"></param>
        protected void OnLocationChanged(object sender, BaseLocation args)
        {
            lock (stateLock)
            {
                if (args is Position)
                {
                    // The setter locks stateLock again via IsSourceActive. Monitor locks are
                    // reentrant, so the nested lock on the same thread does not block.
                    this.CurrentPosition = PlausibilityManager.Instance.GetCheckedLocation(this.locationSystems, (Position)args);
                }
                else if (args is Orientation)
                {
                    this.CurrentOrientation = PlausibilityManager.Instance.GetCheckedLocation(this.locationSystems, (Orientation)args);
                }
            }
        }

        /// <summary>
        /// Thread safe method to handle status events.
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="args"></param>
        protected void OnStatusChanged(object sender, LocationStatus args)
        {
            this.LastStatus = args;
        }

        /// <summary>
        /// Thread safe method to handle changes of the location settings. The LocationManager must be initialized first.
        /// </summary>
        /// <param name="settings"></param>
        /// <param name="settingName"></param>
        private void OnLocationSettingChanged(ISettingsBase settings, string settingName)
        {
            // Notifications for other settings types are ignored.
            if (!(settings is ILocationSettings)) return;
            ILocationSettings newSettings = (ILocationSettings)settings;

            if (settingName == PropertyNameUtils.PropertyName<ILocationSettings>(s => s.LocationMode))
            {
                // A mode change stops and starts systems so they match the new mode.
                this.SetupSystems(newSettings.LocationMode);
            }
            else if (settingName == PropertyNameUtils.PropertyName<ILocationSettings>(s => s.AltitudeOffset))
            {
                this.AltitudeOffset = newSettings.AltitudeOffset;
            }
            else if (settingName == PropertyNameUtils.PropertyName<ILocationSettings>(s => s.HeadingOffset))
            {
                this.HeadingOffset = newSettings.HeadingOffset;
            }
            else if (settingName == PropertyNameUtils.PropertyName<ILocationSettings>(s => s.SelectedLLA))
            {
                LLAMarker lla = newSettings.SelectedLLA;
                if (lla != null)
                {
                    // Tagged as LLA, so the setter drops it unless LLA is an active source in the
                    // current mode.
                    Position p = new Position(LocationSource.LLA);
                    p.Longitude = lla.Longitude;
                    p.Latitude = lla.Latitude;
                    p.Altitude = lla.Altitude;
                    this.CurrentPosition = p;
                }
            }

            // Every setting change, including the ones handled above, is forwarded to all running
            // systems.
            lock (stateLock)
            {
                foreach (ILocationSystem locationSystem in this.locationSystems)
                {
                    locationSystem.OnLocationSettingChanged(newSettings, settingName);
                }
            }
        }

        /// <summary>
        /// Provides access to the current valid mode table.
        /// </summary>
        /// <returns></returns>
        protected virtual LocationModeTable GetLocationModeTable()
        {
            return LocationModeTable.Instance;
        }

        private void SetupSystems(LocationMode mode)
        {
            lock (stateLock)
            {
                // The active set is reset to the mode table's sources. Kept and newly started
                // providers add their own sources afterwards.
                this.activeLocationSources.Clear();
                this.activeLocationSources.UnionWith(this.GetLocationModeTable().GetSourcesFromMode(mode));

                HashSet<Type> systemsToStart = new HashSet<Type>();
                HashSet<ILocationSystem> systemsToStop = new HashSet<ILocationSystem>();
                this.ResolveSystemsFromMode(mode, systemsToStart, systemsToStop);

                // Stop runs before start, so removing a stopped provider's source cannot remove a
                // source that a newly started provider just added.
                this.StopSystems(systemsToStop);
                this.StartSystems(systemsToStart);
            }
        }

        /// <summary>
        /// Iterates through subsystems.
        /// - All systems which make sense only for the LocationMode will be listed in <paramref name="systemsToStart"/>
        /// - All others in <paramref name="systemsToStop"/>.
        /// - For systems which are already started and in the correct list the entries will be removed from <paramref name="systemsToStart"/>
        /// </summary>
        /// <param name="mode"></param>
        /// <param name="systemsToStart"></param>
        /// <param name="systemsToStop"></param>
        private void ResolveSystemsFromMode(LocationMode mode, HashSet<Type> systemsToStart, HashSet<ILocationSystem> systemsToStop)
        {
            lock (stateLock)
            {
                // decide which systems to start
                systemsToStart.UnionWith(this.GetLocationModeTable().GetSystemsFromMode(mode));

                // separate systems which are already running and remove them from our to be started list
                HashSet<Type> removeFromStart = new HashSet<Type>();
                foreach (ILocationSystem locationSystem in this.locationSystems)
                {
                    // Matched by exact runtime type; a running system of a listed type is kept
                    // instead of being created again.
                    if (systemsToStart.Contains(locationSystem.GetType()))
                    {
                        removeFromStart.Add(locationSystem.GetType());
                        if (locationSystem is ILocationProvider)
                        {
                            // Kept providers must re-add their source, because the active set was
                            // cleared in SetupSystems.
                            this.activeLocationSources.Add(((ILocationProvider)locationSystem).Source);
                        }
                    }
                    else
                    {
                        systemsToStop.Add(locationSystem);
                    }
                }
                systemsToStart.ExceptWith(removeFromStart);
            }
        }

        /// <summary>
        /// Starts each subsystem and initializes it with the location settings.
        /// </summary>
        private void StartSystems(HashSet<Type> systemTypes)
        {
            lock (stateLock)
            {
                foreach (var systemType in systemTypes)
                {
                    try
                    {
                        // Each type needs a public parameterless constructor. A failure of one
                        // system is logged and published as a status, and the loop continues with
                        // the rest.
                        ILocationSystem ls = (ILocationSystem)Activator.CreateInstance(systemType);

                        ls.StatusChanged += OnStatusChanged;

                        if (ls is ILocationProvider)
                        {
                            this.activeLocationSources.Add(((ILocationProvider)ls).Source);
                            ((ILocationProvider)ls).LocationChanged += OnLocationChanged;
                        }

                        ls.Start(this.internalPublisher, SettingsProvider);
                        // Added only after Start returns without throwing.
                        this.locationSystems.Add(ls);
                    }
                    catch (Exception exception)
                    {
                        var message = "Creating sub system - " + systemType.Name + " failed.";
                        this.LastStatus = new LocationStatus(message);
                        LoggingHub.Log(this, "StartSystems", message + exception.Message, LogLevel.Warn);
                    }
                }
            }
        }

        /// <summary>
        /// Stops each subsystem.
        /// </summary>
        /// <param name="systems"></param>
        private void StopSystems(HashSet<ILocationSystem> systems)
        {
            lock (stateLock)
            {
                foreach (ILocationSystem locationSystem in systems)
                {
                    // Handlers are detached before Stop, so events raised while stopping do not
                    // reach the manager.
                    locationSystem.StatusChanged -= OnStatusChanged;

                    if (locationSystem is ILocationProvider)
                    {
                        this.activeLocationSources.Remove(((ILocationProvider)locationSystem).Source);
                        ((ILocationProvider)locationSystem).LocationChanged -= OnLocationChanged;
                    }
                    locationSystem.Stop(this.internalPublisher);
                    // Removes from locationSystems, so the caller must pass a different set than
                    // locationSystems itself.
                    this.locationSystems.Remove(locationSystem);
                }
            }
        }

        /// <summary>
        /// Can be used to initialize the location manager for better performance.
        /// </summary>
        public void Initialize()
        {
            lock (stateLock)
            {
                // Runs on every call, even when already initialized; this is how getters and new
                // subscribers keep the manager alive.
                this.CancelPendingDeinitialization();
                if (!this.IsInitialized)
                {
                    // Offsets are loaded before systems start. The setters publish to current
                    // subscribers if the value changed.
                    this.AltitudeOffset = this.SettingsProvider.AltitudeOffset;
                    this.HeadingOffset = this.SettingsProvider.HeadingOffset;

                    if (this.internalPublisher == null)
                    {
                        // Deinitialize clears the publisher, so each re-initialization creates a
                        // new one.
                        this.internalPublisher = new LocationPublisher();
                    }

                    SetupSystems(SettingsProvider.LocationMode);
                    SettingsProvider.SettingsChanged += OnLocationSettingChanged;
                    // Set last, after systems run and the settings subscription exists.
                    this.IsInitialized = true;
                }
            }
        }

        /// <summary>
        /// Should deinitialize all Cyvivex features used by the kernel to collect and provide coordinates to Cyvivex.
        /// </summary>
        public void Deinitialize()
        {
            lock (stateLock)
            {
                this.IsInitialized = false;
                // Must unsubscribe from the provider that was subscribed, which the
                // SettingsProvider setter relies on.
                this.SettingsProvider.SettingsChanged -= OnLocationSettingChanged;
                // A copy is needed because StopSystems removes from locationSystems while
                // enumerating its argument.
                this.StopSystems(new HashSet<ILocationSystem>(this.locationSystems));
                this.activeLocationSources.Clear();

                // All subscribers are dropped; they must subscribe again, and that re-initializes
                // the manager.
                this.positionChanged = null;
                this.orientationChanged = null;
                this.StatusChanged = null;

                this.internalPublisher = null;
            }
        }
    }
}

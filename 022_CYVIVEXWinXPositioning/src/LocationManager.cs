/*
 * Runs the shared location service: one lazily created instance starts and stops location
 * subsystems to suit the configured location mode, filters their position and orientation updates,
 * and republishes them with altitude and heading offsets applied. Subscribing to either event, or
 * reading or writing the current values, calls Initialize, which reads offsets and mode from the
 * settings, starts the mode's systems and listens for setting changes. Incoming locations pass
 * through PlausibilityManager and are kept only when their source is active. When the last
 * subscriber leaves, teardown is scheduled one minute later, and any further Initialize call
 * cancels it.
 */
using System;
using System.Collections.Generic;
using System.Linq.Expressions;
using System.Runtime.CompilerServices;
using System.Threading;
using System.Threading.Tasks;
using CYVIVEX.Kernel.Logging;
using CYVIVEX.Kernel.Scanning;
using CYVIVEX.Kernel.Scanning.Marker;
using CYVIVEX.WinX.Library.Classes;
using CYVIVEX.WinX.Library.Enum;
using CYVIVEX.WinX.Library.Interfaces;

namespace CYVIVEX.WinX.Positioning
{
    public class LocationManager : ILocationManager
    {
        /// <summary>
        /// Running subsystem instances; an entry is added only once its Start returns.
        /// </summary>
        protected HashSet<ILocationSystem> locationSystems = new HashSet<ILocationSystem>();
        /// <summary>
        /// Sources whose locations the property setters accept, rebuilt by SetupSystems from the
        /// mode table and the running providers.
        /// </summary>
        protected HashSet<LocationSource> activeLocationSources = new HashSet<LocationSource>();

        /// <summary>
        /// Delay between the last unsubscription and Deinitialize; 60000 ms is one minute.
        /// </summary>
        private const int ShutdownDelayMiliSeconds = 60000;

        /// <summary>
        /// Shared instance; the constructor is protected, so only GetInstance or a subclass creates
        /// one.
        /// </summary>
        private static LocationManager instance;

        private event EventHandler<Position> positionChanged;
        private event EventHandler<Orientation> orientationChanged;

        public event EventHandler<LocationStatus> StatusChanged;

        private CancellationTokenSource shutdownCancellationToken = new CancellationTokenSource();
        /// <summary>
        /// Guards systems, sources and initialization state. C# locks are reentrant, so the nested
        /// locking between these methods on one thread does not deadlock.
        /// </summary>
        private object stateLock = new object();

        protected LocationManager()
        {
            this.IsInitialized = false;
        }

        /// <summary>
        /// Creates the instance on the first call and hands it the settings on every call. Passing
        /// a settings object other than the current one deinitializes a running instance, which
        /// drops all existing subscribers.
        /// </summary>
        public static ILocationManager GetInstance(ILocationSettings settingsProvider)
        {
            if (instance == null)
            {
                instance = new LocationManager();
            }
            instance.SettingsProvider = settingsProvider;
            return instance;
        }

        public event EventHandler<Position> PositionChanged
        {
            add { this.positionChanged += value; OnSubscribed(); }
            remove { this.positionChanged -= value; OnUnsubscribed(); }
        }

        public event EventHandler<Orientation> OrientationChanged
        {
            add { this.orientationChanged += value; OnSubscribed(); }
            remove { this.orientationChanged -= value; OnUnsubscribed(); }
        }

        /// <summary>
        /// Initializes when the first handler arrives across both events: one event is still null
        /// and the other holds exactly one handler. A second subscriber makes the condition false.
        /// </summary>
        private void OnSubscribed()
        {
            if (this.positionChanged == null && this.orientationChanged.GetInvocationList().Length == 1
                || this.orientationChanged == null && this.positionChanged.GetInvocationList().Length == 1)
            {
                Initialize();
            }
        }

        /// <summary>
        /// Schedules teardown only after both events have lost every handler.
        /// </summary>
        private void OnUnsubscribed()
        {
            if (this.positionChanged == null && this.orientationChanged == null)
            {
                PrepareToDeinitialize();
            }
        }

        /// <summary>
        /// Waits ShutdownDelayMiliSeconds and then deinitializes. If Initialize cancels the token
        /// in the meantime, Task.Delay throws and the catch logs this at info level instead of
        /// tearing down. Because the method is async void, an exception from Deinitialize is also
        /// only logged here.
        /// </summary>
        protected virtual async void PrepareToDeinitialize()
        {
            try
            {
                await Task.Delay(ShutdownDelayMiliSeconds, this.shutdownCancellationToken.Token);
                this.Deinitialize();
            }
            catch (Exception ex)
            {
                LoggingHub.Log(this, "A scheduled deinitialization of the LocationManager is cancelled.", ex.Message, LogLevel.Info);
            }
        }

        /// <summary>
        /// Installs a fresh source after cancelling; otherwise every later delay would be cancelled
        /// at once.
        /// </summary>
        private void CancelPendingDeinitialization()
        {
            this.shutdownCancellationToken.Cancel();
            this.shutdownCancellationToken = new CancellationTokenSource();
        }

        protected bool IsInitialized { get; set; }

        private LocationStatus lastStatus;

        /// <summary>
        /// Every assignment raises StatusChanged, even when the value is unchanged.
        /// </summary>
        public LocationStatus LastStatus
        {
            get
            {
                return this.lastStatus;
            }
            private set
            {
                lastStatus = value;
                PublishStatus(lastStatus);
            }
        }

        private double altitudeOffset;
        /// <summary>
        /// A change republishes the stored position with the new offset; altitude 100 with offset
        /// 2.5 reaches subscribers as 102.5. Assigning the same value publishes nothing.
        /// </summary>
        private double AltitudeOffset
        {
            get
            {
                return this.altitudeOffset;
            }
            set
            {
                if (this.altitudeOffset != value)
                {
                    this.altitudeOffset = value;
                    PublishLocation(this.positionChanged, GetPositionWithOffset(this.currentPosition));
                }
            }
        }

        private double headingOffset;
        /// <summary>
        /// A change republishes the stored orientation with the new offset; assigning the same
        /// value publishes nothing.
        /// </summary>
        private double HeadingOffset
        {
            get
            {
                return this.headingOffset;
            }
            set
            {
                if (this.headingOffset != value)
                {
                    this.headingOffset = value;
                    PublishLocation(this.orientationChanged, GetOrientationWithOffset(this.currentOrientation));
                }
            }
        }

        private Position currentPosition = Position.DefaultValue;
        /// <summary>
        /// Both accessors call Initialize first, so touching this property starts the service and
        /// cancels a scheduled teardown.
        /// </summary>
        public Position CurrentPosition
        {
            get
            {
                Initialize();
                return GetPositionWithOffset(this.currentPosition);
            }
            set
            {
                Initialize();
                // Null values and values from a source that is not active are dropped silently.
                if (value != null && IsSourceActive(value))
                {
                    this.currentPosition = value.Clone();
                    PublishLocation(this.positionChanged, GetPositionWithOffset(this.currentPosition));

                    // Subscribers get the offset copy, while the internal publisher gets the
                    // stored value without the offset.
                    internalPublisher.OnPositionChanged(this.currentPosition);
                }
            }
        }

        private Orientation currentOrientation = Orientation.DefaultValue;
        public Orientation CurrentOrientation
        {
            get
            {
                Initialize();
                return GetOrientationWithOffset(this.currentOrientation);
            }
            // Protected, so orientations come in through OnLocationChanged or a subclass.
            protected set
            {
                Initialize();
                if (value != null && IsSourceActive(value))
                {
                    this.currentOrientation = value.Clone();
                    PublishLocation(this.orientationChanged, GetOrientationWithOffset(this.currentOrientation));

                    internalPublisher.OnOrientationChanged(this.currentOrientation);
                }
            }
        }

        /// <summary>
        /// Returns a clone with AltitudeOffset added and leaves the stored value untouched; null
        /// stays null, and PublishLocation then skips it.
        /// </summary>
        private Position GetPositionWithOffset(Position args)
        {
            Position result = null;
            if (args != null)
            {
                result = args.Clone();
                result.Altitude += this.AltitudeOffset;
            }
            return result;
        }

        /// <summary>
        /// Only a non-zero offset rotates the matrix and shifts the heading. Heading 350 plus 20
        /// gives 370 % 360 = 10. The C# remainder keeps the sign, so 10 plus -30 gives -20. The
        /// result is rounded to two decimals.
        /// </summary>
        private Orientation GetOrientationWithOffset(Orientation args)
        {
            Orientation result = null;
            if (args != null)
            {
                result = args.Clone();
                if (this.HeadingOffset != 0)
                {
                    result.Matrix = LocationUtils.AdjustRotationMatrix(result.Matrix, this.HeadingOffset);
                    result.Heading = Math.Round((result.Heading + HeadingOffset) % 360, 2);
                }
            }
            return result;
        }

        private bool IsSourceActive(BaseLocation args)
        {
            lock (this.stateLock)
            {
                return activeLocationSources.Contains(args.Source);
            }
        }

        private void PublishLocation<T>(EventHandler<T> handler, T args) where T : BaseLocation
        {
            if (handler != null && args != null)
            {
                handler(this, args);
            }
        }

        private void PublishStatus(LocationStatus args)
        {
            EventHandler<LocationStatus> handler = this.StatusChanged;
            if (handler != null)
            {
                handler(this, args);
            }
        }

        /// <summary>
        /// Handler for each provider's LocationChanged. Under stateLock, the value and the running
        /// systems go to PlausibilityManager, and the result passes through the property setter,
        /// which filters by source and publishes. Any other BaseLocation type is ignored.
        /// Subscriber handlers therefore run while stateLock is held.
        /// </summary>
        protected void OnLocationChanged(object sender, BaseLocation args)
        {
            lock (stateLock)
            {
                if (args is Position)
                {
                    this.CurrentPosition = PlausibilityManager.Instance.GetCheckedLocation(locationSystems, (Position)args);
                }
                else if (args is Orientation)
                {
                    this.CurrentOrientation = PlausibilityManager.Instance.GetCheckedLocation(locationSystems, (Orientation)args);
                }
            }
        }

        protected void OnStatusChanged(object sender, LocationStatus args)
        {
            LastStatus = args;
        }

        /// <summary>
        /// Handles the settings' SettingsChanged event. After the specific handling, every setting
        /// is forwarded to all running systems, including ones that a mode change has just started.
        /// </summary>
        private void OnLocationSettingChanged(ISettingsBase settings, string settingName)
        {
            if (!(settings is ILocationSettings)) return;
            ILocationSettings locationSettings = (ILocationSettings)settings;

            if (settingName == PropertyNameUtils.PropertyName<ILocationSettings>(s => s.LocationMode))
            {
                SetupSystems(locationSettings.LocationMode);
            }
            else if (settingName == PropertyNameUtils.PropertyName<ILocationSettings>(s => s.AltitudeOffset))
            {
                this.AltitudeOffset = locationSettings.AltitudeOffset;
            }
            else if (settingName == PropertyNameUtils.PropertyName<ILocationSettings>(s => s.HeadingOffset))
            {
                this.HeadingOffset = locationSettings.HeadingOffset;
            }
            else if (settingName == PropertyNameUtils.PropertyName<ILocationSettings>(s => s.SelectedLLA))
            {
                // The marker becomes a position tagged with the LLA source, which the setter keeps
                // only if LLA is active. A null marker changes nothing.
                LLAMarker p = locationSettings.SelectedLLA;
                if (p != null)
                {
                    var llaPos = new Position(LocationSource.LLA);
                    llaPos.Longitude = p.Longitude;
                    llaPos.Latitude = p.Latitude;
                    llaPos.Altitude = p.Altitude;
                    this.CurrentPosition = llaPos;
                }
            }

            lock (this.stateLock)
            {
                foreach (ILocationSystem system in this.locationSystems)
                {
                    system.OnLocationSettingChanged(locationSettings, settingName);
                }
            }
        }

        protected virtual LocationModeTable GetLocationModeTable()
        {
            return LocationModeTable.Instance;
        }

        /// <summary>
        /// Stops unwanted systems before starting new ones. Stopping a provider removes its source,
        /// so a source offered by both a stopped system and a newly started one stays active only
        /// because the start comes last.
        /// </summary>
        private void SetupSystems(LocationMode mode)
        {
            lock (this.stateLock)
            {
                activeLocationSources.Clear();
                activeLocationSources.UnionWith(GetLocationModeTable().GetSourcesFromMode(mode));

                var systemsToStart = new HashSet<Type>();
                var systemsToStop = new HashSet<ILocationSystem>();
                ResolveSystemsFromMode(mode, systemsToStart, systemsToStop);

                StopSystems(systemsToStop);
                StartSystems(systemsToStart);
            }
        }

        /// <summary>
        /// For example, with A and B running and the mode wanting B and C, B is kept and its source
        /// re-added, A goes to systemsToStop, and only C stays in systemsToStart. The set named
        /// stopped collects types that are already running.
        /// </summary>
        private void ResolveSystemsFromMode(LocationMode mode, HashSet<Type> systemsToStart, HashSet<ILocationSystem> systemsToStop)
        {
            lock (this.stateLock)
            {
                systemsToStart.UnionWith(GetLocationModeTable().GetSystemsFromMode(mode));
                var stopped = new HashSet<Type>();
                foreach (ILocationSystem system in this.locationSystems)
                {
                    if (systemsToStart.Contains(system.GetType()))
                    {
                        stopped.Add(system.GetType());
                        if (system is ILocationProvider)
                        {
                            this.activeLocationSources.Add(((ILocationProvider)system).Source);
                        }
                    }
                    else
                    {
                        systemsToStop.Add(system);
                    }
                }
                systemsToStart.ExceptWith(stopped);
            }
        }

        /// <summary>
        /// Each type needs a public parameterless constructor. It is wired to the handlers,
        /// started, and only then recorded. A failing type sets LastStatus, which raises
        /// StatusChanged, and is logged; the loop then goes on with the rest.
        /// </summary>
        private void StartSystems(HashSet<Type> systemTypes)
        {
            lock (this.stateLock)
            {
                foreach (Type systemType in systemTypes)
                {
                    try
                    {
                        var system = (ILocationSystem)Activator.CreateInstance(systemType);
                        system.StatusChanged += this.OnStatusChanged;
                        if (system is ILocationProvider)
                        {
                            this.activeLocationSources.Add(((ILocationProvider)system).Source);
                            ((ILocationProvider)system).LocationChanged += this.OnLocationChanged;
                        }
                        system.Start(this.internalPublisher, this.SettingsProvider);
                        this.locationSystems.Add(system);
                    }
                    catch (Exception ex)
                    {
                        string info = "Creating sub system - " + systemType.Name + " failed.";
                        this.LastStatus = new LocationStatus(info);
                        LoggingHub.Log(this, "StartSystems", info + ex.Message, LogLevel.Error);
                    }
                }
            }
        }

        /// <summary>
        /// Detaches the handlers and removes the source before calling Stop. Callers must pass a
        /// set other than locationSystems, because entries are removed from that set inside the
        /// loop.
        /// </summary>
        private void StopSystems(HashSet<ILocationSystem> systems)
        {
            lock (this.stateLock)
            {
                foreach (ILocationSystem system in systems)
                {
                    system.StatusChanged -= this.OnStatusChanged;
                    if (system is ILocationProvider)
                    {
                        this.activeLocationSources.Remove(((ILocationProvider)system).Source);
                        ((ILocationProvider)system).LocationChanged -= this.OnLocationChanged;
                    }
                    system.Stop(this.internalPublisher);
                    this.locationSystems.Remove(system);
                }
            }
        }

        /// <summary>
        /// Always cancels a scheduled teardown; the setup runs only while not initialized. Offsets
        /// are read first and the publisher is created before systems start. Setting changes are
        /// observed only after that. SettingsProvider must already be set, as GetInstance does.
        /// </summary>
        public void Initialize()
        {
            lock (this.stateLock)
            {
                CancelPendingDeinitialization();
                if (!this.IsInitialized)
                {
                    this.AltitudeOffset = this.SettingsProvider.AltitudeOffset;
                    this.HeadingOffset = this.SettingsProvider.HeadingOffset;

                    this.internalPublisher = this.internalPublisher ?? new LocationPublisher();

                    SetupSystems(this.SettingsProvider.LocationMode);
                    this.SettingsProvider.SettingsChanged += this.OnLocationSettingChanged;
                    this.IsInitialized = true;
                }
            }
        }

        /// <summary>
        /// Clears the event delegates directly, bypassing the remove accessors, so no new teardown
        /// is scheduled. The stored position and orientation are kept.
        /// </summary>
        public void Deinitialize()
        {
            lock (this.stateLock)
            {
                this.IsInitialized = false;
                this.SettingsProvider.SettingsChanged -= this.OnLocationSettingChanged;

                // A copy is needed because StopSystems removes entries, and changing a HashSet
                // during foreach throws.
                StopSystems(new HashSet<ILocationSystem>(this.locationSystems));

                this.activeLocationSources.Clear();
                this.positionChanged = null;
                this.orientationChanged = null;
                this.StatusChanged = null;
                
                this.internalPublisher = null;
            }
        }

        /// <summary>
        /// Handed to each system's Start and Stop and fed the stored values without offsets; the
        /// next Initialize rebuilds it after Deinitialize.
        /// </summary>
        private LocationPublisher internalPublisher;
        private ILocationSettings settingsProvider;

        /// <summary>
        /// Rejects null. A different object deinitializes a running manager before it is stored,
        /// and the next Initialize restarts with it. The same object does nothing.
        /// </summary>
        protected ILocationSettings SettingsProvider
        {
            get
            {
                return this.settingsProvider;
            }
            set
            {
                if (value == null) throw new ArgumentNullException(typeof(ILocationSettings).Name, typeof(LocationManager).Name + " cannot be initialized with a null parameter.");
                if (this.settingsProvider != value)
                {
                    lock (this.stateLock)
                    {
                        if (this.IsInitialized)
                        {
                            Deinitialize();
                        }
                        this.settingsProvider = value;
                    }
                }
            }
        }
    }
}

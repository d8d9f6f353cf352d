/*
 * Tests the positioning LocationManager with stub location systems registered in LocationModeTable
 * for a mode. One stub is a GPS-like device system that keeps its running instance in a static
 * field and drops latitudes beyond ±90; the other throws in its constructor. Settings are a Moq
 * mock, and each change is announced by raising SettingsChanged with the property's name. Readings
 * reach the manager through the running system's LocationChanged event. The tests check the
 * offsets applied to published readings, a selected LLA marker taking over from GPS, manual mode
 * stopping the device system, and the view model locator's shared Main.
 */
using System;
using System.Collections.Generic;
using CYVIVEX.Kernel.Scanning.Marker;
using CYVIVEX.WinX.Library.Enum;
using CYVIVEX.WinX.Library.Interfaces;
using CYVIVEX.WinX.Positioning;
using CYVIVEX.WinX.Positioning.ViewModel;
using Moq;
using Xunit;

namespace CYVIVEX.Tests.WinXLibrary
{
    /// <summary>A device location system as the app registers it: GPS positions and compass readings;
    /// it rejects latitudes beyond the poles.</summary>
    public class DeviceSystem : ILocationSystem, ILocationProvider, ILocationChecker<Position>
    {
        /// <summary>
        /// Start sets this field and Stop clears it, so a test can reach the instance the manager
        /// started and see whether it still runs.
        /// </summary>
        public static DeviceSystem Running;
        public event EventHandler<LocationStatus> StatusChanged;
        public event EventHandler<BaseLocation> LocationChanged;
        public LocationSource Source => LocationSource.GPS;
        public void Start(ILocationPublisher publisher, ILocationSettings settings) { Running = this; }
        public void Stop(ILocationPublisher publisher) { Running = null; }
        public void OnLocationSettingChanged(ILocationSettings settings, string settingName) { }
        /// <summary>
        /// Returns null for a latitude beyond ±90. For example, 147 is dropped this way, and the
        /// test expects it never to be published.
        /// </summary>
        public Position GetCheckedLocation(Position location) => Math.Abs(location.Latitude) <= 90 ? location : null;
        /// <summary>
        /// Raises LocationChanged with the reading; with no subscriber nothing happens.
        /// </summary>
        public void Report(BaseLocation location) => LocationChanged?.Invoke(this, location);
    }

    /// <summary>A location system whose device is missing: it cannot be created.</summary>
    public class MissingDeviceSystem : ILocationSystem
    {
        /// <summary>
        /// Creation always fails, and the manager is expected to report this as a status message
        /// and go on.
        /// </summary>
        public MissingDeviceSystem() { throw new InvalidOperationException("no beacon adapter"); }
        public event EventHandler<LocationStatus> StatusChanged;
        public void Start(ILocationPublisher publisher, ILocationSettings settings) { }
        public void Stop(ILocationPublisher publisher) { }
        public void OnLocationSettingChanged(ILocationSettings settings, string settingName) { }
    }

    public class PositioningTests
    {
        /// <summary>
        /// SetupAllProperties makes every settings property keep what is assigned, so the values
        /// set here and later read back. The mock raises no change event by itself.
        /// </summary>
        static Mock<ILocationSettings> Settings(LocationMode mode, double altitudeOffset = 0, double headingOffset = 0)
        {
            var settings = new Mock<ILocationSettings>();
            settings.SetupAllProperties();
            settings.Object.LocationMode = mode;
            settings.Object.AltitudeOffset = altitudeOffset;
            settings.Object.HeadingOffset = headingOffset;
            return settings;
        }

        /// <summary>
        /// Raises SettingsChanged with the mock as sender and the changed property's name; the
        /// manager learns of each change only this way.
        /// </summary>
        static void Change(Mock<ILocationSettings> settings, string name) =>
            settings.Raise(s => s.SettingsChanged += null, settings.Object, name);

        [Fact]
        public void ManagerPublishesSystemReadingsWithOffsetsWhileTheModeAllowsThem()
        {
            // DeviceSystem.Running, used below, is the instance the manager started for the UseAll
            // mode.
            LocationModeTable.Instance.RegisterSystem(LocationMode.UseAll, typeof(DeviceSystem));
            var settings = Settings(LocationMode.UseAll, altitudeOffset: 2.5, headingOffset: 20);
            var manager = LocationManager.GetInstance(settings.Object);
            var positions = new List<Position>();
            var orientations = new List<Orientation>();

            manager.PositionChanged += (s, p) => positions.Add(p);
            manager.OrientationChanged += (s, o) => orientations.Add(o);
            positions.Clear();   // a reading kept from an earlier use is published again on start
            DeviceSystem.Running.Report(new Position(LocationSource.GPS) { Latitude = 47, Longitude = 15, Altitude = 100 });
            DeviceSystem.Running.Report(new Position(LocationSource.GPS) { Latitude = 147, Longitude = 15 });
            DeviceSystem.Running.Report(new Orientation(LocationSource.OrientationSensor)
            {
                Heading = 350, Matrix = new Matrix { M11 = 1, M22 = 1, M33 = 1 }
            });

            // The offsets are applied as follows. Altitude 100 + 2.5 gives 102.5. Heading 350 + 20
            // gives 370, which wraps to 10. The identity matrix is turned by the 20° heading
            // offset, so M12 becomes sin 20°. The reading at latitude 147 is not published.
            Assert.Equal((47.0, 102.5), (Assert.Single(positions).Latitude, positions[0].Altitude));
            var orientation = Assert.Single(orientations);
            Assert.Equal(10, orientation.Heading);
            Assert.Equal(Math.Sin(20 * Math.PI / 180), orientation.Matrix.M12, 5);

            // AltitudeOffset -1 republishes the GPS reading at 100 - 1 = 99. Selecting the marker
            // then publishes its altitude 5 - 1 = 4 and makes LLA the current source.
            settings.Object.AltitudeOffset = -1;
            Change(settings, nameof(ILocationSettings.AltitudeOffset));
            settings.Object.SelectedLLA = new LLAMarker("Gate", 48, 16, 5);
            Change(settings, nameof(ILocationSettings.SelectedLLA));
            Assert.Equal(new[] { 99.0, 4.0 }, new[] { positions[1].Altitude, positions[2].Altitude });
            Assert.Equal(LocationSource.LLA, manager.CurrentPosition.Source);

            // Manual mode stops the device system and takes no more GPS readings.
            settings.Object.LocationMode = LocationMode.ManualOnly;
            Change(settings, nameof(ILocationSettings.LocationMode));
            manager.CurrentPosition = new Position(LocationSource.GPS) { Latitude = 1, Longitude = 1 };
            Assert.Null(DeviceSystem.Running);
            // 48 is the selected marker's latitude, which is still current after the GPS position
            // was refused.
            Assert.Equal(48, manager.CurrentPosition.Latitude);
        }

        [Fact]
        public void SystemThatCannotStartIsReportedAndTheOthersStillRun()
        {
            // Registered for ManualOnly so that Initialize tries to create it in that mode and
            // fails.
            LocationModeTable.Instance.RegisterSystem(LocationMode.ManualOnly, typeof(MissingDeviceSystem));
            var manager = LocationManager.GetInstance(Settings(LocationMode.ManualOnly).Object);
            var statuses = new List<string>();
            manager.StatusChanged += (s, status) => statuses.Add(status.Message);

            manager.Initialize();
            manager.CurrentPosition = new Position(LocationSource.LLA) { Latitude = 48 };

            // The failure arrives as exactly one status message naming the type. Setting a
            // position afterwards shows that the manager still works.
            Assert.Equal(new[] { "Creating sub system - MissingDeviceSystem failed." }, statuses);
            Assert.Equal(48, manager.CurrentPosition.Latitude);
        }

        [Fact]
        public void LocatorServesOneMainViewModel()
        {
            var locator = new ViewModelLocator();

            // A second locator hands out the same Main instance.
            Assert.Same(locator.Main, new ViewModelLocator().Main);
        }
    }
}

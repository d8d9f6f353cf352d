/*
 * Tests LocationManager with a fake device location system registered for LocationMode.UseAll. The
 * fake stores itself in a static field when it is started and clears that field when it is
 * stopped. That lets a test push readings through the running instance and see when the manager
 * has stopped it. Settings builds a Moq settings object whose properties keep what is written to
 * them, and Change raises SettingsChanged for a named setting after the test has written it. One
 * test traces offsets, rejected readings, settings changes and the switch to manual mode; the
 * theory traces the fallback order in marker-only mode.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Threading.Tasks;
using CYVIVEX.Kernel.Scanning.Marker;
using CYVIVEX.Library.Enum;
using CYVIVEX.Library.Interfaces;
using CYVIVEX.Positioning;
using CYVIVEX.Service;
using CYVIVEX.WinX.Positioning;
using Moq;
using Xunit;
using KernelLocator = CYVIVEX.Kernel.Kernel;

namespace CYVIVEX.Tests.ClientLibrary
{
    /// <summary>A device location system as the app registers it: GPS positions and compass readings;
    /// it rejects latitudes beyond the poles.</summary>
    public class FakeDeviceSystem : ILocationSystem, ILocationProvider, ILocationChecker<Position>
    {
        public static FakeDeviceSystem Running;
        public event EventHandler<LocationStatus> StatusChanged;
        public event EventHandler<BaseLocation> LocationChanged;
        public LocationSource Source => LocationSource.GPS;
        public void Start(ILocationPublisher publisher, ILocationSettings settings) { Running = this; }
        public void Stop(ILocationPublisher publisher) { Running = null; }
        public void OnLocationSettingChanged(ILocationSettings settings, string settingName) { }
        /// <summary>
        /// A latitude beyond ±90 gives null. In the first test the reading at latitude 147 gives no
        /// PositionChanged event, so only one position is published from the first two reports.
        /// </summary>
        public Position GetCheckedLocation(Position location) => Math.Abs(location.Latitude) <= 90 ? location : null;
        public void Report(BaseLocation location) => LocationChanged?.Invoke(this, location);
    }

    public class PositioningTests
    {
        static Mock<ILocationSettings> Settings(LocationMode mode, double altitudeOffset = 0, double headingOffset = 0)
        {
            var settings = new Mock<ILocationSettings>();
            // SetupAllProperties has to come before the writes below; without it, setters on the
            // mock store nothing and the getters keep their default values.
            settings.SetupAllProperties();
            settings.Object.LocationMode = mode;
            settings.Object.AltitudeOffset = altitudeOffset;
            settings.Object.HeadingOffset = headingOffset;
            return settings;
        }

        /// <summary>
        /// In Moq, "+= null" only names the event to raise. The handlers get the mock as sender and
        /// the setting's name.
        /// </summary>
        static void Change(Mock<ILocationSettings> settings, string name) =>
            settings.Raise(s => s.SettingsChanged += null, settings.Object, name);

        [Fact]
        public void ManagerPublishesSystemReadingsWithOffsetsWhileTheModeAllowsThem()
        {
            LocationModeTable.Instance.RegisterSystem(LocationMode.UseAll, typeof(FakeDeviceSystem));
            var settings = Settings(LocationMode.UseAll, altitudeOffset: 2.5, headingOffset: 20);
            var manager = LocationManager.GetInstance(settings.Object);
            var positions = new List<Position>();
            var orientations = new List<Orientation>();

            manager.PositionChanged += (s, p) => positions.Add(p);
            manager.OrientationChanged += (s, o) => orientations.Add(o);
            FakeDeviceSystem.Running.Report(new Position(LocationSource.GPS) { Latitude = 47, Longitude = 15, Altitude = 100 });
            FakeDeviceSystem.Running.Report(new Position(LocationSource.GPS) { Latitude = 147, Longitude = 15 });
            FakeDeviceSystem.Running.Report(new Orientation(LocationSource.OrientationSensor)
            {
                Heading = 350, Matrix = new Matrix { M11 = 1, M22 = 1, M33 = 1 }
            });

            // Altitude 100 plus the altitude offset of 2.5 gives 102.5.
            Assert.Equal(102.5, Assert.Single(positions).Altitude);
            Assert.Equal(new Position(47, 15) { Altitude = 102.5 }, manager.CurrentPosition);
            var orientation = Assert.Single(orientations);
            // Heading 350 plus the heading offset of 20 gives 370, which wraps to 10. The identity
            // matrix turned by 20° has M12 = sin 20° ≈ 0.342, which is compared to 5 decimal
            // places.
            Assert.Equal(10, orientation.Heading);
            Assert.Equal(Math.Sin(20 * Math.PI / 180), orientation.Matrix.M12, 5);

            // Changing the offset to -1 republishes the reading as 100 - 1 = 99. Selecting the
            // marker at altitude 5 then publishes 5 - 1 = 4 with source LLA.
            settings.Object.AltitudeOffset = -1;
            Change(settings, nameof(ILocationSettings.AltitudeOffset));
            settings.Object.SelectedLLA = new LLAMarker("Gate", 48, 16, 5);
            Change(settings, nameof(ILocationSettings.SelectedLLA));
            Assert.Equal(new[] { 99.0, 4.0 }, new[] { positions[1].Altitude, positions[2].Altitude });
            Assert.Equal(LocationSource.LLA, manager.CurrentPosition.Source);

            // After the switch to ManualOnly, the device system has been stopped, so Running is
            // null. A GPS position set directly is not taken, and the latitude stays at 48 from
            // the selected marker.
            settings.Object.LocationMode = LocationMode.ManualOnly;
            Change(settings, nameof(ILocationSettings.LocationMode));
            manager.CurrentPosition = new Position(LocationSource.GPS) { Latitude = 1, Longitude = 1 };
            Assert.Null(FakeDeviceSystem.Running);
            Assert.Equal(48, manager.CurrentPosition.Latitude);
        }

        /// <summary>
        /// DefaultLocation (latitude 10) comes first, then SelectedLLA (20), then the first demo
        /// marker (30). Each of them is reported with source LLA.
        /// </summary>
        [Theory]
        [InlineData(true, true, 10.0)]
        [InlineData(false, true, 20.0)]
        [InlineData(false, false, 30.0)]
        public async Task MarkerOnlyModeFallsBackToDefaultThenSelectedThenDemoLocation(bool hasDefault, bool hasSelected, double expectedLatitude)
        {
            var settings = Settings(LocationMode.MarkerOnly);
            settings.SetupGet(s => s.DemoLLAMarkers).Returns(new ObservableCollection<LLAMarker> { new LLAMarker("Demo", 30, 3, 0) });
            settings.Object.DefaultLocation = hasDefault ? new GeoData { Lat = 10, Lon = 1 } : null;
            settings.Object.SelectedLLA = hasSelected ? new LLAMarker("Gate", 20, 2, 0) : null;
            var profile = new Mock<IProfile>();
            profile.SetupGet(p => p.LocationSettings).Returns(settings.Object);
            // The kernel's application settings are set so that the current profile hands out the
            // same settings mock the manager is given.
            KernelLocator.ApplicationSettings = Mock.Of<IApplicationSettings>(a => a.CurrentProfile == profile.Object);

            var position = await LocationManager.GetInstance(settings.Object).GetCurrentPositionAsync();

            Assert.Equal(expectedLatitude, position.Latitude);
            Assert.Equal(LocationSource.LLA, position.Source);
        }
    }
}

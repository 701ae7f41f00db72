/*
 * Seeds the dynamic and static key sets with tuning, enable, control and profile value names, runs
 * one Cleaning call and checks which names remain under each set.
 */
using Fentetia.Pcee.Dtpc.ImportExport;
using Xunit;
using static Fentetia.Pcee.Dtpc.Tests.TestRegistry;

namespace Fentetia.Pcee.Dtpc.Tests
{
    public class CleaningTests
    {
        /// <summary>
        /// Control58, with its index 58, and Other, with its id prefix, remain after every clear
        /// below.
        /// </summary>
        const string Control58 = "{DD0D0000-0000-0000-0000-000000000000},58";
        const string Game = "{A1B40300-0000-0000-0000-000000000000},1";
        const string Other = "{12340100-0000-0000-0000-000000000000},1";

        static void Seed()
        {
            TestRegistry.Reset();
            TestRegistry.Set(TestRegistry.DynamicKeys, Patch, Enable, Control41, Control58, Movie, DemoMovie, Music, Other);
            TestRegistry.Set(TestRegistry.StaticKeys, Game);
        }

        [Fact]
        public void ClearTuningsKeepsEnablesAndControlsAbove57()
        {
            Seed();
            new Cleaning().ClearTunings();
            // ClearTunings takes only Patch and Control41; the enables, the profiles and the
            // static key's Game stay.
            Assert.Equal(new[] { Other, Enable, Movie, Music, Control58, DemoMovie }, TestRegistry.Names(TestRegistry.DynamicKeys));
            Assert.Equal(new[] { Game }, TestRegistry.Names(TestRegistry.StaticKeys));
        }

        [Fact]
        public void ClearOneProfileCountsItsDemoProfile()
        {
            Seed();
            new Cleaning().ClearProfiles(ProfileType.Movie);
            // Clearing Movie also takes DemoMovie, but leaves Music, Patch and Game.
            Assert.Equal(new[] { Other, Patch, Enable, Music, Control41, Control58 }, TestRegistry.Names(TestRegistry.DynamicKeys));
            Assert.Equal(new[] { Game }, TestRegistry.Names(TestRegistry.StaticKeys));
        }

        [Fact]
        public void ClearTakesTuningsAndAllProfilesUnderBothKeys()
        {
            Seed();
            new Cleaning().Clear();
            Assert.Equal(new[] { Other, Enable, Control58 }, TestRegistry.Names(TestRegistry.DynamicKeys));
            Assert.Empty(TestRegistry.Names(TestRegistry.StaticKeys));
        }

        [Fact]
        public void ClearThrowsWithoutTheInstallersKeys()
        {
            TestRegistry.Reset(makeKeys: false);
            // With no keys, OpenSubKey gives null and GetValueNames on it throws; ThrowsAny
            // accepts any exception type.
            Assert.ThrowsAny<System.Exception>(() => new Cleaning().ClearProfiles());
        }
    }
}

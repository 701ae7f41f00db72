/*
 * Checks importing a settings file into the registry keys that TestRegistry creates. WriteInx
 * writes a temporary file, Cleaning clears values, Import writes the file's values, and the
 * asserts read the keys back. Each test starts with TestRegistry.Reset, so no value carries over
 * from an earlier test.
 */
using System;
using System.IO;
using System.Linq;
using Fentetia.Pcee.Dtpc.ImportExport;
using Fentetia.Pcee.Dtpc.MVC.Model;
using Xunit;
using static Fentetia.Pcee.Dtpc.Tests.TestRegistry;

namespace Fentetia.Pcee.Dtpc.Tests
{
    /// <summary>
    /// Imports as ImportViewModel.ImportFile joins them: the group's Cleaning call, then a new
    /// Import of the file and its Load call; and the custom profiles the main model lists at start.
    /// </summary>
    public class ImportTests
    {
        /// <summary>
        /// Same prefix as Control41 but ending in 45; the first test expects this one to be
        /// imported and Control41 not.
        /// </summary>
        const string Control45 = "{DD0D0000-0000-0000-0000-000000000000},45";

        /// <summary>
        /// Ten value names: three from the first pattern with last digit 0 to 2, and seven from the
        /// second with 0 to 6. The tests expect a full Load to write all ten under DynamicKeys, and
        /// a Movie-only load to write just the last seven.
        /// </summary>
        static readonly string[] Triggers = Enumerable.Range(0, 3).Select(i => "{24E0220" + i + "-B93E-4d03-B823-71DA9511DBF0},0")
            .Concat(Enumerable.Range(0, 7).Select(i => "{871C7B0" + i + "-EC43-4a75-B3D7-EEFF13A27E83},0")).ToArray();

        /// <summary>
        /// Each call writes to its own unique temporary path, so files never collide. With
        /// withSystemName false, the second comment line lacks the "System name:" form. The lines
        /// vary in spacing, section and key case, trailing comments and a semicolon inside quotes,
        /// covering how Import parses them.
        /// </summary>
        static string WriteInx(bool withSystemName)
        {
            string path = Path.Combine(Path.GetTempPath(), "dtpc-" + Guid.NewGuid() + ".inx");
            File.WriteAllText(path, string.Join("\n",
                "; Exported settings",
                withSystemName ? "; System name: Test Laptop" : "; Test Laptop",
                "",
                "[PCEE4.Test Laptop.TuningKeys.AddReg]",
                "HKLM,\"SOFTWARE\\Fentetia\\PCEE4\\DynamicKeys\",\"" + Patch + "\",0x10001,0x2A ; a patch",
                "HKLM, \"SOFTWARE\\Fentetia\\PCEE4\\StaticKeys\" , \"" + Patch + "\" ,0,\"flat; 0 dB, \"",
                "  ; a comment line",
                "HKLM,\"software\\fentetia\\pcee4\\dynamickeys\",\"" + Enable + "\",0x10001,1",
                "HKLM,\"SOFTWARE\\Fentetia\\PCEE4\\DynamicKeys\",\"" + Control41 + "\",0x10001,7",
                "HKLM,\"SOFTWARE\\Fentetia\\PCEE4\\DynamicKeys\",\"" + Control45 + "\",0x10001,8",
                "HKLM,\"SOFTWARE\\Fentetia\\Other\",\"" + Music + "\",0x10001,9",
                "[pcee4.test laptop.profilekeys.addreg]",
                "HKLM,\"SOFTWARE\\Fentetia\\PCEE4\\StaticKeys\",\"" + Movie + "\",0x10001,11",
                "HKLM,\"SOFTWARE\\Fentetia\\PCEE4\\DynamicKeys\",\"" + DemoMovie + "\",0x10001,12",
                "HKLM,\"SOFTWARE\\Fentetia\\PCEE4\\DynamicKeys\",\"" + Music + "\",0x10001,13"));
            return path;
        }

        static object[] TriggerValues()
        {
            return Triggers.Select(name => TestRegistry.Get(TestRegistry.DynamicKeys, name)).ToArray();
        }

        [Fact]
        public void AllSettingsLandUnderTheKeyEachLineNames()
        {
            TestRegistry.Reset();
            TestRegistry.Set(TestRegistry.DynamicKeys, "{30700000-0000-0000-0000-000000000000},9");
            string file = WriteInx(true);

            new Cleaning().Clear();
            new Import(file).Load();

            // Type 0x10001 with 0x2A reads back as the integer 42, and the trailing "; a patch" is
            // dropped.
            Assert.Equal(42, TestRegistry.Get(TestRegistry.DynamicKeys, Patch));
            // Type 0 keeps the quoted text whole, including the semicolon and the trailing comma
            // and space inside the quotes.
            Assert.Equal("flat; 0 dB, ", TestRegistry.Get(TestRegistry.StaticKeys, Patch));
            Assert.Equal(1, TestRegistry.Get(TestRegistry.DynamicKeys, Enable));
            // Control41 has a line in the file yet is expected to be absent after the load.
            Assert.Null(TestRegistry.Get(TestRegistry.DynamicKeys, Control41));
            Assert.Equal(8, TestRegistry.Get(TestRegistry.DynamicKeys, Control45));
            Assert.Equal(11, TestRegistry.Get(TestRegistry.StaticKeys, Movie));
            // Music's line under the Other key is not imported; its value comes from the profile
            // section's DynamicKeys line, 13.
            Assert.Equal(13, TestRegistry.Get(TestRegistry.DynamicKeys, Music));
            // The name list holds none of the preset ",9" names, so Cleaning.Clear removed that
            // value before the load.
            Assert.Equal(
                new[] { Patch, Enable, Music, Control45, DemoMovie }.Concat(Triggers).OrderBy(name => name, StringComparer.Ordinal),
                TestRegistry.Names(TestRegistry.DynamicKeys));

            object[] triggers = TriggerValues();
            Assert.All(triggers, value => Assert.IsType<int>(value));
            // A second load of the same file is expected to give the trigger names new values.
            new Import(file).Load();
            Assert.NotEqual(triggers, TriggerValues());
        }

        [Fact]
        public void OneProfileLandsAloneWithItsDemoProfile()
        {
            TestRegistry.Reset();
            TestRegistry.Set(TestRegistry.DynamicKeys, "{A1B40100-0000-0000-0000-000000000000},9", "{A1B40200-0000-0000-0000-000000000000},9");

            // Of the two preset names, ClearProfiles(Movie) is expected to remove the Movie one
            // and keep the Music one.
            new Cleaning().ClearProfiles(ProfileType.Movie);
            // LoadProfiles(Movie) is expected to write only Movie and its DemoMovie partner; Music
            // and the tuning values stay out.
            new Import(WriteInx(true)).LoadProfiles(ProfileType.Movie);

            Assert.Equal(11, TestRegistry.Get(TestRegistry.StaticKeys, Movie));
            Assert.Equal(
                new[] { "{A1B40200-0000-0000-0000-000000000000},9", DemoMovie }.Concat(Triggers.Skip(3)).OrderBy(name => name, StringComparer.Ordinal),
                TestRegistry.Names(TestRegistry.DynamicKeys));
        }

        [Fact]
        public void AFileWithoutTheSystemNameLoadsNothingFromItsSections()
        {
            TestRegistry.Reset();
            new Import(WriteInx(false)).Load();
            // The trigger names are still written even though no section value loads.
            Assert.Equal(Triggers.OrderBy(name => name, StringComparer.Ordinal), TestRegistry.Names(TestRegistry.DynamicKeys));
            Assert.Empty(TestRegistry.Names(TestRegistry.StaticKeys));
        }

        [Fact]
        public void LoadThrowsWithoutTheInstallersKeys()
        {
            TestRegistry.Reset(makeKeys: false);
            // With neither key present, Load is expected to throw rather than create the keys.
            Assert.ThrowsAny<Exception>(() => new Import(WriteInx(true)).Load());
        }

        [Fact]
        public void TheImportPageListsTheCustomProfilesAtStart()
        {
            TestRegistry.Reset();
            TestRegistry.Set(TestRegistry.DynamicKeys, "{E6BA0300-0000-0000-0000-000000000000},1", Movie);
            TestRegistry.Set(TestRegistry.StaticKeys, "{E6BAF200-0000-0000-0000-000000000000},1");

            // The list is read from the registry when MainModel is built; for these three names it
            // is expected to hold exactly Music, then Game.
            Assert.Equal(new[] { ProfileType.Music, ProfileType.Game }, new MainModel().ImportViewModel.CustomProfiles.ToArray());
        }
    }
}

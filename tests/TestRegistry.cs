using System;
using System.IO;
using System.Linq;
using Microsoft.Win32;
using Xunit;

// The registry and the engine stand-in are one per process, so tests run one at a time.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace Fentetia.Pcee.Dtpc.Tests
{
    /// <summary>
    /// Points Mono's registry at a temporary folder before its first use, and makes the two keys of
    /// Helper.ValidKeys afresh, as the driver's installer does.
    /// </summary>
    static class TestRegistry
    {
        public const string DynamicKeys = @"SOFTWARE\Fentetia\PCEE4\DynamicKeys";
        public const string StaticKeys = @"SOFTWARE\Fentetia\PCEE4\StaticKeys";

        // Value names of the groups that Helper tells apart.
        public const string Patch = "{30700000-0000-0000-0000-000000000000},1";
        public const string Enable = "{8A920000-0000-0000-0000-000000000000},1";
        public const string Control41 = "{DD0D0000-0000-0000-0000-000000000000},41";
        public const string Movie = "{A1B40100-0000-0000-0000-000000000000},1";
        public const string DemoMovie = "{E6BAF100-0000-0000-0000-000000000000},1";
        public const string Music = "{A1B40200-0000-0000-0000-000000000000},1";

        static TestRegistry()
        {
            Environment.SetEnvironmentVariable("MONO_REGISTRY_PATH", Path.Combine(Path.GetTempPath(), "dtpc-registry-" + Guid.NewGuid()));
        }

        public static void Reset(bool makeKeys = true)
        {
            Registry.LocalMachine.DeleteSubKeyTree(@"SOFTWARE\Fentetia", false);
            if (makeKeys)
            {
                Registry.LocalMachine.CreateSubKey(DynamicKeys).Dispose();
                Registry.LocalMachine.CreateSubKey(StaticKeys).Dispose();
            }
        }

        public static void Set(string subKey, params string[] names)
        {
            using (RegistryKey key = Registry.LocalMachine.OpenSubKey(subKey, true))
            {
                foreach (string name in names)
                {
                    key.SetValue(name, 1, RegistryValueKind.DWord);
                }
            }
        }

        public static object Get(string subKey, string name)
        {
            using (RegistryKey key = Registry.LocalMachine.OpenSubKey(subKey))
            {
                return key.GetValue(name);
            }
        }

        public static string[] Names(string subKey)
        {
            using (RegistryKey key = Registry.LocalMachine.OpenSubKey(subKey))
            {
                return key.GetValueNames().OrderBy(name => name, StringComparer.Ordinal).ToArray();
            }
        }
    }
}

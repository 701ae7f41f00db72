/*
 * Checks by reflection that there are exactly 31 public static string properties on Resources,
 * each returning a non-empty value, and that one key yields its expected text.
 */
using System.Linq;
using System.Reflection;
using Fentetia.Pcee.Dtpc.Properties;
using Xunit;

namespace Fentetia.Pcee.Dtpc.Tests
{
    public class ResourcesTests
    {
        [Fact]
        public void EveryStringResolvesFromTheEmbeddedResx()
        {
            PropertyInfo[] strings = typeof(Resources).GetProperties(BindingFlags.Public | BindingFlags.Static)
                .Where(property => property.PropertyType == typeof(string)).ToArray();
            // Adding or removing a string resource changes this count.
            Assert.Equal(31, strings.Length);
            Assert.All(strings, property => Assert.False(string.IsNullOrEmpty((string)property.GetValue(null)), property.Name));
            Assert.Equal("Playback Mode (Music, Movie, Voice)", Resources.IDS_OPTREG_PLAYBACKMODE);
        }
    }
}

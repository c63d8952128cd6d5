/*
 * Checks that Map.LoadMap reads the shipped test1 map's file name, world, map type and special
 * mechanics.
 */
using Xunit;

namespace talvoVan.Tests
{
    public class MapDataTests
    {
        [Fact]
        public void LoadMapReadsTheShippedMetadata()
        {
            Map map = Map.LoadMap("test1");

            Assert.Equal("test1", map.FileName);
            Assert.Equal(World.Test, map.World);
            Assert.Equal(MapType.SpecialMap, map.MapType);
            Assert.Equal(SpecialMapMechanics.None, map.SpecialMapMechanics);
        }
    }
}

/*
 * Builds a Map from Content/Maps/<name>.json, read as a flat object of string values. The World,
 * Type and Unique entries are parsed as integers and cast to their enums.
 */
using Newtonsoft.Json;
using System.Collections.Generic;
using System.IO;

namespace talvoVan
{
    public class Map
    {
        public string FileName { get; set; }
        public string Name { get; set; }

        public World World { get; set; }

        public MapType MapType { get; set; }

        public SpecialMapMechanics SpecialMapMechanics { get; set; }

        public static Map LoadMap(string name)
        {
            Map map = new Map();
            string jsonContents = File.ReadAllText("Content/Maps/" + name + ".json");
            Dictionary<string, string> objects = JsonConvert.DeserializeObject<Dictionary<string, string>>(jsonContents);

            map.FileName = name;
            // A missing key throws KeyNotFoundException and a non-numeric value throws
            // FormatException. The enum casts do not check that a number names a defined member.
            map.Name = objects["Name"];
            map.World = (World)int.Parse(objects["World"]);
            map.MapType = (MapType)int.Parse(objects["Type"]);
            map.SpecialMapMechanics = (SpecialMapMechanics)int.Parse(objects["Unique"]);

            return map;
        }
    }
}

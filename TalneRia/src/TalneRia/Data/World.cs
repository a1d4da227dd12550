/*
 * Holds a fixed, in-memory map of countries split into provinces, and provinces split into
 * regions, each carrying a name and GPS coordinates. It answers lookups by exact name. World.Init
 * must run before any lookup, because it fills the static Country.Countries dictionary through
 * CreateCountry; until then every lookup returns null. Country builds its Province objects and
 * Province builds its Region objects from parallel arrays of GpsRecord, so the position of each
 * array decides which province a region belongs to. The lookups only read the dictionary and never
 * add to it.
 */
using System.Collections.Generic;
using System.Linq;

namespace TalneRia.Data
{
    /// <summary>
    /// Serves only as a container for the nested map types and the Init entry point; it has no
    /// instance members.
    /// </summary>
    public class World
    {
        /// <summary>
        /// Calling this again adds nothing. CreateCountry returns the existing entry for a name
        /// already in the dictionary instead of adding it a second time, which would make
        /// Dictionary.Add throw.
        /// </summary>
        public static void Init()
        {
            World.Country.Init();
        }
        /// <summary>
        /// Pairs a display name with a point. GpsRecord is a class, so GetByName hands out the
        /// stored instance itself, and changing its public fields changes the map for every later
        /// lookup.
        /// </summary>
        public class GpsRecord
        {
            public World.Gps Coords;
            public string Name;
            public GpsRecord(string name, double latitude, double longitude)
            {
                Name = name;
                Coords = new World.Gps(latitude, longitude);
            }
        }
        /// <summary>
        /// A latitude and longitude pair in decimal degrees, as in the tables below, where Praha is
        /// 50.0755, 14.4378. No range is checked.
        /// </summary>
        public class Gps
        {
            public double Latitude;
            public double Longitude;
            /// <summary>
            /// Takes latitude first and longitude second; swapping them raises no error and only
            /// gives a wrong point.
            /// </summary>
            public Gps(double lt, double lng)
            {
                Latitude = lt;
                Longitude = lng;
            }
        }
        /// <summary>
        /// Common base of Country, Province and Region. Countries built here set only Name, while
        /// provinces and regions set only Data.
        /// </summary>
        public class MapPart
        {
            /// <summary>
            /// Set for provinces and regions; countries leave it null.
            /// </summary>
            public World.GpsRecord Data;
            /// <summary>
            /// Set for countries; provinces and regions built here leave it null.
            /// </summary>
            public string Name;
            public override string ToString()
            {
                // Prefers the record's name, so a province prints as Jihočeský kraj. A country,
                // whose Data is null, prints its Name, for example Česká republika.
                return (this.Data != null) ? this.Data.Name : this.Name;
            }
        }
        /// <summary>
        /// Adds nothing to MapPart. Regions are created only by Province, with Data set and Name
        /// left null.
        /// </summary>
        public class Region : World.MapPart
        {
        }
        public class Province : World.MapPart
        {
            /// <summary>
            /// Each record in regs becomes one Region, in array order. An empty array gives a
            /// province with no regions, and a null array throws when the foreach starts.
            /// </summary>
            public Province(World.GpsRecord data, World.GpsRecord[] regs)
            {
                Data = data;
                Regions = new List<World.Region>();
                foreach (var aReg in regs)
                {
                    Regions.Add(new World.Region()
                    {
                        Data = aReg
                    });
                }
            }
            /// <summary>
            /// Searched in list order by GetByName and GetRegion, so the first region with a
            /// matching name wins.
            /// </summary>
            public List<World.Region> Regions;
        }
        /// <summary>
        /// A country with its provinces. Every instance built through CreateCountry is registered
        /// in the shared Countries dictionary under its name.
        /// </summary>
        public class Country : World.MapPart
        {
            /// <summary>
            /// Shared by all lookups and filled only through CreateCountry. Keys are the exact
            /// country names, so callers must use the same spelling and diacritics, for example
            /// Česká republika.
            /// </summary>
            static public Dictionary<string, World.Country> Countries = new Dictionary<string, World.Country>();
            /// <summary>
            /// Kept in the order of the provs array given to the constructor.
            /// </summary>
            public List<World.Province> Provinces;
            /// <summary>
            /// Each CreateCountry call takes a province list and a jagged array of region lists in
            /// the same order. The Czech table has 14 provinces and 14 region lists; the Slovak one
            /// has 8 and 8.
            /// </summary>
            public static void Init()
            {
                // Regions are matched to provinces by position only. Inserting or reordering a
                // province here means moving its region list the same way. The trailing comment on
                // each inner array names its province; for example, the third list, Blansko
                // through Znojmo, goes to the third province, Jihomoravský kraj.
                CreateCountry("Česká republika", new World.GpsRecord[] {
                    new World.GpsRecord("Hlavní město Praha", 50.0755, 14.4378),
                    new World.GpsRecord("Jihočeský kraj", 49.0412, 14.5013),
                    new World.GpsRecord("Jihomoravský kraj", 49.1951, 16.6068),
                    new World.GpsRecord("Karlovarský kraj", 50.2308, 12.8710),
                    new World.GpsRecord("Kraj Vysočina", 49.3751, 15.5877),
                    new World.GpsRecord("Královéhradecký kraj", 50.2095, 15.8327),
                    new World.GpsRecord("Liberecký kraj", 50.7671, 15.0562),
                    new World.GpsRecord("Moravskoslezský kraj", 49.7418, 18.2471),
                    new World.GpsRecord("Olomoucký kraj", 49.5958, 17.2519),
                    new World.GpsRecord("Pardubický kraj", 49.9516, 15.7944),
                    new World.GpsRecord("Plzeňský kraj", 49.7475, 13.3776),
                    new World.GpsRecord("Středočeský kraj", 50.1303, 14.5060),
                    new World.GpsRecord("Ústecký kraj", 50.6144, 13.9359),
                    new World.GpsRecord("Zlínský kraj", 49.2242, 17.6683)
                },
                new World.GpsRecord[][]
                {
                    new World.GpsRecord[] { // Praha
                        new World.GpsRecord("Hl. m. Praha", 50.0755, 14.4378)
                    },
                    new World.GpsRecord[] { // Jihočeský kraj
                        new World.GpsRecord("České Budějovice", 48.9744, 14.4746),
                        new World.GpsRecord("Český Krumlov", 48.811, 14.3156),
                        new World.GpsRecord("Jindřichův Hradec", 49.1458, 15.0036),
                        new World.GpsRecord("Písek", 49.3074, 14.1474),
                        new World.GpsRecord("Prachatice", 49.0103, 13.9992),
                        new World.GpsRecord("Strakonice", 49.2614, 13.9027),
                        new World.GpsRecord("Tábor", 49.4142, 14.6561)
                    },
                    new World.GpsRecord[] { // Jihomoravský kraj
                        new World.GpsRecord("Blansko", 49.3636, 16.6435),
                        new World.GpsRecord("Brno-město", 49.1951, 16.6068),
                        new World.GpsRecord("Brno-venkov", 49.2405, 16.4617),
                        new World.GpsRecord("Břeclav", 48.7580, 16.8826),
                        new World.GpsRecord("Hodonín", 48.8487, 17.1280),
                        new World.GpsRecord("Vyškov", 49.2770, 16.9999),
                        new World.GpsRecord("Znojmo", 48.8551, 16.0487)
                    },
                    new World.GpsRecord[] { // Karlovarský kraj
                        new World.GpsRecord("Cheb", 50.0799, 12.3684),
                        new World.GpsRecord("Karlovy Vary", 50.2308, 12.8710),
                        new World.GpsRecord("Sokolov", 50.1790, 12.6406),
                    },
                    new World.GpsRecord[] { // Kraj Vysočina
                        new World.GpsRecord("Havlíčkův Brod", 49.6056, 15.5782),
                        new World.GpsRecord("Jihlava", 49.3964, 15.5919),
                        new World.GpsRecord("Pelhřimov", 49.4316, 15.2183),
                        new World.GpsRecord("Třebíč", 49.2148, 15.8785),
                        new World.GpsRecord("Žďár nad Sázavou", 49.5623, 15.9395)
                    },
                    new World.GpsRecord[] { // Královéhradecký kraj
                        new World.GpsRecord("Hradec Králové", 50.2095, 15.8327),
                        new World.GpsRecord("Jičín", 50.4373, 15.3512),
                        new World.GpsRecord("Náchod", 50.4161, 16.1624),
                        new World.GpsRecord("Rychnov nad Kněžnou", 50.1632, 16.2719),
                        new World.GpsRecord("Trutnov", 50.5606, 15.9126)
                    },
                    new World.GpsRecord[] { // Liberecký kraj
                        new World.GpsRecord("Česká Lípa", 50.6850, 14.5375),
                        new World.GpsRecord("Jablonec nad Nisou", 50.7249, 15.1700),
                        new World.GpsRecord("Liberec", 50.7671, 15.0562),
                        new World.GpsRecord("Semily", 50.608, 15.334)
                    },
                    new World.GpsRecord[] { // Moravskoslezský kraj
                        new World.GpsRecord("Bruntál", 49.9884, 17.4647),
                        new World.GpsRecord("Frýdek-Místek", 49.6854, 18.3502),
                        new World.GpsRecord("Karviná", 49.8540, 18.5406),
                        new World.GpsRecord("Nový Jičín", 49.5950, 18.0103),
                        new World.GpsRecord("Opava", 49.9384, 17.9023),
                        new World.GpsRecord("Ostrava-město", 49.8209, 18.2625)
                    },
                    new World.GpsRecord[] { // Olomoucký kraj
                        new World.GpsRecord("Jeseník", 50.2323, 17.2025),
                        new World.GpsRecord("Olomouc", 49.5958, 17.2519),
                        new World.GpsRecord("Prostějov", 49.4717, 17.1110),
                        new World.GpsRecord("Přerov", 49.4550, 17.4503),
                        new World.GpsRecord("Šumperk", 49.9646, 16.9703)
                    },
                    new World.GpsRecord[] { // Pardubický kraj
                        new World.GpsRecord("Chrudim", 49.9516, 15.7944),
                        new World.GpsRecord("Pardubice", 50.0409, 15.7763),
                        new World.GpsRecord("Svitavy", 49.7558, 16.4689),
                        new World.GpsRecord("Ústí nad Orlicí", 49.9729, 16.3949)
                    },
                    new World.GpsRecord[] { // Plzeňský kraj
                        new World.GpsRecord("Domažlice", 49.4394, 12.9295),
                        new World.GpsRecord("Klatovy", 49.3952, 13.2944),
                        new World.GpsRecord("Plzeň-město", 49.7475, 13.3776),
                        new World.GpsRecord("Plzeň-jih", 49.6384, 13.3784),
                        new World.GpsRecord("Plzeň-sever", 49.731, 13.1787),
                        new World.GpsRecord("Rokycany", 49.7443, 13.5946),
                        new World.GpsRecord("Tachov", 49.7961, 12.6315)
                    },
                    new World.GpsRecord[] { // Středočeský kraj
                        new World.GpsRecord("Benešov", 49.7811, 14.6802),
                        new World.GpsRecord("Beroun", 49.9612, 14.0747),
                        new World.GpsRecord("Kladno", 50.1420, 14.1043),
                        new World.GpsRecord("Kolín", 50.0284, 15.2013),
                        new World.GpsRecord("Kutná Hora", 49.9486, 15.2687),
                        new World.GpsRecord("Mělník", 50.3510, 14.4744),
                        new World.GpsRecord("Mladá Boleslav", 50.4119, 14.9027),
                        new World.GpsRecord("Nymburk", 50.1862, 15.0413),
                        new World.GpsRecord("Praha-východ", 49.9972, 14.7297),
                        new World.GpsRecord("Praha-západ", 49.9354, 14.2295),
                        new World.GpsRecord("Příbram", 49.6881, 14.0139),
                        new World.GpsRecord("Rakovník", 50.1051, 13.7339)
                    },
                    new World.GpsRecord[] { // Ústecký kraj
                        new World.GpsRecord("Děčín", 50.7796, 14.2126),
                        new World.GpsRecord("Chomutov", 50.4605, 13.4179),
                        new World.GpsRecord("Litoměřice", 50.5333, 14.1269),
                        new World.GpsRecord("Louny", 50.3555, 13.7966),
                        new World.GpsRecord("Most", 50.5039, 13.6364),
                        new World.GpsRecord("Teplice", 50.6407, 13.8244),
                        new World.GpsRecord("Ústí nad Labem", 50.6607, 14.0328)
                    },
                    new World.GpsRecord[] { // Zlinský kraj
                        new World.GpsRecord("Kroměříž", 49.2980, 17.3932),
                        new World.GpsRecord("Uherské Hradiště", 49.0663, 17.4593),
                        new World.GpsRecord("Vsetín", 49.3387, 17.9963),
                        new World.GpsRecord("Zlín", 49.2242, 17.6683)
                    }
                });
                // Each region is listed once, under its own province.
                CreateCountry("Slovenská republika", new World.GpsRecord[] {
                    new World.GpsRecord("Bratislavský kraj", 48.1486, 17.1077),
                    new World.GpsRecord("Banskobystrický kraj", 48.7357, 19.1545),
                    new World.GpsRecord("Košický kraj", 48.7194, 21.2577),
                    new World.GpsRecord("Nitriansky kraj", 48.3061, 18.0805),
                    new World.GpsRecord("Prešovský kraj", 49.0000, 21.2399),
                    new World.GpsRecord("Trenčianský kraj", 48.8867, 18.0459),
                    new World.GpsRecord("Trnavský kraj", 48.3768, 17.5854),
                    new World.GpsRecord("Žilinský kraj", 49.2198, 18.7442)
                },
                new World.GpsRecord[][] {
                    new World.GpsRecord[] { // Bratislavský kraj
                        new World.GpsRecord("Bratislava", 48.1486, 17.1077),
                        new World.GpsRecord("Pezinok", 48.2934, 17.2633),
                        new World.GpsRecord("Malacky", 48.4433, 17.2019),
                        new World.GpsRecord("Senec", 48.2176, 17.3875),
                        new World.GpsRecord("Modra", 48.3034, 17.3180),
                    },
                    new World.GpsRecord[] { // Banskobystrický kraj
                        new World.GpsRecord("Banská Bystrica", 48.7356, 19.1532),
                        new World.GpsRecord("Banská Štiavnica", 48.4607, 18.8927),
                        new World.GpsRecord("Brezno", 48.8007, 19.6373),
                        new World.GpsRecord("Detva", 48.5452, 19.4137),
                        new World.GpsRecord("Krupina", 48.7075, 19.1808),
                        new World.GpsRecord("Lučenec", 48.3333, 19.7076),
                        new World.GpsRecord("Poltár", 48.3813, 19.6334),
                        new World.GpsRecord("Revúca", 48.6012, 19.7443),
                        new World.GpsRecord("Rimavská Sobota", 48.3703, 20.0294),
                        new World.GpsRecord("Veľký Krtíš", 48.2082, 19.3624),
                        new World.GpsRecord("Zvolen", 48.5654, 19.1322),
                        new World.GpsRecord("Žiar nad Hronom", 48.6811, 18.9113)
                    },
                    new World.GpsRecord[] { // Košický kraj
                        new World.GpsRecord("Košice", 48.7208, 21.2577),
                        new World.GpsRecord("Košice-okolie", 48.6803, 21.3084),
                        new World.GpsRecord("Rožňava", 48.6671, 20.7268),
                        new World.GpsRecord("Gelnica", 48.9309, 20.9660),
                        new World.GpsRecord("Spišská Nová Ves", 48.9462, 20.3862),
                    },
                    new World.GpsRecord[] { // Nitriansky kraj
                        new World.GpsRecord("Nitra", 48.3117, 18.0860),
                        new World.GpsRecord("Nové Zámky", 47.9814, 18.1688),
                        new World.GpsRecord("Levice", 48.1909, 18.7117),
                        new World.GpsRecord("Komárno", 47.7585, 18.1194),
                        new World.GpsRecord("Topoľčany", 48.3639, 18.1247),
                        new World.GpsRecord("Šaľa", 48.1478, 17.9204),
                        new World.GpsRecord("Zlaté Moravce", 48.3789, 18.4219),
                        new World.GpsRecord("Šurany", 48.1074, 18.1320),
                    },
                    new World.GpsRecord[] { // Prešovský kraj
                        new World.GpsRecord("Prešov", 49.0025, 21.2408),
                        new World.GpsRecord("Poprad", 49.0596, 20.3085),
                        new World.GpsRecord("Humenné", 48.9344, 21.9087),
                        new World.GpsRecord("Stará Ľubovňa", 49.3012, 20.6823),
                        new World.GpsRecord("Svidník", 49.3036, 21.5708),
                        new World.GpsRecord("Bardejov", 49.2962, 21.2716),
                        new World.GpsRecord("Medzilaborce", 49.2683, 22.2128),
                        new World.GpsRecord("Snina", 49.0069, 22.1662),
                        new World.GpsRecord("Kežmarok", 49.1370, 20.4297),
                        new World.GpsRecord("Levoča", 49.0252, 20.5865),
                        new World.GpsRecord("Vranov nad Topľou", 48.8849, 21.6830),
                        new World.GpsRecord("Stropkov", 49.2047, 21.6505)
                    },
                    new World.GpsRecord[] { // Trenčiansky kraj
                        new World.GpsRecord("Trenčín", 48.8942, 18.0449),
                        new World.GpsRecord("Prievidza", 48.7706, 18.6292),
                        new World.GpsRecord("Myjava", 48.7562, 17.5812),
                        new World.GpsRecord("Považská Bystrica", 49.0776, 18.4429),
                        new World.GpsRecord("Bánovce nad Bebravou", 48.7313, 18.2512),
                        new World.GpsRecord("Nové Mesto nad Váhom", 48.7609, 17.8256),
                        new World.GpsRecord("Partizánske", 48.6274, 18.3939),
                        new World.GpsRecord("Ilava", 48.9756, 18.2292),
                        new World.GpsRecord("Trenčianske Teplice", 48.9111, 17.8377),
                        new World.GpsRecord("Púchov", 49.1245, 18.4251),
                        new World.GpsRecord("Brezová pod Bradlom", 48.7753, 17.7897)
                    },
                    new World.GpsRecord[] { // Trnavský kraj
                        new World.GpsRecord("Trnava", 48.3760, 17.5871),
                        new World.GpsRecord("Piešťany", 48.5915, 17.8300),
                        new World.GpsRecord("Dunajská Streda", 47.9874, 17.6174),
                        new World.GpsRecord("Senica", 48.6771, 17.3750),
                        new World.GpsRecord("Galanta", 48.1726, 17.7275),
                        new World.GpsRecord("Hlohovec", 48.4186, 17.7748),
                        new World.GpsRecord("Skalica", 48.8443, 17.2257),
                    },
                    new World.GpsRecord[] { // Žilinský kraj
                        new World.GpsRecord("Žilina", 49.2223, 18.7388),
                        new World.GpsRecord("Martin", 49.0654, 18.9339),
                        new World.GpsRecord("Liptovský Mikuláš", 49.0819, 19.6138),
                        new World.GpsRecord("Ružomberok", 49.0752, 19.3047),
                        new World.GpsRecord("Bytča", 49.2187, 18.5429),
                        new World.GpsRecord("Kysucké Nové Mesto", 49.3031, 18.9111),
                        new World.GpsRecord("Dolný Kubín", 49.1962, 19.2915),
                        new World.GpsRecord("Turčianske Teplice", 49.1744, 18.8585),
                        new World.GpsRecord("Námestovo", 49.4343, 19.5457),
                        new World.GpsRecord("Čadca", 49.4425, 18.7608),
                    }
                });
            }
            /// <summary>
            /// provs and regs are parallel: provs[i] receives regs[i]. regs must have at least as
            /// many entries as provs, or the indexing throws IndexOutOfRangeException; extra
            /// entries in regs are never read.
            /// </summary>
            public Country(string name, World.GpsRecord[] provs, World.GpsRecord[][] regs)
            {
                // Only Name is set for a country and Data stays null, so ToString falls back to
                // this name.
                Name = name;
                Provinces = new List<World.Province>();
                // Index into regs, kept in step with the foreach over provs.
                var i = 0;
                foreach (var gpsr in provs)
                {
                    Provinces.Add(new World.Province(gpsr, regs[i])
                    {
                        Data = gpsr
                    });
                    i++;
                }
            }
            /// <summary>
            /// The first registration wins. A later call with a known name returns the stored
            /// country and ignores the new provs and regs, so the tables cannot be replaced by
            /// calling this again.
            /// </summary>
            public static World.Country CreateCountry(string name, World.GpsRecord[] provs, World.GpsRecord[][] regs)
            {
                // Checked before Add, because Dictionary.Add throws ArgumentException on a
                // duplicate key.
                if(Countries.Keys.Contains(name))
                {
                    return Countries[name];
                }
                // The country is fully built before it is added. If the constructor fails, for
                // example because there are too few region lists, the dictionary is left
                // unchanged.
                var ret = new World.Country(name, provs, regs);
                Countries.Add(name, ret);
                return ret;
            }
            /// <summary>
            /// Searches province names first and region names only if no province matches. Matching
            /// is exact and case-sensitive. Returns null for an unknown country or name. For
            /// example, ("Slovenská republika", "Poprad") returns the Prešovský kraj entry at
            /// 49.0596, 20.3085.
            /// </summary>
            public static World.GpsRecord GetByName(string country, string key)
            {
                // An unknown country returns null here instead of throwing in the indexer below.
                if (!Countries.Keys.Contains(country))
                    return null;
                var ctr = Countries[country];
                // Province names are tried first, so a name shared by a province and a region
                // resolves to the province. For example, ("Česká republika", "Zlínský kraj") and
                // ("Česká republika", "Zlín") return two different records, both at 49.2242,
                // 17.6683.
                var pr = ctr.Provinces.Where(x => x.Data.Name == key).FirstOrDefault();
                if (pr == null)
                {
                    // Regions are searched province by province in list order, and the first match
                    // is returned. A region name repeated under two provinces would therefore
                    // resolve to the earlier province.
                    foreach (var aProv in ctr.Provinces)
                    {
                        var reg = aProv.Regions.Where(x => x.Data.Name == key).FirstOrDefault();
                        if (reg != null)
                            return reg.Data;
                    }
                    return null;
                }
                else
                    return pr.Data;
            }
            /// <summary>
            /// Returns the Province object with its region list, rather than only its record. Gives
            /// null for an unknown country or province name.
            /// </summary>
            public static World.Province GetProvince(string country, string province)
            {
                if (!Countries.Keys.Contains(country))
                    return null;
                return Countries[country].Provinces.Where(x => x.Data.Name == province).FirstOrDefault();
            }
            /// <summary>
            /// Accepts a null province and returns null. This lets the three-argument GetRegion
            /// pass the result of GetProvince straight in.
            /// </summary>
            public static World.Region GetRegion(World.Province pr, string region)
            {
                if (pr == null)
                    return null;
                return pr.Regions.Where(x => x.Data.Name == region).FirstOrDefault();
            }
            /// <summary>
            /// Scans the dictionary pairs instead of indexing. When no key matches, FirstOrDefault
            /// yields a default KeyValuePair whose Value is null, so an unknown name returns null
            /// instead of throwing.
            /// </summary>
            public static World.Country GetCountry(string country)
            {
                return Countries.Where(x => x.Key == country).FirstOrDefault().Value;
            }
            /// <summary>
            /// Chains GetProvince and GetRegion, so an unknown country, province or region ends as
            /// null. For example, ("Slovenská republika", "Žilinský kraj", "Martin") returns the
            /// region at 49.0654, 18.9339, while asking for Martin under Trnavský kraj returns
            /// null.
            /// </summary>
            public static World.Region GetRegion(string country, string province, string region)
            {
                return World.Country.GetRegion(World.Country.GetProvince(country, province), region);
            }
        }
    }
}

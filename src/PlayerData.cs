/*
 * Keeps one character's save as static state over an INI file at Content/Saves/<name>.ini, with
 * all values stored as strings in the "Data" section. LoadPlayerData must run first, because every
 * getter and setter uses the parser, data and name it sets. Each setter writes the whole file back
 * immediately. The Saved* properties hold run values that are reset or derived on load.
 * UnlockWeapon and UpdateCollection store boolean flags so their message and sound happen only the
 * first time.
 */
using System.Collections.Generic;

namespace talvoVan
{
    public class PlayerData
    {
        private static IniParser.Model.IniData _playerIniData;
        private static IniParser.FileIniDataParser _parser;
        public static int SavedHP { get; set; }
        public static int SavedBombs { get; set; }
        public static int SavedPotions { get; set; }
        public static WeaponEnum SavedWeapon1 { get; set; }
        public static WeaponEnum SavedWeapon2 { get; set; }
        public static WeaponEnum SavedWeapon3 { get; set; }
        public static int SavedMoney { get; set; }
        public static int SavedSilverKeys { get; set; }
        public static int SavedGoldKeys { get; set; }

        private static string _characterName;

        public static void LoadPlayerData(string characterName)
        {
            _parser = new IniParser.FileIniDataParser();
            _playerIniData = _parser.ReadFile("Content/Saves/" + characterName + ".ini");
            _characterName = characterName;

            // HP, weapons and money always start from fixed values. Only the item counts are read
            // from the save.
            SavedHP = 100;
            // Each count is the shop amount plus the boss amount. For example, ShopBombs 2 and
            // BossBombs 1 give 3, and an absent key counts as 0.
            SavedBombs = GetInt(Data.ShopBombs) + GetInt(Data.BossBombs);
            SavedPotions = GetInt(Data.ShopPotions) + GetInt(Data.BossPotions);
            SavedWeapon1 = WeaponEnum.Stick;
            SavedWeapon2 = WeaponEnum.Nothing;
            SavedWeapon3 = WeaponEnum.Nothing;
            SavedMoney = 0;
            SavedSilverKeys = GetInt(Data.ShopSilverKeys) + GetInt(Data.BossSilverKeys);
            SavedGoldKeys = GetInt(Data.ShopGoldKeys) + GetInt(Data.BossGoldKeys);
        }

        public static void SetString(Data dataName, string value)
        {
            // The key is the enum member's name, so renaming a Data member orphans values already
            // saved under the old name.
            _playerIniData["Data"][dataName.ToString()] = value;
            saveFile();
        }
        public static void SetInt(Data dataName, int value)
        {
            _playerIniData["Data"][dataName.ToString()] = value.ToString();
            saveFile();
        }
        public static void SetFloat(Data dataName, float value)
        {
            // float.ToString and float.Parse both use the current culture, so values round-trip
            // only under the same culture.
            _playerIniData["Data"][dataName.ToString()] = value.ToString();
            saveFile();
        }

        public static void SetBool(Data dataName, bool value)
        {
            _playerIniData["Data"][dataName.ToString()] = value.ToString();
            saveFile();
        }
        public static string GetString(Data dataName)
        {
            return _playerIniData["Data"][dataName.ToString()];
        }
        /// <summary>
        /// An absent key reads as 0, but a present, non-numeric value makes int.Parse throw.
        /// </summary>
        public static int GetInt(Data dataName)
        {
            string s = _playerIniData["Data"][dataName.ToString()];
            if (s == null)
            {
                return 0;
            }
            return int.Parse(s);
        }
        public static float GetFloat(Data dataName)
        {
            string s = _playerIniData["Data"][dataName.ToString()];
            if (s == null)
            {
                return 0;
            }
            return float.Parse(s);
        }
        public static bool GetBool(Data dataName)
        {
            string s = _playerIniData["Data"][dataName.ToString()];
            if (s == null)
            {
                return false;
            }
            // Only the exact text "True", which bool.ToString writes, counts as true. "true" or
            // "1" read as false.
            if(s=="True")
            {
                return true;
            }
            return false;
        }
        /// <summary>
        /// This overload takes arbitrary keys, for flags built at run time such as
        /// "&lt;weapon&gt;_unlocked" or "&lt;map&gt;_&lt;collection&gt;".
        /// </summary>
        public static bool GetBool(string dataName)
        {
            string s = _playerIniData["Data"][dataName];
            if (s == null)
            {
                return false;
            }
            if (s == "True")
            {
                return true;
            }
            return false;
        }
        public static void SetBool(string dataName, bool value)
        {
            _playerIniData["Data"][dataName] = value.ToString();
            saveFile();
        }
        private static void saveFile()
        {
            _parser.WriteFile("Content/Saves/" + _characterName + ".ini", _playerIniData);
        }
        public static void UnlockWeapon(WeaponEnum weaponEnum)
        {
            // Stick, SnailHeart and SnailHeartBroken are never flagged or announced.
            switch(weaponEnum)
            {
                case WeaponEnum.Stick:
                case WeaponEnum.SnailHeart:
                case WeaponEnum.SnailHeartBroken:
                    break;
                default:
                    // Both default(WeaponEnum) and already-unlocked weapons are skipped. Checking
                    // the flag first limits the message and sound to one time per save.
                    if(weaponEnum != default(WeaponEnum) && !PlayerData.GetBool(weaponEnum.ToString() + "_unlocked"))
                    {
                        PlayerData.SetBool(weaponEnum.ToString() + "_unlocked", true);
                        // The message is the translated "weapon_unlocked" text joined directly
                        // with the translated weapon name.
                        TalkSystem.Instance.LoadLine(new Line(LanguagePack.Instance["weapon_unlocked"] + LanguagePack.Instance[weaponEnum.ToString()], 2000, LinePortrait.WeaponUnlocked));
                        SoundManager.PlaySFX(SFX.Coin);
                    }
                    break;

            }
        }

        public static void UpdateCollection(string collectionName,string mapName)
        {
            // The flag key is map and collection joined by an underscore, so each map's item
            // counts at most once.
            if (!PlayerData.GetBool(mapName + "_" + collectionName))
            {
                // The flag is saved before counting, so if the search result includes this key,
                // the new item is already counted.
                PlayerData.SetBool(mapName + "_" + collectionName, true);
                CollectiblesService cs = new CollectiblesService();
                List<string> list = cs.SearchByCollection(collectionName);
                int got = 0;
                int total = 0;
                // Every name returned by the search adds to the total, and only names whose flag
                // reads "True" add to got.
                foreach (string name in list)
                {
                    total++;
                    if (PlayerData.GetBool(name))
                    {
                        got++;
                    }
                }
                // For example, 3 flagged out of 5 listed shows the translated collection text
                // followed by "3/5".
                TalkSystem.Instance.LoadLine(new Line(LanguagePack.Instance["collection_" + collectionName] + got + "/" + total, 2000, LinePortrait.CollectionUpdated));
                SoundManager.PlaySFX(SFX.Coin);

                MapInformationSystem.Instance.UpdateCollection(mapName + "_" + collectionName);
            }
        }
    }
}

/*
 * Keeps every stored value as one string-to-string dictionary, read from a JSON file in the
 * personal folder when the helper is built and written back whole by Commit. The typed LoadSetting
 * and Save overloads turn values to and from strings with the invariant culture. Saves reach the
 * file only when commit is true, while DeleteGame and DeleteMap always write. Keys starting with
 * SavedMap or SavedGame hold maps and games, which LoadMapsAndGames hands on by name. The last
 * three methods open URIs through Xamarin.Forms.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Text.Json;
using HexWar_N2.Shared;
using Xamarin.Forms;

namespace HexWar_N2.Droid
{
    /// <summary>
    /// The settings, maps and games as keys and values in one file in the app's own folder.
    /// </summary>
    public class MyDeviceHelper : iMyDeviceHelper
    {
        private const string AppPackage = "mivitec.hexwar";
        private const string KeyPackage = "mivitec.hexwar.key";

        private static string FilePath
        {
            // The path is built on each use; the Create option makes the personal folder if
            // needed, but not the HexWar subfolder.
            get { return Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.Personal, Environment.SpecialFolderOption.Create), "HexWar", "settings.json"); }
        }

        /// <summary>
        /// The only live copy of the settings; a change stays in memory here until some call
        /// commits it.
        /// </summary>
        private Dictionary<string, string> values;

        public MyDeviceHelper()
        {
            // With no file yet, the dictionary starts empty, so every LoadSetting returns its
            // default until something is saved.
            values = File.Exists(FilePath)
                ? JsonSerializer.Deserialize<Dictionary<string, string>>(File.ReadAllText(FilePath))
                : new Dictionary<string, string>();
        }

        private void Commit()
        {
            // Needed before the first write, since the HexWar subfolder may not exist yet; it does
            // nothing if the folder is already there.
            Directory.CreateDirectory(Path.GetDirectoryName(FilePath));
            File.WriteAllText(FilePath, JsonSerializer.Serialize(values));
        }

        private T Load<T>(string key, T defaultValue, Func<string, T> parse)
        {
            string value;
            // An absent key returns defaultValue without parsing; a present but malformed value,
            // such as "abc" read as an int, throws from the parse.
            return values.TryGetValue(key, out value) ? parse(value) : defaultValue;
        }

        public bool LoadSetting(string key, bool defaultValue) => Load(key, defaultValue, bool.Parse);
        /// <summary>
        /// The invariant culture matches the Save overloads, so "1.5" round-trips whatever the
        /// device's culture.
        /// </summary>
        public int LoadSetting(string key, int defaultValue) => Load(key, defaultValue, x => int.Parse(x, CultureInfo.InvariantCulture));
        public float LoadSetting(string key, float defaultValue) => Load(key, defaultValue, x => float.Parse(x, CultureInfo.InvariantCulture));
        public string LoadSetting(string key, string defaultValue) => Load(key, defaultValue, x => x);

        /// <summary>
        /// bool.ToString gives "True" or "False", which bool.Parse reads back.
        /// </summary>
        public void Save(string key, bool value, bool commit = false) => Save(key, value.ToString(), commit);
        public void Save(string key, int value, bool commit = false) => Save(key, value.ToString(CultureInfo.InvariantCulture), commit);
        public void Save(string key, float value, bool commit = false) => Save(key, value.ToString(CultureInfo.InvariantCulture), commit);

        public void Save(string key, string value, bool commit = false)
        {
            values[key] = value;
            if (commit)
            {
                Commit();
            }
        }

        public void LoadMapsAndGames()
        {
            foreach (var item in values.ToList())
            {
                // For example, the key "SavedMapIsland" gives the map name "Island".
                if (item.Key.StartsWith("SavedMap"))
                {
                    new SavedMap(item.Key.Substring("SavedMap".Length), item.Value);
                }
                else if (item.Key.StartsWith("SavedGame"))
                {
                    SavedGame.LoadFromLine(item.Key.Substring("SavedGame".Length), item.Value);
                }
            }
        }

        public void DeleteGame(string name)
        {
            // Removing a missing key changes nothing, but the file is still rewritten.
            values.Remove("SavedGame" + name);
            Commit();
        }

        public void DeleteMap(string name)
        {
            values.Remove("SavedMap" + name);
            Commit();
        }

        public void SendEmail()
        {
            Device.OpenUri(new Uri("mailto:?subject=" + Uri.EscapeDataString("Hex War: Bug / Request")));
        }

        public void RateMe()
        {
            Device.OpenUri(new Uri("market://details?id=" + AppPackage));
        }

        public void Buy()
        {
            Device.OpenUri(new Uri("market://details?id=" + KeyPackage));
        }
    }
}

/*
 * Loads and saves the game's options, team setups, visual settings and special tile types through
 * GameHelper.myDeviceHelper, which stores values under string keys. LoadAll reads each key and
 * applies it to the static game state. SaveSettings writes the same values under the same keys, so
 * a key renamed in one method must be renamed in the other. Team statuses are stored as integers
 * and team colors as strings produced by SaveColor. Saving stops silently at the first failing
 * write.
 */
using Xamarin.Forms;

namespace HexWar_N2.Shared
{
    public class SavedData
    {
        /// <summary>
        /// Settings are applied first, and stored maps and games are loaded last.
        /// </summary>
        public static void LoadAll()
        {
            // The current value is passed as the fallback, so a key that has never been saved
            // leaves the built-in setting unchanged.
            GameHelper.isSymetrical = GameHelper.myDeviceHelper.LoadSetting("isSymetrical", GameHelper.isSymetrical);
            GameHelper.isDarkness = GameHelper.myDeviceHelper.LoadSetting("isDarkness", GameHelper.isDarkness);
            GameHelper.isFogOfWar = GameHelper.myDeviceHelper.LoadSetting("isFogOfWar", GameHelper.isFogOfWar);
            GameHelper.isCapital = GameHelper.myDeviceHelper.LoadSetting("isCapital", GameHelper.isCapital);
            GameHelper.isShowStats = GameHelper.myDeviceHelper.LoadSetting("isShowStats", GameHelper.isShowStats);
            GameHelper.dontRecenterAI = GameHelper.myDeviceHelper.LoadSetting("dontRecenterAI", GameHelper.dontRecenterAI);
            GameHelper.dontRecenterAtAll = GameHelper.myDeviceHelper.LoadSetting("dontRecenterAtAll", GameHelper.dontRecenterAtAll);
            GameHelper.isConfirmEndTurn = GameHelper.myDeviceHelper.LoadSetting("isConfirmEndTurn", GameHelper.isConfirmEndTurn);
            GameHelper.isNoLuckMode = GameHelper.myDeviceHelper.LoadSetting("isNoLuckMode", GameHelper.isNoLuckMode);
            GameHelper.isGainFixed = GameHelper.myDeviceHelper.LoadSetting("isGainFixed", GameHelper.isGainFixed);
            GameHelper.isMax99 = GameHelper.myDeviceHelper.LoadSetting("isMax99", GameHelper.isMax99);


            // The status is stored as the integer of its PlayerStatus enum; it is cast back and
            // turned into a PlayerType through PlayerType.get, with the team's current status as
            // the fallback.
            Team.BLUE.status = PlayerType.get((PlayerType.PlayerStatus)GameHelper.myDeviceHelper.LoadSetting("BLUE.status", (int)Team.BLUE.status.status));
            Team.RED.status = PlayerType.get((PlayerType.PlayerStatus)GameHelper.myDeviceHelper.LoadSetting("RED.status", (int)Team.RED.status.status));
            Team.ORANGE.status = PlayerType.get((PlayerType.PlayerStatus)GameHelper.myDeviceHelper.LoadSetting("ORANGE.status", (int)Team.ORANGE.status.status));
            Team.GREEN.status = PlayerType.get((PlayerType.PlayerStatus)GameHelper.myDeviceHelper.LoadSetting("GREEN.status", (int)Team.GREEN.status.status));

            // Reads the string that SaveSettings stored from the team's SaveColor.
            Team.BLUE.SetColor(GameHelper.myDeviceHelper.LoadSetting("BLUE.color", ""));
            Team.RED.SetColor(GameHelper.myDeviceHelper.LoadSetting("RED.color", ""));
            Team.ORANGE.SetColor(GameHelper.myDeviceHelper.LoadSetting("ORANGE.color", ""));
            Team.GREEN.SetColor(GameHelper.myDeviceHelper.LoadSetting("GREEN.color", ""));


            GameHelper.AnimationDuration = GameHelper.myDeviceHelper.LoadSetting("AnimDuration", GameHelper.AnimationDuration);
            GameHelper.MyGameBg = GameHelper.myDeviceHelper.LoadSetting("MyGameBg", GameHelper.MyGameBg);
            GameHelper.MapSize = GameHelper.myDeviceHelper.LoadSetting("MapSize", GameHelper.MapSize);

            // Unlike the flags above, a missing key turns the tile type off rather than keeping
            // its current state.
            TileType.get(TileType.SpecialType.Gold).isActive = GameHelper.myDeviceHelper.LoadSetting("Gold", false);
            TileType.get(TileType.SpecialType.Bronze).isActive = GameHelper.myDeviceHelper.LoadSetting("Bronze", false);
            TileType.get(TileType.SpecialType.Silver).isActive = GameHelper.myDeviceHelper.LoadSetting("Silver", false);
            TileType.get(TileType.SpecialType.Attack).isActive = GameHelper.myDeviceHelper.LoadSetting("Attack", false);
            TileType.get(TileType.SpecialType.Defense).isActive = GameHelper.myDeviceHelper.LoadSetting("Defense", false);
            TileType.get(TileType.SpecialType.Spyglass).isActive = GameHelper.myDeviceHelper.LoadSetting("Spyglass", false);

            GameHelper.myDeviceHelper.LoadMapsAndGames();
        }
        /// <summary>
        /// Save the current game state to offline storage
        /// </summary>
        public static void SaveSettings()
        {
            try
            {
                // The write order differs from LoadAll (isMax99 before isGainFixed), which has no
                // effect because values are matched by key.
                GameHelper.myDeviceHelper.Save("isSymetrical", GameHelper.isSymetrical);
                GameHelper.myDeviceHelper.Save("isDarkness", GameHelper.isDarkness);
                GameHelper.myDeviceHelper.Save("isFogOfWar", GameHelper.isFogOfWar);
                GameHelper.myDeviceHelper.Save("isCapital", GameHelper.isCapital);
                GameHelper.myDeviceHelper.Save("isShowStats", GameHelper.isShowStats);
                GameHelper.myDeviceHelper.Save("dontRecenterAI", GameHelper.dontRecenterAI);
                GameHelper.myDeviceHelper.Save("dontRecenterAtAll", GameHelper.dontRecenterAtAll);
                GameHelper.myDeviceHelper.Save("isConfirmEndTurn", GameHelper.isConfirmEndTurn);
                GameHelper.myDeviceHelper.Save("isNoLuckMode", GameHelper.isNoLuckMode);
                GameHelper.myDeviceHelper.Save("isMax99", GameHelper.isMax99);
                GameHelper.myDeviceHelper.Save("isGainFixed", GameHelper.isGainFixed);

                // Under the key "AnimDuration", which differs from the field name; LoadAll reads
                // the same key.
                GameHelper.myDeviceHelper.Save("AnimDuration", GameHelper.AnimationDuration);
                GameHelper.myDeviceHelper.Save("MapSize", GameHelper.MapSize);
                GameHelper.myDeviceHelper.Save("MyGameBg", GameHelper.MyGameBg);

                GameHelper.myDeviceHelper.Save("Gold", TileType.get(TileType.SpecialType.Gold).isActive);
                GameHelper.myDeviceHelper.Save("Bronze", TileType.get(TileType.SpecialType.Bronze).isActive);
                GameHelper.myDeviceHelper.Save("Silver", TileType.get(TileType.SpecialType.Silver).isActive);
                GameHelper.myDeviceHelper.Save("Attack", TileType.get(TileType.SpecialType.Attack).isActive);
                GameHelper.myDeviceHelper.Save("Defense", TileType.get(TileType.SpecialType.Defense).isActive);
                GameHelper.myDeviceHelper.Save("Spyglass", TileType.get(TileType.SpecialType.Spyglass).isActive);

                // Saved as integers, matching the casts in LoadAll.
                GameHelper.myDeviceHelper.Save("BLUE.status", (int)Team.BLUE.status.status);
                GameHelper.myDeviceHelper.Save("RED.status", (int)Team.RED.status.status);
                GameHelper.myDeviceHelper.Save("ORANGE.status", (int)Team.ORANGE.status.status);
                GameHelper.myDeviceHelper.Save("GREEN.status", (int)Team.GREEN.status.status);
                // Only the final write passes true as the third argument; the three colors before
                // it pass false.
                GameHelper.myDeviceHelper.Save("BLUE.color", Team.BLUE.SaveColor(), false);
                GameHelper.myDeviceHelper.Save("RED.color", Team.RED.SaveColor(), false);
                GameHelper.myDeviceHelper.Save("ORANGE.color", Team.ORANGE.SaveColor(), false);
                GameHelper.myDeviceHelper.Save("GREEN.color", Team.GREEN.SaveColor(), true);
            }
            catch
            {

            }

        }
    }
}

/*
 * Holds the ordered list of teams in play, the index of the team whose turn it is, and the number
 * of living human players. The default constructor builds the list from the static team statuses
 * in random order, and another constructor restores it from a saved game. CountHumans is rerun
 * whenever the list changes.
 */
using System;
using System.Collections.Generic;
using System.Linq;

namespace HexWar_N2.Shared
{
    /// <summary>
    /// Helper structure to deal with teams.
    /// </summary>
    public class TeamStuff
    {
        public List<Team> teams = new List<Team>();
        /// <summary>
        /// # of human players still in the game.
        /// </summary>
        public int humanAliveCount;
        /// <summary>
        /// Index of current team in list.
        /// </summary>
        public int teamIndex;
        /// <summary>
        /// Shortcut.
        /// </summary>
        public Team TurnTeam
        {
            get
            {
                // The list indexer throws ArgumentOutOfRangeException when teamIndex is outside
                // the list, for example after the list is cleared on victory.
                return teams[teamIndex];
            }
        }
        /// <summary>
        /// Generate player teams included in game, in random order.
        /// </summary>
        public TeamStuff()
        {
            var rnd = new Random();
            teams.Clear();
            // BLUE, if present, goes in first. Each later team is inserted at a random position
            // from 0 to Count inclusive, because Next excludes its upper bound. Example: with
            // [BLUE], RED lands at 0 or 1.
            if(Team.BLUE.status.status != PlayerType.PlayerStatus.Empty)
            {
                teams.Add(Team.BLUE);
            }

            if (Team.RED.status.status != PlayerType.PlayerStatus.Empty)
            {
                teams.Insert(rnd.Next(0, teams.Count + 1), Team.RED);
            }
            if (Team.ORANGE.status.status != PlayerType.PlayerStatus.Empty)
            {
                teams.Insert(rnd.Next(0, teams.Count + 1), Team.ORANGE);
            }
            if (Team.GREEN.status.status != PlayerType.PlayerStatus.Empty)
            {
                teams.Insert(rnd.Next(0, teams.Count + 1), Team.GREEN);
            }
            CountHumans();
        }
       
        public TeamStuff(SavedGame data, TileMap tileMap)
        {
            // Saved teams are added in saved order, so teamIndex still points at the same team;
            // each one gets its status reapplied and its capital looked up on the given map.
            teamIndex = data.teamIndex;
            teams.Clear();
            foreach (SavedTeam item in data.teams)
            {
                item.team.setStatus(item.status);
                item.team.Capital = tileMap.getTile(item.CapitalX, item.CapitalY);
                teams.Add(item.team);
            }
            CountHumans();
        }

        /// <summary>
        /// Leaves the list empty, with teamIndex and humanAliveCount at zero.
        /// </summary>
        public TeamStuff(bool isEditor)
        {

        }

        public void CountHumans()
        {
            // Only the plain Human status is counted.
            humanAliveCount = teams.Count(x => x.status.status == PlayerType.PlayerStatus.Human);
        }

        /// <summary>
        /// Counts non-empty slots by the same rule the default constructor uses, so the result
        /// matches the size of that list.
        /// </summary>
        public static int CountPlayers()
        {
            int output = 0;
            if (Team.BLUE.status.status != PlayerType.PlayerStatus.Empty)
                output++;

            if (Team.RED.status.status != PlayerType.PlayerStatus.Empty)
                output++;

            if (Team.ORANGE.status.status != PlayerType.PlayerStatus.Empty)
                output++;

            if (Team.GREEN.status.status != PlayerType.PlayerStatus.Empty)
                output++;

            return output;
        }
    }
}

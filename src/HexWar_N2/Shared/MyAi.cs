/*
 * Queues one AI turn by calling AcceptPopup on tile links, in up to four passes. In capital mode,
 * own tiles next to the capital and to its visible enemy neighbours send units through the reverse
 * link. Next, each owned tile attacks the visible neighbours it can outnumber. Then tiles with
 * units reinforce own neighbours ranked by border exposure. Finally, tiles over getMax push their
 * excess to neighbours with room.
 */
using HexLib;
using System.Linq;
using System.Collections.Generic;

namespace HexWar_N2.Shared
{
	public class MyAi
	{
		public static void AI(Team AITeam, TileMap tileMap)
		{
			if (GameHelper.isCapital)
			{
				List<Tile> targets = new List<Tile>();
				foreach (TileLink link in AITeam.Capital.linksNew)
				{
					// Targets are adjacent tiles that are not owned, not GRAY and not dark.
					if (link.tileDestination.team != AITeam && link.tileDestination.team != Team.GRAY && !link.tileDestination.isDarkness()) targets.Add(link.tileDestination);
				}
				if (targets.Count == 1)
				{
					foreach (TileLink link in targets[0].linksNew)
					{
						if (link.tileDestination.team == AITeam) link.OtherLink.AcceptPopup(link.tileDestination.num);
					}
					foreach (TileLink link in AITeam.Capital.linksNew)
					{
						if (link.tileDestination.team == AITeam) link.OtherLink.AcceptPopup(link.tileDestination.num);
					}
				}
				else if (targets.Count > 0)
				{
					foreach (TileLink link in AITeam.Capital.linksNew)
					{
						if (link.tileDestination.team == AITeam) link.OtherLink.AcceptPopup(link.tileDestination.num);
					}
					foreach (Tile tile in targets)
					{
						foreach (TileLink link in tile.linksNew)
						{
							if (link.tileDestination.team == AITeam) link.OtherLink.AcceptPopup(link.tileDestination.num);
						}
					}
				}
			}

			foreach (Tile tile in tileMap.tiles)
			{
				if (tile.team == AITeam)
				{
					var links = new List<TileLink>(); //Para remove depois que mandar
					foreach (TileLink link in tile.linksNew)
					{
						if (link.tileDestination.team != AITeam && !link.tileDestination.isDarkness()) links.Add(link);
					}

					// Order of attack: highest special priority first, then highest team priority,
					// then smallest garrison.
					links = links
							.OrderBy(x => -x.tileDestination.special.priority)
						.ThenBy(x => -x.tileDestination.team.priority)
						.ThenBy(x => x.tileDestination.num).ToList();

					int tileNum = tile.num;
					// Keeps only targets the tile can beat and reserves each target's num+1 from
					// the tile. Example: 10 units against targets of 3 and 5 keep both and leave
					// 10−4−6 = 0. Two tiles of 99 units each can face off.
					foreach (var link in links.ToArray())
					{
						if (tileNum > link.tileDestination.num)
						{
							tileNum -= link.tileDestination.num + 1;
						}
						else if (tileNum == 99 && link.tileDestination.num == 99)
						{
							tileNum -= 99;
						}
						else
						{
							links.Remove(link);
						}

					}

					foreach (var link in links.ToArray())
					{
						// links shrinks each pass, so the remainder goes to the last target.
						// Example: 7 left over across 3 targets gives 2, then 5/2 = 2, then 3.
						int popAdd = tileNum / links.Count;
						tileNum -= popAdd;
						if (link.tileDestination.num == 99)
						{
							link.AcceptPopup(99);
						}
						else
						{
							link.AcceptPopup(link.tileDestination.num + 1 + popAdd);
						}

						links.Remove(link);
					}
				}
			}

			// Border counts are snapshotted here, before reinforcements move units.
			var dicTemp = new Dictionary<Tile, TempDefenseTile>();

			foreach (Tile tile in tileMap.tiles)
			{
				if (tile.team == AITeam)
				{
					dicTemp.Add(tile, new TempDefenseTile(tile));
				}
			}

			foreach (Tile tile in dicTemp.Keys)
			{
				if (tile.num > 0)
				{
					var links = new List<TempDefenseLink>(); //Para remove depois que mandar
					foreach (TileLink link in tile.linksNew)
					{
						if (link.tileDestination.team == AITeam)
						{
							links.Add(new TempDefenseLink(link, dicTemp[link.tileDestination]));
						}
					}
					// A null-link entry stands for the tile itself. The loop breaks when it
					// reaches that entry, so only neighbours ranked above the tile get
					// reinforcements.
					links.Add(new TempDefenseLink(tile, dicTemp[tile]));

					links = links
							.OrderBy(x => -x.specialPriority)
						.ThenBy(x => -x.EnemyBorder)
						.ThenBy(x => -x.NeutralBorder).ToList();

					foreach (TempDefenseLink link in links)
					{
						if (link.link == null) break;
						// Sends at most the destination's room, getMax() − getTotalNum(). Negative
						// room is skipped.
						int popAdd = System.Math.Min(tile.num, link.link.tileDestination.getMax() - link.link.tileDestination.getTotalNum());
						if (popAdd >= 0)
						{
							link.link.AcceptPopup(popAdd);
						}
					}
				}
			}

			foreach (Tile tile in dicTemp.Keys)
			{
				int extra = 0;
				if (tile.num > tile.getMax())
				{
					extra = tile.num - tile.getMax();
				}

				foreach (TileLink link in tile.linksNew)
				{
					if (extra <= 0) break;
					var popAdd = System.Math.Min(extra, link.tileDestination.getMax() - link.tileDestination.getTotalNum());
					if (popAdd >= 0)
					{
						// Excess is reduced only when AcceptPopup reports success.
						if (link.AcceptPopup(popAdd))
						{
							extra -= popAdd;
						}
					}
				}
			}
		}
	}
}

/*
 * Snapshots border exposure for MyAi's reinforcement ordering. TempDefenseTile counts neighbours
 * with a negative team id as neutral and other teams as enemy. TempDefenseLink copies those counts
 * plus a special priority.
 */
namespace HexWar_N2.Shared
{
	public class TempDefenseTile
	{
		public int EnemyBorder = 0;
		public int NeutralBorder = 0;

		public TempDefenseTile(Tile tile)
		{
			foreach (TileLink link in tile.linksNew)
			{
				if (link.tileDestination.team.id < 0)
				{
					NeutralBorder++;
				}
				else if (link.tileDestination.team != tile.team)
				{
					EnemyBorder++;
				}
			}
		}
	}

	public class TempDefenseLink
	{
		public int EnemyBorder = 0;
		public int NeutralBorder = 0;
		public int specialPriority = 0;
		public TileLink link;
		public TempDefenseLink(TileLink link, TempDefenseTile temp)
		{
			this.link = link;
			specialPriority = link.tileDestination.special.priority;
			EnemyBorder = temp.EnemyBorder;
			NeutralBorder = temp.NeutralBorder;
		}

		/// <summary>
		/// Leaves link null; MyAi treats this entry as the tile itself and stops there.
		/// </summary>
		public TempDefenseLink(Tile tile, TempDefenseTile temp)
		{
			specialPriority = tile.special.priority;
			EnemyBorder = temp.EnemyBorder;
			NeutralBorder = temp.NeutralBorder;
		}
	}
}

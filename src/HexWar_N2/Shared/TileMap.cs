using HexLib;
using System;
using System.Collections.Generic;
using System.Linq;

namespace HexWar_N2.Shared
{
	/// <summary>
	/// The game's map: a random one, a saved map or a saved game, with its teams.
	/// </summary>
	public class TileMap : HexTileMap
	{
		private static Random rnd = new Random();

		public TeamStuff teamStuff;

		public Tile getTile(int x, int y)
		{
			return get(x, y) as Tile;
		}

		/// <summary>
		/// Odd columns, growing with GameHelper.MapSize, and more rows than columns, which a
		/// symmetric map for three players needs.
		/// </summary>
		private static IntPoint RandomSize()
		{
			int columns = 7 + 2 * GameHelper.MapSize;
			return new IntPoint(columns, columns + 2);
		}

		/// <summary>
		/// A random map.
		/// </summary>
		public TileMap() : base(RandomSize())
		{
			CreateTiles(false);
			int playerCount = Team.getPlayerCount();
			var activeTypes = new List<TileType>();
			foreach (TileType.SpecialType type in Enum.GetValues(typeof(TileType.SpecialType)))
			{
				if (TileType.get(type).isActive)
				{
					activeTypes.Add(TileType.get(type));
				}
			}
			var decided = new HashSet<HexTile>();
			foreach (Tile tile in tiles)
			{
				if (decided.Contains(tile))
				{
					continue;
				}
				TileType special = TileType.get(TileType.SpecialType.Normal);
				if (GameHelper.isDarkness && rnd.Next(10) == 0)
				{
					special = TileType.get(TileType.SpecialType.Darkness);
				}
				else if (activeTypes.Count > 0 && rnd.Next(10) == 0)
				{
					special = activeTypes[rnd.Next(activeTypes.Count)];
				}
				int num = Tile.RandomStartNum();
				// The same choice goes to the tile's mirror for each other player.
				for (int i = 0; i < (GameHelper.isSymetrical ? playerCount : 1); i++)
				{
					Tile mirror = getSymetric(tile, playerCount, i) as Tile;
					if (decided.Add(mirror))
					{
						SetStart(mirror, special, num);
					}
				}
			}
			CreateLinks();
			teamStuff = new TeamStuff();
			GenerateStartPos();
			SetCapitals();
		}

		/// <summary>
		/// A saved map; in the map editor its tiles are editor tiles with no units and no teams.
		/// </summary>
		public TileMap(SavedMap map) : base(map.size)
		{
			CreateTiles(GameHelper.isEditorMode);
			foreach (Tile tile in tiles)
			{
				SetStart(tile, TileType.get(map.tileTypes[tile.x, tile.y]), GameHelper.isEditorMode ? 0 : Tile.RandomStartNum());
			}
			CreateLinks();
			if (GameHelper.isEditorMode)
			{
				teamStuff = new TeamStuff(true);
				return;
			}
			teamStuff = new TeamStuff();
			for (int i = 0; i < teamStuff.teams.Count; i++)
			{
				teamStuff.teams[i].Capital = getTile(map.Captials[i].X, map.Captials[i].Y);
			}
			SetCapitals();
		}

		/// <summary>
		/// A saved game, with its teams, moves and rules.
		/// </summary>
		public TileMap(SavedGame game) : base(game.size)
		{
			CreateTiles(false);
			foreach (Tile tile in tiles)
			{
				SavedTile saved = game.tiles[tile.x, tile.y];
				tile.special = TileType.get(saved.special);
				tile.team = saved.team;
				tile.num = saved.num;
			}
			CreateLinks();
			teamStuff = new TeamStuff(game, this);
			foreach (SavedLink saved in game.links)
			{
				TileLink link = getTile(saved.X, saved.Y).linksNew.First(x => x.side == saved.side);
				link.movingVal = saved.movingVal;
				link.movingValDefault = saved.movingValDefault;
			}
			GameHelper.isFogOfWar = game.isFogOfWar;
			GameHelper.isCapital = game.isCapital;
			GameHelper.isMax99 = game.isMax99;
		}

		private void CreateTiles(bool isEditor)
		{
			for (int x = 0; x < size.X; x++)
			{
				for (int y = 0; y < size.Y; y++)
				{
					tiles[x, y] = isEditor ? new TileEditor(x, y) : new Tile(x, y);
				}
			}
		}

		private static void SetStart(Tile tile, TileType special, int num)
		{
			tile.special = special;
			tile.team = tile.isDarkness() ? Team.BLACK : Team.GRAY;
			tile.num = tile.isDarkness() ? 0 : num;
		}

		/// <summary>
		/// A link to each neighbour that isn't Darkness (a Darkness tile has none), and the ring of
		/// tiles two steps away.
		/// </summary>
		private void CreateLinks()
		{
			foreach (Tile tile in tiles)
			{
				for (int side = 0; side < 6; side++)
				{
					Tile neighbour = getNeighbourTile(tile, side) as Tile;
					if (neighbour != null && !neighbour.isDarkness() && !tile.isDarkness())
					{
						tile.linksNew.Add(new TileLink(tile, neighbour, side));
					}
				}
				for (int i = 0; i < 12; i++)
				{
					Tile outer = get2ndNeighbourTile(tile, i) as Tile;
					if (outer != null)
					{
						tile.OuterCircle.Add(outer);
					}
				}
			}
		}

		private void SetCapitals()
		{
			foreach (var team in teamStuff.teams)
			{
				team.Capital.num = 5;
				team.Capital.setTeam(team);
			}
		}

		/// <summary>
		/// A start tile for each team: none inaccessible, all different and none next to another;
		/// on a symmetric map the mirrors of the first team's tile.
		/// </summary>
		public void GenerateStartPos()
		{
			int count = teamStuff.teams.Count;
			var free = tiles.Cast<Tile>().Where(x => !x.isDarkness()).ToList();
			for (int attempt = 0; ; attempt++)
			{
				var picks = new List<Tile>();
				Tile first = free[rnd.Next(free.Count)];
				for (int i = 0; i < count; i++)
				{
					// Past many tries without a symmetric fit the tiles are picked freely.
					picks.Add(GameHelper.isSymetrical && attempt < 1000 ? getSymetric(first, count, i) as Tile : free[rnd.Next(free.Count)]);
				}
				// A map too small to keep them apart gets them side by side.
				bool isValid = picks.All(x => !x.isDarkness()) && picks.Distinct().Count() == count
					&& (attempt > 2000 || !picks.Any(x => x.linksNew.Any(l => picks.Contains(l.tileDestination))));
				if (isValid)
				{
					for (int i = 0; i < count; i++)
					{
						teamStuff.teams[i].Capital = picks[i];
					}
					return;
				}
			}
		}
	}
}

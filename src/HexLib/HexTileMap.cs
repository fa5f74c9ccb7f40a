/*
 * Holds the grid of HexTile cells, which callers fill after construction. It works out the map's
 * pixel extent and gives bounded lookups. It also gives the 6 neighbours and the 12 tiles at
 * distance two, plus each tile's symmetric counterpart for 2, 3 or 4 players. get returns null
 * outside the grid, so the neighbour methods return null past an edge. The three-player symmetry
 * lists are built on first use.
 */
using System;
using System.Collections.Generic;

namespace HexLib
{
	public class HexTileMap
	{
		public IntPoint size;
		public HexTile[,] tiles = new HexTile[0,0];

		public double totalWidth = 0;
		public double totalHeight = 0;

		public HexTileMap(IntPoint size)
		{
			this.size = size;
			tiles = new HexTile[size.X, size.Y];
			// Rows times 90, plus one more h for the outer points. Example: 10 rows give 10×90+30
			// = 930.
			totalHeight = size.Y * (HexTile.h + HexTile.s) + HexTile.h;
			// Two r per column. Example: 5 columns give about 519.6.
			totalWidth = HexTile.r * (size.X * 2);
		}

		public HexTile get(int x, int y)
		{
			if (y >= 0 && x >= 0 && y <= size.Y - 1 && x <= size.X - 1)
			{
				return tiles[x, y];
			}
			return null;
		}

		/// <summary>
		/// Player 0 gets the tile itself. Player counts and player numbers not handled below also
		/// fall back to the same tile.
		/// </summary>
		public HexTile getSymetric(HexTile tile, int playerCount, int playerNum)
		{
			if (playerNum == 0)
			{
				return tiles[tile.x, tile.y];
			}
			else
			{
				switch (playerCount)
				{
					case 2:
						if (playerNum == 1)
						{
							// Point reflection (x,y) → (X−1−x−m, Y−1−y). For the last column of an
							// odd row that formula gives −1, so it uses X−x−m = 0. Example: X=5,
							// x=4, m=1 gives index 0.
							if (tile.x == size.X - 1 && tile.m == 1)
							{
								return tiles[size.X - tile.x - tile.m, size.Y - tile.y - 1];
							}
							else
							{
								return tiles[size.X - tile.x - 1 - tile.m, size.Y - tile.y - 1];
							}
						}
						break;
					case 3:
						// The three lists share indices: index k in A, B and C holds matching
						// tiles, so moving between lists rotates a tile to the next player's
						// position.
						if (listA == null) SetTriangleSymmetry();

						if (listA.Contains(tiles[tile.x, tile.y]))
						{
							if (playerNum == 1)
							{
								return listB[listA.IndexOf(tiles[tile.x, tile.y])];
							}
							if (playerNum == 2)
							{
								return listC[listA.IndexOf(tiles[tile.x, tile.y])];
							}
						}
						else if (listB.Contains(tiles[tile.x, tile.y]))
						{
							if (playerNum == 1)
							{
								return listC[listB.IndexOf(tiles[tile.x, tile.y])];
							}
							if (playerNum == 2)
							{
								return listA[listB.IndexOf(tiles[tile.x, tile.y])];
							}
						}
						else if (listC.Contains(tiles[tile.x, tile.y]))
						{
							if (playerNum == 1)
							{
								return listA[listC.IndexOf(tiles[tile.x, tile.y])];
							}
							if (playerNum == 2)
							{
								return listB[listC.IndexOf(tiles[tile.x, tile.y])];
							}
						}
						break;
					case 4:
						// With four players, player 1 mirrors rows, player 2 mirrors columns (same
						// last-column rule as above) and player 3 mirrors both.
						if (playerNum == 1)
						{
							return tiles[tile.x, size.Y - tile.y - 1];
						}
						if (playerNum == 2)
						{
							if (tile.x == size.X - 1 && tile.m == 1)
							{
								return tiles[size.X - tile.x - 1, tile.y];
							}
							else
							{
								return tiles[size.X - tile.x - 1 - tile.m, tile.y];
							}
						}
						if (playerNum == 3)
						{
							if (tile.x == size.X - 1 && tile.m == 1)
							{
								return tiles[size.X - tile.x - tile.m, size.Y - tile.y - 1];
							}
							else
							{
								return tiles[size.X - tile.x - 1 - tile.m, size.Y - tile.y - 1];
							}
						}
						break;
				}
				return tiles[tile.x, tile.y];
			}
		}

		List<HexTile> listA;
		List<HexTile> listB;
		List<HexTile> listC;

		/// <summary>
		/// For each ring i below X/3, it starts at the middle column on row 2i. It walks X−3i−1
		/// steps in direction 2, then direction 4, then direction 0, adding tiles to A, B and C in
		/// turn. Example: with X=7, ring 0 starts at (3,0) and adds 6 tiles to each list.
		/// </summary>
		private void SetTriangleSymmetry()
		{
			listA = new List<HexTile>();
			listB = new List<HexTile>();
			listC = new List<HexTile>();

			for (int i = 0; i < size.X / 3; i++)
			{
				HexTile tile = tiles[(size.X - 1) / 2, i * 2];
				for (int j = 0; j < size.X - 3 * i - 1; j++)
				{
					listA.Add(tile);
					tile = getNeighbourTile(tile, 2);
				}
				for (int j = 0; j < size.X - 3 * i - 1; j++)
				{
					listB.Add(tile);
					tile = getNeighbourTile(tile, 4);
				}
				for (int j = 0; j < size.X - 3 * i - 1; j++)
				{
					listC.Add(tile);
					tile = getNeighbourTile(tile, 0);
				}
			}
		}


		/// <summary>
		/// Directions 0–5 go round the cell: 0, 2, 3 and 5 reach the previous or next row, and 1
		/// and 4 the same row. m shifts the column for odd rows. Any other index returns null.
		/// </summary>
		public HexTile getNeighbourTile(HexTile tile, int i)
		{
			switch (i)
			{
				case 0:
					return get(tile.x + tile.m, tile.y - 1);
				case 1:
					return get(tile.x + 1, tile.y);
				case 2:
					return get(tile.x + tile.m, tile.y + 1);
				case 3:
					return get(tile.x + tile.m - 1, tile.y + 1);
				case 4:
					return get(tile.x - 1, tile.y);
				case 5:
					return get(tile.x + tile.m - 1, tile.y - 1);
				default:
					return null;
			}
		}
		/// <summary>
		/// The twelve tiles two steps away, indexed 0–11 going round from the tile two rows before.
		/// </summary>
		public HexTile get2ndNeighbourTile(HexTile tile, int i)
		{
			switch (i)
			{
				case 0:
					return get(tile.x, tile.y - 2);
				case 1:
					return get(tile.x + 1, tile.y - 2);
				case 2:
					return get(tile.x + 1 + tile.m, tile.y - 1);
				case 3:
					return get(tile.x + 2, tile.y);
				case 4:
					return get(tile.x + 1 + tile.m, tile.y + 1);
				case 5:
					return get(tile.x + 1, tile.y + 2);
				case 6:
					return get(tile.x, tile.y + 2);
				case 7:
					return get(tile.x - 1, tile.y + 2);
				case 8:
					return get(tile.x - 2 + tile.m, tile.y + 1);
				case 9:
					return get(tile.x - 2, tile.y);
				case 10:
					return get(tile.x - 2 + tile.m, tile.y - 1);
				case 11:
					return get(tile.x - 1, tile.y - 2);
				default:
					return null;
			}
		}
	}
}

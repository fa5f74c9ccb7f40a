using System.Linq;

namespace HexWar_N2.Shared
{
	/// <summary>
	/// The way from a tile to one neighbour: the units sent on it this turn and every turn.
	/// </summary>
	public class TileLink
	{
		public Tile tileOrigin;
		public Tile tileDestination;
		/// <summary>
		/// 0 to 5, as in getNeighbourTile.
		/// </summary>
		public int side;
		public int movingVal;
		public int movingValDefault;

		private ucArrow arrow;
		private ucMoveNum moveNum;

		public TileLink(Tile tileOrigin, Tile tileDestination, int side)
		{
			this.tileOrigin = tileOrigin;
			this.tileDestination = tileDestination;
			this.side = side;
		}

		/// <summary>
		/// The destination's link back to the origin.
		/// </summary>
		public TileLink OtherLink
		{
			get { return tileDestination.linksNew.First(x => x.side == (side + 3) % 6); }
		}

		/// <summary>
		/// Sends n units this turn, out of the origin's units and those already moving either way
		/// on this link; false, with nothing changed, when n is more than those.
		/// </summary>
		public bool AcceptPopup(int n)
		{
			TileLink other = OtherLink;
			int pool = tileOrigin.num + movingVal + other.movingVal;
			if (n > pool)
			{
				return false;
			}
			tileOrigin.num = pool - n;
			movingVal = n;
			other.movingVal = 0;
			if (tileOrigin.myUcTile != null)
			{
				tileOrigin.myUcTile.setNum(tileOrigin.num);
			}
			UpdateVisual();
			other.UpdateVisual();
			return true;
		}

		/// <summary>
		/// Units sent every turn; 99 cancels the origin's defaults in the other directions.
		/// </summary>
		public void SetDefault(int n)
		{
			movingValDefault = n;
			if (n == 99)
			{
				foreach (var link in tileOrigin.linksNew)
				{
					if (link != this)
					{
						link.movingValDefault = 0;
						link.UpdateVisual();
					}
				}
			}
			UpdateVisual();
		}

		/// <summary>
		/// At the start of its team's turn: sends the default, as many as the origin has.
		/// </summary>
		public void SendDefault()
		{
			if (movingValDefault > 0)
			{
				AcceptPopup(System.Math.Min(movingValDefault, tileOrigin.num + movingVal));
			}
		}

		public void HideNum()
		{
			if (moveNum != null)
			{
				moveNum.Visible = false;
			}
		}

		/// <summary>
		/// Once the tiles' views exist: the arrow on the origin, and the moving number, which
		/// reaches the destination when it moves to (0,0) in it.
		/// </summary>
		public void LoadPartTwo()
		{
			arrow = new ucArrow(tileOrigin.myUcTile, side);
			moveNum = new ucMoveNum(this,
				(int)((tileOrigin.getXPos() - tileDestination.getXPos()) / 2),
				(int)((tileOrigin.getYPos() - tileDestination.getYPos()) / 2));
			tileDestination.myUcTile.AddChild(moveNum, 4);
			UpdateVisual();
		}

		/// <summary>
		/// The units leave: the number moves to the destination and the arrow hides.
		/// </summary>
		public void StartMoving()
		{
			moveNum.StartMoving();
			movingVal = 0;
			arrow.Visible = false;
		}

		/// <summary>
		/// The arrow shows on the selected tile's links; the number while units move.
		/// </summary>
		public void UpdateVisual()
		{
			if (arrow == null)
			{
				return;
			}
			bool isSelected = Tile.selectedTile == tileOrigin;
			if (isSelected && movingVal > 0 && movingValDefault > 0)
			{
				arrow.NormalDefault();
			}
			else if (isSelected && movingVal > 0)
			{
				arrow.Normal();
			}
			else if (isSelected && movingValDefault > 0)
			{
				arrow.Default();
			}
			else
			{
				arrow.Visible = false;
			}
			moveNum.setNum(movingVal);
			moveNum.SetFill(tileOrigin.team.normalFill);
			moveNum.Visible = movingVal > 0;
		}
	}
}

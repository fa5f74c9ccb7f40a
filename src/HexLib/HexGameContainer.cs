/*
 * Fits a hex tile map into a fixed 480×800 logical area and drives a CocosSharp node that can be
 * panned and zoomed. SetSize works out the fit scale and the letterbox margins. The touch handlers
 * change gameNode's position and scale, then FixPosition clamps the node so a large map cannot
 * leave the view and a small one stays centred. Hit tests subtract the node position from the
 * touch point and compare it with tile centres scaled by ScaleX. The map comes from GetTileMap, so
 * every method that uses the map depends on a subclass overriding it, because the base version
 * returns null.
 */
using CocosSharp;
using System.Collections.Generic;
using System;

namespace HexLib
{
	public class HexGameContainer
	{
		public float width;
		public float height;
		/// <summary>
		/// Extra vertical offset added to the clamp bounds in FixPositionRetVal.
		/// </summary>
		public float yCorrection;
		CCNode gameNode;

		private const float GLOBAL_WIDTH = 480;
		private const float GLOBAL_HEIGHT = 800;

		/// <summary>
		/// Horizontal letterbox margin in logical units, set by SetSize and used when clamping and
		/// recentering; my_hCorrection is its vertical counterpart.
		/// </summary>
		public float my_wCorrection;
		public float my_hCorrection;

		/// <summary>
		/// Fit factor applied by the last SetSize call, kept so the next call can divide it out
		/// before it applies the new one.
		/// </summary>
		public float oldScale = 1;

		public HexGameContainer(CCNode gameNode, int width, int height, int yCorrection)
		{
			this.gameNode = gameNode;
			this.SetSize(width, height);
			this.yCorrection = yCorrection;
		}

		protected virtual HexTileMap GetTileMap()
		{
			return null;
		}

		public void SetSize(int width, int height)
		{			
			// Removes the previous fit factor first, so calling SetSize again does not compound
			// scales.
			gameNode.Scale = gameNode.ScaleX / oldScale;

			// A screen taller than 480:800 is fitted by height and letterboxed left and right;
			// otherwise it is fitted by width.
			if (GLOBAL_WIDTH / width > GLOBAL_HEIGHT / height) { //Ajusta a altura
				oldScale = (GLOBAL_HEIGHT / height);
				this.width = GLOBAL_HEIGHT / height * width;
				this.height = GLOBAL_HEIGHT;
				my_wCorrection = (GLOBAL_WIDTH - this.width) / 2;
				my_hCorrection = 0;
			}
			else { //Ajusta a largura
				// Example: on a 600×800 screen, 480/600 = 0.8 is not greater than 800/800 = 1, so
				// this branch runs: oldScale is 0.8, width is 480, height is 0.8×800 = 640, and
				// my_hCorrection is (800−640)/2 = 80.
				oldScale = (GLOBAL_WIDTH / width);
				this.width = GLOBAL_WIDTH;
				this.height = GLOBAL_WIDTH / width * height;
				my_wCorrection = 0;
				my_hCorrection = (GLOBAL_HEIGHT - this.height) / 2;
			}
			gameNode.Scale = gameNode.ScaleX * oldScale;
		}

		public void Add(CCNode uc)
		{
			this.gameNode.AddChild(uc, 0);
		}

		public void SeeAllMap()
		{
			// Takes the smaller of the width and height ratios and uses it on both axes, so the
			// whole map fits with an unchanged aspect ratio.
			gameNode.ScaleX = (float)(width / GetTileMap().totalWidth);
			gameNode.ScaleY = (float)(height / GetTileMap().totalHeight);
			gameNode.ScaleX = Math.Min(gameNode.ScaleX, gameNode.ScaleY);
			gameNode.ScaleY = gameNode.ScaleX;
			this.FixPosition();
		}

		public void FixPosition()
		{			
			gameNode.Position = FixPositionRetVal(gameNode.Position);		
		}

		/// <summary>
		/// Clamps a planned node position and returns it. Both axes use ScaleX, which assumes a
		/// uniform scale. Tile (0,0) has its centre at the node origin, so hw and hh add half a hex
		/// plus the margins. An axis where the map is smaller than the view is centred whatever was
		/// planned. Otherwise the position stays between −map+offset+view and offset. Example: with
		/// width 480, mapw 1000 and hw 50, X is clamped to [−470, 50].
		/// </summary>
		public CCPoint FixPositionRetVal(CCPoint plannedPos)
		{
			CCPoint p = new CCPoint();
			double mapw = (GetTileMap().totalWidth * gameNode.ScaleX);
			double maph = (GetTileMap().totalHeight * gameNode.ScaleX);
			double hw = (HexTile.hexWidth * gameNode.ScaleX / 2 + my_wCorrection);
			double hh = (HexTile.hexHeight * gameNode.ScaleX / 2 + yCorrection + my_hCorrection);
			if (mapw < width)
			{
				p.X = (float)(width / 2 - mapw / 2 + hw);
			}
			else
			{
				p.X = (float)Math.Max(-mapw + hw + width, Math.Min(plannedPos.X, hw));
			}
			if (maph < height)
			{
				p.Y = (float)(height / 2 - maph / 2 + hh);
			}
			else
			{
				p.Y = (float)Math.Max(-maph + hh + height, Math.Min(plannedPos.Y, hh));
			}

			return p;
		}

		/// <summary>
		/// Finds the tile under each touch in node-local coordinates and picks the nearest tile
		/// centre. It counts as a hit only if that centre is within half a hex width. When several
		/// touches hit, the last one wins, and null means no hit.
		/// </summary>
		public HexTile OnTouchesBegan(List<CCTouch> touches, CCEvent touchEvent)
		{
			HexTile hexTile = null;
			foreach (var item in touches)
			{
				HexTile tileToReturn = null;
				double minDist = Double.MaxValue;

				var loc = new CCPoint(item.Location.X - gameNode.PositionX, item.Location.Y - gameNode.PositionY);

				for (int j = 0; j < GetTileMap().size.Y; j++)
				{
					// Every tile in a row shares getYPos, so column 0 is enough to skip rows whose
					// centre is more than s scaled units away vertically.
					if (Math.Abs(GetTileMap().tiles[0, j].getYPos() * gameNode.ScaleX - loc.Y) < HexTile.s * gameNode.ScaleX)
					{
						for (int i = 0; i < GetTileMap().size.X; i++)
						{
							CCPoint p1 = new CCPoint((float)(GetTileMap().tiles[i, j].getXPos() * gameNode.ScaleX), (float)(GetTileMap().tiles[i, j].getYPos() * gameNode.ScaleX));
							double dist = MathHelper.getDistanceBetween(loc, p1);
							if (dist < minDist)
							{
								minDist = dist;
								tileToReturn = GetTileMap().tiles[i, j];
							}
						}
					}
				}
				if (minDist < HexTile.hexWidth / 2 * gameNode.ScaleX)
				{
					hexTile = tileToReturn;
				}
			}
			return hexTile;
		}

		public void OnTouchMoved(List<CCTouch> touches, CCEvent touchEvent)
		{
			// One touch, or two entries for the same touch, pans the view at twice the finger's
			// movement.
			if (touches.Count == 1 || touches.Count == 2 && touches[0] == touches[1])
			{
				gameNode.PositionX += touches[0].Delta.X * 2;
				gameNode.PositionY += touches[0].Delta.Y * 2;
			}
			else //zoom
			if (touches.Count >= 2)
			{
				var point = touches[0].Location;
				var point2 = touches[1].Location;
				var dist = MathHelper.getDistanceBetween(point, point2);
				var dist2 = MathHelper.getDistanceBetween(touches[0].PreviousLocation, touches[1].PreviousLocation);
				// The scale change is the change in finger distance times 0.006. Example: fingers
				// that spread 50 units further apart add 0.3 to the scale.
				float zoomLevel = (float)(dist - dist2);
				zoomLevel *= 0.006f;
				CCPoint midPoint = new CCPoint(point.X + (point2.X - point.X) / 2, point.Y + (point2.Y - point.Y) / 2);
				// Converts the pinch midpoint to unscaled map coordinates, then applies the new
				// scale, clamped to [0.25, 3]. The position is then reset so the same map point
				// stays under the fingers.
				var midPoint2 = new CCPoint(midPoint.X - gameNode.PositionX, midPoint.Y - gameNode.PositionY);
				midPoint2.X /= gameNode.ScaleX;
				midPoint2.Y /= gameNode.ScaleX;
				gameNode.Scale = (float)Math.Max(0.25, Math.Min(3, gameNode.ScaleX + zoomLevel));
				midPoint2.X *= gameNode.ScaleX;
				midPoint2.Y *= gameNode.ScaleX;
				gameNode.PositionX = (float)(midPoint.X - midPoint2.X);
				gameNode.PositionY = (float)(midPoint.Y - midPoint2.Y);
			}
			// Clamps after both panning and zooming, so neither can push the map out of bounds.
			this.FixPosition();
		}

		/// <summary>
		/// Uses radius s (60 unscaled), which is larger than the half width of 50 that
		/// OnTouchesBegan uses.
		/// </summary>
		public bool isTileTouched(HexTile t, CCPoint touchLoc)
		{
			CCPoint loc = new CCPoint(touchLoc.X - gameNode.PositionX, touchLoc.Y - gameNode.PositionY);
			CCPoint tPos = new CCPoint((float)t.getXPos() * gameNode.ScaleX, (float)t.getYPos() * gameNode.ScaleX);
			return MathHelper.getDistanceBetween(loc, tPos) < HexTile.s * gameNode.ScaleX;
		}

		public void ReCenter(HexTile t)
		{
			CCPoint point = new CCPoint();
			// Moves the tile centre to the middle of the view, plus the letterbox margins.
			// FixPositionRetVal clamps the target, and CCMoveTo animates the move over 0.1
			// seconds.
			point.X = -(float)(t.getXPos() * gameNode.ScaleX - width / 2) + my_wCorrection;
			point.Y = -(float)(t.getYPos() * gameNode.ScaleX - height / 2) + my_hCorrection;
			CCMoveTo action = new CCMoveTo(0.1f, FixPositionRetVal(point));
			gameNode.RunAction(action);
		}

		/// <summary>
		/// Removes every child with cleanup, then asks each tile to build its visuals.
		/// HexTile.CreateUC does nothing by default, so subclasses add their nodes through Add.
		/// </summary>
		public void CreateUCs()
		{
			gameNode.RemoveAllChildren(true);
			for (int i = 0; i < GetTileMap().size.X; i++)
			{
				for (int j = 0; j < GetTileMap().size.Y; j++)
				{
					GetTileMap().tiles[i, j].CreateUC(this);
				}
			}
		}
	}
}

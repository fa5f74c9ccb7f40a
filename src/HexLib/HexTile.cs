/*
 * One cell of an offset hex grid. It turns its column and row into an unscaled centre: rows are
 * h+s = 90 apart, columns 2r ≈ 103.9 apart, and odd rows are shifted by r.
 */
using CocosSharp;
using System;

namespace HexLib
{
	public class HexTile
	{
		public const Int32 hexWidth = 100;
		public const Int32 hexHeight = 115;
		public const Int32 s = 60;
		public static double h = Math.Sin(Math.PI / 6) * s;
		public static double r = Math.Cos(Math.PI / 6) * s;

		public int x;
		public int y;
		public int m;

		public HexTile(Int32 x, Int32 y)
		{
			this.x = x;
			this.y = y;
			// 1 for odd rows and 0 for even rows; it drives the half-column shift.
			this.m = y % 2;
		}

		public double getYPos()
		{
			return (h + s) * y;
		}

		public double getXPos()
		{
			return r * 2 * x + r * m;
		}

		public virtual void CreateUC(HexGameContainer container) { }
	}
}

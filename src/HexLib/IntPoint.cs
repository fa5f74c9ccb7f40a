using System;

namespace HexLib
{
	/// <summary>
	/// Integer grid point: a map size or a tile position. NULLPOINT marks an unused start slot.
	/// </summary>
	public struct IntPoint
	{
		public static readonly IntPoint NULLPOINT = new IntPoint(-1, -1);

		public int X;
		public int Y;

		public IntPoint(int X, int Y)
		{
			this.X = X;
			this.Y = Y;
		}

		public IntPoint(string X, string Y) : this(int.Parse(X), int.Parse(Y))
		{
		}

		public bool isNull()
		{
			return X == NULLPOINT.X && Y == NULLPOINT.Y;
		}

		/// <summary>
		/// "X;Y", the two fields SavedMap writes and reads back.
		/// </summary>
		public override string ToString()
		{
			return X + ";" + Y;
		}
	}
}

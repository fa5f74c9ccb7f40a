/*
 * Computes the Euclidean distance between two CocosSharp points as a double.
 */
using CocosSharp;
using System;

namespace HexLib
{
	public class MathHelper
	{
		public static double getDistanceBetween(CCPoint p1, CCPoint p2)
		{
			return Math.Sqrt(Math.Pow(p1.X - p2.X, 2) + Math.Pow(p1.Y - p2.Y, 2));
		}
	}
}

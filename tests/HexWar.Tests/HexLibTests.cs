/*
 * Tests the hex map library on its own, without the app. Map builds a filled x-by-y HexTileMap.
 * TestContainer hands that map to HexGameContainer over a bare CCNode, so sizing, positioning,
 * touch picking and pinch zoom can be read straight off the node's scale and position. GetTileMap
 * returns whatever the public map field holds when it is called, so a test can swap in a larger
 * map after construction.
 */
using System.Collections.Generic;
using System.Linq;
using CocosSharp;
using HexLib;
using Xunit;

namespace HexWar.Tests
{
    public class HexLibTests
    {
        class TestContainer : HexGameContainer
        {
            public HexTileMap map;
            public TestContainer(CCNode node, HexTileMap map, int width, int height) : base(node, width, height, 0) { this.map = map; }
            protected override HexTileMap GetTileMap() => map;
        }

        static HexTileMap Map(int x, int y)
        {
            var map = new HexTileMap(new IntPoint(x, y));
            // Every cell gets a tile, so a null from the lookups below can only mean a position
            // off the map.
            for (int i = 0; i < x; i++)
                for (int j = 0; j < y; j++)
                    map.tiles[i, j] = new HexTile(i, j);
            return map;
        }

        [Fact]
        public void NeighboursAreMutualOnBothRowParitiesAndMissingPastTheEdges()
        {
            var map = Map(5, 6);
            // From the corner (0,0), sides 0 and 3 fall off the map. From (1,1), on an odd row,
            // side 0 leads to (2,0) and side 3 leads to (1,2).
            Assert.Null(map.getNeighbourTile(map.get(0, 0), 0));
            Assert.Null(map.getNeighbourTile(map.get(0, 0), 3));
            Assert.Same(map.get(2, 0), map.getNeighbourTile(map.get(1, 1), 0));
            Assert.Same(map.get(1, 2), map.getNeighbourTile(map.get(1, 1), 3));
            foreach (var tile in map.tiles)
            {
                for (int side = 0; side < 6; side++)
                {
                    var n = map.getNeighbourTile(tile, side);
                    if (n != null)
                        Assert.Same(tile, map.getNeighbourTile(n, (side + 3) % 6));
                }
                // The second ring: twelve different tiles, each two steps away.
                var ring = Enumerable.Range(0, 12).Select(i => map.get2ndNeighbourTile(tile, i)).Where(t => t != null).ToList();
                var first = Enumerable.Range(0, 6).Select(i => map.getNeighbourTile(tile, i)).Where(t => t != null).ToList();
                Assert.Equal(ring.Count, ring.Distinct().Count());
                foreach (var t in ring)
                {
                    Assert.DoesNotContain(t, first);
                    Assert.NotSame(tile, t);
                    // Each second-ring tile must touch some first-ring tile, which makes it
                    // exactly two steps from the centre.
                    Assert.Contains(first, f => Enumerable.Range(0, 6).Any(i => map.getNeighbourTile(f, i) == t));
                }
            }
            // Inner tiles on an even row and on an odd row both have all 12 second-ring tiles. The
            // corner has only 4.
            Assert.Equal(12, Enumerable.Range(0, 12).Count(i => map.get2ndNeighbourTile(map.get(2, 2), i) != null));
            Assert.Equal(12, Enumerable.Range(0, 12).Count(i => map.get2ndNeighbourTile(map.get(2, 3), i) != null));
            Assert.Equal(4, Enumerable.Range(0, 12).Count(i => map.get2ndNeighbourTile(map.get(0, 0), i) != null));
        }

        [Fact]
        public void MirroredTilesForTwoThreeAndFourPlayers()
        {
            var map = Map(7, 9);
            // With two players the mirror is a half turn about the centre of the 7x9 map: (1,2)
            // goes to (7-1-1, 9-1-2) = (5,6).
            Assert.Same(map.get(5, 6), map.getSymetric(map.get(1, 2), 2, 1));
            // The last column of a shifted row has no mirror further left: column 0.
            Assert.Same(map.get(0, 5), map.getSymetric(map.get(6, 3), 2, 1));
            // With four players, index 1 flips rows only, giving (1,6); index 2 flips columns
            // only, giving (5,2); index 3 flips both, giving (5,6).
            Assert.Same(map.get(1, 6), map.getSymetric(map.get(1, 2), 4, 1));
            Assert.Same(map.get(5, 2), map.getSymetric(map.get(1, 2), 4, 2));
            Assert.Same(map.get(5, 6), map.getSymetric(map.get(1, 2), 4, 3));
            foreach (var tile in map.tiles)
            {
                // Index 0 maps each tile to itself. Applying the half turn twice returns the
                // start, except for column 6 on a tile whose m is 1, which the earlier case shows
                // lands in column 0.
                Assert.Same(tile, map.getSymetric(tile, 2, 0));
                if (!(tile.x == 6 && tile.m == 1))
                    Assert.Same(tile, map.getSymetric(map.getSymetric(tile, 2, 1), 2, 1));
                // Three players: a third of a turn, three times, comes back.
                var a = map.getSymetric(tile, 3, 1);
                Assert.NotNull(a);
                // Turning by one third twice equals index 2, and a third turn comes back to the
                // start.
                Assert.Same(map.getSymetric(tile, 3, 2), map.getSymetric(a, 3, 1));
                Assert.Same(tile, map.getSymetric(map.getSymetric(a, 3, 1), 3, 1));
            }
            // The top tile (3,0) turns to (6,6) and then (0,6), three different tiles.
            var top = map.get(3, 0);
            var images = new[] { top, map.getSymetric(top, 3, 1), map.getSymetric(top, 3, 2) };
            Assert.Equal(3, images.Distinct().Count());
            Assert.Same(map.get(6, 6), images[1]);
            Assert.Same(map.get(0, 6), images[2]);
        }

        [Fact]
        public void SetSizeFitsTallAndWideScreensOnce()
        {
            var node = new CCNode();
            // On a 480x1000 screen the fit scale is 0.8. Both stored sizes are the screen size
            // times that scale, and the width correction is half the leftover: (480 - 384) / 2 =
            // 48.
            var c = new TestContainer(node, Map(5, 5), 480, 1000);
            Assert.Equal(800, c.height);
            Assert.Equal(384, c.width);
            Assert.Equal(48, c.my_wCorrection);
            Assert.Equal(0.8f, node.ScaleX, 4);
            // On 960x800 the scale becomes 0.5, giving 480 by 400 and a height correction of (800
            // - 400) / 2 = 200. The node's scale is 0.5, not 0.8 times 0.5.
            c.SetSize(960, 800);
            Assert.Equal(480, c.width);
            Assert.Equal(400, c.height);
            Assert.Equal(200, c.my_hCorrection);
            // The earlier fit is taken out first, so only the new one applies.
            Assert.Equal(0.5f, node.ScaleX, 4);
        }

        [Fact]
        public void FixPositionCentresASmallMapAndClampsALargeOne()
        {
            var node = new CCNode();
            var map = Map(3, 3);
            var c = new TestContainer(node, map, 480, 800);
            // A 3x3 map is smaller than the screen, so any requested point is replaced by the
            // centred one: half the screen minus half the map, plus fixed offsets of 50 and 57.5.
            var p = c.FixPositionRetVal(new CCPoint(-1000, 1000));
            Assert.Equal(480 / 2 - map.totalWidth / 2 + 50, p.X, 3);
            Assert.Equal(800 / 2 - map.totalHeight / 2 + 57.5, p.Y, 3);
            c.map = Map(20, 20);
            // A 20x20 map is larger than the screen, so a far-left request is clamped until the
            // map's right edge, plus the same 50, meets the screen's 480. A far-down request is
            // clamped to 57.5.
            p = c.FixPositionRetVal(new CCPoint(-100000, 1000));
            Assert.Equal(-c.map.totalWidth + 50 + 480, p.X, 3);
            Assert.Equal(57.5, p.Y, 3);
        }

        [Fact]
        public void TouchPicksTheNearestTileAndNoneFarAway()
        {
            var node = new CCNode();
            var map = Map(5, 5);
            var c = new TestContainer(node, map, 480, 800);
            var target = map.get(2, 3);
            // A touch 10 units off the centre of (2,3) still picks that tile. A touch at
            // (5000,5000) picks none.
            var near = new CCTouch((float)target.getXPos() + 10, (float)target.getYPos() - 10);
            Assert.Same(target, c.OnTouchesBegan(new List<CCTouch> { near }, new CCEvent()));
            var far = new CCTouch(5000, 5000);
            Assert.Null(c.OnTouchesBegan(new List<CCTouch> { far }, new CCEvent()));
        }

        [Fact]
        public void PinchZoomStaysBetweenAQuarterAndThree()
        {
            var node = new CCNode();
            var c = new TestContainer(node, Map(20, 20), 480, 800);
            var a = new CCTouch(200, 400);
            var b = new CCTouch(210, 400);
            // Fingers 10 apart that move to 2000 apart would zoom by 200 times, but the scale is
            // capped at 3.
            a.MoveTo(0, 400);
            b.MoveTo(2000, 400);
            c.OnTouchMoved(new List<CCTouch> { a, b }, new CCEvent());
            Assert.Equal(3, node.ScaleX);
            // Going from 1000 apart to 1 apart would shrink the scale far below the minimum, so it
            // stops at 0.25.
            a.MoveTo(1000, 400);
            b.MoveTo(1001, 400);
            c.OnTouchMoved(new List<CCTouch> { a, b }, new CCEvent());
            Assert.Equal(0.25f, node.ScaleX);
        }
    }
}

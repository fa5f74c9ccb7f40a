/*
 * Exercises the game model through the App driver: most tests start a fresh two-human game, set
 * tile owners, counts and types directly, queue units on links, end turns and check counts and
 * owners afterwards. Me and Other are read from whichever team holds the turn at that moment, so
 * call order matters; a team captured before EndTurn is no longer Me afterwards. GameHelper flags
 * switch rules partway through tests, and Host.RunUntil steps the host until a condition holds
 * after End Turn taps and loads.
 */
using System.Linq;
using HexLib;
using HexWar_N2.Shared;
using Stubs;
using Xunit;

namespace HexWar.Tests
{
    public class ModelTests
    {
        /// <summary>
        /// Two humans on a 5 by 5 map with start tiles (1,1) and (3,3).
        /// </summary>
        static void PlayTwoHumans()
        {
            App.Start();
            Team.RED.setStatus(PlayerType.PlayerStatus.Human);
            var saved = new SavedMap(new IntPoint(5, 5));
            saved.Captials[0] = new IntPoint(1, 1);
            saved.Captials[1] = new IntPoint(3, 3);
            App.Play(new TileMap(saved));
        }

        /// <summary>
        /// The team whose turn it is, looked up again on every access.
        /// </summary>
        static Team Me => App.Map.teamStuff.TurnTeam;
        /// <summary>
        /// With two teams this is the opponent; First throws if no team differs from Me.
        /// </summary>
        static Team Other => App.Map.teamStuff.teams.First(t => t != Me);

        /// <summary>
        /// Overwrites type, count and owner in that order and returns the same tile, so a neighbour
        /// can be prepared and captured in one expression.
        /// </summary>
        static Tile Set(Tile tile, Team team, int num, TileType.SpecialType type = TileType.SpecialType.Normal)
        {
            tile.special = TileType.get(type);
            tile.num = num;
            tile.setTeam(team);
            return tile;
        }

        /// <summary>
        /// Finds the outgoing link from one tile to another; First throws if the tiles are not
        /// linked.
        /// </summary>
        static TileLink Link(Tile from, Tile to) => from.linksNew.First(l => l.tileDestination == to);

        [Fact]
        public void AMoveReinforcesAnOwnTile()
        {
            PlayTwoHumans();
            var me = Me;
            var a = me.Capital;
            var b = Set(a.linksNew[0].tileDestination, me, 2);
            // The first tap selects the capital, and the second tap on a linked tile opens the
            // move popup.
            App.TapTile(a);
            Assert.Same(a, Tile.selectedTile);
            App.TapTile(b);
            Assert.True(App.Game.movePopup.IsVisible);
            App.Click(App.Game.movePopup, "OK");
            // Confirming the popup moves the capital's whole 5 units onto the link, leaving 0 on
            // the tile.
            Assert.Equal(0, a.num);
            Assert.Equal(5, Link(a, b).movingVal);
            App.EndTurn();
            // After the turn ends, b holds its own 2 plus the 5 that arrived plus 1 growth, which
            // is 8; the emptied capital grows from 0 to 1.
            Assert.Equal(2 + 5 + 1, b.num);
            Assert.Equal(1, a.num);
            Assert.Same(me, b.team);
        }

        [Fact]
        public void AttacksAreWonAndLostWithoutLuck()
        {
            PlayTwoHumans();
            GameHelper.isNoLuckMode = true;
            var me = Me;
            var a = Set(me.Capital, me, 10);
            var won = Set(a.linksNew[0].tileDestination, Team.GRAY, 4);
            var lost = Set(a.linksNew[1].tileDestination, Team.GRAY, 5);
            // AcceptPopup returns true when the amount fits the source's pool; here 7 + 3 of a's
            // 10 units are sent.
            Assert.True(Link(a, won).AcceptPopup(7));
            Assert.True(Link(a, lost).AcceptPopup(3));
            App.EndTurn();
            // 7 against 4 leaves 7 - 16 / 7 = 5, then it grows by 1; 3 against 5 leaves 5 - 9 / 5.
            Assert.Same(me, won.team);
            Assert.Equal(6, won.num);
            Assert.Same(Team.GRAY, lost.team);
            Assert.Equal(4, lost.num);
        }

        [Fact]
        public void AcceptPopupSendsFromThePoolOfBothWaysAndRefusesMore()
        {
            PlayTwoHumans();
            var me = Me;
            var a = Set(me.Capital, me, 5);
            var b = Set(a.linksNew[0].tileDestination, me, 4);
            var ab = Link(a, b);
            var ba = ab.OtherLink;
            // Each link's OtherLink is the link in the reverse direction, so both directions share
            // one pair.
            Assert.Same(ba, Link(b, a));
            Assert.True(ab.AcceptPopup(3));
            // Sending 1 back cancels the 3 pending from a and credits them to b: 4 + 3 - 1 = 6,
            // leaving ab at 0.
            Assert.True(ba.AcceptPopup(1));
            Assert.Equal((6, 1, 0), (b.num, ba.movingVal, ab.movingVal));
            // From a's side the pool is a's 2 plus the 1 pending towards it, 3 in all, so asking
            // for 4 is refused and nothing changes.
            Assert.False(ab.AcceptPopup(4));
            Assert.Equal((2, 0, 1), (a.num, ab.movingVal, ba.movingVal));
            // Asking for 3 now fits: the opposing 1 is returned to a (2 + 1 = 3) and all 3 are
            // sent, so a drops to 0 while b stays at 6.
            Assert.True(ab.AcceptPopup(3));
            Assert.Equal((0, 3, 0, 6), (a.num, ab.movingVal, ba.movingVal, b.num));
        }

        [Fact]
        public void ADefaultOf99CancelsTheOthersAndIsSentAtTheNextTurn()
        {
            PlayTwoHumans();
            var me = Me;
            var a = Set(me.Capital, me, 10);
            var links = a.linksNew.Take(3).ToList();
            links[0].SetDefault(3);
            links[1].SetDefault(2);
            // Setting 99 on one link clears the defaults already set on the capital's other links.
            links[2].SetDefault(99);
            Assert.Equal(new[] { 0, 0, 99 }, links.Select(l => l.movingValDefault));
            App.EndTurn();
            // Two turn ends with two teams bring the turn back to the same team, which the next
            // assert confirms.
            App.EndTurn();
            Assert.Same(me, Me);
            // By then the capital has grown from 10 to 12, and the 99 default moves all of it onto
            // the link, leaving 0 on the tile.
            Assert.Equal(12, links[2].movingVal);
            Assert.Equal(0, a.num);
        }

        [Fact]
        public void TilesGrowByTypeUpToTheirMaximumAndShrinkAboveIt()
        {
            PlayTwoHumans();
            var me = Me;
            var links = me.Capital.linksNew;
            var normal = Set(links[0].tileDestination, me, 25);
            var over = Set(links[1].tileDestination, me, 95);
            var bronze = Set(links[2].tileDestination, me, 20, TileType.SpecialType.Bronze);
            var gold = Set(links[3].tileDestination, me, 76, TileType.SpecialType.Gold);
            App.EndTurn();
            // Normal tile 25 gains 3, one above its maximum at 95 loses 1, Bronze 20 gains 4, and
            // Gold 76 gains 2.
            Assert.Equal(new[] { 28, 94, 24, 78 }, new[] { normal.num, over.num, bronze.num, gold.num });

            GameHelper.isGainFixed = true;
            GameHelper.isMax99 = true;
            // After the first EndTurn, Me is the second team, so these tiles belong to the team
            // about to end its turn.
            var other = Me;
            var fixedGain = Set(other.Capital.linksNew[0].tileDestination, other, 25);
            var upTo99 = Set(other.Capital.linksNew[1].tileDestination, other, 99);
            var below99 = Set(other.Capital.linksNew[2].tileDestination, other, 95);
            App.EndTurn();
            // With fixed gain each tile grows by 1 (25 to 26, 95 to 96), and under the 99 maximum
            // a tile already at 99 stays there.
            Assert.Equal(new[] { 26, 99, 96 }, new[] { fixedGain.num, upTo99.num, below99.num });
        }

        /// <summary>
        /// My tile beside the other team's capital takes it with 30 units.
        /// </summary>
        static (Team me, Team other, Tile spare) TakeTheOtherCapital()
        {
            GameHelper.isNoLuckMode = true;
            var me = Me;
            var other = Other;
            var capital = other.Capital;
            var spare = Set(capital.linksNew[0].tileDestination, other, 3);
            var mine = Set(capital.linksNew[1].tileDestination, me, 30);
            // Sends all 30 units from my tile into the other team's capital.
            Link(mine, capital).AcceptPopup(30);
            App.Tap("End Turn");
            // Stops once a team has been removed or a human team other than me holds the turn, so
            // both endings of the capture are awaited.
            Host.RunUntil(() => App.Map.teamStuff.teams.Count != 2 || App.IsHumanTurn && App.Map.teamStuff.TurnTeam != me);
            Assert.Same(me, capital.team);
            return (me, other, spare);
        }

        [Fact]
        public void LosingTheCapitalMovesItOrLosesTheGameAndLosingAllUnitsLosesIt()
        {
            PlayTwoHumans();
            var (me, other, spare) = TakeTheOtherCapital();
            Assert.Contains(other, App.Map.teamStuff.teams);
            // Without the capital rule the other team stays in the game, and its remaining tile
            // becomes its capital.
            Assert.Same(spare, other.Capital);

            PlayTwoHumans();
            // With the capital rule, losing the capital removes the team and turns its remaining
            // tiles Gray.
            GameHelper.isCapital = true;
            (me, other, spare) = TakeTheOtherCapital();
            Assert.DoesNotContain(other, App.Map.teamStuff.teams);
            Assert.Same(Team.GRAY, spare.team);

            PlayTwoHumans();
            me = Me;
            // Handing every tile of the opponent to Gray leaves it with no units, which ends the
            // game in victory for the remaining side.
            foreach (var tile in App.Tiles.Where(t => t.team == Other))
            {
                tile.setTeam(Team.GRAY);
            }
            App.Tap("End Turn");
            Assert.True(Host.RunUntil(() => App.Game.victoryPopup.IsVisible));
            Assert.Empty(App.Map.teamStuff.teams);
        }

        [Fact]
        public void ASavedGameLoadsBackTheSameTilesTeamsAndLinks()
        {
            PlayTwoHumans();
            // The fog flag is set before saving and cleared before loading, so the later assert
            // shows the setting is read back from the save.
            GameHelper.isFogOfWar = true;
            var me = Me;
            var a = Set(me.Capital, me, 9, TileType.SpecialType.Silver);
            a.linksNew[0].AcceptPopup(4);
            a.linksNew[1].SetDefault(7);
            var before = App.Map;
            SavedGame.AutoSave(before);
            GameHelper.isFogOfWar = false;
            SavedGame.SavedGames["Auto Save"].Load();
            // Waits until a new map has replaced the old one and its canvas exists, since Load
            // does not swap the map before returning.
            Assert.True(Host.RunUntil(() => App.Map != before && App.Game.myHexGame.CanvasGame != null));
            var after = App.Map;
            Assert.True(GameHelper.isFogOfWar);
            Assert.Equal(before.teamStuff.teams, after.teamStuff.teams);
            Assert.Equal(before.teamStuff.teamIndex, after.teamStuff.teamIndex);
            foreach (Tile tile in before.tiles)
            {
                var loaded = after.getTile(tile.x, tile.y);
                Assert.Equal((tile.team, tile.num, tile.special), (loaded.team, loaded.num, loaded.special));
                Assert.Equal(tile.linksNew.Select(l => (l.side, l.movingVal, l.movingValDefault)), loaded.linksNew.Select(l => (l.side, l.movingVal, l.movingValDefault)));
            }
            // The capital is loaded at the same coordinates as the Silver tile set above.
            Assert.Equal((a.x, a.y), (me.Capital.x, me.Capital.y));

            var apart = new SavedMap(new IntPoint(5, 5));
            for (int x = 0; x < 5; x++)
            {
                for (int y = 0; y < 5; y++)
                {
                    // Only (1,1) and (3,3) are Normal and everything else is Darkness, so the two
                    // start tiles have no neighbours to link to.
                    apart.tileTypes[x, y] = x == y && x % 2 == 1 ? TileType.SpecialType.Normal : TileType.SpecialType.Darkness;
                }
            }
            apart.Captials[0] = new IntPoint(1, 1);
            apart.Captials[1] = new IntPoint(3, 3);
            App.Play(new TileMap(apart));
            before = App.Map;
            SavedGame.AutoSave(before).Load();
            Assert.True(Host.RunUntil(() => App.Map != before && App.Game.myHexGame.CanvasGame != null));
            // A game whose capitals are isolated still loads back with both teams.
            Assert.Equal(2, App.Map.teamStuff.teams.Count);
        }

        [Fact]
        public void ASymmetricRandomMapMirrorsItsTilesAndStartTiles()
        {
            App.Start();
            GameHelper.isSymetrical = true;
            GameHelper.isDarkness = true;
            TileType.get(TileType.SpecialType.Gold).isActive = true;
            var seats = new[] { Team.BLUE, Team.RED, Team.ORANGE, Team.GREEN };
            for (int players = 2; players <= 4; players++)
            {
                for (int i = 0; i < 4; i++)
                {
                    // The first players seats are computer players and the rest are emptied,
                    // giving 2, 3 and 4 player maps in turn.
                    seats[i].setStatus(i < players ? PlayerType.PlayerStatus.ComputerHard : PlayerType.PlayerStatus.Empty);
                }
                var map = new TileMap();
                var teams = map.teamStuff.teams;
                for (int i = 0; i < players; i++)
                {
                    // Capital i must be the i-th symmetric image of capital 0, holding 5 units and
                    // owned by its team.
                    Assert.Same(map.getSymetric(teams[0].Capital, players, i), teams[i].Capital);
                    Assert.Equal(5, teams[i].Capital.num);
                    Assert.Same(teams[i], teams[i].Capital.team);
                }
                foreach (Tile tile in map.tiles)
                {
                    // The first symmetric image of each tile, compared below with the tile when
                    // mapping back returns the tile itself.
                    var mirror = (Tile)map.getSymetric(tile, players, 1);
                    // Where the mirror's mirror is the tile itself (not so in the last column of
                    // a shifted row) both got the same choice.
                    if (map.getSymetric(mirror, players, players == 3 ? 2 : 1) == tile)
                    {
                        Assert.Equal(tile.special, mirror.special);
                    }
                    // Links go to each neighbour that isn't Darkness, and from no Darkness tile.
                    int open = tile.isDarkness() ? 0 : Enumerable.Range(0, 6).Count(side => map.getNeighbourTile(tile, side) is Tile n && !n.isDarkness());
                    Assert.Equal(open, tile.linksNew.Count);
                }
            }
        }
    }
}

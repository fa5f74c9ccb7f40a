/*
 * Drives the turn flow of a hex strategy game over a 2D grid of tiles. A turn runs as a chain:
 * setTeam hides other teams' link numbers and applies fog; for an AI team it plans moves and calls
 * PrecalcMovements, then StartAnimations after a delay. After one AnimationDuration,
 * StartAnimations calls AddUnits, which waits for tiles to settle, adds units and may call
 * EndTurn. EndTurn removes beaten teams and calls setTeam for the next team. Game rules come from
 * static GameHelper flags, and the map is shared with the canvas through the tileMap setter and
 * SetCanvasGame.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using HexLib;
using CocosSharp;
using Xamarin.Forms;

namespace HexWar_N2.Shared
{
    /// <summary>
    /// Every grid walk in this class reads the array's own lower and upper bounds on both
    /// dimensions, so it does not depend on zero-based indexes.
    /// </summary>
    public class MyHexGame : HexGame
    {
        /// <summary>
        /// Map with tiles used in game.
        /// </summary>
        TileMap _tileMap;
        /// <summary>
        /// Assigning a map also pushes it to the canvas when one is attached.
        /// </summary>
        public TileMap tileMap
        {
            get
            {
                return _tileMap;
            }
            set
            {
                _tileMap = value;
                if (CanvasGame != null)
                {
                    CanvasGame.tileMap = _tileMap;
                }
            }
        }
        /// <summary>
        /// Wrapper for cocos2d.
        /// </summary>
        public MyGameContainer CanvasGame;


        /// <summary>
        /// Pushes the current map to the newly attached canvas, so the map and the canvas can be
        /// assigned in either order.
        /// </summary>
        public void SetCanvasGame(MyGameContainer CanvasGame)
        {
            this.CanvasGame = CanvasGame;
            CanvasGame.tileMap = tileMap;
        }


        /// <summary>
        /// Add new army.
        /// </summary>
        void AddUnits()
        {
            // First waits until no tile has a pending number (_newNum other than -1). If one does,
            // it reschedules itself one AnimationDuration later and returns, so units are only
            // added once movement has settled.
            int i, j;
            //Check if the map is still animating
            //if so return.
            int UpperX = tileMap.tiles.GetUpperBound(0);
            int UpperY = tileMap.tiles.GetUpperBound(1);
            int LowerX = tileMap.tiles.GetLowerBound(0);
            for (i = LowerX; i <= UpperX; i++)
            {
                int LowerY = tileMap.tiles.GetLowerBound(1);
                for (j = LowerY; j <= UpperY; j++)
                {
                    if ((tileMap.tiles[i, j] as Tile)._newNum != -1)
                    {
                        // The zero-distance CCMoveBy acts only as a timer: the callback runs when
                        // it completes.
                        GameLayer.Instance.RunActions(
                             new CCMoveBy(GameHelper.AnimationDuration, new CCPoint(0f, 0f)),
                             new CCCallFuncN(
                            x =>
                            {
                                AddUnits();
                            })
                            );
                        return;
                    }
                }
            }
            // The static counter is zeroed before the pass, so the check after the pass reflects
            // only this call's AddUnit calls.
            ucTile.AddUnitCount = 0;
            //Now loop thru all tiles each tile should call AddUnit.
            UpperX = tileMap.tiles.GetUpperBound(0);
            UpperY = tileMap.tiles.GetUpperBound(1);
            LowerX = tileMap.tiles.GetLowerBound(0);
            for (i = LowerX; i <= UpperX; i++)
            {
                int LowerY = tileMap.tiles.GetLowerBound(1);
                for (j = LowerY; j <= UpperY; j++)
                {
                    (tileMap.tiles[i, j] as Tile).AddUnit(tileMap.teamStuff.TurnTeam);
                }
            }

            // A pass that leaves the counter at zero ends the turn right away; otherwise EndTurn
            // is not called from here.
            if (ucTile.AddUnitCount == 0)
            {
                EndTurn();
            }

        }

        /// <summary>
        /// Team have ended his turn.
        /// </summary>
        public void EndTurn()
        {
            // The loop works on an array copy because TeamDefeat removes teams from the live list
            // while it runs.
            var tArr = tileMap.teamStuff.teams.ToArray();
            //check if capital still alive.
            for (int i = 0; i < tArr.Length; i++)
            {
                Team tempTeam = tArr[i];
                // A capital counts as lost when the tile stored as the team's Capital is no longer
                // owned by that team.
                if (tempTeam.Capital.team != tempTeam)
                {
                    // Under the capital rule, losing the capital defeats the team, and every tile
                    // it still owns turns gray; the capital tile's special visual is redrawn
                    // first.
                    if (GameHelper.isCapital)
                    {
                        tempTeam.Capital.myUcTile.setSpecialVisual(tempTeam.Capital.special);
                        TeamDefeat(tempTeam);
                        int UpperX = tileMap.tiles.GetUpperBound(0);
                        int UpperY = tileMap.tiles.GetUpperBound(1);
                        int LowerX = tileMap.tiles.GetLowerBound(0);
                        for (int j = LowerX; j <= UpperX; j++)
                        {
                            int LowerY = tileMap.tiles.GetLowerBound(1);
                            for (int l = LowerY; l <= UpperY; l++)
                            {
                                Tile tile = (tileMap.tiles[j, l] as Tile);
                                if (tile.team == tempTeam)
                                {
                                    tile.setTeam(Team.GRAY);
                                }
                            }
                        }
                    }
                    else
                    {
                        // Without the rule, the first owned tile in scan order (first index, then
                        // second) becomes the new capital; the found flag stops the outer loop
                        // after the inner break. A team owning no tile keeps its old Capital, and
                        // the zero-total check below defeats it.
                        bool found = false;
                        int UpperX = tileMap.tiles.GetUpperBound(0);
                        int UpperY = tileMap.tiles.GetUpperBound(1);
                        int LowerX = tileMap.tiles.GetLowerBound(0);
                        for (int j = LowerX; j <= UpperX && !found; j++)
                        {
                            int LowerY = tileMap.tiles.GetLowerBound(1);
                            for (int l = LowerY; l <= UpperY; l++)
                            {
                                Tile tile = (tileMap.tiles[j, l] as Tile);
                                if (tile.team == tempTeam)
                                {
                                    tempTeam.Capital = tile;
                                    found = true;
                                    break;
                                }
                            }
                        }
                    }
                }
            }

            //Count armies.
            foreach (var item in tileMap.teamStuff.teams)
            {
                // Totals are rebuilt from zero each turn. GRAY and BLACK are reset too, because
                // every tile, whatever its owner, adds its num to its team's total below.
                item.total = 0;
            }
            Team.GRAY.total = 0;
            Team.BLACK.total = 0;
            int UpperX2 = tileMap.tiles.GetUpperBound(0);
            int UpperY2 = tileMap.tiles.GetUpperBound(1);
            int LowerX2 = tileMap.tiles.GetLowerBound(0);
            for (int i = LowerX2; i <= UpperX2; i++)
            {
                int LowerY = tileMap.tiles.GetLowerBound(1);
                for (int j = LowerY; j <= UpperY2; j++)
                {
                    Tile tile = (tileMap.tiles[i, j] as Tile);
                    tile.team.total += tile.num;
                }
            }

            tArr = tileMap.teamStuff.teams.ToArray();
            for (int i = 0; i < tArr.Length; i++)
            {
                Team tempTeam = tArr[i];
                // A team with no units on the board is defeated. Example: totals Blue 12, Red 0
                // remove Red.
                if (tempTeam.total == 0)
                {
                    TeamDefeat(tempTeam);
                }
            }

            // With one team left, the fog is lifted, the victory popup shows that team, and the
            // list is cleared; no further turn is started.
            if (tileMap.teamStuff.teams.Count == 1)
            {
                HideFog();
                GameLayer.Instance.gamePage.victoryPopup.Show(tileMap.teamStuff.teams[0]);
                tileMap.teamStuff.teams.Clear();
            }
            else
            {
                // Otherwise the index advances and setTeam wraps it. Example: 3 teams at index 2
                // goes to 3, then wraps to 0.
                tileMap.teamStuff.teamIndex++;
                setTeam(tileMap.teamStuff.teamIndex, true);
            }
            GC.Collect();
        }

        /// <summary>
        /// Removes a team while keeping teamIndex on the same current team, which is read before
        /// the removal and looked up again after it. Example: [Blue, Red, Green] at index 2,
        /// removing Red gives [Blue, Green] at index 1. If the removed team was the current one,
        /// IndexOf yields -1, which EndTurn's increment turns into 0.
        /// </summary>
        private void TeamDefeat(Team team)
        {
            var source = tileMap.teamStuff.teams[tileMap.teamStuff.teamIndex];
            tileMap.teamStuff.teams.Remove(team);
            tileMap.teamStuff.teamIndex = tileMap.teamStuff.teams.IndexOf(source);
            // Once no human is left, or a single team remains, the canvas shows the whole map.
            tileMap.teamStuff.CountHumans();
            if (tileMap.teamStuff.humanAliveCount == 0 || tileMap.teamStuff.teams.Count == 1)
            {
                CanvasGame.SeeAllMap();
            }
        }

        /// <summary>
        /// Start a new team's round.
        /// </summary>
        /// <param name="newTeamIndex">Team #.</param>
        public void setTeam(int newTeamIndex, bool isSendDefault)
        {
            // Only the upper end is checked: an index at or past the count wraps to the first
            // team.
            if (newTeamIndex >= tileMap.teamStuff.teams.Count)
            {
                newTeamIndex = 0;
            }
            tileMap.teamStuff.teamIndex = newTeamIndex;

            //Hide neighbor numbers.
            int UpperX = tileMap.tiles.GetUpperBound(0);
            int UpperY = tileMap.tiles.GetUpperBound(1);
            int LowerX = tileMap.tiles.GetLowerBound(0);
            for (int i = LowerX; i <= UpperX; i++)
            {
                int LowerY = tileMap.tiles.GetLowerBound(1);
                for (int j = LowerY; j <= UpperY; j++)
                {
                    Tile tile = (tileMap.tiles[i, j] as Tile);
                    // Link numbers are hidden on every tile the turn team does not own; its own
                    // tiles keep theirs.
                    if (tile.team != tileMap.teamStuff.TurnTeam)
                    {
                        foreach (var item in tile.linksNew)
                        {
                            item.HideNum();
                        }
                    }
                    
                }
            }

            //fog
            ApplyFogStart();


            // AI teams plan their moves on the map, then PrecalcMovements runs before any
            // animation, as it requires, and StartAnimations follows one AnimationDuration later.
            if (tileMap.teamStuff.TurnTeam.status.isAI)
            {
                MyAi.AI(tileMap.teamStuff.TurnTeam, tileMap);
                PrecalcMovements();
                GameLayer.Instance.RunActions(
                    new CCMoveBy(GameHelper.AnimationDuration, new CCPoint(0f, 0f)),
                    new CCCallFuncN(
                        x =>
                        {
                            StartAnimations();
                        })
                    );
            }
            else
            {
                // For a human team, isSendDefault makes every link leaving an owned tile call
                // SendDefault. StartGame passes false; EndTurn and RestartGame pass true.
                if (isSendDefault)
                {
                    UpperX = tileMap.tiles.GetUpperBound(0);
                    UpperY = tileMap.tiles.GetUpperBound(1);
                    LowerX = tileMap.tiles.GetLowerBound(0);
                    for (int i = LowerX; i <= UpperX; i++)
                    {
                        int LowerY = tileMap.tiles.GetLowerBound(1);
                        for (int j = LowerY; j <= UpperY; j++)
                        {
                            Tile tile = (tileMap.tiles[i, j] as Tile);
                            if (tile.team == tileMap.teamStuff.TurnTeam)
                            {
                                foreach (var item in tile.linksNew)
                                {
                                    item.SendDefault();
                                }
                            }

                        }
                    }
                }
            }
            // Receives the index after the wrap, the team now playing.
            GamePage.instance.setTeamVisual(newTeamIndex);
        }

        /// <summary>
        /// Must be called after all movements started but before any animations.
        /// </summary>
        public void PrecalcMovements()
        {
            //clear selected tile.
            Tile.selectedTile = null;
            
            // Each tile's PrecalcMovement runs once per call, after the selection is cleared; the
            // AI branch of setTeam calls this right after MyAi.AI.
            int i, j;
            int UpperX = tileMap.tiles.GetUpperBound(0);
            int UpperY = tileMap.tiles.GetUpperBound(1);
            int LowerX = tileMap.tiles.GetLowerBound(0);
            for (i = LowerX; i <= UpperX; i++)
            {
                int LowerY = tileMap.tiles.GetLowerBound(1);
                for (j = LowerY; j <= UpperY; j++)
                {
                    (tileMap.tiles[i, j] as Tile).PrecalcMovement();
                }
            }
        }

        /// <summary>
        /// Must be called after all movements started and after all movements precalculated.
        /// </summary>
        public void StartAnimations()
        {
            // Starts every tile's animation, then calls AddUnits one AnimationDuration later,
            // which links the animations to the end of the turn.
            int i, j;
            int UpperX = tileMap.tiles.GetUpperBound(0);
            int UpperY = tileMap.tiles.GetUpperBound(1);
            int LowerX = tileMap.tiles.GetLowerBound(0);
            for (i = LowerX; i <= UpperX; i++)
            {
                int LowerY = tileMap.tiles.GetLowerBound(1);
                for (j = LowerY; j <= UpperY; j++)
                {
                    (tileMap.tiles[i, j] as Tile).StartAnimations();
                }
            }
            GameLayer.Instance.RunActions(
                new CCMoveBy(GameHelper.AnimationDuration, new CCPoint(0f, 0f)),
                new CCCallFuncN(
                    x =>
                    {
                        AddUnits();
                    })
                );
        }

        /// <summary>
        /// Does nothing while fog is off. With humans alive the whole board is fogged first. A
        /// human turn team then has its view revealed at once if it is the only human, or is shown
        /// the turn popup with fog left in place. AI turns stay fully fogged.
        /// </summary>
        void ApplyFogStart()
        {
            if (GameHelper.isFogOfWar)
            {
                if (tileMap.teamStuff.humanAliveCount > 0)
                {
                    int UpperX = tileMap.tiles.GetUpperBound(0);
                    int UpperY = tileMap.tiles.GetUpperBound(1);
                    int LowerX = tileMap.tiles.GetLowerBound(0);
                    for (int i = LowerX; i <= UpperX; i++)
                    {
                        int LowerY = tileMap.tiles.GetLowerBound(1);
                        for (int j = LowerY; j <= UpperY; j++)
                        {
                            Tile tile = (tileMap.tiles[i, j] as Tile);
                            tile.setFog(true);
                        }
                    }
                    if (!tileMap.teamStuff.TurnTeam.status.isAI)
                    {
                        if(tileMap.teamStuff.humanAliveCount == 1)
                        {
                            //Only one human, reveal his view without the turn popup.
                            ApplyFogEnd();
                        }
                        else
                        {
                            GameLayer.Instance.gamePage.turnPopup.Show(tileMap.teamStuff.TurnTeam);
                        }
                    }
                }
                else
                {
                    // With no humans left, fog is cleared from every tile.
                    int UpperX = tileMap.tiles.GetUpperBound(0);
                    int UpperY = tileMap.tiles.GetUpperBound(1);
                    int LowerX = tileMap.tiles.GetLowerBound(0);
                    for (int i = LowerX; i <= UpperX; i++)
                    {
                        int LowerY = tileMap.tiles.GetLowerBound(1);
                        for (int j = LowerY; j <= UpperY; j++)
                        {
                            Tile tile = (tileMap.tiles[i, j] as Tile);
                            tile.setFog(false);
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Remove team fog after fog has been revealed to them.
        /// </summary>
        public void ApplyFogEnd()
        {
            // Reveals each tile the turn team owns, every tile its links lead to, and the
            // OuterCircle of its Spyglass tiles. It only clears fog; the fogging is done by
            // ApplyFogStart.
            int UpperX = tileMap.tiles.GetUpperBound(0);
            int UpperY = tileMap.tiles.GetUpperBound(1);
            int LowerX = tileMap.tiles.GetLowerBound(0);
            for (int i = LowerX; i <= UpperX; i++)
            {
                int LowerY = tileMap.tiles.GetLowerBound(1);
                for (int j = LowerY; j <= UpperY; j++)
                {
                    Tile tile = (tileMap.tiles[i, j] as Tile);
                    if(tile.team == tileMap.teamStuff.TurnTeam)
                    {
                        tile.setFog(false);
                        foreach (var tileLink in tile.linksNew)
                        {
                            tileLink.tileDestination.setFog(false);
                        }

                        if(tile.special.type == TileType.SpecialType.Spyglass)
                        {
                            foreach (Tile item in tile.OuterCircle)
                            {
                                item.setFog(false);
                            }
                        }
                    }

                }
            }
        }

        /// <summary>
        /// Clears fog on every tile when fog mode is on; EndTurn calls it on victory.
        /// </summary>
        public void HideFog()
        {
            if (GameHelper.isFogOfWar)
            {
                int UpperX = tileMap.tiles.GetUpperBound(0);
                int UpperY = tileMap.tiles.GetUpperBound(1);
                int LowerX = tileMap.tiles.GetLowerBound(0);
                for (int i = LowerX; i <= UpperX; i++)
                {
                    int LowerY = tileMap.tiles.GetLowerBound(1);
                    for (int j = LowerY; j <= UpperY; j++)
                    {
                        Tile tile = (tileMap.tiles[i, j] as Tile);
                        tile.setFog(false);
                    }
                }
            }
        }

        /// <summary>
        /// Called before game loops.
        /// </summary>
        public void StartNewGame()
        {
            // Assigning through the property also hands the fresh map to the canvas before
            // StartGame builds its UCs.
            tileMap = new TileMap();
            StartGame();
        }

        /// <summary>
        /// Call before game starts.
        /// </summary>
        public void StartGame()
        {
            // The order matters: UCs are created for the map first, then every link runs
            // LoadPartTwo after CreateUCs, and only then does setTeam start the stored team's
            // turn, without sending defaults.
            GamePage.instance.HideAllPopups();

            //Create all UCs.
            CanvasGame.CreateUCs();                                    
            //All tiles should created create links.
            int UpperX = tileMap.tiles.GetUpperBound(0);
            int UpperY = tileMap.tiles.GetUpperBound(1);
            int LowerX = tileMap.tiles.GetLowerBound(0);
            for (int i = LowerX; i <= UpperX; i++)
            {
                int LowerY = tileMap.tiles.GetLowerBound(1);
                for (int j = LowerY; j <= UpperY; j++)
                {
                    Tile t = (tileMap.tiles[i, j] as Tile);
                    foreach (TileLink tl in t.linksNew)
                    {
                        tl.LoadPartTwo();
                    }
                }
            }
                                  
                                   
            //Get game ready to run.

            setTeam(tileMap.teamStuff.teamIndex, false);
        }

        

        /// <summary>
        /// Restart whats needed to start a new game.
        /// </summary>
        public void RestartGame()
        {
            // A new TeamStuff draws a fresh random team order from the current player statuses,
            // with teamIndex at 0.
            tileMap.teamStuff = new TeamStuff();

            int UpperX = tileMap.tiles.GetUpperBound(0);
            int UpperY = tileMap.tiles.GetUpperBound(1);
            int LowerX = tileMap.tiles.GetLowerBound(0);
            for (int i = LowerX; i <= UpperX; i++)
            {
                int LowerY = tileMap.tiles.GetLowerBound(1);
                for (int j = LowerY; j <= UpperY; j++)
                {
                    Tile t = (tileMap.tiles[i, j] as Tile);

                    // Only tiles that already have a UC are reinitialised.
                    if(t.myUcTile != null)
                    {
                        t.Reinit();
                    }
                }
            }
            // Start positions are generated after the tiles are reset; each team's capital then
            // gets 5 units and is set to that team, so four players start with 5 units each.
            tileMap.GenerateStartPos();
            foreach (var t in tileMap.teamStuff.teams)
            {
                t.Capital.num = 5;
                t.Capital.setTeam(t);
            }
            // The first team in the new random order moves first, with defaults sent if that team
            // is human.
            setTeam(0, true);
        }

       
    }
}

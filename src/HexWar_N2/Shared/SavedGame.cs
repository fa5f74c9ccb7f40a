/*
 * Converts a running game or a map layout into ';'-separated text and back. FillData snapshots a
 * TileMap's tiles, teams, links and GameHelper flags into SavedTile, SavedTeam and SavedLink
 * objects and builds DATA. Load splits DATA at the same positions, rebuilds those objects and
 * opens a GamePage on a new TileMap. Every SavedGame registers itself by name in the static
 * SavedGames dictionary when constructed. AutoSave writes under "Auto Save", and RenameAutoSave
 * copies that entry's DATA under a user-chosen name. SavedMap does the same for map layouts,
 * holding the size, four capital slots and per-tile special types in its static maps dictionary.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Xamarin.Forms;
using System.Text;
using HexLib;
namespace HexWar_N2.Shared
{
    public class SavedGame
    {
        /// <summary>
        /// Registry of games by name, filled by the constructor and by LoadFromLine and read by
        /// RenameAutoSave and the list cells; a name maps to the most recently constructed
        /// instance.
        /// </summary>
        public static Dictionary<string, SavedGame> SavedGames = new Dictionary<string, SavedGame>();

        public string Name { get; set; }
        /// <summary>
        /// Layout: date;width;height;tiles;teams;links;fog;capital;teamIndex;max99. Tiles are
        /// ','-joined "team/num/special" entries in x-major order, so a 2x1 map gives two tile
        /// entries; teams and links are ','-joined '/' records.
        /// </summary>
        public string DATA;
        public string Date { get; set; }
        public IntPoint size;
        public SavedTile[,] tiles;
        public List<SavedTeam> teams = new List<SavedTeam>();
        public List<SavedLink> links = new List<SavedLink>();
        public bool isFogOfWar;
        public bool isCapital;
        public int teamIndex;
        public bool isMax99;
        /// <summary>
        /// The key is removed before Add because Dictionary.Add throws on a duplicate key, so a
        /// newer game with the same name replaces the older one.
        /// </summary>
        public SavedGame(string Name)
        {
            this.Name = Name;

            if (SavedGames.ContainsKey(Name))
            {
                SavedGames.Remove(Name);
            }

            SavedGames.Add(Name, this);
        }
        /// <summary>
        /// The chained constructor registers first. DATA is stored unparsed, so size, tiles, teams
        /// and links stay unset until Load runs.
        /// </summary>
        public SavedGame(string Name, string DATA) : this(Name)
        {
            Date = DateTime.Now.ToString();
            this.DATA = DATA;
        }
        void FillData(TileMap tileMap)
        {
            Date = DateTime.Now.ToString();

            size = tileMap.size;

            // Sized columns by rows and filled by each tile's own x,y, so every position must be
            // covered by tileMap.tiles or Save below meets a null entry.
            tiles = new SavedTile[size.X, size.Y];

            links.Clear();

            foreach (var item in tileMap.tiles)
            {
                Tile tile = item as Tile;
                tiles[tile.x, tile.y] = new SavedTile(tile);

                // Links from all tiles are flattened into one list; each SavedLink records its
                // origin tile, so no per-tile grouping is needed.
                foreach (var link in tile.linksNew)
                {
                    links.Add(new SavedLink(link));
                }
            }

            teams.Clear();
            foreach (var team in tileMap.teamStuff.teams)
            {
                teams.Add(new SavedTeam(team));
            }

            isFogOfWar = GameHelper.isFogOfWar;
            isMax99 = GameHelper.isMax99;
            isCapital = GameHelper.isCapital;
            teamIndex = tileMap.teamStuff.teamIndex;

            // The append order here defines the field indices that Load reads, so both methods
            // must change together.
            StringBuilder sb = new StringBuilder();

            sb.Append(Date + ";");
            sb.Append(size.X + ";");
            sb.Append(size.Y + ";");

            // x is the outer loop and y the inner one, matching Load's running index; swapping the
            // nesting in only one method transposes the map.
            for (int x = 0; x < size.X; x++)
            {
                for (int y = 0; y < size.Y; y++)
                {
                    sb.Append(tiles[x, y].Save() + ",");
                }
            }

            // Drops the ',' written after the last tile.
            sb.Remove(sb.Length - 1, 1);

            sb.Append(";");

            foreach (var team in teams)
            {
                sb.Append(team.Save() + ",");
            }

            // Drops the ',' written after the last team.
            sb.Remove(sb.Length - 1, 1);

            sb.Append(";");

            foreach (var item in links)
            {
                sb.Append(item.Save() + ",");
            }

            // Same trim for links; with no links there is no ',' and the field stays empty.
            if (links.Count > 0)
            {
                sb.Remove(sb.Length - 1, 1);
            }

            // bool.ToString writes "True"/"False", which bool.Parse in Load accepts.
            sb.Append(";" + isFogOfWar.ToString() + ";" + isCapital.ToString() + ";" + teamIndex + ";" + isMax99.ToString());

            DATA = sb.ToString();
        }
        public void Load()
        {
            // Field 0 is the date and is not read back here; LoadFromLine takes it.
            string[] data = DATA.Split(';');

            size = new IntPoint(data[1], data[2]);
            tiles = new SavedTile[size.X, size.Y];

            // Tiles are read with a running index, so tile (x,y) sits at x*size.Y+y; on a 3x2 map
            // tile (1,0) is entry 2.
            string[] tilesData = data[3].Split(',');

            int currentIndex = 0;

            for (int x = 0; x < size.X; x++)
            {
                for (int y = 0; y < size.Y; y++)
                {
                    tiles[x, y] = new SavedTile(tilesData[currentIndex]);
                    currentIndex++;
                }
            }

            teams.Clear();

            foreach (var item in data[4].Split(','))
            {
                teams.Add(new SavedTeam(item));
            }

            links.Clear();
            // RemoveEmptyEntries makes an empty links field yield no links instead of a parse of
            // "".
            foreach (var item in data[5].Split(new[] { ',' }, StringSplitOptions.RemoveEmptyEntries))
            {
                links.Add(new SavedLink(item));
            }

            isFogOfWar = bool.Parse(data[6]);
            isCapital = bool.Parse(data[7]);
            teamIndex = int.Parse(data[8]);
            // The Max99 field is optional: DATA with only nine fields leaves isMax99 at its
            // current value.
            if (data.Length > 9)
            {
                isMax99 = bool.Parse(data[9]);
            }

            // Parsing has to finish before this line, because the new TileMap is built from this
            // object and navigation history is cleared.
            NavigationHelper.SwitchPageAndClear(new GamePage(new TileMap(this)));
        }
        /// <summary>
        /// Registers a stored entry without parsing it; only the date is taken so lists can show
        /// name and date. A blank value registers nothing.
        /// </summary>
        public static void LoadFromLine(string name, string value)
        {
            if (string.IsNullOrWhiteSpace(value))
            {
                return;
            }

            string[] data = value.Split(';');

            SavedGame savedGame = new SavedGame(name);
            savedGame.Date = data[0];
            savedGame.DATA = value;
        }
        /// <summary>
        /// Always uses the name "Auto Save", so each call replaces the previous auto save in the
        /// registry and stores under "SavedGameAuto Save".
        /// </summary>
        public static SavedGame AutoSave(TileMap tileMap)
        {
            SavedGame savedGame = new SavedGame("Auto Save");
            savedGame.FillData(tileMap);
            GameHelper.myDeviceHelper.Save("SavedGame" + savedGame.Name, savedGame.DATA, true);
            return savedGame;
        }
        /// <summary>
        /// Needs a registered "Auto Save" entry, since both branches read it through the indexer.
        /// An existing name needs confirmation; Cancel leaves everything unchanged.
        /// </summary>
        public static async void RenameAutoSave(string Name)
        {
            if (!SaveHelper.FixName(ref Name))
            {
                await Application.Current.MainPage.DisplayAlert("Error", "You must enter a name", "Ok");
                return;
            }

            if (SavedGames.ContainsKey(Name))
            {
                bool t = await Application.Current.MainPage.DisplayAlert("Overwrite", "File exist, overwrite?", "Ok", "Cancel");
                if (t)
                {
                    // The new instance replaces the existing entry of that name in SavedGames
                    // before it is persisted, so the in-memory list and storage agree.
                    SavedGame savedGame = new SavedGame(Name, SavedGames["Auto Save"].DATA);
                    GameHelper.myDeviceHelper.Save("SavedGame" + savedGame.Name, savedGame.DATA, true);
                    NavigationHelper.NewGoBack();
                }
            }
            else
            {
                SavedGame savedGame = new SavedGame(Name, SavedGames["Auto Save"].DATA);
                GameHelper.myDeviceHelper.Save("SavedGame" + savedGame.Name, savedGame.DATA, true);
                NavigationHelper.NewGoBack();
            }
        }
    }
    /// <summary>
    /// One tile's owner, count and special type, serialized as "teamId/num/specialInt".
    /// </summary>
    public class SavedTile
    {
        public Team team;
        public int num;
        public TileType.SpecialType special;
        public SavedTile(Tile tile)
        {
            team = tile.team;
            num = tile.num;
            special = tile.special.type;
        }
        public SavedTile(string Data)
        {
            string[] data = Data.Split('/');
            team = Team.get(int.Parse(data[0]));
            num = int.Parse(data[1]);

            bool isCapital;

            // The third field may be a boolean ("True" → Capital, "False" → Normal) or the enum's
            // integer; Save always writes the integer form.
            if (bool.TryParse(data[2], out isCapital))
            {
                special = isCapital ? TileType.SpecialType.Capital : TileType.SpecialType.Normal;
            }
            else
            {
                special = (TileType.SpecialType)int.Parse(data[2]);
            }
        }
        public string Save()
        {
            return team.id + "/" + num + "/" + (int)special;
        }
    }
    /// <summary>
    /// One team's id, capital coordinates and player status, serialized as
    /// "id/capX/capY/statusInt".
    /// </summary>
    public class SavedTeam
    {
        public Team team;
        public int id;
        public int CapitalX;
        public int CapitalY;
        public PlayerType.PlayerStatus status;
        public SavedTeam(Team team)
        {
            this.team = team;
            id = team.id;
            CapitalX = team.Capital.x;
            CapitalY = team.Capital.y;
            status = team.status.status;
        }
        public SavedTeam(string Data)
        {
            string[] data = Data.Split('/');
            id = int.Parse(data[0]);
            CapitalX = int.Parse(data[1]);
            CapitalY = int.Parse(data[2]);
            status = (PlayerType.PlayerStatus)int.Parse(data[3]);

            // A team saved as HumanOnline loads as Empty.
            if (status == PlayerType.PlayerStatus.HumanOnline)
            {
                status = PlayerType.PlayerStatus.Empty;
            }

            // The Team object is looked up by id only after parsing, so the id must match a team
            // known to Team.get.
            team = Team.get(id);
        }
        public string Save()
        {
            return id + "/" + CapitalX + "/" + CapitalY + "/" + (int)status;
        }
    }
    /// <summary>
    /// A link identified by its origin tile and side, with its two moving values, serialized as
    /// "x/y/side/movingVal/movingValDefault".
    /// </summary>
    public class SavedLink
    {
        public int X;
        public int Y;
        public int side;
        public int movingVal;
        public int movingValDefault;
        public SavedLink(TileLink link)
        {
            X = link.tileOrigin.x;
            Y = link.tileOrigin.y;
            side = link.side;
            movingVal = link.movingVal;
            movingValDefault = link.movingValDefault;
        }
        public SavedLink(string Data)
        {
            string[] data = Data.Split('/');
            X = int.Parse(data[0]);
            Y = int.Parse(data[1]);
            side = int.Parse(data[2]);
            movingVal = int.Parse(data[3]);
            movingValDefault = int.Parse(data[4]);
        }
        public string Save()
        {
            return X + "/" + Y + "/" + side + "/" + movingVal + "/" + movingValDefault;
        }
    }

    /// <summary>
    /// Map layout without game state: size, capital positions and special tile types, registered in
    /// maps by name.
    /// </summary>
    public class SavedMap
    {

        public static Dictionary<string, SavedMap> maps = new Dictionary<string, SavedMap>();

        public string Name { get; set; }
        public IntPoint size;
        /// <summary>
        /// Every constructor and Load create exactly four slots; unused slots hold
        /// IntPoint.NULLPOINT.
        /// </summary>
        public IntPoint[] Captials;
        public bool isPlayable = true;
        public TileType.SpecialType[,] tileTypes;
        public int PlayersCount
        {
            get
            {
                // Counts the slots that are not null: two capitals plus two NULLPOINT slots give
                // 2, which MaxPlayers shows as "2 Players".
                return Captials.Count(x => !x.isNull());
            }
        }
        public string MaxPlayers
        {
            get
            {
                return PlayersCount + " Players";
            }
        }
        /// <summary>
        /// Captures the map of a running game; team i's capital goes into slot i and the rest stay
        /// NULLPOINT.
        /// </summary>
        public SavedMap(MyHexGame game)
        {
            size = game.tileMap.size;
            Captials = new IntPoint[4];

            for (int i = 0; i < Captials.Length; i++)
            {
                Captials[i] = IntPoint.NULLPOINT;
            }

            for (int i = 0; i < game.tileMap.teamStuff.teams.Count; i++)
            {
                Captials[i] = new IntPoint(game.tileMap.teamStuff.teams[i].Capital.x, game.tileMap.teamStuff.teams[i].Capital.y);
            }

            tileTypes = new TileType.SpecialType[size.X, size.Y];
            for (int x = 0; x < size.X; x++)
            {
                for (int y = 0; y < size.Y; y++)
                {
                    tileTypes[x, y] = game.tileMap.getTile(x, y).special.type;
                }
            }
        }
        /// <summary>
        /// Blank map of the given size: every tile Normal and no capitals.
        /// </summary>
        public SavedMap(IntPoint size)
        {
            this.size = size;
            Captials = new IntPoint[4];

            for (int i = 0; i < Captials.Length; i++)
            {
                Captials[i] = IntPoint.NULLPOINT;
            }

            tileTypes = new TileType.SpecialType[size.X, size.Y];

            for (int x = 0; x < size.X; x++)
            {
                for (int y = 0; y < size.Y; y++)
                {
                    tileTypes[x, y] = TileType.SpecialType.Normal;
                }
            }
        }
        /// <summary>
        /// Capitals come from the supplied tile list in order, rather than from the game's teams.
        /// </summary>
        public SavedMap(MyHexGame game, List<Tile> cap, bool isPlayable)
        {
            size = game.tileMap.size;
            this.isPlayable = isPlayable;
            Captials = new IntPoint[4];

            for (int i = 0; i < Captials.Length; i++)
            {
                Captials[i] = IntPoint.NULLPOINT;
            }

            for (int i = 0; i < cap.Count; i++)
            {
                Captials[i] = new IntPoint(cap[i].x, cap[i].y);
            }

            tileTypes = new TileType.SpecialType[size.X, size.Y];
            for (int x = 0; x < size.X; x++)
            {
                for (int y = 0; y < size.Y; y++)
                {
                    tileTypes[x, y] = game.tileMap.getTile(x, y).special.type;
                }
            }
        }

        /// <summary>
        /// Parses first and then registers through the indexer, which overwrites any map with the
        /// same name.
        /// </summary>
        public SavedMap(string Name, string Data)
        {
            this.Name = Name;
            Load(Data);
            maps[Name] = this;
        }
        /// <summary>
        /// Layout: size;cap0;…;cap3;types;isPlayable. Load reads size and each capital as two
        /// ';'-separated fields, so IntPoint.ToString must emit "x;y" here.
        /// </summary>
        public void Save(string Name)
        {
            this.Name = Name;

            StringBuilder sb = new StringBuilder();

            sb.Append(size.ToString() + ";");

            for (int i = 0; i < Captials.Length; i++)
            {
                sb.Append(Captials[i].ToString() + ";");
            }

            for (int x = 0; x < size.X; x++)
            {
                for (int y = 0; y < size.Y; y++)
                {
                    sb.Append((int)tileTypes[x, y] + ",");
                }
            }

            sb.Remove(sb.Length - 1, 1);
            sb.Append(";");
            sb.Append(isPlayable);

            GameHelper.myDeviceHelper.Save("SavedMap" + Name, sb.ToString(), true);
            maps[Name] = this;
        }
        public void Load(string Data)
        {
            string[] data = Data.Split(';');

            size = new IntPoint(data[0], data[1]);
            Captials = new IntPoint[4];

            for (int i = 0; i < Captials.Length; i++)
            {
                // Capital i occupies fields 2+2i and 3+2i; capital 3 is in fields 8 and 9.
                Captials[i] = new IntPoint(int.Parse(data[2 + i * 2]), int.Parse(data[3 + i * 2]));
            }

            // Field 10, after the size and four capital pairs, holds the ','-joined tile types in
            // x-major order.
            string[] tilesData = data[2 + 2 * 4].Split(',');

            int currentIndex = 0;

            tileTypes = new TileType.SpecialType[size.X, size.Y];
            for (int x = 0; x < size.X; x++)
            {
                for (int y = 0; y < size.Y; y++)
                {
                    tileTypes[x, y] = (TileType.SpecialType)int.Parse(tilesData[currentIndex]);
                    currentIndex++;
                }
            }

            // Field 11 is optional; without it isPlayable keeps its initial true.
            if (data.Length > 11)
            {
                isPlayable = bool.Parse(data[11]);
            }
        }
        /// <summary>
        /// Runs the same name check and overwrite prompt as RenameAutoSave, but shows alerts on the
        /// given page; Save also registers the map in maps.
        /// </summary>
        public async void SaveToData(string Name, ContentPage page)
        {
            if (!SaveHelper.FixName(ref Name))
            {
                await page.DisplayAlert("Error", "You must enter a name", "Ok");
                return;
            }

            if (maps.ContainsKey(Name))
            {
                bool t = await page.DisplayAlert("Overwrite", "File exist, overwrite?", "Ok", "Cancel");
                if (t)
                {
                    SaveToDataOk(Name);
                }
            }
            else
            {
                SaveToDataOk(Name);
            }
        }
        void SaveToDataOk(string Name)
        {
            Save(Name);
            NavigationHelper.NewGoBack();
        }
    }
    public class SaveHelper
    {
        /// <summary>
        /// Replaces ';' with '_' in the caller's variable and rejects blank names.
        /// </summary>
        public static bool FixName(ref string name) //returns false when empty
        {
            name = name.Replace(';', '_');
            return !string.IsNullOrWhiteSpace(name);
        }
    }
    /// <summary>
    /// Hands the base container whatever is in the public tileMap field through GetTileMap.
    /// </summary>
    public class MyGameContainer : HexLib.HexGameContainer
    {
        public HexLib.HexTileMap tileMap;
        public MyGameContainer(CocosSharp.CCNode gameNode, int width, int height, int yCorrection) : base(gameNode, width, height, yCorrection)
        {

        }
        protected override HexLib.HexTileMap GetTileMap()
        {
            return tileMap;
        }
    }
}

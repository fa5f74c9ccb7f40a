namespace HexWar_N2.Shared
{
	/// <summary>
	/// What the game needs from the device: its settings store, the saved maps and games in it,
	/// and the mail and store pages.
	/// </summary>
	public interface iMyDeviceHelper
	{
		bool LoadSetting(string key, bool defaultValue);
		int LoadSetting(string key, int defaultValue);
		float LoadSetting(string key, float defaultValue);
		string LoadSetting(string key, string defaultValue);

		/// <summary>
		/// With commit false the value waits for a later commit to be written.
		/// </summary>
		void Save(string key, bool value, bool commit = false);
		void Save(string key, int value, bool commit = false);
		void Save(string key, float value, bool commit = false);
		void Save(string key, string value, bool commit = false);

		void LoadMapsAndGames();
		void DeleteGame(string name);
		void DeleteMap(string name);

		void SendEmail();
		void RateMe();
		void Buy();
	}
}

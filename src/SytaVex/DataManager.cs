/*
 * Persists the player's progress and settings in Unity PlayerPrefs through static helpers, so any
 * component can read or write them without an instance. Every key goes through the
 * Set/Get/DeleteKey wrappers, which append VERSION to it, so changing VERSION makes every later
 * read miss the values stored under the earlier suffix. Typed accessors built on these wrappers
 * cover the level, diamonds, lives, toggles, unlock flags and the challenge record, and each falls
 * back to its own default when nothing is stored. The remote config and the park layout are kept
 * as JSON strings; the config is parsed once and cached in a shared static field.
 */
using System;
using UnityEngine;

namespace SytaVex
{
public class DataManager : MonoBehaviour
{
	public enum CustomItem{
		Gun,
		Accessory,
		Spoiler,
		Wing,
		Color
	}
	/// <summary>
	/// Appended to every key by the wrappers below, so for example LEVEL is stored as "LEVEL1".
	/// </summary>
	private static string VERSION = "1";

	private static string LEVEL = "LEVEL";
	private static string ADSSHOW = "ADSSHOW";
	private static string DAYSTART = "DAYSTART";
	private static string DAYLAST = "DAYLAST";
	private static string PSEUDO = "PSEUDO";

	private static string VIBRATION = "VIBRATION";
	private static string SOUNDMUSIC = "SOUNDMUSIC";
	private static string SOUNDEFFECT = "SOUNDEFFECT";

	private static string UNLOCKITEM = "UNLOCKITEM";
	private static string LASTUNLOCKITEM = "LASTUNLOCKITEM";

	private static string DIAMOND = "DIAMOND";

	private static string NUMTHEME = "NUMTHEME";
	private static string NUMCHARACTER = "NUMCHARACTER";

	private static string NUMCHALLENGE = "NUMCHALLENGE";

    private static string LIFES = "LIFES";

	private static string CONFIG = "CONFIG";
	private static string PARK = "PARK";

	/// <summary>
	/// Fallbacks used when a key has never been written: a fresh install starts at level 1 with no
	/// diamonds and no lives.
	/// </summary>
	public static int DEFAULT_LEVEL = 1;
	public static int DEFAULT_KILLCOUNT = 0;
	public static int DEFAULT_DIAMONDS = 0;

	public static int DEFAULT_LIFES = 0;

	public static void SetInt(string key, int value)
	{
		PlayerPrefs.SetInt(key + VERSION, value);
	}

	public static void SetFloat(string key, float value)
	{
		PlayerPrefs.SetFloat(key + VERSION, value);
	}

	public  static void SetString(string key, string value)
	{
		PlayerPrefs.SetString(key + VERSION, value);
	}

	public static int GetInt(string key, int defaultValue = 0)
	{
		return PlayerPrefs.GetInt(key + VERSION, defaultValue);
	}

	public static float GetFloat(string key, float defaultValue = 0.0f)
	{
		return PlayerPrefs.GetFloat(key + VERSION, defaultValue);
	}

	public static string GetString(string key, string defaultValue = "")
	{
		return PlayerPrefs.GetString(key + VERSION, defaultValue);
	}

	public static void DeleteKey(string key)
	{
		PlayerPrefs.DeleteKey(key + VERSION);
	}

	/// <summary>
	/// Does nothing unless forceDeletion is true. When it is true, it clears every PlayerPrefs
	/// entry, not only those carrying the VERSION suffix.
	/// </summary>
	public static void DeleteAll(bool forceDeletion = false)
	{
		if (forceDeletion == false) return;

		PlayerPrefs.DeleteAll();
	}

	public static void ForceSave()
	{
		PlayerPrefs.Save();
	}

	/// <summary>
	/// Scales by the square of nb, so coins 5 with nb 3 gives 45.
	/// </summary>
	public static int GetCoins(int coins, int nb){
		return coins * nb * nb;
	}

	public static ConfigJson _configJson = null;

	public static int GetLevel()
	{
		return GetInt(LEVEL, DEFAULT_LEVEL);
	}

	/// <summary>
	/// Increments the stored level and returns the new value, so a stored 4 becomes 5 and 5 is
	/// returned.
	/// </summary>
	public static int NextLevel()
	{
		int level = GetLevel() + 1;
		SetInt(LEVEL, level);
		return level;
	}

	public static bool GetAdsShow(){
		// Ads count as shown until BuyAdsShow stores 0.
		int i = GetInt(ADSSHOW, 1);
		if(i == 1)
			return true;
		return false;
	}

	public static void BuyAdsShow(){
		SetInt(ADSSHOW, 0);
	}

	/// <summary>
	/// Counts whole days since the first call. That first call stores today as a culture-formatted
	/// short date and returns 0; later calls parse it back, so two days later the result is 2.
	/// </summary>
	public static int NbDaysRun(){
		string dateStart = GetString(DAYSTART);

		if(dateStart == ""){
			dateStart = DateTime.Today.ToShortDateString();
			SetString(DAYSTART, dateStart);
		}

		return (int) (DateTime.Today - DateTime.Parse(dateStart)).TotalDays;
	}

	/// <summary>
	/// Returns true only on a change of calendar day. The very first call records today and returns
	/// false, a repeat on the same day returns false, and the first call on a later date updates
	/// the record and returns true.
	/// </summary>
	public static bool IsNewDayRun(){
		string dateLast = GetString(DAYLAST);
		string dateToday = DateTime.Today.ToShortDateString();
		if(dateLast == "" || dateLast != dateToday){
			SetString(DAYLAST, dateToday);
			return dateLast != "";
		}

		return false;
	}

	public static int GetDiamonds(){
		return GetInt(DIAMOND, DEFAULT_DIAMONDS);
	}

	/// <summary>
	/// Adds the signed amount to the stored total, so a negative amount spends diamonds.
	/// </summary>
	public static void AddDiamonds(int diamonds){
		SetInt(DIAMOND, GetDiamonds() + diamonds);
	}

	/// <summary>
	/// Keys are built from the enum name, so Gun is stored under "NUM_Gun1"; 0 is the default
	/// selection.
	/// </summary>
	public static int GetCustomPlayerItem(CustomItem item){
		return GetInt("NUM_"+item, 0);
	}
	public static void SetCustomPlayerItem(CustomItem item, int value){
		SetInt("NUM_"+item, value);
	}

	public static string GetPseudo(string defaultValue)
	{
		return DataManager.GetString(DataManager.PSEUDO, defaultValue);
	}

	public static void SetPseudo(string pseudo)
	{
		DataManager.SetString(DataManager.PSEUDO, pseudo);
	}

	public static void ToggleVibration(){
		if(GetVibration())
			SetInt(VIBRATION, 0);
		else
			SetInt(VIBRATION, 1);
	}

	public static bool GetVibration()
	{
		int i = GetInt(VIBRATION, 1);
		if(i == 1)
			return true;
		return false;
	}

	public static bool GetSoundEffect()
	{
		int i = GetInt(SOUNDEFFECT, 1);
		if(i == 1)
			return true;
		return false;
	}

	public static void ToggleSoundEffect()
	{
		if(GetSoundEffect())
			SetInt(SOUNDEFFECT, 0);
		else
			SetInt(SOUNDEFFECT, 1);
	}

	/// <summary>
	/// Returns -1 while no theme has been stored.
	/// </summary>
	public static int GetNumTheme(){
		return GetInt(NUMTHEME, -1);
	}

	public static void SetNumTheme(int num){
		SetInt(NUMTHEME, num);
	}

	public static int GetNumCharacter(){
		return GetInt(NUMCHARACTER, -1);
	}

	public static void SetNumCharacter(int num){
		SetInt(NUMCHARACTER, num);
	}

	/// <summary>
	/// Each character has its own flag key, so character 3 is stored under "NUMCHARACTER31".
	/// </summary>
	public static void UnlockNumCharacter(int num){
		SetInt(NUMCHARACTER+num, 1);
	}

	/// <summary>
	/// Marks character 0 as unlocked on every call, so character 0 always reports unlocked without
	/// any caller unlocking it.
	/// </summary>
	public static bool IsUnlockNumCharacter(int num){
		UnlockNumCharacter(0);

		return GetInt(NUMCHARACTER+num, 0) == 1;
	}

	public static int GetNumChallenge(){
		return GetInt(NUMCHALLENGE, 0);
	}

	/// <summary>
	/// Keeps only the highest challenge reached: with 4 stored, a call with 3 leaves 4.
	/// </summary>
	public static void SetNumChallenge(int num){
		if(num > GetNumChallenge())
			SetInt(NUMCHALLENGE, num);
	}

	/// <summary>
	/// Music defaults to off (0), unlike vibration and sound effects, which default to on.
	/// </summary>
	public static bool GetSoundMusic()
	{
		int i = GetInt(SOUNDMUSIC, 0);
		if(i == 1)
			return true;
		return false;
	}

	public static void ToggleSoundMusic()
	{
		if(GetSoundMusic())
			SetInt(SOUNDMUSIC, 0);
		else
			SetInt(SOUNDMUSIC, 1);
	}

	/// <summary>
	/// Pending-unlock flag: UnlockItem raises it and UnlockItemDisplayed clears it.
	/// </summary>
	public static bool GetUnlockItem()
	{
		return GetInt(UNLOCKITEM, 0) == 1;
	}

	public static void SetUnlockItem(bool unlock)
	{
		SetInt(UNLOCKITEM, (unlock) ? 1 : 0);
	}

	public static void UnlockItem()
	{
		SetUnlockItem(true);
	}

	public static void UnlockItemDisplayed()
	{
		SetUnlockItem(false);
	}

	public static void SetLastUnlockItem(int lvl)
	{
		SetInt(LASTUNLOCKITEM, lvl);
	}

	public static int GetLastUnlockItem()
	{
		return GetInt(LASTUNLOCKITEM, 0);
	}

    public static int GetLifes()
	{
		return GetInt(LIFES, DEFAULT_LIFES);
	}

    /// <summary>
    /// Adds the delta to the stored count without bounds, so ConsumeLife just adds -1.
    /// </summary>
    public static void AddLifes(int lifes)
    {
        lifes += GetLifes();
        SetInt(LIFES, lifes);
    }

    public static void ConsumeLife(){
        AddLifes(-1);
    }
		
	/// <summary>
	/// Parses the stored config on first use and caches it in _configJson. Later calls return the
	/// same object until SetConfig replaces it.
	/// </summary>
	public static ConfigJson GetConfig()
	{
		if (_configJson == null)
			_configJson = Utils.JsonToObjectWithData<ConfigJson>(GetString(CONFIG, "{}"));
		
		return _configJson;
	}

	/// <summary>
	/// Stores the raw JSON first and then re-parses it from storage, so the cache matches what was
	/// saved.
	/// </summary>
	public static void SetConfig(string json)
	{
		SetString(CONFIG, json);
		_configJson = Utils.JsonToObjectWithData<ConfigJson>(GetString(CONFIG, "{}"));
	}

	public static ParkJson GetPark()
	{
		// With nothing saved, the park starts with one active tile at (0, 0) and no activity.
		return Utils.JsonToObject<ParkJson>(GetString(PARK, "{\"map\":[{\"x\":0,\"z\":0,\"hasActivity\":-1}]}"));
	}
	/// <summary>
	/// Stores the park as JsonUtility JSON under PARK, the key GetPark reads.
	/// </summary>
	public static void SetPark(ParkJson json)
	{
		SetString(PARK, JsonUtility.ToJson(json));
	}
}
}

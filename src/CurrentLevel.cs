/*
 * Keeps the chosen world and level names in a persistent singleton and maps those names to JSON
 * text assets set in the inspector. Awake builds name-keyed dictionaries once, and the lookups
 * parse a fresh WorldInfo or LevelInfo from the asset on every call. Menu actions write World and
 * Level, and later scenes read them back through the Info properties.
 */
using System.Collections.Generic;

using UnityEngine;

[AddComponentMenu("Aurora/Menues/Current Level")]
public class CurrentLevel : MonoBehaviour
{
	private static CurrentLevel instance = null;
	public static CurrentLevel Instance { get { return instance; } }
	
	public TextAsset[] worlds;
	public TextAsset[] levels;
	
	public string World = string.Empty;
	public string Level = string.Empty;
	
	private Dictionary<string, TextAsset> worldLookup = new Dictionary<string, TextAsset>();
	private Dictionary<string, TextAsset> levelLookup = new Dictionary<string, TextAsset>();
	
	public TextAsset WorldData { get { return LookupWorld( World ); } }
	public TextAsset LevelData { get { return LookupLevel( Level ); } }
	public LevelInfo CurrentLevelInfo { get { return LookupLevelInfo( Level ); } }
	
	public void Awake()
	{
		// The first CurrentLevel to wake wins; later ones remove only their component and return
		// before building lookups, so only the first one's asset lists are used.
		if( instance == null )
		{
			instance = this;
		}
		else
		{
			Destroy( this );
			return;
		}
		
		DontDestroyOnLoad( gameObject );
		
		foreach( TextAsset world in worlds )
		{
			// If two assets share a name, the first in the array is kept.
			if( world != null && !worldLookup.ContainsKey( world.name ) )
			{
				worldLookup.Add( world.name, world );
			}
		}
		
		foreach( TextAsset level in levels )
		{
			if( !levelLookup.ContainsKey( level.name ) )
			{
				levelLookup.Add( level.name, level );
			}
		}
	}
	
	public TextAsset LookupWorld( string worldName )
	{
		TextAsset world = null;
		// An unknown name leaves the out value null, so callers get null rather than an exception.
		worldLookup.TryGetValue( worldName, out world );
		return world;
	}
	
	public WorldInfo LookupWorldInfo( string worldName )
	{
		TextAsset worldFile = LookupWorld( worldName );
		if( worldFile == null )
			return null;
		
		return WorldInfo.FromFile( worldFile );
	}
	
	public TextAsset LookupLevel( string levelName )
	{
		TextAsset level = null;
		levelLookup.TryGetValue( levelName, out level );
		return level;
	}
	
	public LevelInfo LookupLevelInfo( string levelName )
	{
		TextAsset level = LookupLevel( levelName );
		if( level == null )
			return null;
		
		return LevelInfo.FromFile( level );
	}
	
	/// <summary>
	/// Parsed world settings; a new object is built on every lookup, so edits to one are not seen
	/// by later lookups.
	/// </summary>
	public class WorldInfo
	{
		public string nameKey = string.Empty;
		public int totalStars = 0;
		public int starsToUnlock = 0;
		public float roundDuration = 0.0f;
		public List<string> levels = new List<string>();
		
		public static WorldInfo FromFile( TextAsset file )
		{
			WorldInfo result = new WorldInfo();
			Dictionary<string, object> settings = CALTATRO.MiniJSON.Json.Deserialize( file.text ) as Dictionary<string, object>;
			result.nameKey = settings["name_key"].ToString();
			result.totalStars = System.Convert.ToInt32(settings["total_stars"]);
			// max_levels defaults to 12 and caps how many names from levels are kept.
			int maxLevels = settings.ContainsKey("max_levels") ? System.Convert.ToInt32(settings["max_levels"]) : 12;
			List<object> levels = settings["levels"] as List<object>;
			// Each entry in levels is cast to string, so any non-string entry throws.
			foreach( string level in levels )
			{
				result.levels.Add( level );
				if( result.levels.Count >= maxLevels )
					break;
			}
			result.starsToUnlock = System.Convert.ToInt32(settings["stars_to_unlock"]);
			// round_duration defaults to 30 seconds when absent.
			result.roundDuration = settings.ContainsKey("round_duration") ? System.Convert.ToSingle(settings["round_duration"]) : 30.0f;
			return result;
		}
	}
	
	public class LevelInfo
	{
		public string nameKey = string.Empty;
		public int[] scoreThesholds = new int[ 3 ];
		public string descriptionKey = string.Empty;
		public AvailableBonuses.Names bonus = AvailableBonuses.Names.NumberOf;
		public float bonusThreshold = 0.0f;
		public int bonusPoints = 0;
		public int adoras = 1;
		
		/// <summary>
		/// Scans from the highest threshold down and returns how many are strictly exceeded:
		/// thresholds 100, 200, 300 give 2 for a score of 250 and also for exactly 300.
		/// </summary>
		public int Rating( int score )
		{
			for( int i = scoreThesholds.Length - 1; i >= 0; i-- )
			{
				if( score > scoreThesholds[ i ] )
				{
					return i + 1;
				}
			}
			return 0;
		}
		
		/// <summary>
		/// name_key, bonus_description_key and star_thresholds with at least three entries are
		/// required; the bonus keys and adoras fall back to defaults.
		/// </summary>
		public static LevelInfo FromFile( TextAsset file )
		{
			LevelInfo result = new LevelInfo();
			Dictionary<string, object> settings = CALTATRO.MiniJSON.Json.Deserialize( file.text ) as Dictionary<string, object>;
			result.nameKey = settings["name_key"].ToString();
			result.descriptionKey = settings["bonus_description_key"].ToString();
			List<object> thresholds = settings["star_thresholds"] as List<object>;
			result.scoreThesholds[0] = System.Convert.ToInt32(thresholds[0]);
			result.scoreThesholds[1] = System.Convert.ToInt32(thresholds[1]);
			result.scoreThesholds[2] = System.Convert.ToInt32(thresholds[2]);
			// A missing bonus_type falls back to NumberOf, which is the field's initial value.
			result.bonus = (AvailableBonuses.Names)(settings.ContainsKey( "bonus_type" ) ? System.Convert.ToInt32(settings[ "bonus_type" ]) : (int)AvailableBonuses.Names.NumberOf);
			result.bonusThreshold = settings.ContainsKey( "bonus_threshold" ) ? System.Convert.ToSingle(settings[ "bonus_threshold" ]) : 0.0f;
			result.bonusPoints = settings.ContainsKey( "bonus_points" ) ? System.Convert.ToInt32(settings[ "bonus_points" ]) : 0;
			result.adoras = settings.ContainsKey( "adoras" ) ? System.Convert.ToInt32(settings[ "adoras" ]) : 1;
			return result;
		}
	}
}

/*
 * Holds one stage-table record: thirteen bool flags named after languages plus three ints
 * (levelIDX, stageIDX, score), each cached in a private field and stored through GDEDataManager
 * under the record key joined to the property name with an underscore. Property getters read only
 * the cached field, while setters write the new value to the field and to GDEDataManager.
 * LoadFromDict fills the fields from a data dictionary and then lets LoadFromSavedData overlay
 * saved values, so a saved value wins over the dictionary value. The reset methods call
 * ResetToDefault for a property, then re-read that value from the record dictionary returned by
 * GDEDataManager.Get.
 */
using System.Collections.Generic;
using UnityEngine;

namespace GameDataEditor
{
    public class GDEStageTableData : IGDEData
	{
		
		#region Variable Declarations
		
		/// <summary>
		/// Cached values returned by the getters; LoadFromDict, LoadFromSavedData and the reset
		/// methods assign these fields directly, so those paths never trigger the setters' SetBool
		/// or SetInt writes.
		/// </summary>
		private bool 	_Korean;
		private bool 	_Chinese;
		private bool 	_English;
		private bool 	_Indonesian;
		private bool 	_Thai;
		private bool 	_Japanese;
		private bool 	_Spanish;
		private bool 	_Russian;
		private bool 	_Arabic;
		private bool 	_German;
		private bool 	_ChineseSimplified;
		private bool 	_ChineseTraditional;
		private bool 	_Hindi;
		/// <summary>
		/// Int fields follow the same caching rule as the bool flags above; a new instance starts
		/// with 0 until a load method runs.
		/// </summary>
		private int 	_levelIDX;
		private int 	_stageIDX;
		private int 	_score;
		#endregion


		#region Constructors (2)
		
		/// <summary>
		/// With an empty _key, the stored names become "_Korean", "_score" and so on until a load
		/// method assigns the real key.
		/// </summary>
		public GDEStageTableData()
		{
			_key = string.Empty;
		}
		
		/// <summary>
		/// Only the key is set here; every field stays false or 0 until LoadFromDict or
		/// LoadFromSavedData runs.
		/// </summary>
		public GDEStageTableData( string key )
		{
			_key = key;
		}
		#endregion
		
		
		#region Property keys
		
		/// <summary>
		/// Each name serves twice, as the lookup key in the record dictionary and as the suffix of
		/// the stored key, so renaming one changes both lookups and detaches values already saved
		/// under the old name.
		/// </summary>
		private static string	KoreanKey = "Korean";
		private static string	ChineseKey = "Chinese";
		private static string	EnglishKey = "English";
		private static string	IndonesianKey = "Indonesian";
		private static string	ThaiKey = "Thai";
		private static string	JapaneseKey = "Japanese";
		private static string	SpanishKey = "Spanish";
		private static string	RussianKey = "Russian";
		private static string	ArabicKey = "Arabic";
		private static string	GermanKey = "German";
		private static string	ChineseSimplifiedKey = "ChineseSimplified";
		private static string	ChineseTraditionalKey = "ChineseTraditional";
		private static string	HindiKey = "Hindi";
		private static string	levelIDXKey = "levelIDX";
		private static string	stageIDXKey = "stageIDX";
		private static string	scoreKey = "score";
		#endregion


		#region Properties (16)

		public bool Korean
		{
			get { return _Korean; }
			set {
				// An unchanged value returns early, so assigning the current value causes no write
				// to GDEDataManager.
				if( _Korean == value )
				{
					return;
				}
				
				_Korean = value;
				// The stored key is the record key, an underscore and the property name; for
				// example, record "Stage3" stores this flag as "Stage3_Korean".
				GDEDataManager.SetBool( _key + "_" + KoreanKey, _Korean );
			}
		}
		
		public bool Chinese
		{
			get { return _Chinese; }
			set {
				if( _Chinese == value )
				{
					return;
				}
				
				_Chinese = value;
				GDEDataManager.SetBool( _key + "_" + ChineseKey, _Chinese );
			}
		}
		
		public bool English
		{
			get { return _English; }
			set {
				if( _English == value )
				{
					return;
				}
				
				_English = value;
				GDEDataManager.SetBool( _key + "_" + EnglishKey, _English );
			}
		}
		
		public bool Indonesian
		{
			get { return _Indonesian; }
			set {
				if( _Indonesian == value )
				{
					return;
				}
				
				_Indonesian = value;
				GDEDataManager.SetBool( _key + "_" + IndonesianKey, _Indonesian );
			}
		}
		
		public bool Thai
		{
			get { return _Thai; }
			set {
				if( _Thai == value )
				{
					return;
				}
				
				_Thai = value;
				GDEDataManager.SetBool( _key + "_" + ThaiKey, _Thai );
			}
		}
		
		public bool Japanese
		{
			get { return _Japanese; }
			set {
				if( _Japanese == value )
				{
					return;
				}
				
				_Japanese = value;
				GDEDataManager.SetBool( _key + "_" + JapaneseKey, _Japanese );
			}
		}
		
		public bool Spanish
		{
			get { return _Spanish; }
			set {
				if( _Spanish == value )
				{
					return;
				}
				
				_Spanish = value;
				GDEDataManager.SetBool( _key + "_" + SpanishKey, _Spanish );
			}
		}
		
		public bool Russian
		{
			get { return _Russian; }
			set {
				if( _Russian == value )
				{
					return;
				}
				
				_Russian = value;
				GDEDataManager.SetBool( _key + "_" + RussianKey, _Russian );
			}
		}
		
		public bool Arabic
		{
			get { return _Arabic; }
			set {
				if( _Arabic == value )
				{
					return;
				}
				
				_Arabic = value;
				GDEDataManager.SetBool( _key + "_" + ArabicKey, _Arabic );
			}
		}
		
		public bool German
		{
			get { return _German; }
			set {
				if( _German == value )
				{
					return;
				}
				
				_German = value;
				GDEDataManager.SetBool( _key + "_" + GermanKey, _German );
			}
		}
		
		public bool ChineseSimplified
		{
			get { return _ChineseSimplified; }
			set {
				if( _ChineseSimplified == value )
				{
					return;
				}
				
				_ChineseSimplified = value;
				GDEDataManager.SetBool( _key + "_" + ChineseSimplifiedKey, _ChineseSimplified );
			}
		}
		
		public bool ChineseTraditional
		{
			get { return _ChineseTraditional; }
			set {
				if( _ChineseTraditional == value )
				{
					return;
				}
				
				_ChineseTraditional = value;
				GDEDataManager.SetBool( _key + "_" + ChineseTraditionalKey, _ChineseTraditional );
			}
		}
		
		public bool Hindi
		{
			get { return _Hindi; }
			set {
				if( _Hindi == value )
				{
					return;
				}
				
				_Hindi = value;
				GDEDataManager.SetBool( _key + "_" + HindiKey, _Hindi );
			}
		}
		
		public int levelIDX
		{
			get { return _levelIDX; }
			set {
				// Example: on record "Stage3", setting levelIDX to 2 when it is 0 calls
				// SetInt("Stage3_levelIDX", 2); setting 2 again returns early.
				if( _levelIDX == value )
				{
					return;
				}
				
				_levelIDX = value;
				GDEDataManager.SetInt( _key + "_" + levelIDXKey, _levelIDX );
			}
		}
		
		public int stageIDX
		{
			get { return _stageIDX; }
			set {
				if( _stageIDX == value )
				{
					return;
				}
				
				_stageIDX = value;
				GDEDataManager.SetInt( _key + "_" + stageIDXKey, _stageIDX );
			}
		}
		
		public int score
		{
			get { return _score; }
			set {
				if( _score == value )
				{
					return;
				}
				
				_score = value;
				// The score is written only when it differs from the cached value, so a repeated
				// identical score costs no write.
				GDEDataManager.SetInt( _key + "_" + scoreKey, _score );
			}
		}
		#endregion


		#region Public Methods (2)

		/// <summary>
		/// The key is set before the null check, so both branches load under dataKey, and the
		/// dictionary values are read before saved data.
		/// </summary>
		public override void LoadFromDict( string dataKey, Dictionary<string, object> dict )
		{
			_key = dataKey;

			// With no dictionary, only saved data is consulted, with the current field values
			// (false or 0 on a fresh instance) as fallbacks.
			if( dict == null )
			{
				LoadFromSavedData( dataKey );
				return;
			}

			// These reads give the fields their dictionary values, which then act as the fallbacks
			// for the saved-data pass below.
			dict.TryGetBool( KoreanKey, out _Korean );
			dict.TryGetBool( ChineseKey, out _Chinese );
			dict.TryGetBool( EnglishKey, out _English );
			dict.TryGetBool( IndonesianKey, out _Indonesian );
			dict.TryGetBool( ThaiKey, out _Thai );
			dict.TryGetBool( JapaneseKey, out _Japanese );
			dict.TryGetBool( SpanishKey, out _Spanish );
			dict.TryGetBool( RussianKey, out _Russian );
			dict.TryGetBool( ArabicKey, out _Arabic );
			dict.TryGetBool( GermanKey, out _German );
			dict.TryGetBool( ChineseSimplifiedKey, out _ChineseSimplified );
			dict.TryGetBool( ChineseTraditionalKey, out _ChineseTraditional );
			dict.TryGetBool( HindiKey, out _Hindi );
			dict.TryGetInt( levelIDXKey, out _levelIDX );
			dict.TryGetInt( stageIDXKey, out _stageIDX );
			dict.TryGetInt( scoreKey, out _score );
			
			// This runs after the dictionary reads, so any value GDEDataManager returns for a
			// stored key replaces the dictionary value. For example, with a score of 0 in the
			// dictionary and a saved "Stage3_score" of 120, the field ends at 120.
			LoadFromSavedData( dataKey );
		}
		
		/// <summary>
		/// Each field is passed as its own fallback, so a key with no stored value keeps whatever
		/// the field already held.
		/// </summary>
		public override void LoadFromSavedData( string dataKey )
		{
			_key = dataKey;

			// The same "key_Property" scheme used by the setters is used here, so values written
			// by a setter are read back by this method.
			_Korean = GDEDataManager.GetBool( _key + "_" + KoreanKey, _Korean );
			_Chinese = GDEDataManager.GetBool( _key + "_" + ChineseKey, _Chinese );
			_English = GDEDataManager.GetBool( _key + "_" + EnglishKey, _English );
			_Indonesian = GDEDataManager.GetBool( _key + "_" + IndonesianKey, _Indonesian );
			_Thai = GDEDataManager.GetBool( _key + "_" + ThaiKey, _Thai );
			_Japanese = GDEDataManager.GetBool( _key + "_" + JapaneseKey, _Japanese );
			_Spanish = GDEDataManager.GetBool( _key + "_" + SpanishKey, _Spanish );
			_Russian = GDEDataManager.GetBool( _key + "_" + RussianKey, _Russian );
			_Arabic = GDEDataManager.GetBool( _key + "_" + ArabicKey, _Arabic );
			_German = GDEDataManager.GetBool( _key + "_" + GermanKey, _German );
			_ChineseSimplified = GDEDataManager.GetBool( _key + "_" + ChineseSimplifiedKey, _ChineseSimplified );
			_ChineseTraditional = GDEDataManager.GetBool( _key + "_" + ChineseTraditionalKey, _ChineseTraditional );
			_Hindi = GDEDataManager.GetBool( _key + "_" + HindiKey, _Hindi );
			_levelIDX = GDEDataManager.GetInt( _key + "_" + levelIDXKey, _levelIDX );
			_stageIDX = GDEDataManager.GetInt( _key + "_" + stageIDXKey, _stageIDX );
			_score = GDEDataManager.GetInt( _key + "_" + scoreKey, _score );
		}

		#endregion
		
		
		#region Reset Variables Methods
		
		/// <summary>
		/// The stored value is reset first, and then the field is refreshed from the record
		/// dictionary fetched with Get, so the cached flag matches the reset value without going
		/// through the setter.
		/// </summary>
		public void Reset_Korean()
		{
			GDEDataManager.ResetToDefault( _key, KoreanKey );

			Dictionary<string, object> dict;
			// The record dictionary is fetched again rather than reused, so the field reflects the
			// dictionary state after ResetToDefault has run.
			GDEDataManager.Get( _key, out dict );
			dict.TryGetBool( KoreanKey, out _Korean );
		}
		
		public void Reset_Chinese()
		{
			GDEDataManager.ResetToDefault( _key, ChineseKey );

			Dictionary<string, object> dict;
			GDEDataManager.Get( _key, out dict );
			dict.TryGetBool( ChineseKey, out _Chinese );
		}
		
		public void Reset_English()
		{
			GDEDataManager.ResetToDefault( _key, EnglishKey );

			Dictionary<string, object> dict;
			GDEDataManager.Get( _key, out dict );
			dict.TryGetBool( EnglishKey, out _English );
		}
		
		public void Reset_Indonesian()
		{
			GDEDataManager.ResetToDefault( _key, IndonesianKey );

			Dictionary<string, object> dict;
			GDEDataManager.Get( _key, out dict );
			dict.TryGetBool( IndonesianKey, out _Indonesian );
		}
		
		public void Reset_Thai()
		{
			GDEDataManager.ResetToDefault( _key, ThaiKey );

			Dictionary<string, object> dict;
			GDEDataManager.Get( _key, out dict );
			dict.TryGetBool( ThaiKey, out _Thai );
		}
		
		public void Reset_Japanese()
		{
			GDEDataManager.ResetToDefault( _key, JapaneseKey );

			Dictionary<string, object> dict;
			GDEDataManager.Get( _key, out dict );
			dict.TryGetBool( JapaneseKey, out _Japanese );
		}
		
		public void Reset_Spanish()
		{
			GDEDataManager.ResetToDefault( _key, SpanishKey );

			Dictionary<string, object> dict;
			GDEDataManager.Get( _key, out dict );
			dict.TryGetBool( SpanishKey, out _Spanish );
		}
		
		public void Reset_Russian()
		{
			GDEDataManager.ResetToDefault( _key, RussianKey );

			Dictionary<string, object> dict;
			GDEDataManager.Get( _key, out dict );
			dict.TryGetBool( RussianKey, out _Russian );
		}
		
		public void Reset_Arabic()
		{
			GDEDataManager.ResetToDefault( _key, ArabicKey );

			Dictionary<string, object> dict;
			GDEDataManager.Get( _key, out dict );
			dict.TryGetBool( ArabicKey, out _Arabic );
		}
		
		public void Reset_German()
		{
			GDEDataManager.ResetToDefault( _key, GermanKey );

			Dictionary<string, object> dict;
			GDEDataManager.Get( _key, out dict );
			dict.TryGetBool( GermanKey, out _German );
		}
		
		public void Reset_ChineseSimplified()
		{
			GDEDataManager.ResetToDefault( _key, ChineseSimplifiedKey );

			Dictionary<string, object> dict;
			GDEDataManager.Get( _key, out dict );
			dict.TryGetBool( ChineseSimplifiedKey, out _ChineseSimplified );
		}
		
		public void Reset_ChineseTraditional()
		{
			GDEDataManager.ResetToDefault( _key, ChineseTraditionalKey );

			Dictionary<string, object> dict;
			GDEDataManager.Get( _key, out dict );
			dict.TryGetBool( ChineseTraditionalKey, out _ChineseTraditional );
		}
		
		public void Reset_Hindi()
		{
			GDEDataManager.ResetToDefault( _key, HindiKey );

			Dictionary<string, object> dict;
			GDEDataManager.Get( _key, out dict );
			dict.TryGetBool( HindiKey, out _Hindi );
		}
		
		/// <summary>
		/// Same reset-then-refresh pattern as the flags, but read with TryGetInt into the int
		/// field.
		/// </summary>
		public void Reset_levelIDX()
		{
			GDEDataManager.ResetToDefault( _key, levelIDXKey );

			Dictionary<string, object> dict;
			GDEDataManager.Get( _key, out dict );
			dict.TryGetInt( levelIDXKey, out _levelIDX );
		}
		
		public void Reset_stageIDX()
		{
			GDEDataManager.ResetToDefault( _key, stageIDXKey );

			Dictionary<string, object> dict;
			GDEDataManager.Get( _key, out dict );
			dict.TryGetInt( stageIDXKey, out _stageIDX );
		}
		
		/// <summary>
		/// Only the score key is reset and re-read; the other fields and their stored values are
		/// left unchanged.
		/// </summary>
		public void Reset_score()
		{
			GDEDataManager.ResetToDefault( _key, scoreKey );

			Dictionary<string, object> dict;
			GDEDataManager.Get( _key, out dict );
			dict.TryGetInt( scoreKey, out _score );
		}
		
		/// <summary>
		/// Resets all sixteen stored keys one by one and then reloads every field in a single pass
		/// instead of refreshing after each reset.
		/// </summary>
		public void ResetAll()
		{
			// The int keys are reset before the language flags; each call names a single key, so
			// the order of these calls does not change the result.
			GDEDataManager.ResetToDefault( _key, levelIDXKey );
			GDEDataManager.ResetToDefault( _key, stageIDXKey );
			GDEDataManager.ResetToDefault( _key, scoreKey );
			GDEDataManager.ResetToDefault( _key, KoreanKey );
			GDEDataManager.ResetToDefault( _key, ChineseKey );
			GDEDataManager.ResetToDefault( _key, EnglishKey );
			GDEDataManager.ResetToDefault( _key, IndonesianKey );
			GDEDataManager.ResetToDefault( _key, ThaiKey );
			GDEDataManager.ResetToDefault( _key, JapaneseKey );
			GDEDataManager.ResetToDefault( _key, SpanishKey );
			GDEDataManager.ResetToDefault( _key, RussianKey );
			GDEDataManager.ResetToDefault( _key, ArabicKey );
			GDEDataManager.ResetToDefault( _key, GermanKey );
			GDEDataManager.ResetToDefault( _key, ChineseSimplifiedKey );
			GDEDataManager.ResetToDefault( _key, ChineseTraditionalKey );
			GDEDataManager.ResetToDefault( _key, HindiKey );

			// The dictionary is fetched after all resets so the reload sees their combined effect.
			Dictionary<string, object> dict;
			GDEDataManager.Get( _key, out dict );
			// The reload goes through LoadFromDict, so the fields take the dictionary values first
			// and are then overlaid by whatever GDEDataManager still returns for the stored keys.
			// If Get yields no dictionary, only saved data is read.
			LoadFromDict( _key, dict );
		}
	
		#endregion
	}	
}

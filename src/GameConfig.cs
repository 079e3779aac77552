/// <summary>
/// Holds shared constants and per-language tables; the int arrays below are indexed by
/// SupportLanguage, so each needs one entry per language from None up to but not including Count.
/// </summary>
public class GameConfig {
	/// <summary>
	/// The max retry count
	/// </summary>
	public const int MaxDownloadRetryCount = 2;//최대 재시도 횟수
	/// <summary>
	/// The show level count
	/// </summary>
	public const int ShowLevelCount = 10;
	/// <summary>
	/// Scene
	/// </summary>
	public enum Scene {
		/// <summary>
		/// Scene
		/// </summary>
		IntroScene,
		/// <summary>
		/// Scene
		/// </summary>
		StageScene,
		/// <summary>
		/// Scene
		/// </summary>
		GameScene
	}
	/// <summary>
	/// Stage state
	/// </summary>
	public enum StageState {
		/// <summary>
		/// Stage state
		/// </summary>
		Clear,
		/// <summary>
		/// Stage state
		/// </summary>
		Now,
		/// <summary>
		/// Stage state
		/// </summary>
		Empty,
		/// <summary>
		/// Stage state
		/// </summary>
		Lock
	}
	/// <summary>
	/// Localization variables
	/// </summary>
	public enum SupportLanguage {
		/// <summary>
		/// Localization variables
		/// </summary>
		None,
		/// <summary>
		/// Localization variables
		/// </summary>
		Korean,
		/// <summary>
		/// Localization variables
		/// </summary>
		English,
		/// <summary>
		/// Localization variables
		/// </summary>
		Chinese_S,
		/// <summary>
		/// Localization variables
		/// </summary>
		Chinese_T,
		/// <summary>
		/// Localization variables
		/// </summary>
		Indonesia,
		/// <summary>
		/// Localization variables
		/// </summary>
		Thai,
		/// <summary>
		/// Localization variables
		/// </summary>
		Japanese,
		/// <summary>
		/// Localization variables
		/// </summary>
		Spanish,
		/// <summary>
		/// Localization variables
		/// </summary>
		Russian,
		/// <summary>
		/// Localization variables
		/// </summary>
		Arabic,
		/// <summary>
		/// Localization variables
		/// </summary>
		German,
		/// <summary>
		/// Localization variables
		/// </summary>
		Hindi,
		/// <summary>
		/// Localization variables
		/// </summary>
		Count
	};
	/// <summary>
	/// Supports the language name.
	/// </summary>
	public static string[] SupportLanguageName = new string[] {
		"None", 
		"Korean", 
		"English", 
		"ChineseSimplified", 
		"ChineseTraditional", 
		"Indonesian", 
		"Thai", 
		"Japanese", 
		"Spanish", 
		"Russian", 
		"Arabic",
		"German",
		"Hindi"
		};
	// 기본 설정 값들
	/// <summary>
	/// The two question tutorial.
	/// </summary>
	public static int[] TwoQuestionTutorial = new int[] {
		0,
		7,
		20,
		7,
		7,
		20,
		20,
		20,
		20,
		20,
		20,
		20,
		20
	}; // 투 퀘스천 단계
	/// <summary>
	/// The retry tutorial.
	/// </summary>
	public static int[] RetryTutorial = new int[] {
		0,
		11,
		35,
		17,
		17,
		40,
		55,
		35,
		35,
		35,
		23,
		35,
		35
	}; // 리트라이 단계
	/// <summary>
	/// The review popup stage.
	/// </summary>
	public static int[] ReviewPopupStage = new int[] { 30, 100, 200, 300, 400 };
}

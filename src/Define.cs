/// <summary>
/// Build-wide settings: versions, paths, addresses and service ids (placeholders).
/// </summary>
public static class Define {

	/// <summary>
	/// A const, so switching debug behaviour needs a rebuild; the debug menu rows depend on it.
	/// </summary>
	public const bool DEBUG_MODE = false;
	public const string BUNDLE_VERSION = "1.0.0";

	// Resources path prefix of the panel icon sprites.
	public const string GAMEICONS_PATH = "Sprite/icons/";

	public const string TOS_URL = "https://example.com/terms";
	public const string PRIVACY_URL = "https://example.com/privacy";
	public const string SHARE_URL_TEXT = "https://example.com/app";
	/// <summary>
	/// ReviewManager picks REVIEW_URL_IOS over REVIEW_URL when GameUtil.isIOS() holds.
	/// </summary>
	public const string REVIEW_URL = "https://example.com/store/android";
	public const string REVIEW_URL_IOS = "https://example.com/store/ios";
	public const string JALRARA_URL = "https://example.com/apps/1/android";
	public const string JALRARA_URL_IOS = "https://example.com/apps/1/ios";
	public const string GARNEVIA_URL = "https://example.com/apps/2";
	public const string MAIL_ADDRESS = "support@example.com";

	public const string AN_APP_ID = "com.example.game";
	public const string GOOGLE_ANALYTICS_ID = "UA-00000000-1";

	/// <summary>
	/// RankingUtility sends each of these with its matching saved score: total, best and lowest.
	/// </summary>
	public const string LEADERBOARD_TOTAL_SCORE = "leaderboard_total_score";
	public const string LEADERBOARD_BEST_SCORE = "leaderboard_best_score";
	public const string LEADERBOARD_LOWEST_SCORE = "leaderboard_lowest_score";
}

/// <summary>
/// Constant message command ids for traffic between Unity and native iOS or Android code, with the
/// direction noted beside most of them. It also holds the integer state codes for Android OBB
/// download status.
/// </summary>
public class IosMessageCommad
{
	public const short REQUEST_APP_VERSION = 0;//unity ->ios
	
	/// <summary>
	/// Has the same value as FENREVEL_ANDROID_OBB_DOWNLOAD_PROGRESS; the noted directions of the
	/// two differ.
	/// </summary>
	public const short MESSAGE_TEST = 111; //ios ->unity

	public const short FENREVEL_LOGIN_MESSAGE = 100; //unity -> IOS
	public const short FENREVEL_BUY_PRODUCT_MESSAGE = 101; 
	public const short FENREVEL_RESET_GAME = 102; 

	public const short FENREVEL_ANDROID_OBB_STATE_MESSAGE = 110; // unity->android
	public const short FENREVEL_ANDROID_OBB_DOWNLOAD_PROGRESS = 111;// unity->android
	public const short UNITY_MESSAGE_OBB_NEED_GOOGLE_ACCOUNT = 112;// unity->android

	// OBB download states.

	public const int STATE_IDLE= 1;

	/** Fetching URL. */
	public const int STATE_FETCHING_URL= 2;

	/** Connecting to server. */
	public const int STATE_CONNECTING= 3;

	/** Downloading file. */
	public const int STATE_DOWNLOADING= 4;
	
	/** Download complete. */
	public const int STATE_COMPLETED= 5;

	/// <summary>
	/// States 6 to 14 are paused variants and 15 to 19 are failures, so the range alone tells a
	/// paused download from a failed one.
	/// </summary>
	public const int STATE_PAUSED_NETWORK_UNAVAILABLE = 6;

	/** Download paused by user. */
	public const int STATE_PAUSED_BY_REQUEST= 7;

	public const int STATE_PAUSED_WIFI_DISABLED_NEED_CELLULAR_PERMISSION= 8;

	public const int STATE_PAUSED_NEED_CELLULAR_PERMISSION = 9;

	public const int STATE_PAUSED_WIFI_DISABLED= 10;

	public const int STATE_PAUSED_NEED_WIFI = 11;

	public const int STATE_PAUSED_ROAMING = 12;

	public const int STATE_PAUSED_NETWORK_SETUP_FAILURE = 13;

	/** Download paused because external storage is unavailable. */
	public const int STATE_PAUSED_SDCARD_UNAVAILABLE= 14;

	public const int STATE_FAILED_UNLICENSED= 15;

	public const int STATE_FAILED_FETCHING_URL= 16;

	public const int STATE_FAILED_SDCARD_FULL= 17;
	public const int STATE_FAILED_CANCELED= 18;
	public const int STATE_FAILED= 19;
}

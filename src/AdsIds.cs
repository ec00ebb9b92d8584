/// <summary>
/// Holds identifiers that other code reads by class name: an app id, a developer name, package
/// names of other apps, ad unit and account ids for three ad networks, and a privacy page address.
/// </summary>
public class AdsIds {

	// common
	public const string appId = "YOUR_ADMOB_APP_ID";
	public const string developer = "EvveRio";
	// id of other apps
	public const string game1 = "com.us.army.sniper.shoot.bridalin";
	public const string game2 = "com.traffic.sniper.city.shooter.bridalin";
	public const string game3 = "com.us.army.sniper.shoot.bridalin";
	public const string game4 = "com.traffic.sniper.city.shooter.bridalin";
	public const string game5 = "com.call.sniper.mountain.shoot.bridalin";



	// admob: 
	public static string admobBannerId = "YOUR_ADMOB_BANNER_ID";
	/// <summary>
	/// Unlike the const fields above, these static fields can be reassigned at runtime, whereas
	/// const values are copied into calling code when it compiles.
	/// </summary>
	public static string admobFullId = "YOUR_ADMOB_INTERSTITIAL_ID";
	public static string admobRewardId = "YOUR_ADMOB_REWARDED_ID";

	// unity ads
	public static string unityId = "YOUR_UNITY_ADS_GAME_ID";

	// Chartboost
	public static string chartboostAppId = "YOUR_CHARTBOOST_APP_ID";
	public static string chartboostAppSign = "YOUR_CHARTBOOST_APP_SIGNATURE";

	// privacy policy page
	public static string privacyPolicyUrl = "https://privacy.example/policy/";

}

/*
 * Test harness component that starts the Lootsie SDK when its GameObject starts, passing the
 * static app key and its own GameObject. Each frame it copies the shared Lootsie.messageLog string
 * into an optional Text element. Each public onClick_ method logs its name and forwards to one
 * static call on Lootsie or Lootsie_Sequences_InitSequence. The onLootsie methods only write a log
 * line.
 */
using UnityEngine;
using UnityEngine.UI;

public class LootsieUnityNative_UISDKTest : MonoBehaviour
{	
	public bool guiEnabled=true;
	public Text textUI;
	// Use this for initialization
	void Start () {
		Debug.Log("LootsieUnityNative_UISDKTest: Start");
		// The static appKey field is initialized before any instance method runs, so declaring it
		// below Start does not change what is passed here.
		Lootsie.init(appKey, this.gameObject);
	}
	private static string appKey="YOUR_APP_KEY";

	public void onLootsieInitSuccess()
	{
		Debug.Log("LootsieUnityNativeSDKTest: onLootsieInitSuccess");
	}
	public void onLootsieInitFailure()
	{
		Debug.Log("LootsieUnityNativeSDKTest: onLootsieInitFailure");
	}
	public void onLootsieBarExpanded()
	{
		Debug.Log("LootsieUnityNativeSDKTest: onLootsieBarExpanded");
	}
	public void onLootsieBarClosed()
	{
		Debug.Log("LootsieUnityNativeSDKTest: onLootsieBarClosed");
	}
	public void onLootsieFailed()
	{
		Debug.Log("LootsieUnityNativeSDKTest: onLootsieFailed");
	}
	public void onLootsieSuccess()
	{
		Debug.Log("LootsieUnityNativeSDKTest: onLootsieSuccess");
	}
	// Update is called once per frame
	void Update ()
	{
		// textUI is optional; when it is unassigned the log still builds up in Lootsie.messageLog
		// but is not shown. Copying it every frame keeps the Text in step with new entries and
		// with onClick_ClearLog.
		if (textUI!=null)
			textUI.text=Lootsie.messageLog;
	}

	public void onClick_GetSession()
	{
		Debug.Log("LootsieUnityNativeSDKTest: GetSession");
		Lootsie_Sequences_InitSequence.GetSession();
	}
	
	public void onClick_PostUserSessionGuest()
	{
		Debug.Log("LootsieUnityNativeSDKTest: PostUserSessionGuest");
		Lootsie_Sequences_InitSequence.PostUserSessionGuest();
	}
	
	public void onClick_GetApp()
	{
		Debug.Log("LootsieUnityNativeSDKTest: GetApp");
		Lootsie_Sequences_InitSequence.GetApp();
	}
	
	public void onClick_GetUserAchievements()
	{
		Debug.Log("LootsieUnityNativeSDKTest: GetUserAchievements");
		Lootsie_Sequences_InitSequence.GetUserAchievements();
	}
	public void onClick_GetUserReward()
	{
		Debug.Log("LootsieUnityNativeSDKTest: GetUserReward");
		Lootsie_Sequences_InitSequence.GetUserReward();
	}
	public void onClick_GetLocation()
	{
		Debug.Log("LootsieUnityNativeSDKTest: GetLocation");
		Lootsie_Sequences_InitSequence.GetLocation();
	}
	public void onClick_GetUserAccount()
	{
		Debug.Log("LootsieUnityNativeSDKTest: GetUserAccount");
		Lootsie_Sequences_InitSequence.GetUserAccount();
	}
	public void onClick_PostUserAchievements()
	{
		Debug.Log("LootsieUnityNativeSDKTest: PostUserAchievements");
		Lootsie.PostUserAchievements();
	}
	public void onClick_ClearTokens()
	{
		Debug.Log("LootsieUnityNativeSDKTest: ClearTokens");
		// The ClearTokens button leads here, and no other handler in this class calls Reset.
		Lootsie.Reset();
	}
	public void onClick_GetSettings()
	{
		Debug.Log("LootsieUnityNativeSDKTest: GetSettings");
		Lootsie_Sequences_InitSequence.GetSettings();
	}
	public void onClick_PostUserSessionEmail()
	{
		Debug.Log("LootsieUnityNativeSDKTest: PostUserSessionEmail");
		Lootsie.PostUserSessionEmail();
	}
	public void onClick_ShowRewardsPage()
	{
		Debug.Log("LootsieUnityNativeSDKTest: ShowRewardsPage");
		Lootsie.ShowRewardsPage();
	}	
	public void onClick_ShowAchievementsPage()
	{
		Debug.Log("LootsieUnityNativeSDKTest: ShowAchievementsPage");
		Lootsie.ShowAchievementsPage();
	}
	public void onClick_GetCountryCode()
	{
		Debug.Log("LootsieUnityNativeSDKTest: GetCountryCpde");
		Lootsie_Sequences_InitSequence.GetCountryCode();
	}
	public void onClick_ClearLog()
	{
		// Update copies this empty string on the next frame, which blanks textUI.
		Lootsie.messageLog = string.Empty;
	}	
}

/*
 * Configures the Obvador client with its server address, game name, package name, sender id and
 * interval, and exposes it as a singleton. BaseUrl picks the editor or mobile protocol and host
 * depending on Application.isEditor. A non-empty override field replaces the selected host.
 */
using ValdaRix.Singletons;
using UnityEngine;

public class ParseObvador : ValdaRix.Obvador<ParseObvadorUser, ParseObvadorGameDataModel, ParseObvadorUserData>
{
	public string EditorUrlOverride;
	public string MobileUrlOverride;


	/// <summary>
	/// Popup attributes limit inspector choices to the listed protocols and host constants.
	/// </summary>
	[PopupAttribute(new object[] { "http", "https" })]
	[Header("Editor")]
	public string EditorProtocol = "http";
	
	[PopupAttribute(new object[] { TARGET_URL_DEV, TARGET_URL_TEST, TARGET_URL_PROD })]
	public string EditorUrl = TARGET_URL_DEV;

	[Header("Mobile")]
	[PopupAttribute(new object[] { "http", "https" })]
	public string MobileProtocol = "https";
	
	[PopupAttribute(new object[] { TARGET_URL_DEV, TARGET_URL_TEST, TARGET_URL_PROD })]
	public string MobileUrl = TARGET_URL_TEST;

	protected const string TARGET_URL_DEV = "localhost:3007";
	protected const string TARGET_URL_TEST = "game-server-test.example";
	protected const string TARGET_URL_PROD = "game-server.example";

	public override string BaseUrl
    {
        get
        {
			return Application.isEditor
				? string.Format("{0}://{1}/", EditorProtocol, string.IsNullOrEmpty(EditorUrlOverride) ? EditorUrl : EditorUrlOverride)
				: string.Format("{0}://{1}/", MobileProtocol, string.IsNullOrEmpty(MobileUrlOverride) ? MobileUrl : MobileUrlOverride);
        }
    }
    
    public override string GameName
    {
        get
        {
            return "obvador";
        }
    }

    protected override string PackageName
    {
		get
		{
			return "com.prirovel.obvador";
		}
    }

    protected override string AppGcmSenderId
    {
        get
        {
            return "1234567";
        }
    }
    
    protected override float ParseObvadorInterval
    {
        get
        {
            return 7f;
        }
    }
    
    public static ParseObvador Instance
    {
        get
        {
            // Resolved through UnitySingleton on each read of this property.
            return UnitySingleton.GetSynchronousCodeGeneratedInstance<ParseObvador>();
        }
    }
}

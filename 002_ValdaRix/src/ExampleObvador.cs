/*
 * Example Obvador subclass that gives the generic base its connection settings and game identity.
 * It picks its server address from inspector fields, depending on whether it runs in the Unity
 * editor. It adds two helpers: one sets the logged-in user's item by number from the game data,
 * and one posts an item to a custom endpoint and logs the parsed result.
 */
using ValdaRix;
using System;
using System.Linq;
using UnityEngine;

public class ExampleObvador : Obvador<ExampleObvadorUser, ExampleGameDataModel, ExampleObvadorUserData>
{
    protected const string TARGET_URL_DEV = "localhost:3007";
    protected const string TARGET_URL_TEST = "game-test.example";
    protected const string TARGET_URL_PROD = "game.example";
    /// <summary>
    /// When non-empty, replaces EditorUrl in BaseUrl; MobileUrlOverride does the same for
    /// MobileUrl.
    /// </summary>
    public string EditorUrlOverride;
    public string MobileUrlOverride;
    
    #region Inspector Exposed
    #region Editor
    [Header("Editor")]
    [Popup(new object[] { "http", "https" })]
    public string EditorProtocol = "http";
    [Popup(new object[] { TARGET_URL_DEV, TARGET_URL_TEST, TARGET_URL_PROD })]
    public string EditorUrl = TARGET_URL_DEV;
    #endregion

    #region Mobile
    [Header("Mobile")]
    [Popup(new object[] { "http", "https" })]
    public string MobileProtocol = "https";
    [Popup(new object[] { TARGET_URL_DEV, TARGET_URL_TEST, TARGET_URL_PROD })]
    public string MobileUrl = TARGET_URL_TEST;
    #endregion
    #endregion

    public override string BaseUrl {
      get {
        return Application.isEditor
          ? String.Format("{0}://{1}/", EditorProtocol, !String.IsNullOrEmpty(EditorUrlOverride) ? EditorUrlOverride : EditorUrl)
          : String.Format("{0}://{1}/", MobileProtocol, !String.IsNullOrEmpty(MobileUrlOverride) ? MobileUrlOverride : MobileUrl);
      }
    }
    public override string GameName { get { return "Example"; } }
    protected override string PackageName { get { return "com.prirovel.fireliner"; } }
    protected override string AppGcmSenderId
    {
      get
      {
        return "1234567";
      }
    }

    protected override float ParseObvadorInterval { get { return 7f; } }
    
    protected string URL_EXAMPLE(string param) { return String.Format("/example/{0}/doStuff", param); }

    public static ExampleObvador Instance { get { return GetSynchronousCodeGeneratedInstance<ExampleObvador>(); } }

    public ExampleModel[] ExampleGameItems { get { return GameData.ExampleGameItems; } }
    /// <summary>
    /// Null when the item array is empty.
    /// </summary>
    public ExampleModel DefaultGameItem { get { return ExampleGameItems.FirstOrDefault(); } }

    public void ExampleObvadorFunction(int itemNumber)
    {
      // FirstOrDefault yields null when no item has that number, which clears the user's item.
      LoggedInUser.UserData.ExampleUserItem = ExampleGameItems.FirstOrDefault(i => i.ExampleItemInt == itemNumber);
    }

    public void ExampleNotObvadorPostAction(ExampleModel exampleData)
    {
      HTTP.Request.Post(URL_EXAMPLE("SomeParam"), exampleData, Token, LogPrefix).Send((requestResponse) =>
      {
        try
        {
          // Only a success response is logged; a false isSuccess is dropped silently, and any
          // thrown exception is logged instead.
          ExampleRequestResponseModel response = HTTP.Request.ParseRequestResponse<ExampleRequestResponseModel>(requestResponse, null, null, false);
          if (response.isSuccess)
          {
            Debug.Log("Result: " + response.ExampleResultModel);
          }
        }
        catch (Exception e)
        {
          Debug.LogException(e);
        }
      });
    }
}

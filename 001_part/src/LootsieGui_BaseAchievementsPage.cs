using UnityEngine;
using System.Collections.Generic;

public class LootsieGui_BaseAchievementsPage : MonoBehaviour
{
  /// <summary>
  /// Static, so every achievements page instance and subclass shares these lists; a set on one page
  /// is seen by all.
  /// </summary>
  public static List<LootsieDataManager.Achievement> appAchievements = new List<LootsieDataManager.Achievement>();
  public static List<LootsieDataManager.Achievement> userAchievements = new List<LootsieDataManager.Achievement>();

  protected static long appAchievableLP = 0;

  protected static long appLPEarned = 0;

  protected static int debugLevel = 0;

  protected static string appTitle = "App Title";

  // Use this for initialization
  private void Start()
  {
  }

  // Update is called once per frame
  private void Update()
  {
  }

  /// <summary>
  /// Only requests the user's achievements; results are expected to come back later through
  /// setUserAchievements rather than from this call.
  /// </summary>
  public virtual void ShowAchievementsPage()
  {
    // Logging is off unless debugLevel is raised above zero; it is static and shared by every
    // page.
    if (debugLevel > 0)
      Debug.Log("LootsieGui_AchievementsPage: ShowAchievementsPage: ");

    Lootsie_Sequences_InitSequence.GetUserAchievements();
  }

  public virtual void HideAchievementsPage()
  {
    if (debugLevel > 0)
      Debug.Log("LootsieGui_AchievementsPage: HideAchievementsPage: ");
  }

  /// <summary>
  ///   Sets the list of app achievements used by the achievements page.
  /// </summary>
  /// <param name="inputAppAchievements">Input app achievements.</param>
  public virtual void setAppAchievements(List<LootsieDataManager.Achievement> inputAppAchievements)
  {
    // Stores the caller's list reference, not a copy, so later changes the caller makes to that
    // list show on the page. A null argument is stored as is.
    appAchievements = inputAppAchievements;
  }

  /// <summary>
  ///   Sets the list of user achievements used by the achievements page.
  /// </summary>
  /// <param name="inputUserAchievements">Input user achievements.</param>
  public virtual void setUserAchievements(List<LootsieDataManager.Achievement> inputUserAchievements)
  {
    userAchievements = inputUserAchievements;
  }

  /// <summary>
  ///   Sets the achievable points of the app used by the achievements page.
  /// </summary>
  /// <param name="inputLP">Input points.</param>
  public virtual void setAppAchievableLP(long inputLP)
  {
    appAchievableLP = inputLP;
  }

  /// <summary>
  ///   Sets the points earned in the app used by the achievements page.
  /// </summary>
  /// <param name="inputLP">Input points.</param>
  public virtual void setAppLPEarned(long inputLP)
  {
    appLPEarned = inputLP;
  }

  /// <summary>
  ///   Sets the title displayed by the achievements page.
  /// </summary>
  /// <param name="inputTitle">Input title.</param>
  public virtual void setAppTitle(string inputTitle)
  {
    // A null title is stored unchanged; the default "App Title" is used only until the first set.
    appTitle = inputTitle;
  }
}

/*
 * Stores popup text and background colors in static fields that every instance and subclass
 * shares, so the last setter call wins; startPopup and both setters write a debug log only when
 * debugLevel is above zero.
 */
using UnityEngine;

public class LootsieGui_BaseInGameHook : MonoBehaviour
{
  protected static int debugLevel = 0;

  protected static LootsieDataManager.Achievement popupAchievement = null;
  protected static Color textColor = Color.black;
  protected static Color backgroundColor = Color.white;

  // Use this for initialization
  public virtual void Start()
  {
  }

  // Update is called once per frame
  public virtual void Update()
  {
  }

  /// <summary>
  /// Uses nothing from ach here; apart from the optional log, the call has no effect.
  /// </summary>
  public virtual void startPopup(LootsieDataManager.Achievement ach)
  {
    if (debugLevel > 0)
      Debug.Log("LootsieGui_InGameHook: startPopup: ");
  }

  public virtual void setBackgroundColor(Color inputBgColor)
  {
    if (debugLevel > 0)
      Debug.Log("LootsieGui_InGameHook: setBackgroundColor: " + inputBgColor.ToString());

    backgroundColor = inputBgColor;
  }

  public virtual void setTextColor(Color inputTextColor)
  {
    if (debugLevel > 0)
      Debug.Log("LootsieGui_InGameHook: setTextColor: " + inputTextColor.ToString());

    textColor = inputTextColor;
  }
}

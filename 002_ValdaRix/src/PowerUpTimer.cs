/*
 * Shows or hides a power-up time bar sprite and forwards Activate, DeActivate and UsePowerUp
 * commands to the view's PowerUpViewModel.
 */
using UnityEngine;

public class PowerUpTimer : ViewComponent
{
    public SpriteRenderer TimeBar;

    /// <summary>
    /// Reads false when TimeBar is unassigned, and setting it then does nothing. Checks activeSelf,
    /// so a hidden parent still reads true.
    /// </summary>
    public bool IsEnabled
    {
        get
        {
            return TimeBar && TimeBar.gameObject && TimeBar.gameObject.activeSelf;
        }
        set
        {
            if (TimeBar && TimeBar.gameObject)
            {
                TimeBar.gameObject.SetActive(value);
            }
        }
    }

    public virtual PowerUpViewModel PowerUp
    {
        get { return (PowerUpViewModel)View.ViewModelObject; }
    }

    public virtual void ExecuteActivate(TargeterViewModel targeter)
    {
        View.ExecuteCommand<TargeterViewModel>(PowerUp.Activate, targeter);
    }

    public virtual void ExecuteDeActivate()
    {
        View.ExecuteCommand(PowerUp.DeActivate);
    }

    public virtual void ExecuteUsePowerUp(float arg)
    {
        View.ExecuteCommand<float>(PowerUp.UsePowerUp, arg);
    }
}

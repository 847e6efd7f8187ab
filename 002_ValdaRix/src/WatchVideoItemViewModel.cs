/// <summary>
/// The shop's watch-a-video entry; its view runs the ad and pays the video bonus.
/// </summary>
public class WatchVideoItemViewModel : PurchasableItemViewModel
{
    public WatchVideoItemViewModel(WatchVideoItemControllerBase controller, bool initialize = true) : base(controller, initialize)
    {
    }
}

// The scene table's share buttons: the game-over and unlocked-items screens' share panel holds one share view per provider, each button sharing the scene's message.
using UnityEngine;

public static partial class Scenes
{
    private const string ShareMessage = "I'm playing FireLiner!";

    private static void ShareButtons(RectTransform share)
    {
        foreach (var provider in new[] { SocialProvider.Facebook, SocialProvider.Twitter, SocialProvider.Google })
        {
            var view = Add<BaseShareViewViewBase>(provider + "Share", share, v => v._Provider = provider);
            Button("Button", view.transform, () => view.ExecuteShare(ShareMessage));
        }
    }
}

// Stand-in for the video-ad service: it shows nothing and reports the ad as watched at once.
using System;

public static class VideoAd
{
    public static void Show(Action onWatched)
    {
        onWatched();
    }
}

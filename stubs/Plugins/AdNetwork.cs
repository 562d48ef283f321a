// Stand-in for the ad network that FuseAd talks to. No ad is fetched: preloading a zone caches an
// ad at once, and a shown ad plays to its end at once and is used up.
using System;
using System.Collections.Generic;

public static class AdNetwork
{
    private static readonly HashSet<string> cachedZones = new HashSet<string>();

    public static bool IsReady = true;

    /// <summary>
    /// How often the more-games page was opened.
    /// </summary>
    public static int MoreGamesShown { get; private set; }

    public static bool IsCached(string zone)
    {
        return cachedZones.Contains(zone);
    }

    public static void Preload(string zone)
    {
        if (IsReady) cachedZones.Add(zone);
    }

    /// <summary>
    /// Plays the zone's cached ad; onFinished hears whether it was watched to its end.
    /// </summary>
    public static void Show(string zone, Action<bool> onFinished)
    {
        onFinished(cachedZones.Remove(zone));
    }

    public static void ShowMoreGames()
    {
        MoreGamesShown++;
    }
}

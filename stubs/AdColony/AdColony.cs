// Stand-in for the AdColony video ad SDK (not the SDK): a configured zone always has a video, and
// showing one prints a line on standard output.
using System;
using System.Collections.Generic;

public static class AdColony
{
    private static readonly HashSet<string> zones = new HashSet<string>();

    public static void Configure(string appVersion, string appId, params string[] zoneIds)
    {
        zones.UnionWith(zoneIds);
    }

    public static bool IsVideoAvailable(string zoneId)
    {
        return zones.Contains(zoneId);
    }

    public static void ShowVideoAd(string zoneId)
    {
        Console.WriteLine("Video ad shown (zone " + zoneId + ")");
    }
}

// Stand-ins for the interstitial-ad SDK and the Facebook share plug-in: they print what they
// were asked to show or post. No ad, no network.
using System;

public static class HZInterstitialAd {
    public static void show(string tag) { Console.WriteLine("[ad] interstitial " + tag); }
}

public class FacebookSNS {
    static readonly FacebookSNS instance = new FacebookSNS();
    public static FacebookSNS Instance() { return instance; }

    public void PostStoryWithFeedDialog(string to, string name, string caption, string description, string link, string picture, string source) {
        Console.WriteLine("[facebook] post: " + name + " | " + caption + " | " + description + " | " + link);
    }
}

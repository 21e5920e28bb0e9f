// Stand-in for the Vungle ads plug-in (an ad service, not rebuilt): no ad is ever available, and
// playing one does nothing.
public static class Vungle
{
    public static bool isAdvertAvailable()
    {
        return false;
    }

    public static void playAd()
    {
    }
}

// Stand-in for the GameAnalytics SDK: a plain stand-in for an analytics service that is not rebuilt; only the enum the game names.
namespace GameAnalyticsSDK
{
    public enum GAProgressionStatus
    {
        Start,
        Complete,
        Fail
    }
}

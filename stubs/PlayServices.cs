// Stand-in for the Google Play services binding types that src/Com names
// (Com.Google.Android.Gms.Common.Api, Com.Google.Android.Gms.Games.Stats): empty, nothing calls them.
namespace Com.Google.Android.Gms.Common.Api
{
    public class Status
    {
    }

    public class PendingResult<R>
    {
    }

    public class GoogleApiClient
    {
    }
}

namespace Com.Google.Android.Gms.Games.Stats
{
    public class Stats_LoadPlayerStatsResultObject
    {
    }
}

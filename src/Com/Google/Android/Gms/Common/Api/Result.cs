namespace Com.Google.Android.Gms.Common.Api
{
    /// <summary>
    /// <para>Represents the final result of invoking an API method.</para>
    /// </summary>
    public interface Result
    {
        /// <summary>
        /// Status of the finished API call.
        /// </summary>
        Status getStatus();
    }
}

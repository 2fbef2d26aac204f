namespace Com.Google.Android.Gms.Common.Api
{
    /// <summary>
    /// <para>Receives the result of an API call once it is ready.</para>
    /// </summary>
    public interface ResultCallback<R> where R : Result
    {
        /// <summary>
        /// Called once with the result when it is ready.
        /// </summary>
        void onResult(R arg_Result_1);
    }
}

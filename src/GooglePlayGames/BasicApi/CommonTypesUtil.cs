namespace GooglePlayGames.BasicApi
{
    /// <summary>
    /// Utility class for various common types.
    /// </summary>
    public class CommonTypesUtil
    {
        /// <summary>
        /// True only for positive status values; zero and negative ones count as failure.
        /// </summary>
        public static bool StatusIsSuccess(ResponseStatus status)
        {
            return status > 0;
        }
    }
}

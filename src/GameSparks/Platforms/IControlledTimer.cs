namespace GameSparks.Platforms
{
    /// <summary>
    /// Adds an Update driven by the caller with a tick count.
    /// </summary>
    public interface IControlledTimer : IGameSparksTimer
    {
        /// <summary>
        /// Update the timer
        /// </summary>
        void Update(long ticks);
    }
}

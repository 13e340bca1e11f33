namespace NetLimiter.Service
{
  /// <summary>
  /// Defines a sorting direction for a collection of statistics.
  /// </summary>
  public enum StatsOrderByDirection
  {
    /// <summary>
    /// The descending order.
    /// </summary>
    Descending,
    /// <summary>
    /// The ascending order.
    /// </summary>
    Ascending,
  }
}

namespace NetLimiter.Service
{
  /// <summary>
  /// Defines a method used for sorting a collection of statistics.
  /// </summary>
  public enum StatsOrderByMethod
  {
    /// <summary>
    /// Sorts the statistics by statistics created datetimes.
    /// </summary>
    Time,
    /// <summary>
    /// Sorts the statistics by the total applicative data in size.
    /// </summary>
    DataIn,
    /// <summary>
    /// Sorts the statistics by the total applicative data out size.
    /// </summary>
    DataOut,
    /// <summary>
    /// Sorts the statistics by the total applicative data overhead in size.
    /// </summary>
    DataOHIn,
    /// <summary>
    /// Sorts the statistics by the total applicative data overhead out size.
    /// </summary>
    DataOHOut,
    /// <summary>
    /// Sorts the statistics by an associated application pathnames.
    /// </summary>
    AppPath,
    /// <summary>
    /// Sorts the statistics by associated user names.
    /// </summary>
    UserName,
    /// <summary>
    /// Sorts the statistics by target ip addresses ports.
    /// </summary>
    Port,
    /// <summary>
    /// Sorts the statistics by target ip addresses.
    /// </summary>
    Ip,
  }
}

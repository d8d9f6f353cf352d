/*
 * Plain mutable struct with session and user counts and an average session duration.
 */
using System;

namespace CYVIVEX.Kernel
{
  public struct SessionStats
  {
    public int TotalSessions;
    public int TotalUsers;
    public int MaxParallelSessions;
    public TimeSpan AverageSessionDuration;
  }
}

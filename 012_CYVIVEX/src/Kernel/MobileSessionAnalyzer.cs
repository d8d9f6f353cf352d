/*
 * Computes statistics on mobile sessions for one day. The static Analyze queries sessions whose
 * login falls before the end of the day and whose license expiry falls after its start. It then
 * builds an analyzer that keeps only sessions whose expiry isn't before their login. The instance
 * Analyze reports the session count, the number of distinct login IDs, the mean duration and the
 * peak number of sessions open at once, all taken from that filtered list, which nothing changes
 * after construction.
 */
using System;
using System.Collections.Generic;

namespace CYVIVEX.Kernel
{
    /// <summary>
    /// ermittelt Session-Statistiken aus einer Liste an Sessions
    /// </summary>
    public class MobileSessionAnalyzer
    {
        private CYVIVEXClassList<CYVIVEXMobileSession> m_sessions;


        /// <summary>
        /// erstellt eine Instanz der MobileSessionAnalyzer-Klasse
        /// </summary>
        /// <param name="sessions"></param>
        public MobileSessionAnalyzer(CYVIVEXClassList<CYVIVEXMobileSession> sessions)
        {
            // The caller's list isn't kept: sessions are copied into a new list, so later
            // additions or removals in the caller's list don't affect the statistics.
            if (sessions == null)
            {
                throw new ArgumentNullException("sessions");
            }
            m_sessions = new CYVIVEXClassList<CYVIVEXMobileSession>();

            // load only valid sessions...
            foreach (CYVIVEXMobileSession session in sessions)
            {
                if (SessionIsValid(session))
                {
                    m_sessions.Add(session);
                }
            }
        }


        /// <summary>
        /// Filterung der anzuzeigenden Sessions im verwendeten Timespan....
        /// </summary>
        /// <param name="session"></param>
        /// <returns></returns>
        private bool SessionIsValid(CYVIVEXMobileSession session)
        {
            if (session != null)
            {
                // A comparison on a nullable timestamp is false when the value is null, so
                // sessions lacking either timestamp are dropped here; the later HasValue checks
                // therefore hold for every stored session.
                if (session.LoginTimeStamp > DateTime.MinValue && session.LicenseExpireTimeStamp > DateTime.MinValue)
                {
                    // and real loginsessions
                    if (session.LicenseExpireTimeStamp >= session.LoginTimeStamp)
                    {
                        return true;
                    }
                }
            }
            return false;
        }


        #region statistics...
        /// <summary>
        /// returns all available stats for mobile sessions...
        /// </summary>
        /// <param name="environment">environment to read data from</param>
        /// <param name="day">specific day to analyze</param>
        /// <returns>statistics</returns>
        public static SessionStats Analyze(CYVIVEXEnvironment environment, DateTime day)
        {
            if (environment == null)
            {
                throw new ArgumentNullException("environment");
            }
            
            // The two criteria select sessions overlapping the day: login before the next midnight
            // and license expiry after this midnight. Both bounds are derived from day.Date, so
            // the time part of day is ignored.
            Query sQry = Query.CreateTemporaryInstance(environment, CYVIVEXMobileSession.SystemMetaClass(environment));
            sQry.AddSearchCriterion<DateTime>("LOGINTS", -1, day.Date.AddDays(1), QuerySearchItemOperator.LowerThan, true);
            sQry.AddSearchCriterion<DateTime>("LICENSE_EXPIRE_TS", -1, day.Date, QuerySearchItemOperator.GreaterThan, true);

            CYVIVEXClassList<CYVIVEXMobileSession> sessions = new CYVIVEXClassList<CYVIVEXMobileSession>();
            // Query results of other types are skipped.
            foreach (BaseClass entry in sQry.Evaluate())
            {
                CYVIVEXMobileSession s = entry as CYVIVEXMobileSession;
                if (s != null)
                {
                    sessions.Add(s);
                }
            }

            MobileSessionAnalyzer analyzer = new MobileSessionAnalyzer(sessions);
            return analyzer.Analyze(day);
        }

        #region public analysis
        /// <summary>
        /// TotalSessions counts sessions overlapping the day, while AverageSessionDuration uses
        /// their full durations, not only the part inside the day.
        /// </summary>
        public SessionStats Analyze(DateTime day)
        {
            SessionStats result = new SessionStats();
            result.TotalSessions = m_sessions.Count;
            result.TotalUsers = CountUsers();
            result.AverageSessionDuration = DetermineAverageSessionDuration();
            result.MaxParallelSessions = EvaluateParallelSessions(day);
            return result;
        }
        #endregion

        #region count users
        /// <summary>
        /// Counts distinct non-empty LoginID values using the default ordinal, case-sensitive
        /// string comparison; for example, "a", "a", "", "A" gives 2.
        /// </summary>
        protected int CountUsers()
        {
            HashSet<string> logins = new HashSet<string>();
            foreach (CYVIVEXMobileSession s in m_sessions)
            {
                // add login to hashset if a) login id is set to something and b) login is not yet added...
                if (!String.IsNullOrEmpty(s.LoginID) && !logins.Contains(s.LoginID))
                {
                    logins.Add(s.LoginID);
                }
            }
            return logins.Count;
        }
        #endregion

        #region average session duration analysis...
        /// <summary>
        /// Averages durations in minutes as doubles and converts the result back to a TimeSpan.
        /// With no sessions it returns zero instead of dividing by zero. Example: sessions of 30
        /// and 90 minutes give 60 minutes.
        /// </summary>
        protected TimeSpan DetermineAverageSessionDuration()
        {
            double result = 0;
            double count = 0;
            foreach (CYVIVEXMobileSession session in m_sessions)
            {
                if (session.LicenseExpireTimeStamp.HasValue && session.LoginTimeStamp.HasValue)
                {
                    count += 1;
                    result += session.LicenseExpireTimeStamp.Value.Subtract(session.LoginTimeStamp.Value).TotalMinutes;
                }
            }
            if (count > 0)
            {
                return TimeSpan.FromMinutes(result / count);
            }
            return TimeSpan.FromMinutes(0);
        }
        #endregion

        #region parallel sessions...
        /// <summary>
        /// ermittelt die max. geleichzeitigen sessions im gegebenen zeitraum
        /// LOGINTIMESTAMP >= day.Min
        /// LICENSE_EXPIRE_TS <= day.Max
        /// </summary>
        /// <param name="day"></param>
        /// <returns></returns>
        protected int EvaluateParallelSessions(DateTime day)
        {
            int result = 0;

            DateTime start = day.Date;
            DateTime end = day.Date.AddDays(1);

            // need extra list because we return to the window s begin...
            List<DateTime> datesToCheck = new List<DateTime> { start, end };

            // collect all data in that window...
            foreach (CYVIVEXMobileSession session in m_sessions)
            {
                // if login in session window, remember timestamp...
                if (session.LoginTimeStamp.HasValue)
                {
                    // Logins before the window start are represented by start itself, which is
                    // already in the list.
                    if (session.LoginTimeStamp.Value >= start)
                    {
                        if (!datesToCheck.Contains(session.LoginTimeStamp.Value))
                        {
                            datesToCheck.Add(session.LoginTimeStamp.Value);
                        }
                    }
                }

                if (session.LicenseExpireTimeStamp.HasValue)
                {
                    // Expiries after the window end are left out; end is already a candidate.
                    if (session.LicenseExpireTimeStamp.Value <= end)
                    {
                        if (!datesToCheck.Contains(session.LicenseExpireTimeStamp.Value))
                        {
                            datesToCheck.Add(session.LicenseExpireTimeStamp.Value);
                        }
                    }
                }
            }

            // The result stays 0 when no session is open at any candidate point.
            foreach (DateTime checkTime in datesToCheck)
            {
                int count = CountSessions(checkTime);
                if (count > result)
                {
                    result = count;
                }
            }

            return result;
        }

        /// <summary>
        /// ermittelt wieviele Sessions an einem bestimmten timepunkt geöffnet sind
        /// </summary>
        /// <param name="dt"></param>
        /// <returns></returns>
        protected int CountSessions(DateTime dt)
        {
            int result = 0;
            foreach (CYVIVEXMobileSession session in m_sessions)
            {
                if (session.LoginTimeStamp.HasValue && session.LicenseExpireTimeStamp.HasValue)
                {
                    if (session.LoginTimeStamp.Value <= dt && session.LicenseExpireTimeStamp.Value >= dt)
                    {
                        result += 1;
                    }
                }
            }
            return result;
        }
        #endregion
        #endregion
    }
}

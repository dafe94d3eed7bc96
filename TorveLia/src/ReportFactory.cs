// Per-session registry of the report documents pages create, closed when their session or the application ends.
using System.Collections.Generic;
using System.Web.UI;
using CrystalDecisions.CrystalReports.Engine;

namespace TorveLia
{
    /// <summary>
    /// All state is static and shared by every request, so each access to the map goes through
    /// _lock.
    /// </summary>
    public static class ReportFactory
    {
        /// <summary>
        /// Maps a session ID to the reports created under it; a session's list grows with each call
        /// until the session is removed.
        /// </summary>
        private static readonly Dictionary<string, List<ReportDocument>> _reports = new Dictionary<string, List<ReportDocument>>();
        private static readonly object _lock = new object();

        public static T CreateReportForCrystalReportViewer<T>(Page page) where T : ReportDocument, new()
        {
            // The report is built outside the lock; only the lookup and add are locked, and the
            // first report of a session creates its list.
            T report = new T();
            string sessionId = page.Session.SessionID;
            lock (_lock)
            {
                List<ReportDocument> reports;
                if (!_reports.TryGetValue(sessionId, out reports))
                {
                    reports = new List<ReportDocument>();
                    _reports[sessionId] = reports;
                }
                reports.Add(report);
            }
            return report;
        }

        public static void RemoveReportsForSession(string sessionId)
        {
            List<ReportDocument> reports;
            lock (_lock)
            {
                // An unknown or already removed session returns without effect. The entry is taken
                // out under the lock but closed after it, so closing reports doesn't hold up other
                // sessions.
                if (!_reports.TryGetValue(sessionId, out reports))
                    return;
                _reports.Remove(sessionId);
            }
            CloseAll(reports);
        }

        public static void RemoveAllReports()
        {
            List<ReportDocument> reports = new List<ReportDocument>();
            lock (_lock)
            {
                foreach (List<ReportDocument> sessionReports in _reports.Values)
                    reports.AddRange(sessionReports);
                _reports.Clear();
            }
            CloseAll(reports);
        }

        private static void CloseAll(List<ReportDocument> reports)
        {
            foreach (ReportDocument report in reports)
            {
                report.Close();
                report.Dispose();
            }
        }
    }
}

// Stand-in for the maker's ioClasses library (not to be had from a registry): flood protection.
// Counts the requests of one client address per action within the last DURATION minutes.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Web;

namespace ioClasses
{
    public static class pvActionValidator
    {
        public enum ActionTypeEnum { Transmit, SmsSubmit, ConnectionWithoutPassphrase }

        /// <summary>Requests one address may make per action within DURATION minutes.</summary>
        private const int RequestsLimit = 10;

        /// <summary>Comma-separated addresses that always pass.</summary>
        public static string IpWhiteList = "";

        /// <summary>Length of the counting period in minutes.</summary>
        public static int DURATION = 1;

        private static readonly Dictionary<string, Queue<DateTime>> requests = new Dictionary<string, Queue<DateTime>>();

        public static bool IsValid(ActionTypeEnum action)
        {
            // The client address as the site logs it: the first X-Forwarded-For entry, else REMOTE_ADDR.
            var variables = HttpContext.Current.Request.ServerVariables;
            string forwardedFor = variables["HTTP_X_FORWARDED_FOR"];
            string address = (string.IsNullOrEmpty(forwardedFor) ? variables["REMOTE_ADDR"] : forwardedFor.Split(',')[0]).Trim();

            if ((IpWhiteList ?? "").Split(',').Any(ip => ip.Trim() == address))
            {
                return true;
            }

            DateTime now = DateTime.UtcNow;
            lock (requests)
            {
                Queue<DateTime> times;
                if (!requests.TryGetValue(action + "|" + address, out times))
                {
                    times = new Queue<DateTime>();
                    requests[action + "|" + address] = times;
                }
                while (times.Count > 0 && times.Peek() < now.AddMinutes(-DURATION))
                {
                    times.Dequeue();
                }
                times.Enqueue(now);
                return times.Count <= RequestsLimit;
            }
        }
    }
}

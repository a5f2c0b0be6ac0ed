/*
 * Configures logging and URL routing when the application starts, and appends usage statistics as
 * one JSON line per call to a file named after the current day. Requests to Classic/Sms and
 * Rest/Sms go to MVC controllers, help goes to a page, and every other URL falls to the not-found
 * page. logStat can be called from concurrent requests, so all appends share one static lock.
 */
using System;
using System.IO;
using System.Web;
using System.Web.Hosting;
using System.Web.Mvc;
using System.Web.Routing;
using Newtonsoft.Json;

namespace ws.velbeto.com
{
    public class Global : HttpApplication
    {
        /// <summary>
        ///     Folder of the usage statistics files.
        /// </summary>
        public static string statLogPath = HostingEnvironment.MapPath("~/App_Data/stats");

        private static readonly object statLock = new object();

        protected void Application_Start(object sender, EventArgs e)
        {
            log4net.Config.XmlConfigurator.Configure();

            RouteTable.Routes.MapRoute("Classic", "Classic/Sms", new { controller = "Classic", action = "Sms" });
            RouteTable.Routes.MapRoute("Rest", "Rest/Sms", new { controller = "Rest", action = "Sms" });
            RouteTable.Routes.MapPageRoute("help", "help", "~/helppage.aspx");
            // Routes are tried in the order they were added, so this catch-all must stay last or
            // it would answer for the routes above it.
            RouteTable.Routes.MapPageRoute("notfound", "{*url}", "~/notfound.aspx");
        }

        /// <summary>
        ///     Appends one line (a JSON object) to the day's statistics file.
        /// </summary>
        public static void logStat(string channel, string account, string recipient, int state, string transactionId, string text)
        {
            string line = JsonConvert.SerializeObject(new { date = DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss"), channel, account, recipient, state, transactionId, text });
            lock (statLock)
            {
                File.AppendAllText(Path.Combine(statLogPath, "stat_" + DateTime.Now.ToString("yyyyMMdd") + ".log"), line + Environment.NewLine);
            }
        }
    }
}

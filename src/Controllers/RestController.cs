using System;
using System.Web.Mvc;
using Newtonsoft.Json;
using log4net;
using System.Linq;
using ioClasses;

namespace ws.velbeto.com.Controllers
{
    /// <summary>
    /// JSON variant: the body is bound to jsonSendMessage by the framework, so ModelState already
    /// holds validation results when the action runs.
    /// </summary>
    public class RestController : Controller
    {
        // Registrar logs
        static readonly ILog log = LogManager.GetLogger(typeof(RestController));

        /// <summary>
        /// Para poder controlar la depuración en el controlador
        /// </summary>
        private static bool isDebug = Properties.Settings.Default.Debug;
        /// <summary>
        /// Originador por defecto
        /// </summary>
        private static String SmsDefaultOriginator = Properties.Settings.Default.SmsDefaultOriginator.ToString();
        /// <summary>
        /// Parámetro por defecto para el coste del envío si no es especificable en el JSON
        /// </summary>
        private static String defaultChargeTo = Properties.Settings.Default.DefaultChargeTo;

        [HttpPost]
        public ActionResult Sms(jsonSendMessage sendObject)
        {
            // Comprobar la clave del servidor que envía la petición

            String appID = Request.ServerVariables["HTTP_X_APIKEY"];
            String authorization = Request.Headers["Authorization"];

            // Log message
            ControllerHelpers.LogAccess();

            // No explicit ValidateModel call here; validation relies on model binding alone.
            if (ModelState.IsValid)
            {
                // Body de la respuesta
                String textResult;
                // Codigo HTTP de la respuesta
                int theHttpResponse;
                // Llamada al procesado del mensaje (la respuesta va en 'textResult')
                // 'format=true'
                if (ControllerHelpers.ProcessMessage(sendObject, appID, authorization, SmsDefaultOriginator, defaultChargeTo, true, out textResult, out theHttpResponse))
                { log.Info("Message processed ok: " + textResult); }
                else
                { log.Error("Error processing message: " + textResult); }

                Response.StatusCode = theHttpResponse;
                return Content(textResult, "application/json");
            }
            else
            {
                var allErrors = ModelState.Select(w => w.Value.Errors).Where(x => x.Count > 0);
                // Unlike the classic actions, invalid input is reported with HTTP 400 and no "-4"
                // prefix.
                Response.StatusCode = 400;

                // Null values are left out of the serialized error list.
                return Content(JsonConvert.SerializeObject(allErrors, new JsonSerializerSettings { NullValueHandling = NullValueHandling.Ignore}), "application/json");
            }
        }
    }
}

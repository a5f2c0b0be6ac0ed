using ioClasses;
using log4net;
using Newtonsoft.Json;
using System;
using System.Linq;
using System.Web.Mvc;

namespace ws.velbeto.com.Controllers
{
    /// <summary>
    /// Controller class de Http Classic (no JSON, el servidor tambien responde con un texto en lugar de un JSON)
    /// No se valida el campo de caducidad
    /// </summary>
    public class ClassicController : Controller
    {
        private static readonly ILog log = LogManager.GetLogger(typeof(ClassicController));

        private static bool isDebug = Properties.Settings.Default.Debug;
        private static String SmsDefaultOriginator = Properties.Settings.Default.SmsDefaultOriginator.ToString();
        private static String defaultChargeTo = Properties.Settings.Default.DefaultChargeTo;

        [HttpGet]
        public ActionResult Sms(String parameters)
        {
            // Comprobar la clave del servidor que envía la petición

            String appID = Request.ServerVariables["HTTP_X_APIKEY"];
            String authorization = Request.Headers["Authorization"];

            // Log message
            ControllerHelpers.LogAccess();

            jsonSendMessage sendObject = null;

            // Fewer than five query fields leaves sendObject null, so the request is never mapped
            // and goes on to validation with no model.
            if (Request.QueryString != null && Request.QueryString.Count > 4)
            {
                sendObject = ControllerHelpers.MapFieldsToObject(Request.QueryString);
            }

            try
            {
                // Validation results land in ModelState; if the call throws (no model), its
                // error is added there too.
                this.ValidateModel(sendObject);
            }
            catch (Exception ex)
            {
                // En caso de que no se pueda validar el modelo, el error va a ModelState
                ModelState.AddModelError("", ex.Message);
            }

            // Only a request that passed validation reaches the back-end service.
            if (ModelState.IsValid)
            {
                // Body de la respuesta
                String textResult;
                // Codigo HTTP de la respuesta
                int theHttpResponse;
                // Llamada al procesado del mensaje (la respuesta va en 'textResult')
                if (ControllerHelpers.ProcessMessage(sendObject, appID, authorization, SmsDefaultOriginator, defaultChargeTo, false, out textResult, out theHttpResponse))
                { log.Info("Message processed ok: " + textResult); }
                else
                { log.Error("Error processing message: " + textResult); }

                // The status code comes from the processing step, so success and back-end failures
                // can both end up with whatever code it chose.
                Response.StatusCode = theHttpResponse;
                return Content(textResult, "application/json");
            }
            else
            {
                // Keeps only entries that have errors, so the response lists just the failing
                // fields.
                var allErrors = ModelState.Select(w => w.Value.Errors).Where(x => x.Count > 0);
                // Classic callers get 200 even for invalid input; they read the outcome from the
                // "-4" code at the start of the body, not from the HTTP status.
                Response.StatusCode = 200;

                // Body is the result code, a space, then the JSON list of errors, matching the
                // classic code-and-text reply.
                return Content("-4 " + JsonConvert.SerializeObject(allErrors, new JsonSerializerSettings { NullValueHandling = NullValueHandling.Ignore }), "application/json");
            }
        }

        [HttpPost]
        public ActionResult Sms()
        {
            // Comprobar la clave del servidor que envía la petición

            String appID = Request.ServerVariables["HTTP_X_APIKEY"];
            String authorization = Request.Headers["Authorization"];

            // Log message
            ControllerHelpers.LogAccess();

            jsonSendMessage sendObject = null;
            // Same five-field minimum as the GET action, here counted over the posted form fields.
            if (Request.Form != null && Request.Form.Count > 4)
            {
                sendObject = ControllerHelpers.MapFieldsToObject(Request.Form);
            }

            try
            {
                this.ValidateModel(sendObject);
            }
            catch (Exception ex)
            {
                // En caso de que no se pueda validar el modelo, el error va a ModelState
                ModelState.AddModelError("", ex.Message);
            }

            if (ModelState.IsValid)
            {
                // Body de la respuesta
                String textResult;
                // Codigo HTTP de la respuesta
                int theHttpResponse;
                // Llamada al procesado del mensaje (la respuesta va en 'textResult')
                if (ControllerHelpers.ProcessMessage(sendObject, appID, authorization, SmsDefaultOriginator, defaultChargeTo, false, out textResult, out theHttpResponse))
                { log.Info("Message processed ok: " + textResult); }
                else
                { log.Error("Error processing message: " + textResult); }

                // As in the GET action, the status code is the one chosen by the processing step.
                Response.StatusCode = theHttpResponse;
                return Content(textResult, "application/json");
            }
            else
            {
                var allErrors = ModelState.Select(w => w.Value.Errors).Where(x => x.Count > 0);
                // Invalid input again returns 200 with a "-4" prefix, so both classic actions
                // answer callers in the same way.
                Response.StatusCode = 200;

                return Content("-4 " + JsonConvert.SerializeObject(allErrors, new JsonSerializerSettings { NullValueHandling = NullValueHandling.Ignore }), "application/json");
            }
        }

    }
}

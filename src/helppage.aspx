<%@ Page Language="C#" AutoEventWireup="true" Inherits="ws.velbeto.com.help" %>
<!DOCTYPE html>
<html>
<head>
    <title>SMS gateway: service information</title>
</head>
<body>
    <h1>Service information</h1>

    <h2>send.aspx</h2>
    <p>GET or POST. Fields: ac (account), pw (password), to (destination number), ms (text); optional: or (originator),
       op (options), nt (delivery detail), nm (delivery report address), ct (command type), fl (flash, 1), cm (test connection),
       fu (unicode), mm (max parts), sf (filter), ri (replace id), pr (request a delivery report, 1).</p>
    <p>Answers a result code: 0 sent, -1 service error, -2 login, -3 text, -5 destination.</p>

    <h2>UmgWebservice.asmx (SOAP)</h2>
    <p>CheckWebserviceState, TestWebserviceEcho, EncryptText, CheckRouting, CheckLogin, SendSms, SendSmsEnhanced.
       The service description is at <a href="UmgWebservice.asmx">UmgWebservice.asmx</a>.</p>

    <h2>/Classic/Sms</h2>
    <p>GET or POST with at least five fields: ac, pw, to, ms, or (originator), mt (message type 0-2), mm (max parts),
       vi (validity in minutes), ri (replace id), re (delivery report mask); or an X-APIKEY or Basic Authorization header.</p>
    <p>Answers as plain text: 0 sent, -1 followed by the error, -2 login, -4 followed by the invalid fields.</p>

    <h2>/Rest/Sms</h2>
    <p>POST a JSON body: recipient, msg, and optional msgType, unicode, smsreply, smsreplypool, account, password, smsorig,
       maxMsgParts, replaceId, dlrMask, validity. Authenticate with an X-APIKEY header, Basic Authorization, or account and password.</p>
    <p>Answers JSON: 200 with statusMessage "SENT OK" and the transactionId, 400 for invalid input, 402 when unauthorized.</p>

    <h2>checkbackend.aspx</h2>
    <p>Checks the configuration: "1:true:configuration ok", else status 402 with the reason.</p>

    <h2>dumpresult.aspx</h2>
    <p>The last lines of the log file, newest first.</p>
</body>
</html>

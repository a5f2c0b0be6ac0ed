<%@ WebService Language="C#" Class="ws.velbeto.com.UmgService" %>

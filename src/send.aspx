<%@ Page Language="C#" AutoEventWireup="true" Inherits="ws.velbeto.com.send" %>

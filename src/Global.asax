<%@ Application Inherits="SignalRChat.Global" Language="C#" %>

<%@ WebHandler Language="C#" Class="SignalRChat.FuncHandler" %>

<%@ WebService Language="C#" Class="chatserver.CLService" %>

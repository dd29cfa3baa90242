<%@ WebService Language="C#" Class="chatserver.CSService" %>

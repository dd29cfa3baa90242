<%@ WebService Language="C#" Class="chatserver.CHService" %>

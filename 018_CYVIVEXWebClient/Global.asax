<%@ Application Codebehind="Global.asax.cs" Inherits="CYVIVEX.WebClient.MvcApplication" Language="C#" %>

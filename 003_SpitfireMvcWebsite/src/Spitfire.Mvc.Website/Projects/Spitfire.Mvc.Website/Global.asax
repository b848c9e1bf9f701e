<%@ Application Codebehind="Global.asax.cs" Inherits="Spitfire.Mvc.Website.MvcApplication" Language="C#" %>

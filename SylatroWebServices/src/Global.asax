<%@ Application Codebehind="Global.asax.cs" Inherits="SylatroWebServices.Global" Language="C#" %>

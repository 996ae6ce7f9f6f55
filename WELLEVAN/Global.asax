<%@ Application Codebehind="Global.asax.cs" Inherits="WELLEVAN.Global" Language="C#" %>

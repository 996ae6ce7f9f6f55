<%@ Control Language="C#" AutoEventWireup="true" CodeBehind="../../Blog/Plugins/TestPlugin/install.ascx.cs" Inherits="WELLEVAN.Blog.Plugins.TestPlugin.Install" %>

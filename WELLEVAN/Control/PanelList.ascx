<%@ Control Language="C#" AutoEventWireup="true" CodeBehind="PanelList.ascx.cs" Inherits="WELLEVAN.Control.PanelList" %>

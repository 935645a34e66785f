<%@ Page Language="C#" AutoEventWireup="true" CodeFile="~/src/Rss.aspx.cs" Inherits="Utility_Rss" %>

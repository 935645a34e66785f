<%@ Page Language="C#" AutoEventWireup="true" CodeFile="~/src/HtmlCreator.aspx.cs" Inherits="Utility_HtmlCreator" %>

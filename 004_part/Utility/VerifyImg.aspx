<%@ Page Language="C#" AutoEventWireup="true" Inherits="Utility_VerifyImg" %>

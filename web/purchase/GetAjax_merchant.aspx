<%@ Page Language="C#" AutoEventWireup="true" Inherits="Purchase.Purchase.GetAjax_merchant" %>

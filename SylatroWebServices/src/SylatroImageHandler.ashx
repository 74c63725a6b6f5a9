<%@ WebHandler Language="C#" CodeBehind="SylatroImageHandler.ashx.cs" Class="SylatroWebServices.SylatroImageHandler" %>

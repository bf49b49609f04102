<%@ Application Language="C#" Inherits="CaldeRia.WebApplication.Global" %>

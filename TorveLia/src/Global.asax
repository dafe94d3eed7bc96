<%@ Application Inherits="TorveLia.Global" Language="C#" %>

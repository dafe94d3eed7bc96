<%@ Page Language="C#" Inherits="TorveLia.wfDownloadFile" %>

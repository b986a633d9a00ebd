<%@ Application Inherits="devaplication.MvcApplication" Language="C#" %>

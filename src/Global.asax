<%@ Application Inherits="DralaTec.MvcApplication" Language="C#" %>

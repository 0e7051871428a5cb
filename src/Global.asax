<%@ Application Inherits="Kashio_FrontEnd.MvcApplication" Language="C#" %>

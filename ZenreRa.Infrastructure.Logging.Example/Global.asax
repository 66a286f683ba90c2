<%@ Application Language="C#" %>
<script runat="server">
    void Application_Error(object sender, EventArgs e)
    {
        ZenreRa.Infrastructure.Logging.Logger.SaveLog(Server.GetLastError());
    }
</script>

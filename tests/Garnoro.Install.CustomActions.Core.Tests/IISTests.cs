using System.Collections.Generic;
using System.Net;
using System.Net.Sockets;
using System.Threading.Tasks;
using Garnoro.Install.CustomActions.Core;
using Microsoft.Deployment.WindowsInstaller;
using Xunit;

public class IISTests
{
    static int FreePort()
    {
        TcpListener probe = new TcpListener(IPAddress.Loopback, 0);
        probe.Start();
        int port = ((IPEndPoint)probe.LocalEndpoint).Port;
        probe.Stop();
        return port;
    }

    [Fact]
    public void DetectIISVersion_SucceedsWhereIISIsNotInstalled()
    {
        // This machine has no IIS, hence no InetStp registry key.
        Assert.Equal(ActionResult.Success, IIS.DetectIISVersion(new Session()));
    }

    [Fact]
    public void TestPortInUse_BusyPortIsRefused_FreePortIsOk()
    {
        TcpListener busy = new TcpListener(IPAddress.Loopback, 0);
        busy.Start();
        int port = ((IPEndPoint)busy.LocalEndpoint).Port;
        Session session = new Session();
        session["GQ_IISPORT"] = port.ToString();
        session["gq_iisportok"] = "Yes";
        IIS.TestPortInUse(session);
        Assert.Equal("", session["gq_iisportok"]);
        Assert.Equal("ActionStart: TestPortInUse: Port " + port + " selected by the user is already in use", session.Messages[0]);

        busy.Stop();
        Assert.Equal(ActionResult.Success, IIS.TestPortInUse(session));
        Assert.Equal("Yes", session["gq_iisportok"]);
    }

    [Fact]
    public void TestConnection_ReachesTheWebServerNamedWithItsPort_AndReportsAnHttpError()
    {
        int port = FreePort();
        HttpListener listener = new HttpListener();
        listener.Prefixes.Add("http://127.0.0.1:" + port + "/");
        listener.Start();
        List<string> asked = new List<string>();
        Queue<int> statuses = new Queue<int>(new[] { 404, 200 });
        Task.Run(() =>
        {
            while (statuses.Count > 0)
            {
                HttpListenerContext context = listener.GetContext();
                asked.Add(context.Request.Url.AbsolutePath);
                context.Response.StatusCode = statuses.Dequeue();
                context.Response.Close();
            }
        });
        Session session = new Session();
        session["GQ_APPSERVER"] = "127.0.0.1:" + port;
        session["GQ_SERVERPORT"] = "8090";

        IIS.TestConnection(session);
        Assert.Equal("", session["GQ_SERVEROK"]);
        Assert.Contains("404", session["GQ_ServerError"]);
        Assert.Equal(ActionResult.Success, IIS.TestConnection(session));
        listener.Close();
        Assert.Equal("Yes", session["GQ_SERVEROK"]);
        Assert.Equal("", session["GQ_ServerError"]);
        Assert.Equal(new[] { "/LorbeLia/Default.aspx", "/LorbeLia/Default.aspx" }, asked);
        Assert.Equal("ActionStart: TestConnection: Successfully connected to the Q-Pulse server running on 127.0.0.1:" + port, session.Messages[1]);
    }
}

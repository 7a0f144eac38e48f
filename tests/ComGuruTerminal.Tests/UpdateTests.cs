using System.IO;
using System.Net;
using System.Net.Sockets;
using System.Text;
using Oblafen.Applications;
using Oblafen.Applications.SplashScreen;
using Oblafen.Msi;

namespace ComGuruTerminal.Tests;

/// <summary>
/// Update check of Oblafen.Msi against a deploy.json served by an HttpListener on 127.0.0.1;
/// deployment.ini (branch "beta") is written next to the test assembly, which is the deployed T.
/// </summary>
public sealed class UpdateTests : IDisposable
{
    private readonly HttpListener listener = new();
    private readonly List<string> requests = new();
    private readonly string root;
    /// <summary>
    /// Dispose deletes this file, so each test starts without a deployment.ini.
    /// </summary>
    private readonly string ini = Path.Combine(Path.GetDirectoryName(typeof(UpdateTests).Assembly.Location)!, "deployment.ini");
    private readonly Version current = typeof(UpdateTests).Assembly.GetName().Version!;
    private string servedVersion = "";

    public UpdateTests()
    {
        // Port 0 lets the OS pick a free port; the probe is stopped so HttpListener can bind that
        // same port.
        var probe = new TcpListener(IPAddress.Loopback, 0);
        probe.Start();
        root = $"http://127.0.0.1:{((IPEndPoint)probe.LocalEndpoint).Port}/";
        probe.Stop();
        listener.Prefixes.Add(root);
        listener.Start();
        _ = Task.Run(Serve);
    }

    private async Task Serve()
    {
        try
        {
            while (true)
            {
                var context = await listener.GetContextAsync();
                var path = context.Request.Url!.AbsolutePath;
                // Requests are recorded from the serve loop on another thread.
                lock (requests) requests.Add(path);
                if (path.EndsWith("/beta/deploy.json"))
                {
                    // The Url points back at this server, so fetching the installer shows up in
                    // requests.
                    var json = $"{{\"Branch\":\"beta\",\"Url\":\"{root}ComGuru/beta/ComGuru.msi\",\"Version\":\"{servedVersion}\"}}";
                    await context.Response.OutputStream.WriteAsync(Encoding.UTF8.GetBytes(json));
                }
                else
                {
                    // the installer is not served, so Update stops after asking for it
                    context.Response.StatusCode = 404;
                }
                context.Response.Close();
            }
        }
        catch (Exception) when (!listener.IsListening)
        {
        }
    }

    public void Dispose()
    {
        listener.Close();
        File.Delete(ini);
    }

    private MsiDeployment<UpdateTests> Deploy(string version)
    {
        servedVersion = version;
        File.WriteAllText(ini, "[Deployment]\nBranch=beta\n");
        return new MsiDeployment<UpdateTests>(root + "ComGuru");
    }

    [Fact]
    public async Task UpdateCheckFindsANewerDeployedVersionButNotTheSameOne()
    {
        servedVersion = new Version(current.Major + 1, 0).ToString();
        // Without deployment.ini no branch is known, and the check makes no request.
        Assert.False(await new MsiDeployment<UpdateTests>(root + "ComGuru").CheckForUpdate(default));
        Assert.Empty(requests);

        var deployment = Deploy(servedVersion);
        Assert.True(await deployment.CheckForUpdate(default));
        Assert.Equal(servedVersion, deployment.AvailableVersion!.Version);

        // A served version equal to the assembly's is not an update.
        Assert.False(await Deploy(current.ToString()).CheckForUpdate(default));
    }

    [Fact]
    public async Task CheckAndUpdateFetchesTheInstallerOnlyWhenTheUserAsksForIt()
    {
        var deployment = Deploy(new Version(current.Major + 1, 0).ToString());
        bool? offered = null;

        // Returning UpdateSkipped from the callback must keep the installer from being fetched.
        var result = await deployment.CheckAndUpdate(async check => { offered = await check; return SplashResult.UpdateSkipped; }, default);
        Assert.Equal(SplashResult.UpdateSkipped, result);
        Assert.True(offered);
        Assert.DoesNotContain("/ComGuru/beta/ComGuru.msi", requests);

        await deployment.CheckAndUpdate(check => Task.FromResult(SplashResult.UpdateRequested), default);
        Assert.Contains("/ComGuru/beta/ComGuru.msi", requests);
    }

    [Fact]
    public async Task UpdateWithoutAnEarlierCheckFetchesTheNewestInstaller()
    {
        await Deploy(new Version(current.Major + 1, 0).ToString()).Update(default);
        Assert.Contains("/ComGuru/beta/ComGuru.msi", requests);
    }

    [Fact]
    public async Task TheApplicationInfoReadsTheUpdateAddressFromDeploymentIniForTheUpdateCheck()
    {
        servedVersion = new Version(current.Major + 1, 0).ToString();
        // The Url in deployment.ini is where the application info takes the update address from.
        File.WriteAllText(ini, $"[Deployment]\nBranch=beta\nUrl={root}\n");
        var appInfo = new ComGuruAppInfo();

        Assert.Equal(root, appInfo.DeploymentUrl);
        Assert.True(await new MsiDeployment<UpdateTests>(appInfo.GetDeploymentBaseUrl()).CheckForUpdate(default));
    }
}

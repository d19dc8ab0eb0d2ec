/*
 * Runs an HTTP server on a loopback port inside the test process and points the game's version and
 * entry-point settings at it, so the game's update flow fetches its files from an in-memory map.
 * The constructor fills the map and starts a background thread that answers each request by its
 * URL path, with 404 for unknown paths. Tests call serve again midway to change what later
 * requests return. They drive the game through StartGame, Run and EngineHost, read the
 * Downloader's Info label, and check files written under Documents.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Threading;
using UnityEngine;
using Xunit;

/// <summary>
/// An update server on this machine: the data version, an entry point whose packages are the
/// bundled worlds and info plus a new level 004 in the second world.
/// </summary>
public class UpdateTests : GameTest
{
    private readonly HttpListener server = new HttpListener();
    /// <summary>
    /// Keyed by request path, such as "/004.pack"; serve replaces any earlier entry for the same
    /// path.
    /// </summary>
    private readonly Dictionary<string, byte[]> files = new Dictionary<string, byte[]>();
    private readonly string address;

    public UpdateTests()
    {
        // Port 0 makes the OS pick a free port; the probe is stopped once the number is read, so
        // HttpListener can bind it.
        TcpListener probe = new TcpListener(IPAddress.Loopback, 0);
        probe.Start();
        address = "http://127.0.0.1:" + ((IPEndPoint)probe.LocalEndpoint).Port;
        probe.Stop();
        string bundled = Path.Combine(Assets, "StreamingAssets");
        serve("/updateVersion", "2");
        // The entry point lists name;URL pairs, one per line, and each pack lists file URLs, one
        // per line.
        serve("/endpoint.ep", "worlds;" + address + "/worlds.pack\ninfo;" + address + "/info.pack\n004;" + address + "/004.pack\n");
        serve("/worlds.pack", address + "/worlds/worlds.worlds\n" + address + "/worlds/world_002.world\n" + address + "/worlds/dataVersion.upd\n");
        serve("/info.pack", address + "/info/error.info\n");
        serve("/004.pack", address + "/004/picture.png\n" + address + "/004/004.info\n");
        serve("/worlds/worlds.worlds", File.ReadAllText(Path.Combine(bundled, "worlds/worlds.worlds")));
        // A GameLevel 004 is appended before the closing tag of the bundled second world; the
        // download test later looks for it in the installed copy.
        serve("/worlds/world_002.world", File.ReadAllText(Path.Combine(bundled, "worlds/world_002.world"))
            .Replace("</ArrayOfGameLevel>", "<GameLevel><Id>004</Id><Name>Level 4</Name><ImageName>picture.png</ImageName></GameLevel></ArrayOfGameLevel>"));
        serve("/worlds/dataVersion.upd", "2");
        serve("/info/error.info", File.ReadAllText(Path.Combine(bundled, "info/error.info")));
        // Level 004's image and info are copies of level 001's; the PNG is read as bytes so no
        // text encoding touches it.
        files["/004/picture.png"] = File.ReadAllBytes(Path.Combine(bundled, "001/picture.png"));
        serve("/004/004.info", File.ReadAllText(Path.Combine(bundled, "001/001.info")));
        server.Prefixes.Add(address + "/");
        server.Start();
        new Thread(answer) { IsBackground = true }.Start();
        GameSettingsManager.GameDataVersion_RemotePath = address + "/updateVersion";
        GameSettingsManager.EntryPoint_RemotePath = address + "/endpoint.ep";
    }

    private void serve(string path, string text)
    {
        files[path] = Encoding.UTF8.GetBytes(text);
    }

    private void answer()
    {
        while (server.IsListening)
        {
            HttpListenerContext context;
            // Closing the server in Dispose makes GetContext throw, and the catch ends the thread.
            try { context = server.GetContext(); }
            catch (Exception) { return; }
            byte[] body;
            if (files.TryGetValue(context.Request.Url.AbsolutePath, out body))
                context.Response.OutputStream.Write(body, 0, body.Length);
            else
                context.Response.StatusCode = 404;
            // Close sends the response, whether a body or a 404, and ends the exchange.
            context.Response.Close();
        }
    }

    public override void Dispose()
    {
        // Stops the listener so the answer thread exits before the base cleanup runs.
        server.Close();
        base.Dispose();
    }

    private static string info()
    {
        // Text of the Info label under the Downloader object, which holds the update status
        // message.
        return GameObject.Find("Downloader").transform.FindChild("Info").GetComponent<UILabel>().text;
    }

    /// <summary>The Update button of the start's main menu, then its Update scene.</summary>
    [Fact]
    public void UpdateIsShownOnlyWhenTheServedVersionIsNewer()
    {
        StartGame();
        Assert.True(GameObject.Find("Update"));
        Assert.True(GameObject.Find("UpdateText"));
        Run("click Update");
        Assert.Equal("Update", Application.loadedLevelName);
        Assert.StartsWith("New levels available!", info());
        Assert.True(GameObject.Find("Download"));

        // From here the served version is 1, so the menu hides Update and the Update scene reports
        // the list as current.
        serve("/updateVersion", "1");

        EngineHost.LoadScene("MainMenu");
        EngineHost.Frame();
        Assert.False(GameObject.Find("Update"));
        EngineHost.LoadScene("Update");
        EngineHost.Frame();
        Assert.StartsWith("Your Puzzle list is updated! (v.1)", info());
        Assert.False(GameObject.Find("Download"));
    }

    /// <summary>A later update with a file the server lacks ends in error.</summary>
    [Fact]
    public void DownloadInstallsTheNewLevelAndBackReturnsToTheMenu()
    {
        StartGame();
        Run("click Update");

        Run("click Download");

        Assert.StartsWith("Download process successfully done!", info());
        AssertFile("packages/004/picture.png");
        AssertFile("packages/004/004.info");
        Assert.Contains("<Id>004</Id>", File.ReadAllText(Path.Combine(Documents, "packages/worlds/world_002.world")));
        Assert.Equal("2", File.ReadAllText(Path.Combine(Documents, "packages/worlds/dataVersion.upd")));

        Run("click Back");

        Assert.Equal("MainMenu", Application.loadedLevelName);
        Assert.False(GameObject.Find("Update"));

        // Version 3 with an entry point naming only 005, whose pack lists a path absent from the
        // map, so that request gets a 404.
        serve("/updateVersion", "3");
        serve("/endpoint.ep", "005;" + address + "/005.pack\n");
        serve("/005.pack", address + "/005/missing.png\n");
        EngineHost.LoadScene("Update");
        EngineHost.Frame();
        Run("click Download");

        Assert.StartsWith("Download process terminated with errore!", info());
    }
}

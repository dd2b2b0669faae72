/*
 * Runs search_server.py with python3 over a fresh folder on a free local port. It then sets that
 * server as the default proxy, so every WebRequest the program makes is answered from the folder's
 * files. Tests put files in with Add, compute the expected list tokens with Token, and kill the
 * process in Dispose.
 */
using System;
using System.Diagnostics;
using System.IO;
using System.Net;
using System.Net.Sockets;
using System.Security.Cryptography;
using System.Text;

/// <summary>
/// Starts stubs/search_server.py on a free port over a new folder, and points the program's web
/// requests at it as their proxy.
/// </summary>
sealed class SearchServer : IDisposable
{
    public readonly string Folder = Ui.NewFolder();
    readonly Process process;

    public SearchServer()
    {
        // Port 0 lets the system pick a free port. The listener is stopped at once so that python3
        // can bind the same port.
        TcpListener free = new TcpListener(IPAddress.Loopback, 0);
        free.Start();
        int port = ((IPEndPoint)free.LocalEndpoint).Port;
        free.Stop();
        string root = AppDomain.CurrentDomain.BaseDirectory;
        // Walks up from the test binary folder until it finds a directory that holds
        // stubs/search_server.py.
        while (!File.Exists(Path.Combine(root, "stubs", "search_server.py")))
        {
            root = Path.GetDirectoryName(root.TrimEnd('/'));
        }
        process = Process.Start(new ProcessStartInfo("python3", "\"" + Path.Combine(root, "stubs", "search_server.py") + "\" \"" + Folder + "\" " + port) { UseShellExecute = false });
        // Waits, with 10 passed as Ui.WaitFor's limit, until a TCP connection to the port
        // succeeds, which shows the server is listening.
        Ui.WaitFor(() =>
        {
            try
            {
                new TcpClient().Connect(IPAddress.Loopback, port);
                return true;
            }
            catch (SocketException)
            {
                return false;
            }
        }, 10);
        WebRequest.DefaultWebProxy = new WebProxy(new IPEndPoint(IPAddress.Loopback, port).ToString(), false);
    }

    public string Add(string name, string text)
    {
        File.WriteAllText(Path.Combine(Folder, name), text);
        return name;
    }

    /// <summary>The token that the result list shows for a file.</summary>
    public static string Token(string name)
    {
        // Lowercase hex MD5 of the UTF-8 name with the dashes removed, always 32 characters long.
        return BitConverter.ToString(MD5.Create().ComputeHash(Encoding.UTF8.GetBytes(name))).Replace("-", "").ToLower();
    }

    public void Dispose()
    {
        process.Kill();
    }
}

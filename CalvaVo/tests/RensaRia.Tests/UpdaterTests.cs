/*
 * Drives the built RensaRia updater end to end. Each test copies the updater's build output into a
 * fresh temporary app folder and serves the version text and the archive from an HttpListener on a
 * loopback port. It then starts the updater as a child process whose HOME and TMPDIR point into
 * the same temporary root. Tests fill Served before calling Run, then check Requests, the files
 * left on disk and the combined console output. Dispose closes the listener and deletes the whole
 * root, so no files carry over from one test to the next.
 */
using System.Diagnostics;
using System.IO.Compression;
using System.Net;
using System.Net.Sockets;
using System.Reflection;
using CalvaVo.Utils;
using Xunit;

namespace RensaRia.Tests
{
    /// <summary>
    /// Runs the built updater as a child process, from a copy of its build output, against a
    /// loopback web folder of the test's own that serves the version text and the archive.
    /// </summary>
    public sealed class UpdaterTests : IDisposable
    {
        /// <summary>
        /// Each test instance gets its own unique temporary root, and every other folder lives
        /// beneath it, so Dispose removes them all with one recursive delete.
        /// </summary>
        readonly string Root = Directory.CreateTempSubdirectory("rensaria-tests").FullName;
        readonly string AppDir, Home, Temp, Url;
        readonly HttpListener Web = new HttpListener();
        /// <summary>
        /// The table of request paths and bodies that Serve reads; a path that is not in it answers
        /// 404.
        /// </summary>
        readonly Dictionary<string, byte[]> Served = new Dictionary<string, byte[]>();
        /// <summary>
        /// Every path the updater asked for, in order. Serve adds to it under a lock because it
        /// runs on the listener's async continuations, not on the test thread.
        /// </summary>
        readonly List<string> Requests = new List<string>();

        public UpdaterTests()
        {
            // app holds the copied updater, home becomes the child's HOME and tmp its TMPDIR (see
            // Run).
            AppDir = Directory.CreateDirectory(Path.Combine(Root, "app")).FullName;
            Home = Directory.CreateDirectory(Path.Combine(Root, "home")).FullName;
            Temp = Directory.CreateDirectory(Path.Combine(Root, "tmp")).FullName;
            // On Windows this folder always exists; elsewhere GetFolderPath answers "" without it.
            Directory.CreateDirectory(Path.Combine(Home, ".local", "share"));
            // The assembly carries the updater's output folder as AssemblyMetadata under the key
            // RensaRiaBuild. Single throws if that key is missing or repeated, so the test fails
            // at construction. Only the top-level files of that folder are copied.
            var build = typeof(UpdaterTests).Assembly.GetCustomAttributes<AssemblyMetadataAttribute>().Single(a => a.Key == "RensaRiaBuild").Value;
            foreach (var file in Directory.GetFiles(build))
                File.Copy(file, Path.Combine(AppDir, Path.GetFileName(file)));

            // Binding to port 0 makes the system pick a free loopback port. The listener is
            // stopped right away so that HttpListener can claim the same port number for its
            // prefix.
            var port = new TcpListener(IPAddress.Loopback, 0);
            port.Start();
            Url = $"http://127.0.0.1:{((IPEndPoint)port.LocalEndpoint).Port}/";
            port.Stop();
            // The prefix must end with a slash, which is why Url is built with one.
            Web.Prefixes.Add(Url);
            Web.Start();
            // Serve runs unawaited for the life of the test, and its loop ends when Dispose closes
            // the listener.
            _ = Serve();
        }

        async Task Serve()
        {
            while (Web.IsListening)
            {
                HttpListenerContext ctx;
                // Closing the listener makes the pending GetContextAsync throw, and that is the
                // loop's exit path.
                try { ctx = await Web.GetContextAsync(); } catch (Exception) { return; }
                var path = ctx.Request.Url.AbsolutePath;
                lock (Requests) Requests.Add(path);
                // For a request to Url + "app/version.txt", AbsolutePath is "/app/version.txt",
                // which is the form of the keys the tests store in Served.
                if (Served.TryGetValue(path, out var body))
                    await ctx.Response.OutputStream.WriteAsync(body);
                else
                    ctx.Response.StatusCode = 404;
                // Close ends the response, so the updater's download completes instead of waiting
                // for more data.
                ctx.Response.Close();
            }
        }

        (int Exit, string Output) Run(params string[] args)
        {
            // The updater is started by file name from the copied folder, with .exe only on
            // Windows. UseShellExecute must be false for the output redirection to work.
            var start = new ProcessStartInfo(Path.Combine(AppDir, OperatingSystem.IsWindows() ? "RensaRia.exe" : "RensaRia"))
            {
                RedirectStandardOutput = true, RedirectStandardError = true, UseShellExecute = false,
            };
            foreach (var arg in args) start.ArgumentList.Add(arg);
            // Setting HOME and removing XDG_DATA_HOME makes the child's per-user data folder
            // resolve under Home/.local/share. The update test looks for the downloaded archive
            // there.
            start.Environment["HOME"] = Home;
            start.Environment["XDG_DATA_HOME"] = null;
            start.Environment["TMPDIR"] = Temp;
            // Points the updater's runtime lookup at the folder of the process running the tests.
            start.Environment["DOTNET_ROOT"] = Path.GetDirectoryName(Environment.ProcessPath);
            using var process = Process.Start(start);
            // Both streams are read concurrently before waiting. Reading one to its end first
            // could block if the child filled the other pipe's buffer.
            var output = process.StandardOutput.ReadToEndAsync();
            var error = process.StandardError.ReadToEndAsync();
            // A child still running after 60 seconds fails the test instead of hanging it; the
            // output is stdout followed by stderr.
            Assert.True(process.WaitForExit(60000));
            return (process.ExitCode, output.Result + error.Result);
        }

        [Fact]
        public void Check_PrintsTheLatestVersionOnlyWhenItDiffers()
        {
            // With -try the updater only compares versions. A server version of 1.2 against 1.0
            // prints !!!1.2 and downloads nothing, and an equal version prints no !!! marker at
            // all.
            Served["/app/version.txt"] = "1.2"u8.ToArray();
            var (exit, output) = Run("-version", "1.0", "-url", Url + "app/version.txt", "-appname", "Demo", "-try");
            Assert.Equal(0, exit);
            Assert.Contains("!!!1.2", output);
            Assert.DoesNotContain("Downloading", output);

            (exit, output) = Run("-version", "1.2", "-url", Url + "app/version.txt", "-appname", "Demo", "-try");
            Assert.Equal(0, exit);
            Assert.DoesNotContain("!!!", output);
            Assert.Contains("by LanleTo", output);
        }

        /// <summary>
        /// Builds a zip in memory with a top-level program and a nested data file, serves it under
        /// the .rar name requested for version 1.2, and returns its bytes for comparison.
        /// </summary>
        byte[] ServeDemo12()
        {
            var archive = new MemoryStream();
            // leaveOpen true keeps archive usable after the ZipArchive is disposed. That disposal
            // writes the zip's central directory, so ToArray must come after this block.
            using (var zip = new ZipArchive(archive, ZipArchiveMode.Create, true))
            {
                using (var w = new StreamWriter(zip.CreateEntry("Demo.exe").Open())) w.Write("new program");
                using (var w = new StreamWriter(zip.CreateEntry("data/readme.txt").Open())) w.Write("verze 1.2");
            }
            Served["/app/version.txt"] = "1.2"u8.ToArray();
            Served["/app/Demo_1.2.rar"] = archive.ToArray();
            return archive.ToArray();
        }

        [Fact]
        public void Update_DownloadsExtractsAndCopiesTheNewVersionIntoItsFolder()
        {
            var archive = ServeDemo12();

            var (_, output) = Run("-version", "1.0", "-url", Url + "app/version.txt", "-appname", "Demo");

            // The archive name comes from appname and the served version: Demo, then _1.2, then
            // .rar.
            Assert.Contains("/app/Demo_1.2.rar", Requests);
            // The download lands in the per-user data folder under Home. Extraction goes to
            // TMPDIR/LatestVersion and keeps the data subfolder.
            Assert.Equal(archive, File.ReadAllBytes(Path.Combine(Home, ".local", "share", "LanleTo", "Demo", "Demo_1.2.rar")));
            Assert.Equal("verze 1.2", File.ReadAllText(Path.Combine(Temp, "LatestVersion", "data", "readme.txt")));
            // Demo isn't running, so the files go into the updater's own folder.
            Assert.Equal("new program", File.ReadAllText(Path.Combine(AppDir, "Demo.exe")));
            Assert.Equal("verze 1.2", File.ReadAllText(Path.Combine(AppDir, "data", "readme.txt")));
            // Starting Demo.exe there is Windows' part.
            Assert.Contains("Copying new files. . . done", output);
            Assert.Contains("Starting new version. . . done", output);
        }

        [Fact]
        public void Update_StopsAStillRunningAppWithNoWindowAndUpdatesItsFolder()
        {
            ServeDemo12();
            // A program named Demo with no main window, which a close request can't reach.
            var running = Directory.CreateDirectory(Path.Combine(Root, "running")).FullName;
            // A renamed copy of sleep gives a process whose name matches appname. With the
            // argument 300 it keeps running for 300 seconds unless the updater ends it.
            File.Copy("/bin/sleep", Path.Combine(running, "Demo"));
            using var demo = Process.Start(Path.Combine(running, "Demo"), "300");
            try
            {
                var (_, output) = Run("-version", "1.0", "-url", Url + "app/version.txt", "-appname", "Demo");
                // The updater must have ended the process and copied the new files next to the
                // running executable rather than into AppDir.
                Assert.True(demo.HasExited);
                Assert.Equal("new program", File.ReadAllText(Path.Combine(running, "Demo.exe")));
                Assert.Contains("Copying new files. . . done", output);
            }
            finally
            {
                // Kills the process if an assertion failed before the updater stopped it, so it
                // does not outlive the test.
                if (!demo.HasExited) demo.Kill();
            }
        }

        [Fact]
        public void Update_StopsWhenAFileCannotBeReplaced()
        {
            ServeDemo12();
            // A folder stands where the new Demo.exe goes.
            Directory.CreateDirectory(Path.Combine(AppDir, "Demo.exe"));
            // Replacing Demo.exe fails here, so the run is expected to exit nonzero, name the
            // file, and stop before the copy finishes or the new version starts.
            var (exit, output) = Run("-version", "1.0", "-url", Url + "app/version.txt", "-appname", "Demo");
            Assert.NotEqual(0, exit);
            Assert.Contains("Demo.exe", output);
            Assert.DoesNotContain("Copying new files. . . done", output);
            Assert.DoesNotContain("Starting new version", output);
        }

        [Fact]
        public void MissingArguments_AreNamedAndNothingIsDone()
        {
            // Only url is given. Both missing names are reported, the exit code is still 0, and
            // Requests stays empty because no request reaches the server.
            var (exit, output) = Run("-url", Url + "app/version.txt");
            Assert.Equal(0, exit);
            Assert.Contains("Missing required argument: version", output);
            Assert.Contains("Missing required argument: appname", output);
            Assert.DoesNotContain("Missing required argument: url", output);
            Assert.Empty(Requests);
        }

        [Fact]
        public void Arguments_StoreFlagsWithOrWithoutAValue()
        {
            // The test expects a flag to take the next token unless that token is itself a flag.
            // So -force and the trailing -try get "", and stray, which comes before any flag, is
            // not stored.
            var args = new Arguments(new[] { "stray", "-version", "1.0", "-force", "-appname", "Demo", "-try" });
            Assert.Equal("1.0", args.GetValue("version"));
            Assert.Equal("", args.GetValue("force"));
            Assert.Equal("Demo", args.GetValue("appname"));
            Assert.Equal("", args.GetValue("try"));
            Assert.Null(args.GetValue("stray"));
            // The check passes when every name is present, even if its value is empty.
            Assert.True(args.CheckNeededArguments(new[] { "version", "try" }));
            Assert.False(args.CheckNeededArguments(new[] { "url" }));
        }

        public void Dispose()
        {
            // Closing the listener ends Serve, and the recursive delete then removes the copied
            // app and every file the updater wrote.
            Web.Close();
            Directory.Delete(Root, true);
        }
    }
}

using System;
using System.IO;
using System.Diagnostics;
using System.Threading;
using CalvaVo.Utils;


namespace RensaRia
{
	public class Updater
	{
		public string LatestVersion;

		public Updater()
		{
		}

		public string GetLatestVersion(String url)
		{
			LatestVersion = Network.DownloadStringFromUrl(url);
			return LatestVersion;
		}
		public bool IsNewer(String url, String version)
		{
			return GetLatestVersion(url) != version;
		}
		public void Update(string appname, String url)
		{
			var path = DownloadFile(appname, url);		// Download rar file from server and store it in local app data
			var extpath = Unzip(path);					// Unzip new version to temp folder
			var apppath = CloseApp(appname);            // Close application to replace files
			CopyFiles(extpath, apppath, appname);		// Copy files after app is closed
			StartNewVersion(apppath, appname);          // Start new version
		}

		private string DownloadFile(string appname, String url)
		{
			Console.Write("Downloading new version . . .");
			var latest_version = GetLatestVersion(url); //network readall()
			var last = url.LastIndexOf('/');
			if (last != -1)
			{
				url = url.Substring(0, last);
			}
			// include latest version in file name
			var filename = String.Format("{0}_{1}.rar", appname, latest_version);
			url = String.Format("{0}/{1}", url, filename);

			// get directory path for the file, create directory,
			var myAppPath = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData), "LanleTo", appname);
			Directory.CreateDirectory(myAppPath);
			// create path for the file
			var downloadPath = Path.Combine(myAppPath, filename);
			// Download the Web resource and save it into the app data folder.
			Network.DownloadFileFromUrl(url, downloadPath);
			Console.WriteLine(" done");
			return downloadPath;
		}

		private string Unzip(string path)
		{
			Console.Write("Extracting files . . .");
			// temp path
			var temp = Path.GetTempPath();
			// create directory in temp
			var extractfolder = Path.Combine(temp, "LatestVersion");
			// clear files left by an earlier update, so that only this version is copied
			if (Directory.Exists(extractfolder)) { Directory.Delete(extractfolder, true); }
			Directory.CreateDirectory(extractfolder);
			// extract
			Extractor.ExtractRarArchive(path, extractfolder);
			Console.WriteLine(" done");
			return extractfolder;
		}

		private string CloseApp(string appname)
		{
			Console.Write("Closing process . . .");
			// skip if not running
			var appProcess = ProcessExt.ByName(appname);
			if (appProcess == null) { return null; }

			var apppath = ProcessExt.GetPath(appProcess);

			// an app with no main window, or one still running ten seconds after the request, is stopped
			if (!appProcess.CloseMainWindow() || !appProcess.WaitForExit(10000)) { appProcess.Kill(); }
			Console.WriteLine(" done");
			return (new FileInfo(apppath)).Directory.FullName;
		}

		private void CopyFiles(string extpath, string apppath, string appname)
		{
			Console.Write("Copying new files. . .");
			// give time for app to close
			while (ProcessExt.ByName(appname) != null) { Thread.Sleep(100); };
			// path already existing means we are updating and need to use the path of the old file ( when launched (and closed) the parent considers update attempt as closed )
			if (string.IsNullOrEmpty(apppath))
			{
				// collect path of Current Process
				var meProcessPath = ProcessExt.GetPath(ProcessExt.GetMyProcess());
				// set apppath to this processes path
				apppath = (new FileInfo(meProcessPath)).Directory.FullName;
			}
			// copy
			FileOps.CopyFilesRecursively(extpath, apppath);
			Console.WriteLine(" done");
		}
		private void StartNewVersion(string apppath, string appname)
		{
			Console.Write("Starting new version. . .");
			if (string.IsNullOrEmpty(apppath))
			{
				// collect path of Current Process
				var meProcessPath = ProcessExt.GetPath(ProcessExt.GetMyProcess());
				// set apppath to this processes path
				apppath = (new FileInfo(meProcessPath)).Directory.FullName;
			}
			apppath = Path.Combine(apppath, appname);
			Console.WriteLine(" done");
			ProcessExt.StartProcess(apppath, true);
		}
	}
}

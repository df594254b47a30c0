using _3S.ElreVia.Utilities;
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Security.Principal;
using System.Xml;

namespace _3S.ElreVia.RepairMenuConfig
{
	/// <summary>
	/// Checks every *.opt.menu file it can find and drops top-level "Single" elements named
	/// CommandIconConfiguration, rewriting only the files that had one.
	/// </summary>
	class Program
	{
		static int Main(string[] args)
		{
			Console.WriteLine("RepairMenuConfig");
			Console.WriteLine("Copyright (c) 1994-2017 by Example Vendor Corp.");
			Console.WriteLine("All rights reserved.");
			Console.WriteLine();

			if (!IsAdministrator())
			{
				Console.WriteLine("Error:");
				Console.WriteLine("You must run this tool with administrative privileges.");
				return 1;
			}

			Int32 nTotalFiles = 0;
			Int32 nDamagedFiles = 0;
			Int32 nBrokenFiles = 0;

			// Enumerate and repair all files
			foreach (String stFile in EnumerateMenuOptFiles())
			{
				nTotalFiles++;
				Console.WriteLine();
				Console.WriteLine("Checking {0}...", stFile);

				try
				{
					XmlDocument xmlDoc = new XmlDocument();

					using (AuthFileStream stream = AuthFile.OpenRead(stFile))
					{
						xmlDoc.Load(stream);
					}

					// Remove misplaced section
					IEnumerable<XmlElement> misplacedSections =
						from el in xmlDoc.DocumentElement.OfType<XmlElement>()
						where el.Name == "Single"
						where el.GetAttribute("Name") == "CommandIconConfiguration"
						select el;

					// The query runs once for Any and again for ToList. Files without a match are
					// never written back.
					if (misplacedSections.Any())
					{
						// ToList takes a snapshot first, because the lazy query walks the child
						// nodes that RemoveChild changes.
						foreach (XmlElement el in misplacedSections.ToList())
						{
							el.ParentNode.RemoveChild(el);
						}

						using (AuthFileStream stream = AuthFile.OpenWrite(stFile))
						{
							xmlDoc.Save(stream);
						}

						nDamagedFiles++;

						Console.WriteLine("Repaired successfully.");
					}
					else
					{
						Console.WriteLine("OK, no reparation required.");
					}

				}
				catch (Exception e)
				{
					// A file that fails to load or save is counted here and the loop goes on to
					// the next file.
					nBrokenFiles++;

					Console.WriteLine("Error:");
					Console.WriteLine(e.Message);
				}
			}

			Console.WriteLine();
			Console.WriteLine("Analyzed {0} file(s)", nTotalFiles);
			Console.WriteLine("Repaired {0} file(s)", nDamagedFiles);
			Console.WriteLine("{0} error(s)", nBrokenFiles);
			// The exit code is 0 even when files failed. Only the missing administrator check
			// returns 1.
			return 0;
		}

		/// <summary>
		/// Any exception while reading the identity counts as not being an administrator.
		/// </summary>
		private static Boolean IsAdministrator()
		{
			try
			{
				WindowsIdentity identity = WindowsIdentity.GetCurrent();
				WindowsPrincipal principal = identity == null ? null : new WindowsPrincipal(identity);
				return principal != null && principal.IsInRole(WindowsBuiltInRole.Administrator);
			}
			catch
			{
				return false;
			}
		}

		private static IEnumerable<String> EnumerateMenuOptFiles()
		{
			// Enumerate all *.opt.menu files in the setting folder
			String stSettingsFolder = Path.Combine(Path.GetDirectoryName(Path.GetDirectoryName(Assembly.GetExecutingAssembly().Location)), "Settings");
			// The Settings folder sits beside the executable's folder, e.g. C:\A\Bin\tool.exe
			// gives C:\A\Settings.
			if (Directory.Exists(stSettingsFolder))
			{
				foreach (String stFile in Directory.GetFiles(stSettingsFolder, "*.opt.menu"))
				{
					yield return stFile;
				}
			}

			// Enumerate all *.opt.menu files for every user
			foreach (String stFile in
				from user in EnumerateUsers()
				select Path.Combine(GetApplicationDataFolder(user), "ELREVIA") into folder
				where Directory.Exists(folder)
				from file in Directory.GetFiles(folder, "*.opt.menu")
				select file)
			{
				yield return stFile;
			}
		}

		private static IEnumerable<String> EnumerateUsers()
		{
			// Retrieve all user names from the ApplicationData path

			// ApplicationData path of the current user
			String stAppData = Environment.GetFolderPath(Environment.SpecialFolder.ApplicationData).ToUpperInvariant();

			// Current user name
			String stUser = Environment.UserName.ToUpperInvariant();

			// Current path looks something like this: "C:\Users\USERNAME\AppData\Roaming"

			// Split the path somewhere in the middle of the user name
			Int32 nIndex = stAppData.IndexOf(stUser);
			// If the user name is not in the path, the folder layout cannot be guessed, so only
			// the current user is returned.
			if (nIndex < 0)
			{
				yield return stUser;
				yield break;
			}

			// Head is the base part of all ApplicationData paths (e.g. "C:\Users\")
			String stHead = stAppData.Substring(0, nIndex);

			// Tail is the characters after the user name (e.g. "\AppData\Roaming")
			String stTail = stAppData.Substring(nIndex + stUser.Length).TrimStart(Path.DirectorySeparatorChar, Path.AltDirectorySeparatorChar);

			if (!Directory.Exists(stHead))
			{
				// Directory not found => return current user name
				yield return stUser;
				yield break;
			}

			// Special case: In citrix environment: HEAD = "C:\Users", USER = "USERNAME", TAIL = "USERNAME.000\AppData\Roaming"
			// cut the leading part ("USERNAME.000\") from the tail, and also append this pattern to the head
			try
			{
				if (stTail.StartsWith(".")) // This special case must start with a dot!
				{
					// If there is no backslash, IndexOf gives -1 and Substring(0) keeps the whole
					// tail.
					Int32 nTailEnd = stTail.IndexOf('\\');
					stTail = stTail.Substring(nTailEnd + 1);
				}
			}
			catch { }

			// Every subfolder that holds the same tail path counts as a user, named after that
			// folder.
			foreach (String stSubFolder in Directory.GetDirectories(stHead))
			{
				String stUserName = Path.GetFileName(stSubFolder);

				if (Directory.Exists(Path.Combine(stSubFolder, stTail)))
				{
					yield return stUserName;
				}
			}
		}

		private static String GetApplicationDataFolder(String stUser)
		{
			// Retrieve application data folder of the current user
			String stCurrentUserFolder = Environment.GetFolderPath(Environment.SpecialFolder.ApplicationData);

			// Names from EnumerateUsers are upper case, so this case-sensitive test may miss the
			// current user. That user then takes the replace path, which gives the same folder in
			// upper case.
			if (stUser == null || stUser == Environment.UserName)
				return stCurrentUserFolder;

			// Replace user name
			return stCurrentUserFolder.ToUpperInvariant().Replace(("\\" + Environment.UserName + "\\").ToUpperInvariant(), ("\\" + stUser + "\\").ToUpperInvariant());
		}
	}
}

using System;
using System.Runtime.InteropServices;

namespace OblaVo.Utilities
{
	public static class FileUtilities
	{
		/// <summary>
		/// True for a network path such as \\server\share\file.doc.
		/// </summary>
		public static bool IsUNC(string path)
		{
			return !string.IsNullOrEmpty(path) && path.StartsWith(@"\\");
		}

		/// <summary>
		/// True for an absolute web address (http, https or ftp); file paths and addresses without
		/// a scheme, such as "www.example.com", are not.
		/// </summary>
		public static bool IsURLValid(string url)
		{
			Uri uri;
			return Uri.TryCreate(url, UriKind.Absolute, out uri)
				&& (uri.Scheme == Uri.UriSchemeHttp || uri.Scheme == Uri.UriSchemeHttps || uri.Scheme == Uri.UriSchemeFtp);
		}

		/// <summary>
		/// The UNC form of a path on a mapped network drive (Windows networking); any other path,
		/// and every path where Windows networking is absent, comes back unchanged.
		/// </summary>
		public static string GetUniversalName(string path)
		{
			if (string.IsNullOrEmpty(path) || IsUNC(path) || Environment.OSVersion.Platform != PlatformID.Win32NT)
				return path;

			int size = 1024;
			IntPtr buffer = Marshal.AllocHGlobal(size);
			try
			{
				if (WNetGetUniversalName(path, UniversalNameInfoLevel, buffer, ref size) != 0)
					return path;
				// The buffer starts with a UNIVERSAL_NAME_INFO, whose only field points at the name.
				return Marshal.PtrToStringUni(Marshal.ReadIntPtr(buffer));
			}
			catch (DllNotFoundException)
			{
				return path;
			}
			finally
			{
				Marshal.FreeHGlobal(buffer);
			}
		}

		private const int UniversalNameInfoLevel = 1;

		[DllImport("mpr.dll", CharSet = CharSet.Unicode)]
		private static extern int WNetGetUniversalName(string lpLocalPath, int dwInfoLevel, IntPtr lpBuffer, ref int lpBufferSize);
	}
}

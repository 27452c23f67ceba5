namespace OblaVo.Utilities
{
	/// <summary>
	/// Hierarchical descriptions are backslash-separated paths, e.g. "Site\Ward\Pharmacy".
	/// </summary>
	public static class PathUtilities
	{
		private const char Separator = '\\';

		/// <summary>
		/// The last segment: "Site\Ward\Pharmacy" gives "Pharmacy"; a path without separator comes
		/// back whole.
		/// </summary>
		public static string GetPathLeaf(string path)
		{
			if (string.IsNullOrEmpty(path))
				return path;
			return path.Substring(path.LastIndexOf(Separator) + 1);
		}

		/// <summary>
		/// The path of the parent: "Site\Ward\Pharmacy" gives "Site\Ward"; a top-level path gives "".
		/// </summary>
		public static string GetPathMinusLeaf(string path)
		{
			if (string.IsNullOrEmpty(path))
				return path;
			int separator = path.LastIndexOf(Separator);
			return separator < 0 ? string.Empty : path.Substring(0, separator);
		}
	}
}

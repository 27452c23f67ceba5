/*
 * Defines ReportType as a set of bit flags, and the read-only contract of a report item. The item
 * gives its title, type, module key and data context, one boolean per flag, and paper and layout
 * settings.
 */
using OblaVo.Bacchus.BusinessObjects.CommonTypes;
using System;

namespace OblaVo.Bacchus.BusinessObjects.Common
{
	/// <summary>
	/// Flags combine with |. For example, Details | Published is 2 + 64 = 66. Any covers the four
	/// report kinds, 1 + 2 + 4 + 8 = 15. All adds the four markers, 15 + 16 + 32 + 64 + 128 = 255.
	/// </summary>
	[Flags]
	public enum ReportType
	{
		None        = 0,
		Base        = 1,
		Details     = 2,
		List        = 4,
		Calendar    = 8,
		Default     = 16,
		FactorySet  = 32,
		Published   = 64,
		MustUseBase = 128,
		Any         = Base | Details | List | Calendar,
		All         = Any | Default | FactorySet | Published | MustUseBase
	}

	public interface IROReportItem
	{
		string                       Title           { get; }
		ReportType                   ReportType      { get; }
		ModuleKey                    ModuleKey       { get; }
		int                          DataContext     { get; }
		/// <summary>
		/// Each of these booleans is named after one ReportType flag.
		/// </summary>
		bool                         IsBaseReport    { get; }
		bool                         IsDetailsReport { get; }
		bool                         IsListReport    { get; }
		bool                         IsCalendarReport{ get; }
		bool                         IsDefaultReport { get; }
		bool                         IsFactorySetReport{ get; }
		bool                         IsPublishedReport{ get; }
		bool                         MustUseBase      { get;}
		/// <summary>
		/// Paper kind, size and unit are plain integers, and Landscape sets the orientation.
		/// </summary>
		int                          PaperKind         { get;}
		string                       PaperName         { get;}
		int                          PaperWidth        { get;}
		int                          PaperHeight       { get;}
		int                          ReportUnit        { get;}
		bool                         Landscape         { get;}
	}
}

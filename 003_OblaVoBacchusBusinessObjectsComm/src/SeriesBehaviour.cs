/*
 * Two behaviours with aliases: DateRange equals Standard and OccurAfterCompletion equals Legacy.
 */
namespace OblaVo.Bacchus.BusinessObjects.Common
{
	public enum SeriesBehaviour { Standard = 1, Legacy = 2, DateRange = Standard, OccurAfterCompletion = Legacy }
}

/*
 * Ranks people in a template job role matrix by how far they have got through their requirements.
 * CalculateRankingScores works on the MasterItemBase items already in List, so the list must be
 * loaded before calling it. It scores each person's group of items, then replaces every score with
 * a dense rank.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using OblaVo.Bacchus.BusinessObjects.Common;
using OblaVo.Bacchus.BusinessObjects.People.CompetencyMatrices.TemplateJobRoleMatrices.TemplateCompetencyRequirementMatrices;

namespace OblaVo.Bacchus.BusinessObjects.People.CompetencyMatrices.TemplateJobRoleMatrices
{
    [Serializable()]
    public abstract class MasterCollectionBase : MatrixCollectionBase
    {
        #region Methods

        /// <summary>
        /// The weights make the counts compare in the order completed, then expired, then
        /// incomplete, provided each person has the same number of items N. Incomplete counts 1,
        /// expired counts N+1 and completed counts N(N+1)+1. With 6 items over 2 people, N is 3 and
        /// the weights are 1, 4 and 13. Two completed plus one expired then scores 30, while three
        /// incomplete score 3. NotAssigned items add nothing.
        /// </summary>
        protected void CalculateRankingScores()
        {

            var allItems = this.List.OfType<MasterItemBase>();

            // Returning on an empty list also avoids dividing by a group count of zero.
            if (!allItems.Any())
                return;

            var groupedByPersonItems = allItems.GroupBy(p => p.PersonID);

            // Integer division; when people hold different item counts, this is the truncated
            // average.
            var totalRequirementsForPerson = allItems.Count() / groupedByPersonItems.Count();
            var incompleteMultiplier = totalRequirementsForPerson + 1;
            var expiredMultiplier = incompleteMultiplier * totalRequirementsForPerson + 1;

            foreach (var groupOfItems in groupedByPersonItems)
            {
                var completeCount = groupOfItems.Count(p => p.RequirementStatus == RequirementStatus.Completed);
                var expireCount = groupOfItems.Count(p => p.RequirementStatus == RequirementStatus.Expired);
                var incompleteCount = groupOfItems.Count(p => p.RequirementStatus == RequirementStatus.Incomplete);

                var score = incompleteCount +
                            (expireCount * incompleteMultiplier) +
                            (completeCount * expiredMultiplier);

                foreach (var item in groupOfItems)
                    item.RankScore = score;
            }


            //determine the rank of each group.
            var scoreRanked = allItems.Select(p => p.RankScore).Distinct();

            // Equal scores share a rank and the ranks have no gaps, so the highest score becomes
            // rank 1.
            Dictionary<int, int> ranked = new Dictionary<int, int>();
            var currentRank = 1;
            foreach (var item in scoreRanked.OrderByDescending(p => p))
            {
                ranked.Add(currentRank, item);
                currentRank++;
            }

            //apply rank to each Item.
            foreach (var item in allItems.ToList())
            {
                // The scores are distinct values here, so exactly one entry matches; afterwards
                // RankScore holds the rank, not the score.
                var rank = ranked.SingleOrDefault(p => p.Value == item.RankScore);
                item.RankScore = rank.Key;
            }
        }
        #endregion
    }
}

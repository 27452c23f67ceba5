/*
 * Turns a list of training event templates into contract objects that carry only the ID, title and
 * renewable flag. The foreach first copies the items into a typed list so that LINQ's Select can
 * be applied to them.
 */
using System.Collections.Generic;
using System.Linq;
using OblaVo.Bacchus.BusinessObjects.Common;
using OblaVo.Bacchus.BusinessObjects.TrainingCommon;

namespace IxteLin.Core.EntityTranslators
{
    public class TrainingEventTemplateTranslator
    {
        public static Contracts.Data.TrainingEventTemplate[] ObjectListToContractList(TrainingEventTemplatesList list)
        {
            var tempList = new List<TrainingEventTemplate>();
            foreach (TrainingEventTemplate template in list)
            {
                tempList.Add(template);
            }

            return tempList.Select(r => new Contracts.Data.TrainingEventTemplate
            {
                ID = r.ID,
                Title = r.Title,
                IsRenewable = r.IsRenewable
            }).ToArray<Contracts.Data.TrainingEventTemplate>();
        }
    }
}

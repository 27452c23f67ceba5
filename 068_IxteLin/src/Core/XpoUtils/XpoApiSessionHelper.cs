/*
 * Builds an XPO client session whose metadata dictionary holds the persistent classes of two
 * business-object assemblies.
 */
using System.Reflection;

using DevExpress.Xpo.Metadata;

using OblaVo.Bacchus.BusinessObjects.XPO.Common.Entities;

using OblaVo.Bacchus.BusinessObjects.XPO.Documents;
using OblaVo.Bacchus.Xpo.Common;
using Person = OblaVo.Bacchus.BusinessObjects.XPO.Common.Entities.Person;

namespace IxteLin.Core.XpoUtils
{
    public static class XpoApiSessionHelper
    {
        public static XpoClientSession CreateSession()
        {
            ReflectionDictionary metaDataDictionary = new ReflectionDictionary();
            // Both assemblies are scanned before the session is created, so their class metadata
            // is in place when XpoClientSession.CreateSession receives the dictionary.
            metaDataDictionary.CollectClassInfos(typeof(Person).Assembly);
            metaDataDictionary.CollectClassInfos(typeof(Document).Assembly);
            return XpoClientSession.CreateSession(metaDataDictionary);
        }
    }
}

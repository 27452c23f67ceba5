/*
 * Holds the two string event names used for associating with, and disassociating from, a template.
 */
using OblaVo.Bacchus.BusinessObjects.Security;
using OblaVo.Bacchus.BusinessObjects.CommonTypes;
using OblaVo.Bacchus.BusinessObjects;
using OblaVo.Bacchus.BusinessObjects.Common;
using OblaVo.Bacchus.BusinessObjects.Attributes;
using OblaVo.Bacchus.BusinessObjects.Core;

namespace OblaVo.Bacchus.BusinessObjects.Incidents
{
    public sealed class ChannelEventConstants
    {
        public const string AssociatedToTemplate = "AssociatedToTemplate";
        public const string DisassociatedFromTemplate = "DisassociatedFromTemplate";
    }
}

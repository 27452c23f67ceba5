/*
 * Numbers the document view states from 1, so no member has the default value 0.
 */
using System;
using DevExpress.Xpo;
using System.Data.SqlClient;
namespace IxteLin.Core.XpoUtils
{
    public enum DocumentViewType
    {
        Draft = 1,
        Active = 2,
        Inactive = 3,
        Obsolete = 4,
        ChangeRequest = 5,
        DraftApproved = 6
    };
}

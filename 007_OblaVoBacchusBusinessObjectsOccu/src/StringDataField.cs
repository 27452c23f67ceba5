/*
 * A string-typed data field whose Value hides the content of confidential fields and never stores
 * null.
 */
using System;
using Csla.Core;
using Csla.Validation;
using Csla;
using OblaVo.Bacchus.BusinessObjects.CommonTypes;
using OblaVo.Bacchus.DataAccess;
using OblaVo.Bacchus.BusinessObjects.Core;

namespace OblaVo.Bacchus.BusinessObjects.Occurrences
{
  [Serializable()]
  public class StringDataField : BaseDataField
  {

    public StringDataField()
      : base()
    {

      mDataType = "string";
      mValue = string.Empty;
    }

    public override object Value
    {
      get
      {
          // Confidential or null content reads back as string.Empty.
          if (mValue != null && !mIsConfidential)
          { return mValue.ToString(); }
          else
              return string.Empty;
      }
      set
      {
        // Writes are ignored while the field is confidential, null is stored as string.Empty, and
        // the notification fires only on a real change.
        if (!mIsConfidential && !mValue.Equals(value))
        {
          mValue = value ?? string.Empty;
          PropertyHasChanged("Value");
        }
      }
    }
  }

}

/*
 * Read-only process reference item that adds only a path view and a table alias to ReferenceItem.
 * Rows load through GetROProcess and the base Fetch, and editable processes convert through
 * NewROProcess.
 */
using System;
using CSLA;
using OblaVo.QueryBuilder;
using CSLA.Data;

namespace OblaVo.Bacchus.BusinessObjects.Common
{
	[Serializable()]
	public class ROProcess : ReferenceItem
	{
        #region Constructor

        private ROProcess()
            : base(true)
		{
		}

        private ROProcess(ROProcess fromItem)
            : base(fromItem)
        {
        }

        private ROProcess(Process fromItem)
            : base(fromItem)
        {
        }
        #endregion

        /// <summary>
        /// Exposes the base full name, so the path is whatever ReferenceItem stored in mFullName.
        /// </summary>
        public string CalculatedPath
        {
            get { return mFullName; }
        }

        #region CSLA

        internal static ROProcess GetROProcess(SafeDataReader reader, bool textBased)
        {
            ROProcess process = new ROProcess();
            process.Fetch(reader, textBased);
            return process;
        }

        internal static ROProcess NewROProcess(Process process)
        {
            return new ROProcess(process);
        }

        /// <summary>
        /// Returns the same alias that GetSelectProperties passes as the table name.
        /// </summary>
        protected override string DBAlias
        {
            get
            {
                return "Process";
            }
        }

        public static FieldCollection GetSelectProperties()
        {
            return GetSelectProperties("Process", true);
        }
        #endregion
    }
}

/*
 * Defines the Currency managed list item, which adds a one-character Symbol to the base list-item
 * fields. Symbol defaults to "#", and a blank value read from the database is replaced with "#".
 * The select list adds Currency.Symbol to the base fields, and Fetch reads it back by name or at
 * ordinal 6. Validation requires a non-blank symbol at most one character long after trimming, and
 * inserts and updates, but not deletes, send it as @Symbol.
 */
using System;
using System.Data;
using System.Collections;

using CSLA;
using CSLA.Data;
using GotDotNet.ApplicationBlocks.Data;



using OblaVo.Bacchus.BusinessObjects.CommonTypes;
using OblaVo.Bacchus.DataAccess;
using OblaVo.Bacchus.Security.Common;
using OblaVo.CSLAUtils;
using OblaVo.CSLAUtils.Session;
using OblaVo.QueryBuilder;
using OblaVo.Bacchus.BusinessObjects.Security;
using OblaVo.Bacchus.BusinessObjects.Attributes;


namespace OblaVo.Bacchus.BusinessObjects.Common
{
	[Serializable()]
	public class Currency : ManagedListItemBase
	{
		#region Constructors
		private Currency()
			: base(false)
		{
		}

		private Currency(int ID)
			: base(ID, false)
		{
		}
		#endregion
		#region Copy/CloneCopy
		/// <summary>
		/// Despite the method's name, this copies Symbol from dbObj into this object's field,
		/// bypassing the setter, so the change is not marked dirty.
		/// </summary>
		protected override void CopyValuesTo(BacchusBusinessBase dbObj)
		{
			base.CopyValuesTo(dbObj);
			Currency cur = dbObj as Currency;
			if (cur != null)
			{
				mSymbol = cur.Symbol;
			}
		}
		#endregion
		#region Properties

		/// <summary>
		/// Maximum trimmed length checked by CheckSimpleRules.
		/// </summary>
		private const int SymbolLength = 1;
		private string mSymbol = "#";
		#region Columns Definitons

		[VisibilityAttribute(VisibilityTargets.Customizable)]
		public string Symbol
		{
			get { return mSymbol; }
			set
			{
				if (value != mSymbol)
				{
					mSymbol = value;
					// Only a real change marks the object dirty and raises the notification, so
					// setting the same value twice has no effect.
					MarkDirtyNotify("Symbol", mSymbol, "");
				}
			}
		}
		#endregion
		#endregion
		#region Factory Methods

		public static Currency NewCurrency()
		{
			return new Currency(Session2.NewID);
		}

		public static Currency GetCurrency(int id)
		{
			return Session2.Instance().GetObject(new DefaultCriteria(id, typeof(Currency))) as Currency;
		}

		public static Currency GetCurrency(SafeDataReader reader)
		{
			Currency busObj = new Currency();
			busObj.Fetch(reader, false);
			return busObj;
		}

		public static FieldCollection GetSelectProperties()
		{
			FieldCollection fields = GetSelectProperties("Currency", false);
			// The symbol column is appended after the base fields, and the ordinal read in Fetch
			// depends on this order.
			fields.Add("Currency.Symbol");
			return fields;
		}

		#endregion
		#region Data Access - Load Default Properties Overrides
		protected override void Fetch(SafeDataReader reader, bool textBased)
		{
			base.Fetch(reader, textBased);

			if (textBased)
			{
				mSymbol = reader.GetString("Symbol");
			}
			else
			{
				// Ordinal 6 must be where Symbol sits in the select list built by
				// GetSelectProperties.
				mSymbol = reader.GetString(6);
			}

			// A blank or whitespace-only symbol is replaced with "#", so a loaded object passes
			// the "not specified" rule.
			if (mSymbol.Trim().Length == 0)
			{
				mSymbol = "#";
			}
		}
		#endregion
		#region Validation Rules
		protected override void CheckSimpleRules()
		{
			// The rules use trimmed length: " $ " passes both, while an empty string breaks
			// SymbolNotSpecified and "US" breaks SymbolLengthExceeded.
			BrokenRules.Assert("SymbolNotSpecified","You must specify a Symbol for the Currency",
				"Symbol", mSymbol.Trim().Length == 0);
			BrokenRules.Assert("SymbolLengthExceeded",
				string.Format(
				"The Symbol has exceeded the maximum length of {0}",
				SymbolLength.ToString()), "Symbol",
				mSymbol.Trim().Length > SymbolLength);

			base.CheckSimpleRules();
		}
		#endregion
		#region Data Access - Helper And Overridable methods

		protected override IDataParameter[] GetParametersCollection(BusinessBaseUpdateType updateType)
		{
			if (updateType == BusinessBaseUpdateType.Delete)
			{
				// A delete needs only the base parameters, so @Symbol is not added.
				return base.GetParametersCollection(updateType);
			}

			ArrayList colBuilder = new ArrayList(base.GetParametersCollection(updateType));

			// Every other update type appends the symbol to the base parameters.
			colBuilder.Add(ConnectionFactory.GetParameter("@Symbol", mSymbol, string.Empty, "Sql"));

			return (IDataParameter[])colBuilder.ToArray(typeof(IDataParameter));
		}

		#endregion

		protected override SecurableObjectType ObjectType
		{
			get { return SecurableObjectType.Currency; }
		}

		protected override ModuleKey Module
		{
			get { return ModuleKey.SystemSetup; }
		}
	}
}

/*
 * Read-only reference item for a currency that carries a symbol besides the base reference fields.
 * The symbol is taken from a Currency or ROCurrency at construction, from a reader row in Fetch,
 * or from another ROCurrency in either ApplyValues overload.
 */
using System;
using CSLA;
using CSLA.Data;
using QueryBuilder = OblaVo.QueryBuilder;

namespace OblaVo.Bacchus.BusinessObjects.Common
{
	[Serializable()]
	public class ROCurrency : ReferenceItem
	{
		private string mSymbol = string.Empty;

		protected ROCurrency()	: base(false)
		{
		}

		private ROCurrency(Currency currency) : base(currency)
		{
			this.mSymbol = currency.Symbol;
		}

		private ROCurrency(ROCurrency fromItem) : base(fromItem)
		{
			this.mSymbol = fromItem.Symbol;
		}

		public override void ApplyValues(IReferenceItem fromItem)
		{
			// Symbol is copied before the base apply runs, and is left unchanged when the source
			// is not an ROCurrency.
			if (fromItem is ROCurrency)
			{
				this.mSymbol = ((ROCurrency)fromItem).Symbol;
			}
			base.ApplyValues(fromItem);
		}

		public override void ApplyValues(BacchusReadOnlyBase roObject)
		{
			if (roObject is ROCurrency)
			{
				this.mSymbol = ((ROCurrency)roObject).Symbol;
			}
			base.ApplyValues(roObject);
		}

		public string Symbol
		{
			get
			{
				return mSymbol;
			}
		}

		#region Data Access

		internal static ROCurrency GetROCurrency(SafeDataReader reader, bool textBased)
		{
			ROCurrency func = new ROCurrency();
			func.Fetch(reader, textBased);
			return func;
		}

		internal static ROCurrency NewROCurrency(Currency currency)
		{
			return new ROCurrency(currency);
		}

		public new static QueryBuilder.FieldCollection GetSelectProperties()
		{
			QueryBuilder.FieldCollection fc = GetSelectProperties("Currency", false);
			fc.Add("Currency.Symbol");
			return fc;
		}

		protected override string DBAlias
		{
			get
			{
				return "Currency";
			}
		}

		protected override void Fetch(SafeDataReader reader, bool textBased)
		{
			base.Fetch(reader, textBased);
			if (textBased)
			{
				this.mSymbol = reader.GetString("Symbol");
			}
			else
			{
				// Positional reads take Symbol from ordinal 2, which must match where
				// GetSelectProperties places Currency.Symbol in the select list.
				this.mSymbol = reader.GetString(2);

			}
		}
		#endregion
	}
}

using System;
using Xunit;

namespace OblaVo.Bacchus.BusinessObjects.Core.Tests
{
	/// <summary>A parcel that owns an optional label, a child object of its own.</summary>
	[Serializable]
	public class Parcel : BacchusBusinessBase<Parcel>
	{
		/// <summary>
		/// Left null when the parcel is fetched without label text.
		/// </summary>
		private ParcelLabel mLabel;

		private Parcel() { SetID(NewID); }

		public static Parcel GetParcel(string labelText)
		{
			Parcel parcel = new Parcel();
			if (labelText != null)
				parcel.mLabel = ParcelLabel.GetParcelLabel(labelText);
			parcel.AfterFetch();
			return parcel;
		}

		public ParcelLabel Label { get { return mLabel; } }

		protected override void ReFetch() { }
	}

	[Serializable]
	public class ParcelLabel : BacchusBusinessBase<ParcelLabel>
	{
		private string mText = string.Empty;

		private ParcelLabel() { MarkAsChild(); SetID(NewID); }

		internal static ParcelLabel GetParcelLabel(string text)
		{
			ParcelLabel label = new ParcelLabel();
			label.mText = text;
			// As read from the row version column.
			label.VersionString = BitConverter.GetBytes(1L);
			label.AfterFetch();
			return label;
		}

		public string Text { get { return mText; } }

		/// <summary>
		/// Only the text is copied here. Creating the label when this parcel has none is left to
		/// the parent's CopyFrom.
		/// </summary>
		protected override void CopyValuesFrom(ParcelLabel dbObj)
		{
			mText = dbObj.mText;
		}

		protected override void ReFetch() { }
	}

	public class BacchusBusinessBaseTests : StandInTests
	{
		[Fact]
		public void CopyFrom_OwnedChildOnlyOnTheServerObject_IsCopiedIntoThisObject()
		{
			Parcel parcel = Parcel.GetParcel(null);

			// This parcel has no label and the other one has. After CopyFrom the label must exist
			// and carry the other's text.
			parcel.CopyFrom(Parcel.GetParcel("Fragile"));

			Assert.NotNull(parcel.Label);
			Assert.Equal("Fragile", parcel.Label.Text);
		}
	}
}

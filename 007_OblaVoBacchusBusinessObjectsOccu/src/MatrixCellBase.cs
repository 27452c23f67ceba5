/*
 * Shared state and persistence for a matrix cell: IDs of the X axis value, Y axis value and
 * result, their display names and descriptions, an integer cell value and a display string, with
 * the owning matrix kept as the parent ID. The field list from GetPropertiesForType, the ordinal
 * reads in FetchViaIndex and the column-name reads in FetchViaColumnNames describe the same twelve
 * columns, so the three must change together. Save parameters come from GetParametersCollection,
 * and CopyValuesFrom overwrites the editable and display fields from a refreshed copy. Names and
 * descriptions are read-only and change only through a fetch or a copy.
 */
using System;
using System.Collections.ObjectModel;
using System.Data;
using Csla;
using Csla.Data;

using OblaVo.Bacchus.BusinessObjects.CommonTypes;
using OblaVo.Bacchus.BusinessObjects.Core;
using OblaVo.Bacchus.DataAccess;

using OblaVo.ActiveObjects;

using OblaVo.QueryBuilder;
using OblaVo.Filters.Conditions;


using OblaVo.Bacchus.BusinessObjects.Attributes;


namespace OblaVo.Bacchus.BusinessObjects.Occurrences
{
	[Serializable]
	public abstract class MatrixCellBase<T> : BacchusBusinessBase<T> where T : MatrixCellBase<T>
	{

		/// <summary>
		/// Each setter calls PropertyHasChanged only when the value differs, so assigning the
		/// current value leaves change tracking untouched; the Y, result, CellValue and
		/// DisplayValue setters follow the same pattern.
		/// </summary>
		public virtual Int32 MatrixXValueID
		{
			get {return mMatrixXValueID ;}
			set
			{
				if( value != mMatrixXValueID )
				{
					mMatrixXValueID = value;
					this.PropertyHasChanged("MatrixXValueID");
				}
			}
		}
				
		/// <summary>
		/// Read-only and set only by a fetch or CopyValuesFrom, so changing MatrixXValueID does not
		/// update this name until the object is reloaded or refreshed.
		/// </summary>
		[Visibility(VisibilityTargets.GridView)]
		[SystemKeyField("MatrixXValueID")]		
		public virtual String MatrixXValueName
		{
			get {return mMatrixXValueName ;}
		}

		[Visibility(VisibilityTargets.GridView)]
        [SystemKeyField("MatrixXValueID")]		
		public virtual String MatrixXValueDescription
		{
			get {return mMatrixXValueDescription ;}
		}		

						
		public virtual Int32 MatrixYValueID
		{
			get {return mMatrixYValueID ;}
			set
			{
				if( value != mMatrixYValueID )
				{
					mMatrixYValueID = value;
					this.PropertyHasChanged("MatrixYValueID");
				}
			}
		}
				
		[Visibility(VisibilityTargets.GridView)]
        [SystemKeyField("MatrixYValueID")]		
		public virtual String MatrixYValueName
		{
			get {return mMatrixYValueName ;}
		}

		[Visibility(VisibilityTargets.GridView)]
        [SystemKeyField("MatrixYValueID")]		
		public virtual String MatrixYValueDescription
		{
			get {return mMatrixYValueDescription ;}
		}					
		
		public virtual Int32 MatrixResultID
		{
			get {return mMatrixResultID ;}
			set
			{
				if( value != mMatrixResultID )
				{
					mMatrixResultID = value;
					this.PropertyHasChanged("MatrixResultID");
				}
			}
		}
				
		[Visibility(VisibilityTargets.GridView)]
		[SystemKeyField("MatrixResultID")]		
		public virtual String MatrixResultName
		{
			get {return mMatrixResultName ;}
		}
					
		
		[Visibility(VisibilityTargets.GridView)]
		public virtual Int32 CellValue
		{
			get {return mCellValue ;}
			set
			{
				if( value != mCellValue)
				{
					mCellValue = value;
					this.PropertyHasChanged("CellValue");
				}
			}
		}
				
		[Visibility(VisibilityTargets.GridView)]
		public virtual String DisplayValue
		{
			get {return mDisplayValue ;}
			set
			{
				if( value != mDisplayValue)
				{
					mDisplayValue = value;
					this.PropertyHasChanged("DisplayValue");
				}
			}
		}
		
		#region " helper methods "


		public static FieldCollection GetSelectProperties()
		{
			return GetPropertiesForType("MatrixCell");
		}

		/// <summary>
		/// Builds dotted paths rooted at typeName, so GetPropertiesForType("MatrixCell") yields
		/// MatrixCell.ID, MatrixCell.MatrixID, MatrixCell.MatrixXValue.Name and so on. Their order,
		/// with ID first and DisplayValue twelfth, is the order FetchViaIndex relies on.
		/// </summary>
		protected static FieldCollection GetPropertiesForType(string typeName)
		{
			FieldCollection fields = new FieldCollection();

			fields.Add(
				new Field(string.Format("{0}.ID", typeName)));
            fields.Add(
                new Field(string.Format("{0}.MatrixID", typeName)));
            fields.Add(
                new Field(string.Format("{0}.MatrixXValueID", typeName)));
            fields.Add(
                new Field(string.Format("{0}.MatrixXValue.Name", typeName)));
            fields.Add(
                new Field(string.Format("{0}.MatrixXValue.Description", typeName)));
            fields.Add(
                new Field(string.Format("{0}.MatrixYValueID", typeName)));
            fields.Add(
                new Field(string.Format("{0}.MatrixYValue.Name", typeName)));
            fields.Add(
                new Field(string.Format("{0}.MatrixYValue.Description", typeName)));
            fields.Add(
                new Field(string.Format("{0}.MatrixResultID", typeName)));
            fields.Add(
                new Field(string.Format("{0}.MatrixResult.Name", typeName)));
            fields.Add(
                new Field(string.Format("{0}.CellValue", typeName)));
            fields.Add(
                new Field(string.Format("{0}.DisplayValue", typeName)));

            return fields;
		}

		#endregion

		#region " Factory Methods "




		#region " data access "		
	
		/// <summary>
		/// textBased picks column-name reads over ordinal reads; the base Fetch runs only after
		/// this type's fields are filled.
		/// </summary>
		protected override void Fetch(SafeDataReader reader, bool textBased)
		{
			if (textBased)
				FetchViaColumnNames(reader);
			else
				FetchViaIndex(reader);
            base.Fetch(reader, textBased);
		}

		protected virtual void FetchViaColumnNames(SafeDataReader reader)
		{			
			base.SetID( reader.GetInt32("ID"));
			// MatrixID becomes the parent ID, which links the cell to its matrix.
			base.SetParentID(reader.GetInt32("MatrixID"));
			mMatrixXValueID = reader.GetInt32("MatrixXValueID");
			mMatrixXValueName = reader.GetString("MatrixXValueName");
			mMatrixXValueDescription = reader.GetString("MatrixXValueDescription");
			mMatrixYValueID = reader.GetInt32("MatrixYValueID");
			mMatrixYValueName = reader.GetString("MatrixYValueName");
			mMatrixYValueDescription = reader.GetString("MatrixYValueDescription");
			mMatrixResultID = reader.GetInt32("MatrixResultID");
			mMatrixResultName = reader.GetString("MatrixResultName");
			mCellValue = reader.GetInt32("CellValue");
			mDisplayValue = reader.GetString("DisplayValue");
		}

		/// <summary>
		/// Ordinals 0 to 11 follow the field order in GetPropertiesForType: 0 ID, 1 MatrixID, 2 to
		/// 4 the X value ID, name and description, 5 to 7 the same for Y, 8 and 9 the result ID and
		/// name, 10 CellValue, 11 DisplayValue.
		/// </summary>
		protected virtual void FetchViaIndex(SafeDataReader reader)
		{			
			base.SetID( reader.GetInt32(0));
			base.SetParentID(reader.GetInt32(1));
			mMatrixXValueID = reader.GetInt32(2);
            mMatrixXValueName = reader.GetString(3);
            mMatrixXValueDescription = reader.GetString(4);
			mMatrixYValueID = reader.GetInt32(5);
			mMatrixYValueName = reader.GetString(6);
			mMatrixYValueDescription = reader.GetString(7);
            mMatrixResultID = reader.GetInt32(8);
            mMatrixResultName = reader.GetString(9);
			mCellValue = reader.GetInt32(10);
			mDisplayValue = reader.GetString(11);
		}


		/// <summary>
		/// Reloads through the base fetch using this object's own ID.
		/// </summary>
		protected override void ReFetch()
		{
			this.Fetch(this.ID);
		}

		/// <summary>
		/// Builds the parameters used to save the object to the database
		/// </summary>
		protected override System.Collections.ObjectModel.Collection<IDataParameter> GetParametersCollection(BusinessBaseUpdateType updateType)
		{
			// A delete sends only what the base supplies, so none of the cell fields go with it.
			if (updateType == BusinessBaseUpdateType.Delete)
				return base.GetParametersCollection(updateType);
			//
			//  Common code for Both Update and Insert 
			//
			Collection<IDataParameter> parameters = new Collection<IDataParameter>();

            // Only an update sends the ID; an insert omits it.
            if (updateType == BusinessBaseUpdateType.Modify)
				parameters.Add(ConnectionFactory.GetParameter("ID", this.ID, -1, "Sql"));

			// The parent ID is sent under the name MatrixID, the same column that fetching reads
			// back into SetParentID.
			parameters.Add(ConnectionFactory.GetParameter("MatrixID", ParentID, -1, "Sql"));
			parameters.Add(ConnectionFactory.GetParameter("MatrixXValueID", mMatrixXValueID, -1, "Sql"));
			parameters.Add(ConnectionFactory.GetParameter("MatrixYValueID", mMatrixYValueID, -1, "Sql"));
			parameters.Add(ConnectionFactory.GetParameter("MatrixResultID", mMatrixResultID, -1, "Sql"));
			parameters.Add(ConnectionFactory.GetParameter("CellValue", mCellValue, -1, "Sql"));
			parameters.Add(ConnectionFactory.GetParameter("DisplayValue", mDisplayValue, string.Empty, "Sql"));

			return parameters;
		}
		/// <summary>
		/// Copies the axis and result IDs and names along with CellValue and DisplayValue, and a
		/// null refresh changes nothing.
		/// </summary>
		protected override void CopyValuesFrom(T refreshed)
		{
			// ID and parent ID are not copied, so the object keeps its identity and its owner.
			if(refreshed != null)
			{				
				mMatrixXValueID = refreshed.MatrixXValueID;
				mMatrixXValueName = refreshed.MatrixXValueName;
				mMatrixXValueDescription = refreshed.MatrixXValueDescription;
				mMatrixYValueID = refreshed.MatrixYValueID;
				mMatrixYValueName = refreshed.MatrixYValueName;
				mMatrixYValueDescription = refreshed.MatrixYValueDescription;
				mMatrixResultID = refreshed.MatrixResultID;
				mMatrixResultName = refreshed.MatrixResultName;
				mCellValue = refreshed.CellValue;
				mDisplayValue = refreshed.DisplayValue;
			}
		}
		

		#endregion
		#endregion 
		#region " local fields "

		/// <summary>
		/// -1 and empty strings are what an unsaved cell holds before any fetch or assignment.
		/// </summary>
		protected Int32 mMatrixXValueID = -1;
		protected String mMatrixXValueName = "";
		protected String mMatrixXValueDescription = "";
		protected Int32 mMatrixYValueID = -1;
		protected String mMatrixYValueName = "";
		protected String mMatrixYValueDescription = "";
		protected Int32 mMatrixResultID = -1;
		protected String mMatrixResultName = "";
		protected Int32 mCellValue = -1;
		protected String mDisplayValue = "";

        #endregion

    }
}

/*
 * Holds the single CSLA business object for custom branding: a background colour, an image file
 * name, and image bytes kept in a separately loaded ImageDataContainer. A new object starts with
 * an empty container. An object read from the database drops its container in Fetch, so the bytes
 * are loaded only when ImageData is first read or written. Two client-side rules keep the file
 * name and the image data consistent, so each must be present when the other is. Saving sends the
 * colour, the name and the image, with a flag saying whether the image container changed.
 */
using System;
using System.Text;
using Csla.Data;
using OblaVo.Bacchus.Core.Components;
using OblaVo.Bacchus.BusinessObjects.Common;

using System.Data;
using OblaVo.Bacchus.BusinessObjects.CommonTypes;
using OblaVo.Bacchus.Security.Common;
using Csla;
using System.Collections.ObjectModel;
using Csla.Validation;
using OblaVo.Bacchus.BusinessObjects.Security;
using OblaVo.Bacchus.DataAccess;
using OblaVo.Bacchus.BusinessObjects.CoreCommon;

namespace OblaVo.Bacchus.BusinessObjects.Core
{
    [Serializable()]
    public class CustomBranding : BacchusAuditableBase<CustomBranding>, IImageProvider
    {
        private int mBackColour;
        private string mImageFileName;

        private CustomBranding()
        {
            SetID(NewID);
        }

        /// <summary>
        /// Null means the image has not been loaded yet. Only new objects get an empty container
        /// here, because Fetch sets it to null.
        /// </summary>
        private ImageDataContainer mImageInfo = ImageDataContainer.NewImageDataContainer();

        public int BackColour
        {
            get
            {
                return mBackColour;
            }
            set
            {
                if (mBackColour != value)
                {
                    mBackColour = value;
                    PropertyHasChanged("BackColour");
                }
            }
        }


        public string ImageFileName
        {
            get
            {
                return mImageFileName;
            }
            set
            {
                if (mImageFileName != value)
                {
                    mImageFileName = value;
                    PropertyHasChanged("ImageFileName");
                }
            }
        }


        /// <summary>
        /// Despite the name, this only reports whether the container object exists. Fetch leaves it
        /// false until LoadImageInfo runs.
        /// </summary>
        public bool IsImageDataLoaded
        {
            get
            {
                return mImageInfo != null;
            }
        }


        /// <summary>
        /// Both the getter and the setter trigger LoadImageInfo first, so the first access on a
        /// fetched object reads the database.
        /// </summary>
        public byte[] ImageData
        {
            get
            {
                LoadImageInfo();
                return mImageInfo.ImageData;
            }
            set
            {
                LoadImageInfo();
                mImageInfo.ImageData = value;
                PropertyHasChanged("ImageData");
            }

        }


        /// <summary>
        /// Sets both values together so the paired validation rules stay satisfied.
        /// </summary>
        public void ClearImageData()
        {
            ImageData = null;
            ImageFileName = "";
        }


        public void SetImageData(string imageFileName, byte[] imageData)
        {
            ImageData = imageData;
            ImageFileName = imageFileName;
        }


        /// <summary>
        /// Loads the container by this object's ID and the CustomBranding key, then calls
        /// CompleteLazyLoad with this object. It only loads when no container is present.
        /// </summary>
        public void LoadImageInfo()
        {
            if (mImageInfo == null)
            {
                mImageInfo = ImageDataContainer.GetImageDataContainer(this.ID, "CustomBranding");
                mImageInfo.CompleteLazyLoad(this);
            }
        }
        
        public static CustomBranding GetCustomBranding()
        {
           
            // It is fetched through the shared Session with criteria value 1 for this type. The
            // result is null if the session returns something else.
            return Session.Instance().GetObject(new DefaultCriteria(1, typeof(CustomBranding))) as CustomBranding;
        }

        protected override void Fetch(SafeDataReader reader, bool textBased)
        {
            SetID( reader.GetInt32("ID" ));
            mBackColour = reader.GetInt32("BackColour");
            mImageFileName = reader.GetString("ImageFileName");
            // Copies 8 bytes of the Version column into VersionString.
            reader.GetBytes("Version", 0, this.VersionString, 0, 8);
            // Dropping the container defers loading the image bytes until ImageData is used.
            mImageInfo = null;
            base.Fetch(reader, textBased);
        }

        /// <summary>
        /// When the image was never loaded, an empty container marked old is created.
        /// GetParametersCollection can then read its IsDirty and ImageData without a null
        /// reference.
        /// </summary>
        protected override void DoBeforeUpdate(UpdateEventArgs args)
        {
            if (mImageInfo == null)
            {
                mImageInfo = ImageDataContainer.NewImageDataContainer();
                mImageInfo.SetOld();
            }

            base.DoBeforeUpdate(args);
        }

        protected override void AddClientSideRules()
        {
            base.ValidationRules.AddRule(ImageFileNameMustBeSpecifiedIfImageDataIsNotNull, "ImageFileName");
            base.ValidationRules.AddRule(ImageDataMustBeSpecifiedIfImageFileNameIsNotNullOrEmpty, "ImageData");
        }

        /// <summary>
        /// Reading ImageData here calls LoadImageInfo, so evaluating this rule on a fetched object
        /// loads the image from the database.
        /// </summary>
        private static bool ImageFileNameMustBeSpecifiedIfImageDataIsNotNull(object target, RuleArgs e)
        {
            CustomBranding customBranding = target as CustomBranding;
            
            if (customBranding.ImageData != null && String.IsNullOrEmpty(customBranding.ImageFileName))
            {
                e.Description = Strings.SImageFileNameRequired;
                return false;
            }

            return true;
        }

        private static bool ImageDataMustBeSpecifiedIfImageFileNameIsNotNullOrEmpty(object target, RuleArgs e)
        {
            CustomBranding customBranding = target as CustomBranding;

            if (!String.IsNullOrEmpty(customBranding.ImageFileName) && customBranding.ImageData == null)
            {
                e.Description = Strings.SImageDataRequired;
                return false;
            }

            return true;
        }

        protected override Collection<IDataParameter> GetParametersCollection(BusinessBaseUpdateType updateType)
        {
            Collection<IDataParameter> parametersCollection = new Collection<IDataParameter>();
            parametersCollection.Add(ConnectionFactory.GetParameter("ID", ID, -1, "Sql"));
            parametersCollection.Add(ConnectionFactory.GetParameter("BackColour", mBackColour, -1, "Sql"));
            parametersCollection.Add(ConnectionFactory.GetParameter("ImageFileName", mImageFileName, string.Empty, "Sql"));
            // UseImageData carries whether the image container changed since it was loaded or
            // created. When nothing changed, an untouched container's ImageData is sent as well.
            parametersCollection.Add(ConnectionFactory.GetParameter("UseImageData", mImageInfo.IsDirty, null, "Sql"));
            IDataParameter paramater = ConnectionFactory.GetParameter("ImageData", mImageInfo.ImageData, null, "Sql");
            // The type is set to Binary explicitly for the byte array, which may be null.
            paramater.DbType = DbType.Binary;
            parametersCollection.Add(paramater);
            return parametersCollection;
        }

        protected override SecurableObjectType ObjectType
        {
            get { return SecurableObjectType.UNASSIGNED; }
        }

        protected override ModuleKey Module
        {
            get { return ModuleKey.Unassigned; }
        }

        /// <summary>
        /// Reloads this object's data by its current ID.
        /// </summary>
        protected override void ReFetch()
        {
            Fetch(this.ID);
        }

        /// <summary>
        /// Only the name and colour are copied. Image data and ID are left as they are.
        /// </summary>
        protected override void CopyValuesFrom(CustomBranding dbObj)
        {
            if (dbObj != null)
            {
                mImageFileName = dbObj.mImageFileName;
                mBackColour = dbObj.mBackColour;
            }
        }
    }
}

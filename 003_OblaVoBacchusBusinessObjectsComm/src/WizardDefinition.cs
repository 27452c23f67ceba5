using System;
using System.Runtime.Serialization;

using OblaVo.Bacchus.BusinessObjects.Common;
using OblaVo.Bacchus.BusinessObjects.CommonTypes;
using OblaVo.Bacchus.BusinessObjects.Security;
using OblaVo.Bacchus.BusinessObjects.Attributes;
using CSLA;

namespace OblaVo.Bacchus.BusinessObjects.Common
{
	/// <summary>
	/// WizardDefinition holds the definition of the wizard -- ie. the individual pages
	/// within it.
	/// </summary>
	[Serializable]
	public class WizardDefinition :  BacchusBusinessBase, ISerializable
	{
		[AutoObserve, AutoDispose]
		private WizardPageDefinitionCollection mPageDefinitions;

		[AutoObserve, AutoDispose]
		private WizardFieldDefinitionCollection mDefaultValueFields;

		string mIntroText = string.Empty;
		string mFinishText = string.Empty;

		#region Constructors

		/// <summary>
		/// Creates a new Wizard
		/// </summary>
		public WizardDefinition()
		{
			mSuspendIEditable = false;
			mPageDefinitions = new WizardPageDefinitionCollection();
			mDefaultValueFields = new WizardFieldDefinitionCollection();

			// Runs after the collections exist so they can be observed.
			RegisterToObjects();
		}

		/// <summary>
		/// Creates a new wizard
		/// </summary>
		/// <param name="introText">The text at the first page of the wizard</param>
		/// <param name="finishText">The text at the last page of the wizard</param>
		public WizardDefinition(string introText, string finishText) 
			: this()
		{
			mIntroText = introText;
			mFinishText = finishText;
		}

		/// <summary>
		/// Constructor for deserialization.
		/// </summary>
		/// <param name="info">Serialization Info.</param>
		/// <param name="context">Serialization Context.</param>
		public WizardDefinition(SerializationInfo info, StreamingContext context)
			: this()
		{
			// The version is read but not used; it must still be present in the stream, or
			// GetInt32 throws.
			int version = info.GetInt32("Version");//for later compatability backwards

			mIntroText = info.GetString("IntroText");
			mFinishText = info.GetString("FinishText");

			// Replaces the collections created by this(); RegisterToObjects runs again so the new
			// instances are observed too.
			mPageDefinitions = (WizardPageDefinitionCollection)info.GetValue("Pages", typeof(WizardPageDefinitionCollection));
			mDefaultValueFields = (WizardFieldDefinitionCollection)info.GetValue("DefaultValueFields", typeof(WizardFieldDefinitionCollection));

			RegisterToObjects();
		}

		#endregion

		#region Property setters

		internal void CopyFromExisting(WizardDefinition existingDefinition)
		{
			mIntroText = existingDefinition.IntroText;
			mFinishText = existingDefinition.FinishText;

			// Appends to the current pages and fields instead of replacing them, so existing
			// entries are kept.
			mPageDefinitions.Add(existingDefinition.Pages);
			mDefaultValueFields.Add(existingDefinition.DefaultValueFields);
		}
		#endregion

		#region Public members

		/// <summary>
		/// List of the individual pages in the wizard
		/// </summary>
		[Visibility(VisibilityTargets.XmlPersistence)]
		public WizardPageDefinitionCollection Pages
		{
			get { return mPageDefinitions; }
			set { mPageDefinitions = value; }
		}

		/// <summary>
		/// List of the fields holding default values in the wizard
		/// </summary>
		[Visibility(VisibilityTargets.XmlPersistence)]
		public WizardFieldDefinitionCollection DefaultValueFields
		{
			get { return mDefaultValueFields; }
			set { mDefaultValueFields = value; }
		}

		/// <summary>
		/// The text at the first page of the wizard
		/// </summary>
		[Visibility(VisibilityTargets.XmlPersistence)]
		public string IntroText
		{
			get
			{
				return mIntroText;
			}
			set
			{
				if (mIntroText != value)
				{
					mIntroText = value;
					MarkDirtyNotify("IntroText", mIntroText, string.Empty);
				}
			}
		}

		/// <summary>
		/// The text at the last page of the wizard
		/// </summary>
		[Visibility(VisibilityTargets.XmlPersistence)]
		public string FinishText
		{
			get
			{
				return mFinishText;
			}
			set
			{
				if (mFinishText != value)
				{
					mFinishText = value;
					MarkDirtyNotify("FinishText", mFinishText, string.Empty);
				}
			}
		}

		#endregion

		#region ISerializable Members

		/// <summary>
		/// Method called by runtime for custom serialization.
		/// </summary>
		/// <param name="info">Serialization Info.</param>
		/// <param name="context">Serialization Context.</param>
		public void GetObjectData(SerializationInfo info, StreamingContext context)
		{
			// Field names written here must match the ones read by the deserialization
			// constructor.
			info.AddValue("Version", 1);//for later compatability backwards

			info.AddValue("IntroText", mIntroText);
			info.AddValue("FinishText", mFinishText);

			info.AddValue("Pages", mPageDefinitions);
			info.AddValue("DefaultValueFields", mDefaultValueFields);
		}	

		#endregion

		#region Common Overrides

		/// <summary>
		/// Returns the name of the WizardDefinition object
		/// </summary>
		/// <returns>The name of the WizardDefinition object</returns>
		public override string FriendlyName
		{
			get
			{
				return "Wizard";
			}
		}

        /// <summary>
        /// Called strictly by infrastructure during OnChannelNotification methods to load any new objects of this type
        /// </summary>
        protected override void ReFetch()
		{
		}

        protected override CSLA.CriteriaBase NewCriteria()
        {
            // No criteria are supplied, so this object is not fetched on its own.
            return null;
        }
		#endregion

	}
}

/*
 * Holds a batch of requested changes to question settings and copies them onto many questions at
 * once. Each setter stores a value and raises a matching HasChanged flag. ApplyToQuestions and
 * ApplyToBankQuestions pass each list element to an UpdateQuestion overload, which copies only the
 * flagged values and leaves every other property of the question as it was. No member of this
 * class clears a flag, so one template can be applied to several lists with the same result. For
 * example, after SetAvailableScore(5), applying to three questions sets Score to 5 on each and
 * changes nothing else.
 */
using System;
using System.Collections.Generic;

namespace OblaVo.Bacchus.BusinessObjects.Audits
{
	/// <summary>
	/// Summary description for QuestionBatchEditTemplate.
	/// </summary>
	[Serializable]
	public class QuestionBatchEditTemplate : Common.BacchusBusinessBase2
	{
		//Fields For Changed propertys
		#region RequestedChanges

		private int mAvailableScore;

		/// <summary>
		/// Each requested value is paired with its own flag because the value alone cannot tell
		/// "set to 0, false or empty" apart from "never set". Without the flag, a request to clear
		/// a score or turn a permission off would be indistinguishable from no request.
		/// </summary>
		private bool mAvailableScoreHasChanged = false;

		private bool mUsePredefinedResponse;
		private bool mUsePredefinedResponseHasChanged;

		private bool mYesResponseTextHasChanged;
		/// <summary>
		/// Backs CanEditYesResponse and is paired with mCanEditYesResponseHasChanged.
		/// </summary>
		private bool mCanEditResponse;
		private bool mCanEditYesResponseHasChanged;

		/// <summary>
		/// The text defaults only matter once the matching setter has been called, because
		/// UpdateQuestion reads the flag, not the text.
		/// </summary>
		private string mYesResponseText = string.Empty;

		private string mNoResponseText = String.Empty;
		private bool mNoResponseTextHasChanged;

		private bool mCanEditNoResponseText;
		private bool mCanEditNoResponseTextHasChanged;

		private bool mRaiseNCOnNoResponse;
		private bool mRaiseNCOnNoResponseHasChanged;

		private int mNoResponseNCSourceID;
		private bool mNoResponseNCSourceIDHasChanged;

		private int mNoResponseNCSeverityID;
		private bool mNoResponseNCSeverityIDHasChanged;

		private string mPartialResponseText = string.Empty;
		private bool mPartialResponseTextHasChanged;
		private bool mCanEditPartialResponseText;
		private bool mCanEditPartialResponseTextHasChanged;

		private bool mRaiseNCOnPartialResponse;
		private bool mRaiseNCOnPartialResponseHasChanged;

		private int mPartialResponseNCSourceID;
		private bool mPartialResponseNCSourceIDHasChanged;

		private int mPartialResponseNCSeverityID;
		private bool mPartialResponseNCSeverityIDHasChanged;

		#endregion

		//Requested Score status
		public bool AvailableScorehasChanged => mAvailableScoreHasChanged;

		public int AvailableScore => mAvailableScore;

		/// <summary>
		/// The flag is raised even when the new value equals the old one, and the score is not
		/// range-checked, so a negative value is passed on to the questions unchanged.
		/// </summary>
		public void SetAvailableScore(int availableScore)
		{
			mAvailableScore = availableScore;
			mAvailableScoreHasChanged = true;
		}

		public bool UsePredefinedResponse => mUsePredefinedResponse;

		public void SetPredefinedResponse(bool usepredefinedresponse)
		{
			mUsePredefinedResponse = usepredefinedresponse;
			mUsePredefinedResponseHasChanged = true;
		}

        public string YesResponseText => mYesResponseText;

        /// <summary>
        /// A null string is accepted here and is copied onto each question as it stands.
        /// </summary>
        public void SetYesResponseText(string yesResponseText)
		{
			mYesResponseText = yesResponseText;
			mYesResponseTextHasChanged = true;
		}

		public bool CanEditYesResponse => mCanEditResponse;

        public void SetCanEditYesResponse(bool canEditYesResponse)
		{
			mCanEditResponse = canEditYesResponse;
			mCanEditYesResponseHasChanged = true;
		}

        public string NoResponseText => mNoResponseText;

        public void SetNoResponseText(string noResponseText)
		{
			mNoResponseText = noResponseText;
			mNoResponseTextHasChanged = true;
		}

		public bool CanEditNoResponseText => mCanEditNoResponseText;

        public void SetCanEditNoResponseText(bool canEditNoResponse)
		{
			mCanEditNoResponseText = canEditNoResponse;
			mCanEditNoResponseTextHasChanged = true;
		}

		public bool RaiseNCOnNoResponse => mRaiseNCOnNoResponse;

        public void SetRaiseNCOnNoResponse(bool raiseNCOnNoResponse)
		{
			mRaiseNCOnNoResponse = raiseNCOnNoResponse;
			mRaiseNCOnNoResponseHasChanged = true;
		}

		public int NoResponseNCSourceID => mNoResponseNCSourceID;

        public void SetNoResponseNCSourceID(int ncSourceID)
		{
			mNoResponseNCSourceID = ncSourceID;
			mNoResponseNCSourceIDHasChanged = true;
		}

		public int NoResponseNCSeverityID => mNoResponseNCSeverityID;

        public void SetNOResponceNCSeverityID(int ncseverityID)
		{
			mNoResponseNCSeverityID = ncseverityID;
			mNoResponseNCSeverityIDHasChanged = true;
		}

        public string PartialResponseText => mPartialResponseText;

        public void SetPartialResponseText(string partialResponseText)
		{
			mPartialResponseText = partialResponseText;
			mPartialResponseTextHasChanged = true;
		}
		
		public bool CanEditPartialResponseText => mCanEditPartialResponseText;

        public void SetCanEditPartialResponseText(bool canEditPartialResponseText)
		{
			mCanEditPartialResponseText = canEditPartialResponseText;
			mCanEditPartialResponseTextHasChanged = true;
		}

		public bool RaiseNCOnPartialResponse => mRaiseNCOnPartialResponse;

        public void SetRaiseNCOnPartialResponse(bool raiseNCOnPartialResponse)
		{
			mRaiseNCOnPartialResponse = raiseNCOnPartialResponse;
			mRaiseNCOnPartialResponseHasChanged = true;
		}

		public int PartialResponseNCSourceID => mPartialResponseNCSourceID;

        public void SetPartialResponseNCSourceID(int ncSourceID)
		{
			mPartialResponseNCSourceID = ncSourceID;
			mPartialResponseNCSourceIDHasChanged = true;
		}

		public int PartialResponseNCSeverityID => mPartialResponseNCSeverityID;

        public void SetPartialResponseNCSeverityID(int severityID)
		{
			mPartialResponseNCSeverityID = severityID;
			mPartialResponseNCSeverityIDHasChanged = true;
		}

        /// <summary>
        /// Questions are updated in list order. A null list throws before any question is touched.
        /// </summary>
        public void ApplyToQuestions(List<Question> questions)
		{
            questions.ForEach(UpdateQuestion);
		}

        public void UpdateQuestion(Question question)
        {
            // Each property block is independent of the others. A null question throws only when
            // at least one flag is set; with no flags set, nothing is read from it.
            if (mAvailableScoreHasChanged)
            {
                question.Score = AvailableScore;
            }
            if (mUsePredefinedResponseHasChanged)
            {
                question.UsePredefinedResponse = UsePredefinedResponse;
            }
            if (mYesResponseTextHasChanged)
            {
                question.YesResponseText = YesResponseText;
            }
            if (mCanEditYesResponseHasChanged)
            {
                question.AllowEditYesResponseText = CanEditYesResponse;
            }
            if (mNoResponseTextHasChanged)
            {
                question.NoResponseText = NoResponseText;
            }
            if (mCanEditNoResponseTextHasChanged)
            {
                question.AllowEditNoResponseText = CanEditNoResponseText;
            }
            if (mRaiseNCOnNoResponseHasChanged)
            {
                question.RaiseNcOnNoResponse = RaiseNCOnNoResponse;
            }
            if (mNoResponseNCSourceIDHasChanged)
            {
                question.NoResponseNcSourceID = NoResponseNCSourceID;
            }
            if (mNoResponseNCSeverityIDHasChanged)
            {
                question.NoResponseNcSeverityID = NoResponseNCSeverityID;
            }
            if (mPartialResponseTextHasChanged)
            {
                question.PartialResponseText = PartialResponseText;
            }
            if (mCanEditPartialResponseTextHasChanged)
            {
                question.AllowEditPartialResponseText = CanEditPartialResponseText;
            }
            if (mRaiseNCOnPartialResponseHasChanged)
            {
                question.RaiseNcOnPartialResponse = RaiseNCOnPartialResponse;
            }
            if (mPartialResponseNCSourceIDHasChanged)
            {
                question.PartialResponseNcSourceID = PartialResponseNCSourceID;
            }
            if (mPartialResponseNCSeverityIDHasChanged)
            {
                question.PartialResponseNcSeverityID = PartialResponseNCSeverityID;
            }
        }

        /// <summary>
        /// The method group binds to the BankQuestion overload. When a requested field is added,
        /// both UpdateQuestion overloads must be given the same new block, or one kind of question
        /// will silently ignore it.
        /// </summary>
        public void ApplyToBankQuestions(List<BankQuestion> questions)
        {
            questions.ForEach(UpdateQuestion);
        }

        /// <summary>
        /// Uses the same flag-to-property mapping as the Question overload above.
        /// </summary>
        public void UpdateQuestion(BankQuestion question)
        {
            if (mAvailableScoreHasChanged)
            {
                question.Score = AvailableScore;
            }
            if (mUsePredefinedResponseHasChanged)
            {
                question.UsePredefinedResponse = UsePredefinedResponse;
            }
            if (mYesResponseTextHasChanged)
            {
                question.YesResponseText = YesResponseText;
            }
            if (mCanEditYesResponseHasChanged)
            {
                question.AllowEditYesResponseText = CanEditYesResponse;
            }
            if (mNoResponseTextHasChanged)
            {
                question.NoResponseText = NoResponseText;
            }
            if (mCanEditNoResponseTextHasChanged)
            {
                question.AllowEditNoResponseText = CanEditNoResponseText;
            }
            if (mRaiseNCOnNoResponseHasChanged)
            {
                question.RaiseNcOnNoResponse = RaiseNCOnNoResponse;
            }
            if (mNoResponseNCSourceIDHasChanged)
            {
                question.NoResponseNcSourceID = NoResponseNCSourceID;
            }
            if (mNoResponseNCSeverityIDHasChanged)
            {
                question.NoResponseNcSeverityID = NoResponseNCSeverityID;
            }
            if (mPartialResponseTextHasChanged)
            {
                question.PartialResponseText = PartialResponseText;
            }
            if (mCanEditPartialResponseTextHasChanged)
            {
                question.AllowEditPartialResponseText = CanEditPartialResponseText;
            }
            if (mRaiseNCOnPartialResponseHasChanged)
            {
                question.RaiseNcOnPartialResponse = RaiseNCOnPartialResponse;
            }
            if (mPartialResponseNCSourceIDHasChanged)
            {
                question.PartialResponseNcSourceID = PartialResponseNCSourceID;
            }
            if (mPartialResponseNCSeverityIDHasChanged)
            {
                question.PartialResponseNcSeverityID = PartialResponseNCSeverityID;
            }
        }

        protected override void ReFetch()
		{
			// This function is deliberately left blank since we do not
			// need it for this class.
		}
	}
}

/*
 * Answers the ConditionTranslator path events from two lookup tables that a subclass supplies
 * once, at construction. HookTranslator subscribes the handlers and UnhookTranslator removes them,
 * so the two calls should be paired. Collection paths match by prefix and property paths by exact
 * key. After Dispose, still-hooked handlers leave their event args unchanged.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using DevExpress.Data.Filtering;
using DevExpress.Data.Filtering.Helpers;
using DevExpress.Xpo;
using OblaVo.Filters.Functions;

namespace OblaVo.Filters.Conditions
{
    public abstract class CriteriaPathTranslatorBase : IDisposable
    {
        private IDictionary<string, string> mPropertyPaths;
        private IDictionary<string, string> mCollections;
        protected abstract IDictionary<string, string> GetCollectionPaths();
        protected abstract IDictionary<string, string> GetPropertyPaths();

        /// <summary>
        /// The abstract getters run here, before any subclass constructor body, so overrides must
        /// not rely on fields that body sets.
        /// </summary>
        protected CriteriaPathTranslatorBase()
            : base()
        {
            Init();
        }

        private void Init()
        {
            mCollections = GetCollectionPaths();
            mPropertyPaths = GetPropertyPaths();
        }

        #region IDisposable Members

        /// <summary>
        /// Clears the very dictionaries the getters returned, so they should belong to this
        /// instance alone; the handlers stay hooked.
        /// </summary>
        public void Dispose()
        {
            if (mPropertyPaths != null)
            {
                mPropertyPaths.Clear();
                mPropertyPaths = null;
            }

            if (mCollections != null)
            {
                mCollections.Clear();
                mCollections = null;
            }
        }
        #endregion

        #region Public Methods
        /// <summary>
        /// Each call adds another subscription, so hooking twice makes every handler run twice per
        /// event.
        /// </summary>
        public void HookTranslator()
        {
            ConditionTranslator.TranslatePath += new TranslatePathEventHandler(TranslatePath);
            ConditionTranslator.TranslateCollection += new TranslatePathEventHandler(TranslateCollection);
            ConditionTranslator.TranslateMetadataFieldPath += new TranslatePathEventHandler(TranslateMetadataFieldPath);
            ConditionTranslator.CustomiseCriteria += new CustomCriteriaEventHandler(CustomiseCriteria);
        }

        public void UnhookTranslator()
        {
            ConditionTranslator.TranslateCollection -= new TranslatePathEventHandler(TranslateCollection);
            ConditionTranslator.TranslatePath -= new TranslatePathEventHandler(TranslatePath);
            ConditionTranslator.TranslateMetadataFieldPath -= new TranslatePathEventHandler(TranslateMetadataFieldPath);
            ConditionTranslator.CustomiseCriteria -= new CustomCriteriaEventHandler(CustomiseCriteria);
        }
        #endregion

        #region Protected Methods
        protected virtual void TranslateCollection(TranslateTargetPathEventArgs e)
        {
            string path = mCollections?.Keys.FirstOrDefault(k => e.TargetPath.StartsWith(k));

            if (string.IsNullOrEmpty(path))
                return;

            // The whole target path is replaced by the mapped value, not just the matched prefix:
            // key "Documents" mapped to "Items" turns "Documents.Name" into "Items", and
            // OriginalPath records the key.
            e.TargetPath = mCollections[path];
            e.OriginalPath = path;
        }

        protected virtual void TranslatePath(TranslateTargetPathEventArgs e)
        {
            if (mPropertyPaths == null)
                return;

            if (!mPropertyPaths.ContainsKey(e.TargetPath))
            {
                return;
            }

            // Only an exact key match is translated; the untranslated path is saved in
            // OriginalPath before TargetPath is overwritten.
            e.OriginalPath = e.TargetPath;
            e.TargetPath = mPropertyPaths[e.TargetPath];

        }

        protected virtual void TranslateMetadataFieldPath(TranslateTargetPathEventArgs e)
        {
        }

        protected virtual void CustomiseCriteria(CustomCriteriaEventArgs e)
        {
        }
        #endregion
    }
}

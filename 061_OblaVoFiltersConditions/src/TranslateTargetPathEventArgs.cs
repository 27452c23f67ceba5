/*
 * Event data for rewriting a simple condition's target path. Modified turns true the first time
 * TargetPath is set to a different value and stays true even if the old value is restored; the
 * path passed to the constructor does not count.
 */
using System;

namespace OblaVo.Filters.Conditions {
    public sealed class TranslateTargetPathEventArgs : EventArgs {
        bool mModified;
        string mTargetPath;

        public TranslateTargetPathEventArgs(SimpleCondition conditition, string targetPath, bool crop = false) {
            Condition = conditition;
            this.mTargetPath = targetPath;
            Crop = crop;
        }
        public SimpleCondition Condition { get; private set; }
        public string TargetPath {
            get { return mTargetPath; }
            set {
                if ( mTargetPath != value ) mModified = true;
                mTargetPath = value;
            }
        }
        public string OriginalPath { get; set; }
        public bool Crop { get; set; }
        public bool Modified { get { return mModified; } }
    }
}

using System.Collections;

namespace OblaVo.Bacchus.Core.Components.Interfaces
{
    /// <summary>
    /// This interface provides a common interface to help the framework in processing cached
    /// business objects.
    /// </summary>
    /// <remarks>
    /// By defining the <see cref="ICachableObject"/>, custom routines can be written to iterate through
    /// cached objects instead of having to know the specific implementations of each type.
    /// </remarks>
    public interface ICachableObject
    {
        #region Methods

        /// <summary>
        /// Tells an object to overwrite its own values with those of the supplied object
        /// </summary>
        /// <param name="obj">An instance of the same object that is castable as 
        /// <see cref="ICachableObject"/></param>
        void ApplyValues(ICachableObject obj);

        /// <summary>
        /// Creates a duplicate new instance of the current object
        /// </summary>
        /// <returns>An <see cref="ICachableObject"/> containing the same data as the current
        /// object is currently holding.</returns>
        ICachableObject Refresh();

        #endregion

        #region Properties

        /// <summary>
        /// Provides the ability to indicate whether an updated object should be merged with
        /// the cached object when it is seen as out of date.
        /// </summary>
        bool IgnoreDuringMerge { get; }

        /// <summary>
        /// Identifies the cached object, and is compared with the Key of IUpdatedObject
        /// notifications to find entries that other clients have changed.
        /// </summary>
        object Key { get; }

        /// <summary>
        /// Gets the updated objects list.
        /// </summary>
        /// <value>The updated objects list.</value>
        /// <remarks>The collection will list all changes made on a saved object so that they can
        /// be processed on other clients by lists (classes that implement
        /// <see cref="ICachableLookupList"/>).</remarks>
        ArrayList UpdatedObjectsList { get; }

        /// <summary>
        /// Indicates if the object is valid meaning that no data validation rules have been
        /// broken.
        /// </summary>
        /// <value><b>true</b> if the object is valid.</value>
        bool IsValid { get; }

        /// <summary>
        /// Instructs the framework that reauthentication is required.
        /// </summary>
        /// <value><b>true</b> if the object requires reauthentication.</value>
        bool ReauthenticationRequired { get; }

        #endregion
    }
}

/*
 * Records an object's initial state and a list of later states in the order they are registered,
 * and provides a notifier reached through one shared instance.
 */
using System;
using System.Collections;
using CSLA;
using OblaVo.Bacchus.BusinessObjects.CommonTypes;

using OblaVo.Bacchus.DataAccess;

using Observer;
using OblaVo.Bacchus.BusinessObjects.Security;
using OblaVo.Bacchus.Security.Common;

namespace OblaVo.Bacchus.BusinessObjects.Common
{
  [Serializable]
  public class BacchusBusinessBaseUnitOfWork
  {
    private object mInitialState;
    private ArrayList mModifiedStates;

    public BacchusBusinessBaseUnitOfWork(object initialState)
    {
      mInitialState = initialState;
      // Starts empty, so ModifiedCount is 0 until RegisterModifiedState is called.
      mModifiedStates = new ArrayList();
    }

    public void RegisterModifiedState(object modifiedState)
    {
      mModifiedStates.Add(modifiedState);
    }

    public object InitialState()
    {
      return mInitialState;
    }

    public int ModifiedCount
    {
      get {return mModifiedStates.Count;}
    }

    /// <summary>
    /// The index follows registration order; an index outside 0 to ModifiedCount-1 makes the
    /// ArrayList throw.
    /// </summary>
    public object ModifiedState(int index)
    {
      return mModifiedStates[index];
    }
  }

  public class BacchusBusinessBaseUnitOfWorkNotifier : IObservable
  {
    #region Notification

    private static BacchusBusinessBaseUnitOfWorkNotifier mDefaultNotifier;

    /// <summary>
    /// Created on the first call; every later call returns that same instance.
    /// </summary>
    public static BacchusBusinessBaseUnitOfWorkNotifier DefaultNotifier()
    {
      if (mDefaultNotifier == null)
      {
        mDefaultNotifier = new BacchusBusinessBaseUnitOfWorkNotifier();
      }
      return mDefaultNotifier;
    }

    public BacchusBusinessBaseUnitOfWorkNotifier()
    {
    }

    public void Register(IObserver observer)
    {
    }

    public void Unregister(IObserver observer)
    {
    }

    #endregion
  }
}

using OblaVo.Observer;

namespace OblaVo.ActiveObjects
{
    /// <summary>
    /// Observer wiring for classes that are not active objects themselves.
    /// </summary>
    public static class ActiveEventHelper
    {
        /// <summary>
        /// Registers the observer for all the child's events, when the child can be observed.
        /// </summary>
        public static void RegisterToChild(IObserver observer, object child)
        {
            IObservable observable = child as IObservable;
            if (observable != null)
                observable.Register(observer);
        }
    }
}

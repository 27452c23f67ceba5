using System;
using System.Reflection;

namespace OblaVo.Observer
{
    ///<summary>
    ///This simple wrapper class stores the WeakReference to the handler
    ///object's type and the method that it uses to implement the interface
    ///that contains the handler. For this architecture, the method and the
    ///interface will be the same thing. WeakDelegates will be stored inside
    ///multicast delegates and EventManagers.
    ///</summary>
    ///<remarks>
    ///MethodInfo objects could take a lot of memory, so we
    ///are just storing a string here.
    ///</remarks>
    [Serializable]
    public class WeakDelegate{
        ///<summary>
        ///WeakDelegates store a WeakReference by design.
        ///</summary>
        protected WeakReference mWeakRef;
        ///<summary>
        ///Last known hash code of the target, kept for when the target is collected.
        ///</summary>
        protected int mTargetHashCode;
        protected string mMethodName = string.Empty;


        ///<summary>
        ///Constructor for a WeakDelegate, which takes a delegate implemented
        ///by handler objects as its sole argument. This constructor uses the
        ///delegate's target (subscriberobject) to create the WeakReference
        ///and its method to use for reflection later to handle notifications
        ///if needed.
        ///</summary>
        ///<param name="d">The delegate whose target to go weak
        ///on.</param>
        ///<remarks>
        ///MethodInfo is a memory intensive thing, so we've decided
        ///to store the method's handle as a string.
        ///</remarks>
        ///<example>
        ///wd = new WeakDelegate(ChannelNotification);
        ///</example>
        public WeakDelegate(Delegate d){
            // Only the target is held weakly; a static method has a null target, and the next line
            // then throws.
            mWeakRef = new WeakReference(d.Target);
            // The hash is taken now so GetHashCode stays stable after the target is collected.
            mTargetHashCode = mWeakRef.Target.GetHashCode();
            mMethodName = d.Method.Name;
        }
        ///<summary>
        ///An alternative constructor for WeakDelegate. Takes a target
        ///object and a method name instead of a delegate as its arguments.
        ///</summary>
        ///<param name="target">The handler object to go weak on.</param>
        ///<param name="methodName">Name of the method used for
        ///reflection, which triggers the notification.</param>
        ///<example>
        ///wd = new WeakDelegate(myForm, "ChannelNotification");
        ///</example>
        public WeakDelegate(object target, string methodName){
            mWeakRef = new WeakReference(target);
            // A null target throws here as well, since Target is read straight back.
            mTargetHashCode = mWeakRef.Target.GetHashCode();
            mMethodName = methodName;
        }


        ///<summary>
        ///Invokes through refection from a handler object using an invoke target
        ///and the invoke arguments.
        ///</summary>
        ///<param name="args">Arguments to invoke with.</param>
        public void Invoke(object[] args){
            // If the target is collected after the liveness check, Target returns null and this
            // throws; callers test IsAlive first.
            mWeakRef.Target.GetType().InvokeMember(
                mMethodName,
                BindingFlags.InvokeMethod | BindingFlags.Public | 
                BindingFlags.NonPublic | BindingFlags.Instance,
                null,
                mWeakRef.Target,
                args
            );
        }


        ///<summary>
        ///Returns the handler target.
        ///</summary>
        public object Target{
            get{ return mWeakRef.Target; }
        }
        ///<summary>
        ///This is a quick debugging tool.
        ///</summary>
        public string TargetToString{
            get{ return mWeakRef.Target.ToString(); }
        }
        ///<summary>
        ///This is a quick debugging tool.
        ///</summary>
        public string TargetTypeFullName{
            get{ return mWeakRef.Target.GetType().FullName; }
        }


        ///<summary>
        ///Determines whether the handler target has not yet been
        ///garbage collected.
        ///</summary>
        public bool IsAlive{
            get{ return mWeakRef.IsAlive; }
        }


        ///<exclude/>
        ///<summary>
        ///Type specific compare function.
        ///</summary>
        ///<param name="obj">Object to compare this one to.</param>
        ///<returns>True if same WeakReference to an object and its method's are equal, otherwise false.</returns>
        public override bool Equals(object obj){
            if(obj == null || GetType() != obj.GetType()){
                return false;
            }

            WeakDelegate wd = (WeakDelegate)obj;
            // Reference comparison: two dead delegates compare equal when their method names
            // match, since both targets read as null.
            return wd.Target == mWeakRef.Target && mMethodName.Equals(wd.mMethodName);
        }

        ///<exclude/>
        ///<summary>
        ///Gets a hash code by combining the hash code of the weak reference found in
        ///mWeakRef as well as the method name in the mMethodName field. This method
        ///is needed in case that the weak reference is garbage collected, but this
        ///object is around. This hash code is a little more reliable, as it
        ///is updated when the Target is alive.
        ///</summary>
        ///<returns>int - hash code for the object.</returns>
        public override int GetHashCode(){
            // The stored hash is refreshed only while the target lives and is kept once it is
            // collected.
            if(mWeakRef != null && mWeakRef.IsAlive && mWeakRef.Target != null){
                mTargetHashCode = mWeakRef.Target.GetHashCode();
            }
            // The hash combines the target hash with the method name's hash, both turned into a
            // string, so matching delegates collide on purpose.
            return (mTargetHashCode.ToString() + mMethodName.GetHashCode()).GetHashCode();
        }
    }
}

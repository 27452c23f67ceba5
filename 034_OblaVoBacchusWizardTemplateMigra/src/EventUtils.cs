using System;
using OblaVo.ExceptionManagement;

namespace OblaVo.Bacchus.WizardTemplateMigrator
{
  /// <summary>
  /// Provides utility functions of an event based nature.
  /// </summary>
  public sealed class EventUtils
  {
    private EventUtils(){}

    /// <summary>
    /// Broadcasts the specified <see cref="Delegate"/> as an event, passing the specified event arguments.
    /// </summary>
    /// <param name="eventToBroadcast"></param>
    /// <param name="eventSender"></param>
    /// <param name="eventData"></param>
    public static void BroadcastEvent(Delegate eventToBroadcast, object eventSender, EventArgs eventData)
    {
      if (eventToBroadcast != null)
      {
        object[] callParams = new object[]{eventSender,eventData};
        
        // Each handler is called separately so one failing handler does not stop the rest.
        Delegate[] eventList= eventToBroadcast.GetInvocationList();

        foreach (Delegate currentDelegate in eventList)
        {
          try
          {
            InvokeDelegate(currentDelegate,callParams);
          }
          catch (Exception ex)
          {
            // Get the exception handled here, as we need to let the other delegates proceed and should
            // therefore not let the error bubble..
            UnhandledExceptionManager.HandleException(ex, null);
          }
        }
      }
    }
    
    /// <summary>
    /// Invokes the event delegate (so it only ever happens on the GUI thread).
    /// </summary>
    private static void InvokeDelegate(Delegate del, object[] args)
    {
      // Handlers whose target is a control are marshalled onto its thread; others run on the
      // calling thread, which for validation is the thread-pool thread.
      System.ComponentModel.ISynchronizeInvoke target = del.Target as System.ComponentModel.ISynchronizeInvoke;
      
      if (target != null)
      {
        if (target.InvokeRequired)
        {
          // make sure we are not calling it on a disposed thread (ie app is shutting down)
          try
          {
            // Invoke throws if the control's handle is gone, for example during shutdown; that
            // failure is ignored.
            target.Invoke(del, args);
          }
          catch
          {
            // gracefully handle the error
          }
        }
        else
        {
          del.DynamicInvoke(args);
        }
      }
      else
      {
        del.DynamicInvoke(args);
      }
    }
  }
}

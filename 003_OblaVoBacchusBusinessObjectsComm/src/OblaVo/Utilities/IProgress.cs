/*
 * Progress reporting contract with a message, current position, maximum and a settable cancel
 * flag. It has calls to initialise and update progress, and an event for each of those steps.
 */
namespace OblaVo.Utilities
{
    using System;

    public interface IProgress
    {
        string ProgressMessage
        {
            get; 
            set;
        }
        int Position 
        {
            get; 
            set;
        }
        bool Cancelled 
        {
            get; 
            set;
        }
        int ProgressMax 
        {
            get; 
            set;
        }

        void InitializeProgress( int progressMax );
        bool UpdateProgress( string progressMessage, int newPosition );
        event EventHandler OnUpdateProgress;
        event EventHandler OnInitializeProgress;
    }
}

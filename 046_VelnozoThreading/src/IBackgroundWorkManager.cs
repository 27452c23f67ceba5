/*
 * Describes a background work manager. Payloads go in through SubmitPayload, the request side is
 * driven by Start and Stop, and response handling has its own start and stop pair. Events report
 * errors, successes, queue-length changes, processed-payload counts and processing time.
 */
namespace Velnozo.Threading
{
	public interface IBackgroundWorkManager
	{
		event ErrorEventHandler Error;
		event SuccessEventHandler Success;
		event QueueLengthChangeEventHandler RequestQueueLengthChange;
		event QueueLengthChangeEventHandler ResponseQueueLengthChange;
		event ProcessedPayloadsEventHandler ProcessedPayloads;
		event ProcessingTimeEventHandler ProcessingTime;

	    int RequestQueueLength { get; }
		int ResponseQueueLength { get; }
		int CurrentPayloads { get; }

		ControllerState State { get;}

		int MaxBackgroundThreads { get; set; }

		int MaxPayloads { get; set; }

		void Start();
		void Stop();

		bool SubmitPayload(Payload p);

		void StartResponseProcessor();
		void StopResponseProcessor();

		void Dispose();

	}
}

using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.ComponentModel;
using System.Runtime.Remoting.Messaging;
using System.Reflection;
using System.Runtime.Remoting;
using System.Security.Permissions;
using System.Threading;
using OblaVo.CommonStructures;
using Velnozo.Threading.Queue;
using Velnozo.Threading.Processor;
using Velnozo.Threading.ServiceAgentManagement;

namespace Velnozo.Threading
{
	#region AsyncPayloadRunner

	/// <summary>
	/// Executes the payload asynchronously by just 
	/// taking it off the .NET ThreadPool for background execution
	/// </summary>
	public class AsyncPayloadRunner
	{
		private readonly ServiceAgentRegistry mServiceAgentRegistry;
		private readonly ServiceAgentManager mServiceAgentManager;

		public AsyncPayloadRunner( ServiceAgentRegistry registry )
		{
			mServiceAgentRegistry = registry;
			mServiceAgentManager = new ServiceAgentManager( mServiceAgentRegistry );
		}

		public void SubmitPayload( Payload p )
		{
			// This path is not subject to MaxPayloads, priority or BackgroundWorkManager.Start.
			ThreadPool.QueueUserWorkItem( ExecuteWork, p );
		}

		private void ExecuteWork( object data )
		{
			var p = (Payload) data;
			var agent = mServiceAgentRegistry.Find( p.ServiceAgentGuid );

			// if the serviceAgent has been unregistered 
			// because its no longer used, don't kick the work off
			// it is therefore important that the work being executed is atomic
			// and the payload execution can be safely aborted in the above scenario
			if( agent != null )
			{
				// InvokeMethodThroughReflection returns exceptions instead of throwing them. A
				// failing work method therefore normally reaches ProcessCompletedPayload as an
				// Exception result, not through EndInvoke.
				WorkMethod work = p.WorkMethod.InvokeMethodThroughReflection;
				// The delegate runs on a pool thread, and ProcessCompletedPayload receives an
				// AsyncResult, which the casts there rely on.
				work.BeginInvoke( p.TypesArgs, p.WorkMethodArgs,
								 ProcessCompletedPayload, p );
			}
		}

		/// <summary>
		/// event that is triggered when there is an error
		/// </summary>
		public event ErrorEventHandler Error;

		/// <summary>
		/// The exception is passed by ref so handlers can replace it. With no handlers it is left
		/// unchanged.
		/// </summary>
		private void OnError( ref Exception ex )
		{
			if( Error != null )
			{
				var e = new ErrorEventArgs( ex );
				Error( this, e );
				ex = e.Exception;
			}
		}

		private void ProcessCompletedPayload( IAsyncResult result )
		{
			var asyncResult = (AsyncResult) result;
			WorkMethod callBack = (WorkMethod) asyncResult.AsyncDelegate;

			/* EndInvoke is a synchronous call */
			object obj;
			try
			{
				// Anything the delegate still throws is rethrown here. It is caught so it follows
				// the same error path as a returned Exception.
				obj = callBack.EndInvoke( result );
			}
			catch( Exception ex )
			{
				obj = ex;
			}


			var p = (Payload) asyncResult.AsyncState;

			// if the serviceAgent has been unregistered 
			// due to it (i.e. the requestor) no longer being interested in the result of the
			// executed work...,
			// think of this like someone chasing a bus and waiting for it at the bus stop.
			// 1. the person chasing the bus is the service agent
			// 2. the bus is the request for work to be done
			// 3. the person waiting at the bus stop is the asyncpayload runner here.
			// If the person gets off the bus and walks away to do something else, 
			// the person waiting at the bus stop doesn't have much of a reason for waiting
			// they can therefore stop waiting for the bus and continue what they were doing
			if( obj is Exception )
			{
				Exception ex = obj as Exception;
				// Error handlers may swap the exception through ErrorEventArgs.Exception, and the
				// replacement is what the callback receives.
				OnError( ref ex );
				obj = ex;
			}

			// The agent is looked up again because it can be removed while the work ran. A removed
			// agent gets no callback, but Error has already been raised by this point.
			if( mServiceAgentRegistry.Find( p.ServiceAgentGuid ) != null )
			{
				// Exceptions are not rethrown; they reach the agent as an ordinary result object.
				mServiceAgentManager.PerformCallback( p, obj, OnError );
			}
		}

	}

	#endregion

	#region BackgroundWorkWrapper

	/// <summary>
	/// other helper classes inherit from BackgroundWorkWrapper 
	/// to provide light weight functionality needed in the UI;
	/// 
	/// for example we don't need the capacity to throttle when doing work.
	/// 
	/// this decouples and makes us more testable
	/// </summary>
	public class BackgroundWorkWrapper : IDisposable
	{
		private IBackgroundWorkManager mBackgroundWorkManager;
		/// <summary>
		/// Guids of agents with outstanding work. Each is removed once its result has been handled.
		/// </summary>
		private readonly List<Guid> mServiceAgents;

		private bool mDisposed;

		public BackgroundWorkWrapper( IBackgroundWorkManager backgroundWorkManager )
		{
			mBackgroundWorkManager = backgroundWorkManager;
			mServiceAgents = new List<Guid>();
		}

		private void UnregisterPendingServiceAgents()
		{
			mServiceAgents.Clear();
		}

		public void Dispose()
		{
			Dispose( true );
			GC.SuppressFinalize( this );
		}

		protected virtual void Dispose( bool disposing )
		{
			if( !mDisposed )
			{
				if( disposing )
				{
					if( mBackgroundWorkManager != null )
					{
						if( mServiceAgents.Count > 0 )
						{
							UnregisterPendingServiceAgents();
						}
					}

					// set members to null
					mBackgroundWorkManager = null;
				}
			}

			// prevent calling code from calling Dispose after already having called it
			mDisposed = true;
		}

		~BackgroundWorkWrapper()
		{
			Dispose( false );
		}

		/// <summary>
		/// Virtual so subclasses can supply another ProxyContextBase.
		/// </summary>
		protected virtual ProxyContextBase CreateProxyContext( string assemblyName, string className, string methodName, bool isStatic )
		{
			return new WorkMethodProxyContext( assemblyName, className, methodName, isStatic );
		}

		/// <summary>
		/// An Exception result goes to WorkException. Any other value, including null, goes to
		/// WorkComplete.
		/// </summary>
		protected virtual void DoProcessPayloadResult( object o )
		{
			var paramList = (PayloadResultParams)o;
			var result = paramList.RequestResult;

			if( result is Exception )
			{
				OnWorkException( new WorkExceptionEventArgs( result as Exception ) );
			}
			else
			{
				OnWorkComplete( new WorkCompleteEventArgs( result ) );
			}
		}

		private void ProcessPayloadResult( object o )
		{
			var paramList = (PayloadResultParams)o;

			try
			{
				DoProcessPayloadResult( o );
			}
			finally
			{
				// This runs in finally so the agent is released and its Guid dropped even when a
				// WorkComplete or WorkException handler throws.
				paramList.MyServiceAgent.UnRegister();
				mServiceAgents.Remove( paramList.MyServiceAgent.Guid );
			}
		}

		public void Sync( ServiceAgent agent, object result )
		{
			// if the service agent is the type that expects to 
			// synchronize with the UI thread, then queue the work
			// on the UI thread, else do it synchronously
			if( agent is GenericWorkServiceAgent )
			{
				var sa = (GenericWorkServiceAgent)agent;
				// The AsyncOperation was created when the agent was constructed, so the result is
				// handled on that thread's synchronization context, e.g. the UI thread. Post
				// returns without waiting.
				sa.AsyncOp.Post(ProcessPayloadResult, new PayloadResultParams { MyServiceAgent = agent, RequestResult = result });
			}
			else
			{
				// Other agent types are handled at once on the thread that delivered the callback.
				ProcessPayloadResult( new PayloadResultParams { MyServiceAgent = agent, RequestResult = result } );
			}

		}

		/// <summary>
		/// event which is fired when the background work being processed completes work without errors
		/// </summary>
		public event WorkCompleteHandler WorkComplete;

		/// <summary>
		/// event which is fired when the background work being processed results in an exception
		/// </summary>
		public event WorkExceptionHandler WorkException;

		protected virtual void OnWorkComplete( WorkCompleteEventArgs e )
		{
			if( WorkComplete != null )
			{
				WorkComplete( this, e );
			}
		}

		protected virtual void OnWorkException( WorkExceptionEventArgs e )
		{
			if( WorkException != null )
			{
				WorkException( this, e );
			}
		}

		internal bool BeginWork( RequestPriority priority, Type[] typeList, string assemblyName, string className, string methodName, bool isStatic, ServiceAgent serviceAgent, params object[] dataList )
		{
			var workProxy = CreateProxyContext( assemblyName, className, methodName, isStatic );
			return BeginWork( priority, workProxy, serviceAgent, typeList, dataList );
		}

		internal bool BeginWork( RequestPriority priority, ProxyContextBase workProxy, ServiceAgent serviceAgent, params object[] dataList )
		{
			// Null types make Payload derive them from the arguments' runtime types.
			return BeginWork( priority, workProxy, serviceAgent, null, dataList );
		}

		internal bool BeginWork( RequestPriority priority, ProxyContextBase workProxy, ServiceAgent serviceAgent,
								Type[] typeList, params object[] dataList )
		{
			// register the service agent to say it is being used for a request
			mServiceAgents.Add( serviceAgent.Guid );

			// GenericWorkServiceAgent declares a method with this callback name, so
			// ServiceAgentManager can find it on that agent by name.
			if( !mBackgroundWorkManager.SubmitPayload( new Payload( priority, workProxy, serviceAgent.Guid, new ServiceAgentContext( GenericWorkResponseAgent.CallbackMethodName ), typeList, dataList ) ) )
			{
				// Refused at MaxPayloads: no result will come, so the agent is released and its
				// Guid dropped here, as ProcessPayloadResult does once a result is handled.
				serviceAgent.UnRegister();
				mServiceAgents.Remove( serviceAgent.Guid );
				return false;
			}
			return true;
		}
	}


	public class PayloadResultParams
	{
		public ServiceAgent MyServiceAgent { get; set; }
		public object RequestResult { get; set; }
	}

	#endregion

	#region BackgroundWorkManager

	/// <summary>
	/// Responsible for scheduling the execution of Background Tasks and calling their callback 
	/// methods executed when background tasks compelte their work
	/// </summary>
	public class BackgroundWorkManager : IBackgroundWorkManager, IDisposable
	{
		#region Private members

		private readonly ServiceAgentRegistry mServiceAgentRegistry;
		private readonly ServiceAgentManager mServiceAgentManager;
		/// <summary>
		/// Defaults to a tenth of the pool's maximum worker threads, e.g. 1000 gives 100. Only the
		/// MaxBackgroundThreads setter forwards a value to mRequestProcessor.
		/// </summary>
		private int mMaxThreads = (GetMaxThreadPoolThreads()) / 10;
		private int mMaxPayloads = int.MaxValue;
		private int mProcessedPayloads;
		/// <summary>
		/// Guards CurrentPayloads, which caller threads raise and both processor threads lower.
		/// </summary>
		private readonly object mPayloadCountLock = new object();

		#region Queue management members
		/// <summary>
		/// Requests Queue; all requests for background work are stored here whilst they await processing
		/// </summary>
		private readonly IThreadSafeQueue<Payload> mRequestQueue = new RequestQueue();

		/// <summary>
		/// Results Queue; all results from background work are stored here whilst they await processing
		/// </summary>
		private readonly IThreadSafeQueue<ResponseQueueMessage> mResponseQueue = new ResponseQueue();
		#endregion

		#region Queue Processing Members
		/// <summary>
		/// Thread that reads from the RequestQueue and processes requests, 
		/// passing the responses it receives to the ResponseQueue
		/// </summary>
		private readonly RequestProcessor mRequestProcessor;

		/// <summary>
		/// Thread that reads from the ResponseQueue and processes results,
		/// invoking the callback methods in the ServiceAgents
		/// </summary>
		private readonly ResponseProcessor mResponseProcessor;

		/// <summary>
		/// Wait handle signalled by the SubmitPayload method to indicate there are 
		/// items in the RequestQueue awaiting processing
		/// </summary>
		private readonly EventWaitHandle mRequestQueueWaitHandle = new AutoResetEvent( false );

		/// <summary>
		/// Wait handle signalled every time a response is queued on the ResponseQueue
		/// </summary>
		private readonly EventWaitHandle mResponseQueueWaitHandle = new AutoResetEvent( false );
		#endregion

		private bool mIsDisposed;
		#endregion

		#region Events
		/// <summary>
		/// notify listeners (.i.e. UI) when there is an error
		/// </summary>
		public event ErrorEventHandler Error;

		/// <summary>
		/// notify listeners (.i.e. UI) when background processing has succeeded
		/// </summary>
		public event SuccessEventHandler Success;

		/// <summary>
		/// notify listeners (.i.e. UI) when the length of the request queue changes
		/// </summary>
		public event QueueLengthChangeEventHandler RequestQueueLengthChange;

		/// <summary>
		/// notify listeners (.i.e. UI) when the length of the response queue changes
		/// </summary>
		public event QueueLengthChangeEventHandler ResponseQueueLengthChange;

		/// <summary>
		/// notified when a total payload has been processed, both request and response
		/// </summary>
		public event ProcessedPayloadsEventHandler ProcessedPayloads;

		/// <summary>
		/// notified when a total payloads by guid processing time is complete
		/// </summary>
		public event ProcessingTimeEventHandler ProcessingTime;
		#endregion

		#region Event Triggers

		private void OnError( ref Exception ex )
		{
			if( Error != null )
			{
				var e = new ErrorEventArgs( ex );
				Error( this, e );
				ex = e.Exception;
			}
		}

		private void OnSuccess( object result )
		{
			if( Success != null )
			{
				Success( this, new SuccessEventArgs( result ) );
			}
		}

		private void OnRequestQueueLengthChange()
		{
			if( RequestQueueLengthChange != null )
			{
				RequestQueueLengthChange( this, new PerformanceCounterEventArgs( RequestQueueLength ) );
			}
		}

		private void OnResponseQueueLengthChange()
		{
			if( ResponseQueueLengthChange != null )
			{
				ResponseQueueLengthChange( this, new PerformanceCounterEventArgs( ResponseQueueLength ) );
			}
		}

		private void OnProcessedPayloads()
		{
			mProcessedPayloads++;

			if( ProcessedPayloads != null )
			{
				ProcessedPayloads( this, new PerformanceCounterEventArgs( mProcessedPayloads ) );
			}
		}

		private void OnProcessingTime( Payload p )
		{
			if( ProcessingTime != null )
			{
				// Whole seconds by integer division: 2999 ms reports 2, and anything under 1000 ms
				// reports 0.
				ProcessingTime( this, new TimePerformanceCounterEventArgs( p.ID, p.MillisecondsElapsed/1000 ) );
			}
		}
		#endregion

		#region Public Properties

		/// <summary>
		/// The number of payloads waiting to be processed
		/// </summary>
		public int RequestQueueLength
		{
			get { return mRequestQueue.Count; }
		}

		/// <summary>
		/// The number of payload responses waiting to be processed; ServiceAgent.WorkCallback methods waiting to be invoked
		/// </summary>
		public int ResponseQueueLength
		{
			get { return mResponseQueue.Count; }
		}

		/// <summary>
		/// The total number of payloads being processed 
		/// (both the requests for Background work and the request responses)
		/// </summary>
		public int CurrentPayloads { get; private set; }

		/// <summary>
		/// The state of the BackgroundWorkManager
		/// </summary>
		public ControllerState State { get; private set; }

		/// <summary>
		/// the number of threads that will be used for background processing
		/// </summary>
		public int MaxBackgroundThreads
		{
			get { return mMaxThreads; }
			set
			{
				// Values below 1 are ignored without error.
				if (value >= 1)
				{
					mRequestProcessor.MaxBackgroundThreads = value;
					mMaxThreads = value;
				}
			}
		}

		/// <summary>
		/// the number of payloads processed by the BackgroundWorkManager
		/// </summary>
		public int MaxPayloads
		{
			get { return mMaxPayloads; }
			set
			{
				// Zero and negative values are ignored. The default of int.MaxValue sets no
				// practical limit.
				if( value > 0 )
				{
					mMaxPayloads = value;
				}
			}
		}
		#endregion

		#region Public Functions
		/// <summary>
		/// Start the background processing
		/// </summary>
		public void Start()
		{
			State = ControllerState.Started;
			mRequestProcessor.Start();
			mResponseProcessor.Start();
		}

		/// <summary>
		/// stop the background processing
		/// </summary>
		public void Stop()
		{
			// Only the request side stops. Responses already queued are still delivered until
			// StopResponseProcessor is called.
			State = ControllerState.Stopped;
			mRequestProcessor.Stop();
		}

		/// <summary>
		/// queue up background work to be done at the RequestProcessor's
		/// next available oppurtunity
		/// </summary>
		/// <param name="p">The payload containing the information to do the background work</param>
		public bool SubmitPayload( Payload p )
		{
			if( mIsDisposed )
			{
				throw new ObjectDisposedException( "Dispose() has previously been called on the BackgroundWorkManager" );
			}

			// Once CurrentPayloads reaches MaxPayloads the payload is refused, nothing is queued
			// and false is returned, so callers must check the result. CurrentPayloads only falls
			// again on response completion or ServiceAgentNoLongerActive.
			lock( mPayloadCountLock )
			{
				if( CurrentPayloads < MaxPayloads )
				{
					// add to the RequestQueue
					mRequestQueue.Enqueue( p, p.Priority );
					OnRequestQueueLengthChange();

					// tell any listeners that a request was queued
					mRequestQueueWaitHandle.Set();
					CurrentPayloads++;
					return true;
				}
			}

			return false;
		}
		#endregion

		public BackgroundWorkManager(ServiceAgentRegistry serviceAgentRegistry)
		{
			// initialize to unstarted
			State = ControllerState.UnStarted;
			CurrentPayloads = 0;
			OnRequestQueueLengthChange();

			mServiceAgentRegistry = serviceAgentRegistry;
			mServiceAgentManager = new ServiceAgentManager( mServiceAgentRegistry );

			// create the RequestProcessor with the appropriate queues and wait handles
			mRequestProcessor = new RequestProcessor(mRequestQueue, mRequestQueueWaitHandle, mServiceAgentRegistry)
			                    	{
			                    		QueueLengthChangeDelegate = OnRequestQueueLengthChange,
			                    		ControllerCallBack = RequestProcessorPayloadCompletion,
			                    		ServiceAgentNoLongerActive = ServiceAgentNoLongerActive
			                    	};

			// create the ResponseProcessor with the appropriate queues and wait handles
			mResponseProcessor = new ResponseProcessor(mResponseQueue, mResponseQueueWaitHandle, mServiceAgentRegistry)
			                     	{
			                     		OnError = OnError,
			                     		OnSuccess = OnSuccess,
			                     		QueueLengthChangeDelegate = OnResponseQueueLengthChange,
			                     		ControllerCallBack = ResponseProcessorPayloadCompletion,
			                     		ServiceAgentNoLongerActive = ServiceAgentNoLongerActive
			                     	};
		}

		private static int GetMaxThreadPoolThreads()
		{
			int maxw, maxcp;
			// Only worker threads count; the completion port maximum is not used.
			ThreadPool.GetMaxThreads(out maxw, out maxcp);

			return maxw;
		}

		#region Event Handlers

		/// <summary>
		/// Callback Method to let the Controller know that the RequestProcessor has processed its payload completely
		/// </summary>
		/// <param name="p">The completed payload being processed</param>
		/// <param name="result">The result of processing the payload</param>
		private void RequestProcessorPayloadCompletion(Payload p, object result)
		{
			// queue the result on the ResponseQueue          
			mResponseQueue.Enqueue(new ResponseQueueMessage(p, result));

			OnResponseQueueLengthChange();

			// tell any listeners that a response was queued
			mResponseQueueWaitHandle.Set();

			OnResponseQueueLengthChange();
		}

		private void ResponseProcessorPayloadCompletion(Payload p, object result)
		{
			// tell the service agent that their request for work has been completed
			mServiceAgentManager.PerformCallback( p, result, OnError );

			// The count drops after the callback, so the payload still counts against MaxPayloads
			// while the agent handles its result.
			lock( mPayloadCountLock )
			{
				CurrentPayloads--;
			}
			OnProcessedPayloads();
			OnProcessingTime( p );
		}

		private void ServiceAgentNoLongerActive()
		{
			// Frees a slot for a payload whose agent is gone and will get no callback.
			lock( mPayloadCountLock )
			{
				CurrentPayloads--;
			}
		}
		#endregion

		public void StartResponseProcessor()
		{
			mResponseProcessor.Start();
		}

		public void StopResponseProcessor()
		{
			mResponseProcessor.Stop();
		}

		#region IDisposable implementation
		public void Dispose()
		{
			mRequestProcessor.Dispose();
			mResponseProcessor.Dispose();
			// From here on SubmitPayload throws ObjectDisposedException.
			mIsDisposed = true;
		}
		#endregion
	}

	#endregion

	#region ErrorEventArgs
	/// <summary>
	/// Event Args associated with Controller Errors
	/// </summary>
	public class ErrorEventArgs : EventArgs
	{
		public Exception Exception { get; set; }

		public ErrorEventArgs(Exception ex)
		{
			Exception = ex;
		}
	}
	#endregion

	#region InstanceWorkMethodProxyContext

	public class InstanceWorkMethodProxyContext : ProxyContextBase
	{
		public object mInvokeTarget;

		public InstanceWorkMethodProxyContext( object invokeTarget, string methodName )
			: base( methodName )
		{
			mInvokeTarget = invokeTarget;
		}

		protected override object GetInvokeTarget()
		{
			return mInvokeTarget;
		}
	}
	#endregion

	#region Logger

	public class Logger
	{
		/// <summary>
		/// Calls are compiled away unless the calling code defines the Test symbol.
		/// </summary>
		[Conditional( "Test" )]
		public static void Write( string message, string category )
		{
			Microsoft.Practices.EnterpriseLibrary.Logging.Logger.Write( message, category );
		}
	}

	#endregion

	#region LoggingCategory

	public class LoggingCategory
	{
		public static readonly string Controller = "Controller";
		public static readonly string RequestQueue = "RequestQueue";
		public static readonly string ResponseQueue = "ResponseQueue";
		public static readonly string RequestProcessor = "RequestProcessor";
		public static readonly string ResponseProcessor = "ResponseProcessor";
	}
	#endregion

	#region Payload
	/// <summary>
	/// Container Class around all the data needed to describe
	/// a Piece of background work to be done
	/// </summary>
	public class Payload
	{
		internal Guid ID { get; set; }

		/// <summary>
		/// The proxy describing the method to invoke
		/// </summary>
		internal ProxyContextBase WorkMethod { get; set; }

		/// <summary>
		/// The method to invoke that will notify a service agent
		/// that the work to be done is complete (and contains the result)
		/// </summary>
		internal ServiceAgentContext CallBackMethod { get; set; }

		/// <summary>
		/// The arguments the WorkMethodName method expects to be passed in
		/// </summary>
		internal object[] WorkMethodArgs { get; set; }

		/// <summary>
		/// The types of the arguments the WorkMethodName method expects to be passed in
		/// </summary>
		internal Type[] TypesArgs { get; set; }

		/// <summary>
		/// The ServiceAgent
		/// </summary>
		internal Guid ServiceAgentGuid { get; set; }

		private long mMillisecondsElapsed;
		public long MillisecondsElapsed
		{
			get { return mMillisecondsElapsed; }
		}

		/// <summary>
		/// Baseline for UpdateMillisecondsElapsed. Each update moves it to the latest reading.
		/// </summary>
		public int TickCount { get; set; }

		/// <summary>
		/// The priority for this request
		/// </summary>
		public RequestPriority Priority { get; set; }

		public Payload( RequestPriority priority, ProxyContextBase workMethod, Guid serviceAgentGuid, ServiceAgentContext callBackMethod, params object[] workerArgs )
		{
			ID = Guid.NewGuid();
			this.Priority = priority;
			this.WorkMethod = workMethod;
			this.ServiceAgentGuid = serviceAgentGuid;
			this.CallBackMethod = callBackMethod;
			this.WorkMethodArgs = workerArgs;
			this.TypesArgs = DeriveTypesFromData( this.WorkMethodArgs );
		}

		public Payload( RequestPriority priority, ProxyContextBase workMethod, Guid serviceAgentGuid, ServiceAgentContext callBackMethod,
						Type[] typesArgs, params object[] workerArgs )
		{
			ID = Guid.NewGuid();
			this.Priority = priority;
			this.WorkMethod = workMethod;
			this.ServiceAgentGuid = serviceAgentGuid;
			this.CallBackMethod = callBackMethod;
			this.WorkMethodArgs = workerArgs;

			// if the types array is null, then derive the array
			this.TypesArgs = typesArgs ?? DeriveTypesFromData( this.WorkMethodArgs );
		}

		/// <summary>
		/// Because the types of the data arguments are needed to look up the method for invoking later
		/// they are stored in memory
		/// </summary>
		private static Type[] DeriveTypesFromData( object[] parameters )
		{
			// Null arguments give an empty type array, which matches a parameterless method.
			var types = new Type[0];

			if( parameters != null )
			{
				types = new Type[parameters.Length];
				for( var ix = 0; ix < parameters.Length; ix++ )
				{
					// Runtime types are used, so every argument must be non-null; a null element
					// throws NullReferenceException in the Payload constructor. Pass explicit
					// types to select an overload by declared parameter types.
					types[ix] = parameters[ix].GetType();
				}
			}

			return types;
		}

		public override bool Equals( object obj )
		{
			// if the potential object is null or not of the same type,
			// then return false
			if( obj == null )
			{
				return false;
			}

			// This is an exact type match, so a subclass of Payload never equals a Payload.
			if( !obj.GetType().Equals( typeof( Payload ) ) )
			{
				return false;
			}

			var payloadToCompare = (Payload) obj;

			// ProxyContextBase and ServiceAgentContext do not override Equals, so these compare by
			// reference and require the same instances. Priority, ServiceAgentGuid and ID are not
			// compared.
			if( !WorkMethod.Equals( payloadToCompare.WorkMethod ) )
			{
				return false;
			}

			if( !CallBackMethod.Equals( payloadToCompare.CallBackMethod ) )
			{
				return false;
			}

			if( payloadToCompare.WorkMethodArgs == null || payloadToCompare.WorkMethodArgs.Length != WorkMethodArgs.Length )
			{
				return false;
			}

			// compare the contents of the array to ensure that they 
			// are all equal
			for( var ix = 0; ix < WorkMethodArgs.Length; ix++ )
			{
				// Arguments are compared element by element with their own Equals.
				if( !WorkMethodArgs[ix].Equals( payloadToCompare.WorkMethodArgs[ix] ) )
				{
					return false;
				}
			}

			// so yes the payloads are equal
			return true;
		}

		public override int GetHashCode()
		{
			return base.GetHashCode();
		}

		public void UpdateMillisecondsElapsed( int latestTickCount )
		{
			// The difference is taken in int before widening to long, so in the default unchecked
			// context a wrap still gives the true gap: from int.MaxValue - 100 to int.MinValue +
			// 50 adds 151. From 1000 to 1600 adds 600.
			mMillisecondsElapsed = mMillisecondsElapsed + (latestTickCount - TickCount );
			TickCount = latestTickCount;
		}

	}
	#endregion

	#region PerformanceCounterEventArgs
	public class PerformanceCounterEventArgs : EventArgs
	{
		public int Value { get; set; }

		public PerformanceCounterEventArgs(int value)
		{
			Value = value;
		}
	}
	#endregion

	#region ProxyContextBase

	public abstract class ProxyContextBase
	{
		private readonly string methodName;

		protected ProxyContextBase(string methodName)
		{
			this.methodName = methodName;
		}

		protected abstract object GetInvokeTarget();

		[ReflectionPermission(SecurityAction.Demand, Flags = ReflectionPermissionFlag.MemberAccess)]
		public object InvokeMethodThroughReflection( Type[] typesOfTargetMethod, object[] dataToPassIn )
		{
			// Exceptions are returned as the result and never thrown, so callers test the result
			// with "is Exception".
			try
			{
				var invokeTarget = GetInvokeTarget();
				var invokeType = GetInvokeType( invokeTarget );

				// The method is looked up by name and parameter types across public, non-public,
				// static and instance members, so typesOfTargetMethod picks the overload.
				var methodInfo = invokeType.GetMethod( methodName,
					BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.Static| BindingFlags.Instance, null, typesOfTargetMethod, null );
				
				return methodInfo.Invoke(invokeTarget, dataToPassIn);
			}
			catch( Exception ex )
			{
				// Reflection wraps the work method's own exception in a TargetInvocationException,
				// and unwrapping returns the original. Any other failure, such as a missing method
				// or type, comes back as the exception itself.
				if( ex.InnerException != null )
				{
					return ex.InnerException;
				}
				
				return ex;
			}
		}

		protected virtual Type GetInvokeType( object invokeTarget )
		{
			return invokeTarget.GetType();
		}
	}
	#endregion

	#region SuccessEventArgs
	/// <summary>
	/// contains the result of the background work requested
	/// </summary>
	public class SuccessEventArgs : EventArgs
	{
		public object Result { get; set; }

		public SuccessEventArgs(object result)
		{
			Result = result;
		}
	}
	#endregion

	#region TimePerformanceCounterEventArgs
	public class TimePerformanceCounterEventArgs
	{
		public Guid ID { get; set; }
		public long Time { get; set; }

		public TimePerformanceCounterEventArgs( Guid id, long time )
		{
			ID = id;
			Time = time;
		}
	}
	#endregion

	#region Work Manager

	/// <summary>
	/// Work Manager, Service Locator to locate Background Work Manager
	/// </summary>
	public class WorkManager : IDisposable
	{
		/// <summary>
		/// Created when the type is first used. Because the setter rejects null, Instance normally
		/// returns without taking the lock.
		/// </summary>
		private static WorkManager mDefaultManager = new WorkManager();

		private static readonly object mLockObject = new object();

		private readonly IBackgroundWorkManager mBackgroundWorkManager;

		/// <summary>
		/// ServiceAgentRegistry
		/// </summary>
		private readonly ServiceAgentRegistry mServiceAgentRegistry;

		/// <summary>
		/// AsyncPayloadRunner instance
		/// </summary>
		private readonly AsyncPayloadRunner mPayloadRunner;

		private bool mDisposed;

		public WorkManager()
		{
			mServiceAgentRegistry = new ServiceAgentRegistry();
			mBackgroundWorkManager = new BackgroundWorkManager( mServiceAgentRegistry );
			// Errors from both execution paths are forwarded to this manager's Error event, and
			// Dispose detaches them.
			mBackgroundWorkManager.Error += WorkError;

			mPayloadRunner = new AsyncPayloadRunner( mServiceAgentRegistry );
			mPayloadRunner.Error += WorkError;
		}

		/// <summary>
		/// Do the work and inform me when done
		/// </summary>
		public void DoBackgroundWorkNow( string assemblyName, string className, string methodName, bool isStatic, Guid serviceAgentGuid, 
			ServiceAgentContext callbackMethod, params object[] dataList )
		{
			DoBackgroundWorkNow( assemblyName, className, methodName, isStatic, serviceAgentGuid, callbackMethod, null, dataList );
		}

		public void DoBackgroundWorkNow( string assemblyName, string className, string methodName, bool isStatic, Guid serviceAgentGuid,
			ServiceAgentContext callbackMethod, Type[] types, params object[] dataList )
		{
			DoBackgroundWorkNow( new WorkMethodProxyContext( assemblyName, className, methodName, isStatic ), serviceAgentGuid, callbackMethod, types, dataList );
		}

		public void DoBackgroundWorkNow( ProxyContextBase workContext,
								Guid serviceAgentGuid, ServiceAgentContext callbackMethod, params object[] dataList )
		{
			DoBackgroundWorkNow(workContext, serviceAgentGuid, callbackMethod, null, dataList);
		}

		public void DoBackgroundWorkNow( ProxyContextBase workContext, 
			Guid serviceAgentGuid, ServiceAgentContext callbackMethod, Type[] types, params object[] dataList)
		{
			// Runs straight on the thread pool, bypassing the queue and MaxPayloads. The priority
			// is always Now.
			mPayloadRunner.SubmitPayload( new Payload( RequestPriority.Now, workContext, serviceAgentGuid, 
				callbackMethod, types, dataList ) );
		}

		public bool DoBackgroundWorkQueued(RequestPriority priority, string assemblyName, string className, string methodName, bool isStatic, Guid serviceAgentGuid, ServiceAgentContext callbackMethod, params object[] dataList)
		{
			return DoBackgroundWorkQueued( priority, new WorkMethodProxyContext( assemblyName, className, methodName, isStatic ), serviceAgentGuid, callbackMethod, null, dataList );
		}

		public bool DoBackgroundWorkQueued(RequestPriority priority, ProxyContextBase workContext, Guid serviceAgentGuid, ServiceAgentContext callbackMethod, params object[] dataList)
		{
			return DoBackgroundWorkQueued(priority, workContext, serviceAgentGuid, callbackMethod, null, dataList);
		}

		public bool DoBackgroundWorkQueued( RequestPriority priority, ProxyContextBase workContext, Guid serviceAgentGuid,
			ServiceAgentContext callbackMethod, Type[] typeList, params object[] dataList )
		{
			// Subject to the MaxPayloads limit in BackgroundWorkManager.SubmitPayload: false means
			// the work was refused and will never run or call back.
			return mBackgroundWorkManager.SubmitPayload(new Payload(priority, workContext, serviceAgentGuid, callbackMethod, typeList, dataList));
		}

		/// <summary>
		/// The service agent registry that the WorkManager uses
		/// </summary>
		public ServiceAgentRegistry MyServiceAgentRegistry
		{
			get { return mServiceAgentRegistry; }
		}

		public static WorkManager Instance
		{
			get
			{
				if( mDefaultManager != null )
				{
					return mDefaultManager;
				}

				lock( mLockObject )
				{
					if( mDefaultManager == null )
					{
						mDefaultManager = new WorkManager();
					}

					return mDefaultManager;
				}
			}
			set
			{
				if( value == null )
				{
					throw new ArgumentNullException( "value" );
				}

				lock( mLockObject )
				{
					// Replacing the default does not dispose the previous manager.
					mDefaultManager = value;
				}
			}
		}

		public void Start()
		{
			mBackgroundWorkManager.Start();
		}

		public void Stop()
		{
			mBackgroundWorkManager.Stop();
		}

		public int MaxPayloads
		{
			get { return mBackgroundWorkManager.MaxPayloads; }
			set { mBackgroundWorkManager.MaxPayloads = value; }
		}

		public int MaxBackgroundThreads
		{
			get { return mBackgroundWorkManager.MaxBackgroundThreads; }
			set { mBackgroundWorkManager.MaxBackgroundThreads = value; }
		}


		#region IDisposable Implementation

		public void Dispose()
		{
			Dispose( true );
			GC.SuppressFinalize( this );
		}

		protected virtual void Dispose( bool disposing )
		{
			if( !mDisposed )
			{
				if( disposing )
				{
					mBackgroundWorkManager.Error -= WorkError;
					mBackgroundWorkManager.Dispose();

					mPayloadRunner.Error -= WorkError;
				}
			}

			// prevent calling code from calling Dispose after already having called it
			mDisposed = true;
		}

		~WorkManager()
		{
			Dispose( false );
		}

		#endregion


		#region Event handling

		/// <summary>
		/// event which is raised when an error occurs while background work is processed
		/// </summary>
		public event ErrorEventHandler Error;

		/// <summary>
		/// New args are built here, so a replacement made by these handlers does not flow back to
		/// the inner source.
		/// </summary>
		private void OnError( Exception ex )
		{
			if( Error != null )
			{
				var e = new ErrorEventArgs( ex );
				Error( this, e );
			}
		}

		private void WorkError( object sender, ErrorEventArgs args )
		{
			OnError( args.Exception );
		}

		#endregion
	}

	#endregion

	#region WorkCompleteEventArgs
	public class WorkCompleteEventArgs : EventArgs
	{
		/// <summary>
		/// the data resulting from the background work being processed
		/// </summary>
		private readonly object mData;

		/// <summary>
		/// Accessor for data
		/// </summary>
		public object Data
		{
			get { return mData; }
		}

		public WorkCompleteEventArgs( object data )
		{
			mData = data;
		}
	}

	#endregion

	#region WorkExceptionEventArgs
	public class WorkExceptionEventArgs : EventArgs
	{
		/// <summary>
		/// Accessor/Mutator for MyException
		/// </summary>
		public Exception MyException { get; set; }

		public WorkExceptionEventArgs( Exception exception )
		{
			MyException = exception;
		}
	}
	#endregion

	#region WorkMethodProxyContext
	/// <summary>
	/// Represents a work method that we want to proxy.
	/// </summary>
	public class WorkMethodProxyContext : ProxyContextBase
	{
		private readonly string assemblyName;
		private readonly string className;

		/// <summary>
		/// true if the method to be proxied is static; otherwise it will need
		/// an instance of the object on which to invoke it.
		/// </summary>
		private readonly bool IsStatic;

		public WorkMethodProxyContext( string assemblyName, string className, string methodName, bool isStatic )
			: base( methodName )
		{
			this.assemblyName = assemblyName;
			this.className = className;
			IsStatic = isStatic;
		}

		public WorkMethodProxyContext( string assemblyName, string className, string methodName )
			: this( assemblyName, className, methodName, false )
		{
		}

		protected override object GetInvokeTarget()
		{
			if( IsStatic )
			{
				// Static methods need no target; GetInvokeType loads the type by name instead.
				return null;
			}

			// A new instance is created for every invocation from the type's public parameterless
			// constructor. className must be the namespace-qualified name.
			var remoteObject = Activator.CreateInstance( assemblyName, className );
			return remoteObject.Unwrap();
		}

		protected override Type GetInvokeType( object invokeTarget )
		{
			if( IsStatic )
			{
				// Assembly.GetType returns null for an unknown class name. The lookup then fails
				// inside InvokeMethodThroughReflection, and that failure is returned as the
				// result.
				var remoteAssembly = Assembly.Load(assemblyName);
				return remoteAssembly.GetType( className );
			}

			return invokeTarget.GetType();
		}
	}
	#endregion
}

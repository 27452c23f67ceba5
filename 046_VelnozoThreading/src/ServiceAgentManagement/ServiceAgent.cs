using System;
using System.ComponentModel;
using System.Reflection;
using System.Collections.Generic;

namespace Velnozo.Threading.ServiceAgentManagement
{
	#region GenericUIWorkResponseAgent

	/// <summary>
	/// This ServiceAgent is responsible for managing responses for clients that reside on the GUI thread.
	/// </summary>
	public class GenericUIWorkResponseAgent : GenericWorkResponseAgent
	{
		/// <summary>
		/// AsyncOp (handling cross-threading calls)
		/// </summary>
		private readonly AsyncOperation mAsyncOp;

		/// <summary>
		/// Constructor
		/// </summary>
		public GenericUIWorkResponseAgent(ServiceAgentRegistry agentRegistry) 
			: base(agentRegistry)
		{
			// Captures the current SynchronizationContext; with none, posts go to the thread pool.
			// The operation is never completed, so it can be posted to for every result.
			mAsyncOp = AsyncOperationManager.CreateOperation(null);
		}

		protected override void WorkCompletedCallback(object result)
		{
			// Returns at once, and OnWorkCompleted runs later on the captured context.
			mAsyncOp.Post(RaiseWorkCompleteOnCallingThread, result);
        }

		private void RaiseWorkCompleteOnCallingThread(object o)
		{
			OnWorkCompleted(o);
		}
	}
	#endregion

	#region GenericWorkResponseAgent

	/// <summary>
	/// This ServiceAgent will handle the response from a BackgroundWork request
	/// </summary>
	public class GenericWorkResponseAgent : ServiceAgent
	{
		/// <summary>
		/// well known method name to invoke
		/// </summary>
		public const string CallbackMethodName = "WorkCompletedCallback";

		/// <summary>
		/// Constructor
		/// </summary>
		public GenericWorkResponseAgent(ServiceAgentRegistry agentRegistry)
			: base(agentRegistry)
		{
		}

		/// <summary>
		/// method that is invoked when background work is complete
		/// </summary>
		protected virtual void WorkCompletedCallback(object result)
		{
			OnWorkCompleted(result);
		}
	}
	#endregion

	#region GenericWorkServiceAgent

	/// <summary>
	/// This ServiceAgent is responsible for managing responses for clients that reside on the GUI thread.
	///
	/// It decouples the creator of the Service Agent from the created service agents
	/// </summary>
	public class GenericWorkServiceAgent : ServiceAgent
	{	
		public GenericWorkServiceAgent(BackgroundWorkWrapper workWrapper, ServiceAgentRegistry registry)
			: base(registry)
		{
			mWorkWrapper = workWrapper;
			// BackgroundWorkWrapper.Sync posts through this operation, so construct the agent on
			// the thread that should handle its results.
			mAsyncOp = AsyncOperationManager.CreateOperation(null);
		}

		public AsyncOperation AsyncOp
		{
			get { return mAsyncOp; }
		}

		/// <summary>
		/// Found by name through GenericWorkResponseAgent.CallbackMethodName in
		/// ServiceAgentManager.
		/// </summary>
		protected virtual void WorkCompletedCallback(object result)
		{
			if (mWorkWrapper != null)
			{
				mWorkWrapper.Sync(this, result);
			}
		}

		/// <summary>
		/// method that is invoked to allow work manager to unregister using the service agent - disposing of it
		/// </summary>
		public override void UnRegister()
		{
			// After this, WorkCompletedCallback does nothing, so late results for this agent are
			// dropped.
			mWorkWrapper = null;
		}

		private BackgroundWorkWrapper mWorkWrapper;

		/// <summary>
		/// AsyncOp (handling cross-threading calls)
		/// </summary>
		private readonly AsyncOperation mAsyncOp;
	}
	#endregion

	#region ServiceAgent

	public abstract class ServiceAgent
	{
		/// <summary>
		///     Defines the WorkCompleted event this class exposes.
		/// </summary>
		public event WorkCompletedHandler WorkCompleted;

		protected void OnWorkCompleted(object result)
		{
			if (WorkCompleted != null)
			{
				WorkCompleted(this, new WorkResultArgs { Result = result });
			}
		}

		/// <summary>
		/// A Guid to uniquely identify this agent in the registry
		/// </summary>
		private readonly Guid mGuid = Guid.NewGuid();

		/// <summary>
		/// The ServiceAgentRegistry with which this agent will be registered
		/// </summary>
		private readonly ServiceAgentRegistry mAgentRegistry;

		protected ServiceAgent(ServiceAgentRegistry agentRegistry)
		{
			mAgentRegistry = agentRegistry;

			// register if we're not already
			if (agentRegistry != null)
			{
				// With a null registry the agent is never registered, so no callback can find it.
				agentRegistry.Register(this);
			}
		}

        public virtual Guid Guid
		{
			get { return mGuid; }
		}

        public virtual ServiceAgentRegistry ServiceAgentRegistry
		{
			get { return mAgentRegistry; }
		}

		/// <summary>
		/// invoked when the agent is no longer used; does nothing by default
		/// </summary>
		public virtual void UnRegister()
		{
			
		}
	}

	#endregion

	#region WorkResultArgs

	/// <summary>
	/// Event args associated with the result of Background work
	/// </summary>
	public class WorkResultArgs : EventArgs
	{
		/// <summary>
		/// The result of the background work
		/// </summary>
		public object Result { get; set; }
	}
	#endregion

	#region ServiceAgentContext

	public class ServiceAgentContext
	{
		private string methodToInvoke;

		public string MethodToInvoke
		{
			get { return methodToInvoke; }
		}

		public ServiceAgentContext( string methodToInvoke )
		{
			this.methodToInvoke = methodToInvoke;
		}
	}
	#endregion

	#region ServiceAgentManager

	public class ServiceAgentManager
	{
		/// <summary>
		/// The ServiceAgentRegistry with which to interact
		/// </summary>
		private readonly ServiceAgentRegistry mAgentRegistry;

		/// <summary>
		/// Constructor; takes in the agent registry with which to interact
		/// </summary>
		public ServiceAgentManager( ServiceAgentRegistry registry )
		{
			mAgentRegistry = registry;
		}

		public void PerformCallback( Payload payload, object result, OnErrorMethod errorMethod )
		{
			var work = mAgentRegistry.Find( payload.ServiceAgentGuid );

			if( work == null )
			{
				// Sounds very unrecoverable ...
				var ex = new Exception( "ServiceAgent is not registered with the ServiceAgentRegistry" );
				// A missing agent is reported through errorMethod, not thrown, and the callback is
				// skipped.
				errorMethod( ref ex );
				return;
			}

			var methodToCall = payload.CallBackMethod.MethodToInvoke;
			// The callback is matched by name only. It must exist on the agent's runtime type and
			// take one argument, and two overloads of that name make GetMethod throw
			// AmbiguousMatchException.
			var worker = work.GetType().GetMethod(
				methodToCall,
				BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic );

			// Exceptions thrown by the callback propagate wrapped in TargetInvocationException;
			// only a returned Exception goes to errorMethod. Void callbacks return null.
			var thingToReturn = worker.Invoke(work, new object[] { result });

			if( thingToReturn is Exception )
			{
				var exception = thingToReturn as Exception;
				errorMethod( ref exception );
			}
		}
	}
	#endregion

	#region ServiceAgentRegistry

	/// <summary>
	/// The ServiceAgentRegistry class contains functions to manage ServiceAgents.
	/// </summary>
	public class ServiceAgentRegistry
	{
		/// <summary>
		/// The dictionary of registered agents
		/// </summary>
		private readonly IDictionary<Guid, ServiceAgent> registeredAgents = new Dictionary<Guid, ServiceAgent>();

		//The mLock object to synchronize changes
		private readonly object mLock = new object();

		/// <summary>
		/// Constructor
		/// </summary>
		public ServiceAgentRegistry()
		{
		}

		/// <summary>
		/// Find a particular agent within the registry
		/// </summary>
		/// <param name="serviceAgentGuid">Guid to Uniquely identify the agent in the registry</param>
		/// <returns>The Service Agent or null if it is not registered</returns>
		public ServiceAgent Find( Guid serviceAgentGuid )
		{
			ServiceAgent agent;
			lock( mLock )
			{
				// TryGetValue leaves agent null when the Guid is not registered.
				registeredAgents.TryGetValue( serviceAgentGuid, out agent );
			}
			return agent;
		}

		/// <summary>
		/// Registers an agent within the Registry
		/// </summary>
		public void Register( ServiceAgent agentToRegister )
		{
			// Guid is virtual, so overrides must return a non-empty value.
			if( agentToRegister.Guid.Equals( Guid.Empty) )
			{
				throw (new ArgumentException( "UnableToRegisterServiceAgentWithEmptyGuid" ) );
			}

			lock( mLock )
			{
				// Dictionary.Add, so registering the same Guid twice throws ArgumentException.
				registeredAgents.Add( agentToRegister.Guid, agentToRegister );
			}
		}

		/// <summary>
		/// Removes an agent from the Registry
		/// </summary>
		public void Remove( Guid agentToRemove )
		{
			lock( mLock )
			{
				registeredAgents.Remove( agentToRemove );
			}
		}

        public int ActiveServiceAgentsCount
		{
			get
			{
				return registeredAgents.Count;
			}
		}
	}
	#endregion
}

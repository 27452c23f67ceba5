/*
 * Exposes training operations as a web service: listing non-archived course templates, gathering
 * outstanding requirements for a set of courses, and adding a completed training event. Each
 * operation runs inside a performance counter scope, validates its parameters, then opens a
 * ServiceSession from the token that stays open while business objects are loaded or saved.
 * Business objects are translated into contract types before they are returned. When adding an
 * event, translation problems and save exceptions are returned as broken rules on the submitted
 * contract rather than thrown to the caller.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using IxteLin.Contracts.Service;
using IxteLin.Contracts.Data;
using IxteLin.Core.ExceptionHandling;
using IxteLin.Core.Sessions;
using IxteLin.Core.EntityTranslators;
using IxteLin.Core.Utils;
using IxteLin.Core.Utils.ManagedLists;
using IxteLin.Services;
using System.ServiceModel;
using System.ServiceModel.Activation;

using OblaVo.Bacchus.BusinessObjects.Training;
using OblaVo.Bacchus.BusinessObjects.TrainingCommon;
using OblaVo.Bacchus.BusinessObjects.CommonTypes;
using OblaVo.Bacchus.BusinessObjects.Common;
using OblaVo.Bacchus.Security.Common;

using TrainingEvent = IxteLin.Contracts.Data.TrainingEvent;
using TrainingEventTemplate = IxteLin.Contracts.Data.TrainingEventTemplate;

namespace IxteLin.Services
{
	[AspNetCompatibilityRequirements(RequirementsMode = AspNetCompatibilityRequirementsMode.Allowed)]
	[ErrorHandlerBehavior]
	[ServiceBehavior(Namespace = "http://www.services.example/IxteLin/v1.2/")]
	public class Training : ServiceBase, ITraining
	{
		public TrainingEventTemplate[] GetCourses(string token)
		{
			using (new PerformanceCounterHelper("Training.GetCourses", CounterType.Standard))
			{
				// The token is checked before it is used to open the session below.
				ParameterValidation.ValidateParams(new List<object> { token }, new List<string> { "token" });
				using (new ServiceSession(token))
				{
					// Only templates whose IsArchived field is false are returned.
					return TrainingEventTemplateTranslator.ObjectListToContractList(TrainingEventTemplatesList.GetTrainingEventTemplatesList(new OblaVo.Filters.Conditions.SimpleCondition("TrainingEventTemplate.IsArchived", OblaVo.Filters.Conditions.Operator.IsFalse)));
				}
			}
		}

		public OutstandingRequirement[] GetOutstandingRequirements(string token, int[] courseIDs)
		{
			using (new PerformanceCounterHelper("Training.GetOutstandingRequirements", CounterType.Standard))
			{
				ParameterValidation.ValidateParams(new List<object> { token }, new List<string> { "token" });
				using (new ServiceSession(token))
				{
					List<OutstandingRequirement> outstandingRequirements = new List<OutstandingRequirement>();
					
					// Each course's possible attendees are appended by the translator into one
					// shared list, so the results for all courses come back in a single array,
					// grouped in the order of courseIDs.
					foreach (int courseID in courseIDs)
					{
						OutstandingRequirementItemTranslator.ObjectListToContractList(PossibleAttendeesList.GetPossibleAttendeesList(new OblaVo.Filters.Conditions.SimpleCondition(), courseID, true), courseID, outstandingRequirements);
					}

					return outstandingRequirements.ToArray();
				}
			}
		}

		public TrainingEvent AddCompletedEvent(string token, TrainingEvent newEvent)
		{
			using (new PerformanceCounterHelper("Training.AddCompletedEvent", CounterType.Custom))
			{
				ParameterValidation.ValidateParams(new List<object> { token, newEvent }, new List<string> { "token", "newEvent" });

				using (ServiceSession serviceSession = new ServiceSession(token))
				{
					OblaVo.Bacchus.BusinessObjects.Training.TrainingEvent trainingEvent = null;
					TrainingEvent returnTrainingEvent = null;
					List<BrokenRule> brokenRules = new List<BrokenRule>();

					ReferenceListItemResolver rlir = new ReferenceListItemResolver();

					OblaVo.Bacchus.BusinessObjects.Training.TrainingEvent trainingEventObject = OblaVo.Bacchus.BusinessObjects.Training.TrainingEvent.NewTrainingEvent();
					// The add permission is checked against a new, empty object before any
					// contract data is copied into it.
					serviceSession.VerifyPermission(SecurableCommandID.TrainingEventCanAdd, trainingEventObject.ExtendedSecurityInfo);

					TrainingEventTranslator translator = new TrainingEventTranslator();
					
					IEnumerable<BrokenRule> translationBrokenRules = translator.UpdateObjectFromContract(ref trainingEventObject, newEvent);
					
					trainingEventObject.CheckAllRules();
					trainingEventObject.GetAllBrokenRules();

					// Only the translator's broken rules decide whether saving is skipped. For
					// example, if translation yields one rule, Save is never called and the caller
					// gets newEvent back carrying that one rule.
					if (translationBrokenRules.Any())
					{
						brokenRules.AddRange(translationBrokenRules);
					}
					else
					{
						try
						{
							trainingEvent = (OblaVo.Bacchus.BusinessObjects.Training.TrainingEvent)trainingEventObject.Save();
							// If Save returns null, an empty contract is returned instead of null.
							returnTrainingEvent = trainingEvent != null ? translator.ObjectToContract(trainingEvent) : new TrainingEvent();
						}
						catch (Exception exception)
						{
							// A failed save becomes an error-severity broken rule carrying the
							// exception message.
							brokenRules.Add(new BrokenRule { Description = exception.Message, Severity = BrokenRuleSeverity.Error });
						}
					}

					// On any broken rule the caller's own newEvent is returned, so callers detect
					// failure by a non-empty BrokenRules array.
					if (brokenRules.Count > 0)
					{
						newEvent.BrokenRules = brokenRules.ToArray();
						
						return newEvent;
					}

					return returnTrainingEvent;
				}
			}
		}
	}
}

/*
 * Contract for an audit finding: read-only identity, finding type, number, text, status,
 * closability and the question it was raised from, plus operations to update it against a parent
 * business object, clone, detach and delete it.
 */
using OblaVo.Bacchus.BusinessObjects.Common;

namespace OblaVo.Bacchus.BusinessObjects.Audits
{
	public interface IFinding
	{
        int ID { get;}
        
        int OccurrenceIncidentID { get; }

		AuditFindingType AuditFindingType { get;}

		/// <summary>
		/// Full type Name
		/// </summary>
		string Type { get;}

		string Number { get;}

		string Details { get; }

        string Status { get; }

		bool CanClose { get;}

        int RaisedFromQuestionID { get; }

		/// <summary>
		/// Audit question text
		/// </summary>
		string RaisedFromQuestion { get;}

		void Update(BacchusBusinessBase parent, UpdateEventArgs updateArgs);

		object Clone();

		void Detach();

        void DeleteFinding();

	}
}

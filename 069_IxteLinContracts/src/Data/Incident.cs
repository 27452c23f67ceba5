/*
 * Carries one incident record with its identifying fields, dates, cost and time totals and status
 * text. It also holds nested occurrences, classifications, risk assessments, costs, notes,
 * attachments, stages and a related document status. It is a field-only data contract, and every
 * member uses EmitDefaultValue = false.
 */
namespace IxteLin.Contracts.Data
{
   using System;
   using System.Runtime.Serialization;

   [DataContract(Namespace = "http://www.lorbelia.example/IxteLin/v1.2/")]
   public class Incident
   {
      [DataMember(EmitDefaultValue = false)]
      public int ID;

      [DataMember(EmitDefaultValue = false)]
      public string Number;

      [DataMember(EmitDefaultValue = false)]
      public string ClosedByPerson;

      /// <summary>
      /// ClosedDate, TargetDate, EventDate, DateCreated and ReportSent are non-nullable, so an
      /// unset date is DateTime.MinValue, which is omitted and reads back as MinValue; only
      /// ModifiedDateTime at the end is nullable.
      /// </summary>
      [DataMember(EmitDefaultValue = false)]
      public DateTime ClosedDate;

      [DataMember(EmitDefaultValue = false)]
      public string Currency;

      /// <summary>
      /// A TotalCost of 0m and a TotalTime of 0 are omitted, and Currency is a separate string that
      /// is not checked against the cost here.
      /// </summary>
      [DataMember(EmitDefaultValue = false)]
      public decimal TotalCost;

      [DataMember(EmitDefaultValue = false)]
      public int TotalTime;

      [DataMember(EmitDefaultValue = false)]
      public DateTime TargetDate;

      [DataMember(EmitDefaultValue = false)]
      public DateTime EventDate;

      [DataMember(EmitDefaultValue = false)]
      public DateTime DateCreated;

      [DataMember(EmitDefaultValue = false)]
      public string Department;

      [DataMember(EmitDefaultValue = false)]
      public bool HasMainOccurrence;

      [DataMember(EmitDefaultValue = false)]
      public bool IsMandatoryReport;

      [DataMember(EmitDefaultValue = false)]
      public bool IsOverdue;

      [DataMember(EmitDefaultValue = false)]
      public string Status;

      [DataMember(EmitDefaultValue = false)]
      public string Owner;

      [DataMember(EmitDefaultValue = false)]
      public int OwnerId;

      [DataMember(EmitDefaultValue = false)]
      public string ReportTypeName;

      [DataMember(EmitDefaultValue = false)]
      public DateTime ReportSent;

      [DataMember(EmitDefaultValue = false)]
      public string Priority;

      [DataMember(EmitDefaultValue = false)]
      public string RegulatorNumber;

      [DataMember(EmitDefaultValue = false)]
      public string Title;

      /// <summary>
      /// Occurrences and OccurrenceIDs are independent members, and nothing here keeps the ID array
      /// in step with the nested objects.
      /// </summary>
      [DataMember(EmitDefaultValue = false)]
      public Occurrence[] Occurrences;

      [DataMember(EmitDefaultValue = false)]
      public int[] OccurrenceIDs;

      [DataMember(EmitDefaultValue = false)]
      public Classification[] Classifications;

      [DataMember(EmitDefaultValue = false)]
      public RiskAssessment[] RiskAssessments;

      [DataMember(EmitDefaultValue = false)]
      public IncidentCost[] Costs;

      [DataMember(EmitDefaultValue = false)]
      public Note[] Notes;

      [DataMember(EmitDefaultValue = false)]
      public Attachment[] Attachments;

      [DataMember(EmitDefaultValue = false)]
      public IncidentStage[] Stages;

      [DataMember(EmitDefaultValue = false)]
      public DocumentRevisionStatus RelatedDocument;

      [DataMember(EmitDefaultValue = false)]
      public DateTime? ModifiedDateTime;
   }
}

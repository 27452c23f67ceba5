/*
 * Pairs a course ID and a person ID with a target date; all three members are always serialized,
 * even at default values.
 */
namespace IxteLin.Contracts.Data
{
  using System;
  using System.Runtime.Serialization;
  using System.ServiceModel;
  using IxteLin.Contracts.Data;
  
  [DataContract(Namespace = "http://www.qualitysuite.example/IxteLin/v1.2/")]
  public class OutstandingRequirement
  {
    [DataMember]
    public int CourseID;

    [DataMember]
    public int PersonID;

    [DataMember]
    public DateTime TargetDate;
  }
}

/*
 * Summary contract for an incident record, built on IBacchusBusinessBase. Most related entities
 * appear as a writable integer ID paired with a read-only name or path for display, such as
 * FaultCategoryID and FaultCategoryPath. Dates appear twice: as a writable string and as a
 * read-only DateTime, for example ClosedDate and ClosedDateTime.
 */
using System;

namespace OblaVo.Bacchus.BusinessObjects.Common
{
	public interface IIncidentSummary : IBacchusBusinessBase
	{
		  /// <summary>
		  /// To change a related entity, set its ID. The matching name or path has no setter here,
		  /// so callers cannot change it directly.
		  /// </summary>
		  int                         ClosedByPersonID                          { get; set; }
		  string                      ClosedByPersonName                        { get; }
		  /// <summary>
		  /// DateTime form of ClosedDate. Only the string form can be set through this interface.
		  /// </summary>
		  DateTime                    ClosedDateTime                            { get; }
		  string                      ClosedDate                                { get; set; }
		  string                      Details                                   { get; set; }
		  /// <summary>
		  /// Fault category, incident source type, resolution, root cause, severity and status all
		  /// follow the same pattern of a writable ID with a read-only path or name.
		  /// </summary>
		  int                         FaultCategoryID                           { get; set; }
		  string                      FaultCategoryPath                         { get; }
		  string                      Number                                    { get; set; }
		  int                         IncidentSourceTypeID                      { get; set; }
		  string                      IncidentSourceTypePath                    { get; }
		  int                         OwnerPersonID                             { get; set; }
		  string                      OwnerPersonName                           { get; }
		  /// <summary>
		  /// RaisedAgainst is a free writable string. It sits beside separate IDs for the
		  /// department, area of standard, person, process, product or service, and supplier the
		  /// incident is raised against.
		  /// </summary>
		  string                      RaisedAgainst                             { get; set; }
		  string                      RaisedAgainstDepartmentPath               { get; }
		  int                         RaisedAgainstDepartmentID                 { get; set; }
		  int                         RaisedAgainstAreaOfStandardID             { get; set; }
		  string                      RaisedAgainstAreaOfStandardPath           { get; }
		  int                         RaisedAgainstPersonID                     { get; set; }
		  string                      RaisedAgainstPersonName                   { get; }
		  /// <summary>
		  /// Processes and products or services pair their ID with a description rather than a path
		  /// or name.
		  /// </summary>
		  string                      RaisedAgainstProcessDescription           { get; }
		  int                         RaisedAgainstProcessID                    { get; set; }
		  string                      RaisedAgainstProductServiceDescription    { get; }
		  int                         RaisedAgainstProductServiceID             { get; set; }
		  int                         RaisedAgainstSupplierID                   { get; set; }
		  string                      RaisedAgainstSupplierPath                 { get; }
		  /// <summary>
		  /// RaisedBy is a writable string. The Raising IDs below identify the contact, customer or
		  /// person who raised the incident, each with a read-only display value.
		  /// </summary>
		  string                      RaisedBy                                  { get; set; }
		  string                      RaisedDate                                { get; set; }
		  DateTime                    RaisedDateTime                            { get; }
		  int                         RaisingContactID                          { get; set; }
		  string                      RaisingContactName                        { get; }
		  int                         RaisingCustomerID                         { get; set; }
		  string                      RaisingCustomerPath                       { get; }
		  /// <summary>
		  /// RaisingName is read-only and has no ID of its own.
		  /// </summary>
		  string                      RaisingName                               { get; }
		  int                         RaisingPersonID                           { get; set; }
		  string                      RaisingPersonName                         { get; }
		  int                         ResolutionID                              { get; set; }
		  string                      ResolutionPath                            { get; }
		  int                         RootCauseID                               { get; set; }
		  string                      RootCausePath                             { get; }
		  int                         SeverityID                                { get; set; }
		  string                      SeverityName                              { get; }
		  int                         StatusID                                  { get; set; }
		  string                      StatusName                                { get; }
		  /// <summary>
		  /// TargetDate uses the same pairing of string and DateTime as the raised and closed
		  /// dates.
		  /// </summary>
		  string                      TargetDate                                { get; set; }
		  DateTime                    TargetDateTime                            { get; }
		  /// <summary>
		  /// Read-only flag; the interface leaves the rule for being overdue to the implementer.
		  /// </summary>
		  bool                        IsOverdue                                 { get; }
	}
}

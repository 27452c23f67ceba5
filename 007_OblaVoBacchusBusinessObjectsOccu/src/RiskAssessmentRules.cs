/*
 * A validation rule that keeps the four risk assessment values either all set or all empty, and
 * checks them for completeness once a performed date is present.
 */
using System.ComponentModel;
using Csla.Validation;
using OblaVo.Bacchus.BusinessObjects.Core;
using OblaVo.CommonInterfaces;

namespace OblaVo.Bacchus.BusinessObjects.Occurrences
{
  public static class RiskAssessmentRules
  {
    /// <summary>
    /// When the <see cref="IRiskAssessment.MatrixUsed"/> is set, then all RA fields must be set.
    /// </summary>
    /// <param name="target">The risk assessment</param>
    /// <param name="e">The calling property name</param>
    public static bool RiskAssessmentFieldsRequiredRule( object target, RuleArgs e )
    {
      // The cast throws InvalidCastException for a target that does not implement IRiskAssessment.
      var riskAssessment = ( IRiskAssessment )target;

      var matrixUsed = !string.IsNullOrEmpty( riskAssessment.MatrixUsed );
      var xValue = !string.IsNullOrEmpty( riskAssessment.MatrixXValue );
      var yValue = !string.IsNullOrEmpty( riskAssessment.MatrixYValue );
      var riskValue = !string.IsNullOrEmpty( riskAssessment.RiskValue );

      var passed = true;

      // Each case can fail only the property being checked, and only when that property is empty
      // while another of the four is set. For example, with MatrixUsed "M1" and the rest empty,
      // MatrixUsed passes, but MatrixXValue, MatrixYValue and RiskValue each fail. With all four
      // empty, every case passes, and any other property name passes.
      switch ( e.PropertyName )
      {
        case "MatrixUsed":
          if ( !matrixUsed && ( xValue || yValue || riskValue ) )
          {
            passed = false;
            e.Description = Strings.SMatrixUsedValueNotSupplied;
          }
          break;

        case "MatrixXValue":
          if ( !xValue && ( matrixUsed || yValue || riskValue ) )
          {
            passed = false;
            e.Description = Strings.SMatrixXValueNotSupplied;
          }
          break;

        case "MatrixYValue":
          if ( !yValue && ( matrixUsed || xValue || riskValue ) )
          {
            passed = false;
            e.Description = Strings.SMatrixYValueNotSupplied;
          }
          break;

        case "RiskValue":
          if ( !riskValue && ( matrixUsed || xValue || yValue ) )
          {
            passed = false;
            e.Description = Strings.SMatrixRiskValueNotSupplied;
          }
          break;

        case "PerformedDate":
          // A target of another type, or an empty PerformedDate, passes. Otherwise the rule fails
          // when MatrixUsed, MatrixYValue or RiskValue is empty.
          var parent = target as OccurrenceIncidentRiskAssessment;

          if ( ( parent != null ) && !string.IsNullOrEmpty( parent.PerformedDate ) )
          {
            if ( !matrixUsed || !yValue || !riskValue )
            {
              passed = false;
              e.Description = Strings.SMatrixPerformedDateNotComplete;
            }
          }
          break;
      }

      return passed;
    }
  }
}

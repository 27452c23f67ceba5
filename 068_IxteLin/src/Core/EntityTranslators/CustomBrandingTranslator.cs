/*
 * Projects CustomBranding into CustomBrandingInfo. Image presence becomes a flag set when
 * ImageFileName is non-empty, and Version is formatted with invariant culture so the text doesn't
 * vary by server locale.
 */
using System;
using OblaVo.Bacchus.BusinessObjects.Core;
using IxteLin.Contracts.Contracts.Data;
using System.Globalization;

namespace IxteLin.Core.EntityTranslators
{
  public class CustomBrandingTranslator
  {
    public static CustomBrandingInfo ObjectToContract(CustomBranding branding)
    {
      return new CustomBrandingInfo
      {
        BackColour = branding.BackColour,

        HasImageData = !String.IsNullOrEmpty(branding.ImageFileName),

        Version = branding.Version.ToString(CultureInfo.InvariantCulture)
      };
    }
  }
}

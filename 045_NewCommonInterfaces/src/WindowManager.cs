/*
 * Declares the delegate that opens a window by form key and extra data.
 */
using OblaVo.Bacchus.NewCommonInterfaces;

using OblaVo.Filters.Conditions;

public delegate OblaVo.Bacchus.NewCommonInterfaces.ICommonDataForm GetWindowDelegate(string formKey, object additionalData);

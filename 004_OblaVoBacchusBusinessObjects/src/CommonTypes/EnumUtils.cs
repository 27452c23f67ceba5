/*
 * Builds display labels for an enum's members by formatting each member into a resource key and
 * looking that key up.
 */
using System;
using System.Resources;

namespace OblaVo.Bacchus.BusinessObjects.CommonTypes
{
	public sealed class EnumUtils
	{
		#region Static Methods
		public static string[] GetLabels(System.Resources.ResourceManager resources, Type enumType, Enum instance, string resStringFormat)
		{
			System.Reflection.FieldInfo[] fieldInfos = enumType.GetFields();
			string[] labels = new string[fieldInfos.Length - 1];
			
			for(int i=1; i<fieldInfos.Length; i++) // ignore the Enum Value
			{
				// With the format "Color_{0}", a member Red becomes the key "Color_Red"; a missing
				// key leaves a null label.
				string resString = string.Format(resStringFormat, fieldInfos[i].GetValue(instance));
				labels[i-1] = resources.GetString(resString);
			}

			return labels;
		}
		#endregion
	}
}

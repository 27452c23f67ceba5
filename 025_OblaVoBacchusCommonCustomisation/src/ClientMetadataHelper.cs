namespace OblaVo.Bacchus.Common.Customisation
{
    using System;
    using System.Collections.Generic;
    using System.Linq;
    using OblaVo.Bacchus.BusinessObjects.CommonTypes.ClientMetadata;

    /// <summary>
    /// Provides methods to assist client operations on server-based metadata.
    /// </summary>
    /// <remarks>
    /// This may go into the client at a later stage. GetBaseObjectCustomisationPath belongs in the client.
    /// </remarks>
    public static class ClientMetadataHelper
    {
        /// <summary>
        /// Get customisation path for the base object defined by the nested binding path.
        /// </summary>
        /// <param name="path">Nested binding path.</param>
        /// <returns>Base object/property path attributed by <paramref name="path"/>.</returns>
        /// <remarks>
        /// <para>
        /// eg. "Activity.RaisedAgainstProcess.Area"\n
        ///     returns "ProcessArea.Area"
        /// </para>
        /// <para>
        /// The customisation path returned can be used with the
        /// customisation cache to return a custom label for the
        /// property attributed by the path.
        /// </para>
        /// </remarks>
        public static string GetBaseObjectCustomisationPath(string path)
        {
            // A path with fewer than two segments is returned as it is.
            string[] parts = path.Split(new char[] { '.' });
            int length = parts.Length;

            if (length < 2)
            {
                return path;
            }

            // Walks only the middle segments, turning each into the name of the object it leads
            // to. It first tries a child object with that name, then a reference field. The result
            // is always the last two segments after the walk.
            BusinessObjectDescriptor bod = FindEntity(parts[0]);

            for (int i = 1; bod != null && i <= (length - 2); i++)
            {
                string thisPart = parts[i];

                IEnumerable<BusinessObjectDescriptor> entities = FindEntities(bod, thisPart);

                if (entities.Count() > 0)
                {
                    bod = entities.First();
                }
                else
                {
                    // An unresolved segment throws. GetLabelPart catches this and falls back to a
                    // space-separated path.
                    string msg = string.Format("GetBaseObjectCustomisationPath: Field '{0}.{1}' not found", bod.Name, thisPart);

                    BusinessObjectFieldDescriptor field = FindField(bod, thisPart);
                    bod = null;
                    bool resolved = (field != null);

                    if (resolved)
                    {
                        thisPart = field.ReferenceTypeName;

                        if (!string.IsNullOrEmpty(thisPart))
                        {
                            // If the referenced type has no descriptor, bod becomes null and the
                            // loop stops. The segment then keeps the reference type name.
                            bod = FindEntity(thisPart);
                        }
                        else if (i < (length - 1))
                        {
                            resolved = false;
                        }
                    }

                    if (!resolved)
                    {
                        throw new Exception(msg);
                    }
                }

                if (bod != null)
                {
                    thisPart = bod.Name;
                }

                parts[i] = thisPart;
            }

            return string.Format("{0}.{1}", parts[length - 2], parts[length - 1]);
        }

        private static IEnumerable<BusinessObjectDescriptor> FindEntities(BusinessObjectDescriptor parentBod, string childName)
        {
            return parentBod.Children.Where(childBod => childBod.Name == childName);
        }

        private static BusinessObjectDescriptor FindEntity(string name)
        {
            return ObjectDescriptorStore.Instance.GetObjectDescriptor(name);
        }

        private static BusinessObjectFieldDescriptor FindField(BusinessObjectDescriptor bod, string fieldName)
        {
            return bod.Fields[fieldName];
        }
    }
}

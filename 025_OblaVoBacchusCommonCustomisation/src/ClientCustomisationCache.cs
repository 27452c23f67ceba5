namespace OblaVo.Bacchus.Common.Customisation
{
    using System;
    using System.Collections;
    using System.Text.RegularExpressions;
    using OblaVo.Bacchus.BusinessObjects.Common;
    using OblaVo.Bacchus.BusinessObjects.CommonTypes.ClientMetadata;
    using OblaVo.Bacchus.Security.Common;
    using OblaVo.Metadata;
    using System.Text;

    /// <summary>
    /// Cache field/table labels to speed up client operations.  Note that labels are all 
    /// cached when the customisations are read.
    /// </summary>
    [Serializable]
    public class ClientCustomisationCache : OblaVo.CommonInterfaces.ILabelCustomisationProvider
    {
        #region CONSTRUCTORS

        /// <summary>
        /// The single shared instance. Its labels stay empty until Refresh runs, which the
        /// BusinessObjectDataProvider static constructor does.
        /// </summary>
        public static readonly ClientCustomisationCache Instance = new ClientCustomisationCache();

        /// <summary>
        /// Replaces the whole table in one assignment. Readers see either the old labels or the new
        /// ones, never a partly loaded table. The synchronized wrapper makes individual reads and
        /// writes thread-safe.
        /// </summary>
        public void Refresh()
        {
            mCustomisations = Hashtable.Synchronized(CustomisedFieldList.GetCustomisedFieldList().CustomLabels);
        }

        #endregion

        #region TOKEN RESOLUTION

        /// <summary>
        /// Resolve tokens with the given source string.
        /// </summary>
        /// <param name="sourceString">The source string including label tokens to resolve.</param>
        /// <returns>The source string with resolved tokens.</returns>
        /// <remarks>This method supersedes ResolveTokens(MetadataCoreObject, string).  ILabelCustomisationProvider
        /// labels are referenced using the '$' prefix and a qualified object path - {$Occurrence.CapaAction}/{Action}.<br></br>
        /// For backwards compatibility enums are referenced using the '!' prefix.  Their labels are retrieved using just the fieldname.  
        /// If the fieldname matches an enum in both driven and lookup, the lookup label will be returned. 
        /// </remarks>
        public string ResolveTokens(string sourceString)
        {
            // Now look for tokens which need replacing with noun information eg. {Label} and replace them with reality by finding the custom label
            //
            // need to pay attention to whether the noun is a control or not.
            string ret =
                Regex.Replace(
                    sourceString, // Candidate string, I love VB!
                    "{(?<token>[^}]*)}", // pattern to find {whatever}
                    match => // replacement function
                    this.GetLabel(match.Result("${token}")) // function with the token inside the braces {}
                    );

            return ret;
        }

        #endregion

        #region GET WILDBEAR REFERENCE INFO

        /// <summary>
        /// Gets the label for the given path. Calls <see cref="GetLabel(string, bool, bool)"/> with 
        /// <paramref name="isMetadataPath"/> = <see langword="true"/> and <paramref name="qualifyPath"/> = <see langword="false"/>.
        /// </summary>
        /// <param name="path">The nested binding path.</param>
        /// <returns>The label represented by the path.</returns>
        public string GetLabel(string path)
        {
            return this.GetLabel(path, true, false);
        }

        /// <summary>
        /// Gets the label for the given path.
        /// </summary>
        /// <param name="path">
        /// A qualified path. (i.e. ActivityDefinition.BaseDate)
        /// </param>
        /// <param name="isMetadataPath">
        /// Are we sure that the path given it to the metadata path?
        /// </param>
        /// <param name="qualifyPath">
        /// Do we want the customisation return the path qualified?
        /// </param>
        /// <returns>
        /// A possibly qualified caption for the given path.
        /// </returns>
        public string GetLabel(string path, bool isMetadataPath, bool qualifyPath)
        {
          
            // These bare names cannot resolve on their own, so they are rewritten to fixed
            // qualified paths before lookup.
            if (path == "AreaOfStandard")
            {
                path = "Audit." + path;
            }
            else if (path == "Process")
            {
                path = "Incident.RaisedAgainstProcessID";
            }
            else if (path == "ProductService")
            {
                path = "Incident.RaisedAgainstProductServiceID";
            }

            return this.GetLabelEx(path, isMetadataPath, qualifyPath);
        }

        /// <summary>
        /// Only the case where isMetadataPath and qualifyPath are both true builds a two-part
        /// label. Every other combination returns a single part. A null or empty path gives an
        /// empty string.
        /// </summary>
        public string GetLabelEx(string path, bool isMetadataPath, bool qualifyPath)
        {
            if (string.IsNullOrEmpty(path))
            {
                return string.Empty;
            }

            // Strip trailing dot
            char lastChar = path[path.Length - 1];
            // Only one trailing dot is removed.
            if (lastChar == '.')
            {
                path = path.Substring(0, path.Length - 1);
            }

            // Don't mess about, if we are sure that the path refers to metadata and the path isn't to 
            // be qualified.
            if (!isMetadataPath || !qualifyPath)
            {
                // The part is trimmed because GetLabelPart can return a label with surrounding
                // spaces.
                return this.GetLabelPart(path, isMetadataPath, qualifyPath).Trim();
            }

            // If the path ends with .ID, remove it because the ID is meaningless client side.
            const string idStringWithDot = ".ID";
            if (path.EndsWith(idStringWithDot, StringComparison.Ordinal))
            {
                path = path.Substring(0, path.Length - 3);
            }

            // The ".ID" suffix is removed before this split, so "Incident.Owner.ID" counts as two
            // parts and is not qualified.
            string[] parts = path.Split(new char[] { '.' });

            // If we don't have at least two parts, qualifying the path is irrelevant.
            if (parts.Length <= 2)
            {
                return this.GetLabelPart(path, isMetadataPath, qualifyPath).Trim();
            }
      
            // Last item is used to describe the label.
            string label = string.Join(".", parts, 0, parts.GetUpperBound(0) + 1);
            // Second last item (and all that precede it) is used to resolve the label.
            string resolver = string.Join(".", parts, 0, parts.GetUpperBound(0));

            // Get the label for the preceding part of the path.
            string labelPart1 = this.GetLabelPart(resolver, isMetadataPath, qualifyPath);

            // Get the label for the last part of the path.
            string labelPart2 = this.GetLabelPart(label, isMetadataPath, qualifyPath);

            // Concatenate them into the overall label string.
            System.Text.StringBuilder returnString = new StringBuilder();

            returnString.Append(labelPart1);
            returnString.Append(" ");
            returnString.Append(labelPart2);
            

            // Return the concatenation, stripping all leading & trailing whitespace.
            return returnString.ToString().Trim();
        }

        /// <summary>
        /// Resolves part of the label path and returns its label.
        /// </summary>
        /// <param name="path">The path to be resolved.</param>
        /// <param name="isMetadataPath">
        /// Assume the path given to GetLabel is a metadata path.
        /// </param>
        /// <returns>The path's label.</returns>
        private string GetLabelPart(string path, bool isMetadataPath, bool qualifyPath)
        {
            // Because the methods that expect metadata paths, require two properties at the end of the given
            // path, because when the binding is legacy it must be resolved to valid metadata before it is
            // used by those methods.
            string legacyCustomisationPath;

            // Metadata paths are reduced to the base object and property. When that fails, the
            // path with dots turned into spaces is used as the label.
            if (isMetadataPath)
            {
                try
                {
                    legacyCustomisationPath = ClientMetadataHelper.GetBaseObjectCustomisationPath(path);
                }
                catch (System.Exception)
                {
                    return path.Replace('.', ' ');
                }
            }
            else
            {
                string[] parts = path.Split(new char[] { '.' });
                int upper = parts.GetUpperBound(0);

                // However, if the builder has passed us a metadata path we can take the given path.
                legacyCustomisationPath = upper >= 1 ? parts[upper - 1] + "." + parts[upper] : (upper == 0 ? parts[0] : path);
            }

            return this.GetLabelForObject(MangleObjectKeyPath(legacyCustomisationPath), qualifyPath);
        }

        /// <summary>
        /// This method used to be in ReferenceObject but was moved since GetLabel now uses it. However
        /// because some calls to GetLabel are for metadata (those of which have at least two elements at the 
        /// end of the path) the path is not mangled (i.e. no aliases translated, extensions removed etc.).
        /// 
        /// This hack only exists to deal with a handful of cases until the client code can be fixed to deal 
        /// with binding paths correctly.
        /// </summary>
        /// <param name="ObjectKeyPath">A path to an object property.</param>
        /// <returns>A 'mangled' version of the given path.</returns>
        private static string MangleObjectKeyPath(string ObjectKeyPath)
        {
            // This key is returned unchanged so that its "Title" ending is not stripped.
            if (ObjectKeyPath.Equals("ROIncidentStageInfo.IncidentTitle"))
            {
                return ObjectKeyPath;
            }

            if (ObjectKeyPath.IndexOf("Document.Revision.") > -1)
            {
                return ObjectKeyPath.Replace("Document.Revision.", "Document.");
            }

            if (ObjectKeyPath.IndexOf("DocumentID.Revision.") > -1)
            {
                return ObjectKeyPath.Replace("DocumentID.Revision.", "Document.");
            }

            if (ObjectKeyPath.IndexOf("PersonTrainingEvent.UserDefinedField") > -1)
            {
                // Map custom fields of PersonTrainingEvent to custom fields of TrainingEvent.
                ObjectKeyPath = ObjectKeyPath.Replace("PersonTrainingEvent.", "TrainingEvent.");
            }

            switch (ObjectKeyPath)
            {
                case "AuditScopeItem.RevisionID":           // Unique case!  Switched back to DocID via GetReferenceTypeInfo, but customisations 
                                                            // defined against the property 'DocumentID'.
                    return "AuditScopeItem.DocumentID";

                case "Occurrence.ReportedDate":
                    return "Occurrence.EventDate";

                default:
                    break;
            }

            // Array order matters because each suffix strips the result of the previous one. A
            // suffix is cut only when it does not form a whole dotted segment. For example,
            // "X.OwnerID" becomes "X.Owner", while "X.ID" stays as it is.
            string[] Elements = new[] { "ID", "Name", "Path", "Title", "Description", "Person", "DateTime", ".", ".ID" };

            // The code doesn't really cope well with levels of indirection. Eg. Incident.ContributoryIncident.IncidentType
            // It all depends on where the last bit is and whether it is used again to indirect further on.
            foreach (string Element in Elements)
            {
                if (ObjectKeyPath.Length >= Element.Length)
                {
                    if (ObjectKeyPath != Element && ObjectKeyPath.Substring((ObjectKeyPath.Length - Element.Length), Element.Length) == Element)
                    {
                        if (ObjectKeyPath.LastIndexOf('.') != (ObjectKeyPath.Length - Element.Length - 1))
                        {
                            ObjectKeyPath = ObjectKeyPath.Substring(0, ObjectKeyPath.Length - Element.Length);
                        }
                    }
                }
            }

            return ObjectKeyPath;
        }

        /// <summary>
        /// Lookup order: the customised label, then the Occurrence user-defined field caption from
        /// metadata, then the resource text for the current identity's culture, then the default
        /// resource text. Any exception returns the key itself as the label.
        /// </summary>
        private string GetLabelForObject(string objectkey, bool qualifyPath)
        {
            try
            {
                string caption = string.Empty;

                // Keys are matched exactly and are case-sensitive.
                if (mCustomisations.ContainsKey(objectkey))
                {
                    caption = ((ServicedCustomisationInfo)mCustomisations[objectkey]).Label;
                }
                else
                {
                    //Code calling this function should rare't dot known what the actual customisation naming is!
                    if (objectkey == "ActivityDefinition.Owner")
                    {
                        objectkey = "ActivityDefinition.ActivityTypeOwner";
                    }

                    // parts is the objectkey spit up into objects
                    string[] parts = objectkey.Split(new char[] { '.' });
                    // Split always gives at least one element, so parts[last - 1] is safe.
                    int last = parts.Length;

                    // some replacements need to be made
                    for (int i = 0; i < last; i++)
                    {
                        if (parts[i] == "OccurrenceProxy")
                        {
                            parts[i] = "Occurrence"; // replace with 'Occurrence' 
                        }
                    }

                    // Now look at the UDF fields, where they exist only in a BOD definition. Only available
                    // UDF on incident at the moment.
                    string name = parts[last - 1];
                    if (last > 1)
                    {
                        string bodName = parts[last - 2];
                        // Occurrence user-defined fields have no customisation entry, so their
                        // caption comes from the object descriptor. They are recognised by names
                        // that begin with "F".
                        if (last > 1
                            && bodName == "Occurrence"
                            && name.StartsWith("F"))
                        {
                            // Added to support UDFs on Incident.
                            BusinessObjectDescriptor bod = ObjectDescriptorStore.Instance.GetObjectDescriptor(bodName);

                            if (bod != null)
                            {
                                BusinessObjectFieldDescriptor field = bod.Fields[name]; // As ObjectKeyPath is not a qualified path, GetObjectDescriptor fails
                                caption = field.Caption;
                            }
                        }
                    }
                }

                // An empty caption from a customisation also falls through to the resource text.
                if (caption == string.Empty)
                {
                    // Try label store
                    BacchusIdentity id = System.Threading.Thread.CurrentPrincipal.Identity as BacchusIdentity;
                    if (id != null)
                    {
                        caption = ResourceText.GetString(objectkey, id.Culture);
                    }
                }
                if (caption == string.Empty)
                {
                    // Use the default
                    caption = ResourceText.GetDefault(objectkey);
                }
    
                return caption;
            }
            catch
            {
                return objectkey;
            }
        }

        #endregion

        #region Private members

        private Hashtable mCustomisations;
        static Hashtable debugLabels = new Hashtable(); 

        #endregion
    }
}

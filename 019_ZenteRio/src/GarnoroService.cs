/*
 * Delegate signatures for untyped get, set and parameterless object creation; missing-XML-doc
 * warnings are suppressed around them.
 */
#pragma warning disable 1591


public delegate object GetHandler(object source);
public delegate object InstantiateObjectHandler();
public delegate void SetHandler(object source, object value);

#pragma warning restore 1591

namespace Velnozo.SQL.Elements.Terms
{
	// Property arguments of the metadata functions; no caller names a member yet.
	public enum ColumnProperty { }
	public enum DatabaseProperty { }
	public enum DatabasePropertyEx { }
	public enum FileGroupProperty { }
	public enum FileProperty { }
	public enum FullTextCatalogProperty { }
	public enum FullTextServiceProperty { }
	public enum IndexKeyProperty { }
	public enum IndexProperty { }
	public enum ObjectProperty { }
	public enum ObjectPropertyEx { }
	public enum SqlVariantProperty { }
	public enum TypeProperty { }
}

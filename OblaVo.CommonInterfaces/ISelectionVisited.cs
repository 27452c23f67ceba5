namespace OblaVo.CommonInterfaces
{
	/// <summary>
	/// A business object that hands itself to a selection visitor.
	/// </summary>
	public interface ISelectionVisited
	{
		void Accept(ISelectionVisitor visitor);
	}

	/// <summary>
	/// Visits the selected business objects; each one calls Visit with itself from Accept.
	/// </summary>
	public interface ISelectionVisitor
	{
		void Visit(ISelectionVisited visited);
	}
}

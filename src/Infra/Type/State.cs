namespace Infra.Type
{
	/// <summary>
	/// State of a line that a screen edits, such as a tax on an invoice. Removed is the same
	/// state as Deleted under the name the calculator reads.
	/// </summary>
	public enum State
	{
		Unchanged,
		Added,
		Modified,
		Deleted,
		Removed = Deleted
	}
}

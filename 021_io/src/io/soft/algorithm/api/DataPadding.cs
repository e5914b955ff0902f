namespace io.soft.algorithm.api
{
	/// <summary>
	/// Marks the padding kinds (symmetric Padding, RSAPadding) a Cipher accepts.
	/// </summary>
	public interface DataPadding
	{
	}
}

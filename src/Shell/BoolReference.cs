namespace Shell
{
	/// <summary>
	/// A bool that is either a constant or, when Variable points at one, a BoolVariable's Value.
	/// </summary>
	[System.Serializable]
	public class BoolReference
	{
		public bool ConstantValue;
		public BoolVariable Variable;

		public BoolReference(bool value)
		{
			ConstantValue = value;
		}

		public static implicit operator bool(BoolReference reference)
		{
			return reference.Variable ? reference.Variable.Value : reference.ConstantValue;
		}
	}
}

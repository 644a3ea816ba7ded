namespace Shell
{
	public static class SetPropertyUtility
	{
		/// <summary>
		/// Assigns the value; true only when it changed the field.
		/// </summary>
		public static bool SetStruct<T>(ref T currentValue, T newValue) where T : struct
		{
			if (currentValue.Equals(newValue))
			{
				return false;
			}
			currentValue = newValue;
			return true;
		}
	}
}

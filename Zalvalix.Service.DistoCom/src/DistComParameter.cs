namespace Zalvalix.Service.DistoCom
{
	/// <summary>
	/// One keyed parameter of a DistoCom message.
	/// </summary>
	public abstract class DistComParameter
	{
		/// <summary>
		/// {0} takes the key, {1} the value.
		/// </summary>
		protected const string MessageStringFormat = "{0}={1}";

		protected DistComParameter(int key)
		{
			Key = key;
		}

		public int Key { get; private set; }

		public abstract string ToMessageString();
	}
}

/*
 * Pairs an integer key with a string value and formats both through the inherited
 * MessageStringFormat, with the value wrapped in double quotes.
 */
namespace Zalvalix.Service.DistoCom
{
	public class StringParameter : DistComParameter
	{
		private readonly string _value;

		public StringParameter(int key, string value) : base (key)
		{
			_value = value;
		}
        
        public string Value
		{
			get { return _value; }
		}

        public override string ToMessageString() {
            // A null value concatenates as empty, so the formatted value becomes just two quote
            // characters.
            return string.Format(MessageStringFormat, Key, "\"" + _value + "\"");
        }

    }
}

/*
 * Pairs a decimal key with a text label; ToString gives "key=label", for example "1=On".
 */
namespace TerminalCommons.Dashboard
{
	public sealed class ValueDescriptor
	{
		public ValueDescriptor(decimal key, string value)
		{
			Key = key;
			Value = value;
		}

		public decimal Key { get; set; }
		public string Value { get; set; }

		public override string ToString()
		{
			return $"{Key}={Value}";
		}
	}
}

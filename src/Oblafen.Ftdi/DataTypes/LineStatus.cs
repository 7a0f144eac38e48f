/*
 * Turns a StatusFlags value into four bools, each true when its flag bit is set in the value
 * passed in; any other bits in that value are dropped.
 */
namespace Oblafen.Ftdi.DataTypes
{
	public readonly struct LineStatus
	{
		#region Constructors

		public LineStatus(StatusFlags status)
		{
			this.BreakInterrupt = status.HasFlag(StatusFlags.BreakInterrupt);
			this.FramingError = status.HasFlag(StatusFlags.FramingError);
			this.OverrunError = status.HasFlag(StatusFlags.OverrunError);
			this.ParityError = status.HasFlag(StatusFlags.ParityError);
		}

		#endregion Constructors

		#region Properties

		public bool BreakInterrupt { get; }

		public bool FramingError { get; }

		public bool OverrunError { get; }

		public bool ParityError { get; }

		#endregion Properties

		#region Methods

		public override string ToString()
		{
			// The text lists the errors in a different order from the properties and has no space
			// after BreakInterrupt.
			return $"Overrun Error: {this.OverrunError}, ParityError: {this.ParityError}, FramingError: {this.FramingError}, BreakInterrupt:{this.BreakInterrupt}";
		}

		#endregion Methods
	}
}

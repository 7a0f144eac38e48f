/*
 * Holds one snapshot of the receive and transmit queue counts and the event status, fixed at
 * construction because every property is get-only.
 */
namespace Oblafen.Ftdi.DataTypes;

public class DeviceStatus
{
	#region Constructors

	public DeviceStatus(uint amountInRxQueue, uint amountInTxQueue, EventType eventStatus)
	{
		this.AmountInRxQueue = amountInRxQueue;
		this.AmountInTxQueue = amountInTxQueue;
		this.EventStatus = eventStatus;
	}

	#endregion Constructors

	#region Properties

	public uint AmountInRxQueue { get; }

	public uint AmountInTxQueue { get; }

	public EventType EventStatus { get; }

	#endregion Properties
}

/*
 * Holds one device's type, flags, ids, serial number and description as a readonly struct, set
 * once in the constructor and never changed after it; ToString turns these values into one line of
 * text.
 */
namespace Oblafen.Ftdi.DataTypes;

public readonly struct DeviceInfo
{
	#region Constructors

	/// <summary>
	/// The id and locId arguments become VendorAndProductId and PhysicalLocationIdentifier, so the
	/// names change here.
	/// </summary>
	public DeviceInfo(DeviceFlags flags, DeviceType type, uint id, uint locId, string serialNumber, string description)
	{
		this.Description = description;
		this.Flags = flags;
		this.PhysicalLocationIdentifier = locId;
		this.SerialNumber = serialNumber;
		this.Type = type;
		this.VendorAndProductId = id;
	}

	#endregion Constructors

	#region Properties

	public string Description { get; }

	public DeviceFlags Flags { get; }

	public uint PhysicalLocationIdentifier { get; }

	public string SerialNumber { get; }

	public DeviceType Type { get; }

	public uint VendorAndProductId { get; }

	#endregion Properties

	#region Methods

	public override string ToString()
	{
		// ID and LocId are formatted as plain decimal uints, so a vendor and product id or a
		// location id prints as one large number, not as hex.
		return $"Type: {this.Type}, Flags: {this.Flags}, ID: {this.VendorAndProductId}, LocId: {this.PhysicalLocationIdentifier}, Serial: {this.SerialNumber}, Desc: {this.Description}";
	}

	#endregion Methods
}

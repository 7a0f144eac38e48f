/*
 * Device type codes with explicit numbers 0 to 13, so a raw uint code casts straight to a member;
 * combined parts share one code, such as FT232R and FT245R at 5.
 */
namespace Oblafen.Ftdi.DataTypes;

public enum DeviceType : uint
{
  FT232BorFT245B = 0,
  FT8U232AMorFT8U245AM = 1,
  FT8U100AX = 2,
  UnknownDevice = 3,
  FT2232 = 4,
  FT232RorFT245R = 5,
  FT2232H = 6,
  FT4232H = 7,
  FT232H = 8,
  FT_DEVICE_X_SERIES = 9,
  FT4222HighSpeedMode0 = 10,
  FT4222HighSpeedMode1or2 = 11,
  FT4222HighSpeedMode3 = 12,
  OtpProgrammerBoardForFT4222 = 13,
};

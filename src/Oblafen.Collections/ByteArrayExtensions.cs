/*
 * Returns a new array of length len filled with padValue, with the input copied to its end
 * (LeftPad) or to its start (RightPad).
 */
using System;
using System.Linq;

namespace Oblafen.Collections;

public static class ByteArrayExtensions
{
    public static byte[] LeftPad(this byte[] input, byte padValue, int len)
    {
        byte[] dstBytes = Enumerable.Repeat(padValue, len).ToArray();

        // With 2 input bytes and len 4, offset is 2, giving pad, pad, b0, b1.
        int offset = dstBytes.Length - input.Length;
        Array.Copy(input, 0, dstBytes, offset, input.Length);

        return dstBytes;
    }

    public static byte[] RightPad(this byte[] input, byte padValue, int len)
    {
        byte[] dstBytes = Enumerable.Repeat(padValue, len).ToArray();

        Array.Copy(input, 0, dstBytes, 0, input.Length);

        return dstBytes;
    }
}

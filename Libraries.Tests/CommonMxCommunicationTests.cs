/*
 * Checks helpers of the device communication library: password encryption of device files, packing
 * bytes into Modbus registers, trimming IP address text, extracting bit ranges, sizing enum nodes,
 * reading modifier header lengths and flattening the device node tree.
 */
using System.Security.Cryptography;
using CommonMxCommunication.DeviceStructs;
using CommonMxCommunication.ExtensionMethods;
using CommonMxCommunication.Helpers;
using Xunit;

namespace Libraries.Tests;

public class CommonMxCommunicationTests
{
    [Theory]
    [InlineData(null)]
    [InlineData("пароль1")]
    public void EncryptedDeviceFileDecryptsWithTheSamePasswordOnly(string? password)
    {
        var plain = new byte[] { 1, 2, 3, 4, 5, 6, 7, 8, 9, 10, 11 };

        var cipher = CryptoHelper.Encrypt(plain, password);

        // The 11 plain bytes come out as a multiple of 8 bytes, so the cipher pads to whole 8-byte
        // blocks; a null password works as well.
        Assert.Equal(0, cipher.Length % 8);
        Assert.Equal(plain, CryptoHelper.Decrypt(cipher, password));
        // ThrowsAny accepts any CryptographicException subtype that a wrong key may raise.
        Assert.ThrowsAny<CryptographicException>(() => CryptoHelper.Decrypt(cipher, "wrong"));
    }

    [Fact]
    public void RegistersCarryBytesLowByteFirstAndOddLengthIsPadded()
    {
        // Bytes 01 02 03 become 0x0201 and 0x0003: the first byte of each pair is the low byte,
        // and the odd last byte gets a zero high byte. Converting back therefore returns four
        // bytes, including the padding zero.
        var registers = new byte[] { 0x01, 0x02, 0x03 }.ToModbusUshorts();

        Assert.Equal(new ushort[] { 0x0201, 0x0003 }, registers);
        Assert.Equal(new byte[] { 0x01, 0x02, 0x03, 0x00 }, registers.FromModbusUshorts());
        // Swapping pads to 01 02 03 00 and then swaps each pair, giving 02 01 00 03.
        Assert.Equal(new byte[] { 0x02, 0x01, 0x00, 0x03 }, new byte[] { 0x01, 0x02, 0x03 }.ModbusByteSwapping());
    }

    [Theory]
    [InlineData("192.168.001.010", "192.168.1.10")]
    [InlineData("10.0.0.1", "10.0.0.1")]
    public void IpAddressLosesLeadingZeros(string typed, string expected)
    {
        Assert.Equal(expected, typed.TrimLeadingZero());
    }

    [Fact]
    public void BitRangeKeepsOnlyTheBitsFromLowestBelowHighest()
    {
        // 0xB6 is 10110110. Bits 2 to 4 are 101, kept in place as 0x14, so the range runs from 2
        // up to but not including 5. The lowest 3 bits are 110, which is 0x06. A reversed range
        // throws.
        Assert.Equal(0x14, ((byte)0xB6).ValueFromRange(2, 5));
        Assert.Equal(0x06, ((byte)0xB6).GetLowestNbits(3));
        Assert.Throws<ArgumentOutOfRangeException>(() => ((byte)0xB6).ValueFromRange(5, 2));
    }

    [Fact]
    public void EnumNodeSizeIsGivenInBits()
    {
        // A 9-bit enum takes 2 whole bytes and has 2 to the 9th, 512, possible values; EnumLength
        // rejects nodes that are not enums.
        var property = new NodeProperty { ValueType = ValueTypes.Enum, ValueSize = 9 };

        Assert.Equal(2, property.EnumLength());
        Assert.Equal(512, property.EnumSize());
        Assert.Throws<ArgumentException>(() => new NodeProperty { ValueType = ValueTypes.Float, ValueSize = 9 }.EnumLength());
    }

    [Fact]
    public void ModifierHeadersGiveTheirPayloadLengthAndName()
    {
        // A ModbusRegister header carries 2 payload bytes and a UniqueId header carries 4;
        // DefaultValue is outside the lengths the method knows and throws.
        Assert.Equal(2, ModificatorsValues.GetModificatorLenght(ModificatorsValues.ModbusRegister));
        Assert.Equal(4, ModificatorsValues.GetModificatorLenght(ModificatorsValues.UniqueId));
        Assert.Throws<ArgumentOutOfRangeException>(() => ModificatorsValues.GetModificatorLenght(ModificatorsValues.DefaultValue));
        Assert.False(string.IsNullOrEmpty(ModificatorsValues.GetModificatorHumanReadableName(ModificatorsValues.NodeLinkNameRu)));
    }

    [Fact]
    public void ProtocolDeviceListsTheTreeParentFirst()
    {
        var leaf = new Node();
        var branch = new Node { Children = { leaf } };
        var root = new Node { Children = { branch, new Node() } };

        var device = new MxProtocolDevice(root, new List<Node>(), new MxRawDevice(new byte[0], new byte[0], new[] { 1 }), "Dev", "1.0", new List<string>(), new List<List<byte>>());

        // The order is depth-first, parent before children: root, then branch and its leaf, then
        // the root's second child.
        Assert.Equal(new[] { root, branch, leaf, root.Children[1] }, device.AllNodesFlatten);
        Assert.Equal(new[] { 1 }, device.DeviceContainers);
    }
}

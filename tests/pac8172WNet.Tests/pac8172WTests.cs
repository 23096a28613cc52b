/*
 * xUnit tests that drive the pac8172W wrapper by writing outputs through one call and checking
 * that a matching read returns the same data. Write-only pages are read back at the group index
 * plus 8, while the DIO calls read back at the same index. Analog tests also check the conversion
 * from raw hex to engineering units.
 */
using System.Text;
using Xunit;

namespace pac8172WNet.Tests
{
    // Each test uses its own slot, so the card's outputs written by one test are not read by another.
    public class pac8172WTests
    {
        [Fact]
        public void LibraryVersionAndDateAreShown()
        {
            Assert.Equal(0x0100, pac8172W.LibVersion());
            // The date must be a three-letter month, a space-padded day and a four-digit year,
            // with any trailing NUL characters allowed.
            Assert.Matches(@"^[A-Z][a-z]{2} [ \d]\d \d{4}\0*$", pac8172W.LibDate());
        }

        [Fact]
        public void InitAcceptsAChosenSlotAndRefusesNone()
        {
            Assert.Equal(0, pac8172W.Init(0));
            Assert.Equal(-1, pac8172W.Init(-1));
        }

        [Fact]
        public void DOBitOn2057IsReadOn2053()
        {
            // Port index 1, group index 2, DO5; the 2053 page reads group index + 8.
            pac8172W.WriteDOBit(1, 1, 2, 5, 1);
            // Only DO5 was set, so the neighbouring DO4 must still read 0.
            Assert.Equal(1, pac8172W.ReadDIBit(1, 1, 2 + 8, 5));
            Assert.Equal(0, pac8172W.ReadDIBit(1, 1, 2 + 8, 4));
            pac8172W.WriteDOBit(1, 1, 2, 5, 0);
            Assert.Equal(0, pac8172W.ReadDIBit(1, 1, 2 + 8, 5));
        }

        [Fact]
        public void DIOBitOn2054IsReadBackOn2054()
        {
            pac8172W.DIO_WriteDOBit(2, 0, 3, 7, 1);
            Assert.Equal(1, pac8172W.ReadDIBit(2, 0, 3, 7));
            pac8172W.DIO_WriteDOBit(2, 0, 3, 7, 0);
            Assert.Equal(0, pac8172W.ReadDIBit(2, 0, 3, 7));
        }

        [Fact]
        public void AOWrittenOn2024IsReadOn2017()
        {
            float data = 0.0f;
            // Range index 3 (-10 ~ +10 V) sends 48 + 3; type index 1 (-10 ~ +10 V) sends 1 + 7.
            Assert.Equal(0, pac8172W.WriteAOFloat(3, 1, 4, 12, 2, 48 + 3, 5.0f, 0));
            Assert.Equal(0, pac8172W.ReadAI_Ch(3, 1, 4 + 8, 12, 1 + 7, 2, ref data));
            Assert.Equal(5.0f, data, 0.01f);
        }

        [Fact]
        public void GroupCallsReadWhatWasWritten()
        {
            pac8172W.WriteDOGroup(4, 0, 1, 0xA5C3);
            // Index 9 is group 1 plus 8, so the read returns the same 0xA5C3 pattern.
            Assert.Equal(0xA5C3, pac8172W.ReadDIGroup(4, 0, 1 + 8));
            pac8172W.DIO_WriteDOGroup(4, 1, 6, 0x00F0);
            Assert.Equal(0x00F0, pac8172W.DIO_ReadDIGroup(4, 1, 6));
            Assert.Equal(1, pac8172W.DIO_ReadDIBit(4, 1, 6, 4));
            Assert.Equal(0, pac8172W.DIO_ReadDIBit(4, 1, 6, 3));
            // Both status calls on group index 9 are expected to return 0, unlike the data read
            // there, which returned 0xA5C3.
            Assert.Equal(0, pac8172W.ReadInputGroupStatus(4, 0, 9));
            Assert.Equal(0, pac8172W.ReadDIGroupstatus(4, 0, 9));
        }

        [Fact]
        public void AnalogCallsConvertBetweenHexAndValue()
        {
            short chIndex = 3, aiHex = 0;
            float value = 0.0f;
            Assert.Equal(0, pac8172W.WriteAOHex(5, 0, 0, 16, 3, 16384, 0));
            // chIndex is passed in as 3 and must come back as 3, along with the written 16384.
            Assert.Equal(0, pac8172W.ReadAIHex(5, 0, 8, 16, ref chIndex, ref aiHex));
            Assert.Equal(3, chIndex);
            Assert.Equal(16384, aiHex);
            // 0x1A is 0 ~ +20 mA.
            pac8172W.AIHexToFloat(aiHex, 0x1A, 16, ref value);
            Assert.Equal(10.0f, value, 0.01f);
        }

        [Fact]
        public void ReadAIAllReadsEightOrSixteenChannels()
        {
            short[] typeCode = new short[16];
            float[] aiFloat = new float[16];
            for (short ch = 0; ch < 16; ch++)
            {
                typeCode[ch] = 0x0A;
                // Every one of the 16 channels on group 7 gets 2047, which is read back as 1.0
                // through group index 15 (7 + 8).
                pac8172W.WriteAOHex(6, 1, 7, 12, ch, 2047, 0);
            }

            Assert.Equal(0, pac8172W.ReadAI_All(6, 1, 15, 12, 0, typeCode, aiFloat));
            Assert.Equal(1.0f, aiFloat[7], 0.001f);
            // With mode 0, only entries 0 to 7 are filled, so entry 8 keeps its initial 0.
            Assert.Equal(0.0f, aiFloat[8]);
            Assert.Equal(0, pac8172W.ReadAI_All(6, 1, 15, 12, 1, typeCode, aiFloat));
            Assert.Equal(1.0f, aiFloat[15], 0.001f);
        }

        [Fact]
        public void Arr2StrDecodesUtf16()
        {
            // Encoding.Unicode produces UTF-16 little-endian bytes, two per character.
            Assert.Equal("FRnet", pac8172W.Arr2Str(Encoding.Unicode.GetBytes("FRnet")));
        }
    }
}

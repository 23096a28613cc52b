/* Stand-in for the FRnet master card's native driver, pac_i8172W_UWP_x64.dll, and the I/O
 * modules on the card. These machines have neither: this file lets the pac8172W wrapper and
 * its tests run here. It is built into a file of the same name as the driver.
 *
 * The card is wired as a loopback rig: an input read on group g returns the output word of
 * group g mod 8, and an analog input on group g reads the level written on group g mod 8. */
#include <math.h>
#include <string.h>

#define SLOTS 8
#define PORTS 2
#define GROUPS 16
#define CHANNELS 16

struct range { short code; float low, high; };

static const struct range ao_ranges[] = {
    { 0x30, 0.0f, 20.0f }, { 0x31, 4.0f, 20.0f }, { 0x32, 0.0f, 10.0f },
    { 0x33, -10.0f, 10.0f }, { 0x34, 0.0f, 5.0f }, { 0x35, -5.0f, 5.0f } };
static const struct range ai_ranges[] = {
    { 0x07, 4.0f, 20.0f }, { 0x08, -10.0f, 10.0f }, { 0x09, -5.0f, 5.0f },
    { 0x0A, -1.0f, 1.0f }, { 0x0B, -500.0f, 500.0f }, { 0x0C, -150.0f, 150.0f },
    { 0x0D, -20.0f, 20.0f }, { 0x1A, 0.0f, 20.0f } };

static unsigned short output_word[SLOTS][PORTS][GROUPS / 2];
static float level[SLOTS][PORTS][GROUPS / 2][CHANNELS];

static int valid(int slot, int port, int group)
{
    return slot >= 0 && slot < SLOTS && port >= 0 && port < PORTS && group >= 0 && group < GROUPS;
}

static int valid_channel(int slot, int port, int group, int channel)
{
    return valid(slot, port, group) && channel >= 0 && channel < CHANNELS;
}

/* Full count of a resolution, or 0 for an unknown bitMode. */
static int full_count(short bitMode)
{
    return (bitMode == 12 || bitMode == 16) ? (1 << (bitMode - 1)) - 1 : 0;
}

static const struct range *find_range(const struct range *table, int count, short code)
{
    int i;
    for (i = 0; i < count; i++)
        if (table[i].code == code)
            return &table[i];
    return 0;
}

short pac_i8172W_GetLibVersion(void)
{
    return 0x0100;
}

void pac_i8172W_GetLibDate(unsigned char *libDate)
{
    strncpy((char *)libDate, __DATE__, 31);
    libDate[31] = 0;
}

short pac_i8172W_Init(int Slot)
{
    return (Slot >= 0 && Slot < SLOTS) ? 0 : -1;
}

void pac_i8172W_WriteDOGroup(int iSlot, int iPort, int iGroup, unsigned short iData)
{
    if (valid(iSlot, iPort, iGroup))
        output_word[iSlot][iPort][iGroup % 8] = iData;
}

void pac_i8172W_WriteDOBit(int iSlot, int iPort, int iGroup, int iChannel, int iStatus)
{
    if (!valid_channel(iSlot, iPort, iGroup, iChannel))
        return;
    if (iStatus)
        output_word[iSlot][iPort][iGroup % 8] |= (unsigned short)(1 << iChannel);
    else
        output_word[iSlot][iPort][iGroup % 8] &= (unsigned short)~(1 << iChannel);
}

unsigned short pac_i8172W_ReadDIGroup(int iSlot, int iPort, int iGroup)
{
    return valid(iSlot, iPort, iGroup) ? output_word[iSlot][iPort][iGroup % 8] : 0;
}

unsigned short pac_i8172W_ReadDIBit(int iSlot, int iPort, int iGroup, int iChannel)
{
    if (!valid_channel(iSlot, iPort, iGroup, iChannel))
        return 0;
    return (output_word[iSlot][iPort][iGroup % 8] >> iChannel) & 1;
}

short pac_i8172W_ReadInputGroupStatus(int iSlot, int iPort, int iGroup)
{
    return valid(iSlot, iPort, iGroup) ? 0 : -1;
}

void pac_i8172W_DIO_WriteDOGroup(int iSlot, int iPort, int iGroup, unsigned short iData)
{
    pac_i8172W_WriteDOGroup(iSlot, iPort, iGroup, iData);
}

void pac_i8172W_DIO_WriteDOBit(int iSlot, int iPort, int iGroup, int iChannel, int iStatus)
{
    pac_i8172W_WriteDOBit(iSlot, iPort, iGroup, iChannel, iStatus);
}

unsigned short pac_i8172W_DIO_ReadDIGroup(int iSlot, int iPort, int iGroup)
{
    return pac_i8172W_ReadDIGroup(iSlot, iPort, iGroup);
}

unsigned short pac_i8172W_DIO_ReadDIBit(int iSlot, int iPort, int iGroup, int iChannel)
{
    return pac_i8172W_ReadDIBit(iSlot, iPort, iGroup, iChannel);
}

short pac_i8172W_ReadAIHex(int iSlot, int iPort, int iGroup, short bitMode, short *iChannel, short *aiHex)
{
    int full = full_count(bitMode);
    if (!valid_channel(iSlot, iPort, iGroup, *iChannel) || !full)
        return -1;
    *aiHex = (short)lroundf(level[iSlot][iPort][iGroup % 8][*iChannel] * full);
    return 0;
}

void pac_i8172W_AIHexToFloat(short hexData, short typeCode, short bitMode, float *fData)
{
    const struct range *r = find_range(ai_ranges, 8, typeCode);
    int full = full_count(bitMode);
    if (r && full)
        *fData = r->low + hexData * (r->high - r->low) / full;
}

short pac_i8172W_ReadAI_Ch(int iSlot, int iPort, int iGroup, short bitMode, short typeCode, short iChannel, float *aiFloat)
{
    short hex;
    if (!find_range(ai_ranges, 8, typeCode) || pac_i8172W_ReadAIHex(iSlot, iPort, iGroup, bitMode, &iChannel, &hex))
        return -1;
    pac_i8172W_AIHexToFloat(hex, typeCode, bitMode, aiFloat);
    return 0;
}

short pac_i8172W_ReadAI_All(int iSlot, int iPort, int iGroup, short bitMode, short isSingleEnded, short *typeCode, float *aiFloat)
{
    short ch, result = 0;
    for (ch = 0; ch < (isSingleEnded ? 16 : 8); ch++)
        if (pac_i8172W_ReadAI_Ch(iSlot, iPort, iGroup, bitMode, typeCode[ch], ch, &aiFloat[ch]))
            result = -1;
    return result;
}

short pac_i8172W_WriteAOHex(int iSlot, int iPort, int iGroup, short bitMode, short iChannel, short aoHexData, short ifDelay)
{
    int full = full_count(bitMode);
    (void)ifDelay;
    if (!valid_channel(iSlot, iPort, iGroup, iChannel) || !full)
        return -1;
    if (aoHexData < 0)
        aoHexData = 0;
    if (aoHexData > full)
        aoHexData = (short)full;
    level[iSlot][iPort][iGroup % 8][iChannel] = (float)aoHexData / full;
    return 0;
}

short pac_i8172W_WriteAOFloat(int iSlot, int iPort, int iGroup, short bitMode, short iChannel, short typeCode, float aoFloat, short ifDelay)
{
    const struct range *r = find_range(ao_ranges, 6, typeCode);
    int full = full_count(bitMode);
    if (!r || !full)
        return -1;
    if (aoFloat < r->low)
        aoFloat = r->low;
    if (aoFloat > r->high)
        aoFloat = r->high;
    return pac_i8172W_WriteAOHex(iSlot, iPort, iGroup, bitMode, iChannel,
                                 (short)lroundf((aoFloat - r->low) / (r->high - r->low) * full), ifDelay);
}
